using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's start: loads the master data, the saved player and billing. It also keeps the
/// stats that the game reports and plays sound effects.
/// </summary>
public class StartMain : MonoSingleton<StartMain>
{
	// Reported stats: how many times each "type_index" was sent.
	public Dictionary<string, int> mStats = new Dictionary<string, int>();

	private AudioSource mAudioSource;

	void Start()
	{
		InitMasterData();
		LoadSavedPlayer();
		InitBilling();
	}

	// Master data: bundled files in release builds, the master-data server in debug builds.
	public void InitMasterData()
	{
		DataManager dataManager = MonoSingleton<DataManager>.Instance;
		dataManager.InitSpaceBaseData();
		dataManager.InitCropMineralData();
		dataManager.InitFarmerData();
		dataManager.InitFarmData();
		dataManager.InitExplorerData();
		dataManager.InitExploreData();
		dataManager.InitGearData();
		dataManager.InitMissionData();
		dataManager.InitQuizData();
		dataManager.InitShopData();
		dataManager.InitScienceLabData();
		dataManager.InitOtherData();
		if (DebugMode.IsDebugBuild())
		{
			Debug.Log(string.Format("StartMain: {0} master data files downloaded", DataManager.mLoadDataCount));
		}
	}

	// The saved login type, and the saved player if there is one.
	public void LoadSavedPlayer()
	{
		DataManager dataManager = MonoSingleton<DataManager>.Instance;
		dataManager.mLoginType = (DataManager.LoginType)PlayerPrefsManager.getPrefsInt(PlayerPrefsManager.LOGIN_TYPE);
		if (PlayerPrefsManager.CheckPrefsKey(PlayerPrefsManager.USER_NAME))
		{
			dataManager.LoadUserData();
		}
	}

	// Billing, for this package and the saved user.
	public BecomeInappManager InitBilling()
	{
		BecomeInappManager inapp = Singleton<BecomeInappManager>.Instance;
		inapp.PackageName = Application.identifier;
		inapp.UserId = PlayerPrefsManager.getPrefsString(PlayerPrefsManager.USER_NAME);
		inapp.Init();
		return inapp;
	}

	public void SendStats(int type, int index)
	{
		string key = string.Format("{0}_{1}", type, index);
		int count;
		mStats.TryGetValue(key, out count);
		mStats[key] = count + 1;
	}

	public void PlayEffect(string name)
	{
		if (mAudioSource == null)
		{
			mAudioSource = gameObject.AddComponent<AudioSource>();
		}
		mAudioSource.PlayOneShot(Resources.Load<AudioClip>("Sound/" + name));
	}
}
