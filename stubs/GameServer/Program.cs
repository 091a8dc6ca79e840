// Stands in for the game's server: the program. Runs the server on 127.0.0.1 until it is killed.
// Port: the first argument, else GAME_SERVER_PORT, else 8085. Settings: the second argument, else
// settings.json beside the program. Secret: GAME_SECRET_KEY.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string portText = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
			int port = 8085;
			if (!string.IsNullOrEmpty(portText) && !int.TryParse(portText, out port))
			{
				Console.Error.WriteLine("usage: GameServer [port] [settings.json]");
				return 2;
			}
			Server server = Server.Start(port, args.Length > 1 ? args[1] : null);
			Console.WriteLine("[GameServer] listening on " + server.Url);

			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
			stop.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
