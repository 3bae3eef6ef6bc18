using UnityEngine;

/// <summary>
/// The in-game menu bar: the "new" icons of the space base and the missions, the space base's
/// held crops and minerals against its loadage, and the store that is open.
/// </summary>
public class MenuBar : MonoSingleton<MenuBar>
{
	public GameObject mSpaceBaseNewsIcon;
	public GameObject mMissionNewsIcon;
	// Its name shows "crops + minerals / loadage".
	public GameObject mSpaceBaseDataLabel;

	// The name of the open store ("spacebase", ...), null when none is open.
	public string mOpenStore = null;

	void Awake()
	{
		mSpaceBaseNewsIcon = CreateChild("SpaceBaseNewsIcon");
		mMissionNewsIcon = CreateChild("MissionNewsIcon");
		mSpaceBaseDataLabel = CreateChild("SpaceBaseData");
		mSpaceBaseNewsIcon.SetActive(false);
		mMissionNewsIcon.SetActive(false);
	}

	private GameObject CreateChild(string name)
	{
		GameObject obj = new GameObject(name);
		obj.transform.SetParent(transform);
		return obj;
	}

	public void ViewSpaceBaseNewsIcon(bool isOn)
	{
		mSpaceBaseNewsIcon.SetActive(isOn);
	}

	public void ViewMissionNewsIcon(bool isOn)
	{
		mMissionNewsIcon.SetActive(isOn);
	}

	public void ViewSpaseBaseData()
	{
		UserData ud = MonoSingleton<DataInfo>.Instance.getUserData();
		int cropCount = MonoSingleton<DataManager>.Instance.FindUserCropMineralTotalCount(1);
		int mineralCount = MonoSingleton<DataManager>.Instance.FindUserCropMineralTotalCount(2);
		SpaceBaseData sbd = MonoSingleton<DataManager>.Instance.FindSpaceBaseData(ud.spaceBaseLv);
		mSpaceBaseDataLabel.name = string.Format("{0} + {1} / {2}", cropCount, mineralCount, sbd.loadage);
	}

	public bool CheckStoreObject(string storeName)
	{
		return mOpenStore == storeName;
	}
}
