/*
 * Tests in-app billing from end to end. Each test instance gets its own PlayerPrefs file, a reset
 * purchase client, a cleared scene and a BillingServer on a free loopback port that serves a
 * temporary catalog. The shop's billing URL is redirected to that server through UNITY_URL_MAP.
 * Grants arrive through PurchaseSucceedEvent, and consumptions and product retrievals arrive
 * through the purchase manager's actions, all collected in fields that the tests assert on. A test
 * runs the game's billing start with StartBilling and then buys through InappPurchase, with
 * PaysForTests set where the purchase should be paid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// In-app billing through BecomeInappManager, against the billing stand-in started here on a free
// loopback port with a catalog of its own.
public class BillingTests : IDisposable
{
	/// <summary>
	/// Keyed by package name. The second product costs 5500 and gives 500 plus a bonus of 50, which
	/// the start test reads back field by field.
	/// </summary>
	const string Catalog = "{\"com.example.spacefarm\":[" +
		"{\"product_idx\":1,\"product_id\":\"cash_100\",\"product_cost\":1100,\"product_give_cash\":100,\"product_bonus\":0}," +
		"{\"product_idx\":2,\"product_id\":\"cash_550\",\"product_cost\":5500,\"product_give_cash\":500,\"product_bonus\":50}]}";

	/// <summary>
	/// A new name for each test instance, deleted in Dispose.
	/// </summary>
	readonly string catalogPath = Path.Combine(Path.GetTempPath(), "catalog-" + Guid.NewGuid().ToString("N") + ".json");
	/// <summary>
	/// The value before the test, put back in Dispose.
	/// </summary>
	readonly string urlMap = Environment.GetEnvironmentVariable("UNITY_URL_MAP");
	readonly BillingServer server;
	readonly List<string> granted = new List<string>();
	readonly List<string> consumed = new List<string>();
	int retrieved;

	public BillingTests()
	{
		// Points PlayerPrefs at a new file, so stored values do not carry over from earlier tests.
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json"));
		PlayerHost.ClearScene();
		AndroidInAppPurchaseManager.ResetForTests();
		AndroidInAppPurchaseManager.ActionProductConsumed += r => consumed.Add(r.IsSuccess ? r.Purchase.SKU : "failed");
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += r => retrieved++;
		BecomeInappManager.PurchaseSucceedEvent += Granted;
		// Cleared here so that the unpaid-purchase test can see InappPurchase set it.
		InGame_Event.isAbsenceCheckFlag = false;
		PlayerPrefsManager.setPrefsString(PlayerPrefsManager.USER_NAME, "pilot");

		File.WriteAllText(catalogPath, Catalog);
		int port = FreePort();
		server = new BillingServer(port, catalogPath);
		server.Start();
		// Set only once the port is known; from then on the shop's billing URL reaches this
		// server.
		Environment.SetEnvironmentVariable("UNITY_URL_MAP", "https://billing.shop.example/=http://127.0.0.1:" + port + "/");
	}

	public void Dispose()
	{
		BecomeInappManager.PurchaseSucceedEvent -= Granted;
		server.Dispose();
		PlayerHost.ClearScene();
		AndroidInAppPurchaseManager.ResetForTests();
		Environment.SetEnvironmentVariable("UNITY_URL_MAP", urlMap);
		File.Delete(catalogPath);
	}

	internal static int FreePort()
	{
		// Port 0 lets the system choose a free loopback port, which is read back and released for
		// the server to take.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	void Granted(BecomeInappManager.Product product)
	{
		granted.Add(product.product_id);
	}

	// Billing's part of the game's start.
	static BecomeInappManager StartBilling()
	{
		return MonoSingleton<StartMain>.Instance.InitBilling();
	}

	[Fact]
	public void StartLoadsTheProductListAndConnects()
	{
		BecomeInappManager billing = StartBilling();

		Assert.Equal(new[] { "cash_100", "cash_550" }, billing.ProductList.Select(p => p.product_id));
		BecomeInappManager.Product second = billing.ProductList[1];
		Assert.Equal(new[] { 2, 5500, 500, 50 }, new[] { second.product_idx, second.product_cost, second.product_give_cash, second.product_bonus });
		Assert.True(billing.IsInited);
		// One product retrieval, counted by the handler hooked in the constructor.
		Assert.Equal(1, retrieved);
	}

	[Fact]
	public void UnpaidPurchaseGrantsAndConsumesNothing()
	{
		BecomeInappManager billing = StartBilling();

		billing.InappPurchase("cash_100");

		// Without PaysForTests the purchase is not paid: the flag is set, yet nothing is granted,
		// consumed or left waiting.
		Assert.True(InGame_Event.isAbsenceCheckFlag);
		Assert.Empty(granted);
		Assert.Empty(consumed);
		Assert.Empty(AndroidInAppPurchaseManager.Client.Inventory.Purchases);
	}

	[Fact]
	public void PaidPurchaseIsVerifiedGrantedAndConsumed()
	{
		BecomeInappManager billing = StartBilling();
		AndroidInAppPurchaseManager.PaysForTests = true;

		billing.InappPurchase("cash_550");

		Assert.Equal(new[] { "cash_550" }, granted);
		Assert.Equal(new[] { "cash_550" }, consumed);
		Assert.Empty(AndroidInAppPurchaseManager.Client.Inventory.Purchases);
	}

	[Fact]
	public void RefusedPurchaseStaysUntilTheNextStartVerifiesIt()
	{
		BecomeInappManager billing = StartBilling();
		// From here the server answers from an empty catalog, so the purchase below is refused its
		// verification.
		File.WriteAllText(catalogPath, "{\"com.example.spacefarm\":[]}");
		AndroidInAppPurchaseManager.PaysForTests = true;

		billing.InappPurchase("cash_100");
		// While a purchase waits in the inventory, no other one starts.
		billing.InappPurchase("cash_550");

		Assert.Empty(granted);
		Assert.Empty(consumed);
		Assert.Equal("cash_100", Assert.Single(AndroidInAppPurchaseManager.Client.Inventory.Purchases).SKU);

		File.WriteAllText(catalogPath, Catalog);
		PlayerHost.ClearScene();
		// A second start, with the full catalog back, verifies the waiting purchase, grants and
		// consumes it once, and empties the inventory.
		StartBilling();

		Assert.Equal(new[] { "cash_100" }, granted);
		Assert.Equal(new[] { "cash_100" }, consumed);
		Assert.Empty(AndroidInAppPurchaseManager.Client.Inventory.Purchases);
	}

	[Fact]
	public void GetPurchasesListHandsOverTheUsersProducts()
	{
		BecomeInappManager billing = StartBilling();
		AndroidInAppPurchaseManager.PaysForTests = true;
		billing.InappPurchase("cash_100");
		string[] purchased = null;
		// Hooked before the coroutine starts; the assertion right after expects the list to be
		// handed over within the StartCoroutine call.
		billing.GetPurchasesListSuccess = ids => purchased = ids;

		billing.StartCoroutine(billing.GetPurchasesList());

		Assert.Equal(new[] { "cash_100" }, purchased);
	}

	[Fact]
	public void ServerDownKeepsTheEarlierProductList()
	{
		// With the server stopped, the start's product request fails; the entry seeded below must
		// survive, and billing still counts as inited.
		server.Dispose();
		BecomeInappManager billing = Singleton<BecomeInappManager>.Instance;
		billing.ProductList.Add(new BecomeInappManager.Product { product_id = "kept" });

		StartBilling();

		Assert.Equal("kept", Assert.Single(billing.ProductList).product_id);
		Assert.True(billing.IsInited);
	}

	[Fact]
	public void ReplyWithoutItemIsAFailedAttemptAndTriedAgain()
	{
		BecomeInappManager billing = StartBilling();
		// From here the billing address answers every request with an error body that has no "Item".
		int asked = 0;
		int port = FreePort();
		HttpListener busy = new HttpListener();
		busy.Prefixes.Add("http://127.0.0.1:" + port + "/");
		busy.Start();
		Task.Run(() =>
		{
			while (true)
			{
				HttpListenerContext c;
				// Closing the listener makes GetContext throw, which ends this loop.
				try { c = busy.GetContext(); } catch (Exception) { return; }
				Interlocked.Increment(ref asked);
				byte[] body = Encoding.UTF8.GetBytes("{\"error\":\"busy\"}");
				c.Response.OutputStream.Write(body, 0, body.Length);
				c.Response.Close();
			}
		});
		// Remapped only after the first start, so that start's product list still came from the
		// catalog server.
		Environment.SetEnvironmentVariable("UNITY_URL_MAP", "https://billing.shop.example/=http://127.0.0.1:" + port + "/");
		List<string> thrown = new List<string>();
		// Only exception messages are kept; none may appear, since failed replies must be handled
		// rather than thrown.
		Application.LogCallback onLog = (text, stack, type) => { if (type == LogType.Exception) thrown.Add(text); };
		Application.logMessageReceived += onLog;
		AndroidInAppPurchaseManager.PaysForTests = true;

		billing.InappPurchase("cash_100");
		billing.StartCoroutine(billing.GetPurchasesList());
		PlayerHost.ClearScene();
		StartBilling();

		Application.logMessageReceived -= onLog;
		busy.Close();
		// The verification, the bill log, the product list and the verification at the start: three attempts each.
		Assert.Equal(12, asked);
		Assert.Empty(thrown);
		Assert.Empty(granted);
		Assert.Equal("cash_100", Assert.Single(AndroidInAppPurchaseManager.Client.Inventory.Purchases).SKU);
	}
}
