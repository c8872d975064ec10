using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;

/// <summary>
/// Runs the program as a player would: the server stand-in and the host (the start), each its own
/// process, pointed at each other as host/start.sh does, with one user data folder for the whole
/// run. Play returns what the host printed.
/// </summary>
public class CGameRun : IDisposable
{
	private static readonly string s_strBin = AppContext.BaseDirectory;
	private static readonly string s_strTop = FindTop(s_strBin);
	// bin/<configuration>/net10.0/ of the test, the same for the host and the server.
	private static readonly string s_strConfig = new DirectoryInfo(s_strBin.TrimEnd('/')).Parent.Name;

	private Process m_pServer = null;
	private StringBuilder m_sbServer = new StringBuilder();

	public string strDataPath = Path.Combine(Path.GetTempPath(), "game_" + Guid.NewGuid().ToString("N")) + "/";

	public CGameRun(params string[] serverArgs)
	{
		StartServer(serverArgs);
	}

	public string strServerOutput
	{
		get { lock (m_sbServer) { return m_sbServer.ToString(); } }
	}

	public void StartServer(params string[] serverArgs)
	{
		StopServer();
		m_pServer = Start(Path.Combine(s_strTop, "stubs/Server/bin", s_strConfig, "net10.0/Server.dll"), string.Join(" ", serverArgs));
		m_pServer.OutputDataReceived += (sender, e) => { lock (m_sbServer) { m_sbServer.AppendLine(e.Data); } };
		m_pServer.BeginOutputReadLine();
		while (!strServerOutput.Contains("server:"))
		{
			if (m_pServer.HasExited)
				throw new InvalidOperationException("server stand-in did not start: " + m_pServer.StandardError.ReadToEnd());
			Thread.Sleep(50);
		}
	}

	public void StopServer()
	{
		if (m_pServer == null)
			return;

		m_pServer.Kill(true);
		m_pServer.WaitForExit();
		m_pServer = null;
	}

	// A first start's actions: patch, guest login with the new nickname, Main; then the actions.
	public static string[] NewUser(string strNick, params string[] actions)
	{
		return new string[] { "tap btn_ok_base_ok", "call fn_login_type GUEST", "type input_nick " + strNick, "tap btn_no_base_ok",
			"call fn_login" }.Concat(actions).ToArray();
	}

	// Starts the game, plays the actions and closes it.
	public string Play(params string[] actions)
	{
		return PlayAs(string.Empty, actions);
	}

	// The same for another player on the same server: its own user data folder, strDataPath + strPlayer.
	public string PlayAs(string strPlayer, params string[] actions)
	{
		string strPath = strDataPath + strPlayer;
		string strActions = Path.Combine(strPath, "actions.txt");
		Directory.CreateDirectory(strPath);
		File.WriteAllLines(strActions, actions);

		Process pHost = Start(Path.Combine(s_strTop, "host/bin", s_strConfig, "net10.0/Host.dll"), "\"" + strActions + "\"", strPath);
		StringBuilder sbError = new StringBuilder();
		pHost.ErrorDataReceived += (sender, e) => { lock (sbError) { sbError.AppendLine(e.Data); } };
		pHost.BeginErrorReadLine();
		string strOutput = pHost.StandardOutput.ReadToEnd();
		pHost.WaitForExit();
		lock (sbError) { return strOutput + sbError.ToString(); }
	}

	// The host run in this process (the cash shop test pays through it) against the server and
	// the user data folder; returns what it printed. The game's state stays in the process: once a run.
	public string PlayHere(params string[] actions)
	{
		string strHost = Path.Combine(s_strTop, "host/bin", s_strConfig, "net10.0/Host.dll");
		Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", "127.0.0.1");
		Environment.SetEnvironmentVariable("GAME_CDN_URI", "http://127.0.0.1:28080/assetbundle/gfa_a187/");
		Environment.SetEnvironmentVariable("GAME_NEWS_URI", "http://127.0.0.1:28080/news/");
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", strDataPath);

		TextWriter pConsole = Console.Out;
		StringWriter sw = new StringWriter();
		Console.SetOut(TextWriter.Synchronized(sw));
		try
		{
			Assembly.LoadFrom(strHost).GetType("CHost").GetMethod("Run")
				.Invoke(null, new object[] { new StringReader(string.Join("\n", actions)) });
		}
		finally
		{
			Console.SetOut(pConsole);
		}
		return sw.ToString();
	}

	public void Dispose()
	{
		StopServer();
		if (Directory.Exists(strDataPath))
			Directory.Delete(strDataPath, true);
	}

	private Process Start(string strDll, string strArgs, string strPath = null)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + strDll + "\" " + strArgs);
		info.RedirectStandardOutput = true;
		info.RedirectStandardError = true;
		info.UseShellExecute = false;
		info.WorkingDirectory = Path.GetDirectoryName(strDll);
		info.Environment["GAME_SERVER_ADDRESS"] = "127.0.0.1";
		info.Environment["GAME_CDN_URI"] = "http://127.0.0.1:28080/assetbundle/gfa_a187/";
		info.Environment["GAME_NEWS_URI"] = "http://127.0.0.1:28080/news/";
		info.Environment["GAME_DATA_PATH"] = strPath ?? strDataPath;
		info.Environment["GAME_TABLE_DIR"] = Path.Combine(s_strTop, "src/Resources/streaming");
		return Process.Start(info);
	}

	private static string FindTop(string strDir)
	{
		while (!File.Exists(Path.Combine(strDir, "host/Host.csproj")))
			strDir = Path.GetDirectoryName(strDir.TrimEnd('/'));
		return strDir;
	}
}
