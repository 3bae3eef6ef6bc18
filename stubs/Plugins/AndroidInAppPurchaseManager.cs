// Stand-in for the Google Play billing plug-in (AndroidInAppPurchaseManager): registered products,
// the connection, purchases and their consumption, kept in memory and answered at once.
// A purchase is unpaid (a failed result, no purchase) unless a test's own call has set PaysForTests.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public class AndroidInAppPurchaseManager
{
	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;
	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;

	// Only a test sets this, by its own call: then Purchase pays for a registered product.
	public static bool PaysForTests;

	private static AndroidInAppPurchaseManager client = new AndroidInAppPurchaseManager();

	private readonly List<string> products = new List<string>();

	public static AndroidInAppPurchaseManager Client { get { return client; } }

	public AndroidInventory Inventory { get; } = new AndroidInventory();

	// For tests: a new client (no products, an empty inventory), no handlers, unpaid again.
	public static void ResetForTests()
	{
		client = new AndroidInAppPurchaseManager();
		ActionProductPurchased = null;
		ActionProductConsumed = null;
		ActionBillingSetupFinished = null;
		ActionRetrieveProducsFinished = null;
		PaysForTests = false;
	}

	public void AddProduct(string SKU)
	{
		products.Add(SKU);
		Debug.Log("Google billing: product " + SKU + " registered");
	}

	public void Connect(string base64EncodedPublicKey)
	{
		Debug.Log("Google billing: connected");
		Raise(ActionBillingSetupFinished, new BillingResult(true, null));
	}

	public void RetrieveProducDetails()
	{
		Raise(ActionRetrieveProducsFinished, new BillingResult(true, null));
	}

	public void Purchase(string SKU)
	{
		if (!PaysForTests || !products.Contains(SKU))
		{
			Raise(ActionProductPurchased, new BillingResult(false, null));
			return;
		}
		string receipt = JsonSerializer.Serialize(new Dictionary<string, object>
		{
			{ "orderId", "GPA." + Guid.NewGuid().ToString("D") },
			{ "packageName", Application.identifier },
			{ "productId", SKU },
			{ "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
			{ "purchaseState", 0 },
			{ "purchaseToken", Guid.NewGuid().ToString("N") }
		});
		GooglePurchase purchase = new GooglePurchase(SKU, receipt);
		Inventory.Change(purchases => purchases.Add(purchase));
		Raise(ActionProductPurchased, new BillingResult(true, purchase));
	}

	public void Consume(string SKU)
	{
		GooglePurchase purchase = Inventory.Purchases.Find(p => p.SKU == SKU);
		if (purchase == null)
		{
			Raise(ActionProductConsumed, new BillingResult(false, null));
			return;
		}
		Inventory.Change(purchases => purchases.Remove(purchase));
		Raise(ActionProductConsumed, new BillingResult(true, purchase));
	}

	private static void Raise(Action<BillingResult> handler, BillingResult result)
	{
		if (handler != null) handler(result);
	}
}

// The purchases made and not yet consumed.
public class AndroidInventory
{
	public List<GooglePurchase> Purchases { get; private set; } = new List<GooglePurchase>();

	// Google answers a consume later; here it comes at once, while the game may still be going
	// through the list, so a change makes a new list instead of altering the one being read.
	internal void Change(Action<List<GooglePurchase>> change)
	{
		List<GooglePurchase> purchases = new List<GooglePurchase>(Purchases);
		change(purchases);
		Purchases = purchases;
	}
}
