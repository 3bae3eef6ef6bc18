/*
 * Adds, removes, levels up and enchants the player's farmer and explorer characters, and tracks
 * the minerals each explorer has collected. It keeps three copies in step: the in-memory user data
 * mUd, the string or int records in the cloud dictionaries under mSaveUserListData2, and
 * per-character PlayerPrefs keys. Each character is keyed by a prefix, its type (1 or 2, with 2
 * reported as the rare stats event) and its number, and its cloud record packs type, rating,
 * level, position, enchant and skills into one string. A type-1 character still in the
 * character-out list is restored to a slot instead of getting a new record. The add, remove,
 * level-up and enchant methods then push the cloud dictionaries with SaveData for Facebook, Google
 * Game and Apple logins, while the Billing methods write PlayerPrefs alone.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public partial class DataManager : MonoSingleton<DataManager>
{
    /// <summary>
    /// Gives the player farmer farmerNo of the given type. A type-1 farmer found in the
    /// character-out list is taken off that list, its character-out prefs key is deleted, and its
    /// existing record is moved to a new slot. Any other type-1 or type-2 farmer gets a fresh
    /// level-1, enchant-0 record at the next slot. Types other than 1 and 2 change no data but
    /// still reach the event and save steps at the end.
    /// </summary>
    public void SetUserFarmerData(int farmerNo, int type)
    {
        // mUd is fetched from DataInfo on first use; every later step reads or writes it.
        if(mUd == null) mUd = MonoSingleton<DataInfo>.Instance.getUserData();

        // Passed to the event floor rebuild at the end, telling it whether this was a returning
        // character-out farmer.
        bool isCharacterOut = false;

        if(type == 1)
        {
            //용병 캐릭터 아웃인지 체크
            if(IsCharacterOutData((int)Global.CHARACTER_OUT_TYPE.FARMER, farmerNo))
            {
                isCharacterOut = true;

                //캐릭터 아웃 리스트에서 삭제
                int removeIdx = 0;
                for(int i = 0; i < mUd.farmerCharacterOutList.Count; i++)
                {
                    if(mUd.farmerCharacterOutList[i] == farmerNo)
                    {
                        removeIdx = i;
                        break;
                    }
                }
                mUd.farmerCharacterOutList.RemoveAt(removeIdx);

                // The cloud copy of the out list is refreshed only when mSaveUserListData2 exists,
                // and it is assigned the same list object that mUd holds.
                if(Singleton<BecomeParseServer>.Instance.mSaveUserListData2 != null)
                    Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerCharacterOutList"] = mUd.farmerCharacterOutList;

                //캐릭터 아웃 리스트에서 삭제
                string keyCharacterOutInfo = string.Format("{0}_{1}", "farmer_character_out", farmerNo);
                PlayerPrefsManager.delatePrefKey(keyCharacterOutInfo);


                // Computed after the removal, so the returning farmer takes the last active slot.
                // With 5 farmers owned and 2 out before removal (1 after), position is 5 - 1 = 4.
                // SetUserFarmerPosionData needs this farmer already in farmerList, because it uses
                // the lookup result without a null check.
                int position = mUd.farmerList.Count - mUd.farmerCharacterOutList.Count;
                SetUserFarmerPosionData(farmerNo, type, position);
            }
            else 
            {
                isCharacterOut = false;

                //유저 정보 설정
                FarmerData farmerData = FindFarmerData(farmerNo);

                // A new record starts at level 1 with enchant 0 and no skills, and its rating is
                // copied from the FarmerData for this number.
                UserFarmerData userFarmerData = new UserFarmerData();
                userFarmerData.no = farmerNo;
                userFarmerData.type = type;
                userFarmerData.rating = farmerData.rating;
                userFarmerData.level = 1;
                // Next slot after the active farmers. With 5 owned and 2 out this gives 5 - 2 + 1
                // = 4. With 5 owned and none out it gives 6, the same number the first formula
                // would give.
                int position = 0;
                if (mUd.farmerCharacterOutList.Count > 0)
                {
                    position = (mUd.farmerList.Count - mUd.farmerCharacterOutList.Count) + 1;
                }
                else
                {
                    position = mUd.farmerList.Count + 1;
                }
                userFarmerData.position = position;
                userFarmerData.skillList = new List<int>();
                userFarmerData.enchant = 0;

                // Key user_farmer_{type}_{no}, for example user_farmer_1_3, is shared by the cloud
                // dictionary entry and the prefs slot int.
                string key_1 = string.Format("{0}_{1}_{2}", "user_farmer", type, farmerNo);
                // The cloud entry is written only when mSaveUserListData1 is non-null, and it is
                // read from and stored back into mSaveUserListData2. Dictionary.Add throws if the
                // key is already present, so the farmer must not already have a cloud record.
                if(Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
                {
                    Dictionary<string ,string> farmerList = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"];
                    // Record string is type_rating_level_position_enchant/skills. A new farmer has
                    // no skills, so a record such as 1_3_1_4_0/ ends with an empty skill part.
                    string playerPrefsValue_1 = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", userFarmerData.type, userFarmerData.rating, userFarmerData.level,userFarmerData.position , userFarmerData.enchant , string.Empty);
                    farmerList.Add(key_1, playerPrefsValue_1);
                    Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"] = farmerList;
                }

                mUd.farmerList.Add(userFarmerData);
                // OrderBy returns a new list, so farmerList is replaced by a copy sorted by no.
                // List order follows the farmer number, and the slot lives only in position.
                mUd.farmerList = mUd.farmerList.OrderBy(f => f.no).ToList();

                // The prefs int under user_farmer_{type}_{no} holds the slot, the same position as
                // in memory and in the cloud record.
                PlayerPrefsManager.setPrefsInt(key_1, userFarmerData.position);

                // Level and enchant get their own prefs keys beside the slot key;
                // SetUserFarmerLevelUp and SetUserFarmerEnchant later overwrite them.
                string key_2 = string.Format("{0}_{1}_{2}", "user_farmer_level", type, farmerNo);
                PlayerPrefsManager.setPrefsInt(key_2, 1);

                string key_3 = string.Format("{0}_{1}_{2}", "user_farmer_enchant", type, farmerNo);
                PlayerPrefsManager.setPrefsInt(key_3, userFarmerData.enchant);


                // The stats index is zero-based, so farmer 1 is reported as 0.
                MonoSingleton<StartMain>.Instance.SendStats((int)StatsEventType.FARMER, farmerNo - 1);
            }
        }
        else if(type == 2)
        {
            // Type 2 never checks the character-out list. It always builds a new record the same
            // way as a new type-1 farmer and reports the rare stats event.
            isCharacterOut = false;

            //유저 정보 설정
            FarmerData farmerData = FindFarmerData(farmerNo);
            
            UserFarmerData userFarmerData = new UserFarmerData();
            userFarmerData.no = farmerNo;
            userFarmerData.type = type;
            userFarmerData.rating = farmerData.rating;
            userFarmerData.level = 1;
            int position = 0;
            if(mUd.farmerCharacterOutList.Count > 0)
            {
                position = (mUd.farmerList.Count - mUd.farmerCharacterOutList.Count) + 1;
            }
            else
            {
                position = mUd.farmerList.Count + 1;
            }
            userFarmerData.position = position;
            userFarmerData.skillList = new List<int>();
            userFarmerData.enchant = 0;

            string key_1 = string.Format("{0}_{1}_{2}", "user_farmer", type, farmerNo);
            if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
            {
                Dictionary<string ,string> farmerList = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"];
                string playerPrefsValue_1 = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", userFarmerData.type, userFarmerData.rating, userFarmerData.level,userFarmerData.position , userFarmerData.enchant , string.Empty);
                farmerList.Add(key_1, playerPrefsValue_1);
                Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"] = farmerList;
            }


            mUd.farmerList.Add(userFarmerData);
            mUd.farmerList = mUd.farmerList.OrderBy(f => f.no).ToList();

            PlayerPrefsManager.setPrefsInt(key_1, userFarmerData.position);

            string key_2 = string.Format("{0}_{1}_{2}", "user_farmer_level", type, farmerNo);
            PlayerPrefsManager.setPrefsInt(key_2, 1);

            string key_3 = string.Format("{0}_{1}_{2}", "user_farmer_enchant", type, farmerNo);
            PlayerPrefsManager.setPrefsInt(key_3, userFarmerData.enchant);

            MonoSingleton<StartMain>.Instance.SendStats((int)StatsEventType.FARMER_RARE, farmerNo - 1);
        }

        // During an in-game event the farm floor is rebuilt, with true and the character-out flag
        // passed on to CreateFarmFloor.
        if(InGame_Event.isInGameEvent)
        {
            MonoSingleton<InGame_Event>.Instance.CreateFarmFloor(true, isCharacterOut);
        }

        // Only Facebook, Google Game and Apple logins push the cloud dictionaries with SaveData.
        // Other logins keep the change in memory and PlayerPrefs only.
        if(mLoginType == DataManager.LoginType.FACEBOOK || mLoginType == DataManager.LoginType.GOOGLE_GAME || mLoginType == DataManager.LoginType.APPLE)
        {
            Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData2);
        }
    }

    /// <summary>
    /// Records a purchased farmer in PlayerPrefs only, leaving mUd and the cloud dictionaries
    /// untouched. The slot is one more than the number of existing user_farmer keys found by
    /// probing types 1 to 2 and numbers 1 to 50, at most 100 keys. With 3 keys present the new
    /// farmer gets slot 4, and a key already present for this same farmer is counted too.
    /// </summary>
    public void BillingSetUserFarmerData(int farmerNo, int type)
    {
        int totalCount = 0;
        for(int i = 1; i <= 2; i++)
        {
            for(int j = 1; j <= 50; j++)
            {
                string key = string.Format("{0}_{1}_{2}", "user_farmer", i, j);
                if(PlayerPrefsManager.CheckPrefsKey(key))
                {
                    totalCount++;
                }
            }
        }

        string key_1 = string.Format("{0}_{1}_{2}", "user_farmer", type, farmerNo);
        PlayerPrefsManager.setPrefsInt(key_1, totalCount + 1);
        
        string key_2 = string.Format("{0}_{1}_{2}", "user_farmer_level", type, farmerNo);
        PlayerPrefsManager.setPrefsInt(key_2, 1);

        string key_3 = string.Format("{0}_{1}_{2}", "user_farmer_enchant", type, farmerNo);
        PlayerPrefsManager.setPrefsInt(key_3, 0);


        // The stats event follows the same type split as SetUserFarmerData; other types send
        // nothing.
        if(type == 1)
        {
            MonoSingleton<StartMain>.Instance.SendStats((int)StatsEventType.FARMER, farmerNo - 1);
        }
        else if(type == 2)
        {
            MonoSingleton<StartMain>.Instance.SendStats((int)StatsEventType.FARMER_RARE, farmerNo - 1);
        }
    }

    /// <summary>
    /// Removes an owned farmer from mUd, from the cloud farmerList and from its slot, level and
    /// enchant prefs keys, then saves for cloud logins. Nothing happens if FindUserFarmerData
    /// returns null. Other farmers keep their positions, because no slots are renumbered.
    /// </summary>
    public void SetRemoveUserFarmerData(int farmerNo, int type)
    {
        if(mUd == null) mUd = MonoSingleton<DataInfo>.Instance.getUserData();

        UserFarmerData userFarmerData = FindUserFarmerData(farmerNo, type);
        if(userFarmerData != null)
        {
            mUd.farmerList.Remove(userFarmerData);

            
            string key_1 = string.Format("{0}_{1}_{2}", "user_farmer", type, farmerNo);
            if(Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
            {
                Dictionary<string ,string> farmerList = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"];
                // Dictionary.Remove returns false rather than throwing when the key is absent.
                farmerList.Remove(key_1);
                Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"] = farmerList;
            }

            PlayerPrefsManager.delatePrefKey(key_1);


            string key_2 = string.Format("{0}_{1}_{2}", "user_farmer_level", type, farmerNo);
            PlayerPrefsManager.delatePrefKey(key_2);

            string key_3 = string.Format("{0}_{1}_{2}", "user_farmer_enchant", type, farmerNo);
            PlayerPrefsManager.delatePrefKey(key_3);


            if(mLoginType == DataManager.LoginType.FACEBOOK || mLoginType == DataManager.LoginType.GOOGLE_GAME || mLoginType == DataManager.LoginType.APPLE)
            {
                Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData2);
            }
        }
    }

    /// <summary>
    /// Raises the level by one and rewrites the full cloud record, so level and the other fields
    /// stay in one string. Only the level prefs key changes; the slot prefs key is left as it is.
    /// Nothing happens if FindUserFarmerData returns null.
    /// </summary>
    public void SetUserFarmerLevelUp(int farmerNo, int type)
    {
        UserFarmerData userFarmerData = FindUserFarmerData(farmerNo, type);
        if(userFarmerData != null)
        {
            userFarmerData.level++;

            if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
            {
                string key = string.Format("{0}_{1}_{2}", "user_farmer", type, farmerNo);

                Dictionary<string, string> farmerList = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"];

                // Joins the skill numbers with underscores and no trailing separator. Skills [5,
                // 7] give 5_7, and an empty list gives an empty string, so the record then ends
                // with a bare slash.
                var builder = new System.Text.StringBuilder();
                for(int i = 0; i < userFarmerData.skillList.Count; i++)
                {
                    if(i == userFarmerData.skillList.Count - 1)
                    {
                        builder.AppendFormat("{0}", userFarmerData.skillList[i]);
                    }
                    else
                    {
                        builder.AppendFormat("{0}_", userFarmerData.skillList[i]);

                    }
                }
                string playerPrefsValue = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", userFarmerData.type, userFarmerData.rating, userFarmerData.level, userFarmerData.position, userFarmerData.enchant, builder.ToString());
                // Indexer assignment replaces an existing record or adds a missing one, unlike the
                // Add used when creating a record.
                farmerList[key] = playerPrefsValue;

                Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"] = farmerList;

            }

            string key_1 = string.Format("{0}_{1}_{2}", "user_farmer_level", type, farmerNo);
            PlayerPrefsManager.setPrefsInt(key_1, userFarmerData.level);

            if(mLoginType == DataManager.LoginType.FACEBOOK || mLoginType == DataManager.LoginType.GOOGLE_GAME || mLoginType == DataManager.LoginType.APPLE)
            {
                Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData2);
            }
        }
    }

    /// <summary>
    /// Same flow as SetUserFarmerLevelUp, but it raises enchant and updates the enchant prefs key.
    /// </summary>
    public void SetUserFarmerEnchant(int farmerNo, int type)
    {
        UserFarmerData userFarmerData = FindUserFarmerData(farmerNo, type);
        if(userFarmerData != null)
        {
            userFarmerData.enchant++;

            if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
            {
                string key = string.Format("{0}_{1}_{2}", "user_farmer", type, farmerNo);

                Dictionary<string, string> farmerList = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"];

                var builder = new System.Text.StringBuilder();
                for (int i = 0; i < userFarmerData.skillList.Count; i++)
                {
                    if (i == userFarmerData.skillList.Count - 1)
                    {
                        builder.AppendFormat("{0}", userFarmerData.skillList[i]);
                    }
                    else
                    {
                        builder.AppendFormat("{0}_", userFarmerData.skillList[i]);
                    }
                }

                string playerPrefsValue = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", userFarmerData.type, userFarmerData.rating, userFarmerData.level,userFarmerData.position , userFarmerData.enchant , builder.ToString());
                // The dictionary here is the object taken from mSaveUserListData2, so the change
                // is already in it without the write-back the level-up method does.
                farmerList[key] = playerPrefsValue;

            }
            
            string key_1 = string.Format("{0}_{1}_{2}", "user_farmer_enchant", type, farmerNo);
            PlayerPrefsManager.setPrefsInt(key_1, userFarmerData.enchant);

            if(mLoginType == DataManager.LoginType.FACEBOOK || mLoginType == DataManager.LoginType.GOOGLE_GAME || mLoginType == DataManager.LoginType.APPLE)
            {
                Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData2);
            }
        }
    }

    /// <summary>
    /// Moves an owned farmer to slot pos in memory, in its cloud record and in its user_farmer
    /// prefs int. The lookup result is used without a null check, so the farmer must be in
    /// farmerList. There is no SaveData here; SetUserFarmerData saves after calling this method.
    /// </summary>
    public void SetUserFarmerPosionData(int farmerNo, int type, int pos)
    {
        UserFarmerData userFarmerData = FindUserFarmerData(farmerNo, type);
        userFarmerData.position = pos;

        string key = string.Format("{0}_{1}_{2}", "user_farmer", type, farmerNo);
        if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
        {
            Dictionary<string, string> farmerList = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"];

            var builder = new System.Text.StringBuilder();
            for (int i = 0; i < userFarmerData.skillList.Count; i++)
            {
                if (i == userFarmerData.skillList.Count - 1)
                {
                    builder.AppendFormat("{0}", userFarmerData.skillList[i]);
                }
                else
                {
                    builder.AppendFormat("{0}_", userFarmerData.skillList[i]);
                }
            }

            string playerPrefsValue = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", userFarmerData.type, userFarmerData.rating, userFarmerData.level,userFarmerData.position , userFarmerData.enchant , builder.ToString());
            farmerList[key] = playerPrefsValue;

            Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"] = farmerList;
        }
        // The slot int is written whether or not the cloud branch ran.
        PlayerPrefsManager.setPrefsInt(key, pos);
    }

    /// <summary>
    /// Explorer counterpart of SetUserFarmerData, with the same out-list handling, slot rule, key
    /// layout and save. A new explorer also gets an empty collectList for minerals.
    /// </summary>
    public void SetUserExplorerData(int explorerNo, int type)
    {
        if(mUd == null) mUd = MonoSingleton<DataInfo>.Instance.getUserData();

        bool isCharacterOut = false;

        if(type == 1)
        {
            //탐사대 캐릭터 아웃인지 체크
            if(IsCharacterOutData((int)Global.CHARACTER_OUT_TYPE.EXPLORER, explorerNo))
            {
                isCharacterOut = true;

                //캐릭터 아웃 리스트에서 삭제
                int removeIdx = 0;
                for(int i = 0; i < mUd.explorerCharacterOutList.Count; i++)
                {
                    if(mUd.explorerCharacterOutList[i] == explorerNo)
                    {
                        removeIdx = i;
                        break;
                    }
                }
                mUd.explorerCharacterOutList.RemoveAt(removeIdx);

                if(Singleton<BecomeParseServer>.Instance.mSaveUserListData2 != null)
                    Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerCharacterOutList"] = mUd.explorerCharacterOutList;

                //캐릭터 아웃 리스트에서 삭제
                string keyCharacterOutInfo = string.Format("{0}_{1}", "explorer_character_out", explorerNo);
                PlayerPrefsManager.delatePrefKey(keyCharacterOutInfo);


                // Taken after removal from the out list, as for farmers: 4 explorers with 2 out
                // before removal gives 4 - 1 = 3.
                int position = mUd.explorerList.Count - mUd.explorerCharacterOutList.Count;
                SetUserExplorerPosData(explorerNo, type, position);
            }
            else 
            {
                isCharacterOut = false;

                //유저 정보 설정
                ExplorerData explorerData = FindExplorerData(explorerNo);
                
                UserExplorerData userExplorerData = new UserExplorerData();
                userExplorerData.no = explorerNo;
                userExplorerData.type = type;
                userExplorerData.rating = explorerData.rating;
                userExplorerData.level = 1;
                int position = 0;
                if(mUd.explorerCharacterOutList.Count > 0)
                {
                    position = (mUd.explorerList.Count - mUd.explorerCharacterOutList.Count) + 1;
                }
                else
                {
                    position = mUd.explorerList.Count + 1;
                }
                userExplorerData.position = position;
                // collectList must exist before SetUserExplorerMineralCount adds to it.
                userExplorerData.collectList = new List<UserExplorerMineralData>();
                userExplorerData.skillList = new List<int>();
                userExplorerData.enchant = 0;

                // Key user_explorer_{type}_{no} is shared by the cloud record and the slot prefs
                // int. The Add below throws if the cloud record already exists.
                string key_1 = string.Format("{0}_{1}_{2}", "user_explorer", type, explorerNo);
                if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
                {
                    Dictionary<string ,string> explorerList = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerList"];
                    string playerPrefsValue_1 = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", userExplorerData.type, userExplorerData.rating, userExplorerData.level,userExplorerData.position , userExplorerData.enchant , string.Empty);
                    explorerList.Add(key_1, playerPrefsValue_1);
                    Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerList"] = explorerList;
                }

                mUd.explorerList.Add(userExplorerData);
                // Replaced by a new list sorted by no, as with farmers.
                mUd.explorerList = mUd.explorerList.OrderBy(f => f.no).ToList();

                PlayerPrefsManager.setPrefsInt(key_1, userExplorerData.position);

                string key_2 = string.Format("{0}_{1}_{2}", "user_explorer_level", type, explorerNo);
                PlayerPrefsManager.setPrefsInt(key_2, 1);

                string key_3 = string.Format("{0}_{1}_{2}", "user_explorer_enchant", type, explorerNo);
                PlayerPrefsManager.setPrefsInt(key_3, userExplorerData.enchant);


                MonoSingleton<StartMain>.Instance.SendStats((int)StatsEventType.EXPLORER, explorerNo - 1);
            }
        }
        else if(type == 2)
        {
            // Type 2 skips the out-list check, always creates a fresh record and reports the rare
            // explorer stats event.
            isCharacterOut = false;

            //유저 정보 설정
            ExplorerData explorerData = FindExplorerData(explorerNo);
            
            UserExplorerData userExplorerData = new UserExplorerData();
            userExplorerData.no = explorerNo;
            userExplorerData.type = type;
            userExplorerData.rating = explorerData.rating;
            userExplorerData.level = 1;
            int position = 0;
            if(mUd.explorerCharacterOutList.Count > 0)
            {
                position = (mUd.explorerList.Count - mUd.explorerCharacterOutList.Count) + 1;
            }
            else
            {
                position = mUd.explorerList.Count + 1;
            }
            userExplorerData.position = position;
            userExplorerData.collectList = new List<UserExplorerMineralData>();
            userExplorerData.skillList = new List<int>();
            userExplorerData.enchant = 0;

            string key_1 = string.Format("{0}_{1}_{2}", "user_explorer", type, explorerNo);
            if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
            {
                Dictionary<string ,string> explorerList = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerList"];
                string playerPrefsValue_1 = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", userExplorerData.type, userExplorerData.rating, userExplorerData.level,userExplorerData.position , userExplorerData.enchant , string.Empty);
                explorerList.Add(key_1, playerPrefsValue_1);
                Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerList"] = explorerList;
            }


            mUd.explorerList.Add(userExplorerData);
            mUd.explorerList = mUd.explorerList.OrderBy(f => f.no).ToList();

            PlayerPrefsManager.setPrefsInt(key_1, userExplorerData.position);

            string key_2 = string.Format("{0}_{1}_{2}", "user_explorer_level", type, explorerNo);
            PlayerPrefsManager.setPrefsInt(key_2, 1);

            string key_3 = string.Format("{0}_{1}_{2}", "user_explorer_enchant", type, explorerNo);
            PlayerPrefsManager.setPrefsInt(key_3, userExplorerData.enchant);

            MonoSingleton<StartMain>.Instance.SendStats((int)StatsEventType.EXPLORER_RARE, explorerNo - 1);
        }

        if(InGame_Event.isInGameEvent)
        {
            // CreateExploreFloor runs as a coroutine on this DataManager, so it can span frames
            // and stops if this object is destroyed or deactivated.
            StartCoroutine(MonoSingleton<InGame_Event>.Instance.CreateExploreFloor(true, isCharacterOut));
        }

        if(mLoginType == DataManager.LoginType.FACEBOOK || mLoginType == DataManager.LoginType.GOOGLE_GAME || mLoginType == DataManager.LoginType.APPLE)
        {
            Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData2);
        }
    }

    /// <summary>
    /// Prefs-only explorer purchase, same as BillingSetUserFarmerData. The slot is the count of
    /// existing user_explorer keys over types 1 to 2 and numbers 1 to 50, plus one.
    /// </summary>
    public void BillingSetUserExplorerData(int explorerNo, int type)
    {
        int totalCount = 0;
        for(int i = 1; i <= 2; i++)
        {
            for(int j = 1; j <= 50; j++)
            {
                string key = string.Format("{0}_{1}_{2}", "user_explorer", i, j);
                if(PlayerPrefsManager.CheckPrefsKey(key))
                {
                    totalCount++;
                }
            }
        }

        string key_1 = string.Format("{0}_{1}_{2}", "user_explorer", type, explorerNo);
        PlayerPrefsManager.setPrefsInt(key_1, totalCount + 1);
        
        string key_2 = string.Format("{0}_{1}_{2}", "user_explorer_level", type, explorerNo);
        PlayerPrefsManager.setPrefsInt(key_2, 1);

        string key_3 = string.Format("{0}_{1}_{2}", "user_explorer_enchant", type, explorerNo);
        PlayerPrefsManager.setPrefsInt(key_3, 0);


        if(type == 1)
        {
            MonoSingleton<StartMain>.Instance.SendStats((int)StatsEventType.EXPLORER, explorerNo - 1);
        }
        else if(type == 2)
        {
            MonoSingleton<StartMain>.Instance.SendStats((int)StatsEventType.EXPLORER_RARE, explorerNo - 1);
        }
    }

    /// <summary>
    /// Adds count of mineral (mineralNo, mineralType) to an owned explorer's collection and creates
    /// the entry on first collection. The key is
    /// user_explorer_mineral_{explorerNo}_{explorerType}_{mineralNo}_{mineralType}, with number
    /// before type. Explorer 3 of type 1 and mineral 7 of type 2 give
    /// user_explorer_mineral_3_1_7_2. No SaveData is made here.
    /// </summary>
    public void SetUserExplorerMineralCount(int explorerNo, int explorerType, int mineralNo, int mineralType, int count)
    {
        UserExplorerData userExplorerData = FindUserExplorerData(explorerNo, explorerType);
        if(userExplorerData != null)
        {
            bool isSameMineralData = false;

            // Only the first entry matching both number and type is updated before the loop
            // breaks. count is added as given, so a negative count lowers the total.
            for(int i = 0; i < userExplorerData.collectList.Count; i++)
            {
                if(userExplorerData.collectList[i].no == mineralNo && userExplorerData.collectList[i].type == mineralType)
                {
                    isSameMineralData = true;
                    userExplorerData.collectList[i].count += count;

                    string key_1 = string.Format("{0}_{1}_{2}_{3}_{4}", "user_explorer_mineral", explorerNo, explorerType, mineralNo, mineralType);
                    if(Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
                    {
                        Dictionary<string ,int> explorerCollectList = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerCollectList"];
                        explorerCollectList[key_1] = userExplorerData.collectList[i].count;
                        Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerCollectList"] = explorerCollectList;
                    }

                    // Prefs get the new running total, for example 10 held plus 5 collected gives
                    // 15.
                    PlayerPrefsManager.setPrefsInt(key_1, userExplorerData.collectList[i].count);
                    break;
                }
            }
            //처음 수집이면
            if(!isSameMineralData)
            {
                UserExplorerMineralData newMineral = new UserExplorerMineralData();
                newMineral.no = mineralNo;
                newMineral.type = mineralType;
                newMineral.count = count;
                userExplorerData.collectList.Add(newMineral);


                string key_1 = string.Format("{0}_{1}_{2}_{3}_{4}", "user_explorer_mineral", explorerNo, explorerType, mineralNo, mineralType);
                if(Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
                {
                    Dictionary<string ,int> explorerCollectList = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerCollectList"];
                    // Add throws if the cloud dictionary already has this key.
                    explorerCollectList.Add(key_1, newMineral.count);
                    Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerCollectList"] = explorerCollectList;
                }
                // The prefs value is written only when no key exists, so a value already stored
                // under this key is kept as it is.
                if(!PlayerPrefsManager.CheckPrefsKey(key_1))
                {
                    PlayerPrefsManager.setPrefsInt(key_1, newMineral.count);
                }
            }
        }
    }

	/// <summary>
	/// Drops the listed minerals from an owned explorer's collection and deletes their cloud
	/// entries and prefs keys. The explorer lookup is used with no null check, and no SaveData is
	/// made.
	/// </summary>
	public void SetSetUserExplorerMineralRemove(int explorerNo, int explorerType, List<UserExplorerMineralData> removeList)
    {
        UserExplorerData userExplorerData = FindUserExplorerData(explorerNo, explorerType);

        // Except compares by the element type's default equality and also drops duplicates from
        // the remaining list.
        userExplorerData.collectList = userExplorerData.collectList.Except(removeList).ToList();

        // Stays null when mSaveUserListData1 is null. In that case the loop only deletes prefs
        // keys, and the write-back below is skipped.
        Dictionary<string ,int> explorerCollectList =null;
        if(Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
        {
            explorerCollectList = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerCollectList"];
        }
        for(int i = 0; i < removeList.Count; i++)
        {
            // Each key is built from the removed item's number and type, in the same format
            // SetUserExplorerMineralCount writes.
            string key_1 = string.Format("{0}_{1}_{2}_{3}_{4}", "user_explorer_mineral", explorerNo, explorerType, removeList[i].no, removeList[i].type);
            if(explorerCollectList != null)
            {
                explorerCollectList.Remove(key_1);
            }

            if(PlayerPrefsManager.CheckPrefsKey(key_1))
            {
                PlayerPrefsManager.delatePrefKey(key_1);
            }
        }
        if(Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
        {
            Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerCollectList"] = explorerCollectList;
        }
    }

    /// <summary>
    /// Explorer level-up, same as SetUserFarmerLevelUp. It raises level, rebuilds the cloud record
    /// with the current skills, updates the level prefs key and saves for cloud logins.
    /// </summary>
    public void SetUserExplorerLevelUp(int explorerNo, int type)
    {
        UserExplorerData userExplorerData = FindUserExplorerData(explorerNo, type);
        if(userExplorerData != null)
        {
            userExplorerData.level++;

            if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
            {
                string key = string.Format("{0}_{1}_{2}", "user_explorer", type, explorerNo);

                Dictionary<string, string> explorerList = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerList"];

                var builder = new System.Text.StringBuilder();
                for(int i = 0; i < userExplorerData.skillList.Count; i++)
                {
                    if(i == userExplorerData.skillList.Count - 1)
                    {
                        builder.AppendFormat("{0}", userExplorerData.skillList[i]);
                    }
                    else
                    {
                        builder.AppendFormat("{0}_", userExplorerData.skillList[i]);

                    }
                }
                // Same record layout as farmers. Type 2, rating 4, level 3, slot 1, enchant 0 and
                // skills 5 and 7 give 2_4_3_1_0/5_7.
                string playerPrefsValue = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", userExplorerData.type, userExplorerData.rating, userExplorerData.level,userExplorerData.position , userExplorerData.enchant , builder.ToString());
                explorerList[key] = playerPrefsValue;

                Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerList"] = explorerList;
            }

            string key_1 = string.Format("{0}_{1}_{2}", "user_explorer_level", type, explorerNo);
            PlayerPrefsManager.setPrefsInt(key_1, userExplorerData.level);

            if(mLoginType == DataManager.LoginType.FACEBOOK || mLoginType == DataManager.LoginType.GOOGLE_GAME || mLoginType == DataManager.LoginType.APPLE)
            {
                Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData2);
            }
        }
    }

    /// <summary>
    /// Explorer enchant, same as SetUserFarmerEnchant, raising enchant and its prefs key and saving
    /// for cloud logins.
    /// </summary>
    public void SetUserExplorerEnchant(int explorerNo, int type)
    {
        UserExplorerData userExplorerData = FindUserExplorerData(explorerNo, type);
        if(userExplorerData != null)
        {
            userExplorerData.enchant++;

            if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
            {
                string key = string.Format("{0}_{1}_{2}", "user_explorer", type, explorerNo);

                Dictionary<string, string> explorerList = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerList"];

                var builder = new System.Text.StringBuilder();
                for(int i = 0; i < userExplorerData.skillList.Count; i++)
                {
                    if(i == userExplorerData.skillList.Count - 1)
                    {
                        builder.AppendFormat("{0}", userExplorerData.skillList[i]);
                    }
                    else
                    {
                        builder.AppendFormat("{0}_", userExplorerData.skillList[i]);

                    }
                }
                string playerPrefsValue = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", userExplorerData.type, userExplorerData.rating, userExplorerData.level,userExplorerData.position , userExplorerData.enchant , builder.ToString());
                explorerList[key] = playerPrefsValue;

                Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerList"] = explorerList;
            }

            string key_1 = string.Format("{0}_{1}_{2}", "user_explorer_enchant", type, explorerNo);
            PlayerPrefsManager.setPrefsInt(key_1, userExplorerData.enchant);

            if(mLoginType == DataManager.LoginType.FACEBOOK || mLoginType == DataManager.LoginType.GOOGLE_GAME || mLoginType == DataManager.LoginType.APPLE)
            {
                Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData2);
            }
        }
    }
}
