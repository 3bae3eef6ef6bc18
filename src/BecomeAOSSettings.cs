using UnityEngine;

/// <summary>
/// The Android ad settings asset: Resources/BecomeAOSSettings where one ships, else the defaults.
/// </summary>
public class BecomeAOSSettings : BecomeDataSettings
{
	private static BecomeDataSettings mInstance;

	public static BecomeDataSettings Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = Resources.Load<BecomeAOSSettings>("BecomeAOSSettings");
				if (mInstance == null)
				{
					mInstance = CreateInstance<BecomeAOSSettings>();
				}
			}
			return mInstance;
		}
	}
}
