using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AdPluginTests
{
	// Opens the screen as the player does (Awake/OnEnable, a frame for Start), then clicks each label.
	private static List<string> Run(bool video, bool banner, params string[] clicks)
	{
		PlayerHost.ClearScene();
		BecomeDataSettings s = BecomeSettings.Instance;
		s.VideoUnityAdsAPI = video;
		s.BannerAdmobAPI = banner;
		List<string> lines = new List<string>();
		Application.LogCallback log = (text, stack, type) => lines.Add(text);
		Application.logMessageReceived += log;
		try
		{
			new GameObject("PelraRaSample").AddComponent<PelraRaSample>();
			PlayerHost.Frame();
			foreach (string click in clicks) PlayerHost.Frame(click);
		}
		finally
		{
			Application.logMessageReceived -= log;
			s.VideoUnityAdsAPI = false;
			s.BannerAdmobAPI = false;
		}
		return lines;
	}

	[Theory]
	[InlineData(true, "initAdComplete : True", "aaa : UnityAds")]
	[InlineData(false, "initAdComplete : False", "aaa : ")]
	public void OpeningSetsUpAdsAndDataButtonLogsAnswer(bool video, string init, string answer)
	{
		List<string> lines = Run(video, false, "getCPMData");
		Assert.Equal(new[] { init, answer }, lines);
	}

	[Fact]
	public void BannerButtonsShowAndHideThatBanner()
	{
		Run(false, true, "showBannerInGame");
		Assert.Equal("InGame", PelraRaPlugin.Instance.ShownBanner);
		Run(false, true, "showBannerMain");
		Assert.Equal("Main", PelraRaPlugin.Instance.ShownBanner);
		Run(false, true, "showBannerMain", "hideBanner");
		Assert.Null(PelraRaPlugin.Instance.ShownBanner);
		Run(false, false, "showBannerMain");
		Assert.Null(PelraRaPlugin.Instance.ShownBanner);
	}
}
