// Stands in for the patch CDN and the news image host: HTTP on loopback. Under
// /assetbundle/gfa_a187/ it serves state.xml (version and maintenance window), the manifest
// bundle "Android" and the "streaming" bundle built from the table text files; under /news/ a
// blank image for banner<N>.png and news<N>.png.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;

class CCdn
{
	const string path_bundle = "/assetbundle/gfa_a187/";
	// A 1x1 white PNG.
	static readonly byte[] blank_png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");

	string m_version, m_stime, m_etime, m_tableDir;
	int m_iNews;

	public CCdn(string version, string stime, string etime, string tableDir, int news)
	{
		m_version = version;
		m_stime = stime;
		m_etime = etime;
		m_tableDir = tableDir;
		m_iNews = news;
	}

	public void Start(int port)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		System.Threading.Thread thread = new System.Threading.Thread(() =>
		{
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				try { Answer(context); } catch (Exception e) { Console.WriteLine("[cdn] error: " + e.Message); }
				context.Response.Close();
			}
		});
		thread.IsBackground = true;
		thread.Start();
	}

	void Answer(HttpListenerContext context)
	{
		string path = context.Request.Url.AbsolutePath;
		byte[] data = null;
		if (path == path_bundle + "state.xml")
			data = Encoding.UTF8.GetBytes(string.Format("<state><server version=\"{0}\" stime=\"{1}\" etime=\"{2}\"/></state>",
				SecurityElement.Escape(m_version), SecurityElement.Escape(m_stime), SecurityElement.Escape(m_etime)));
		else if (path == path_bundle + "Android")
			data = Manifest();
		else if (path == path_bundle + "streaming")
			data = Streaming();
		else
		{
			Match news = Regex.Match(path, @"^/news/(banner|news)(\d+)\.png$");
			if (news.Success && int.Parse(news.Groups[2].Value) >= 1 && int.Parse(news.Groups[2].Value) <= m_iNews)
				data = blank_png;
		}

		Console.WriteLine("[cdn] GET " + path + (data == null ? " -> 404" : " -> " + data.Length + " bytes"));
		if (data == null)
		{
			context.Response.StatusCode = 404;
			return;
		}
		context.Response.ContentLength64 = data.Length;
		context.Response.OutputStream.Write(data, 0, data.Length);
	}

	// The streaming bundle: one asset per table, read from the table files at each request.
	byte[] Streaming()
	{
		Dictionary<string, byte[]> assets = new Dictionary<string, byte[]>();
		foreach (CTable table in CTable.LoadAll(m_tableDir).Values)
			assets["assets/resources/streaming/" + table.name + ".bytes"] = table.ToBytes();
		return Bundle(assets);
	}

	// The manifest lists the streaming bundle with the hash of its bytes, so a changed table is
	// downloaded again.
	byte[] Manifest()
	{
		string hash = Convert.ToHexString(MD5.HashData(Streaming())).ToLowerInvariant();
		Dictionary<string, byte[]> assets = new Dictionary<string, byte[]>();
		assets["AssetBundleManifest"] = Encoding.UTF8.GetBytes("streaming\t" + hash + "\t\n");
		return Bundle(assets);
	}

	static byte[] Bundle(Dictionary<string, byte[]> assets)
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(stream, Encoding.UTF8);
		bw.Write(Encoding.ASCII.GetBytes("UBND"));
		bw.Write(assets.Count);
		foreach (KeyValuePair<string, byte[]> asset in assets)
		{
			bw.Write(asset.Key);
			bw.Write(asset.Value.Length);
			bw.Write(asset.Value);
		}
		bw.Flush();
		return stream.ToArray();
	}
}
