/*
 * Holds the game's master tables and the player's record in one shared instance, reached through
 * MonoSingleton<DataInfo>.Instance. Each table is a private list with a setter that stores the
 * caller's list reference as it is and a getter that returns that same list. A loader must call a
 * table's setter before anything reads it, because until then the getter returns null. DataManager
 * searches these lists to build and query the player's data. The player's record is the only field
 * created on demand, so its getter never returns null.
 */
using System.Collections.Generic;

/// <summary>
/// Holds the loaded master tables (one list a table, null until it is set) and the player's record.
/// </summary>
public class DataInfo : MonoSingleton<DataInfo>
{
	/// <summary>
	/// Facility tables (space base, space ship, O2, H2O, mineral radar, induce and depository) are
	/// searched by their level field in DataManager, one row per level; a level past the last row
	/// finds nothing.
	/// </summary>
	private List<SpaceBaseData> mSpaceBaseDataList;
	private List<CropData> mCropDataList;
	private List<MineralData> mMineralDataList;
	private List<MixMineralData> mMixMineralDataList;
	private List<RareCropMineralData> mRareCropDataList;
	private List<RareCropMineralData> mRareMineralDataList;
	/// <summary>
	/// FarmerData rows fill three separate tables: farmers, alien farmers and farm space machines.
	/// Each is searched by no, and LoadUserData walks the machine table to find which machines the
	/// player owns.
	/// </summary>
	private List<FarmerData> mFarmerDataList;
	/// <summary>
	/// FindSkillData matches skill rows by charNo and skillNo. Several rows may share a pair, and
	/// LoadSkillList keeps each skill number only once.
	/// </summary>
	private List<SkillInfoData> mFarmerSkillInfoDataList;
	private List<SkillData> mFarmerSkillDataList;
	private List<FarmerData> mFarmerAlienDataList;
	private List<FarmerData> mFarmSpaceMachineDataList;
	private List<SpaceShipData> mSpaceShipDataList;
	private List<O2DefecatorData> mO2DefecatorDataList;
	private List<H2OGeneratorData> mH2OGeneratorDataList;
	/// <summary>
	/// Explorer rows mirror the farmer set: explorers, explorer aliens and explore space machines
	/// share ExplorerData. The explorer skill table is read by the same loaders and lookups as the
	/// farmer one, with dataType 2.
	/// </summary>
	private List<ExplorerData> mExplorerDataList;
	private List<SkillInfoData> mExplorerSkillInfoDataList;
	private List<SkillData> mExplorerSkillDataList;
	private List<ExplorerData> mExplorerAlienDataList;
	private List<ExplorerData> mExploreSpaceMachineDataList;
	private List<MineralRadarData> mMineralRadarDataList;
	private List<MineralInduceData> mMineralInduceDataList;
	private List<MineralDepositoryData> mMineralDepositoryDataList;
	/// <summary>
	/// Farm and explore gear each have an info table and a data table of the same row types. The
	/// player's gear is keyed only by number and level.
	/// </summary>
	private List<GearInfoData> mFarmGearInfoDataList;
	private List<GearData> mFarmGearDataList;
	private List<GearInfoData> mExploreGearInfoDataList;
	private List<GearData> mExploreGearDataList;
	/// <summary>
	/// The no of each day mission row names the prefs key that LoadUserData reads, so a mission
	/// missing from this table is not loaded even when its key exists.
	/// </summary>
	private List<DayMissionData> mDayMissionDataList;
	private List<MissionInfoData> mMissionInfoDataList;
	/// <summary>
	/// Mission rows come one per step. CheckMission matches both no and stepNo, and LoadUserData
	/// reads each distinct no only once.
	/// </summary>
	private List<MissionData> mMissionDataList;
	private List<QuizData> mQuizDataList;
	private List<FarmerExplorerSlotData> mFarmerExplorerSlotDataList;
	private List<AlienWorkerData> mAlienWorkerDataList;
	private List<SpaceMachineData> mSpaceMachineDataList;
	/// <summary>
	/// Science lab rows carry skillType, skillNo and level, with one row per level of a skill.
	/// LoadUserData therefore skips a type and number pair it has already read, and
	/// FindScienceLabSkillAbility picks the row whose level equals the player's.
	/// </summary>
	private List<ScienceLabData> mScienceLabDataList;
	/// <summary>
	/// Three tables share LevelUpPriceData: alien prices (FindAlienLevelUpPirce gives 0 past the
	/// table), character prices (FindCharacterLevelUpData gives null past the table) and machine
	/// prices.
	/// </summary>
	private List<LevelUpPriceData> mAlienLevelUpPriceDataList;
	private List<EnchantData> mEnchantDataListList;
	private List<LevelUpPriceData> mLevelUpPriceDataList;
	private List<LevelUpPriceData> mMachineLevelUpPriceDataList;
	private List<SkillOpenData> mSkillOpenDataList;
	private List<SkillPriceData> mSkillPriceDataList;
	/// <summary>
	/// LoadUserData sets this to the record it builds, and DataManager keeps the same object in
	/// mUd, so a change made through either reference shows through the other.
	/// </summary>
	private UserData mUserData;

	/// <summary>
	/// Stores the list reference itself, so later changes the caller makes to that list show
	/// through the getter. Passing null puts the table back to its unloaded state.
	/// </summary>
	public void setSpaceBaseDataList(List<SpaceBaseData> data)
	{
		mSpaceBaseDataList = data;
	}

	/// <summary>
	/// Returns the stored list, not a copy. DataManager calls Find on it directly, so the table
	/// must be set before any lookup by level.
	/// </summary>
	public List<SpaceBaseData> getSpaceBaseDataList()
	{
		return mSpaceBaseDataList;
	}

	public void setCropDataList(List<CropData> data)
	{
		mCropDataList = data;
	}

	public List<CropData> getCropDataList()
	{
		return mCropDataList;
	}

	public void setMineralDataList(List<MineralData> data)
	{
		mMineralDataList = data;
	}

	public List<MineralData> getMineralDataList()
	{
		return mMineralDataList;
	}

	public void setMixMineralDataList(List<MixMineralData> data)
	{
		mMixMineralDataList = data;
	}

	public List<MixMineralData> getMixMineralDataList()
	{
		return mMixMineralDataList;
	}

	/// <summary>
	/// Rare crops and rare minerals share the RareCropMineralData row type but are kept in two
	/// separate lists.
	/// </summary>
	public void setRareCropDataList(List<RareCropMineralData> data)
	{
		mRareCropDataList = data;
	}

	public List<RareCropMineralData> getRareCropDataList()
	{
		return mRareCropDataList;
	}

	public void setRareMineralDataList(List<RareCropMineralData> data)
	{
		mRareMineralDataList = data;
	}

	public List<RareCropMineralData> getRareMineralDataList()
	{
		return mRareMineralDataList;
	}

	public void setFarmerDataList(List<FarmerData> data)
	{
		mFarmerDataList = data;
	}

	public List<FarmerData> getFarmerDataList()
	{
		return mFarmerDataList;
	}

	public void setFarmerSkillInfoDataList(List<SkillInfoData> data)
	{
		mFarmerSkillInfoDataList = data;
	}

	public List<SkillInfoData> getFarmerSkillInfoDataList()
	{
		return mFarmerSkillInfoDataList;
	}

	public void setFarmerSkillDataList(List<SkillData> data)
	{
		mFarmerSkillDataList = data;
	}

	public List<SkillData> getFarmerSkillDataList()
	{
		return mFarmerSkillDataList;
	}

	public void setFarmerAlienDataList(List<FarmerData> data)
	{
		mFarmerAlienDataList = data;
	}

	public List<FarmerData> getFarmerAlienDataList()
	{
		return mFarmerAlienDataList;
	}

	/// <summary>
	/// LoadUserData iterates this table and probes a floor key for each machine no, so only
	/// machines listed here can be loaded for the player.
	/// </summary>
	public void setFarmSpaceMachineDataList(List<FarmerData> data)
	{
		mFarmSpaceMachineDataList = data;
	}

	public List<FarmerData> getFarmSpaceMachineDataList()
	{
		return mFarmSpaceMachineDataList;
	}

	public void setSpaceShipDataList(List<SpaceShipData> data)
	{
		mSpaceShipDataList = data;
	}

	public List<SpaceShipData> getSpaceShipDataList()
	{
		return mSpaceShipDataList;
	}

	public void setO2DefecatorDataList(List<O2DefecatorData> data)
	{
		mO2DefecatorDataList = data;
	}

	public List<O2DefecatorData> getO2DefecatorDataList()
	{
		return mO2DefecatorDataList;
	}

	public void setH2OGeneratorDataList(List<H2OGeneratorData> data)
	{
		mH2OGeneratorDataList = data;
	}

	public List<H2OGeneratorData> getH2OGeneratorDataList()
	{
		return mH2OGeneratorDataList;
	}

	public void setExplorerDataList(List<ExplorerData> data)
	{
		mExplorerDataList = data;
	}

	public List<ExplorerData> getExplorerDataList()
	{
		return mExplorerDataList;
	}

	public void setExplorerSkillInfoDataList(List<SkillInfoData> data)
	{
		mExplorerSkillInfoDataList = data;
	}

	public List<SkillInfoData> getExplorerSkillInfoDataList()
	{
		return mExplorerSkillInfoDataList;
	}

	public void setExplorerSkillDataList(List<SkillData> data)
	{
		mExplorerSkillDataList = data;
	}

	public List<SkillData> getExplorerSkillDataList()
	{
		return mExplorerSkillDataList;
	}

	public void setExplorerAlienDataList(List<ExplorerData> data)
	{
		mExplorerAlienDataList = data;
	}

	public List<ExplorerData> getExplorerAlienDataList()
	{
		return mExplorerAlienDataList;
	}

	public void setExploreSpaceMachineDataList(List<ExplorerData> data)
	{
		mExploreSpaceMachineDataList = data;
	}

	public List<ExplorerData> getExploreSpaceMachineDataList()
	{
		return mExploreSpaceMachineDataList;
	}

	public void setMineralRadarDataList(List<MineralRadarData> data)
	{
		mMineralRadarDataList = data;
	}

	public List<MineralRadarData> getMineralRadarDataList()
	{
		return mMineralRadarDataList;
	}

	public void setMineralInduceDataList(List<MineralInduceData> data)
	{
		mMineralInduceDataList = data;
	}

	public List<MineralInduceData> getMineralInduceDataList()
	{
		return mMineralInduceDataList;
	}

	public void setMineralDepositoryDataList(List<MineralDepositoryData> data)
	{
		mMineralDepositoryDataList = data;
	}

	public List<MineralDepositoryData> getMineralDepositoryDataList()
	{
		return mMineralDepositoryDataList;
	}

	public void setFarmGearInfoDataList(List<GearInfoData> data)
	{
		mFarmGearInfoDataList = data;
	}

	public List<GearInfoData> getFarmGearInfoDataList()
	{
		return mFarmGearInfoDataList;
	}

	public void setFarmGearDataList(List<GearData> data)
	{
		mFarmGearDataList = data;
	}

	public List<GearData> getFarmGearDataList()
	{
		return mFarmGearDataList;
	}

	public void setExploreGearInfoDataList(List<GearInfoData> data)
	{
		mExploreGearInfoDataList = data;
	}

	public List<GearInfoData> getExploreGearInfoDataList()
	{
		return mExploreGearInfoDataList;
	}

	public void setExploreGearDataList(List<GearData> data)
	{
		mExploreGearDataList = data;
	}

	public List<GearData> getExploreGearDataList()
	{
		return mExploreGearDataList;
	}

	public void setDayMissionDataList(List<DayMissionData> data)
	{
		mDayMissionDataList = data;
	}

	public List<DayMissionData> getDayMissionDataList()
	{
		return mDayMissionDataList;
	}

	public void setMissionInfoDataList(List<MissionInfoData> data)
	{
		mMissionInfoDataList = data;
	}

	public List<MissionInfoData> getMissionInfoDataList()
	{
		return mMissionInfoDataList;
	}

	public void setMissionDataList(List<MissionData> data)
	{
		mMissionDataList = data;
	}

	public List<MissionData> getMissionDataList()
	{
		return mMissionDataList;
	}

	public void setQuizDataList(List<QuizData> data)
	{
		mQuizDataList = data;
	}

	public List<QuizData> getQuizDataList()
	{
		return mQuizDataList;
	}

	public void setFarmerExplorerSlotDataList(List<FarmerExplorerSlotData> data)
	{
		mFarmerExplorerSlotDataList = data;
	}

	public List<FarmerExplorerSlotData> getFarmerExplorerSlotDataList()
	{
		return mFarmerExplorerSlotDataList;
	}

	public void setAlienWorkerDataList(List<AlienWorkerData> data)
	{
		mAlienWorkerDataList = data;
	}

	public List<AlienWorkerData> getAlienWorkerDataList()
	{
		return mAlienWorkerDataList;
	}

	public void setSpaceMachineDataList(List<SpaceMachineData> data)
	{
		mSpaceMachineDataList = data;
	}

	public List<SpaceMachineData> getSpaceMachineDataList()
	{
		return mSpaceMachineDataList;
	}

	public void setScienceLabDataList(List<ScienceLabData> data)
	{
		mScienceLabDataList = data;
	}

	public List<ScienceLabData> getScienceLabDataList()
	{
		return mScienceLabDataList;
	}

	public void setAlienLevelUpPriceDataList(List<LevelUpPriceData> data)
	{
		mAlienLevelUpPriceDataList = data;
	}

	public List<LevelUpPriceData> getAlienLevelUpPriceDataList()
	{
		return mAlienLevelUpPriceDataList;
	}

	public void setEnchantDataListList(List<EnchantData> data)
	{
		mEnchantDataListList = data;
	}

	public List<EnchantData> getEnchantDataListList()
	{
		return mEnchantDataListList;
	}

	public void setLevelUpPriceDataList(List<LevelUpPriceData> data)
	{
		mLevelUpPriceDataList = data;
	}

	public List<LevelUpPriceData> getLevelUpPriceDataList()
	{
		return mLevelUpPriceDataList;
	}

	public void setMachineLevelUpPriceDataList(List<LevelUpPriceData> data)
	{
		mMachineLevelUpPriceDataList = data;
	}

	public List<LevelUpPriceData> getMachineLevelUpPriceDataList()
	{
		return mMachineLevelUpPriceDataList;
	}

	public void setSkillOpenDataList(List<SkillOpenData> data)
	{
		mSkillOpenDataList = data;
	}

	public List<SkillOpenData> getSkillOpenDataList()
	{
		return mSkillOpenDataList;
	}

	public void setSkillPriceDataList(List<SkillPriceData> data)
	{
		mSkillPriceDataList = data;
	}

	public List<SkillPriceData> getSkillPriceDataList()
	{
		return mSkillPriceDataList;
	}

	/// <summary>
	/// Replaces the record. DataManager's mUd keeps pointing at the old one unless it is
	/// reassigned, which LoadUserData does right after this call.
	/// </summary>
	public void setUserData(UserData data)
	{
		mUserData = data;
	}

	// Never null: before a player is loaded this is a new, empty record.
	public UserData getUserData()
	{
		// Created on first request, so code that searches the record before LoadUserData runs
		// meets an empty record rather than null.
		if (mUserData == null)
		{
			mUserData = new UserData();
		}
		return mUserData;
	}
}
