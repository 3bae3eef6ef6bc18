// Stand-in for the Google Play billing plug-in's result of a billing call (BillingResult) and its
// purchase (GooglePurchase: the product's SKU and the receipt Google signs, OriginalJson).

public class BillingResult
{
	public BillingResult(bool isSuccess, GooglePurchase purchase)
	{
		IsSuccess = isSuccess;
		Purchase = purchase;
	}

	public bool IsSuccess { get; private set; }

	// The purchase the call was about; null where there was none.
	public GooglePurchase Purchase { get; private set; }
}

public class GooglePurchase
{
	public GooglePurchase(string sku, string originalJson)
	{
		SKU = sku;
		OriginalJson = originalJson;
	}

	public string SKU { get; private set; }

	public string OriginalJson { get; private set; }
}
