/*
 * Drives the ad sample screen as a player would. Each run clears the scene, sets the three ad
 * switches of the shared settings, and adds a PelraRaSample. It then runs a first frame for Start
 * and one frame per clicked label, collecting every logged message. The switches are turned back
 * on afterwards, so later runs start from them on.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AdPluginTests
{
	// Opens the screen as the player does (Awake/OnEnable, a frame for Start), then clicks each label.
	// on: the shipped Android settings (Tapjoy, UnityAds, Admob), else every kind of network off.
	private static List<string> Run(bool on, params string[] clicks)
	{
		PlayerHost.ClearScene();
		BecomeDataSettings s = BecomeSettings.Instance;
		s.OfferwallsAPI = s.VideoAPI = s.BannerAPI = on;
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
			// Restored in finally, so a click that throws cannot leave later runs with ads off.
			s.OfferwallsAPI = s.VideoAPI = s.BannerAPI = true;
		}
		return lines;
	}

	[Theory]
	[InlineData(true, "initAdComplete : True", "aaa : UnityAds")]
	[InlineData(false, "initAdComplete : False", "aaa : ")]
	public void OpeningSetsUpAdsAndDataButtonLogsAnswer(bool on, string init, string answer)
	{
		List<string> lines = Run(on, "getCPMData");
		// Exactly these two messages, in this order: nothing else may be logged during the run.
		Assert.Equal(new[] { init, answer }, lines);
	}

	[Fact]
	public void BannerButtonsShowAndHideThatBanner()
	{
		Run(true, "showBannerInGame");
		Assert.Equal("InGame", PelraRaPlugin.Instance.ShownBanner);
		Run(true, "showBannerMain");
		Assert.Equal("Main", PelraRaPlugin.Instance.ShownBanner);
		Run(true, "showBannerMain", "hideBanner");
		Assert.Null(PelraRaPlugin.Instance.ShownBanner);
		Run(false, "showBannerMain");
		Assert.Null(PelraRaPlugin.Instance.ShownBanner);
	}
}
