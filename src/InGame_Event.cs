using UnityEngine;

/// <summary>
/// The in-game scene.
/// </summary>
public class InGame_Event : MonoSingleton<InGame_Event>
{
	// While a purchase runs, the absence event does not attack.
	public static bool isAbsenceCheckFlag = false;
}
