using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

// The games the tests play share the machine's two cores; one at a time keeps their pace near the one they were written for.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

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

// The game played a step at a time, as a player who looks at the screen before the next move.
sealed class Playing : IDisposable
{
    readonly Process host;
    int steps;

    public Playing(string save = null)
    {
        var psi = new ProcessStartInfo("dotnet", "\"" + Player.Host + "\" --fast") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
        psi.Environment["UNITY_PLAYERPREFS"] = save ?? Player.NewSave();
        host = Process.Start(psi);
    }

    // What the commands printed: up to the host's complaint about a word it does not know, typed after them.
    public string Do(string commands)
    {
        string end = "Unknown command: step" + ++steps;
        host.StandardInput.WriteLine(commands.Replace("; ", "\n") + "\nstep" + steps);
        host.StandardInput.Flush();
        var seen = new StringBuilder();
        for (string line = Line(); line != end; line = Line()) seen.AppendLine(line);
        return seen.ToString();
    }

    string Line()
    {
        var line = host.StandardOutput.ReadLineAsync();
        if (!line.Wait(60000) || line.Result == null) throw new TimeoutException("the game stopped answering");
        return line.Result;
    }

    public static Vector3 At(string listed)
    {
        float[] v = Regex.Match(listed, "at \\((\\S+), (\\S+), (\\S+)\\)").Groups.Cast<Group>().Skip(1).Select(g => float.Parse(g.Value, CultureInfo.InvariantCulture)).ToArray();
        return new Vector3(v[0], v[1], v[2]);
    }

    public static Vector3 Me(string listed) { return At(Regex.Match(listed, "  Human\\(Clone\\) \\[.*HumanPlayerControl.*").Value); }

    // Holds the stick (its rest point is at 190,160) towards the nearest item on the ground whose ls line matches, or a point, for as
    // long as 8 m/s takes; the camera looks from the south-west, so the stick's right and up are the ground's south-east and north-east.
    public string WalkTo(string item)
    {
        string seen = Do("ls");
        Vector3 me = Me(seen);
        return Walk(me, seen.Split('\n').Where(l => l.Contains("GameItem]") && Regex.IsMatch(l, item)).Select(At).OrderBy(p => (p - me).sqrMagnitude).First());
    }

    public string Walk(Vector3 me, Vector3 to)
    {
        Vector3 way = new Vector3(to.x - me.x, 0, to.z - me.z);
        float x = (way.x - way.z) / 1.4142f / way.magnitude, y = (way.x + way.z) / 1.4142f / way.magnitude;
        return Do(string.Format(CultureInfo.InvariantCulture, "touch 190 160 began; wait 0.1; touch {0:F1} {1:F1} moved; wait {2:F2}; touch 190 160 ended; wait 0.3; show",
            190 + 300 * x, 160 + 300 * y, way.magnitude / 8));
    }

    // bob (actor 2, his avatar is view 200001) throws an item away where the player stands: the master (the player) lays it on the
    // ground; then the player picks it up.
    public string PickUpWhatBobThrows(GameItemName item, int count)
    {
        Vector3 me = Me(Do("ls"));
        return Do(string.Format(CultureInfo.InvariantCulture, "peer rpc bob 200001 InstantiateItem_MasterClient MasterClient {0} {1} {2:F1},0,{3:F1}; wait 0.3; call GameButtonCenter PickItem; wait 0.3; show",
            (int)item, count, me.x, me.z));
    }

    public void Dispose()
    {
        try { host.StandardInput.WriteLine("quit"); host.StandardInput.Close(); } catch (System.IO.IOException) { }
        if (!host.WaitForExit(20000)) host.Kill();
        host.Dispose();
    }
}
