// Stands in for the game's online score server (www.scoreboard.example), which
// LeaderBoardController posts to. Start it with
//     dotnet run --project stubs/Scoreboard -- PORT        (PORT 0 picks a free port)
// and point the game's HTTP client at it as a proxy: http_proxy=http://127.0.0.1:PORT
// It prints "Scoreboard listening on http://127.0.0.1:PORT" once it accepts connections
// and runs until killed. Tests can start it in-process with ScoreServer.Start(port).
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Scoreboard
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 0;
            if (args.Length > 0 && !int.TryParse(args[0], NumberStyles.None, CultureInfo.InvariantCulture, out port))
            {
                Console.Error.WriteLine("usage: Scoreboard [PORT]   (0 = pick a free port)");
                return 2;
            }

            ScoreServerHandle server;
            try
            {
                server = ScoreServer.Start(port);
            }
            catch (IOException e)
            {
                Console.Error.WriteLine("Scoreboard: " + e.Message);
                return 1;
            }
            Console.WriteLine("Scoreboard listening on " + server.Url);
            // Runs until killed: Ctrl+C or SIGTERM stop the server and end the process.
            ManualResetEventSlim stop = new ManualResetEventSlim();
            Action<PosixSignalContext> onSignal = ctx => { ctx.Cancel = true; stop.Set(); };
            using (PosixSignalRegistration.Create(PosixSignal.SIGINT, onSignal))
            using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, onSignal))
            {
                stop.Wait();
            }
            server.Stop();
            return 0;
        }
    }
}
