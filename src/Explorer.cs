using UnityEngine;

/// <summary>
/// An explorer on its explore floor, with the "new" icon shown when it can level up.
/// </summary>
public class Explorer : MonoBehaviour
{
	public GameObject mNewIcon;

	void Awake()
	{
		mNewIcon = new GameObject("NewIcon");
		mNewIcon.transform.SetParent(transform);
		mNewIcon.SetActive(false);
	}

	public void OnOffNewIcon(bool isOn)
	{
		mNewIcon.SetActive(isOn);
	}
}
