/*
 * Gives the settings asset of BecomeAOSSettings under this class's name.
 */
using UnityEngine;

public class BecomeSettings : MonoBehaviour
{
    public static BecomeDataSettings Instance
    {
        get { return BecomeAOSSettings.Instance; }
    }
}
