/*
 * Builds the player's record from numbered PlayerPrefs keys, searches it, and keeps the cloud
 * records and prefs in step when a machine moves. LoadUserData probes every possible key, turns
 * each hit into a list entry, hands the record to DataInfo and mUd, then rebuilds alien traces and
 * skill totals from it. For cloud logins it fills BecomeParseServer's three ParseObjects from the
 * same record; for other logins it nulls them. The Find methods read mUd, and the master lookups
 * read DataInfo's tables. Mission checks compare against the count still saved, so they must run
 * before the caller saves.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Parse;
using ScottGarland;

public partial class DataManager : MonoSingleton<DataManager>
{
	// Numbered prefs keys of characters, items and gear are looked up from 1 to this number, as
	// BillingSetUserFarmerData counts them; items and minerals with types 1 to 3.
	private const int USER_DATA_MAX_NO = 50;
	/// <summary>
	/// Each crop, mineral or collect list probes 50 numbers times 3 types, which is 150 key checks
	/// per list. A number or type outside these bounds is never loaded, even when its key exists.
	/// </summary>
	private const int USER_ITEM_MAX_TYPE = 3;

	//--------------------------------------------------------
	// 유저 정보 로드

	public void LoadUserData()
	{
		// A new record is built on every call, so a reload replaces every list rather than merging
		// into the old ones. Nothing is published until setUserData near the end.
		UserData ud = new UserData();

		//계정
		ud.userName = PlayerPrefsManager.getPrefsString(PlayerPrefsManager.USER_NAME);
		ud.userCharacter = PlayerPrefsManager.getPrefsInt(PlayerPrefsManager.USER_CHARACTER);
		// Gold is kept as a string, as the mission counts below are, so values wider than a long
		// survive. The mission checks parse such counts with BigInteger.
		ud.userGold = PlayerPrefsManager.getPrefsString(PlayerPrefsManager.USER_GOLD);
		ud.userCash = PlayerPrefsManager.getPrefsLong(PlayerPrefsManager.USER_CASH);
		ud.farmerCount = PlayerPrefsManager.getPrefsInt(PlayerPrefsManager.USER_FARMER_COUNT);
		ud.explorerCount = PlayerPrefsManager.getPrefsInt(PlayerPrefsManager.USER_EXPLORER_COUNT);
		ud.ticketCount = PlayerPrefsManager.getPrefsInt(PlayerPrefsManager.USER_TICKET);

		//시설 레벨
		ud.spaceBaseLv = PlayerPrefsManager.getPrefsInt(PlayerPrefsManager.SPACE_BASE_LEVEL);
		ud.spaceShipLv = PlayerPrefsManager.getPrefsInt(PlayerPrefsManager.SPACE_SHIP_LEVEL);
		ud.h2OGeneratorLv = PlayerPrefsManager.getPrefsInt(PlayerPrefsManager.H2O_GENERATOR_LEVEL);
		ud.o2DefecatorLv = PlayerPrefsManager.getPrefsInt(PlayerPrefsManager.O2_DEFECATOR_LEVEL);
		ud.mineralRadarLv = PlayerPrefsManager.getPrefsInt(PlayerPrefsManager.MINERAL_RADAR_LEVEL);
		ud.mineralInduceLv = PlayerPrefsManager.getPrefsInt(PlayerPrefsManager.MINERAL_INDUCE_LEVEL);
		ud.mineralDepositoryLv = PlayerPrefsManager.getPrefsInt(PlayerPrefsManager.MINERAL_DEPOSITORY_LEVEL);

		//시간, 버프
		ud.spaceAdventureTime = PlayerPrefsManager.getPrefsString(PlayerPrefsManager.SPACE_ADVENTURE_TIME);
		ud.scoutFarmerRenewTime = PlayerPrefsManager.getPrefsString(PlayerPrefsManager.SCOUT_FARMER_RENEW_TIME);
		ud.scoutExplorerRenewTime = PlayerPrefsManager.getPrefsString(PlayerPrefsManager.SCOUT_EXPLORER_RENEW_TIME);
		ud.dailyMissionTime = PlayerPrefsManager.getPrefsString(PlayerPrefsManager.DAILY_MISSION_TIME);
		ud.buffGameSpeed = PlayerPrefsManager.getPrefsInt(PlayerPrefsManager.BUFF_GAME_SPEED);
		// Buff open times share one head key with the buff number appended. Only buffs 1, 2 and 5
		// are read; for example buff5OpenTime comes from "{BUFF_OPEN_TIME}_5".
		ud.buff1OpenTime = PlayerPrefsManager.getPrefsInt(string.Format("{0}_{1}", PlayerPrefsManager.BUFF_OPEN_TIME, 1));
		ud.buff2OpenTime = PlayerPrefsManager.getPrefsInt(string.Format("{0}_{1}", PlayerPrefsManager.BUFF_OPEN_TIME, 2));
		ud.buff5OpenTime = PlayerPrefsManager.getPrefsInt(string.Format("{0}_{1}", PlayerPrefsManager.BUFF_OPEN_TIME, 5));
		ud.buffDoubleCrop = PlayerPrefsManager.getPrefsInt(PlayerPrefsManager.BUFF_DOUBLE_CROP);
		ud.buffDoubleMineral = PlayerPrefsManager.getPrefsInt(PlayerPrefsManager.BUFF_DOUBLE_MINERAL);
		ud.scoutFarmerList = LoadNumberList(PlayerPrefsManager.SCOUT_FARMER);
		ud.scoutExplorerList = LoadNumberList(PlayerPrefsManager.SCOUT_EXPLORER);

		//농부, 탐사대원 (user_{farmer|explorer}_{type}_{no} holds the slot)
		for (int type = 1; type <= 2; type++)
		{
			// Type is the outer loop, so the entries come out grouped by type before sorting. This
			// makes 2 × 50 = 100 probes each for farmers and explorers. Each stored number is
			// expected to have a row in the farmer or explorer master table, because the rating is
			// read from that row.
			for (int no = 1; no <= USER_DATA_MAX_NO; no++)
			{
				string farmerKey = string.Format("{0}_{1}_{2}", PlayerPrefsManager.USER_FARMER, type, no);
				if (PlayerPrefsManager.CheckPrefsKey(farmerKey))
				{
					UserFarmerData ufd = new UserFarmerData();
					ufd.no = no;
					ufd.type = type;
					// rating from the farmer table for both types, as SetUserFarmerData sets it
					ufd.rating = FindFarmerData(no).rating;
					ufd.level = PlayerPrefsManager.getPrefsInt(string.Format("{0}_{1}_{2}", PlayerPrefsManager.USER_FARMER_LEVEL, type, no));
					// The slot key's existence marks the character as owned, and its value is the
					// character's position.
					ufd.position = PlayerPrefsManager.getPrefsInt(farmerKey);
					ufd.enchant = PlayerPrefsManager.getPrefsInt(string.Format("{0}_{1}_{2}", PlayerPrefsManager.USER_FARMER_ENCHANT, type, no));
					// Skill keys carry the number but not the type, so type 1 and type 2 of the
					// same number read the same skill flags.
					ufd.skillList = LoadSkillList(PlayerPrefsManager.USER_FARMER_SKILL, no, MonoSingleton<DataInfo>.Instance.getFarmerSkillDataList());
					ud.farmerList.Add(ufd);
				}

				string explorerKey = string.Format("{0}_{1}_{2}", PlayerPrefsManager.USER_EXPLORER, type, no);
				if (PlayerPrefsManager.CheckPrefsKey(explorerKey))
				{
					UserExplorerData ued = new UserExplorerData();
					ued.no = no;
					ued.type = type;
					ued.rating = FindExplorerData(no).rating;
					ued.level = PlayerPrefsManager.getPrefsInt(string.Format("{0}_{1}_{2}", PlayerPrefsManager.USER_EXPLORER_LEVEL, type, no));
					ued.position = PlayerPrefsManager.getPrefsInt(explorerKey);
					ued.enchant = PlayerPrefsManager.getPrefsInt(string.Format("{0}_{1}_{2}", PlayerPrefsManager.USER_EXPLORER_ENCHANT, type, no));
					ued.skillList = LoadSkillList(PlayerPrefsManager.USER_EXPLORER_SKILL, no, MonoSingleton<DataInfo>.Instance.getExplorerSkillDataList());
					// Collect keys put the number before the type, the reverse of the slot keys.
					// For example, no 4 and type 2 give "{USER_EXPLORER_MINERAL}_4_2", and
					// LoadCloudData builds its collect keys in that same order.
					ued.collectList = LoadMineralList(string.Format("{0}_{1}_{2}", PlayerPrefsManager.USER_EXPLORER_MINERAL, no, type));
					ud.explorerList.Add(ued);
				}
			}
		}
		// OrderBy is a stable sort, so entries with the same number keep the loop's type order: no
		// 3 type 1 stays ahead of no 3 type 2.
		ud.farmerList = ud.farmerList.OrderBy(f => f.no).ToList();
		ud.explorerList = ud.explorerList.OrderBy(f => f.no).ToList();

		// The out lists depend only on whether the key exists; the stored value is never read.
		for (int no = 1; no <= USER_DATA_MAX_NO; no++)
		{
			if (PlayerPrefsManager.CheckPrefsKey(string.Format("{0}_{1}", PlayerPrefsManager.FARMER_CHARACTER_OUT, no)))
				ud.farmerCharacterOutList.Add(no);
			if (PlayerPrefsManager.CheckPrefsKey(string.Format("{0}_{1}", PlayerPrefsManager.EXPLORER_CHARACTER_OUT, no)))
				ud.explorerCharacterOutList.Add(no);
		}

		//작물, 광물
		for (int no = 1; no <= USER_DATA_MAX_NO; no++)
		{
			// Crops and minerals share the number and type grid, and each stored value is the
			// count held. For example, key "{USER_CROP}_7_2" holding 15 becomes crop no 7, type 2,
			// count 15.
			for (int type = 1; type <= USER_ITEM_MAX_TYPE; type++)
			{
				string cropKey = string.Format("{0}_{1}_{2}", PlayerPrefsManager.USER_CROP, no, type);
				if (PlayerPrefsManager.CheckPrefsKey(cropKey))
				{
					UserCropMineralData crop = new UserCropMineralData();
					crop.no = no;
					crop.type = type;
					crop.count = PlayerPrefsManager.getPrefsInt(cropKey);
					ud.cropList.Add(crop);
				}

				string mineralKey = string.Format("{0}_{1}_{2}", PlayerPrefsManager.USER_MINERAL, no, type);
				if (PlayerPrefsManager.CheckPrefsKey(mineralKey))
				{
					UserCropMineralData mineral = new UserCropMineralData();
					mineral.no = no;
					mineral.type = type;
					mineral.count = PlayerPrefsManager.getPrefsInt(mineralKey);
					ud.mineralList.Add(mineral);
				}
			}

			//장비
			string farmGearKey = string.Format("{0}_{1}", PlayerPrefsManager.USER_FARM_GEAR, no);
			// Gear keys have no type. The stored value is the gear's level, and a gear without a
			// key is treated as not owned.
			if (PlayerPrefsManager.CheckPrefsKey(farmGearKey))
			{
				UserGearLevelData gear = new UserGearLevelData();
				gear.no = no;
				gear.level = PlayerPrefsManager.getPrefsInt(farmGearKey);
				ud.farmGearList.Add(gear);
			}

			string exploreGearKey = string.Format("{0}_{1}", PlayerPrefsManager.USER_EXPLORE_GEAR, no);
			if (PlayerPrefsManager.CheckPrefsKey(exploreGearKey))
			{
				UserGearLevelData gear = new UserGearLevelData();
				gear.no = no;
				gear.level = PlayerPrefsManager.getPrefsInt(exploreGearKey);
				ud.exploreGearList.Add(gear);
			}
		}

		//일일 미션, 미션
		foreach (DayMissionData dmd in MonoSingleton<DataInfo>.Instance.getDayMissionDataList())
		{
			// Only missions listed in the master table are probed, so a key left behind for a
			// number the table no longer lists is ignored.
			string countKey = string.Format("{0}_{1}", PlayerPrefsManager.DAY_MISSION, dmd.no);
			if (PlayerPrefsManager.CheckPrefsKey(countKey))
			{
				UserDayMissionData udmd = new UserDayMissionData();
				udmd.no = dmd.no;
				// The count stays a string here, as it is stored. CheckDayMission later parses it
				// with BigInteger.
				udmd.count = PlayerPrefsManager.getPrefsString(countKey);
				udmd.clear = PlayerPrefsManager.getPrefsInt(string.Format("{0}_{1}", PlayerPrefsManager.DAY_MISSION_CLEAR, dmd.no));
				ud.dayMissionList.Add(udmd);
			}
		}
		ud.dayMissionList = ud.dayMissionList.OrderBy(f => f.no).ToList();

		// Distinct is needed because the mission table holds one row per step. Without it, a
		// mission with three steps would be added to the list three times.
		foreach (int missionNo in MonoSingleton<DataInfo>.Instance.getMissionDataList().Select(f => f.no).Distinct())
		{
			string countKey = string.Format("{0}_{1}", PlayerPrefsManager.MISSION, missionNo);
			if (PlayerPrefsManager.CheckPrefsKey(countKey))
			{
				UserMissionData umd = new UserMissionData();
				umd.no = missionNo;
				umd.count = PlayerPrefsManager.getPrefsString(countKey);
				umd.stepNo = PlayerPrefsManager.getPrefsInt(string.Format("{0}_{1}", PlayerPrefsManager.MISSION_STEP, missionNo));
				umd.clear = PlayerPrefsManager.getPrefsInt(string.Format("{0}_{1}", PlayerPrefsManager.MISSION_CLEAR, missionNo));
				ud.missionList.Add(umd);
			}
		}
		ud.missionList = ud.missionList.OrderBy(f => f.no).ToList();

		//퀴즈
		foreach (QuizData qd in MonoSingleton<DataInfo>.Instance.getQuizDataList())
		{
			// A quiz counts as cleared only when its flag reads true; a missing key is not added.
			if (PlayerPrefsManager.getPrefsBoolean(string.Format("{0}_{1}", PlayerPrefsManager.QUIZ_CLEAR, qd.no)))
				ud.quizClearList.Add(qd.no);
		}

		//연구소
		foreach (ScienceLabData sld in MonoSingleton<DataInfo>.Instance.getScienceLabDataList())
		{
			string labKey = string.Format("{0}_{1}_{2}", PlayerPrefsManager.SCIENCE_LAB_SKILL, sld.skillType, sld.skillNo);
			// The lab table has one row per level of each skill, so the Exists check keeps a
			// single entry per type and number pair. For example, three level rows of type 1 skill
			// 4 yield one entry whose level is the stored value.
			if (PlayerPrefsManager.CheckPrefsKey(labKey) && !ud.scienceLabList.Exists(f => f.skillType == sld.skillType && f.skillNo == sld.skillNo))
			{
				UserScienceLabData usld = new UserScienceLabData();
				usld.skillType = sld.skillType;
				usld.skillNo = sld.skillNo;
				usld.skillLv = PlayerPrefsManager.getPrefsInt(labKey);
				ud.scienceLabList.Add(usld);
			}
		}

		//우주 기계 (the machine's head key holds its floor)
		foreach (FarmerData machine in MonoSingleton<DataInfo>.Instance.getFarmSpaceMachineDataList())
		{
			// The floor key also serves as the owned marker. Level and position are read only when
			// it exists.
			string floorKey = string.Format("{0}_{1}", PlayerPrefsManager.FARM_SPACE_MACHINE, machine.no);
			if (PlayerPrefsManager.CheckPrefsKey(floorKey))
			{
				UserFarmSpaceMachineData ufsmd = new UserFarmSpaceMachineData();
				ufsmd.no = machine.no;
				ufsmd.floor = PlayerPrefsManager.getPrefsInt(floorKey);
				ufsmd.level = PlayerPrefsManager.getPrefsInt(string.Format("{0}_{1}", PlayerPrefsManager.FARM_SPACE_MACHINE_LEVEL, machine.no));
				// LoadPosition always returns three values, with zeros where the key is missing,
				// so indexing 0 to 2 stays in range.
				float[] pos = LoadPosition(string.Format("{0}_{1}", PlayerPrefsManager.FARM_SPACE_MACHINE_POS, machine.no));
				ufsmd.posX = pos[0];
				ufsmd.posY = pos[1];
				ufsmd.posZ = pos[2];
				ud.farmSpaceMachineList.Add(ufsmd);
			}
		}

		foreach (ExplorerData machine in MonoSingleton<DataInfo>.Instance.getExploreSpaceMachineDataList())
		{
			string floorKey = string.Format("{0}_{1}", PlayerPrefsManager.EXPLORE_SPACE_MACHINE, machine.no);
			if (PlayerPrefsManager.CheckPrefsKey(floorKey))
			{
				UserExploreSpaceMachineData uesmd = new UserExploreSpaceMachineData();
				uesmd.no = machine.no;
				uesmd.floor = PlayerPrefsManager.getPrefsInt(floorKey);
				uesmd.level = PlayerPrefsManager.getPrefsInt(string.Format("{0}_{1}", PlayerPrefsManager.EXPLORE_SPACE_MACHINE_LEVEL, machine.no));
				float[] pos = LoadPosition(string.Format("{0}_{1}", PlayerPrefsManager.EXPLORE_SPACE_MACHINE_POS, machine.no));
				uesmd.posX = pos[0];
				uesmd.posY = pos[1];
				uesmd.posZ = pos[2];
				uesmd.collectList = LoadMineralList(string.Format("{0}_{1}", PlayerPrefsManager.USER_EXPLORE_MACHINE_MINERAL, machine.no));
				ud.exploreSpaceMachineList.Add(uesmd);
			}
		}

		// Published before the trace and skill steps, because LoadAlienTraceData reads the record
		// back from DataInfo.
		MonoSingleton<DataInfo>.Instance.setUserData(ud);
		mUd = ud;

		LoadAlienTraceData();

		//스킬 수치
		FARMER_SKILL_VALUE.Clear();
		// Both totals are cleared and summed again from scratch so that a reload does not double
		// them. FindSkillData always finds a row here, because LoadSkillList returns only numbers
		// taken from that character's rows of the same table. For example, two farmers with type
		// 19 skills of 0.1 and 0.05 give FARMER_SKILL_VALUE[19] = 0.15.
		EXPLORER_SKILL_VALUE.Clear();
		foreach (UserFarmerData ufd in ud.farmerList)
		{
			foreach (int skillNo in ufd.skillList)
				AddSkillValue(FARMER_SKILL_VALUE, FindSkillData(1, ufd.no, skillNo));
		}
		foreach (UserExplorerData ued in ud.explorerList)
		{
			foreach (int skillNo in ued.skillList)
				AddSkillValue(EXPLORER_SKILL_VALUE, FindSkillData(2, ued.no, skillNo));
		}

		//은하동맹 / 구글 플레이 / 애플 계정 저장 데이터
		if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
		{
			// Only these three login types get cloud records; every other login type falls to the
			// branch below.
			LoadCloudData(ud);
		}
		else
		{
			// Nulling all three makes every later SaveData call return at once. The position
			// setters, which check mSaveUserListData1, also skip their cloud update.
			Singleton<BecomeParseServer>.Instance.mSaveUserData = null;
			Singleton<BecomeParseServer>.Instance.mSaveUserListData1 = null;
			Singleton<BecomeParseServer>.Instance.mSaveUserListData2 = null;
		}
	}

	// Fills the three cloud records from the loaded player, each key in the setters' type and format.
	private void LoadCloudData(UserData ud)
	{
		// Each key mirrors a UserData field under that field's name with the same value type, so
		// gold stays a string and cash a long.
		ParseObject saveUserData = new ParseObject("UserData");
		saveUserData["userName"] = ud.userName;
		saveUserData["userCharacter"] = ud.userCharacter;
		saveUserData["userGold"] = ud.userGold;
		saveUserData["userCash"] = ud.userCash;
		saveUserData["farmerCount"] = ud.farmerCount;
		saveUserData["explorerCount"] = ud.explorerCount;
		saveUserData["ticketCount"] = ud.ticketCount;
		saveUserData["spaceBaseLv"] = ud.spaceBaseLv;
		saveUserData["spaceShipLv"] = ud.spaceShipLv;
		saveUserData["h2OGeneratorLv"] = ud.h2OGeneratorLv;
		saveUserData["o2DefecatorLv"] = ud.o2DefecatorLv;
		saveUserData["mineralRadarLv"] = ud.mineralRadarLv;
		saveUserData["mineralInduceLv"] = ud.mineralInduceLv;
		saveUserData["mineralDepositoryLv"] = ud.mineralDepositoryLv;
		saveUserData["spaceAdventureTime"] = ud.spaceAdventureTime;
		saveUserData["scoutFarmerRenewTime"] = ud.scoutFarmerRenewTime;
		saveUserData["scoutExplorerRenewTime"] = ud.scoutExplorerRenewTime;
		saveUserData["dailyMissionTime"] = ud.dailyMissionTime;
		saveUserData["buffGameSpeed"] = ud.buffGameSpeed;
		saveUserData["buff1OpenTime"] = ud.buff1OpenTime;
		saveUserData["buff2OpenTime"] = ud.buff2OpenTime;
		saveUserData["buff5OpenTime"] = ud.buff5OpenTime;
		saveUserData["buffDoubleCrop"] = ud.buffDoubleCrop;
		saveUserData["buffDoubleMineral"] = ud.buffDoubleMineral;

		ParseObject saveUserListData1 = new ParseObject("UserListData1");
		Dictionary<string, string> dayMissionList = new Dictionary<string, string>();
		foreach (UserDayMissionData udmd in ud.dayMissionList)
			dayMissionList[udmd.no.ToString()] = string.Format("{0}_{1}", udmd.count, udmd.clear);
		saveUserListData1["dayMissionList"] = dayMissionList;
		Dictionary<string, string> missionList = new Dictionary<string, string>();
		foreach (UserMissionData umd in ud.missionList)
			missionList[umd.no.ToString()] = string.Format("{0}_{1}_{2}", umd.count, umd.stepNo, umd.clear);
		saveUserListData1["missionList"] = missionList;
		saveUserListData1["quizClearList"] = ud.quizClearList;
		Dictionary<string, int> scienceLabList = new Dictionary<string, int>();
		foreach (UserScienceLabData usld in ud.scienceLabList)
			scienceLabList[string.Format("{0}_{1}_{2}", PlayerPrefsManager.SCIENCE_LAB_SKILL, usld.skillType, usld.skillNo)] = usld.skillLv;
		saveUserListData1["scienceLabList"] = scienceLabList;
		// ToDictionary throws on a repeated key. The gear lists hold each number at most once,
		// because LoadUserData adds one entry per number.
		saveUserListData1["farmGearList"] = ud.farmGearList.ToDictionary(f => f.no.ToString(), f => f.level);
		saveUserListData1["exploreGearList"] = ud.exploreGearList.ToDictionary(f => f.no.ToString(), f => f.level);
		saveUserListData1["scoutFarmerList"] = ud.scoutFarmerList;
		saveUserListData1["scoutExplorerList"] = ud.scoutExplorerList;

		ParseObject saveUserListData2 = new ParseObject("UserListData2");
		Dictionary<string, string> farmerList = new Dictionary<string, string>();
		foreach (UserFarmerData ufd in ud.farmerList)
			farmerList[string.Format("{0}_{1}_{2}", PlayerPrefsManager.USER_FARMER, ufd.type, ufd.no)] = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", ufd.type, ufd.rating, ufd.level, ufd.position, ufd.enchant, string.Join("_", ufd.skillList));
		saveUserListData2["farmerList"] = farmerList;
		Dictionary<string, string> explorerList = new Dictionary<string, string>();
		Dictionary<string, int> explorerCollectList = new Dictionary<string, int>();
		foreach (UserExplorerData ued in ud.explorerList)
		{
			explorerList[string.Format("{0}_{1}_{2}", PlayerPrefsManager.USER_EXPLORER, ued.type, ued.no)] = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", ued.type, ued.rating, ued.level, ued.position, ued.enchant, string.Join("_", ued.skillList));
			foreach (UserExplorerMineralData uemd in ued.collectList)
				explorerCollectList[string.Format("{0}_{1}_{2}_{3}_{4}", PlayerPrefsManager.USER_EXPLORER_MINERAL, ued.no, ued.type, uemd.no, uemd.type)] = uemd.count;
		}
		saveUserListData2["explorerList"] = explorerList;
		saveUserListData2["explorerCollectList"] = explorerCollectList;
		saveUserListData2["farmerCharacterOutList"] = ud.farmerCharacterOutList;
		saveUserListData2["explorerCharacterOutList"] = ud.explorerCharacterOutList;
		saveUserListData2["cropList"] = ud.cropList.ToDictionary(f => string.Format("{0}_{1}_{2}", PlayerPrefsManager.USER_CROP, f.no, f.type), f => f.count);
		saveUserListData2["mineralList"] = ud.mineralList.ToDictionary(f => string.Format("{0}_{1}_{2}", PlayerPrefsManager.USER_MINERAL, f.no, f.type), f => f.count);
		// A machine value is "level_floor_x_y_z", the same form the position setters write. The
		// floats are formatted with the current culture, as LoadPosition's float.Parse reads them.
		saveUserListData2["farmSpaceMachineList"] = ud.farmSpaceMachineList.ToDictionary(f => string.Format("{0}_{1}", PlayerPrefsManager.FARM_SPACE_MACHINE, f.no),
			f => string.Format("{0}_{1}_{2}_{3}_{4}", f.level, f.floor, f.posX, f.posY, f.posZ));
		saveUserListData2["exploreSpaceMachineList"] = ud.exploreSpaceMachineList.ToDictionary(f => string.Format("{0}_{1}", PlayerPrefsManager.EXPLORE_SPACE_MACHINE, f.no),
			f => string.Format("{0}_{1}_{2}_{3}_{4}", f.level, f.floor, f.posX, f.posY, f.posZ));
		Dictionary<string, int> machineCollectList = new Dictionary<string, int>();
		foreach (UserExploreSpaceMachineData uesmd in ud.exploreSpaceMachineList)
		{
			foreach (UserExplorerMineralData uemd in uesmd.collectList)
				machineCollectList[string.Format("{0}_{1}_{2}_{3}", PlayerPrefsManager.USER_EXPLORE_MACHINE_MINERAL, uesmd.no, uemd.no, uemd.type)] = uemd.count;
		}
		saveUserListData2["exploreSpaceMachineCollectList"] = machineCollectList;

		// Assigned last, so all three records switch over together once every one of them is
		// built.
		Singleton<BecomeParseServer>.Instance.mSaveUserData = saveUserData;
		Singleton<BecomeParseServer>.Instance.mSaveUserListData1 = saveUserListData1;
		Singleton<BecomeParseServer>.Instance.mSaveUserListData2 = saveUserListData2;
	}

	// "2_5_9" as written by SetScoutFarmerData / SetScoutExplorerData
	private List<int> LoadNumberList(string key)
	{
		// A missing or empty key gives an empty list. Each piece goes through int.Parse, so a
		// non-numeric piece throws. For example "2_5_9" gives [2, 5, 9].
		List<int> list = new List<int>();
		string text = PlayerPrefsManager.getPrefsString(key);
		if (!string.IsNullOrEmpty(text))
		{
			foreach (string item in text.Split('_'))
				list.Add(int.Parse(item));
		}
		return list;
	}

	// "{head}_{charNo}_{skillNo}" flags of the skills in the character's skill table, sorted
	private List<int> LoadSkillList(string head, int charNo, List<SkillData> skillDataList)
	{
		// Only rows for this character are checked, and the Contains test keeps a skill number
		// once when several rows share it. The result is sorted ascending, so set flags for 4 and
		// 1 give [1, 4].
		List<int> list = new List<int>();
		foreach (SkillData sd in skillDataList)
		{
			if (sd.charNo == charNo && !list.Contains(sd.skillNo) && PlayerPrefsManager.getPrefsBoolean(string.Format("{0}_{1}_{2}", head, charNo, sd.skillNo)))
				list.Add(sd.skillNo);
		}
		return list.OrderBy(f => f).ToList();
	}

	// "{head}_{mineralNo}_{mineralType}" counts
	private List<UserExplorerMineralData> LoadMineralList(string head)
	{
		List<UserExplorerMineralData> list = new List<UserExplorerMineralData>();
		// Probes 150 keys, and the hits come out ordered by number first, then by type.
		for (int no = 1; no <= USER_DATA_MAX_NO; no++)
		{
			for (int type = 1; type <= USER_ITEM_MAX_TYPE; type++)
			{
				string key = string.Format("{0}_{1}_{2}", head, no, type);
				if (PlayerPrefsManager.CheckPrefsKey(key))
				{
					UserExplorerMineralData mineral = new UserExplorerMineralData();
					mineral.no = no;
					mineral.type = type;
					mineral.count = PlayerPrefsManager.getPrefsInt(key);
					list.Add(mineral);
				}
			}
		}
		return list;
	}

	// "x_y_z" as the space machine setters write it
	private float[] LoadPosition(string key)
	{
		// A missing key leaves all three values at 0. Short text fills only the leading values, so
		// "1.5_2" gives (1.5, 2, 0), and pieces beyond the third are ignored.
		float[] pos = new float[3];
		string text = PlayerPrefsManager.getPrefsString(key);
		if (!string.IsNullOrEmpty(text))
		{
			string[] items = text.Split('_');
			for (int i = 0; i < pos.Length && i < items.Length; i++)
				pos[i] = float.Parse(items[i]);
		}
		return pos;
	}

	// the same sum SetFarmerExplorerSkillData makes when a skill is learned
	private void AddSkillValue(Dictionary<int, float> skillValue, SkillData sd)
	{
		// Skill types listed in the single-skill map apply to one character only, so they stay out
		// of the shared totals. Any other type adds its ability to the running sum for that type.
		if (!CheckSingleSkill(sd.skillType))
		{
			if (skillValue.ContainsKey(sd.skillType))
				skillValue[sd.skillType] += sd.skillAbility;
			else
				skillValue.Add(sd.skillType, sd.skillAbility);
		}
	}

	//--------------------------------------------------------
	// 유저 정보 검색

	public UserFarmerData FindUserFarmerData(int farmerNo, int type)
	{
		// mUd is taken from DataInfo on first use, and DataInfo creates an empty record when none
		// is loaded, so these searches never meet a null record. A miss returns null.
		if (mUd == null) mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		return mUd.farmerList.Find(f => f.no == farmerNo && f.type == type);
	}

	public UserExplorerData FindUserExplorerData(int explorerNo, int type)
	{
		if (mUd == null) mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		return mUd.explorerList.Find(f => f.no == explorerNo && f.type == type);
	}

	// dataType 1 crops, 2 minerals
	public UserCropMineralData FindUserCropMineralData(int dataType, int itemNo, int itemType)
	{
		if (mUd == null) mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		// Any dataType other than 1 or 2 leaves list null, so the method returns null.
		List<UserCropMineralData> list = null;
		if (dataType == 1)
			list = mUd.cropList;
		else if (dataType == 2)
			list = mUd.mineralList;
		if (list == null)
			return null;
		return list.Find(f => f.no == itemNo && f.type == itemType);
	}

	// everything held of crops (1) or minerals (2), for the base's load cap
	public int FindUserCropMineralTotalCount(int dataType)
	{
		// Sums the int counts. An empty list gives 0, and so does any dataType other than 1 or 2.
		if (mUd == null) mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		if (dataType == 1)
			return mUd.cropList.Sum(f => f.count);
		else if (dataType == 2)
			return mUd.mineralList.Sum(f => f.count);
		return 0;
	}

	// dataType 1 farm gear, 2 explore gear
	public UserGearLevelData FindUserGearData(int dataType, int gearNo)
	{
		if (mUd == null) mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		if (dataType == 1)
			return mUd.farmGearList.Find(f => f.no == gearNo);
		else if (dataType == 2)
			return mUd.exploreGearList.Find(f => f.no == gearNo);
		return null;
	}

	public UserDayMissionData FindUserDayMissionData(int missionNo)
	{
		if (mUd == null) mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		return mUd.dayMissionList.Find(f => f.no == missionNo);
	}

	public UserMissionData FindUserMissionData(int missionNo)
	{
		if (mUd == null) mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		return mUd.missionList.Find(f => f.no == missionNo);
	}

	public UserScienceLabData FindUserScienceLabData(int skillType, int skillNo)
	{
		if (mUd == null) mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		return mUd.scienceLabList.Find(f => f.skillType == skillType && f.skillNo == skillNo);
	}

	public UserFarmSpaceMachineData FindUserFarmSpaceMachineData(int machineNo)
	{
		if (mUd == null) mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		return mUd.farmSpaceMachineList.Find(f => f.no == machineNo);
	}

	public UserExploreSpaceMachineData FindUserExploreSpaceMachineData(int machineNo)
	{
		if (mUd == null) mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		return mUd.exploreSpaceMachineList.Find(f => f.no == machineNo);
	}

	// type: Global.CHARACTER_OUT_TYPE (1 farmer, 2 explorer)
	public bool IsCharacterOutData(int type, int no)
	{
		if (mUd == null) mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		// The enum values are cast to int so they can be compared with the plain type argument.
		// Any other type gives false.
		if (type == (int)Global.CHARACTER_OUT_TYPE.FARMER)
			return mUd.farmerCharacterOutList.Contains(no);
		else if (type == (int)Global.CHARACTER_OUT_TYPE.EXPLORER)
			return mUd.explorerCharacterOutList.Contains(no);
		return false;
	}

	//--------------------------------------------------------
	// 마스터 데이터 검색

	public FarmerData FindFarmerData(int farmerNo)
	{
		// These lookups expect the table to be loaded. Each returns the first row with the given
		// number, or null when there is none.
		return MonoSingleton<DataInfo>.Instance.getFarmerDataList().Find(f => f.no == farmerNo);
	}

	public FarmerData FindFarmerAlienData(int farmerNo)
	{
		return MonoSingleton<DataInfo>.Instance.getFarmerAlienDataList().Find(f => f.no == farmerNo);
	}

	public ExplorerData FindExplorerData(int explorerNo)
	{
		return MonoSingleton<DataInfo>.Instance.getExplorerDataList().Find(f => f.no == explorerNo);
	}

	public ExplorerData FindExplorerAlienData(int explorerNo)
	{
		return MonoSingleton<DataInfo>.Instance.getExplorerAlienDataList().Find(f => f.no == explorerNo);
	}

	public DayMissionData FindDayMissionData(int missionNo)
	{
		return MonoSingleton<DataInfo>.Instance.getDayMissionDataList().Find(f => f.no == missionNo);
	}

	// facility rows by level; null past the table
	public SpaceBaseData FindSpaceBaseData(int level)
	{
		return MonoSingleton<DataInfo>.Instance.getSpaceBaseDataList().Find(f => f.level == level);
	}

	public SpaceShipData FindSpaceShipData(int level)
	{
		return MonoSingleton<DataInfo>.Instance.getSpaceShipDataList().Find(f => f.level == level);
	}

	public H2OGeneratorData FindH2OGeneratorData(int level)
	{
		return MonoSingleton<DataInfo>.Instance.getH2OGeneratorDataList().Find(f => f.level == level);
	}

	public O2DefecatorData FindO2DefecatorData(int level)
	{
		return MonoSingleton<DataInfo>.Instance.getO2DefecatorDataList().Find(f => f.level == level);
	}

	public MineralRadarData FindMineralRadarData(int level)
	{
		return MonoSingleton<DataInfo>.Instance.getMineralRadarDataList().Find(f => f.level == level);
	}

	public MineralInduceData FindMineralInduceData(int level)
	{
		return MonoSingleton<DataInfo>.Instance.getMineralInduceDataList().Find(f => f.level == level);
	}

	public MineralDepositoryData FindMineralDepositoryData(int level)
	{
		return MonoSingleton<DataInfo>.Instance.getMineralDepositoryDataList().Find(f => f.level == level);
	}

	//--------------------------------------------------------
	// 우주 기계 위치 저장 (like the floor setters)

	public void SetUserFarmSpaceMachinePosData(int machineNo, Vector3 posVec)
	{
		// The machine must already be in the player's record. Its position is changed in memory
		// first, then in the cloud record when one is loaded, then in prefs.
		UserFarmSpaceMachineData tUserFarmSpaceMachineData = FindUserFarmSpaceMachineData(machineNo);
		tUserFarmSpaceMachineData.posX = posVec.x;
		tUserFarmSpaceMachineData.posY = posVec.y;
		tUserFarmSpaceMachineData.posZ = posVec.z;

		if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
		{
			string headKey = string.Format("{0}_{1}", "farm_space_macine", machineNo);
			// The value under this key is the Dictionary<string, string> that LoadCloudData built.
			// Its entry is rewritten with the level, floor and new position, and the dictionary is
			// then set back on the record.
			IDictionary<string, string> tSaveUserListData = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmSpaceMachineList"];
			string saveData = string.Format("{0}_{1}_{2}_{3}_{4}", tUserFarmSpaceMachineData.level, tUserFarmSpaceMachineData.floor,
											tUserFarmSpaceMachineData.posX, tUserFarmSpaceMachineData.posY, tUserFarmSpaceMachineData.posZ);
			tSaveUserListData[headKey] = saveData;
			Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmSpaceMachineList"] = tSaveUserListData;
		}

		string PREFS_USER_FARM_SPACE_MACHINE_POS_HEAD_KEY = string.Format("{0}_{1}", "farm_space_macine_pos", machineNo);
		// Written as "x_y_z", the form LoadPosition splits on the next load. For example, (1.5, 0,
		// -2) is stored as "1.5_0_-2".
		string positionData = string.Format("{0}_{1}_{2}", tUserFarmSpaceMachineData.posX, tUserFarmSpaceMachineData.posY, tUserFarmSpaceMachineData.posZ);
		PlayerPrefsManager.setPrefsString(PREFS_USER_FARM_SPACE_MACHINE_POS_HEAD_KEY, positionData);//위치값
	}

	public void SetUserExploreSpaceMachinePosData(int machineNo, Vector3 posVec)
	{
		// Follows the same three steps as the farm version, using the explore machine list and
		// explore key heads.
		UserExploreSpaceMachineData tUserExploreSpaceMachineData = FindUserExploreSpaceMachineData(machineNo);
		tUserExploreSpaceMachineData.posX = posVec.x;
		tUserExploreSpaceMachineData.posY = posVec.y;
		tUserExploreSpaceMachineData.posZ = posVec.z;

		if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
		{
			string headKey = string.Format("{0}_{1}", "explore_space_macine", machineNo);
			IDictionary<string, string> tSaveUserListData = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineList"];
			string saveData = string.Format("{0}_{1}_{2}_{3}_{4}", tUserExploreSpaceMachineData.level, tUserExploreSpaceMachineData.floor,
											tUserExploreSpaceMachineData.posX, tUserExploreSpaceMachineData.posY, tUserExploreSpaceMachineData.posZ);
			tSaveUserListData[headKey] = saveData;
			Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineList"] = tSaveUserListData;
		}

		string PREFS_USER_EXPLORE_SPACE_MACHINE_POS_HEAD_KEY = string.Format("{0}_{1}", "explore_space_macine_pos", machineNo);
		string positionData = string.Format("{0}_{1}_{2}", tUserExploreSpaceMachineData.posX, tUserExploreSpaceMachineData.posY, tUserExploreSpaceMachineData.posZ);
		PlayerPrefsManager.setPrefsString(PREFS_USER_EXPLORE_SPACE_MACHINE_POS_HEAD_KEY, positionData);//위치값
	}


	//외계인 흔적 그룹 수와 그룹마다의 흔적 수
	private const int ALIEN_TRACE_GROUP_COUNT = 3;
	/// <summary>
	/// Three groups of ten traces each, so LoadAlienTraceData probes 30 flags.
	/// </summary>
	private const int ALIEN_TRACE_COUNT = 10;

	//----------------------------------------미션------------------------------

	/// <summary>
	/// Raises the "mission_news" count once, when the day mission's count reaches its require.
	/// Runs before the caller saves the new count, so the saved "day_mission_{no}" is the count
	/// before this change.
	/// </summary>
	public void CheckDayMission(UserDayMissionData uddata){
		// A mission number with no master row is ignored.
		DayMissionData dmdata = FindDayMissionData(uddata.no);
		if (dmdata == null) {
			return;
		}
		string dataName = string.Format("{0}_{1}", "day_mission", uddata.no);
		// Both counts are BigInteger because counts are stored as strings that may exceed a long.
		CheckMissionNews(dataName, BigInteger.Parse(uddata.count), dmdata.require);
	}

	/// <summary>
	/// Raises the "mission_news" count once, when the mission's count reaches the require of its
	/// current step (MissionData steps count from 0, as the player's stepNo does). Runs before the
	/// caller saves the new count under "mission_{no}".
	/// </summary>
	public void CheckMission(UserMissionData umdata){
		List<MissionData> tDataList = MonoSingleton<DataInfo>.Instance.getMissionDataList();
		for (int i = 0; i < tDataList.Count; i++) {
			// The row for the player's current step supplies the require. The loop stops at the
			// first match, and when no row matches, nothing is raised.
			if (tDataList[i].no == umdata.no && tDataList[i].stepNo == umdata.stepNo) {
				string dataName = string.Format("{0}_{1}", "mission", umdata.no);
				CheckMissionNews(dataName, BigInteger.Parse(umdata.count), tDataList[i].require);
				break;
			}
		}
	}

	private void CheckMissionNews(string countKey, BigInteger count, BigInteger require){
		// A missing saved key counts as 0. The news count rises only when the count crosses the
		// require: with require 10, a saved 9 and a new 10 raise it, while a saved 10 and a new 11
		// do not. A count that stays below the require adds nothing.
		BigInteger beforeCount = 0;
		if (PlayerPrefsManager.CheckPrefsKey(countKey)) {
			beforeCount = BigInteger.Parse(PlayerPrefsManager.getPrefsString(countKey));
		}
		if (count >= require && beforeCount < require) {
			int news = PlayerPrefsManager.getPrefsInt(PlayerPrefsManager.MISSION_NEWS);
			PlayerPrefsManager.setPrefsInt(PlayerPrefsManager.MISSION_NEWS, news + 1);
		}
	}

	//----------------------------------------스킬------------------------------

	//dataType 1 : 농부 스킬, 2 : 탐험대 스킬
	public SkillData FindSkillData(int dataType, int charNo, int skillNo){
		// Any other dataType leaves the list null, and the method returns null, just as it does
		// when no row matches.
		List<SkillData> tDataList = null;
		if (dataType == 1) {
			tDataList = MonoSingleton<DataInfo>.Instance.getFarmerSkillDataList();
		} else if (dataType == 2) {
			tDataList = MonoSingleton<DataInfo>.Instance.getExplorerSkillDataList();
		}
		if (tDataList != null) {
			for (int i = 0; i < tDataList.Count; i++) {
				if (tDataList[i].charNo == charNo && tDataList[i].skillNo == skillNo) {
					return tDataList[i];
				}
			}
		}
		return null;
	}

	//캐릭터 혼자에게만 적용되는 스킬인지 확인
	public bool CheckSingleSkill(int skillType){
		// A linear scan that returns true on the first match.
		for (int i = 0; i < mSkillTypeMap.Length; i++) {
			if (mSkillTypeMap[i] == skillType) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The summed ability of the learned skills of that type (dataType 1 farmers, 2 explorers), 0
	/// where none. Kept as float: the Sum*BySkill rules multiply it with a long in float.
	/// </summary>
	public float FindSkillValue(int dataType, int skillType){
		// TryGetValue leaves value at 0 on a miss, so an unlearned type or an unknown dataType
		// gives 0.
		float value = 0;
		if (dataType == 1) {
			FARMER_SKILL_VALUE.TryGetValue(skillType, out value);
		} else if (dataType == 2) {
			EXPLORER_SKILL_VALUE.TryGetValue(skillType, out value);
		}
		return value;
	}

	/// <summary>
	/// The ability of the player's level of that science-lab skill, 0 where it is not learned.
	/// </summary>
	public float FindScienceLabSkillAbility(int skillNo){
		if (mUd == null) {
			mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		}
		// Entries are matched by skillNo alone. For each match, the master row with the same type,
		// number and the player's level supplies the ability; for example, skill 4 learned to
		// level 3 returns the level-3 row's ability. An entry with no matching row is passed over.
		for (int i = 0; i < mUd.scienceLabList.Count; i++) {
			UserScienceLabData usld = mUd.scienceLabList[i];
			if (usld.skillNo != skillNo) {
				continue;
			}
			List<ScienceLabData> tDataList = MonoSingleton<DataInfo>.Instance.getScienceLabDataList();
			for (int j = 0; j < tDataList.Count; j++) {
				if (tDataList[j].skillType == usld.skillType && tDataList[j].skillNo == skillNo && tDataList[j].level == usld.skillLv) {
					return tDataList[j].ability;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Gold cost after the gold skills, the same additive reduction as SumMineralBySkill: each rate
	/// is taken from the original gold and the result truncated toward zero. Example: 1000 with
	/// 0.1, 0.05 and 0.02 gives 830. Rates are used to 6 decimal places so that any size of gold
	/// stays exact.
	/// </summary>
	public BigInteger SumGoldBySkill(BigInteger gold){
		// Each float is converted to decimal before adding, which keeps about seven significant
		// digits, so 0.1f becomes 0.1. For example, with gold 999 and a total rate of 0.17,
		// keepRate is 830000, and 999 × 830000 / 1000000 truncates 829.17 to 829.
		decimal rate = (decimal)FindSkillValue(1, 19) + (decimal)FindSkillValue(2, 22) + (decimal)FindScienceLabSkillAbility(4);
		// The cast to long truncates past the sixth decimal place, so any part of a rate finer
		// than that is dropped.
		long keepRate = (long)((1 - rate) * 1000000);
		return gold * keepRate / 1000000;
	}

	//----------------------------------------레벨업 가격------------------------------

	//null past the table
	public LevelUpPriceData FindCharacterLevelUpData(int level){
		// A linear search that returns the first row at that level.
		List<LevelUpPriceData> tDataList = MonoSingleton<DataInfo>.Instance.getLevelUpPriceDataList();
		for (int i = 0; i < tDataList.Count; i++) {
			if (tDataList[i].level == level) {
				return tDataList[i];
			}
		}
		return null;
	}

	//0 past the table
	public long FindAlienLevelUpPirce(int level){
		List<LevelUpPriceData> tDataList = MonoSingleton<DataInfo>.Instance.getAlienLevelUpPriceDataList();
		for (int i = 0; i < tDataList.Count; i++) {
			if (tDataList[i].level == level) {
				return tDataList[i].price;
			}
		}
		return 0;
	}

	//----------------------------------------외계인 흔적------------------------------

	//never null: a group the player has no entry for gets an empty one
	public UserAlienTraceData FindUserAlienTraceData(int groupNo){
		if (mUd == null) {
			mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		}
		for (int i = 0; i < mUd.alienTraceList.Count; i++) {
			if (mUd.alienTraceList[i].groupNo == groupNo) {
				return mUd.alienTraceList[i];
			}
		}
		// A missing group gets a new empty entry appended to the record, so a later call for the
		// same group returns that same object.
		UserAlienTraceData uatd = new UserAlienTraceData();
		uatd.groupNo = groupNo;
		mUd.alienTraceList.Add(uatd);
		return uatd;
	}

	/// <summary>
	/// Called by LoadUserData: the found traces of groups 1 to 3 from the "alien_trace_{group}_{no}"
	/// prefs into the user's record, and each group's traces not yet found into ALIEN_TRACE_VALUE.
	/// </summary>
	public void LoadAlienTraceData(){
		// Takes the record that LoadUserData has just set in DataInfo and replaces its trace list,
		// which discards any entries FindUserAlienTraceData added earlier.
		mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		mUd.alienTraceList = new List<UserAlienTraceData>();
		// Cleared first because the Add below throws on a group that is already present when
		// traces are loaded a second time.
		ALIEN_TRACE_VALUE.Clear();

		for (int groupNo = 1; groupNo <= ALIEN_TRACE_GROUP_COUNT; groupNo++) {
			UserAlienTraceData uatd = new UserAlienTraceData();
			uatd.groupNo = groupNo;
			List<int> notFoundList = new List<int>();
			for (int traceNo = 1; traceNo <= ALIEN_TRACE_COUNT; traceNo++) {
				string tKey = string.Format("{0}_{1}_{2}", PlayerPrefsManager.ALIEN_TRACE, groupNo, traceNo);
				// Every trace lands in exactly one of the two lists. For example, with traces 2
				// and 7 found in group 1, traceList is [2, 7] and ALIEN_TRACE_VALUE[1] is [1, 3,
				// 4, 5, 6, 8, 9, 10].
				if (PlayerPrefsManager.getPrefsBoolean(tKey)) {
					uatd.traceList.Add(traceNo);
				} else {
					notFoundList.Add(traceNo);
				}
			}
			mUd.alienTraceList.Add(uatd);
			ALIEN_TRACE_VALUE.Add(groupNo, notFoundList);
		}
	}
}
