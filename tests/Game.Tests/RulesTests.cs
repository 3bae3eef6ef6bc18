/*
 * Exercises DataManager's rules on a new player made by UserDataTests.NewPlayer over the bundled
 * master data. The areas covered are day missions and missions with the mission_news counter,
 * skill recording and summing, science-lab levels, price cuts from learned skills, alien-trace
 * rates and picks, and batch-mix order. Expected numbers follow from the bundled tables; for
 * example, skill 1 of a farmer has ability 0.1 and lab skill 3 gives 0.02 per level. State lives
 * in DataInfo's player record and in the prefs, and several asserts read saved keys directly to
 * check what was written.
 */
using System.Collections;
using System.Collections.Generic;
using ScottGarland;
using Xunit;

// The game's rules, through DataManager as the game calls them: a new player on the bundled master data.
public class RulesTests
{
	private static int News()
	{
		// Reads the saved mission_news int, which goes up by one each time a mission count reaches
		// its goal.
		return PlayerPrefsManager.getPrefsInt("mission_news");
	}

	[Fact]
	public void DayMissionCapsRaisesNewsOnceIgnoresClearedAndRemoves()
	{
		DataManager dm = UserDataTests.NewPlayer();
		// 95 is below the require of 100, so no news is raised yet.
		dm.SetDayMissionCountData(2, 95);
		Assert.Equal(0, News());
		// "95" plus 10 with require 100 is capped to "100", and the news is raised once only.
		dm.SetDayMissionCountData(2, 10);
		// The second +10 finds the count already at 100, so it neither adds anything nor raises
		// news again.
		dm.SetDayMissionCountData(2, 10);
		Assert.Equal("100", UserDataTests.User().dayMissionList.Find(d => d.no == 2).count);
		Assert.Equal(1, News());

		// A cleared mission ignores counts: no progress, no save, no news.
		dm.SetDayMissionCountData(3, 10);
		dm.SetDayMissionClearData(3, 1);
		dm.SetDayMissionCountData(3, 60);
		UserDayMissionData d3 = UserDataTests.User().dayMissionList.Find(d => d.no == 3);
		// Count 10 stays both in memory and in the day_mission_3 key, and news is still the 1
		// raised for mission 2.
		Assert.Equal(new object[] { "10", 1, "10", 1 }, new object[] { d3.count, d3.clear, PlayerPrefsManager.getPrefsString("day_mission_3"), News() });
		Assert.Equal(1, PlayerPrefsManager.getPrefsInt("day_mission_clear_3"));

		// Removal clears the list and deletes the count and clear keys.
		dm.SetRemoveDayMissionData();
		Assert.Empty(UserDataTests.User().dayMissionList);
		Assert.False(PlayerPrefsManager.CheckPrefsKey("day_mission_3"));
		Assert.False(PlayerPrefsManager.CheckPrefsKey("day_mission_clear_3"));
	}

	[Fact]
	public void MissionCountsPastLongStepsClearsAndRemovesWithNews()
	{
		DataManager dm = UserDataTests.NewPlayer();
		dm.SetMissionCountData(1, 99);
		Assert.Equal(0, News());
		// Adding long.MaxValue - 99 to 99 reaches long.MaxValue and raises news.
		dm.SetMissionCountData(1, long.MaxValue - 99);
		Assert.Equal(1, News());
		// One more step goes past long's range. The count is kept as a decimal string and becomes
		// 2^63 instead of wrapping, and news is not raised again.
		dm.SetMissionCountData(1, 1);
		Assert.Equal("9223372036854775808", UserDataTests.User().missionList[0].count);
		Assert.Equal(1, News());

		// Clearing mission 1 and then reaching mission 2's goal raises news to 2.
		dm.SetMissionClearData(1, 1, 0);
		dm.SetMissionCountData(2, 50);
		Assert.Equal(2, News());
		// Mission 2 records step 2 and clear 1 in memory, and the step is saved under
		// mission_step_2.
		dm.SetMissionClearData(2, 2, 1);
		UserMissionData m2 = UserDataTests.User().missionList.Find(m => m.no == 2);
		Assert.Equal(new[] { 2, 1 }, new[] { m2.stepNo, m2.clear });
		Assert.Equal(2, PlayerPrefsManager.getPrefsInt("mission_step_2"));

		// Removal drops the list and deletes the news, count and clear keys.
		dm.SetRemoveMissionData();
		Assert.Empty(UserDataTests.User().missionList);
		Assert.False(PlayerPrefsManager.CheckPrefsKey("mission_news"));
		Assert.False(PlayerPrefsManager.CheckPrefsKey("mission_1"));
		Assert.False(PlayerPrefsManager.CheckPrefsKey("mission_clear_2"));
	}

	[Fact]
	public void SkillsUpdateRecordAndSumsAndLabSkillRises()
	{
		DataManager dm = UserDataTests.NewPlayer();
		// Each call appends the skill to farmer 13's list, duplicates included, which gives 1, 1,
		// 3. The call with type 2 goes to explorer 13 instead.
		dm.SetFarmerExplorerSkillData(1, 13, 1, 1);
		dm.SetFarmerExplorerSkillData(1, 13, 1, 1);
		dm.SetFarmerExplorerSkillData(1, 13, 1, 3);
		dm.SetFarmerExplorerSkillData(2, 13, 1, 1);
		Assert.Equal(new List<int> { 1, 1, 3 }, UserDataTests.User().farmerList.Find(f => f.no == 13).skillList);
		Assert.Equal(new List<int> { 1 }, UserDataTests.User().explorerList.Find(e => e.no == 13).skillList);
		// Two skills of ability 0.1 give 0.2; skill 3 is of a single-character type (2), not summed.
		Assert.Equal(0.2f, dm.FindSkillValue(1, 21));
		Assert.Equal(0f, dm.FindSkillValue(1, 2));
		Assert.Equal(0.05f, dm.FindSkillValue(2, 24));
		Assert.True(PlayerPrefsManager.getPrefsBoolean("user_explorer_skill_13_1"));

		// Lab skill 3 is 0 until learned. Each level then adds 0.02, and the level is saved under
		// science_lab_skill_1_3.
		Assert.Equal(0f, dm.FindScienceLabSkillAbility(3));
		dm.SetScienceLabData(1, 3);
		Assert.Equal(1, UserDataTests.User().scienceLabList[0].skillLv);
		Assert.Equal(0.02f, dm.FindScienceLabSkillAbility(3));
		dm.SetScienceLabData(1, 3);
		Assert.Equal(2, PlayerPrefsManager.getPrefsInt("science_lab_skill_1_3"));
		Assert.Equal(0.04f, dm.FindScienceLabSkillAbility(3));
	}

	[Fact]
	public void PricesFallWithLearnedSkills()
	{
		DataManager dm = UserDataTests.NewPlayer();
		// With no skills learned, the price is unchanged.
		Assert.Equal(1000L, dm.SumMineralBySkill(1000));
		// 1000 with 0.1, 0.05 and 0.02 gives 830.
		dm.SetFarmerExplorerSkillData(1, 13, 1, 1);
		dm.SetFarmerExplorerSkillData(2, 13, 1, 1);
		dm.SetScienceLabData(1, 3);
		Assert.Equal(830L, dm.SumMineralBySkill(1000));

		dm.SetUserFarmerData(1, 1);
		dm.SetFarmerExplorerSkillData(1, 1, 1, 1);
		dm.SetFarmerExplorerSkillData(2, 4, 1, 1);
		dm.SetScienceLabData(2, 11);
		// The farmer, explorer and lab 11 skills together take 13% off, so 1000 becomes 870.
		Assert.Equal(870L, dm.SumStudyMineralBySkill(1000));

		// 200 with rate 0.1 gives 220 or 180.
		dm.SetScienceLabData(1, 5);
		dm.SetScienceLabData(1, 5);
		Assert.Equal(new[] { 220L, 180L }, new[] { dm.CheckScienceSkillSum(200, 5, true), dm.CheckScienceSkillSum(200, 5, false) });
		// Only the asked lab skill's rate applies. Skill 4 is not learned here, so 200 comes back
		// unchanged.
		Assert.Equal(200L, dm.CheckScienceSkillSum(200, 4, true));

		Assert.Equal(23, dm.SumShortageMaterialPrice(100, 3, 10));
		// Only a non-positive result is asserted for the second call; its exact value is left
		// open.
		Assert.True(dm.SumShortageMaterialPrice(100, 12, 10) <= 0);

		// Mix gold: 1000 - 100 - 0 - 100 (lab 5 at level 2); rates above 1 never go below 0.
		dm.SetFarmerExplorerSkillData(1, 13, 1, 2);
		Assert.Equal(800L, dm.SumMixGold(1000));
		// Nine more copies of skill 2 push the summed rate above 1, and SumMixGold gives 0 instead
		// of a negative amount.
		for (int i = 0; i < 9; i++)
			dm.SetFarmerExplorerSkillData(1, 13, 1, 2);
		Assert.Equal(0L, dm.SumMixGold(1000));

		dm.SetFarmerExplorerSkillData(1, 13, 1, 4);
		dm.SetFarmerExplorerSkillData(2, 13, 1, 4);
		dm.SetScienceLabData(1, 4);
		// Big integers keep 1e20 less 17% exact at 83e18, with no long overflow.
		Assert.Equal(BigInteger.Parse("83000000000000000000"), dm.SumGoldBySkill(BigInteger.Parse("100000000000000000000")));
	}

	[Fact]
	public void AlienTracesRatesPickAndBatchOrder()
	{
		DataManager dm = UserDataTests.NewPlayer();
		// A new player's trace chance is 0.1, with 99.9 as the remainder; each pair sums to 100.
		Assert.Equal(new[] { 0.1f, 99.9f }, dm.FindAlienTraceRates());
		for (int t = 1; t <= 9; t++)
			PlayerPrefsManager.setPrefsBoolean("alien_trace_1_" + t, true);
		// LoadUserData rereads the trace prefs, so group 1 has nine traces and trace 10 of group 1
		// is the next pick.
		dm.LoadUserData();
		Hashtable pick = dm.CheckAlienTrace();
		Assert.Equal(new object[] { 1, 10 }, new[] { pick["groupNo"], pick["tarceNo"] });
		Assert.Equal(9, dm.FindUserAlienTraceData(1).traceList.Count);

		PlayerPrefsManager.setPrefsBoolean("alien_trace_1_10", true);
		dm.LoadUserData();
		// A complete group 1 halves the chance to 0.05 and moves the picks to group 2.
		Assert.Equal(new[] { 0.05f, 99.95f }, dm.FindAlienTraceRates());
		Assert.Equal(2, dm.CheckAlienTrace()["groupNo"]);

		for (int g = 2; g <= 3; g++)
			for (int t = 1; t <= 10; t++)
				PlayerPrefsManager.setPrefsBoolean("alien_trace_" + g + "_" + t, true);
		dm.LoadUserData();
		Assert.Equal(new[] { 0f, 100f }, dm.FindAlienTraceRates());
		// With groups 1 to 3 complete, the chance is 0 and there is nothing left to pick.
		Assert.Null(dm.CheckAlienTrace());

		List<Hashtable> mix = new List<Hashtable>();
		foreach (int no in new[] { 3, 1, 2 })
			mix.Add(new Hashtable { { "mineralNo", no } });
		// BatchMixCompare sorts by mineralNo ascending, and a null side compares as equal.
		mix.Sort(dm.BatchMixCompare);
		Assert.Equal(new object[] { 1, 2, 3 }, mix.ConvertAll(h => h["mineralNo"]));
		Assert.Equal(0, dm.BatchMixCompare(null, mix[0]));
	}
}
