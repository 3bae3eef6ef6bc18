// Stand-in for the ad plug-in (PelraRaPlugin), an ad service that is not available here: it sets up
// from the ad settings (BecomeSettings.Instance) and answers from that setup, without ad servers.
// Only the members that PelraRaSample calls. The banner that shows is kept in ShownBanner.
using System.Collections.Generic;
using UnityEngine;

public class PelraRaPlugin : Singleton<PelraRaPlugin>
{
    public const string DOMAIN_7DAY = "7day";

    public delegate void InitAdCompleteHandler(bool flag);

    public static event InitAdCompleteHandler InitAdComplete;

    private string domain;
    private readonly List<string> offerwalls = new List<string>();
    private readonly List<string> liveOps = new List<string>();
    private readonly List<string> videos = new List<string>();
    private readonly List<string> banners = new List<string>();
    private readonly List<string> offerwallKeys = new List<string>();

    // "Main", "InGame", or null while no banner shows.
    public string ShownBanner { get; private set; }

    // Takes the networks that the settings switch on; set up when there is at least one.
    public void initAd(string adDomain)
    {
        BecomeDataSettings s = BecomeSettings.Instance;
        domain = null;
        offerwalls.Clear(); liveOps.Clear(); videos.Clear(); banners.Clear(); offerwallKeys.Clear();
        if (s.OfferwallsAPI)
        {
            AddOfferwall(s.OfferwallTnkAPI, BecomeDataSettings.DEFINE_TNK, s.OfferwallTnkKey);
            AddOfferwall(s.OfferwallAdpopcornAPI, BecomeDataSettings.DEFINE_ADPOPCORN, s.OfferwallAdpopcornAppKey);
            AddOfferwall(s.OfferwallNasAPI, BecomeDataSettings.DEFINE_NAS, s.OfferwallNasAppKey);
            AddOfferwall(s.OfferwallTapjoyAPI, BecomeDataSettings.DEFINE_TAPJOY, s.OfferwallTapjoyPlacementName);
            if (s.OfferwallAdpopcornAPI && s.OfferwallAdpopcornLiveOps) liveOps.Add(BecomeDataSettings.DEFINE_ADPOPCORN);
        }
        if (s.VideoAPI)
        {
            if (s.VideoUnityAdsAPI) videos.Add(BecomeDataSettings.DEFINE_UNITYADS);
            if (s.VideoVungleAPI) videos.Add(BecomeDataSettings.DEFINE_VUNGLE);
        }
        if (s.BannerAPI)
        {
            if (s.BannerAdmobAPI) banners.Add("Admob");
            if (s.BannerCaulyAPI) banners.Add("Cauly");
        }
        bool ready = offerwalls.Count + videos.Count + banners.Count > 0;
        if (ready) domain = adDomain;
        InitAdComplete?.Invoke(ready);
    }

    private void AddOfferwall(bool on, string network, string key)
    {
        if (!on) return;
        offerwalls.Add(network);
        offerwallKeys.Add(network + "=" + key);
    }

    // Each answer is empty until a setup succeeded.
    public string getAlertData() { return domain == null ? "" : domain; }

    public string getCPMData() { return Answer(videos); }

    public string getLiveCPMData() { return Answer(liveOps); }

    public string getAppsData() { return domain == null ? "" : Application.identifier; }

    public string getOfferwall() { return Answer(offerwalls); }

    public string getOfferwallVersion() { return Answer(offerwallKeys); }

    private string Answer(List<string> items) { return domain == null ? "" : string.Join(",", items); }

    // A banner shows only when a banner network is set up. The two flags are taken as given.
    public void showBannerMain(bool flag1, bool flag2) { ShowBanner("Main"); }

    public void showBannerInGame(bool flag1, bool flag2) { ShowBanner("InGame"); }

    public void hideBanner()
    {
        if (ShownBanner != null) Debug.Log("banner hidden : " + ShownBanner);
        ShownBanner = null;
    }

    private void ShowBanner(string banner)
    {
        if (domain == null || banners.Count == 0) return;
        ShownBanner = banner;
        Debug.Log("banner shown : " + banner + " (" + string.Join(",", banners) + ")");
    }
}
