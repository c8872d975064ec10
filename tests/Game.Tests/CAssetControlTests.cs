using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// The patch downloader run in this process against a CDN stand-in at its own address.
public class CAssetControlTests
{
	// A copy of the engine, the game and these tests of their own: the static state the patch
	// leaves (data folder, patch state) is not the one a later run in this process
	// (CGameRun.PlayHere) gets.
	private class CFreshGame : AssemblyLoadContext
	{
		protected override Assembly Load(AssemblyName name)
		{
			if (name.Name != "Engine" && name.Name != "Game" && name.Name != "Game.Tests")
				return null;
			return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
		}
	}

	private class CPatchScene : MonoBehaviour { }

	private const string STATE_XML = "<state><server version=\"1.0.0\" stime=\"\" etime=\"\"/></state>";

	// The manifest bundle in the engine stand-in's format, listing the one bundle "streaming".
	private static byte[] Manifest()
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(stream, Encoding.UTF8);
		bw.Write(Encoding.ASCII.GetBytes("UBND"));
		bw.Write(1);
		bw.Write("AssetBundleManifest");
		byte[] data = Encoding.UTF8.GetBytes("streaming\t00000000000000000000000000000000\t\n");
		bw.Write(data.Length);
		bw.Write(data);
		bw.Flush();
		return stream.ToArray();
	}

	private static void RunFrames(Func<bool> done)
	{
		for (int i = 0; i < 900 && !done(); i++)
			EngineLoop.Frame();
	}

	// The version file (slow to answer) and the manifest asked for at once each land in their own
	// file; then a patch file the CDN does not have fails every retry and leaves the patch in error.
	[Fact]
	public void DownloadsOneAtATimeAndAFailedPatchFileIsAnError()
	{
		string strDataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
		string strDir = Path.Combine(Path.GetTempPath(), "cdn_" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_CDN_URI", "http://127.0.0.1:28080/assetbundle/gfa_a187/");
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", strDir);
		try
		{
			new CFreshGame().LoadFromAssemblyPath(typeof(CAssetControlTests).Assembly.Location).GetType("CAssetControlTests")
				.GetMethod("Patch", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { strDir + "/" });
		}
		catch (TargetInvocationException e)
		{
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", strDataPath);
			Directory.Delete(strDir, true);
		}
	}

	private static void Patch(string strDir)
	{
		CPatchScene pScene = new GameObject("patch").AddComponent<CPatchScene>();
		using (CWebStandIn cdn = new CWebStandIn("http://127.0.0.1:28080/assetbundle/gfa_a187/", (path, response) =>
		{
			if (path.EndsWith("/state.xml"))
			{
				Thread.Sleep(500);
				return Encoding.UTF8.GetBytes(STATE_XML);
			}
			return path.EndsWith("/Android") ? Manifest() : null;
		}))
		{
			bool bConfirmed = false, bInit = false;
			CAssetControl.Confirm(pScene, () => { bConfirmed = true; });
			CAssetControl.Init(pScene, () => { bInit = true; });
			RunFrames(() => bConfirmed && bInit);

			Assert.Equal(STATE_XML, File.ReadAllText(strDir + "state.xml"));
			Assert.Equal(Manifest(), File.ReadAllBytes(strDir + "Android"));
			Assert.Equal(CAssetControl.state_patch.ready_patch, CAssetControl.ePatchState);

			int iCalls = 0;
			CAssetControl.DownloadProcess(pScene, () => { iCalls++; });
			RunFrames(() => iCalls > 0);

			Assert.Equal(CAssetControl.state_patch.error_patch, CAssetControl.ePatchState);
			Assert.Equal(0, CAssetControl.iCountFile);
			Assert.Equal(4, Array.FindAll(cdn.Paths, x => x.EndsWith("/streaming")).Length);
		}
	}
}
