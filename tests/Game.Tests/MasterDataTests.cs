/*
 * Checks that the game's start fills every master-data table, both in a release build from the
 * bundled files and in a debug build that downloads them. Tables() finds the tables by reflection
 * over DataInfo, so adding a matching getter changes the expected count of 40. DebugStart runs a
 * local HTTP server over the bundled DataXML folder and points the game's master-data base address
 * at it through UNITY_URL_MAP. It also collects error logs while StartMain.InitMasterData runs.
 * Every test begins with GameFixture.Fresh, called directly, through DebugStart or through
 * GameFixture.Start, so the prefs, the scene and the load counters start clean.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class MasterDataTests
{
	// Every table getter of DataInfo with what it holds.
	private static Dictionary<string, IList> Tables()
	{
		DataInfo info = MonoSingleton<DataInfo>.Instance;
		// Reflection picks each public getter whose name starts with get and ends with List and
		// that takes no parameters. A table that never loaded stays null in the dictionary, and
		// the debug test relies on this to spot the one file that was not served.
		return typeof(DataInfo).GetMethods()
			.Where(m => m.Name.StartsWith("get") && m.Name.EndsWith("List") && m.GetParameters().Length == 0)
			.ToDictionary(m => m.Name, m => (IList)m.Invoke(info, null));
	}

	// A debug start against a local master-data server serving the bundled files, less `missing`.
	private static List<string> DebugStart(string missing)
	{
		GameFixture.Fresh();
		// The port comes from BillingTests.FreePort so that the listener binds to a local port
		// that is not in use.
		int port = BillingTests.FreePort();
		HttpListener server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		string root = Path.Combine(Resources.Folder, "DataXML");
		// The server loop runs on a pool thread. GetContext throws once server.Stop runs in the
		// finally block, and the catch then ends the loop.
		Task.Run(() =>
		{
			while (server.IsListening)
			{
				HttpListenerContext c;
				try { c = server.GetContext(); } catch (Exception) { return; }
				string path = c.Request.Url.AbsolutePath.TrimStart('/');
				string file = Path.Combine(root, path);
				if (path != missing && File.Exists(file))
				{
					byte[] body = File.ReadAllBytes(file);
					c.Response.OutputStream.Write(body, 0, body.Length);
				}
				else c.Response.StatusCode = 404;
				// Closing the response sends it. Without this, the game's request would never
				// complete.
				c.Response.Close();
			}
		});
		List<string> log = new List<string>();
		// Only error-level messages are kept, so the caller can count failed downloads.
		Application.LogCallback onLog = (text, stack, type) => { if (type == LogType.Error) log.Add(text); };
		Application.logMessageReceived += onLog;
		Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", "1");
		// The map rewrites the game's master-data base address to the local server, so each table
		// request lands on the loop above.
		Environment.SetEnvironmentVariable("UNITY_URL_MAP", "http://xmldata.example/master/=http://127.0.0.1:" + port + "/");
		try
		{
			MonoSingleton<StartMain>.Instance.InitMasterData();
		}
		finally
		{
			// Unhooking the log and clearing the variables in finally means a throwing
			// InitMasterData cannot leave debug mode, the URL map or the listener running into
			// later tests.
			Application.logMessageReceived -= onLog;
			Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", null);
			Environment.SetEnvironmentVariable("UNITY_URL_MAP", null);
			server.Stop();
		}
		return log;
	}

	[Fact]
	public void ReleaseStartFillsEveryTable()
	{
		GameFixture.Fresh();
		// The billing base address is rewritten to a local port for the start and cleared right
		// after the frame.
		Environment.SetEnvironmentVariable("UNITY_URL_MAP", "https://billing.shop.example/=http://127.0.0.1:1/");
		// Adding StartMain and running one frame drives the component's own start, which is the
		// release path.
		new GameObject("StartMain").AddComponent<StartMain>();
		PlayerHost.Frame();
		Environment.SetEnvironmentVariable("UNITY_URL_MAP", null);

		Dictionary<string, IList> tables = Tables();
		Assert.Equal(40, tables.Count);
		Assert.All(tables, t => Assert.True(t.Value != null && t.Value.Count > 0, t.Key));
		// No download is counted here, while the debug start below counts 39, one for each file
		// served.
		Assert.Equal(0, DataManager.mLoadDataCount);
	}

	[Fact]
	public void DebugStartDownloadsEveryTableAndLogsTheMissingOne()
	{
		// Every file except the quiz table is served, so 39 of the 40 tables load and exactly one
		// error names the missing path.
		List<string> errors = DebugStart("Quiz/QuizData.xml");

		Assert.Equal(39, DataManager.mLoadDataCount);
		Dictionary<string, IList> tables = Tables();
		Assert.Null(tables["getQuizDataList"]);
		Assert.All(tables.Where(t => t.Key != "getQuizDataList"), t => Assert.True(t.Value != null && t.Value.Count > 0, t.Key));
		Assert.Single(errors);
		Assert.Contains("Quiz/QuizData.xml", errors[0]);
	}

	// The tables that share a row type each get their own file, in both builds.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void EachFileGoesToItsOwnTable(bool debug)
	{
		// With nothing held back, the debug run must also log no error at all.
		if (debug) Assert.Empty(DebugStart(null));
		else GameFixture.Start();
		DataInfo d = MonoSingleton<DataInfo>.Instance;

		// Rows are told apart by name prefix, price or skill type. Two tables that share a row
		// type but read the same file would fail here.
		Assert.StartsWith("Rare Crop", d.getRareCropDataList()[0].name);
		Assert.StartsWith("Rare Mineral", d.getRareMineralDataList()[0].name);
		Assert.StartsWith("Farmer", d.getFarmerDataList()[0].name);
		Assert.StartsWith("Alien Farmer", d.getFarmerAlienDataList()[0].name);
		Assert.StartsWith("Farm Machine", d.getFarmSpaceMachineDataList()[0].name);
		Assert.StartsWith("Explorer", d.getExplorerDataList()[0].name);
		Assert.StartsWith("Alien Explorer", d.getExplorerAlienDataList()[0].name);
		Assert.StartsWith("Explore Machine", d.getExploreSpaceMachineDataList()[0].name);
		Assert.StartsWith("Farm Gear", d.getFarmGearInfoDataList()[0].name);
		Assert.StartsWith("Explore Gear", d.getExploreGearInfoDataList()[0].name);
		Assert.Equal(100, d.getLevelUpPriceDataList()[1].price);
		Assert.Equal(5, d.getAlienLevelUpPriceDataList()[1].price);
		Assert.Equal(1000, d.getMachineLevelUpPriceDataList()[1].price);
		Assert.Equal(new[] { 21, 24 }, new[] { d.getFarmerSkillDataList()[0].skillType, d.getExplorerSkillDataList()[0].skillType });
		Assert.Equal(new[] { 2, 4 }, new[] { d.getFarmerSkillInfoDataList()[0].skillType, d.getExplorerSkillInfoDataList()[0].skillType });
		Assert.Equal(new[] { 100, 150 }, new[] { d.getFarmGearDataList()[0].price, d.getExploreGearDataList()[0].price });
	}
}
