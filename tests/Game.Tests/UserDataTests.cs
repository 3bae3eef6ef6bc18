/*
 * Drives DataManager's setters on a player record and checks three things: the record in DataInfo,
 * the prefs keys written, and that a simulated restart rebuilds the same record. NewPlayer starts
 * the game through GameFixture.Start, clears the in-game event flag, sets the login type and
 * creates default data for the chosen character. Restart drops every singleton and makes
 * PlayerPrefs reread its file by pointing it elsewhere and back. It then loads the master data and
 * the saved player as StartMain does. Json serializes the whole record so a restart can be
 * compared in one assert. RulesTests builds on NewPlayer and User too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

// The player's record through DataManager as the game calls it, on the bundled master
// data (release build), outside the in-game scene (InGame_Event.isInGameEvent false).
public class UserDataTests
{
	/// <summary>
	/// Character 1 gets the starting workers, while character 0 gets none.
	/// </summary>
	internal static DataManager NewPlayer(int character = 1, DataManager.LoginType login = DataManager.LoginType.NONE)
	{
		DataManager dm = GameFixture.Start();
		// The flag is static, so each new player resets it to false.
		InGame_Event.isInGameEvent = false;
		dm.mLoginType = login;
		dm.DefaultUserData(character, "ann");
		return dm;
	}

	internal static UserData User()
	{
		return MonoSingleton<DataInfo>.Instance.getUserData();
	}

	// A restart simulated in this process: the scene (every singleton) goes, PlayerPrefs re-reads the
	// same file, then the master data and the saved player load as StartMain's Start loads them.
	internal static DataManager Restart()
	{
		string prefs = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
		PlayerHost.ClearScene();
		// Reading a key while the path points elsewhere makes PlayerPrefs load another file.
		// Switching back then forces a fresh read of the saved one.
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs + ".elsewhere");
		PlayerPrefs.HasKey("user_name");
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
		MonoSingleton<StartMain>.Instance.InitMasterData();
		MonoSingleton<StartMain>.Instance.LoadSavedPlayer();
		return MonoSingleton<DataManager>.Instance;
	}

	static string Json(object o)
	{
		// Fields are included so that a record made of public fields is compared in full.
		return JsonSerializer.Serialize(o, new JsonSerializerOptions { IncludeFields = true });
	}

	static int Int(string key) { return PlayerPrefsManager.getPrefsInt(key); }

	[Fact]
	public void NewPlayerGetsStartingWorkersAndValuesReloaded()
	{
		NewPlayer(1);
		UserData ud = User();
		// Character 1 starts with farmer 13 and explorers 4 and 13, each of type 1 and level 1.
		// The strings read no_type_level_position, plus the enchant for farmers.
		Assert.Equal(new[] { "13_1_1_1_0" }, ud.farmerList.Select(f => $"{f.no}_{f.type}_{f.level}_{f.position}_{f.enchant}"));
		Assert.Equal(new[] { "4_1_1_2", "13_1_1_1" }, ud.explorerList.Select(f => $"{f.no}_{f.type}_{f.level}_{f.position}"));
		Assert.Equal(new object[] { "ann", 1, "0", 0L, 3, 3 }, new object[] { ud.userName, ud.userCharacter, ud.userGold, ud.userCash, ud.farmerCount, ud.explorerCount });
		Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1 }, new[] { ud.spaceBaseLv, ud.spaceShipLv, ud.h2OGeneratorLv, ud.o2DefecatorLv, ud.mineralRadarLv, ud.mineralInduceLv, ud.mineralDepositoryLv });

		// Character 0 gets no workers but still has every facility at level 1.
		NewPlayer(0);
		Assert.Empty(User().farmerList);
		Assert.Empty(User().explorerList);
		Assert.Equal(1, User().spaceBaseLv);
	}

	[Fact]
	public void RestartReloadsEverythingTheSettersWrote()
	{
		DataManager dm = NewPlayer();
		// The setters below touch each kind of saved field, so the JSON compare after the restart
		// covers them all.
		dm.SetUserFarmerData(2, 2);
		dm.SetUserFarmerLevelUp(13, 1);
		dm.SetUserFarmerEnchant(13, 1);
		dm.SetFarmerExplorerSkillData(1, 13, 1, 1);
		dm.SetFarmerExplorerSkillData(2, 4, 1, 2);
		dm.SetUserExplorerMineralCount(4, 1, 2, 1, 7);
		dm.SetUserExplorerMineralCount(4, 1, 3, 2, 1);
		dm.SetUserCropMineralData(1, 1, 1, 20);
		dm.SetUserCropMineralData(2, 2, 2, 5);
		dm.SetUserGearLevelUp(1, 1);
		dm.SetUserGearLevelUp(2, 2);
		dm.SetSpaceBaseLevelUp();
		dm.SetUserMineralMachineData(3);
		dm.SetSpaceAdventureTime("t1");
		dm.SetScoutFarmerRenewTime("t2");
		dm.SetScoutExplorerRenewTime("t3");
		dm.SetDailyMissionTime("t4");
		dm.SetGameSpeedBuffData(1, 300);
		dm.SetBuffBtnOpenTime(5, 9);
		dm.SetBuffData(3, 40);
		dm.SetBuffData(4, 50);
		dm.SetScoutFarmerData(new List<int> { 2, 5, 9 });
		dm.SetScoutExplorerData(new List<int> { 1 });
		dm.SetMissionClearData(1, 1, 0);
		dm.SetDayMissionClearData(3, 1);
		dm.SetUserQuizData(2);
		dm.SetScienceLabData(1, 3);
		dm.SetScienceLabData(1, 3);
		dm.SetTicketData(4);
		dm.SetUserSpaceMachineData(1, 1);
		dm.SetUserSpaceMachineData(2, 2);
		dm.SetUserSpaceMachineLevelUp(2, 2);
		dm.SetUserSpaceMachinePosData(1, 1, new Vector3(1.5f, -2f, 0f));
		dm.SetUserSpaceMachinePosData(2, 2, new Vector3(3f, 4.25f, 5f));
		dm.SetUserSpaceMachineMineralCount(2, 1, 1, 6);
		// The JSON and a derived skill value are taken before the restart so the reload can be
		// checked against both.
		string before = Json(User());
		float skill = dm.FindSkillValue(1, 21);

		dm = Restart();
		Assert.Equal(before, Json(User()));
		Assert.Equal(skill, dm.FindSkillValue(1, 21));
		// and DataManager works on the reloaded record
		dm.SetSpaceShipLevelUp();
		Assert.Equal(2, User().spaceShipLv);
	}

	[Fact]
	public void FarmersAndExplorersHireReturnRemoveLevelEnchantPlace()
	{
		DataManager dm = NewPlayer();
		dm.SetUserFarmerData(1, 1);
		dm.SetUserFarmerData(2, 2);
		UserFarmerData rare = dm.FindUserFarmerData(2, 2);
		// Farmer no 2 of type 2 goes to slot 3 with rating 1. The slot is saved under
		// user_farmer_2_2, and one rare-farmer stat is counted.
		Assert.Equal(new[] { 3, 1, 3 }, new[] { rare.position, rare.rating, Int("user_farmer_2_2") });
		Assert.Equal(1, MonoSingleton<StartMain>.Instance.mStats[$"{(int)StatsEventType.FARMER_RARE}_1"]);

		// farmer 1 went out during play; hiring it again brings it back to the slot after those in play
		User().farmerCharacterOutList.Add(1);
		PlayerPrefsManager.setPrefsInt("farmer_character_out_1", 1);
		dm.SetUserFarmerData(1, 1);
		Assert.Empty(User().farmerCharacterOutList);
		Assert.False(PlayerPrefsManager.CheckPrefsKey("farmer_character_out_1"));
		Assert.Equal(3, dm.FindUserFarmerData(1, 1).position);
		Assert.Equal(3, User().farmerList.Count);

		dm.SetUserFarmerLevelUp(1, 1);
		dm.SetUserFarmerEnchant(1, 1);
		dm.SetUserFarmerPosionData(1, 1, 5);
		// Level and enchant start at 1 and 0, so one of each gives 2 and 1, and position 5
		// overwrites the slot.
		Assert.Equal(new[] { 2, 1, 5 }, new[] { Int("user_farmer_level_1_1"), Int("user_farmer_enchant_1_1"), Int("user_farmer_1_1") });
		// Removal drops the farmer and deletes its level key.
		dm.SetRemoveUserFarmerData(1, 1);
		Assert.Null(dm.FindUserFarmerData(1, 1));
		Assert.False(PlayerPrefsManager.CheckPrefsKey("user_farmer_level_1_1"));
		// A new hire while farmer 13 is out saves the slot it was given, the one after those in play.
		User().farmerCharacterOutList.Add(13);
		dm.SetUserFarmerData(3, 1);
		Assert.Equal(new[] { 2, 2 }, new[] { dm.FindUserFarmerData(3, 1).position, Int("user_farmer_1_3") });
		dm.SetRemoveUserFarmerData(3, 1);

		User().explorerCharacterOutList.Add(13);
		// Explorers follow the same slot rule while explorer 13 is out.
		dm.SetUserExplorerData(3, 1);
		Assert.Equal(new[] { 2, 2 }, new[] { dm.FindUserExplorerData(3, 1).position, Int("user_explorer_1_3") });
		dm.SetUserExplorerLevelUp(3, 1);
		dm.SetUserExplorerEnchant(3, 1);
		dm.SetUserExplorerPosData(3, 1, 1);
		Assert.Equal(new[] { 2, 1, 1 }, new[] { Int("user_explorer_level_1_3"), Int("user_explorer_enchant_1_3"), Int("user_explorer_1_3") });
		dm.SetUserExplorerMineralCount(3, 1, 2, 1, 4);
		// Counts add under one key per explorer and mineral, so 4 + 3 = 7.
		dm.SetUserExplorerMineralCount(3, 1, 2, 1, 3);
		UserExplorerData ex = dm.FindUserExplorerData(3, 1);
		Assert.Equal(7, Int("user_explorer_mineral_3_1_2_1"));
		// A copy is passed because the call empties collectList itself and deletes each saved key.
		dm.SetSetUserExplorerMineralRemove(3, 1, ex.collectList.ToList());
		Assert.Empty(ex.collectList);
		Assert.False(PlayerPrefsManager.CheckPrefsKey("user_explorer_mineral_3_1_2_1"));

		// Billing grants write prefs only: the next slot among the saved keys, level 1, enchant 0
		dm.BillingSetUserFarmerData(3, 1);
		dm.BillingSetUserExplorerData(1, 2);
		Assert.Equal(new[] { 3, 1, 0, 4 }, new[] { Int("user_farmer_1_3"), Int("user_farmer_level_1_3"), Int("user_farmer_enchant_1_3"), Int("user_explorer_2_1") });
		// The granted farmer is not in memory until a restart loads it from slot 3.
		Assert.Null(dm.FindUserFarmerData(3, 1));
		Assert.Equal(3, Restart().FindUserFarmerData(3, 1).position);
	}

	[Fact]
	public void FacilitiesLevelUp()
	{
		DataManager dm = NewPlayer();
		// The machine setters take an index. For the farm, 1 is the O2 defecator and 2 the H2O
		// generator; for minerals, 1 is the radar, 2 the induce and 3 the depository. Each call
		// adds one level, which the facility's own key records.
		dm.SetSpaceBaseLevelUp();
		dm.SetSpaceShipLevelUp();
		dm.SetUserFarmMachineData(1);
		dm.SetUserFarmMachineData(2);
		dm.SetUserFarmMachineData(2);
		dm.SetUserMineralMachineData(1);
		dm.SetUserMineralMachineData(2);
		dm.SetUserMineralMachineData(3);
		dm.SetUserMineralMachineData(3);
		UserData ud = User();
		Assert.Equal(new[] { 2, 2, 2, 3, 2, 2, 3 }, new[] { ud.spaceBaseLv, ud.spaceShipLv, ud.o2DefecatorLv, ud.h2OGeneratorLv, ud.mineralRadarLv, ud.mineralInduceLv, ud.mineralDepositoryLv });
		Assert.Equal(new[] { 2, 2, 2, 3, 2, 2, 3 }, new[] { "space_base_level", "space_ship_level", "O2_defecator_level", "h2o_generator_level", "mineral_radar_level", "mineral_induce_level", "mineral_depository_level" }.Select(Int));
	}

	[Fact]
	public void CropsAndMineralsAddSpendNeverBelowZeroAndBillingGrant()
	{
		DataManager dm = NewPlayer();
		dm.SetUserCropMineralData(1, 2, 1, 10);
		// Spending is clamped at zero: 10 - 4 = 6, while 3 - 8 stops at 0 in memory and in the
		// key.
		dm.SetUserCropMineralData(1, 2, 1, -4);
		dm.SetUserCropMineralData(2, 1, 2, 3);
		dm.SetUserCropMineralData(2, 1, 2, -8);
		Assert.Equal(new[] { 6, 0 }, new[] { dm.FindUserCropMineralData(1, 2, 1).count, dm.FindUserCropMineralData(2, 1, 2).count });
		Assert.Equal(new[] { 6, 0 }, new[] { Int("user_crop_2_1"), Int("user_mineral_1_2") });
		// a first spend starts the item at 0 too
		dm.SetUserCropMineralData(1, 3, 1, -5);
		Assert.Equal(0, dm.FindUserCropMineralData(1, 3, 1).count);
		// gains count towards the day missions (crops 2, minerals 3) and the missions
		Assert.Equal(new[] { "10", "3" }, new[] { dm.FindUserDayMissionData(2).count, dm.FindUserDayMissionData(3).count });

		// Grants add to the saved counts only, so the crop key goes from 6 to 11 while memory
		// stays at 6 until a restart.
		dm.BillingSetUserCropMineralData(1, 2, 1, 5);
		dm.BillingSetUserCropMineralData(2, 3, 1, 2);
		Assert.Equal(new[] { 11, 2 }, new[] { Int("user_crop_2_1"), Int("user_mineral_3_1") });
		Assert.Equal(6, dm.FindUserCropMineralData(1, 2, 1).count);
		Assert.Equal(11, Restart().FindUserCropMineralData(1, 2, 1).count);
	}

	[Fact]
	public void GearTimersBuffsScoutsQuizTicketsDailyMissionTime()
	{
		DataManager dm = NewPlayer();
		// The first level-up creates the gear at level 1, and a second call takes it to 2.
		dm.SetUserGearLevelUp(1, 2);
		Assert.Equal(1, dm.FindUserGearData(1, 2).level);
		dm.SetUserGearLevelUp(1, 2);
		dm.SetUserGearLevelUp(2, 1);
		Assert.Equal(new[] { 2, 1 }, new[] { Int("user_farm_gear_2"), Int("user_explore_gear_1") });

		// game speed: SetGameSpeedBuffData adds, SetGameSpeedBuffTime overwrites
		dm.SetGameSpeedBuffData(1, 300);
		dm.SetGameSpeedBuffData(2, 600);
		Assert.Equal(new[] { 900, 300, 600 }, new[] { User().buffGameSpeed, Int("buff_open_time_1"), Int("buff_open_time_2") });
		dm.SetGameSpeedBuffTime(120);
		dm.SetBuffData(3, 40);
		dm.SetBuffBtnOpenTime(5, 7);
		Assert.Equal(new[] { 120, 40, 7 }, new[] { Int("buff_game_speed"), Int("buff_double_crop"), Int("buff_open_time_5") });

		dm.SetScoutFarmerData(new List<int> { 2, 5, 9 });
		dm.SetScoutExplorerData(new List<int>());
		dm.SetSpaceAdventureTime("2024-01-02");
		// Scout lists save as underscore-joined numbers, and an empty list saves the empty string.
		Assert.Equal(new[] { "2_5_9", "", "2024-01-02" }, new[] { "scout_farmer", "scout_explorer", "space_adventure_time" }.Select(PlayerPrefsManager.getPrefsString));

		dm.SetUserQuizData(1);
		dm.SetTicketData(5);
		// Tickets add, so 5 - 2 = 3. The quiz, tickets, day-mission time and scouts all come back
		// after the restart.
		dm.SetTicketData(-2);
		dm.SetDailyMissionTime("d1");
		Restart();
		UserData ud = User();
		Assert.Equal(new object[] { 1, 3, "d1", 9 }, new object[] { ud.quizClearList.Single(), ud.ticketCount, ud.dailyMissionTime, ud.scoutFarmerList[2] });
	}

	[Fact]
	public void SpaceMachinesBuildOnOccupiedFloorsLevelFloorPlaceAndMinerals()
	{
		// no farmers: the floor range is (1, 1), so floor 1
		DataManager dm = NewPlayer(0);
		dm.SetUserSpaceMachineData(1, 1);
		Assert.Equal(1, dm.FindUserFarmSpaceMachineData(1).floor);

		// six farmers in play take two floors, and a machine lands on either
		dm = NewPlayer(0);
		// Four farmers of type 1 and two of type 2 put six in play.
		foreach (int no in new[] { 1, 2, 3, 13 }) dm.SetUserFarmerData(no, 1);
		dm.SetUserFarmerData(1, 2);
		dm.SetUserFarmerData(2, 2);
		HashSet<int> floors = new HashSet<int>();
		// The floor varies between builds, so thirty builds are made and both occupied floors are
		// expected to appear.
		for (int i = 0; i < 30; i++) { dm.SetUserSpaceMachineData(1, 2); floors.Add(User().farmSpaceMachineList.Last().floor); }
		Assert.Equal(new[] { 1, 2 }, floors.OrderBy(f => f));
		// with one of them out, five are in play: one floor
		User().farmerCharacterOutList.Add(3);
		for (int i = 0; i < 10; i++) { dm.SetUserSpaceMachineData(1, 1); Assert.Equal(1, User().farmSpaceMachineList.Last().floor); }

		dm = NewPlayer();
		dm.SetUserSpaceMachineData(2, 1);
		dm.SetUserSpaceMachineLevelUp(2, 1);
		// Explore machine 1 is moved to floor 3, saved under explore_space_macine_1.
		dm.SetUserExploreSpaceMachineFloorData(1, 3);
		dm.SetUserSpaceMachinePosData(2, 1, new Vector3(1f, 2.5f, -3f));
		dm.SetUserSpaceMachineMineralCount(1, 2, 1, 5);
		dm.SetUserSpaceMachineMineralCount(1, 2, 1, 2);
		// The position is saved as x_y_z float text, for example 1_2.5_-3, and mineral counts add,
		// 5 + 2 = 7.
		Assert.Equal(new object[] { 2, 3, "1_2.5_-3", 7 }, new object[] { Int("explore_space_macine_level_1"), Int("explore_space_macine_1"),
			PlayerPrefsManager.getPrefsString("explore_space_macine_pos_1"), Int("user_explore_machine_mineral_1_2_1") });
		UserExploreSpaceMachineData m = dm.FindUserExploreSpaceMachineData(1);
		dm.SetUserSpaceMachineMineralRemove(1, m.collectList.ToList());
		Assert.Empty(m.collectList);
		Assert.False(PlayerPrefsManager.CheckPrefsKey("user_explore_machine_mineral_1_2_1"));
		// posY is rebuilt from the saved position string on reload.
		Assert.Equal(2.5f, Restart().FindUserExploreSpaceMachineData(1).posY);
	}
}
