using UnityEngine;

/// <summary>
/// Whether this is a debug build (the master data then comes from the master-data server).
/// </summary>
public static class DebugMode
{
	public static bool IsDebugBuild()
	{
		return Debug.isDebugBuild;
	}
}
