/*
 * Loads the game's static data tables into the DataInfo singleton: missions, quiz, shop, science
 * lab, and assorted level-up price, enchant and skill tables. It also saves the player's server
 * records for some login types and resets a new player's stored values. Each Init method has two
 * paths. Debug builds fetch each XML file from xmlUrl in a coroutine and hand it over in a
 * callback that also bumps mLoadDataCount. Other builds read the same tables from local DataXML
 * paths and set them at once. Because the debug path is asynchronous, its tables are not yet set
 * when the Init call returns.
 */
using UnityEngine;

/**
 * game server에서 data 받아오고 관리, 변경사항 서버에 동기화
 */
public partial class DataManager : MonoSingleton<DataManager>
{
	//--------------------------------------------------------
	// Mission data init

	public void InitMissionData()
	{
		// In debug builds nothing is set before this method returns; each of the three files
		// arrives in its own coroutine callback, in whatever order the downloads finish.
		if (DebugMode.IsDebugBuild())
		{
			// The relative path is appended straight onto xmlUrl with no separator added, so
			// xmlUrl must end with one; a base ending in "data/" gives
			// "data/Mission/DayMissionData.xml".
			var dataUrl = string.Format("{0}{1}", xmlUrl, "Mission/DayMissionData.xml");
			StartCoroutine(XmlParser.ReadFromUrl<DayMissionData>(dataUrl, (data) =>
			{
				// mLoadDataCount counts finished downloads across all Init methods: this method
				// adds 3, InitQuizData 1, InitShopData 3, InitScienceLabData 1 and InitOtherData
				// 6, so one full debug load adds 14.
				++mLoadDataCount;
				MonoSingleton<DataInfo>.Instance.setDayMissionDataList(data);
			}));

			dataUrl = string.Format("{0}{1}", xmlUrl, "Mission/MissionInfoData.xml");
			StartCoroutine(XmlParser.ReadFromUrl<MissionInfoData>(dataUrl, (data) =>
			{
				++mLoadDataCount;
				MonoSingleton<DataInfo>.Instance.setMissionInfoDataList(data);
			}));

			dataUrl = string.Format("{0}{1}", xmlUrl, "Mission/MissionData.xml");
			StartCoroutine(XmlParser.ReadFromUrl<MissionData>(dataUrl, (data) =>
			{
				++mLoadDataCount;
				MonoSingleton<DataInfo>.Instance.setMissionDataList(data);
			}));
		}
		else
		{
			//미션에 필요한 데이타 정보
			var dayMissionData = XmlParser.Read<DayMissionData>("DataXML/Mission/DayMissionData");
			// The local branch reads synchronously and never touches mLoadDataCount, so any wait
			// on that counter only has meaning in debug builds.
			var missionInfoData = XmlParser.Read<MissionInfoData>("DataXML/Mission/MissionInfoData");
			var missionData = XmlParser.Read<MissionData>("DataXML/Mission/MissionData");

			//미션에 필요한 데이타 셋팅
			MonoSingleton<DataInfo>.Instance.setDayMissionDataList(dayMissionData);
			// Tables are set only after all three reads finish, unlike the debug branch, where
			// each table is set as soon as its own file arrives.
			MonoSingleton<DataInfo>.Instance.setMissionInfoDataList(missionInfoData);
			MonoSingleton<DataInfo>.Instance.setMissionDataList(missionData);
		}
	}

	//--------------------------------------------------------
	// Quiz data init

	public void InitQuizData()
	{
		if (DebugMode.IsDebugBuild())
		{
			var dataUrl = string.Format("{0}{1}", xmlUrl, "Quiz/QuizData.xml");
			// Quiz has a single table, so a debug load adds one to mLoadDataCount.
			StartCoroutine(XmlParser.ReadFromUrl<QuizData>(dataUrl, (data) =>
			{
				++mLoadDataCount;
				MonoSingleton<DataInfo>.Instance.setQuizDataList(data);
			}));
		}
		else
		{
			//퀴즈에 필요한 데이타 정보
			var quizData = XmlParser.Read<QuizData>("DataXML/Quiz/QuizData");

			//퀴즈에 필요한 데이타 셋팅
			MonoSingleton<DataInfo>.Instance.setQuizDataList(quizData);
		}
	}

	//--------------------------------------------------------
	// Shop data init

	public void InitShopData()
	{
		if (DebugMode.IsDebugBuild())
		{
			var dataUrl = string.Format("{0}{1}", xmlUrl, "Shop/FarmerExplorerSlotData.xml");
			// These are three independent coroutines; a download whose callback never runs leaves
			// its table unset and the counter one short.
			StartCoroutine(XmlParser.ReadFromUrl<FarmerExplorerSlotData>(dataUrl, (data) =>
			{
				++mLoadDataCount;
				MonoSingleton<DataInfo>.Instance.setFarmerExplorerSlotDataList(data);
			}));

			dataUrl = string.Format("{0}{1}", xmlUrl, "Shop/AlienWorkerData.xml");
			StartCoroutine(XmlParser.ReadFromUrl<AlienWorkerData>(dataUrl, (data) =>
			{
				++mLoadDataCount;
				MonoSingleton<DataInfo>.Instance.setAlienWorkerDataList(data);
			}));

			dataUrl = string.Format("{0}{1}", xmlUrl, "Shop/SpaceMachineData.xml");
			StartCoroutine(XmlParser.ReadFromUrl<SpaceMachineData>(dataUrl, (data) =>
			{
				++mLoadDataCount;
				MonoSingleton<DataInfo>.Instance.setSpaceMachineDataList(data);
			}));
		}
		else
		{
			//상점에 필요한 데이타 정보
			var farmerExplorerSlotData = XmlParser.Read<FarmerExplorerSlotData>("DataXML/Shop/FarmerExplorerSlotData");
			var alienWorkerData = XmlParser.Read<AlienWorkerData>("DataXML/Shop/AlienWorkerData");
			var spaceMachineData = XmlParser.Read<SpaceMachineData>("DataXML/Shop/SpaceMachineData");

			//상점에 필요한 데이타 셋팅
			MonoSingleton<DataInfo>.Instance.setFarmerExplorerSlotDataList(farmerExplorerSlotData);
			MonoSingleton<DataInfo>.Instance.setAlienWorkerDataList(alienWorkerData);
			MonoSingleton<DataInfo>.Instance.setSpaceMachineDataList(spaceMachineData);
		}
	}

	//--------------------------------------------------------
	// ScienceLab data init

	public void InitScienceLabData()
	{
		if (DebugMode.IsDebugBuild())
		{
			var dataUrl = string.Format("{0}{1}", xmlUrl, "ScienceLab/ScienceLabData.xml");
			// A single table, so a debug load adds one to the counter.
			StartCoroutine(XmlParser.ReadFromUrl<ScienceLabData>(dataUrl, (data) =>
			{
				++mLoadDataCount;
				MonoSingleton<DataInfo>.Instance.setScienceLabDataList(data);
			}));
		}
		else
		{
			//연구소에 필요한 데이타 정보
			var scienceLabData = XmlParser.Read<ScienceLabData>("DataXML/ScienceLab/ScienceLabData");

			//연구소에 필요한 데이타 셋팅
			MonoSingleton<DataInfo>.Instance.setScienceLabDataList(scienceLabData);
		}
	}

	//--------------------------------------------------------
	// other data init

	public void InitOtherData()
	{
		if (DebugMode.IsDebugBuild())
		{
			var dataUrl = string.Format("{0}{1}", xmlUrl, "Other/AlienLevelUpPriceData.xml");
			// AlienLevelUpPriceData.xml is parsed with the same LevelUpPriceData type as
			// LevelUpPriceData.xml and MachineLevelUpPriceData.xml; only the setter decides which
			// list each file fills.
			StartCoroutine(XmlParser.ReadFromUrl<LevelUpPriceData>(dataUrl, (data) =>
			{
				++mLoadDataCount;
				MonoSingleton<DataInfo>.Instance.setAlienLevelUpPriceDataList(data);
			}));

			dataUrl = string.Format("{0}{1}", xmlUrl, "Other/EnchantData.xml");
			StartCoroutine(XmlParser.ReadFromUrl<EnchantData>(dataUrl, (data) =>
			{
				++mLoadDataCount;
				MonoSingleton<DataInfo>.Instance.setEnchantDataListList(data);
			}));

			dataUrl = string.Format("{0}{1}", xmlUrl, "Other/LevelUpPriceData.xml");
			StartCoroutine(XmlParser.ReadFromUrl<LevelUpPriceData>(dataUrl, (data) =>
			{
				++mLoadDataCount;
				MonoSingleton<DataInfo>.Instance.setLevelUpPriceDataList(data);
			}));

			dataUrl = string.Format("{0}{1}", xmlUrl, "Other/MachineLevelUpPriceData.xml");
			StartCoroutine(XmlParser.ReadFromUrl<LevelUpPriceData>(dataUrl, (data) =>
			{
				++mLoadDataCount;
				MonoSingleton<DataInfo>.Instance.setMachineLevelUpPriceDataList(data);
			}));

			// skill data
			dataUrl = string.Format("{0}{1}", xmlUrl, "Other/SkillOpenData.xml");
			// The two skill tables follow the same pattern and supply two of this method's six
			// counts.
			StartCoroutine(XmlParser.ReadFromUrl<SkillOpenData>(dataUrl, (data) =>
			{
				++mLoadDataCount;
				MonoSingleton<DataInfo>.Instance.setSkillOpenDataList(data);
			}));

			dataUrl = string.Format("{0}{1}", xmlUrl, "Other/SkillPriceData.xml");
			StartCoroutine(XmlParser.ReadFromUrl<SkillPriceData>(dataUrl, (data) =>
			{
				++mLoadDataCount;
				MonoSingleton<DataInfo>.Instance.setSkillPriceDataList(data);
			}));
		}
		else
		{
			//기타데이타 정보
			var alienLevelUpPriceData = XmlParser.Read<LevelUpPriceData>("DataXML/Other/AlienLevelUpPriceData");
			var enchantData = XmlParser.Read<EnchantData>("DataXML/Other/EnchantData");
			var levelUpPriceData = XmlParser.Read<LevelUpPriceData>("DataXML/Other/LevelUpPriceData");
			// LevelUpPriceData is read three times from three different files, matching the three
			// separate setters below.
			var machineLevelUpPriceData = XmlParser.Read<LevelUpPriceData>("DataXML/Other/MachineLevelUpPriceData");
			var skillOpenData = XmlParser.Read<SkillOpenData>("DataXML/Other/SkillOpenData");
			var skillPriceData = XmlParser.Read<SkillPriceData>("DataXML/Other/SkillPriceData");

			//기타데이타 셋팅
			MonoSingleton<DataInfo>.Instance.setAlienLevelUpPriceDataList(alienLevelUpPriceData);
			MonoSingleton<DataInfo>.Instance.setEnchantDataListList(enchantData);
			MonoSingleton<DataInfo>.Instance.setLevelUpPriceDataList(levelUpPriceData);
			MonoSingleton<DataInfo>.Instance.setMachineLevelUpPriceDataList(machineLevelUpPriceData);
			//skill 에 필요한 데이타 정보
			MonoSingleton<DataInfo>.Instance.setSkillOpenDataList(skillOpenData);
			MonoSingleton<DataInfo>.Instance.setSkillPriceDataList(skillPriceData);
		}
	}

	//--------------------------------------------------------
	// update parse

	public void SaveData()
	{
		// Only these three login types save to the server; any other login type returns without
		// saving anything.
		if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
		{
			// These are three separate SaveData calls in a fixed order: the user record first,
			// then the two list records held by BecomeParseServer.
			Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserData);
			Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData1);
			Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData2);
		}
	}

	//--------------------------------------------------------
	//유저 캐릭터 정보 초기화

	public void DefaultUserData(int characterNo, string name)
	{
		// A characterNo of 0 or below skips the three starting grants; any positive value gives
		// all three, whatever its number.
		if(characterNo > 0)
		{
			// The farmer and explorer grants use fixed arguments, and the explorer setter is
			// called twice, with 13 and with 4.
			SetUserFarmerData(13, 1);
			SetUserExplorerData(13, 1);
			SetUserExplorerData(4, 1);
		}
		PlayerPrefsManager.setPrefsString("user_name", name);
		PlayerPrefsManager.setPrefsInt("user_character", characterNo);
		// Gold is stored as a string while cash is stored as a long, so code reading them back
		// must use the matching prefs getters.
		PlayerPrefsManager.setPrefsString("user_gold", "0");
		PlayerPrefsManager.setPrefsLong("user_cash", 0);
		// Both worker counts start at 3 and every building level starts at 1, whatever characterNo
		// is.
		PlayerPrefsManager.setPrefsInt("user_farmer_count", 3);
		PlayerPrefsManager.setPrefsInt("user_explorer_count", 3);
		PlayerPrefsManager.setPrefsInt("space_base_level", 1);
		PlayerPrefsManager.setPrefsInt("space_ship_level", 1);
		PlayerPrefsManager.setPrefsInt("h2o_generator_level", 1);
		PlayerPrefsManager.setPrefsInt("O2_defecator_level", 1);
		PlayerPrefsManager.setPrefsInt("mineral_radar_level", 1);
		PlayerPrefsManager.setPrefsInt("mineral_induce_level", 1);
		PlayerPrefsManager.setPrefsInt("mineral_depository_level", 1);

		// This is called last, after every default above has been written.
		LoadUserData();
	}
}
