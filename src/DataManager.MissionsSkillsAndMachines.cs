/*
 * Records player progress for missions, daily missions, quizzes, farmer and explorer skills,
 * science lab levels, tickets and space machines. Setters change the in-memory user data in mUd,
 * which is fetched from DataInfo when still null, or an entry found through a Find helper. They
 * then mirror the change into the BecomeParseServer save dictionaries as underscore-joined strings
 * or ints, behind a null check on a save object. Last, they write PlayerPrefs keys built as
 * prefix_number. Some setters also upload a save object with SaveData, but only for FACEBOOK,
 * GOOGLE_GAME and APPLE logins.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ScottGarland;

public partial class DataManager : MonoSingleton<DataManager > {

    /// <summary>
    /// Clears all daily mission progress. It replaces the in-memory list with an empty one, then
    /// removes the server entry and both PlayerPrefs keys for every mission in the DataInfo
    /// definition list. Entries whose numbers are not in that list are left untouched.
    /// </summary>
    public void SetRemoveDayMissionData() {
        if (mUd == null)
            mUd = MonoSingleton<DataInfo>.Instance.getUserData();

        // A fresh list is assigned rather than clearing the old one, so any code still holding the
        // previous list keeps its old contents.
        List<UserDayMissionData> tUserDayMissionDataList = new List<UserDayMissionData>();
        mUd.dayMissionList = tUserDayMissionDataList;       

        // This stays null when there is no server save object, and the loop then skips the
        // dictionary removal and only deletes PlayerPrefs keys.
        IDictionary<string, string> tMissionData = null;
        if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
            tMissionData = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["dayMissionList"];
        
        List<DayMissionData> tDataList = MonoSingleton<DataInfo>.Instance.getDayMissionDataList();
        for (int i = 0; i < tDataList.Count; ++i) {
            if (tMissionData != null)
                tMissionData.Remove(tDataList[i].no.ToString());
            // Keys are built as prefix_number, so mission 3 gives "day_mission_3" and
            // "day_mission_clear_3".
            string tKey = string.Format("{0}_{1}", "day_mission", tDataList[i].no);
            string tClearKey = string.Format("{0}_{1}", "day_mission_clear", tDataList[i].no);
            PlayerPrefsManager.delatePrefKey(tKey);
            PlayerPrefsManager.delatePrefKey(tClearKey);
        }

        // The edited dictionary is written back under the same key. It is the same object that was
        // read at the top, so this mainly keeps the assignment explicit.
        if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
            Singleton<BecomeParseServer>.Instance.mSaveUserListData1["dayMissionList"] = tMissionData;
    }

    /// <summary>
    /// Adds count to a mission's running total and creates the mission entry on first use. After
    /// either branch it re-checks unfinished missions through CheckMission. It also stores the new
    /// total in PlayerPrefs as a string so that it keeps the BigInteger range.
    /// </summary>
    public void SetMissionCountData(int missionNo, long count) {
        UserMissionData tUserMissionData = FindUserMissionData(missionNo);
        BigInteger tCount;
        if (tUserMissionData != null) {
            // The total is kept as a decimal string and summed through ScottGarland BigInteger, so
            // it is not limited by long. For example, "999" plus 1 is stored as "1000".
            tCount = BigInteger.Parse(tUserMissionData.count) + count;
            tUserMissionData.count = tCount.ToString();

            if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
                IDictionary<string, string> tMissionData = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["missionList"];
                // The server value packs three fields as count_stepNo_clear, so a count of 120 at
                // step 2, not yet cleared, is saved as "120_2_0".
                string missionSaveData = string.Format("{0}_{1}_{2}", tUserMissionData.count, tUserMissionData.stepNo, tUserMissionData.clear);
                tMissionData[missionNo.ToString()] = missionSaveData;
                Singleton<BecomeParseServer>.Instance.mSaveUserListData1["missionList"] = tMissionData;
            }
        } else {
            // A new mission starts at step 0 and clear 0, so the CheckMission call below always
            // runs for it.
            tUserMissionData = new UserMissionData();
            tUserMissionData.no = missionNo;
            tUserMissionData.count = count.ToString();
            tUserMissionData.stepNo = 0;
            tUserMissionData.clear = 0;

            if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
                IDictionary<string, string> tMissionData = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["missionList"];
                string missionSaveData = string.Format("{0}_{1}_{2}", tUserMissionData.count, tUserMissionData.stepNo, tUserMissionData.clear);
                // Dictionary.Add throws if the key already exists. This branch relies on the
                // mission having no server entry while it has no in-memory entry.
                tMissionData.Add(missionNo.ToString(), missionSaveData);
                Singleton<BecomeParseServer>.Instance.mSaveUserListData1["missionList"] = tMissionData;
            }

            if (mUd == null)
                mUd = MonoSingleton<DataInfo>.Instance.getUserData();

            mUd.missionList.Add(tUserMissionData);
            // The list is rebuilt in mission-number order after each insert, so missionList stays
            // sorted by no.
            mUd.missionList = mUd.missionList.OrderBy(f => f.no).ToList();
        }

        // Only missions not yet marked cleared are evaluated, so adding to a cleared mission still
        // updates its count but triggers no check.
        if (tUserMissionData.clear == 0)
            CheckMission(tUserMissionData);

        string tKey = string.Format("{0}_{1}", "mission", missionNo);
        PlayerPrefsManager.setPrefsString(tKey, tUserMissionData.count);
    }

    /// <summary>
    /// Stores the step and clear state for a mission that already exists. FindUserMissionData must
    /// return an entry, which SetMissionCountData creates, or the assignments below fail on null.
    /// </summary>
    public void SetMissionClearData(int missionNo, int stepNo, int clearNo) {
        UserMissionData tUserMissionData = FindUserMissionData(missionNo);
        tUserMissionData.stepNo = stepNo;
        tUserMissionData.clear = clearNo;

        if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
            IDictionary<string, string> tMissionData = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["missionList"];
            // The count is carried over unchanged, so the packed count_stepNo_clear value stays
            // consistent with SetMissionCountData.
            string missionSaveData = string.Format("{0}_{1}_{2}", tUserMissionData.count, tUserMissionData.stepNo, tUserMissionData.clear);
            tMissionData[missionNo.ToString()] = missionSaveData;
            Singleton<BecomeParseServer>.Instance.mSaveUserListData1["missionList"] = tMissionData;
        }

        // Step and clear go to separate int PlayerPrefs keys, "mission_step_N" and
        // "mission_clear_N". The count lives under "mission_N".
        string tKey = string.Format("{0}_{1}", "mission_step", missionNo);
        PlayerPrefsManager.setPrefsInt(tKey, stepNo);

        string tClearKey = string.Format("{0}_{1}", "mission_clear", missionNo);
        PlayerPrefsManager.setPrefsInt(tClearKey, clearNo);
    }

    /// <summary>
    /// Clears all regular mission progress the same way SetRemoveDayMissionData does for daily
    /// missions. It deletes the count, step and clear keys of each defined mission and also the
    /// single "mission_news" key.
    /// </summary>
    public void SetRemoveMissionData() {
        if (mUd == null)
            mUd = MonoSingleton<DataInfo>.Instance.getUserData();

        List<UserMissionData> tUserMissionDataList = new List<UserMissionData>();
        mUd.missionList = tUserMissionDataList;

        IDictionary<string, string> tMissionData = null;
        if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
            tMissionData = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["missionList"];
        List<MissionData> tDataList = MonoSingleton<DataInfo>.Instance.getMissionDataList();
        for (int i = 0; i < tDataList.Count; ++i) {
            if (tMissionData != null)
                tMissionData.Remove(tDataList[i].no.ToString());
            string tKey = string.Format("{0}_{1}", "mission", tDataList[i].no);
            string tKeyStep = string.Format("{0}_{1}", "mission_step", tDataList[i].no);
            string tClearKey = string.Format("{0}_{1}", "mission_clear", tDataList[i].no);
            PlayerPrefsManager.delatePrefKey(tKey);
            PlayerPrefsManager.delatePrefKey(tKeyStep);
            PlayerPrefsManager.delatePrefKey(tClearKey);
        }

        if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
            Singleton<BecomeParseServer>.Instance.mSaveUserListData1["missionList"] = tMissionData;

        PlayerPrefsManager.delatePrefKey("mission_news");
    }

    /// <summary>
    /// Marks a quiz as cleared in memory, on the server save object and in PlayerPrefs. The list is
    /// added to without a membership check.
    /// </summary>
    public void SetUserQuizData(int quizNo) {
        if (mUd == null)
            mUd = MonoSingleton<DataInfo>.Instance.getUserData();

        mUd.quizClearList.Add(quizNo);

        // The whole quizClearList object is stored as the server value, unlike the mission lists,
        // which are stored as dictionaries of packed strings.
        if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
            Singleton<BecomeParseServer>.Instance.mSaveUserListData1["quizClearList"] = mUd.quizClearList;

        string tKey = string.Format("{0}_{1}", "quiz_clear", quizNo);
        // Logins other than FACEBOOK, GOOGLE_GAME and APPLE keep the change only locally; the
        // SaveData upload below runs just for those three.
        PlayerPrefsManager.setPrefsBoolean(tKey, true);

        //은하동맹 / 구글 플레이 서비스 계정 저장
        if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
            Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData1);
    }

    /// <summary>
    /// Teaches a skill to a character. dataType 1 selects farmers and 2 selects explorers, and any
    /// other value changes no character data but still writes the PlayerPrefs flag. The character
    /// must already exist, since FindUserFarmerData or FindUserExplorerData is dereferenced
    /// directly.
    /// </summary>
    public void SetFarmerExplorerSkillData(int dataType, int charNo, int charType, int skillNo) {
        if (dataType == 1) {
            //농부 데이터
            UserFarmerData tUserFarmerData = FindUserFarmerData(charNo, charType);

            tUserFarmerData.skillList.Add(skillNo);
            // Skills are kept in ascending order, so adding skill 1 to [3] gives [1, 3], which
            // serializes as "1_3".
            tUserFarmerData.skillList = tUserFarmerData.skillList.OrderBy(f => f).ToList();
            if(Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
                // The server key is "user_farmer_charType_charNo". It holds the character type as
                // well as its number, unlike the PlayerPrefs skill key at the end.
                string save_farmer_no = string.Format("{0}_{1}_{2}", "user_farmer", charType, charNo);
                IDictionary<string, string> tUserFarmerList = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"];
                StringBuilder tSkillData = new StringBuilder();
                // Joins the skill numbers with "_" and leaves no separator after the last one.
                for (int i = 0; i < tUserFarmerData.skillList.Count; ++i) {
                    if (i == tUserFarmerData.skillList.Count - 1)
                        tSkillData.AppendFormat("{0}", tUserFarmerData.skillList[i]);
                    else
                        tSkillData.AppendFormat("{0}_", tUserFarmerData.skillList[i]);
                }

                // The record has the form type_rating_level_position_enchant/skills, with a slash
                // separating the fixed fields from the skill list, e.g. "1_3_10_2_0/1_3".
                string save_farmer_data = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", 
                    tUserFarmerData.type,
                    tUserFarmerData.rating,
                    tUserFarmerData.level,
                    tUserFarmerData.position,
                    tUserFarmerData.enchant,
					tSkillData.ToString());
                tUserFarmerList[save_farmer_no] = save_farmer_data;
                Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"] = tUserFarmerList;
            }

            SkillData tLearnedSkill = FindSkillData(dataType, charNo, skillNo);
            // When CheckSingleSkill reports false for the skill type, the skill's ability is
            // summed into the farmer total for that type. For example, a stored 0.1 plus an
            // ability of 0.05 becomes 0.15. A type seen for the first time starts at its own
            // ability.
            if (!CheckSingleSkill(tLearnedSkill.skillType)) {
                if (FARMER_SKILL_VALUE.ContainsKey(tLearnedSkill.skillType)) {
                    float skillValue = FARMER_SKILL_VALUE[tLearnedSkill.skillType];
                    skillValue += tLearnedSkill.skillAbility;
                    FARMER_SKILL_VALUE[tLearnedSkill.skillType] = skillValue;
                } else {
                    FARMER_SKILL_VALUE.Add(tLearnedSkill.skillType, tLearnedSkill.skillAbility);
                }
            }
        } else if (dataType == 2) {
            //탐험대 데이터
            UserExplorerData tUserExplorerData = FindUserExplorerData(charNo, charType);

            // Same ordering and serialization as the farmer branch, but into the explorer list and
            // the "explorerList" server dictionary.
            tUserExplorerData.skillList.Add(skillNo);
            tUserExplorerData.skillList = tUserExplorerData.skillList.OrderBy(f => f).ToList();
            if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
                string save_explorer_no = string.Format("{0}_{1}_{2}", "user_explorer", charType, charNo);
                IDictionary<string, string> tUserExplorerList = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerList"];
                StringBuilder tSkillData = new StringBuilder();
                for (int i = 0; i < tUserExplorerData.skillList.Count; ++i) {
                    if (i == tUserExplorerData.skillList.Count - 1)
                        tSkillData.AppendFormat("{0}", tUserExplorerData.skillList[i]);
                    else
                        tSkillData.AppendFormat("{0}_", tUserExplorerData.skillList[i]);
                }

				string save_explorer_data = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", 
                    tUserExplorerData.type,
                    tUserExplorerData.rating,
                    tUserExplorerData.level,
                    tUserExplorerData.position,
                    tUserExplorerData.enchant,
                    tSkillData.ToString());
                tUserExplorerList[save_explorer_no] = save_explorer_data;
                Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerList"] = tUserExplorerList;
            }

            SkillData tLearnedSkill = FindSkillData(dataType, charNo, skillNo);
            // Explorer abilities accumulate in EXPLORER_SKILL_VALUE, kept apart from the farmer
            // totals.
            if (!CheckSingleSkill(tLearnedSkill.skillType)) {
                if (EXPLORER_SKILL_VALUE.ContainsKey(tLearnedSkill.skillType)) {
                    float skillValue = EXPLORER_SKILL_VALUE[tLearnedSkill.skillType];
                    skillValue += tLearnedSkill.skillAbility;
                    EXPLORER_SKILL_VALUE[tLearnedSkill.skillType] = skillValue;
                } else {
                    EXPLORER_SKILL_VALUE.Add(tLearnedSkill.skillType, tLearnedSkill.skillAbility);
                }
            }
        }

        // With a dataType other than 1 or 2 the prefix stays empty, so charNo 4 and skillNo 7 give
        // the key "_4_7".
        string tSkillKeyType = string.Empty;
        if (dataType == 1)
            tSkillKeyType = "user_farmer_skill";
        else if (dataType == 2)
            tSkillKeyType = "user_explorer_skill";

        // The flag key uses only charNo and skillNo. Characters that share a number across types
        // therefore share this flag.
        string tSkillKey = string.Format("{0}_{1}_{2}", tSkillKeyType, charNo, skillNo);
        PlayerPrefsManager.setPrefsBoolean(tSkillKey, true);
    }

    /// <summary>
    /// Raises a science lab skill by one level, or creates it at level 1. The key
    /// "science_lab_skill_type_no" is used both as the server dictionary key and as the PlayerPrefs
    /// key.
    /// </summary>
    public void SetScienceLabData(int skillType, int skillNo) {
        UserScienceLabData tUserScienceLabData = FindUserScienceLabData(skillType, skillNo);
        string tPrefHeadKey = string.Format("{0}_{1}_{2}", "science_lab_skill", skillType, skillNo);
        if (tUserScienceLabData != null) {
            // There is no upper bound here; the level is simply incremented.
            tUserScienceLabData.skillLv += 1;

            if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
                IDictionary<string, int> tUserScienceLabList = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["scienceLabList"];
                tUserScienceLabList[tPrefHeadKey] = tUserScienceLabData.skillLv;
                Singleton<BecomeParseServer>.Instance.mSaveUserListData1["scienceLabList"] = tUserScienceLabList;
            }
        } else {
            tUserScienceLabData = new UserScienceLabData();
            tUserScienceLabData.skillType = skillType;
            tUserScienceLabData.skillNo = skillNo;
            tUserScienceLabData.skillLv = 1;
            if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
                IDictionary<string, int> tUserScienceLabList = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["scienceLabList"];
                // Add throws on a duplicate key, so this branch relies on the server dictionary
                // not yet holding this skill.
                tUserScienceLabList.Add(tPrefHeadKey, tUserScienceLabData.skillLv);
                Singleton<BecomeParseServer>.Instance.mSaveUserListData1["scienceLabList"] = tUserScienceLabList;
            }            

            if (mUd == null)
                mUd = MonoSingleton<DataInfo>.Instance.getUserData();
            
            mUd.scienceLabList.Add(tUserScienceLabData);
        }

        // Both branches end with the current level in PlayerPrefs, e.g. 1 after creation and 2
        // after the first upgrade.
        PlayerPrefsManager.setPrefsInt(tPrefHeadKey, tUserScienceLabData.skillLv);

        //은하동맹 / 구글 플레이 서비스 계정 저장
        if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
            Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData1);
    }

    /// <summary>
    /// Adds ticketCount to the user's tickets and writes the resulting total, not the delta, to the
    /// server user object and to "user_ticket".
    /// </summary>
    public void SetTicketData(int ticketCount) {
        if (mUd == null)
            mUd = MonoSingleton<DataInfo>.Instance.getUserData();

        mUd.ticketCount += ticketCount;

        if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
            Singleton<BecomeParseServer>.Instance.mSaveUserData["ticketCount"] = mUd.ticketCount;

        PlayerPrefsManager.setPrefsInt("user_ticket", mUd.ticketCount);

        //은하동맹 / 구글 플레이 서비스 계정 저장
        if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
            Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserData);
    }

	//일일 미션 시간 저장
	public void SetDailyMissionTime(string saveTime) {
		if (mUd == null)
			mUd = MonoSingleton<DataInfo>.Instance.getUserData();

		// The time string is stored exactly as given. No upload follows, so it reaches the server
		// only with the next SaveData of mSaveUserData.
		mUd.dailyMissionTime = saveTime;

		if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
			Singleton<BecomeParseServer>.Instance.mSaveUserData["dailyMissionTime"] = mUd.dailyMissionTime;

		PlayerPrefsManager.setPrefsString("daily_mission_time", saveTime);
	}

    /// <summary>
    /// Creates a farm machine for dataType 1 or an explore machine for dataType 2. It then uploads
    /// mSaveUserListData2 for the three account logins, even when dataType matched neither.
    /// </summary>
    public void SetUserSpaceMachineData(int dataType, int machineNo) {
        if (dataType == 1) {
            //농사 우주선
            SetUserFarmSpaceMachineData(machineNo);
        } else if (dataType == 2) {
            //탐험 우주선
            SetUserExploreSpaceMachineData(machineNo);
        }

        //은하동맹 / 구글 플레이 서비스 계정 저장
        if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
            Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData2);
    }

    /// <summary>
    /// Adds a new level 1 farm machine on a random floor among those the current farmers fill. It
    /// stores the machine in memory, on the server and in PlayerPrefs, then sends a stat and
    /// rebuilds the farm floor when an in-game event is active.
    /// </summary>
    private void SetUserFarmSpaceMachineData(int machineNo) {
        if (mUd == null)
            mUd = MonoSingleton<DataInfo>.Instance.getUserData();
                   
        UserFarmSpaceMachineData tUserFarmSpaceMachineData = new UserFarmSpaceMachineData();
        tUserFarmSpaceMachineData.no = machineNo;
        tUserFarmSpaceMachineData.level = 1;        

        int charCnt = 0;
        // Farmers that IsCharacterOutData reports as out are skipped only when the out list has
        // entries. With an empty out list every farmer counts.
        if (mUd.farmerCharacterOutList.Count > 0) {
            for (int i = 0; i < mUd.farmerList.Count; ++i) {
                if (!MonoSingleton<DataManager>.Instance.IsCharacterOutData((int)Global.CHARACTER_OUT_TYPE.FARMER, mUd.farmerList[i].no)) {
                    charCnt += 1;
                }
            }
        } else {
            charCnt = mUd.farmerList.Count;
        }               
        // The floor count is the number of farmers divided by 5, rounded up. 12 farmers give 2
        // remainder 2, so 3 floors; 10 give exactly 2; 0 give 0.
        int floorCnt = charCnt / 5;
        int remainCnt = charCnt % 5;        
        int CHAR_SPAWN_MAX_CNT = 0;
        if (remainCnt == 0)
            CHAR_SPAWN_MAX_CNT = floorCnt;
        else
            CHAR_SPAWN_MAX_CNT = floorCnt + 1;        
        // The bounds passed are 1 and CHAR_SPAWN_MAX_CNT + 1. With 3 floors the call receives 1
        // and 4, and with no farmers it receives 1 and 1.
        int spawnFloor = iRandom.Range(1, CHAR_SPAWN_MAX_CNT + 1);
        tUserFarmSpaceMachineData.floor = spawnFloor;
        // New machines always start at the origin; the position is saved so that
        // SetUserSpaceMachinePosData can change it later.
        Vector3 vec = Vector3.zero;
        tUserFarmSpaceMachineData.posX = vec.x;
        tUserFarmSpaceMachineData.posY = vec.y;
        tUserFarmSpaceMachineData.posZ = vec.z;
        mUd.farmSpaceMachineList.Add(tUserFarmSpaceMachineData);

        string PREFS_USER_FARM_SPACE_MACHINE_HEAD_KEY = string.Format("{0}_{1}", "farm_space_macine", machineNo);
        //은하동맹 / 구글 플레이
        if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
            IDictionary<string, string> tSaveUserListData = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmSpaceMachineList"];
            // Server value is level_floor_x_y_z, so a new machine on floor 2 is saved as
            // "1_2_0_0_0". Add requires that machineNo has no entry yet.
            string saveData = string.Format("{0}_{1}_{2}_{3}_{4}", tUserFarmSpaceMachineData.level, tUserFarmSpaceMachineData.floor,
                                            tUserFarmSpaceMachineData.posX, tUserFarmSpaceMachineData.posY, tUserFarmSpaceMachineData.posZ);
            tSaveUserListData.Add(PREFS_USER_FARM_SPACE_MACHINE_HEAD_KEY, saveData);
            Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmSpaceMachineList"] = tSaveUserListData;
        }

        // The floor key has the same text as the server key above, "farm_space_macine_N". The
        // level and position use their own suffixed keys.
        string PREFS_USER_FARM_SPACE_MACHINE_HEAD_KEY_FLOOR = string.Format("{0}_{1}", "farm_space_macine", machineNo);
        string PREFS_USER_FARM_SPACE_MACHINE_LEVEL_HEAD_KEY = string.Format("{0}_{1}", "farm_space_macine_level", machineNo);
        string PREFS_USER_FARM_SPACE_MACHINE_POS_HEAD_KEY = string.Format("{0}_{1}", "farm_space_macine_pos", machineNo);

        string positionData = string.Format("{0}_{1}_{2}", tUserFarmSpaceMachineData.posX, tUserFarmSpaceMachineData.posY, tUserFarmSpaceMachineData.posZ);
        PlayerPrefsManager.setPrefsInt(PREFS_USER_FARM_SPACE_MACHINE_HEAD_KEY_FLOOR, tUserFarmSpaceMachineData.floor); //층수
        PlayerPrefsManager.setPrefsInt(PREFS_USER_FARM_SPACE_MACHINE_LEVEL_HEAD_KEY, 1);//레벨
        PlayerPrefsManager.setPrefsString(PREFS_USER_FARM_SPACE_MACHINE_POS_HEAD_KEY, positionData);//위치값

        //스탯 적립
        MonoSingleton<StartMain>.Instance.SendStats(10, machineNo - 1);

        // Only when an in-game event is running is the farm floor rebuilt right away to show the
        // new machine.
        if (InGame_Event.isInGameEvent)
            MonoSingleton<InGame_Event>.Instance.CreateFarmFloor(true, false);
    }

    /// <summary>
    /// Explore counterpart of SetUserFarmSpaceMachineData. It works the same way but also starts an
    /// empty mineral collect list, reports stat 10 becomes 13, and rebuilds the floor through a
    /// coroutine.
    /// </summary>
    private void SetUserExploreSpaceMachineData(int machineNo) {
        if (mUd == null)
            mUd = MonoSingleton<DataInfo>.Instance.getUserData();

        UserExploreSpaceMachineData tUserExploreSpaceMachineData = new UserExploreSpaceMachineData();
        tUserExploreSpaceMachineData.no = machineNo;
        tUserExploreSpaceMachineData.level = 1;

        int charCnt = 0;
        if (mUd.explorerCharacterOutList.Count > 0) {
            for (int i = 0; i < mUd.explorerList.Count; ++i) {
                if (!MonoSingleton<DataManager>.Instance.IsCharacterOutData((int)Global.CHARACTER_OUT_TYPE.EXPLORER, mUd.explorerList[i].no)) {
                    charCnt += 1;
                }
            }
        } else {
            charCnt = mUd.explorerList.Count;
        }
        // Same rounding as the farm machine: 7 explorers give floorCnt 1 and remainder 2, so 2
        // floors.
        int floorCnt = charCnt / 5;
        int remainCnt = charCnt % 5;
        int CHAR_SPAWN_MAX_CNT = 0;
        if (remainCnt == 0)
            CHAR_SPAWN_MAX_CNT = floorCnt;
        else
            CHAR_SPAWN_MAX_CNT = floorCnt + 1;
        int spawnFloor = iRandom.Range(1, CHAR_SPAWN_MAX_CNT + 1);
        tUserExploreSpaceMachineData.floor = spawnFloor;
        // The collect list must exist before SetUserSpaceMachineMineralCount runs, since that
        // method reads its Count without a null check.
        tUserExploreSpaceMachineData.collectList = new List<UserExplorerMineralData>();       
        Vector3 vec = Vector3.zero;
        tUserExploreSpaceMachineData.posX = vec.x;
        tUserExploreSpaceMachineData.posY = vec.y;
        tUserExploreSpaceMachineData.posZ = vec.z;
        mUd.exploreSpaceMachineList.Add(tUserExploreSpaceMachineData);

        string PREFS_USER_EXPLORE_SPACE_MACHINE_HEAD_KEY = string.Format("{0}_{1}", "explore_space_macine", machineNo);
        //은하동맹 / 구글 플레이
        if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
            IDictionary<string, string> tSaveUserListData = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineList"];
            string saveData = string.Format("{0}_{1}_{2}_{3}_{4}", tUserExploreSpaceMachineData.level, tUserExploreSpaceMachineData.floor,
                                            tUserExploreSpaceMachineData.posX, tUserExploreSpaceMachineData.posY, tUserExploreSpaceMachineData.posZ);
            tSaveUserListData.Add(PREFS_USER_EXPLORE_SPACE_MACHINE_HEAD_KEY, saveData);
            Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineList"] = tSaveUserListData;
        }

        string PREFS_USER_EXPLORE_SPACE_MACHINE_HEAD_KEY_FLOOR = string.Format("{0}_{1}", "explore_space_macine", machineNo);
        string PREFS_USER_EXPLORE_SPACE_MACHINE_LEVEL_HEAD_KEY = string.Format("{0}_{1}", "explore_space_macine_level", machineNo);
        string PREFS_USER_EXPLORE_SPACE_MACHINE_POS_HEAD_KEY = string.Format("{0}_{1}", "explore_space_macine_pos", machineNo);

        string positionData = string.Format("{0}_{1}_{2}", tUserExploreSpaceMachineData.posX, tUserExploreSpaceMachineData.posY, tUserExploreSpaceMachineData.posZ);
        PlayerPrefsManager.setPrefsInt(PREFS_USER_EXPLORE_SPACE_MACHINE_HEAD_KEY_FLOOR, tUserExploreSpaceMachineData.floor); //층수
        PlayerPrefsManager.setPrefsInt(PREFS_USER_EXPLORE_SPACE_MACHINE_LEVEL_HEAD_KEY, 1);//레벨
        PlayerPrefsManager.setPrefsString(PREFS_USER_EXPLORE_SPACE_MACHINE_POS_HEAD_KEY, positionData);//위치값

        //스탯 적립
        MonoSingleton<StartMain>.Instance.SendStats(13, machineNo - 1);

        // CreateExploreFloor is a coroutine started on this DataManager, so it runs only while
        // this component's GameObject stays active.
        if (InGame_Event.isInGameEvent)
            StartCoroutine(MonoSingleton<InGame_Event>.Instance.CreateExploreFloor(true, false));
    }

    /// <summary>
    /// Adds count to a machine's stock of one mineral, identified by the pair of mineral number and
    /// type. A missing machine is ignored. The first deposit of a pair creates its entry, and later
    /// deposits add to it.
    /// </summary>
    public void SetUserSpaceMachineMineralCount(int machineNo, int mineralNo, int mineralType, int count) {
        UserExploreSpaceMachineData tUserExploreSpaceMachineData = FindUserExploreSpaceMachineData(machineNo);
        if (tUserExploreSpaceMachineData != null) {
            bool tIsAddCollectData = false;
            for (int i = 0; i < tUserExploreSpaceMachineData.collectList.Count; ++i) {
                if (tUserExploreSpaceMachineData.collectList[i].no == mineralNo && tUserExploreSpaceMachineData.collectList[i].type == mineralType) {
                    tIsAddCollectData = true;
                    tUserExploreSpaceMachineData.collectList[i].count += count;

                    // Key format is user_explore_machine_mineral_machine_mineral_type, so machine
                    // 2, mineral 5, type 1 gives "user_explore_machine_mineral_2_5_1".
                    string collectCountPrefKey = string.Format("{0}_{1}_{2}_{3}", "user_explore_machine_mineral", machineNo, mineralNo, mineralType);
                    //은하동맹 / 구글 플레이
                    if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
                        IDictionary<string, int> tSaveUserListData = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineCollectList"];
                        tSaveUserListData[collectCountPrefKey] = tUserExploreSpaceMachineData.collectList[i].count;
                        Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineCollectList"] = tSaveUserListData;
                    }

                    PlayerPrefsManager.setPrefsInt(collectCountPrefKey, tUserExploreSpaceMachineData.collectList[i].count);
                    // Stops at the first matching entry, so each pair is expected to appear at
                    // most once in collectList.
                    break;
                }
            }

            if (!tIsAddCollectData) {
                UserExplorerMineralData tUserExplorerMineralData = new UserExplorerMineralData();
                tUserExplorerMineralData.no = mineralNo;
                tUserExplorerMineralData.type = mineralType;
                tUserExplorerMineralData.count = count;
                tUserExploreSpaceMachineData.collectList.Add(tUserExplorerMineralData);

                string collectCountPrefKey = string.Format("{0}_{1}_{2}_{3}", "user_explore_machine_mineral", machineNo, mineralNo, mineralType);
                //은하동맹 / 구글 플레이
                if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
                    IDictionary<string, int> tSaveUserListData = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineCollectList"];
                    // Add throws if this key is already present in the server dictionary, unlike
                    // the indexer used in the update branch.
                    tSaveUserListData.Add(collectCountPrefKey, tUserExplorerMineralData.count);
                    Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineCollectList"] = tSaveUserListData;
                }

                // The PlayerPrefs value is written only when the key does not exist yet; an
                // existing value under the same key is left as it is.
                if (!PlayerPrefsManager.CheckPrefsKey(collectCountPrefKey)) {
                    PlayerPrefsManager.setPrefsInt(collectCountPrefKey, tUserExplorerMineralData.count);
                }
            }
        }
    }

    /// <summary>
    /// Removes the given minerals from a machine and deletes their server and PlayerPrefs keys. The
    /// machine must exist, because the result of FindUserExploreSpaceMachineData is used without a
    /// check.
    /// </summary>
    public void SetUserSpaceMachineMineralRemove(int machineNo, List<UserExplorerMineralData> removeList) {
        UserExploreSpaceMachineData tUserExploreSpaceMachineData = FindUserExploreSpaceMachineData(machineNo);
        // Except keeps only items not equal to any in removeList under their default equality, and
        // also drops duplicates from the result.
        tUserExploreSpaceMachineData.collectList = tUserExploreSpaceMachineData.collectList.Except(removeList).ToList(); 
        IDictionary<string, int> tCollectListData = null;
        if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
            tCollectListData = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineCollectList"];
        }

        // Keys are rebuilt from each removed item's no and type, so removal works even for items
        // Except did not find in collectList.
        for (int i = 0; i < removeList.Count; ++i) {
            string collectCountPrefKey = string.Format("{0}_{1}_{2}_{3}", "user_explore_machine_mineral", machineNo, removeList[i].no, removeList[i].type);
            if (tCollectListData != null) {
                tCollectListData.Remove(collectCountPrefKey);
            }

            if (PlayerPrefsManager.CheckPrefsKey(collectCountPrefKey)) {
                PlayerPrefsManager.delatePrefKey(collectCountPrefKey);
            }
        }

        if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
            Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineCollectList"] = tCollectListData;
    }

    /// <summary>
    /// Raises the level of a farm machine for dataType 1 or an explore machine for dataType 2;
    /// other values do nothing and no upload is made here.
    /// </summary>
    public void SetUserSpaceMachineLevelUp(int dataType, int machineNo) {
        if (dataType == 1) {
            //농사 우주선
            SetUserFarmSpaceMachineLevelUp(machineNo);
        } else if (dataType == 2) {
            //탐험 우주선
            SetUserExploreSpaceMachineLevelUp(machineNo);
        }
    }

    /// <summary>
    /// Increments the level of an existing farm machine; an unknown machineNo is ignored. It
    /// rewrites the full level_floor_x_y_z server string and the level PlayerPrefs key.
    /// </summary>
    private void SetUserFarmSpaceMachineLevelUp(int machineNo) {        
        UserFarmSpaceMachineData tUserFarmSpaceMachineData = FindUserFarmSpaceMachineData(machineNo);
        if (tUserFarmSpaceMachineData != null) {
            tUserFarmSpaceMachineData.level += 1;       

            if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
                string headKey = string.Format("{0}_{1}", "farm_space_macine", machineNo);
                IDictionary<string, string> tSaveUserListData = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmSpaceMachineList"];
                string saveData = string.Format("{0}_{1}_{2}_{3}_{4}", tUserFarmSpaceMachineData.level, tUserFarmSpaceMachineData.floor,
                                                tUserFarmSpaceMachineData.posX, tUserFarmSpaceMachineData.posY, tUserFarmSpaceMachineData.posZ);
                tSaveUserListData[headKey] = saveData;
                Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmSpaceMachineList"] = tSaveUserListData;
            }

            string PREFS_USER_FARM_SPACE_MACHINE_LEVEL_HEAD_KEY = string.Format("{0}_{1}", "farm_space_macine_level", machineNo);
            PlayerPrefsManager.setPrefsInt(PREFS_USER_FARM_SPACE_MACHINE_LEVEL_HEAD_KEY, tUserFarmSpaceMachineData.level);//레벨
        }
    }

    /// <summary>
    /// Explore counterpart of SetUserFarmSpaceMachineLevelUp, using the explore keys and the
    /// "exploreSpaceMachineList" dictionary.
    /// </summary>
    private void SetUserExploreSpaceMachineLevelUp(int machineNo) {
        UserExploreSpaceMachineData tUserExploreSpaceMachineData = FindUserExploreSpaceMachineData(machineNo);
        if (tUserExploreSpaceMachineData != null) {
            tUserExploreSpaceMachineData.level += 1;          

            if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
                string headKey = string.Format("{0}_{1}", "explore_space_macine", machineNo);
                IDictionary<string, string> tSaveUserListData = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineList"];
                string saveData = string.Format("{0}_{1}_{2}_{3}_{4}", tUserExploreSpaceMachineData.level, tUserExploreSpaceMachineData.floor,
                                                tUserExploreSpaceMachineData.posX, tUserExploreSpaceMachineData.posY, tUserExploreSpaceMachineData.posZ);
                tSaveUserListData[headKey] = saveData;
                Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineList"] = tSaveUserListData;
            }

            string PREFS_USER_EXPLORE_SPACE_MACHINE_LEVEL_HEAD_KEY = string.Format("{0}_{1}", "explore_space_macine_level", machineNo);
            PlayerPrefsManager.setPrefsInt(PREFS_USER_EXPLORE_SPACE_MACHINE_LEVEL_HEAD_KEY, tUserExploreSpaceMachineData.level);//레벨
        }
    }

    /// <summary>
    /// Moves an existing farm machine to another floor. Level and position are saved again
    /// unchanged inside the packed server string.
    /// </summary>
    public void SetUserFarmSpaceMachineFloorData(int machineNo, int floorNo) {
        //층수 저장
        UserFarmSpaceMachineData tUserFarmSpaceMachineData = FindUserFarmSpaceMachineData(machineNo);
        tUserFarmSpaceMachineData.floor = floorNo;

        string PREFS_USER_FARM_SPACE_MACHINE_HEAD_KEY = string.Format("{0}_{1}", "farm_space_macine", machineNo);
        //은하동맹 / 구글 플레이
        if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
            IDictionary<string, string> tSaveUserListData = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmSpaceMachineList"];
            string saveData = string.Format("{0}_{1}_{2}_{3}_{4}", tUserFarmSpaceMachineData.level, tUserFarmSpaceMachineData.floor,
                                            tUserFarmSpaceMachineData.posX, tUserFarmSpaceMachineData.posY, tUserFarmSpaceMachineData.posZ);
            tSaveUserListData[PREFS_USER_FARM_SPACE_MACHINE_HEAD_KEY] = saveData;
            Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmSpaceMachineList"] = tSaveUserListData;
        }

        // The floor goes under "farm_space_macine_N", the same key SetUserFarmSpaceMachineData
        // uses for the floor.
        PlayerPrefsManager.setPrefsInt(PREFS_USER_FARM_SPACE_MACHINE_HEAD_KEY, tUserFarmSpaceMachineData.floor); //층수
    }

    /// <summary>
    /// Explore counterpart of SetUserFarmSpaceMachineFloorData; the machine must exist, since it is
    /// not null-checked.
    /// </summary>
    public void SetUserExploreSpaceMachineFloorData(int machineNo, int floorNo) {
        //층수 저장
        UserExploreSpaceMachineData tUserExploreSpaceMachineData = FindUserExploreSpaceMachineData(machineNo);
        tUserExploreSpaceMachineData.floor = floorNo;

        string PREFS_USER_EXPLORE_SPACE_MACHINE_HEAD_KEY = string.Format("{0}_{1}", "explore_space_macine", machineNo);
        //은하동맹 / 구글 플레이
        if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
            IDictionary<string, string> tSaveUserListData = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineList"];
            string saveData = string.Format("{0}_{1}_{2}_{3}_{4}", tUserExploreSpaceMachineData.level, tUserExploreSpaceMachineData.floor,
                                            tUserExploreSpaceMachineData.posX, tUserExploreSpaceMachineData.posY, tUserExploreSpaceMachineData.posZ);
            tSaveUserListData[PREFS_USER_EXPLORE_SPACE_MACHINE_HEAD_KEY] = saveData;
            Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineList"] = tSaveUserListData;
        }

        PlayerPrefsManager.setPrefsInt(PREFS_USER_EXPLORE_SPACE_MACHINE_HEAD_KEY, tUserExploreSpaceMachineData.floor); //층수
    }

    /// <summary>
    /// Stores a new position for a farm machine with dataType 1 or an explore machine with dataType
    /// 2; other values are ignored.
    /// </summary>
    public void SetUserSpaceMachinePosData(int dataType, int machineNo, Vector3 posVec) {
        if (dataType == 1) {
            //농사 우주선
            SetUserFarmSpaceMachinePosData(machineNo, posVec);
        } else if (dataType == 2) {
            //탐험 우주선
            SetUserExploreSpaceMachinePosData(machineNo, posVec);
        }
    }
}
