/*
 * Provides a test screen for the ad plugin. Start requests ad setup with DOMAIN_7DAY, and the
 * completion event logs its flag. OnGUI draws buttons that log each plugin data query or show and
 * hide banners.
 */
using UnityEngine;

public class PelraRaSample : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Singleton<PelraRaPlugin>.Instance.initAd(PelraRaPlugin.DOMAIN_7DAY);
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// OnEnable runs before Start, so the handler is attached before initAd is called. Pairing it
	/// with OnDisable stops callbacks reaching a disabled object.
	/// </summary>
	void OnEnable(){
		PelraRaPlugin.InitAdComplete += initAdComplete;
	}
	void OnDisable(){
		PelraRaPlugin.InitAdComplete -= initAdComplete;
	}

	void initAdComplete(bool flag){
		Debug.Log("initAdComplete : " + flag );
	}

	void OnGUI() {

		// The area spans the screen but leaves the bottom 50 pixels free, and each button is 100
		// pixels high.
		GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height - 50));

		if (GUILayout.Button("getAlertData", GUILayout.Height(100)))
		{
			Debug.Log("aaa : " + Singleton<PelraRaPlugin>.Instance.getAlertData());
		}
		if (GUILayout.Button("getCPMData", GUILayout.Height(100)))
		{
			Debug.Log("aaa : " + Singleton<PelraRaPlugin>.Instance.getCPMData());
		}
		if (GUILayout.Button("getLiveCPMData", GUILayout.Height(100)))
		{
			Debug.Log("aaa : " + Singleton<PelraRaPlugin>.Instance.getLiveCPMData());
		}
		if (GUILayout.Button("getAppsData", GUILayout.Height(100)))
		{
			Debug.Log("aaa : " + Singleton<PelraRaPlugin>.Instance.getAppsData());
		}
		if (GUILayout.Button("getOfferwall", GUILayout.Height(100)))
		{
			Debug.Log("aaa : " + Singleton<PelraRaPlugin>.Instance.getOfferwall());
		}
		if (GUILayout.Button("getOfferwallVersion", GUILayout.Height(100)))
		{
			Debug.Log("aaa : " + Singleton<PelraRaPlugin>.Instance.getOfferwallVersion());
		}
		if (GUILayout.Button("showBannerMain", GUILayout.Height(100)))
		{
			// The two bool arguments are passed to the plugin as they stand. Their meaning is set
			// by PelraRaPlugin.
			Singleton<PelraRaPlugin>.Instance.showBannerMain(true, false);
		}
		if (GUILayout.Button("showBannerInGame", GUILayout.Height(100)))
		{
			Singleton<PelraRaPlugin>.Instance.showBannerInGame(true, false);
		}
		if (GUILayout.Button("hideBanner", GUILayout.Height(100)))
		{
			// Hides whichever banner the plugin is showing, taking no arguments.
			Singleton<PelraRaPlugin>.Instance.hideBanner();
		}
		GUILayout.EndArea ();
	}
}
