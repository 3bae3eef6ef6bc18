using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The in-game scene: the farm floors with their farmers, the explore floors with their explorers,
/// and the name tags of the facilities with their "new" marks.
/// </summary>
public class InGame_Event : MonoSingleton<InGame_Event>
{
	public enum FeverTimestate
	{
		NONE,
	}

	// Characters a floor holds.
	private const int FLOOR_CHARACTER_COUNT = 5;

	// While a purchase runs, the absence event does not attack.
	public static bool isAbsenceCheckFlag = false;

	// True while the in-game scene runs.
	public static bool isInGameEvent = false;

	public FeverTimestate mFeverTime = FeverTimestate.NONE;

	// The object of each character, keyed "no_type".
	public Dictionary<string, GameObject> mFarmerDic = new Dictionary<string, GameObject>();
	public Dictionary<string, GameObject> mExplorerDic = new Dictionary<string, GameObject>();

	public List<GameObject> mFarmFloorList = new List<GameObject>();
	public List<GameObject> mExploreFloorList = new List<GameObject>();

	// The "new" marks of the name tags: farm 1 H2O generator, 2 O2 defecator, 3 ship;
	// explore 1 space base, 2 depository, 3 radar, 4 induce.
	public GameObject[] mFarmNameTagRight;
	public GameObject[] mExploreNameTagRight;

	void Awake()
	{
		mFarmNameTagRight = CreateNameTagRight("FarmNameTagRight", 3);
		mExploreNameTagRight = CreateNameTagRight("ExploreNameTagRight", 4);
	}

	void OnEnable()
	{
		isInGameEvent = true;
	}

	void OnDisable()
	{
		isInGameEvent = false;
	}

	void Start()
	{
		CreateFarmFloor(false, false);
		StartCoroutine(CreateExploreFloor(false, false));
	}

	private GameObject[] CreateNameTagRight(string name, int count)
	{
		GameObject[] marks = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			marks[i] = new GameObject(string.Format("{0}_{1}", name, i + 1));
			marks[i].transform.SetParent(transform);
			marks[i].SetActive(false);
		}
		return marks;
	}

	// isAdd: a character or machine was just added; isCharacterOut: the added one came back from
	// the out list, so its object is shown again.
	public void CreateFarmFloor(bool isAdd, bool isCharacterOut)
	{
		UserData ud = MonoSingleton<DataInfo>.Instance.getUserData();
		int inPlay = 0;
		for (int i = 0; i < ud.farmerList.Count; i++)
		{
			UserFarmerData ufd = ud.farmerList[i];
			string key = string.Format("{0}_{1}", ufd.no, ufd.type);
			bool isOut = MonoSingleton<DataManager>.Instance.IsCharacterOutData((int)Global.CHARACTER_OUT_TYPE.FARMER, ufd.no);
			GameObject obj = PlaceCharacter(mFarmerDic, key, "Farmer", isOut, mFarmFloorList, "FarmFloor", inPlay);
			if (obj != null && obj.GetComponent<Farmer>() == null)
				obj.AddComponent<Farmer>();
			if (isOut == false)
				inPlay++;
		}
		ShowFloors(mFarmFloorList, "Farm", inPlay, "farmers");
	}

	public IEnumerator CreateExploreFloor(bool isAdd, bool isCharacterOut)
	{
		UserData ud = MonoSingleton<DataInfo>.Instance.getUserData();
		int inPlay = 0;
		for (int i = 0; i < ud.explorerList.Count; i++)
		{
			UserExplorerData ued = ud.explorerList[i];
			string key = string.Format("{0}_{1}", ued.no, ued.type);
			bool isOut = MonoSingleton<DataManager>.Instance.IsCharacterOutData((int)Global.CHARACTER_OUT_TYPE.EXPLORER, ued.no);
			GameObject obj = PlaceCharacter(mExplorerDic, key, "Explorer", isOut, mExploreFloorList, "ExploreFloor", inPlay);
			if (obj != null && obj.GetComponent<Explorer>() == null)
				obj.AddComponent<Explorer>();
			if (isOut == false)
				inPlay++;
		}
		ShowFloors(mExploreFloorList, "Explore", inPlay, "explorers");
		yield return null;
	}

	// Puts the character's object on the floor of its slot (five a floor): an object already built
	// is shown again, one on the out list is hidden. Returns the object, null when there is none.
	private GameObject PlaceCharacter(Dictionary<string, GameObject> dic, string key, string kind, bool isOut, List<GameObject> floorList, string floorName, int slot)
	{
		GameObject obj = null;
		dic.TryGetValue(key, out obj);
		if (isOut)
		{
			if (obj != null)
				obj.SetActive(false);
			return obj;
		}

		int floor = slot / FLOOR_CHARACTER_COUNT;
		while (floorList.Count <= floor)
		{
			GameObject floorObj = new GameObject(string.Format("{0}_{1}", floorName, floorList.Count + 1));
			floorObj.transform.SetParent(transform);
			floorList.Add(floorObj);
		}

		if (obj == null)
		{
			obj = new GameObject(string.Format("{0}_{1}", kind, key));
			dic[key] = obj;
		}
		obj.transform.SetParent(floorList[floor].transform);
		obj.SetActive(true);
		return obj;
	}

	// Floors that hold characters are shown, the rest hidden; one line a floor built.
	private void ShowFloors(List<GameObject> floorList, string floorName, int inPlay, string kind)
	{
		int floorCount = (inPlay + FLOOR_CHARACTER_COUNT - 1) / FLOOR_CHARACTER_COUNT;
		for (int i = 0; i < floorList.Count; i++)
		{
			floorList[i].SetActive(i < floorCount);
		}
		for (int i = 0; i < floorCount; i++)
		{
			int onFloor = System.Math.Min(FLOOR_CHARACTER_COUNT, inPlay - i * FLOOR_CHARACTER_COUNT);
			Debug.Log(string.Format("{0} floor {1}: {2} {3}", floorName, i + 1, onFloor, kind));
		}
	}

	public void ViewFarmNameTagRightOn(int index)
	{
		mFarmNameTagRight[index - 1].SetActive(true);
	}

	public void ViewFarmNameTagRightOff(int index)
	{
		mFarmNameTagRight[index - 1].SetActive(false);
	}

	public void ViewExploreNameTagRightOn(int index)
	{
		mExploreNameTagRight[index - 1].SetActive(true);
	}

	public void ViewExploreNameTagRightOff(int index)
	{
		mExploreNameTagRight[index - 1].SetActive(false);
	}
}
