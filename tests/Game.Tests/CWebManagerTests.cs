using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

// CWebManager's requests run in this process against a web server stand-in.
public class CWebManagerTests
{
	// An answer with no rows reaches the callback; an answer with an error code is not resent at
	// once (it waits for the failure delay).
	[Fact]
	public void NoRowsAnswersAndAnErrorCodeIsNotResentAtOnce()
	{
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		string strUrl = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
		free.Stop();

		using (CWebStandIn web = new CWebStandIn(strUrl, (path, response) =>
		{
			if (path == "/rows")
				response.Headers.Add("PDO-DATAROWS", "0");
			else
				response.Headers.Add("PDO-ERRORCODE", "42000");
			return Encoding.UTF8.GetBytes("[]");
		}))
		{
			CWebManager pWeb = new GameObject("web").AddComponent<CWebManager>();
			string strRows = null, strError = null;
			pWeb.StartCoroutine(pWeb.Send(strUrl + "rows", null, (s) => { strRows = s; }));
			pWeb.StartCoroutine(pWeb.Send(strUrl + "error", null, (s) => { strError = s; }));
			for (int i = 0; i < 60; i++)
				EngineLoop.Frame();
			UnityEngine.Object.Destroy(pWeb.gameObject);
			EngineLoop.Frame();

			Assert.Equal("[]", strRows);
			Assert.Null(strError);
			string[] arrPaths = web.Paths;
			Array.Sort(arrPaths, StringComparer.Ordinal);
			Assert.Equal(new string[] { "/error", "/rows" }, arrPaths);
		}
	}
}
