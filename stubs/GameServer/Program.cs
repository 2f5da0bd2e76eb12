// A plain stand-in of the game's HTTP server: the program that runs it until killed or until stdin closes.
// Usage: GameServer [--port N] [--seed FILE]; the port defaults to env SPADES_API_PORT, then 8787.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = int.TryParse(Environment.GetEnvironmentVariable("SPADES_API_PORT"), out int p) ? p : GameServerStandIn.DefaultPort;
			string seed = "";
			for (int i = 0; i + 1 < args.Length; i++) {
				if (args[i] == "--port") port = int.Parse(args[i + 1]);
				if (args[i] == "--seed") seed = args[i + 1];
			}

			using var server = new GameServerStandIn(port, seed);
			server.Start();
			Console.WriteLine("game server stand-in on " + server.Url + " (" + server.State.Players.Count + " players)");

			var done = new ManualResetEventSlim();
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (s, e) => done.Set();
			// stdin closing ends the server too, unless stdin is /dev/null (started in the background).
			if (StdinTarget() != "/dev/null")
				new Thread(() => { while (Console.In.ReadLine() != null) {} done.Set(); }) { IsBackground = true }.Start();
			done.Wait();
			return 0;
		}

		static string StdinTarget()
		{
			try { return new System.IO.FileInfo("/proc/self/fd/0").LinkTarget ?? ""; }
			catch (Exception) { return ""; }
		}
	}
}
