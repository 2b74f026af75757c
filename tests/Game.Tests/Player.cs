using System;
using System.Diagnostics;
using System.IO;

// Plays the game as the README starts it (host/, fast pace), typing commands; returns what it printed.
static class Player
{
    public static readonly string Host = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../host/bin",
        new DirectoryInfo(AppContext.BaseDirectory).Parent.Name, "net10.0/Host.dll"));

    public static string NewSave() { string f = Path.GetTempFileName(); File.Delete(f); return f; }

    public static string Play(string save, string commands, string args = "")
    {
        var psi = new ProcessStartInfo("dotnet", "\"" + Host + "\" --fast " + args)
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false,
        };
        psi.Environment["UNITY_PLAYERPREFS"] = save;
        using (Process p = Process.Start(psi))
        {
            var output = p.StandardOutput.ReadToEndAsync();
            p.StandardInput.Write(commands.Replace("; ", "\n") + "\nquit\n");
            p.StandardInput.Close();
            if (!p.WaitForExit(120000)) { p.Kill(); throw new TimeoutException(output.Result); }
            return output.Result;
        }
    }
}
