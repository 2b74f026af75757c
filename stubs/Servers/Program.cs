// Starts the stand-in servers as a process: dotnet run --project stubs/Servers -- --port N [--version V]; runs until killed.
using System;
using System.Threading;

int port = 0;
string version = "1";
for (int i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--port") port = int.Parse(args[i + 1]);
    else if (args[i] == "--version") version = args[i + 1];
    else { Console.Error.WriteLine("usage: Servers [--port N] [--version V]"); return 2; }
}
if (args.Length % 2 != 0) { Console.Error.WriteLine("usage: Servers [--port N] [--version V]"); return 2; }
var servers = new StandInServers();
Console.WriteLine("Servers listening on 127.0.0.1:" + servers.Start(port, version));
Thread.Sleep(Timeout.Infinite);
return 0;
