/*
 * Tests PlayerPrefsManager's typed, secured store on top of Unity's PlayerPrefs file, which each
 * test points at a fresh temp file through UNITY_PLAYERPREFS. The checks cover four things: each
 * typed value survives a re-read of the file, and missing or deleted keys read back as the type's
 * default. Secured and plain keys stay in separate spaces, with neither the secured key nor its
 * value visible in the file text. BecomeSettings.Instance hands out one Android settings object.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PrefsTests
{
	/// <summary>
	/// Clears the scene and points prefs at a new unique file. The returned path lets a test switch
	/// back to that file later.
	/// </summary>
	static string FreshPrefs()
	{
		PlayerHost.ClearScene();
		string path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", path);
		return path;
	}

	// The second "process" is simulated by pointing UNITY_PLAYERPREFS away and back, which makes
	// PlayerPrefs drop what it holds and read the file again.
	[Fact]
	public void SecureValuesComeBackFromThePrefsFile()
	{
		string path = FreshPrefs();
		PlayerPrefsManager.setPrefsInt(PlayerPrefsManager.USER_GOLD, 1234);
		// A non-ASCII name containing a colon checks that the secured string keeps such characters
		// through save and load.
		PlayerPrefsManager.setPrefsString(PlayerPrefsManager.USER_NAME, "농부 a:b");
		PlayerPrefsManager.setPrefsBoolean(PlayerPrefsManager.FIRST_PLAY, true);
		PlayerPrefsManager.setPrefsFloat(PlayerPrefsManager.BGM_VOLUME, 0.35f);
		PlayerPrefsManager.setPrefsLong(PlayerPrefsManager.ABSENCE_TIME, 1700000000000L);

		FreshPrefs();
		// Under the new, empty file the key is gone. This proves the values were not simply kept
		// in memory, so the reads below must come from the saved file.
		Assert.False(PlayerPrefsManager.CheckPrefsKey(PlayerPrefsManager.USER_GOLD));
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", path);

		Assert.True(PlayerPrefsManager.CheckPrefsKey(PlayerPrefsManager.USER_GOLD));
		Assert.Equal(1234, PlayerPrefsManager.getPrefsInt(PlayerPrefsManager.USER_GOLD));
		Assert.Equal("농부 a:b", PlayerPrefsManager.getPrefsString(PlayerPrefsManager.USER_NAME));
		Assert.True(PlayerPrefsManager.getPrefsBoolean(PlayerPrefsManager.FIRST_PLAY));
		Assert.Equal(0.35f, PlayerPrefsManager.getPrefsFloat(PlayerPrefsManager.BGM_VOLUME));
		Assert.Equal(1700000000000L, PlayerPrefsManager.getPrefsLong(PlayerPrefsManager.ABSENCE_TIME));
	}

	[Fact]
	public void DeletedAndMissingKeysGiveTheDefaults()
	{
		FreshPrefs();
		PlayerPrefsManager.setPrefsInt(PlayerPrefsManager.USER_CASH, 7);
		PlayerPrefsManager.delatePrefKey(PlayerPrefsManager.USER_CASH);

		Assert.False(PlayerPrefsManager.CheckPrefsKey(PlayerPrefsManager.USER_CASH));
		// A deleted int and the never-set keys of each type read back as 0, empty, false, 0f and
		// 0L.
		Assert.Equal(0, PlayerPrefsManager.getPrefsInt(PlayerPrefsManager.USER_CASH));
		Assert.Equal(string.Empty, PlayerPrefsManager.getPrefsString(PlayerPrefsManager.USER_ID));
		Assert.False(PlayerPrefsManager.getPrefsBoolean(PlayerPrefsManager.TUTORIAL));
		Assert.Equal(0f, PlayerPrefsManager.getPrefsFloat(PlayerPrefsManager.EFFECT_VOLUME));
		Assert.Equal(0L, PlayerPrefsManager.getPrefsLong(PlayerPrefsManager.SIDE_STORY));
	}

	[Fact]
	public void SecureAndPlainDataStayApart()
	{
		string path = FreshPrefs();
		PlayerPrefsManager.setPrefsString(PlayerPrefsManager.USER_ID, "secret-id");
		PlayerPrefs.SetString(PlayerPrefsManager.LOGIN_TYPE, "plain");

		// A secured setter does not create a plain PlayerPrefs key of the same name, and a plain
		// key is not seen by CheckPrefsKey.
		Assert.False(PlayerPrefs.HasKey(PlayerPrefsManager.USER_ID));
		Assert.False(PlayerPrefsManager.CheckPrefsKey(PlayerPrefsManager.LOGIN_TYPE));
		string file = File.ReadAllText(path);
		// Neither the key name nor the value appears in the file text, yet the secured getter
		// still returns the value.
		Assert.DoesNotContain(PlayerPrefsManager.USER_ID, file);
		Assert.DoesNotContain("secret-id", file);
		Assert.Equal("secret-id", PlayerPrefsManager.getPrefsString(PlayerPrefsManager.USER_ID));
	}

	[Fact]
	public void BecomeSettingsGivesTheAndroidSettings()
	{
		BecomeDataSettings settings = BecomeSettings.Instance;

		// Instance is of the Android subtype, and repeated reads return the same object.
		Assert.IsType<BecomeAOSSettings>(settings);
		Assert.Same(settings, BecomeSettings.Instance);
		Assert.True(settings.OfferwallsAPI && settings.VideoAPI && settings.BannerAPI);
		Assert.True(settings.BannerAdmobAPI);
		Assert.False(settings.OfferwallTnkAPI);
		Assert.Equal("offerwall_unit", settings.OfferwallTapjoyPlacementName);
	}
}
