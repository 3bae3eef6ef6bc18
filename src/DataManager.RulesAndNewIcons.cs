/*
 * Works out skill-adjusted costs and yields, picks alien-trace unlock targets and chance rates,
 * and turns "new" badges on or off for the menu bar, building name tags and character objects
 * based on whether the player can afford the next level. Most methods read the cached user data
 * mUd and fetch it from DataInfo when it is still null, so they work in any call order after
 * DataInfo holds user data. The badge checks compare required materials and gold, and sometimes
 * cash or a crop/mineral count, against the next level's table row. The static OnLoad handlers
 * each store one loaded table in DataInfo and bump the shared counter mLoadDataCount.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Parse;
using ScottGarland;

public partial class DataManager : MonoSingleton<DataManager>
{
    /// <summary>
    /// Members count up from NONE = 0, so GUEST is 1 and APPLE is 4; any stored or compared int
    /// form depends on this order.
    /// </summary>
    public enum LoginType
    {
        NONE = 0,
        GUEST,
        FACEBOOK,
        GOOGLE_GAME,
        APPLE,
    }

    /// <summary>
    /// Each of the three skill reductions is taken from the original mineral, not from the running
    /// total, so the rates add rather than compound. With mineral 1000 and rates 0.1, 0.05 and 0.02
    /// the result is 1000 - 100 - 50 - 20 = 830.
    /// </summary>
    public long SumMineralBySkill(long mineral)
    {

        double firstSum = mineral - (mineral * FindSkillValue(1, 21));
        double secondSum = firstSum - (mineral * FindSkillValue(2, 24));
        double sum = secondSum - (mineral * FindScienceLabSkillAbility(3));
        // The cast to long drops the fraction toward zero, so 830.7 becomes 830, and no floor at
        // zero is applied here.
        return (long)sum;

    }

    /// <summary>
    /// Same additive scheme as SumMineralBySkill, but with its own skill keys and science-lab
    /// ability, so the two costs can be tuned separately.
    /// </summary>
    public long SumStudyMineralBySkill(long mineral)
    {
        double firstSum = mineral - (mineral * FindSkillValue(1, 22));
        double secondSum = firstSum - (mineral * FindSkillValue(2, 25));
        double sum = secondSum - (mineral * FindScienceLabSkillAbility(11));
        return (long)sum;
    }

    /// <summary>
    /// A single science-lab rate raises or lowers the number depending on sumFlag. With number 200
    /// and rate 0.25, true gives 250 and false gives 150; the fraction is truncated by the cast.
    /// </summary>
    public long CheckScienceSkillSum(long number, int skillNo, bool sumFlag)
    {
        double sum = 0;
        if (sumFlag)
        {
            sum = number + (number * FindScienceLabSkillAbility(skillNo));
        }
        else
        {
            sum = number - (number * FindScienceLabSkillAbility(skillNo));
        }
        return (long)sum;
    }

    //부족 재료 캐시로 구매시 가격계산
    public int SumShortageMaterialPrice(int cashPrice, int nowCount, int nextCount)
    {
        // The cast to double keeps the ratio from being integer division. The price scales with
        // the missing share of materials: cashPrice 300, nowCount 2, nextCount 5 gives 300 * 0.6 *
        // 0.33 = 59.4, truncated to 59. When nowCount equals nextCount the price is 0.
        double calPrice = cashPrice * (1 - ((double)nowCount / nextCount)) * 0.33f;
        return (int)System.Math.Truncate(calPrice);
    }

    //외계인 흔적 잠금해제 하기
    public Hashtable CheckAlienTrace()
    {
        // Stays null when no group qualifies, so callers must check for null before reading keys.
        Hashtable hashTb = null;

        // Groups are read by key i + 1, so they are scanned from group 1 upward, and the first
        // group whose list has 1 to 10 entries is used.
        for (int i = 0; i < ALIEN_TRACE_VALUE.Count; i++)
        {
            List<int> tempList = ALIEN_TRACE_VALUE[i + 1];
            if (tempList.Count > 0 && tempList.Count <= 10)
            {
                // Chooses one trace number at random from the qualifying group's list.
                int ranIndex = iRandom.Range(0, tempList.Count);

                hashTb = new Hashtable();
                // Callers read the result back through these exact key strings, groupNo and
                // tarceNo.
                hashTb.Add("groupNo", (i + 1));
                hashTb.Add("tarceNo", tempList[ranIndex]);
                break;
            }
        }
        return hashTb;
    }

    //메뉴바 new 아이콘 확인
    public void CheckMenuBarNewBtn()
    {
        // Nothing changes unless InGame_Event.isInGameEvent is set, so the icons keep their last
        // state outside that mode.
        if (InGame_Event.isInGameEvent)
        {
            if (mUd == null)
            {
                mUd = MonoSingleton<DataInfo>.Instance.getUserData();
            }

            // Every building is checked against its row for current level + 1; when no such row
            // exists, its badge or tag is turned off.
            SpaceBaseData sbd = FindSpaceBaseData(mUd.spaceBaseLv + 1);
            if (sbd != null)
            {
                // Material count and skill-adjusted gold must both be enough. userGold is a string
                // and is parsed to BigInteger for each comparison, so gold totals too large for
                // long still compare correctly.
                if ((FindKeepUserItemCount(sbd.material) >= sbd.materialCount) && BigInteger.Parse(mUd.userGold) >= SumGoldBySkill(BigInteger.Parse(sbd.lvUpGold)))
                {
                    MonoSingleton<MenuBar>.Instance.ViewSpaceBaseNewsIcon(true);
                    // The space base result also drives explore name tag 1, so menu icon and tag
                    // switch together.
                    MonoSingleton<InGame_Event>.Instance.ViewExploreNameTagRightOn(1);
                }
                else
                {
                    MonoSingleton<MenuBar>.Instance.ViewSpaceBaseNewsIcon(false);
                    MonoSingleton<InGame_Event>.Instance.ViewExploreNameTagRightOff(1);
                }
            }
            else
            {
                // Only the menu icon is cleared in this branch; explore tag 1 keeps whatever state
                // it had.
                MonoSingleton<MenuBar>.Instance.ViewSpaceBaseNewsIcon(false);
            }

            // The mission badge follows a saved preference counter and shows while "mission_news"
            // is above zero.
            if (PlayerPrefsManager.getPrefsInt("mission_news") > 0)
            {
                MonoSingleton<MenuBar>.Instance.ViewMissionNewsIcon(true);
            }
            else
            {
                MonoSingleton<MenuBar>.Instance.ViewMissionNewsIcon(false);
            }

            // Farm name tags 1, 2 and 3 are driven, in order, by the H2O generator, O2 defecator
            // and space ship checks below, each needing both materials and gold.
            H2OGeneratorData h2od = FindH2OGeneratorData(mUd.h2OGeneratorLv + 1);
            if (h2od != null)
            {
                if ((FindKeepUserItemCount(h2od.material) >= h2od.materialCount) && BigInteger.Parse(mUd.userGold) >= SumGoldBySkill(BigInteger.Parse(h2od.lvUpGold)))                   
                {
                    MonoSingleton<InGame_Event>.Instance.ViewFarmNameTagRightOn(1);
                }
                else
                {
                    MonoSingleton<InGame_Event>.Instance.ViewFarmNameTagRightOff(1);
                }
            }
            else
            {
                MonoSingleton<InGame_Event>.Instance.ViewFarmNameTagRightOff(1);
            }


            O2DefecatorData o2od = FindO2DefecatorData(mUd.o2DefecatorLv + 1);
            if (o2od != null)
            {
                if ((FindKeepUserItemCount(o2od.material) >= o2od.materialCount) && BigInteger.Parse(mUd.userGold) >= SumGoldBySkill(BigInteger.Parse(o2od.lvUpGold)))              
                {
                    MonoSingleton<InGame_Event>.Instance.ViewFarmNameTagRightOn(2);
                }
                else
                {
                    MonoSingleton<InGame_Event>.Instance.ViewFarmNameTagRightOff(2);
                }
            }
            else
            {
                MonoSingleton<InGame_Event>.Instance.ViewFarmNameTagRightOff(2);
            }

            SpaceShipData ssd = FindSpaceShipData(mUd.spaceShipLv + 1);
            if (ssd != null)
            {
                if ((FindKeepUserItemCount(ssd.material) >= ssd.materialCount) && BigInteger.Parse(mUd.userGold) >= SumGoldBySkill(BigInteger.Parse(ssd.lvUpGold)))               
                {
                    MonoSingleton<InGame_Event>.Instance.ViewFarmNameTagRightOn(3);
                }
                else
                {
                    MonoSingleton<InGame_Event>.Instance.ViewFarmNameTagRightOff(3);
                }
            }
            else
            {
                MonoSingleton<InGame_Event>.Instance.ViewFarmNameTagRightOff(3);
            }

            // Explore tags 2, 3 and 4 use the depository, radar and induce rows, which are checked
            // against their goldUpgrade field only, with no material requirement.
            MineralDepositoryData mmd = FindMineralDepositoryData(mUd.mineralDepositoryLv + 1);
            if (mmd != null)
            {
                if (BigInteger.Parse(mUd.userGold) >= SumGoldBySkill(BigInteger.Parse(mmd.goldUpgrade)))                   
                {
                    MonoSingleton<InGame_Event>.Instance.ViewExploreNameTagRightOn(2);
                }
                else
                {
                    MonoSingleton<InGame_Event>.Instance.ViewExploreNameTagRightOff(2);
                }
            }
            else
            {
                MonoSingleton<InGame_Event>.Instance.ViewExploreNameTagRightOff(2);
            }

            MineralRadarData mrd = FindMineralRadarData(mUd.mineralRadarLv + 1);
            if (mrd != null)
            {
                if (BigInteger.Parse(mUd.userGold) >= SumGoldBySkill(BigInteger.Parse(mrd.goldUpgrade)))
                {
                    MonoSingleton<InGame_Event>.Instance.ViewExploreNameTagRightOn(3);
                }
                else
                {
                    MonoSingleton<InGame_Event>.Instance.ViewExploreNameTagRightOff(3);
                }
            }
            else
            {
                MonoSingleton<InGame_Event>.Instance.ViewExploreNameTagRightOff(3);
            }

            MineralInduceData mid = FindMineralInduceData(mUd.mineralInduceLv + 1);
            if (mid != null)
            {
                if (BigInteger.Parse(mUd.userGold) >= SumGoldBySkill(BigInteger.Parse(mid.goldUpgrade)))
                {
                    MonoSingleton<InGame_Event>.Instance.ViewExploreNameTagRightOn(4);
                }
                else
                {
                    MonoSingleton<InGame_Event>.Instance.ViewExploreNameTagRightOff(4);
                }
            }
            else
            {
                MonoSingleton<InGame_Event>.Instance.ViewExploreNameTagRightOff(4);
            }
        }
    }

    //내가 소유한 아이템 검색
    private int FindKeepUserItemCount(int itemNo)
    {
        // Returns the count of the first mineralList entry whose no matches, or 0 when the player
        // holds none of that item.
        if (mUd == null)
        {
            mUd = MonoSingleton<DataInfo>.Instance.getUserData();
        }

        int rCount = 0;

        for (int i = 0; i < mUd.mineralList.Count; i++)
        {
            if (mUd.mineralList[i].no == itemNo)
            {
                rCount = mUd.mineralList[i].count;
                break;
            }
        }

        return rCount;
    }

    /// <summary>
    /// Runs one badge pass over farmers and then explorers. Each character gets a flag that is true
    /// only when it is below max level and the player can pay the next level's price.
    /// </summary>
    public void CheckLevelUpNewIcon()
    {
        if (mUd == null)
        {
            mUd = MonoSingleton<DataInfo>.Instance.getUserData();
        }

        //farmer
        for (int i = 0; i < mUd.farmerList.Count; i++)
        {

            bool newIconFlag = false;
            FarmerData fd = null;

            // Type 1 characters use the regular data table and type 2 use the alien table; the
            // matching row's maxLevel sets the cap.
            if (mUd.farmerList[i].type == 1)
            {
                fd = FindFarmerData(mUd.farmerList[i].no);
            }
            else if (mUd.farmerList[i].type == 2)
            {
                fd = FindFarmerAlienData(mUd.farmerList[i].no);
            }

            // At or above maxLevel the badge stays off whatever the player can afford.
            if (fd.maxLevel <= mUd.farmerList[i].level)
            {
                newIconFlag = false;
            }
            else
            {

                long levelUpPrice = 0;
                if (mUd.farmerList[i].type == 1)
                {
                    // The price row for the next level says which currency to pay in: row type 1
                    // is compared against parsed userGold and row type 2 against userCash. Other
                    // row types leave the flag false.
                    LevelUpPriceData myLevelData = FindCharacterLevelUpData(mUd.farmerList[i].level + 1);
                    if (myLevelData != null)
                    {
                        int myPrice = myLevelData.price;

                        if (myLevelData.type == 1)
                        {
                            if (BigInteger.Parse(mUd.userGold) >= myPrice)
                            {
                                newIconFlag = true;
                            }
                            else
                            {
                                newIconFlag = false;
                            }
                        }
                        else if (myLevelData.type == 2)
                        {
                            if (mUd.userCash >= myPrice)
                            {
                                newIconFlag = true;
                            }
                            else
                            {
                                newIconFlag = false;
                            }
                        }


                    }
                    else
                    {
                        newIconFlag = false;
                    }
                }
                else if (mUd.farmerList[i].type == 2)
                {
                    // Alien level-ups are priced from the alien price table and paid from the
                    // count in the user crop/mineral record that FindUserCropMineralData(1, 1, 2)
                    // returns; a missing record means no badge.
                    levelUpPrice = FindAlienLevelUpPirce(mUd.farmerList[i].level + 1);
                    UserCropMineralData ucmd = FindUserCropMineralData(1, 1, 2);
                    if (ucmd != null)
                    {
                        if (ucmd.count >= levelUpPrice)
                        {
                            newIconFlag = true;
                        }
                        else
                        {
                            newIconFlag = false;
                        }
                    }
                    else
                    {
                        newIconFlag = false;
                    }
                }
            }

            //게임중 나온캐릭터는 NEW 아이콘상태변경 불필요
            if (mUd.farmerList[i].type == 1 && IsCharacterOutData((int)Global.CHARACTER_OUT_TYPE.FARMER, mUd.farmerList[i].no) == false)
            {
                // The dictionary key is "no_type", for example farmer 7 of type 1 gives "7_1". The
                // indexer throws KeyNotFoundException if the object is missing. Only type 1
                // characters reach this point, so flags computed for aliens are not applied in
                // this method.
                string inKey = string.Format("{0}_{1}", mUd.farmerList[i].no, mUd.farmerList[i].type);
                GameObject farmerObj = MonoSingleton<InGame_Event>.Instance.mFarmerDic[inKey];
                Farmer f = farmerObj.GetComponent<Farmer>();
                f.OnOffNewIcon(newIconFlag);
            }
        }

        //explorer
        for (int i = 0; i < mUd.explorerList.Count; i++)
        {

            // Mirrors the farmer pass using explorer tables, the EXPLORER out-type check and
            // mExplorerDic.
            bool newIconFlag = false;
            ExplorerData fd = null;

            if (mUd.explorerList[i].type == 1)
            {
                fd = FindExplorerData(mUd.explorerList[i].no);
            }
            else if (mUd.explorerList[i].type == 2)
            {
                fd = FindExplorerAlienData(mUd.explorerList[i].no);
            }

            // As for farmers, reaching maxLevel keeps the explorer badge off.
            if (fd.maxLevel <= mUd.explorerList[i].level)
            {
                newIconFlag = false;
            }
            else
            {

                long levelUpPrice = 0;
                if (mUd.explorerList[i].type == 1)
                {
                    LevelUpPriceData myLevelData = FindCharacterLevelUpData(mUd.explorerList[i].level + 1);
                    if (myLevelData != null)
                    {
                        int myPrice = myLevelData.price;
                        if (myLevelData.type == 1)
                        {
                            if (BigInteger.Parse(mUd.userGold) >= myPrice)
                            {
                                newIconFlag = true;
                            }
                            else
                            {
                                newIconFlag = false;
                            }
                        }
                        else if (myLevelData.type == 2)
                        {
                            if (mUd.userCash >= myPrice)
                            {
                                newIconFlag = true;
                            }
                            else
                            {
                                newIconFlag = false;
                            }
                        }


                    }
                    else
                    {
                        newIconFlag = false;
                    }
                }
                else if (mUd.explorerList[i].type == 2)
                {
                    // Alien explorers are priced and paid the same way as alien farmers, from the
                    // same crop/mineral record.
                    levelUpPrice = FindAlienLevelUpPirce(mUd.explorerList[i].level + 1);
                    UserCropMineralData ucmd = FindUserCropMineralData(1, 1, 2);
                    if (ucmd != null)
                    {
                        if (ucmd.count >= levelUpPrice)
                        {
                            newIconFlag = true;
                        }
                        else
                        {
                            newIconFlag = false;
                        }
                    }
                    else
                    {
                        newIconFlag = false;
                    }
                }
            }

            //게임중 나온캐릭터는 NEW 아이콘상태변경 불필요
            if (mUd.explorerList[i].type == 1 && IsCharacterOutData((int)Global.CHARACTER_OUT_TYPE.EXPLORER, mUd.explorerList[i].no) == false)
            {
                // Uses the same "no_type" key format as the farmer dictionary.
                string inKey = string.Format("{0}_{1}", mUd.explorerList[i].no, mUd.explorerList[i].type);
                GameObject exploreObj = MonoSingleton<InGame_Event>.Instance.mExplorerDic[inKey];
                Explorer e = exploreObj.GetComponent<Explorer>();
                e.OnOffNewIcon(newIconFlag);
            }
        }
    }

    //원연합성골드 스킬체크후 금액 가져오기 
    public long SumMixGold(int gold)
    {
        // Uses the same additive reduction as SumMineralBySkill, but a negative total is clamped
        // to zero. With gold 500 and rates 0.5, 0.4 and 0.2 the raw total is 500 - 250 - 200 - 100
        // = -50, so the cost becomes 0.
        double firstSum = gold - (gold * FindSkillValue(1, 18));
        double secondSum = firstSum - (gold * FindSkillValue(2, 21));
        double sum = secondSum - (gold * FindScienceLabSkillAbility(5));
        if (sum < 0)
        {
            sum = 0;
        }

        return (long)sum;
    }

    public float[] FindAlienTraceRates()
    {
        // Groups 1 to 3 are checked in order, and the first with fewer than 10 traces sets
        // chkMaxTrace. If all three hold 10 or more it stays 0, and the switch below leaves the
        // rate at 0.
        int chkMaxTrace = 0;
        for (int i = 1; i <= 3; i ++)//외계인 흔적 3덩어리 의미.
        {
            UserAlienTraceData uatd = FindUserAlienTraceData(i);
            if (uatd.traceList.Count < 10)
            {
                chkMaxTrace = i;
                break;
            }
        }

        float chanceRate = 0;
        switch (chkMaxTrace)
        {
            // Later groups get smaller chances: group 1 gives 0.1, group 2 gives 0.05 and group 3
            // gives 0.025.
            case 1: chanceRate = 0.1f; break;
            case 2: chanceRate = 0.05f; break;
            case 3: chanceRate = 0.025f; break;
        }

        // Returns a pair with the chance rate first and 100 minus it second; for group 2 that is
        // {0.05, 99.95}.
        float[] rateList = { chanceRate, 100.0f - chanceRate };
        return rateList;
    }

    /// <summary>
    /// Comparison for List.Sort that orders entries by ascending "mineralNo". If either table is
    /// null the pair counts as equal. The unboxing cast throws if the value is missing or is not a
    /// boxed int.
    /// </summary>
    public int BatchMixCompare(Hashtable t1, Hashtable t2)
    {
        if (t1 != null && t2 != null)
        {
            int storeNo1 = (int)t1["mineralNo"];
            int storeNo2 = (int)t2["mineralNo"];
            if (storeNo1 < storeNo2)
            {
                return -1;
            }
            else if (storeNo1 > storeNo2)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            return 0;
        }

    }

    /// <summary>
    /// Each handler adds one to the static mLoadDataCount before handing its list to DataInfo. The
    /// count goes up once per callback, not once per distinct table, so a repeated load counts
    /// twice.
    /// </summary>
    private static void OnLoadSpaceBaseDataList(List<SpaceBaseData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setSpaceBaseDataList(data);
    }
    private static void OnLoadCropDataList(List<CropData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setCropDataList(data);
    }
    private static void OnLoadMineralDataList(List<MineralData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setMineralDataList(data);
    }
    private static void OnLoadMixMineralDataList(List<MixMineralData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setMixMineralDataList(data);
    }
    private static void OnLoadRareCropDataList(List<RareCropMineralData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setRareCropDataList(data);
    }
    private static void OnLoadRareMineralDataList(List<RareCropMineralData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setRareMineralDataList(data);
    }
    private static void OnLoadFarmerDataList(List<FarmerData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setFarmerDataList(data);
    }
    private static void OnLoadFarmerSkillInfoDataList(List<SkillInfoData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setFarmerSkillInfoDataList(data);
    }
    private static void OnLoadFarmerSkillDataList(List<SkillData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setFarmerSkillDataList(data);
    }
    /// <summary>
    /// Alien, space-machine and regular farmer tables share the FarmerData row type; only the
    /// setter decides which list each fills.
    /// </summary>
    private static void OnLoadFarmerAlienDataList(List<FarmerData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setFarmerAlienDataList(data);
    }
    private static void OnLoadFarmSpaceMachineDataList(List<FarmerData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setFarmSpaceMachineDataList(data);
    }
    private static void OnLoadSpaceShipDataList(List<SpaceShipData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setSpaceShipDataList(data);
    }
    private static void OnLoadO2DefecatorDataList(List<O2DefecatorData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setO2DefecatorDataList(data);
    }
    private static void OnLoadH2OGeneratorDataList(List<H2OGeneratorData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setH2OGeneratorDataList(data);
    }
    private static void OnLoadExplorerDataList(List<ExplorerData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setExplorerDataList(data);
    }
    private static void OnLoadExplorerSkillInfoDataList(List<SkillInfoData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setExplorerSkillInfoDataList(data);
    }
    private static void OnLoadExplorerSkillDataList(List<SkillData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setExplorerSkillDataList(data);
    }
    /// <summary>
    /// Explorer tables share the ExplorerData row type in the same way, kept apart only by their
    /// setters.
    /// </summary>
    private static void OnLoadExplorerAlienDataList(List<ExplorerData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setExplorerAlienDataList(data);
    }
    private static void OnLoadExploreSpaceMachineDataList(List<ExplorerData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setExploreSpaceMachineDataList(data);
    }
    private static void OnLoadMineralRadarDataList(List<MineralRadarData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setMineralRadarDataList(data);
    }
    private static void OnLoadMineralInduceDataList(List<MineralInduceData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setMineralInduceDataList(data);
    }
    private static void OnLoadMineralDepositoryDataList(List<MineralDepositoryData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setMineralDepositoryDataList(data);
    }
    /// <summary>
    /// Farm and explore gear each arrive as an info table and a data table, four separate callbacks
    /// that each count toward mLoadDataCount.
    /// </summary>
    private static void OnLoadFarmGearInfoDataList(List<GearInfoData> data)// gearinfo
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setFarmGearInfoDataList(data);
    }
    private static void OnLoadFarmGearDataList(List<GearData> data)// gear
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setFarmGearDataList(data);
    }
    private static void OnLoadExploreGearInfoDataList(List<GearInfoData> data)// exploregearinfo
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setExploreGearInfoDataList(data);
    }
    private static void OnLoadExploreGearDataList(List<GearData> data)// exploregear
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setExploreGearDataList(data);
    }
    private static void OnLoadDayMissionDataList(List<DayMissionData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setDayMissionDataList(data);
    }
    private static void OnLoadMissionInfoDataList(List<MissionInfoData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setMissionInfoDataList(data);
    }
    private static void OnLoadMissionDataList(List<MissionData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setMissionDataList(data);
    }
    private static void OnLoadQuizDataList(List<QuizData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setQuizDataList(data);
    }
    private static void OnLoadFarmerExplorerSlotDataList(List<FarmerExplorerSlotData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setFarmerExplorerSlotDataList(data);
    }
    private static void OnLoadAlienWorkerDataList(List<AlienWorkerData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setAlienWorkerDataList(data);
    }
    private static void OnLoadSpaceMachineDataList(List<SpaceMachineData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setSpaceMachineDataList(data);
    }
    private static void OnLoadScienceLabDataList(List<ScienceLabData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setScienceLabDataList(data);
    }
    /// <summary>
    /// Alien, regular and machine level-up prices all use LevelUpPriceData and are told apart only
    /// by the DataInfo setter they reach.
    /// </summary>
    private static void OnLoadAlienLevelUpPriceDataList(List<LevelUpPriceData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setAlienLevelUpPriceDataList(data);
    }
    private static void OnLoadEnchantDataList(List<EnchantData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setEnchantDataListList(data);
    }
    private static void OnLoadLevelUpPriceDataList(List<LevelUpPriceData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setLevelUpPriceDataList(data);
    }
    private static void OnLoadMachineLevelUpPriceDataList(List<LevelUpPriceData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setMachineLevelUpPriceDataList(data);
    }
    private static void OnLoadSkillOpenDataList(List<SkillOpenData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setSkillOpenDataList(data);
    }
    /// <summary>
    /// Like every handler above, this one does not reset mLoadDataCount; the counter is static and
    /// shared across all DataManager code.
    /// </summary>
    private static void OnLoadSkillPriceDataList(List<SkillPriceData> data)
    {
        mLoadDataCount++;
        MonoSingleton<DataInfo>.Instance.setSkillPriceDataList(data);
    }
}
