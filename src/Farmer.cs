using UnityEngine;

/// <summary>
/// A farmer on its farm floor, with the "new" icon shown when it can level up.
/// </summary>
public class Farmer : MonoBehaviour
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
