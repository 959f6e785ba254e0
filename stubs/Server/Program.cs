// Stand-in for the game's servers (game server, common server, backup server, score CGIs): the entry point that
// runs the stand-in on its own, `dotnet run --project stubs/Server [port]` (port 8620 by default, as in
// Assets/Resources/server.txt), until Enter is pressed or the process ends. It prints one line a request: the
// CGI, the user id the request came with and the start of the answer.
using System;
using System.Threading;

namespace StandIn.Server
{
	public static class Program
	{
		public const int DEFAULT_PORT = 8620;

		public static int Main(string[] args)
		{
			int port = DEFAULT_PORT;
			if (args.Length > 0 && !int.TryParse(args[0], out port))
			{
				Console.Error.WriteLine("usage: Server [port]");
				return 2;
			}
			GameServer server = GameServer.Start(port);
			server.Log = Console.Out;
			Console.WriteLine("server stand-in listening on " + server.BaseUrl);
			if (Console.IsInputRedirected)
			{
				Thread.Sleep(Timeout.Infinite);
			}
			Console.ReadLine();
			server.Stop();
			return 0;
		}
	}
}
