/*
 * Holds the ad settings as a Unity asset: switches for each offerwall, video and banner network,
 * the keys each network needs, and fixed name strings.
 */
using UnityEngine;

public class BecomeDataSettings : ScriptableObject
{
    public bool OfferwallTnkAPI;
    public bool OfferwallAdpopcornAPI;
    public bool OfferwallAdpopcornLiveOps;

    public bool OfferwallNasAPI;
    public bool OfferwallTapjoyAPI;

    public bool VideoUnityAdsAPI;
    public bool VideoVungleAPI;

    public bool BannerAdmobAPI;
    public bool BannerCaulyAPI;


    /// <summary>
    /// The three group switches start at true, while the switches for each network keep the bool
    /// default of false until set in the asset.
    /// </summary>
    public bool OfferwallsAPI = true;
    public string OfferwallTnkKey = "Tnk App ID를 입력하세요.";
    public string OfferwallAdpopcornAppKey = "Igaworks App Key를 입력하세요.";
    public string OfferwallAdpopcornHashKey = "Igaworks Hash Key를 입력하세요.";
    public string OfferwallNasAppKey = "Nas App Key를 입력하세요.";
    public string OfferwallNasItemId = "Nas ItemId를 입력하세요.";
    public string OfferwallTapjoyPlacementName = "offerwall_unit";

    public bool VideoAPI = true;
    public string VideoUnityAdsKey = "App Key를 입력하세요."; 
    public string VideoVungleAppID = "App ID를 입력하세요."; 

    public bool BannerAPI = true;
    public string BannerAdmobKey = "Banner Key를 입력하세요.";
    public string BannerCaulyKey = "Banner Key를 입력하세요.";


    /// <summary>
    /// Unity does not serialize static fields, so these names are not stored in the asset and are
    /// the same for every instance.
    /// </summary>
    public static string DEFINE_TNK = "Tnk";
    public static string DEFINE_ADPOPCORN = "Adpopcorn";
    public static string DEFINE_NAS = "Nas";
    public static string DEFINE_TAPJOY = "Tapjoy";

    public static string DEFINE_UNITYADS = "UnityAds";
    public static string DEFINE_VUNGLE = "Vungle";
}
