// Stands in for the game's servers and its patch CDN, on loopback: the login (20000), lobby
// (22000) and room (25000) servers, and the CDN over HTTP (28080). One line is printed per
// request handled.
//
// Options (command line, or the environment variable named in brackets):
//   --cdn-version V      version in state.xml (GAME_CDN_VERSION, default 1.0.0); a higher one
//                        than the client's asks the player to update
//   --maintenance S E    maintenance window in state.xml, "yyyy-MM-dd HH:mm:ss" local times
//                        (GAME_CDN_STIME, GAME_CDN_ETIME; default none)
//   --news N             news banners served, banner1..N.png and news1..N.png (default 3)
//   --friend NICK        a user who is every new user's friend (GAME_SERVER_FRIEND); repeatable
//   --request NICK       a user who has asked every new user to be friends (GAME_SERVER_REQUEST)
//   --tables DIR         the table text files (GAME_TABLE_DIR, default src/Resources/streaming
//                        found from the current folder or the program's folder upwards)
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

static class Program
{
	static int Main(string[] args)
	{
		string version = Environment.GetEnvironmentVariable("GAME_CDN_VERSION") ?? "1.0.0";
		string stime = Environment.GetEnvironmentVariable("GAME_CDN_STIME") ?? string.Empty;
		string etime = Environment.GetEnvironmentVariable("GAME_CDN_ETIME") ?? string.Empty;
		string tables = Environment.GetEnvironmentVariable("GAME_TABLE_DIR");
		int news = 3;
		List<string> friends = new List<string>();
		List<string> requests = new List<string>();
		if (Environment.GetEnvironmentVariable("GAME_SERVER_FRIEND") != null) friends.Add(Environment.GetEnvironmentVariable("GAME_SERVER_FRIEND"));
		if (Environment.GetEnvironmentVariable("GAME_SERVER_REQUEST") != null) requests.Add(Environment.GetEnvironmentVariable("GAME_SERVER_REQUEST"));

		for (int i = 0; i < args.Length; i++)
		{
			bool more = i + 1 < args.Length;
			if (args[i] == "--cdn-version" && more) version = args[++i];
			else if (args[i] == "--maintenance" && i + 2 < args.Length) { stime = args[++i]; etime = args[++i]; }
			else if (args[i] == "--news" && more) news = int.Parse(args[++i]);
			else if (args[i] == "--friend" && more) friends.Add(args[++i]);
			else if (args[i] == "--request" && more) requests.Add(args[++i]);
			else if (args[i] == "--tables" && more) tables = args[++i];
			else
			{
				Console.Error.WriteLine("unknown option " + args[i] + "; see the comment at the top of stubs/Server/Program.cs");
				return 2;
			}
		}
		if (tables == null) tables = FindTables(Directory.GetCurrentDirectory()) ?? FindTables(AppContext.BaseDirectory);

		CServerNet net = new CServerNet();
		new CGameServer(net, CTable.LoadAll(tables), friends, requests);
		net.Listen(CServerNet.PORT_LOGIN);
		net.Listen(CServerNet.PORT_LOBBY);
		net.Listen(CServerNet.PORT_ROOM);
		new CCdn(version, stime, etime, tables, news).Start(28080);

		Console.WriteLine("server: login 20000, lobby 22000, room 25000, cdn http://127.0.0.1:28080/assetbundle/gfa_a187/ (version " + version
			+ (stime.Length > 0 ? ", maintenance " + stime + " to " + etime : string.Empty) + "), tables " + (tables ?? "none"));
		Thread.Sleep(Timeout.Infinite);
		return 0;
	}

	static string FindTables(string dir)
	{
		for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
		{
			string path = Path.Combine(d.FullName, "src", "Resources", "streaming");
			if (Directory.Exists(path)) return path;
		}
		return null;
	}
}
