// Stand-in for the game's billing server: `dotnet run --project stubs/BillingServer -- [port] [catalog.json]`
// serves http://127.0.0.1:<port>/ (default 18080) with the products of the catalog file beside it.
using System;
using System.IO;
using System.Threading;

public static class Program
{
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 18080;
		string catalog = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "catalog.json");
		BillingServer server = new BillingServer(port, catalog);
		server.Start();
		Console.WriteLine("billing stand-in on http://127.0.0.1:" + port + "/ with catalog " + catalog);
		Thread.Sleep(Timeout.Infinite);
	}
}
