/*
 * Runs the Android in-app purchase flow against a billing server. Init subscribes to the billing
 * client's events, then a coroutine posts the package name to fetch the product list, registers
 * each product id with the client and connects with the public key. Once billing setup succeeds,
 * product details are requested. When they arrive and the inventory holds purchases, each purchase
 * is sent to the server for receipt verification. On success, PurchaseSucceedEvent fires for each
 * matching entry of ProductList and the purchase is consumed. ProductList is the shared state:
 * InitProductList fills it, and InitProcess and PurchaseVerification read it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BecomeInappManager : Singleton<BecomeInappManager>
{
    /// <summary>
    /// Sent as user_id only by GetPurchasesList. Verification sends the saved nickname instead.
    /// </summary>
    public string UserId = string.Empty;
    /// <summary>
    /// Replaced as a whole only after a successful fetch, so a failed fetch leaves the earlier
    /// contents.
    /// </summary>
    public List<Product> ProductList = new List<Product>();
    public string PackageName;
    private bool _isInited = false;

    private string BillingServerURL = "https://billing.shop.example/";

    /// <summary>
    /// Read in InitProcess only after the product list fetch ends, so it has to be set before that
    /// point.
    /// </summary>
    public string AndroidBase64PublicKey = string.Empty;


    /// <summary>
    /// Called only when the server returns a non-empty billLogList.
    /// </summary>
    public System.Action<string[]> GetPurchasesListSuccess;

    /// <summary>
    /// Raised once for each ProductList entry whose id equals the verified SKU, so two entries with
    /// one id give two calls.
    /// </summary>
    public static event Action<Product> PurchaseSucceedEvent;
    public static event Action<Product> RestoreSucceedEvent;

    /// <summary>
    /// The handlers are attached before the coroutine starts, so no billing callback comes before
    /// they exist. A second call would attach them again and double each reaction.
    /// </summary>
    public void Init()
    {
        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
        StartCoroutine(InitProcess());
    }

    public void RestorePurchasedItem()
    {
    }

    public void InappPurchase(string sku)
    {
        InGame_Event.isAbsenceCheckFlag = true; // 결제 진행 플래그가 켜지면 부재중 이벤트 공격을 받지 않습니다 결제 실패로 판단하고 팝업 터짐

        // A new purchase starts only while the inventory is empty. An unconsumed purchase blocks
        // further buying until verification consumes it.
        if (AndroidInAppPurchaseManager.Client.Inventory.Purchases.Count == 0)
        {
            AndroidInAppPurchaseManager.Client.Purchase(sku);
        }
    }

    /// <summary>
    /// Turns true once Connect has been called, not when billing setup reports back.
    /// </summary>
    public bool IsInited { get { return _isInited; } }

    IEnumerator InitProcess()
    {
        // Waits for the fetch so that AddProduct sees the server's ids. If all attempts fail, the
        // list keeps its earlier contents and Connect still runs.
        yield return StartCoroutine(InitProductList());

        foreach (var product in ProductList)
        {
            AndroidInAppPurchaseManager.Client.AddProduct(product.product_id);
        }

        AndroidInAppPurchaseManager.Client.Connect(AndroidBase64PublicKey);

        _isInited = true;
    }

    /// <summary>
    /// Result codes read from the server's msgcode field. Only successed is treated as success.
    /// </summary>
    public enum MSGCODE
    {
        successed = 10000,
        exception_api = 20000,
        disconnect_db = 30001,
        overlap_nickname = 10001,
        non_user = 10002,
        overlap_udid = 10003,
        non_user_no = 10004,
        non_rank_plan = 10005,
        non_rank_data = 10006
    }

    IEnumerator InitProductList()
    {
        // Allows three failed attempts. Each attempt waits one second first, so even the first
        // request is delayed by one second.
        int retryCount = 3;
        while (retryCount > 0)
        {
            yield return new WaitForSeconds(1f);
            WWWForm form = new WWWForm();
            form.AddField("packageName", PackageName);

            WWW www = new WWW(BillingServerURL + "ProductList", form);
            yield return www;

            if (www.error != null)
            {
                Debug.Log("www connection error : " + www.error);
                retryCount--;
                continue;
            }

            // Escape sequences in the whole response body are turned into plain characters before
            // the JSON is parsed.
            var packet = System.Text.RegularExpressions.Regex.Unescape(www.text);
            JSONObject json = new JSONObject(packet);

            if (json == null)
            {
                Debug.LogError("Failed Result:" + packet);
                retryCount--;
                continue;
            }

            var jsonFirst = json["Item"]?[0];

            // GetJsonField yields "0" when the field is absent, which parses to 0, differs from
            // 10000 and counts as a failed attempt.
            int msgCode = int.Parse(GetJsonField(json, "msgcode"));
            if (msgCode != (int)MSGCODE.successed)
            {
                Debug.LogError("msgCode : " + msgCode);
                retryCount--;
                continue;
            }

            var itemJsonData = jsonFirst["productlist"];


            // Cleared only on success, so repeated fetches never duplicate entries.
            ProductList.Clear();

            for (int i = 0; i < itemJsonData.Count; i++)
            {
                Product items = new Product();

                // Numeric fields come from the float value n and are cast to int, so 1100.0
                // becomes 1100. The product id is taken from str.
                items.product_idx = (int)itemJsonData[i].GetField("product_idx").n;
                items.product_id = itemJsonData[i].GetField("product_id").str;
                items.product_cost = (int)itemJsonData[i].GetField("product_cost").n;
                items.product_give_cash = (int)itemJsonData[i].GetField("product_give_cash").n;
                items.product_bonus = (int)itemJsonData[i].GetField("product_bonus").n;

                ProductList.Add(items);
            }

            break;
        }
    }

    /// <summary>
    /// 중복 결재 가능한 아이템(상품명은 소모용이지만 실제는 소비가 안됩니다.)
    /// 프로모 결재
    /// </summary>
    /// <returns></returns>
	public IEnumerator GetPurchasesList()
    {
        // Uses the same retry scheme as InitProductList, adding UserId and os "1" to the form.
        int retryCount = 3;
        while (retryCount > 0)
        {
            yield return new WaitForSeconds(1f);
            WWWForm form = new WWWForm();
            form.AddField("packageName", PackageName);
            form.AddField("user_id", UserId);
            form.AddField("os", "1");

            WWW www = new WWW(BillingServerURL + "UserBillLogList", form);
            yield return www;

            if (www.error != null)
            {
                Debug.Log("www connection error : " + www.error);
                retryCount--;
                continue;
            }

            var packet = System.Text.RegularExpressions.Regex.Unescape(www.text);
            JSONObject json = new JSONObject(packet);

            if (json == null)
            {
                Debug.LogError("Failed Result:" + packet);
                retryCount--;
                continue;
            }

            var jsonFirst = json["Item"]?[0];

            int msgCode = int.Parse(GetJsonField(json, "msgcode"));
            if (msgCode != (int)MSGCODE.successed)
            {
                Debug.LogError("msgCode : " + msgCode);
                retryCount--;
                continue;
            }

            var itemJsonData = jsonFirst["billLogList"];
            // A missing or empty list still counts as success. The loop breaks without calling the
            // callback.
            if (itemJsonData != null && itemJsonData.Count > 0)
            {
                // Ids stay in the server's order, and duplicates are kept.
                string[] productIdList = new string[itemJsonData.Count];

                for (int i = 0; i < itemJsonData.Count; i++)
                {
                    productIdList[i] = itemJsonData[i].GetField("product_id").str;
                }

                if (GetPurchasesListSuccess != null)
                {
                    GetPurchasesListSuccess(productIdList);
                }

            }

            break;
        }
    }

    /// <summary>
    /// Each value is stored as a string and parsed back in its getter, so an int property must be
    /// set before it is read, or int.Parse gets null.
    /// </summary>
    public class Product
    {
        string mProduct_idx;
        string mProduct_id;
        string mProduct_cost;
        string mProduct_give_cash;
        string mProduct_bonus;

        public int product_idx
        {
            get { return int.Parse(mProduct_idx); }
            set { mProduct_idx = value.ToString(); }
        }

        public string product_id
        {
            get { return mProduct_id; }
            set { mProduct_id = value.ToString(); }
        }

        public int product_cost
        {
            get { return int.Parse(mProduct_cost); }
            set { mProduct_cost = value.ToString(); }
        }

        public int product_give_cash
        {
            get { return int.Parse(mProduct_give_cash); }
            set { mProduct_give_cash = value.ToString(); }
        }

        public int product_bonus
        {
            get { return int.Parse(mProduct_bonus); }
            set { mProduct_bonus = value.ToString(); }
        }
    }

    /// <summary>
    /// Reads a field from the first element of the Item array and returns "0" when the JSON, the
    /// array, the element or the field value is missing or empty. That way callers can always pass
    /// the result to int.Parse.
    /// </summary>
    string GetJsonField(JSONObject json, string field)
    {
        string value = string.Empty;

        if (json == null
            || json["Item"] == null
        )
        {
            Debug.LogError("Faild Format Json:" + field);
            return "0";
        }

        var jsonFirst = json["Item"][0];

        if (jsonFirst != null)
        {
            var jsonField = jsonFirst.GetField(field);

            if (jsonField != null)
                value = jsonField.str;
        }

        if (string.IsNullOrEmpty(value))
        {
            value = "0";
        }

        return value;
    }

	/// <summary>
	/// 영수증 검증
	/// </summary>
	/// <returns></returns>
    IEnumerator InventoryPurchaseVerification()
    {               
        // Purchases are verified one at a time in inventory order, each waiting for the previous
        // one's coroutine to finish.
        foreach(var purchase in AndroidInAppPurchaseManager.Client.Inventory.Purchases)
        {
		    yield return StartCoroutine(PurchaseVerification(purchase.OriginalJson, purchase.SKU));
        }
    }

	/// <summary>
	/// 영수증 검증
	/// </summary>
	/// <param name="jsonstring">GoogleBilling.PurchaseOriginalJson</param>
	/// <param name="productId"></param>
	/// <returns></returns>
	IEnumerator PurchaseVerification(string jsonstring, string productId)
	{
		int retryCount = 3;

        string userName = string.Empty;

        // An empty saved nickname is replaced by a fixed string, so user_id is never empty.
        string saveUserName = PlayerPrefsManager.getPrefsString(PlayerPrefsManager.USER_NAME);

        if (string.Empty.Equals(saveUserName))
        {
            userName = "NULL_ADID_ANDROID_USER";
        }
        else
        {
            userName = saveUserName;
        }

        // Maps the system language to a code. Any language other than the five listed falls back
        // to "EN", so French sends "EN" and Japanese sends "JP".
        string countryCode = "EN";

        if(Application.systemLanguage.Equals(SystemLanguage.Korean))
        {
            countryCode = "KOR";
        }
        else if(Application.systemLanguage.Equals(SystemLanguage.English))
        {
            countryCode = "EN";
        }
        else if(Application.systemLanguage.Equals(SystemLanguage.Japanese))
        {
            countryCode = "JP";
        }
        else if(Application.systemLanguage.Equals(SystemLanguage.ChineseTraditional))
        {
            countryCode = "TW";
        }
        else if(Application.systemLanguage.Equals(SystemLanguage.ChineseSimplified))
        {
            countryCode = "CH";
        }

		// Unlike the other loops, the one-second wait comes after a failure, so the first request
		// goes out at once.
		while (retryCount > 0)
		{
			WWWForm form = new WWWForm();
			// 특수문자 인식안됨.

            form.AddField("json", jsonstring);
            form.AddField("code", countryCode);
			form.AddField("user_id", userName);
            form.AddField("udid", "NULL_ADID_ANDROID_USER");
            form.AddField("serverType", "0"); // google-play
            form.AddField("os", "1"); // android

			string url = string.Empty;

			url = String.Format("{0}{1}", BillingServerURL, "PurchaseVerification");

			WWW www = new WWW(url, form);
			yield return www;

			if (www.error != null)
			{
				Debug.Log("PurchaseVerification Error : " + www.error);
				retryCount--;

				yield return new WaitForSeconds(1f);
				continue;   
			}

			var packet = System.Text.RegularExpressions.Regex.Unescape(www.text);    
			JSONObject json = new JSONObject(packet);

			if (json == null)
			{
				Debug.LogError("Failed Result:" + packet);
				retryCount--;

				yield return new WaitForSeconds(1f);
				continue;
			}                

			int msgCode = int.Parse(GetJsonField(json, "msgcode"));
			if (msgCode != (int)MSGCODE.successed)
			{
				Debug.LogError("msgCode :" + msgCode);
				retryCount--;

                yield return new WaitForSeconds(1f);
				continue;
			}

            // Listeners are told before Consume is called.
            if (PurchaseSucceedEvent != null)
            {
                foreach (var list in ProductList)
                {
                    if(list.product_id.Equals(productId))
                    {
                        PurchaseSucceedEvent(list);
                    }
                }
            }

            // Consumes only after the server accepts the receipt. If all three attempts fail, the
            // purchase stays in the inventory, keeps blocking InappPurchase, and is verified again
            // the next time product retrieval finds purchases.
            AndroidInAppPurchaseManager.Client.Consume(productId);


            break;
        }
    }

    /// <summary>
    /// Verifies the whole inventory, not only the purchase just made.
    /// </summary>
    void OnProductPurchased(BillingResult result)
    {
        if (result.IsSuccess)
        {                
            StartCoroutine(InventoryPurchaseVerification());
        }
    }

    /// <summary>
    /// A failed consume is retried at once with the same SKU, and again on each further failure.
    /// </summary>
    void OnProductConsumed(BillingResult result)
    {
        if (result.IsSuccess)
        {

        }
        else
        {
            AndroidInAppPurchaseManager.Client.Consume(result.Purchase.SKU);
        }
    }



    void OnBillingConnected(BillingResult result)
    {
        // Detached first so that this handler runs once per subscription.
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

        if (result.IsSuccess)
        {
            // Subscribed before the request so the completion callback cannot be missed.
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
            AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
        }
    }

    void OnRetrieveProductsFinised(BillingResult result)
    {
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;

        // Purchases still in the inventory from an earlier session are verified here at startup.
        if (result.IsSuccess && AndroidInAppPurchaseManager.Client.Inventory.Purchases.Count > 0)
        {
			StartCoroutine(InventoryPurchaseVerification());
        }
    }
}
