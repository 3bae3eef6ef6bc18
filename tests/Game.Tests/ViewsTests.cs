using UnityEngine;
using Xunit;

// The in-game views, driven by DataManager while the in-game scene runs (a new player on the bundled
// master data: farmer 13, explorers 4 and 13).
public class ViewsTests
{
	private static DataManager InGame()
	{
		DataManager dm = UserDataTests.NewPlayer();
		// Its master data is loaded; its Start (billing, over the network) stays out of the frame.
		MonoSingleton<StartMain>.Instance.enabled = false;
		Assert.NotNull(MonoSingleton<InGame_Event>.Instance);
		PlayerHost.Frame();
		return dm;
	}

	[Fact]
	public void HiringPutsCharactersOnTheFloorsAndShowsOneBackFromTheOutList()
	{
		DataManager dm = InGame();
		InGame_Event game = MonoSingleton<InGame_Event>.Instance;
		Assert.True(InGame_Event.isInGameEvent);
		GameObject farmer13 = game.mFarmerDic["13_1"];
		Assert.NotNull(game.mExplorerDic["4_1"].GetComponent<Explorer>());

		dm.SetUserFarmerData(1, 1);
		dm.SetUserExplorerData(1, 1);
		Assert.True(game.mFarmerDic["1_1"].activeSelf);
		Assert.NotNull(game.mFarmerDic["1_1"].GetComponent<Farmer>());
		Assert.Equal(3, game.mExplorerDic.Count);
		Assert.NotNull(game.mExplorerDic["1_1"].GetComponent<Explorer>());

		// Farmer 13 goes out: its object is hidden; hired again, the same object comes back.
		UserDataTests.User().farmerCharacterOutList.Add(13);
		game.CreateFarmFloor(false, false);
		Assert.False(farmer13.activeSelf);
		dm.SetUserFarmerData(13, 1);
		Assert.Same(farmer13, game.mFarmerDic["13_1"]);
		Assert.True(farmer13.activeSelf);
		Assert.Equal(2, game.mFarmerDic.Count);
	}

	[Fact]
	public void CheckMenuBarNewBtnMarksTheNextSpaceBaseLevelAndMissionNews()
	{
		DataManager dm = InGame();
		MenuBar bar = MonoSingleton<MenuBar>.Instance;
		GameObject tag = MonoSingleton<InGame_Event>.Instance.mExploreNameTagRight[0];

		// Level 2 needs 5 of mineral 1 and 100 gold; adding the minerals runs the check.
		UserDataTests.User().userGold = "100";
		dm.SetUserCropMineralData(2, 1, 1, 5);
		Assert.True(bar.mSpaceBaseNewsIcon.activeSelf);
		Assert.True(tag.activeSelf);

		UserDataTests.User().userGold = "99";
		dm.CheckMenuBarNewBtn();
		Assert.False(bar.mSpaceBaseNewsIcon.activeSelf);
		Assert.False(tag.activeSelf);

		// At the last level only the menu icon clears.
		UserDataTests.User().userGold = "100";
		dm.CheckMenuBarNewBtn();
		UserDataTests.User().spaceBaseLv = 3;
		Assert.False(bar.mMissionNewsIcon.activeSelf);
		PlayerPrefsManager.setPrefsInt("mission_news", 1);
		dm.CheckMenuBarNewBtn();
		Assert.False(bar.mSpaceBaseNewsIcon.activeSelf);
		Assert.True(tag.activeSelf);
		Assert.True(bar.mMissionNewsIcon.activeSelf);
	}

	[Fact]
	public void CheckLevelUpNewIconShowsForAFarmerOrExplorerThatCanPayNotAtMaxLevel()
	{
		DataManager dm = InGame();
		Farmer farmer = MonoSingleton<InGame_Event>.Instance.mFarmerDic["13_1"].GetComponent<Farmer>();
		Explorer explorer = MonoSingleton<InGame_Event>.Instance.mExplorerDic["4_1"].GetComponent<Explorer>();

		// Level 2 costs 100 gold.
		UserDataTests.User().userGold = "100";
		dm.CheckLevelUpNewIcon();
		Assert.True(farmer.mNewIcon.activeSelf);
		Assert.True(explorer.mNewIcon.activeSelf);

		UserDataTests.User().farmerList.Find(f => f.no == 13).level = 5;
		dm.CheckLevelUpNewIcon();
		Assert.False(farmer.mNewIcon.activeSelf);
	}

	[Fact]
	public void AddingMineralsRefreshesTheBaseViewAndTheOpenStoreRow()
	{
		DataManager dm = InGame();
		MenuBar bar = MonoSingleton<MenuBar>.Instance;
		SpaceBase_Event store = MonoSingleton<SpaceBase_Event>.Instance;

		dm.SetUserCropMineralData(2, 2, 1, 7);
		Assert.Equal("0 + 7 / 100", bar.mSpaceBaseDataLabel.name);
		Assert.False(store.mListItemDic.ContainsKey("2_2_1"));

		bar.mOpenStore = "spacebase";
		dm.SetUserCropMineralData(1, 1, 1, 4);
		dm.SetUserCropMineralData(2, 2, 1, 3);
		Assert.Equal("4 + 10 / 100", bar.mSpaceBaseDataLabel.name);
		Assert.Equal("10", store.mListItemDic["2_2_1"].name);
	}

	[Fact]
	public void LoadCapKeepsTheBaseFromHoldingMoreThanItsLoadage()
	{
		DataManager dm = InGame();
		dm.SetUserCropMineralData(1, 1, 1, 60);
		dm.SetUserCropMineralData(2, 1, 1, 30);
		// 90 held and 20 more is past the loadage of 100: only 10 go in.
		dm.SetUserCropMineralData(1, 1, 1, 20);
		Assert.Equal(70, dm.FindUserCropMineralData(1, 1, 1).count);
		Assert.False(DataManager.mLoadageFlag);
	}
}
