using System;
using System.IO;
using UnityEngine;

// Shared test setup: a fresh prefs file, an empty scene, a release build, and the master data
// loaded the way the game's start loads it.
public static class GameFixture
{
	public static void Fresh()
	{
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json"));
		Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", null);
		PlayerHost.ClearScene();
		DataManager.mLoadDataCount = 0;
		DataManager.mLoadageFlag = true;
	}

	// Fresh(), then every table loaded through DataManager's Init*Data; returns the DataManager.
	public static DataManager Start()
	{
		Fresh();
		MonoSingleton<StartMain>.Instance.InitMasterData();
		return MonoSingleton<DataManager>.Instance;
	}
}
