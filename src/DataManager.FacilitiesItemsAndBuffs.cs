/*
 * Records player progress changes: facility levels, explorer positions, harvested crop and mineral
 * counts, gear levels, renew and adventure times, buff timers, scout lists and daily mission
 * progress. Most setters follow the same order: load mUd from DataInfo if it is still null, change
 * the field on mUd, and mirror the value into the matching BecomeParseServer dictionary if that
 * dictionary exists. They then write the value to PlayerPrefs through PlayerPrefsManager. Many
 * setters also push a dictionary through SaveData when mLoginType is FACEBOOK, GOOGLE_GAME or
 * APPLE, while crop and mineral changes are batched before saving. Daily mission counts are kept
 * as BigInteger strings capped at the mission's require value.
 */
using ScottGarland;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
public partial class DataManager : MonoSingleton<DataManager>
{
    /// <summary>
    /// Updates an explorer's position in three places: the in-memory record, the packed server
    /// string and the PlayerPrefs int. The explorer must already exist, because the result of
    /// FindUserExplorerData is used without a null check. This method does not call SaveData
    /// itself.
    /// </summary>
    public void SetUserExplorerPosData(int explorerNo, int type, int pos)
    {
        UserExplorerData ued = FindUserExplorerData(explorerNo, type);
        ued.position = pos;
        // The key is built from type first, then explorer number; for example type 3, explorer 7
        // gives "user_explorer_3_7". The same key names both the server entry and the PlayerPrefs
        // value.
        string dataName = string.Format("{0}_{1}_{2}", "user_explorer", type, explorerNo);
        // This checks mSaveUserListData1 for null, but the write below goes into the explorerList
        // held in mSaveUserListData2.
        if(Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Joins the skill numbers with underscores and no trailing separator; for example
            // skills 5, 9, 12 give "5_9_12", and an empty skill list gives an empty string.
            for (int i = 0; i < ued.skillList.Count; i++)
            {
                if (i == ued.skillList.Count - 1)
                {
                    sb.AppendFormat("{0}", ued.skillList[i]);
                }
                else
                {
                    sb.AppendFormat("{0}_", ued.skillList[i]);
                }
            }

            // Packs the whole explorer into one string: five underscore-separated fields, a slash,
            // then the skill list. For example "2_4_10_3_1/5_9_12".
            string resultData = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", ued.type, ued.rating, ued.level, ued.position, ued.enchant, sb.ToString());
            // The indexer assigns rather than adds, so an entry that is missing is created and an
            // existing one is overwritten.
            Dictionary<string, string> explorerList = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerList"];
            explorerList[dataName] = resultData;
            Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerList"] = explorerList;
        }
        PlayerPrefsManager.setPrefsInt(dataName, pos);
    }

    /// <summary>
    /// Raises the space base level by exactly one per call. The new level is then mirrored to the
    /// server dictionary and PlayerPrefs.
    /// </summary>
    public void SetSpaceBaseLevelUp()
    {
        if (mUd == null)
        {
            mUd = MonoSingleton<DataInfo>.Instance.getUserData();
        }
        mUd.spaceBaseLv = mUd.spaceBaseLv + 1;
        if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
        {
            Singleton<BecomeParseServer>.Instance.mSaveUserData["spaceBaseLv"] = mUd.spaceBaseLv;
        }
        PlayerPrefsManager.setPrefsInt("space_base_level", mUd.spaceBaseLv);

        // Only FACEBOOK, GOOGLE_GAME and APPLE logins push mSaveUserData to the server here. Other
        // login types keep the change in memory and PlayerPrefs only.
        if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
        {
            Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserData);
        }
    }

    /// <summary>
    /// Raises the space ship level by exactly one per call, saving it the same way as the space
    /// base level.
    /// </summary>
    public void SetSpaceShipLevelUp()
    {
        if (mUd == null)
        {
            mUd = MonoSingleton<DataInfo>.Instance.getUserData();
        }
        mUd.spaceShipLv = mUd.spaceShipLv + 1;
        if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
        {
            Singleton<BecomeParseServer>.Instance.mSaveUserData["spaceShipLv"] = mUd.spaceShipLv;
        }
        PlayerPrefsManager.setPrefsInt("space_ship_level", mUd.spaceShipLv);

        if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
        {
            Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserData);
        }
    }

    /// <summary>
    /// A saveType of 1 levels up the O2 defecator and 2 levels up the H2O generator, each by one.
    /// Any other value changes no level, but the social-login SaveData call below still runs.
    /// </summary>
    public void SetUserFarmMachineData(int saveType)
    {
        if (mUd == null)
        {
            mUd = MonoSingleton<DataInfo>.Instance.getUserData();
        }

        if(saveType == 1)
        {
            mUd.o2DefecatorLv = mUd.o2DefecatorLv + 1;
            if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
            {
                Singleton<BecomeParseServer>.Instance.mSaveUserData["o2DefecatorLv"] = mUd.o2DefecatorLv;
            }
        }
        else if(saveType == 2)
        {
            mUd.h2OGeneratorLv = mUd.h2OGeneratorLv + 1;
            if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
            {
                Singleton<BecomeParseServer>.Instance.mSaveUserData["h2OGeneratorLv"] = mUd.h2OGeneratorLv;
            }
        }

        // The PlayerPrefs write is a second branch on the same saveType, so it stores only the
        // level that was just incremented.
        if (saveType == 1)
        {
            PlayerPrefsManager.setPrefsInt("O2_defecator_level", mUd.o2DefecatorLv);
        }
        else if (saveType == 2)
        {
            PlayerPrefsManager.setPrefsInt("h2o_generator_level", mUd.h2OGeneratorLv);
        }

        if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
        {
            Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserData);
        }
    }

    /// <summary>
    /// A saveType of 1 levels up the mineral radar, 2 the mineral induce machine and 3 the mineral
    /// depository, each by one. Other values change nothing, yet SaveData still runs for social
    /// logins.
    /// </summary>
    public void SetUserMineralMachineData(int saveType)
    {
        if (mUd == null)
        {
            mUd = MonoSingleton<DataInfo>.Instance.getUserData();
        }

        if(saveType == 1)
        {
            mUd.mineralRadarLv = mUd.mineralRadarLv + 1;
            if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
            {
                Singleton<BecomeParseServer>.Instance.mSaveUserData["mineralRadarLv"] = mUd.mineralRadarLv;
            }
        }
        else if(saveType == 2)
        {
            mUd.mineralInduceLv = mUd.mineralInduceLv + 1;
            if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
            {
                Singleton<BecomeParseServer>.Instance.mSaveUserData["mineralInduceLv"] = mUd.mineralInduceLv;
            }
        }
        else if(saveType == 3)
        {
            mUd.mineralDepositoryLv = mUd.mineralDepositoryLv + 1;
            if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
            {
                Singleton<BecomeParseServer>.Instance.mSaveUserData["mineralDepositoryLv"] = mUd.mineralDepositoryLv;
            }
        }

        // Mirrors the incremented level into PlayerPrefs under the key that matches saveType.
        if (saveType == 1)
        {
            PlayerPrefsManager.setPrefsInt("mineral_radar_level", mUd.mineralRadarLv);
        }
        else if (saveType == 2)
        {
            PlayerPrefsManager.setPrefsInt("mineral_induce_level", mUd.mineralInduceLv);
        }
        else if (saveType == 3)
        {
            PlayerPrefsManager.setPrefsInt("mineral_depository_level", mUd.mineralDepositoryLv);
        }

        if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
        {
            Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserData);
        }
    }

    // 설명 : 수확한 작물 / 광석
    public void SetUserCropMineralData(int dataType, int itemNo, int itemType, int count, bool shortageFlag = false, bool refreshFlag = false, bool tutorialFlag = false)
    {
        // dataType 1 means crops and 2 means minerals. count is a signed delta, so harvesting adds
        // and spending subtracts.
        if (mUd == null)
        {
            mUd = MonoSingleton<DataInfo>.Instance.getUserData();
        }

        UserCropMineralData ucmd = FindUserCropMineralData(dataType, itemNo, itemType);

        // The storage cap is only applied during the in-game event, when shortageFlag is false,
        // when mLoadageFlag is still true and when no fever time is active.
        if(InGame_Event.isInGameEvent && shortageFlag == false && mLoadageFlag == true && MonoSingleton<InGame_Event>.Instance.mFeverTime == InGame_Event.FeverTimestate.NONE)
        {
            // The cap covers crops and minerals together. For example, 40 crops plus 50 minerals
            // gives sumCount 90.
            int cropCount = FindUserCropMineralTotalCount(1);
            int mineralCount = FindUserCropMineralTotalCount(2);
            SpaceBaseData sbd = FindSpaceBaseData(mUd.spaceBaseLv);
            int sumCount = cropCount + mineralCount;
            // The check uses >=, so reaching the cap exactly also counts as full. With sumCount
            // 90, loadage 100 and count 15, the total 105 is too high: count is cut to 10 and
            // mLoadageFlag becomes false. If sumCount is already above loadage, for example 105,
            // count becomes -5.
            if (sumCount + count >= sbd.loadage)
            {
                mLoadageFlag = false;
                count = sbd.loadage - sumCount;
            }
            else
            {
                // Inside this method the flag only goes back to true within this block, and the
                // block is only entered while the flag is already true.
                mLoadageFlag = true;
            }
        }

        // Whichever branch runs, tempCount ends up as the stored amount. It is later written to
        // PlayerPrefs.
        int tempCount = 0;
        if (ucmd != null)
        {
            // An existing entry gets the delta added, with a floor of zero. For example, holding 3
            // and adding -5 stores 0.
            tempCount = ucmd.count + count;

            if(tempCount < 0)
            {
                tempCount = 0;
            }

            ucmd.count = tempCount;

            // The server copy lives under cropList or mineralList in mSaveUserListData2, keyed
            // like "user_crop_12_1". It is only written when mSaveUserListData1 is non-null.
            if(dataType == 1)
            {
                if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
                {
                    string dataName = string.Format("{0}_{1}_{2}", "user_crop", itemNo, itemType);
                    IDictionary<string, int> cropList = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["cropList"];
                    cropList[dataName] = ucmd.count;
                    Singleton<BecomeParseServer>.Instance.mSaveUserListData2["cropList"] = cropList;
                }
            }
            else if(dataType == 2)
            {
                if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
                {
                    string dataName = string.Format("{0}_{1}_{2}", "user_mineral", itemNo, itemType);
                    IDictionary<string, int> mineralList = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["mineralList"];
                    mineralList[dataName] = ucmd.count;
                    Singleton<BecomeParseServer>.Instance.mSaveUserListData2["mineralList"] = mineralList;
                }
            }
        }
        else
        {
            // A new entry starts from zero, so a negative delta is stored as 0.
            tempCount += count;

            if (tempCount < 0)
            {
                tempCount = 0;
            }

            UserCropMineralData tempData = new UserCropMineralData();
            tempData.no = itemNo;
            tempData.count = tempCount;
            tempData.type = itemType;

            if(dataType == 1)
            {
                if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
                {
                    string dataName = string.Format("{0}_{1}_{2}", "user_crop", itemNo, itemType);
                    IDictionary<string, int> cropList = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["cropList"];
                    // Add is used here, not the indexer, so the key must not already exist in the
                    // server dictionary. Dictionary.Add throws on a duplicate key.
                    cropList.Add(dataName, tempCount);
                    Singleton<BecomeParseServer>.Instance.mSaveUserListData2["cropList"] = cropList;
                }

                mUd.cropList.Add(tempData);
                // The list is rebuilt in ascending item number order after each insert, so
                // mUd.cropList stays sorted by no.
                mUd.cropList = mUd.cropList.OrderBy(f => f.no).ToList();
            }
            else if(dataType == 2)
            {
                if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
                {
                    string dataName = string.Format("{0}_{1}_{2}", "user_mineral", itemNo, itemType);
                    IDictionary<string, int> mineralList = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["mineralList"];
                    mineralList.Add(dataName, tempCount);
                    Singleton<BecomeParseServer>.Instance.mSaveUserListData2["mineralList"] = mineralList;
                }

                mUd.mineralList.Add(tempData);
                // Same insert-and-sort rule for minerals: mUd.mineralList stays ordered by no.
                mUd.mineralList = mUd.mineralList.OrderBy(f => f.no).ToList();
            }
        }

        // UI refresh happens only during the in-game event and only when the caller has not set
        // refreshFlag. The space base list item is refreshed only if that store object is open.
        if (InGame_Event.isInGameEvent == true && refreshFlag == false)
        {
            if (MonoSingleton<MenuBar>.Instance.CheckStoreObject("spacebase"))
                StartCoroutine(MonoSingleton<SpaceBase_Event>.Instance.RefreshListItem(dataType, itemNo, itemType));

            MonoSingleton<MenuBar>.Instance.ViewSpaseBaseData();
        }

        // Mission progress uses the count after any cap was applied. Crops feed daily mission 2
        // and minerals feed daily mission 3 (dataType + 1); SetMissionCountData receives dataType
        // directly.
        if (count > 0)
        {
            SetDayMissionCountData(dataType + 1, count);
            SetMissionCountData(dataType, count);
        }
        else if(count < 0 && itemType == 2)
        {
            MonoSingleton<StartMain>.Instance.PlayEffect("use_rare_item");
        }

        // Mineral changes update the menu bar's new-button state unless tutorialFlag is set. The
        // level-up new icon is checked only during the in-game event.
        if (dataType == 2 && tutorialFlag == false)
        {
            CheckMenuBarNewBtn();
            if(InGame_Event.isInGameEvent == true)
            {
                CheckLevelUpNewIcon();
            }
        }
        
        // PlayerPrefs gets the final stored amount, not the delta, under the same key used for the
        // server entry.
        if (dataType == 1)
        {
            string dataName = string.Format("{0}_{1}_{2}", "user_crop", itemNo, itemType);
            PlayerPrefsManager.setPrefsInt(dataName, tempCount);
        }
        else if (dataType == 2)
        {
            string dataName = string.Format("{0}_{1}_{2}", "user_mineral", itemNo, itemType);
            PlayerPrefsManager.setPrefsInt(dataName, tempCount);
        }

        // Server saves for crops and minerals are batched: the counter triggers a save after
        // farmerList.Count * 10 calls. For example, 3 farmers give one SaveData every 30 changes;
        // with no farmers the threshold is 0 and every call saves.
        if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
        {
            mCropMineralDataCount++;
            if(mCropMineralDataCount >= mUd.farmerList.Count * 10)
            {
                mCropMineralDataCount = 0;
                Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData2);
            }
        }
    }
    
    /// <summary>
    /// Adds count to the PlayerPrefs value only. It reads the stored int and writes the sum back,
    /// without touching mUd, the server dictionaries or the zero floor. A dataType other than 1 or
    /// 2 does nothing.
    /// </summary>
    public void BillingSetUserCropMineralData(int dataType, int itemNo, int itemType, int count)
    {
        int resultCount = 0;
        if (dataType == 1)
        {
            string dataName = string.Format("{0}_{1}_{2}", "user_crop", itemNo, itemType);
            // Uses the same key format as SetUserCropMineralData, so both methods read and write
            // the same PlayerPrefs entry.
            resultCount = PlayerPrefsManager.getPrefsInt(dataName) + count;
            PlayerPrefsManager.setPrefsInt(dataName, resultCount);
        }
        else if (dataType == 2)
        {
            string dataName = string.Format("{0}_{1}_{2}", "user_mineral", itemNo, itemType);
            resultCount = PlayerPrefsManager.getPrefsInt(dataName) + count;
            PlayerPrefsManager.setPrefsInt(dataName, resultCount);
        }
    }

    // 설명 : 장비 강화 Up
    public void SetUserGearLevelUp(int dataType, int gearNo)
    {
        // dataType 1 selects farm gear and 2 selects explore gear. An existing gear goes up one
        // level; an unknown gear is created at level 1.
        UserGearLevelData ugld = FindUserGearData(dataType, gearNo);
        if (ugld != null)
        {
            ugld.level = ugld.level + 1;
            if (dataType == 1)
            {
                if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
                {
                    // Gear levels are stored in mSaveUserListData1, keyed by the gear number as a
                    // string, with the level as the value.
                    IDictionary<string, int> farmGearList = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["farmGearList"];
                    farmGearList[gearNo.ToString()] = ugld.level;
                    Singleton<BecomeParseServer>.Instance.mSaveUserListData1["farmGearList"] = farmGearList;
                }
            }
            else if (dataType == 2)
            {
                if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
                {
                    IDictionary<string, int> exploreGearList = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["exploreGearList"];
                    exploreGearList[gearNo.ToString()] = ugld.level;
                    Singleton<BecomeParseServer>.Instance.mSaveUserListData1["exploreGearList"] = exploreGearList;
                }
            }
        }
        else
        {
            // mUd is only loaded in this branch because the existing-gear branch changes the
            // record returned by FindUserGearData.
            if (mUd == null)
            {
                mUd = MonoSingleton<DataInfo>.Instance.getUserData();
            }
            ugld = new UserGearLevelData();
            ugld.no = gearNo;
            ugld.level = 1;
            if (dataType == 1)
            {
                if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
                {
                    IDictionary<string, int> farmGearList = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["farmGearList"];
                    // Add throws if the key is already present, so the server dictionary must not
                    // already hold this gear number.
                    farmGearList.Add(gearNo.ToString(), ugld.level);
                    Singleton<BecomeParseServer>.Instance.mSaveUserListData1["farmGearList"] = farmGearList;
                }

                mUd.farmGearList.Add(ugld);
                // The gear list is re-sorted by gear number after each insert.
                mUd.farmGearList = mUd.farmGearList.OrderBy(f => f.no).ToList();
            }
            else if (dataType == 2)
            {
                if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
                {
                    IDictionary<string, int> exploreGearList = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["exploreGearList"];
                    exploreGearList.Add(gearNo.ToString(), ugld.level);
                    Singleton<BecomeParseServer>.Instance.mSaveUserListData1["exploreGearList"] = exploreGearList;
                }

                mUd.exploreGearList.Add(ugld);
                mUd.exploreGearList = mUd.exploreGearList.OrderBy(f => f.no).ToList();
            }
        }

        // The PlayerPrefs key is "user_farm_gear_N" or "user_explore_gear_N", and it receives the
        // level whether the gear was raised or newly created.
        string dataName = string.Empty;
        if (dataType == 1)
        {
            dataName = string.Format("{0}_{1}", "user_farm_gear", gearNo);
        }
        else if (dataType == 2)
        {
            dataName = string.Format("{0}_{1}", "user_explore_gear", gearNo);
        }

        PlayerPrefsManager.setPrefsInt(dataName, ugld.level);

        // After a gear change, social logins save the whole mSaveUserListData1.
        if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
        {
            Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData1);
        }
    }

    // 우주 기지 설정 : 우저 탐험 시간 정보
    public void SetSpaceAdventureTime(string saveTime)
    {
        // The adventure time is stored as the caller's string, unchanged, in mUd, the server
        // dictionary and PlayerPrefs.
        if (mUd == null)
        {
            mUd = MonoSingleton<DataInfo>.Instance.getUserData();
        }
        mUd.spaceAdventureTime = saveTime;
        if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
        {
            Singleton<BecomeParseServer>.Instance.mSaveUserData["spaceAdventureTime"] = mUd.spaceAdventureTime;
        }
        PlayerPrefsManager.setPrefsString("space_adventure_time", saveTime);

        if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
        {
            Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserData);
        }
    }

    // 설명 : 농부 정찰 구매 가능 시간 설정
    public void SetScoutFarmerRenewTime(string saveTime)
    {
        // Stores the farmer scout renew time string as given and saves it in the same three places
        // as the adventure time.
        if (mUd == null)
        {
            mUd = MonoSingleton<DataInfo>.Instance.getUserData();
        }
        mUd.scoutFarmerRenewTime = saveTime;
        if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
        {
            Singleton<BecomeParseServer>.Instance.mSaveUserData["scoutFarmerRenewTime"] = mUd.scoutFarmerRenewTime;
        }
        PlayerPrefsManager.setPrefsString("scout_farmer_renew_time", saveTime);

        if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
        {
            Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserData);
        }
    }

    // 설명 : 게임 속도 1~2배속 시간 설정
    public void SetGameSpeedBuffData(int buffType, int saveTime)
    {
        // Adds saveTime to the remaining game-speed buff time instead of replacing it. For
        // example, 600 left plus 1800 gives 2400. For buff types 1 and 2 it also records saveTime
        // as that buff's open time.
        if (mUd == null)
        {
            mUd = MonoSingleton<DataInfo>.Instance.getUserData();
        }

        switch (buffType)
        {
            case 1:
                mUd.buff1OpenTime = saveTime;
                break;
            case 2:
                mUd.buff2OpenTime = saveTime;
                break;
        }

        // Only buffGameSpeed is mirrored to the server dictionary here; the open times go to
        // PlayerPrefs only. No SaveData call is made.
        mUd.buffGameSpeed += saveTime;
        if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
        {
            Singleton<BecomeParseServer>.Instance.mSaveUserData["buffGameSpeed"] = mUd.buffGameSpeed;
        }
        PlayerPrefsManager.setPrefsInt("buff_game_speed", mUd.buffGameSpeed);
        // The open-time key is "buff_open_time_" plus the buff type, for example
        // "buff_open_time_2". Any type other than 1 or 2 skips this write.
        string tempKey = string.Format("{0}_{1}", "buff_open_time", buffType);
        switch (buffType)
        {
            case 1:
                PlayerPrefsManager.setPrefsInt(tempKey, mUd.buff1OpenTime);
                break;
            case 2:
                PlayerPrefsManager.setPrefsInt(tempKey, mUd.buff2OpenTime);
                break;
        }
    }

    // 설명 : 게임 속도 1~2배속 시간 설정
    public void SetGameSpeedBuffTime(int saveTime)
    {
        // Overwrites the remaining game-speed buff time with saveTime. SetGameSpeedBuffData adds
        // to it instead.
        if (mUd == null)
        {
            mUd = MonoSingleton<DataInfo>.Instance.getUserData();
        }

        mUd.buffGameSpeed = saveTime;

        if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
        {
            Singleton<BecomeParseServer>.Instance.mSaveUserData["buffGameSpeed"] = mUd.buffGameSpeed;
        }
        PlayerPrefsManager.setPrefsInt("buff_game_speed", mUd.buffGameSpeed);
    }

    // 설명 : Buff Btn눌렀을때 시간 설정
    public void SetBuffBtnOpenTime(int buffType, int saveTime)
    {
        // Records when a buff button was pressed, for buff types 1, 2 and 5 only. For any other
        // type neither mUd, the server dictionary nor PlayerPrefs is written.
        if (mUd == null)
        {
            mUd = MonoSingleton<DataInfo>.Instance.getUserData();
        }
        switch (buffType)
        {
            case 1:
                mUd.buff1OpenTime = saveTime;
                if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
                {
                    Singleton<BecomeParseServer>.Instance.mSaveUserData["buff1OpenTime"] = mUd.buff1OpenTime;
                }
                break;
            case 2:
                mUd.buff2OpenTime = saveTime;
                if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
                {
                    Singleton<BecomeParseServer>.Instance.mSaveUserData["buff2OpenTime"] = mUd.buff2OpenTime;
                }
                break;
            case 5:
                mUd.buff5OpenTime = saveTime;
                if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
                {
                    Singleton<BecomeParseServer>.Instance.mSaveUserData["buff5OpenTime"] = mUd.buff5OpenTime;
                }
                break;
        }

        // Uses the same "buff_open_time_N" key format as SetGameSpeedBuffData, so both methods
        // share the PlayerPrefs entries for types 1 and 2.
        string tempKey = string.Format("{0}_{1}", "buff_open_time", buffType);
        switch (buffType)
        {
            case 1:
                PlayerPrefsManager.setPrefsInt(tempKey, mUd.buff1OpenTime);
                break;
            case 2:
                PlayerPrefsManager.setPrefsInt(tempKey, mUd.buff2OpenTime);
                break;
            case 5:
                PlayerPrefsManager.setPrefsInt(tempKey, mUd.buff5OpenTime);
                break;
        }
    }

    // 설명 : 더블 크롭, 더블 기간텀 설정
    public void SetBuffData(int buffType, int saveTime)
    {
        // Buff types 3 and 4 set the double crop and double mineral durations. Type 5 writes the
        // same buff5OpenTime field and PlayerPrefs key as SetBuffBtnOpenTime. Any other type
        // changes nothing.
        if (mUd == null)
        {
            mUd = MonoSingleton<DataInfo>.Instance.getUserData();
        }

        switch (buffType)
        {
            case 3:
                mUd.buffDoubleCrop = saveTime;
                if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
                {
                    Singleton<BecomeParseServer>.Instance.mSaveUserData["buffDoubleCrop"] = mUd.buffDoubleCrop;
                }
                break;
            case 4:
                mUd.buffDoubleMineral = saveTime;
                if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
                {
                    Singleton<BecomeParseServer>.Instance.mSaveUserData["buffDoubleMineral"] = mUd.buffDoubleMineral;
                }
                break;
            case 5:
                mUd.buff5OpenTime = saveTime;
                if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
                {
                    Singleton<BecomeParseServer>.Instance.mSaveUserData["buff5OpenTime"] = mUd.buff5OpenTime;
                }
                break;
        }
        // Types 3 and 4 have their own PlayerPrefs keys. Type 5 reuses the "buff_open_time_5" key.
        switch (buffType)
        {
            case 3:
                PlayerPrefsManager.setPrefsInt("buff_double_crop", saveTime);
                break;
            case 4:
                PlayerPrefsManager.setPrefsInt("buff_double_mineral", saveTime);
                break;
            case 5:
                string tempKey = string.Format("{0}_{1}", "buff_open_time", buffType);
                PlayerPrefsManager.setPrefsInt(tempKey, mUd.buff5OpenTime);
                break;
        }
    }

    // 설명 : 우주 기지 설정 : 정찰원 구매 가능 시간 설정
    public void SetScoutExplorerRenewTime(string saveTime)
    {
        // Stores the explorer scout renew time string as given, alongside the farmer scout renew
        // time handled above.
        if (mUd == null)
        {
            mUd = MonoSingleton<DataInfo>.Instance.getUserData();
        }
        mUd.scoutExplorerRenewTime = saveTime;
        if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
        {
            Singleton<BecomeParseServer>.Instance.mSaveUserData["scoutExplorerRenewTime"] = mUd.scoutExplorerRenewTime;
        }
        PlayerPrefsManager.setPrefsString("scout_explorer_renew_time", saveTime);

        if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
        {
            Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserData);
        }
    }

    // 설명 : 정찰원 등록
    public void SetScoutFarmerData(List<int> itemList)
    {
        // The caller's list object is assigned directly to mUd and the server dictionary. Later
        // changes to that list by the caller therefore show up in both.
        if (mUd == null)
        {
            mUd = MonoSingleton<DataInfo>.Instance.getUserData();
        }
        mUd.scoutFarmerList = itemList;
        if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
        {
            Singleton<BecomeParseServer>.Instance.mSaveUserListData1["scoutFarmerList"] = mUd.scoutFarmerList;
        }

        // Joins the item numbers with underscores for PlayerPrefs. For example, 4, 7, 2 gives
        // "4_7_2", and an empty list gives an empty string.
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        int innerLength = itemList.Count;
        for (int i = 0; i < innerLength; i++)
        {
            if (i == innerLength - 1)
            {
                sb.AppendFormat("{0}", itemList[i]);
            }
            else
            {
                sb.AppendFormat("{0}_", itemList[i]);
            }
        }
        PlayerPrefsManager.setPrefsString("scout_farmer", sb.ToString());
        if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
        {
            Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData1);
        }

    }

    // 설명 : 정찰원 등록
    public void SetScoutExplorerData(List<int> itemList)
    {
        // Same storage scheme as SetScoutFarmerData, but for the explorer scout list under
        // "scoutExplorerList" and "scout_explorer".
        if (mUd == null)
        {
            mUd = MonoSingleton<DataInfo>.Instance.getUserData();
        }
        mUd.scoutExplorerList = itemList;
        if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
        {
            Singleton<BecomeParseServer>.Instance.mSaveUserListData1["scoutExplorerList"] = mUd.scoutExplorerList;
        }

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        int innerLength = itemList.Count;
        for (int i = 0; i < innerLength; i++)
        {
            if (i == innerLength - 1)
            {
                sb.AppendFormat("{0}", itemList[i]);
            }
            else
            {
                sb.AppendFormat("{0}_", itemList[i]);
            }
        }
        PlayerPrefsManager.setPrefsString("scout_explorer", sb.ToString());
        if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
        {
            Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData1);
        }

    }

    /// <summary>
    /// Adds count to a daily mission's progress, capped at the mission's require value. Progress is
    /// stored as a BigInteger string. dmdata is used without a null check, so the mission
    /// definition must exist.
    /// </summary>
    public void SetDayMissionCountData(int missionNo, long count)
    {
        UserDayMissionData uddata = FindUserDayMissionData(missionNo);
        DayMissionData dmdata = FindDayMissionData(missionNo);

        if (uddata != null)
        {
            // A cleared mission (clear not 0) is left unchanged, and nothing is written to the
            // server or PlayerPrefs.
            if (uddata.clear == 0)
            {
                // The stored string is parsed, the delta is added and the result is capped. For
                // example, "95" plus 10 with require 100 stores "100".
                BigInteger tempCount = BigInteger.Parse(uddata.count) + count;
                if (tempCount >= dmdata.require)
                {
                    tempCount = dmdata.require;
                }
                uddata.count = tempCount.ToString();
                if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
                {
                    Dictionary<string, string> dayMissionList = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["dayMissionList"];
                    // The server value packs progress and clear flag as "count_clear", for example
                    // "100_0", keyed by the mission number.
                    string resultData = string.Format("{0}_{1}", uddata.count, uddata.clear);
                    dayMissionList[missionNo.ToString()] = resultData;
                    Singleton<BecomeParseServer>.Instance.mSaveUserListData1["dayMissionList"] = dayMissionList;
                }
            }
        }
        else
        {
            // A first-time mission starts from count alone, capped the same way, with clear set to
            // 0.
            uddata = new UserDayMissionData();
            uddata.no = missionNo;
            BigInteger tempCount = count;
            if (tempCount >= dmdata.require)
            {
                tempCount = dmdata.require;
            }
            uddata.count = tempCount.ToString();
            uddata.clear = 0;
            if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
            {
                Dictionary<string, string> dayMissionList = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["dayMissionList"];
                string resultData = string.Format("{0}_{1}", uddata.count, uddata.clear);
                // Add throws if the mission number is already a key in dayMissionList.
                dayMissionList.Add(missionNo.ToString(), resultData);
                Singleton<BecomeParseServer>.Instance.mSaveUserListData1["dayMissionList"] = dayMissionList;
            }

            if (mUd == null)
            {
                mUd = MonoSingleton<DataInfo>.Instance.getUserData();
            }
            mUd.dayMissionList.Add(uddata);
            // The daily mission list is re-sorted by mission number after each insert.
            mUd.dayMissionList = mUd.dayMissionList.OrderBy(f => f.no).ToList();
        }
        // CheckDayMission runs before progress is written to PlayerPrefs. This method makes no
        // SaveData call.
        if (uddata.clear == 0)
        {
            CheckDayMission(uddata);
            string dataName = string.Format("{0}_{1}", "day_mission", missionNo);
            PlayerPrefsManager.setPrefsString(dataName, uddata.count);
        }
    }

    // 설명 : 임무 완료 시 Clear Flag 설정
    public void SetDayMissionClearData(int missionNo, int clearFlag)
    {
        // Sets the clear flag on the stored mission and repacks its "count_clear" server string.
        UserDayMissionData uddata = FindUserDayMissionData(missionNo);

        if (uddata != null)
        {
            uddata.clear = clearFlag;
            if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
            {
                Dictionary<string, string> dayMissionList = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["dayMissionList"];
                string resultData = string.Format("{0}_{1}", uddata.count, uddata.clear);
                dayMissionList[missionNo.ToString()] = resultData;
                Singleton<BecomeParseServer>.Instance.mSaveUserListData1["dayMissionList"] = dayMissionList;
            }
        }
        // The PlayerPrefs clear flag is written even when no user record was found for missionNo.
        string dataName = string.Format("{0}_{1}", "day_mission_clear", missionNo);
        PlayerPrefsManager.setPrefsInt(dataName, clearFlag);
    }
}
