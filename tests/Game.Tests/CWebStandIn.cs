using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

/// <summary>
/// A web server on loopback for the tests that run the game's web code in this process: each
/// request is answered on its own thread by the given function (path and response in, body out;
/// a null body answers 404). Paths lists the paths asked for, in order.
/// </summary>
public sealed class CWebStandIn : IDisposable
{
	private HttpListener m_pListener = new HttpListener();
	private List<string> m_lstPaths = new List<string>();

	public CWebStandIn(string strPrefix, Func<string, HttpListenerResponse, byte[]> answer)
	{
		m_pListener.Prefixes.Add(strPrefix);
		m_pListener.Start();
		new Thread(() =>
		{
			while (true)
			{
				HttpListenerContext context;
				try { context = m_pListener.GetContext(); } catch (Exception) { return; }
				lock (m_lstPaths) { m_lstPaths.Add(context.Request.Url.AbsolutePath); }
				ThreadPool.QueueUserWorkItem(_ =>
				{
					byte[] data = answer(context.Request.Url.AbsolutePath, context.Response);
					if (data == null)
						context.Response.StatusCode = 404;
					else
						context.Response.OutputStream.Write(data, 0, data.Length);
					context.Response.Close();
				});
			}
		}) { IsBackground = true }.Start();
	}

	public string[] Paths
	{
		get { lock (m_lstPaths) { return m_lstPaths.ToArray(); } }
	}

	public void Dispose()
	{
		m_pListener.Close();
	}
}
