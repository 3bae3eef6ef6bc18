// Stand-in for the game's billing server. POST endpoints, form fields in, JSON out in the shape
// {"Item":[{"msgcode":"10000", ...}]} (msgcode as text, 10000 = success, 20000 = refused/failed):
//   ProductList (packageName): "productlist", that package's products from the catalog file
//   PurchaseVerification (json, code, user_id, udid, serverType, os): accepts a receipt of a
//     purchased product of the catalog, of that package, and records it in the user's bill log
//   UserBillLogList (packageName, user_id, os): "billLogList", the product ids in the user's bill log
// The catalog file ({"<packageName>": [products]}) is read on each request; the bill log is kept in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

public class BillingServer : IDisposable
{
	private const string Successed = "10000";
	private const string Failed = "20000";

	private readonly HttpListener listener = new HttpListener();
	private readonly string catalogPath;
	private readonly List<Bill> billLog = new List<Bill>();

	public BillingServer(int port, string catalogPath)
	{
		this.catalogPath = catalogPath;
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
	}

	public void Start()
	{
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Dispose()
	{
		listener.Close();
	}

	// One request at a time, so the bill log needs no lock.
	private void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }
			string endpoint = context.Request.Url.AbsolutePath.Trim('/');
			string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
			string reply;
			try { reply = Answer(endpoint, HttpUtility.ParseQueryString(body)); }
			catch (Exception e)
			{
				Console.WriteLine(endpoint + ": " + e.Message);
				reply = Reply(Failed, null, null);
			}
			Console.WriteLine(endpoint + " -> " + (reply ?? "404"));
			context.Response.StatusCode = reply == null ? 404 : 200;
			byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "not found");
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	private string Answer(string endpoint, NameValueCollection form)
	{
		JsonObject catalog = JsonNode.Parse(File.ReadAllText(catalogPath)).AsObject();
		switch (endpoint)
		{
			case "ProductList":
				JsonNode products = catalog[form["packageName"] ?? string.Empty];
				return products == null ? Reply(Failed, null, null) : Reply(Successed, "productlist", products.DeepClone());
			case "PurchaseVerification":
				JsonNode receipt = JsonNode.Parse(form["json"]);
				Bill bill = new Bill
				{
					UserId = form["user_id"],
					PackageName = (string)receipt["packageName"],
					ProductId = (string)receipt["productId"],
					OrderId = (string)receipt["orderId"]
				};
				JsonArray sold = catalog[bill.PackageName] as JsonArray;
				if (sold == null || !sold.Any(p => (string)p["product_id"] == bill.ProductId) || (int)receipt["purchaseState"] != 0)
					return Reply(Failed, null, null);
				// A receipt verified again (it stayed unconsumed) is not billed twice.
				if (!billLog.Any(b => b.OrderId == bill.OrderId)) billLog.Add(bill);
				return Reply(Successed, null, null);
			case "UserBillLogList":
				JsonArray list = new JsonArray(billLog
					.Where(b => b.UserId == form["user_id"] && b.PackageName == form["packageName"])
					.Select(b => (JsonNode)new JsonObject { ["product_id"] = b.ProductId }).ToArray());
				return Reply(Successed, "billLogList", list);
			default:
				return null;
		}
	}

	private static string Reply(string msgcode, string listName, JsonNode list)
	{
		JsonObject item = new JsonObject { ["msgcode"] = msgcode };
		if (listName != null) item[listName] = list;
		return new JsonObject { ["Item"] = new JsonArray(item) }.ToJsonString();
	}

	private class Bill
	{
		public string UserId, PackageName, ProductId, OrderId;
	}
}
