/*
 * Tests how DataManager's setters and SaveData fill BecomeParseServer's three records and upload
 * them into a file store, one JSON file per class name. Player makes a player with the given login
 * through UserDataTests.NewPlayer and points PARSE_STORE at a new temporary folder. Uploaded reads
 * a class's file back as JSON, while the in-memory records are read straight off the Parse
 * singleton. Facebook, Google and Apple logins upload; the other logins leave the folder
 * uncreated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using Xunit;

// The three cloud records of BecomeParseServer, filled by LoadUserData for Facebook, Google
// and Apple logins and uploaded by the setters into the local Parse store (PARSE_STORE).
public class CloudSaveTests
{
	/// <summary>
	/// The folder of the latest Player call; Uploaded reads from it.
	/// </summary>
	static string store;

	static DataManager Player(DataManager.LoginType login)
	{
		DataManager dm = UserDataTests.NewPlayer(1, login);
		// Set after NewPlayer, so anything uploaded while the player is made goes to the previous
		// store, and only the test's own calls reach this new folder.
		store = Path.Combine(Path.GetTempPath(), "parse-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("PARSE_STORE", store);
		return dm;
	}

	static BecomeParseServer Server()
	{
		return Singleton<BecomeParseServer>.Instance;
	}

	// the uploaded record of that class, or null where nothing was uploaded
	static JsonElement? Uploaded(string className)
	{
		// One file per Parse class, named after it.
		string file = Path.Combine(store, className + ".json");
		if (!File.Exists(file)) return null;
		return JsonDocument.Parse(File.ReadAllText(file)).RootElement;
	}

	[Fact]
	public void CloudLoginUploadsSetterChangesInTheSettersFormat()
	{
		DataManager dm = Player(DataManager.LoginType.GOOGLE_GAME);
		dm.SetSpaceBaseLevelUp();
		Assert.Equal(2, Uploaded("UserData").Value.GetProperty("spaceBaseLv").GetInt32());

		dm.SetUserFarmerData(2, 2);
		dm.SetFarmerExplorerSkillData(1, 13, 1, 3);
		dm.SetFarmerExplorerSkillData(1, 13, 1, 1);
		dm.SetUserFarmerLevelUp(13, 1);
		JsonElement farmers = Uploaded("UserListData2").Value.GetProperty("farmerList");
		// Keys carry the two numbers passed to the setter: SetUserFarmerData(2, 2) gives
		// user_farmer_2_2, and the skill and level calls for 1 and 13 give user_farmer_1_13.
		Assert.Equal("2_1_1_2_0/", farmers.GetProperty("user_farmer_2_2").GetString());
		Assert.Equal("1_1_2_1_0/1_3", farmers.GetProperty("user_farmer_1_13").GetString());

		dm.SetUserCropMineralData(1, 2, 1, 10);
		// Read from the in-memory record rather than the file, since crop and mineral changes are
		// uploaded only in batches.
		Assert.Equal(10, ((Dictionary<string, int>)Server().mSaveUserListData2["cropList"])["user_crop_2_1"]);
		dm.SetDayMissionClearData(2, 1);
		dm.SetUserQuizData(1);
		JsonElement lists1 = Uploaded("UserListData1").Value;
		Assert.Equal("10_1", lists1.GetProperty("dayMissionList").GetProperty("2").GetString());
		Assert.Equal("10_0_0", lists1.GetProperty("missionList").GetProperty("1").GetString());
	}

	[Fact]
	public void GuestLoginUploadsNothingAndKeepsTheRecordsNull()
	{
		DataManager dm = Player(DataManager.LoginType.GUEST);
		dm.SetSpaceBaseLevelUp();
		dm.SetUserFarmerData(2, 2);
		dm.SetUserCropMineralData(1, 2, 1, 10);
		dm.SaveData();
		Assert.Equal(new object[] { null, null, null }, new object[] { Server().mSaveUserData, Server().mSaveUserListData1, Server().mSaveUserListData2 });
		Assert.False(Directory.Exists(store));
		// The local user data still takes the level-up, so the change is kept, just not uploaded.
		Assert.Equal(2, UserDataTests.User().spaceBaseLv);
	}

	[Fact]
	public void SaveDataUploadsTheThreeRecordsForCloudLoginsOnly()
	{
		foreach (DataManager.LoginType login in Enum.GetValues<DataManager.LoginType>())
		{
			DataManager dm = Player(login);
			dm.SaveData();
			bool cloud = login == DataManager.LoginType.FACEBOOK || login == DataManager.LoginType.GOOGLE_GAME || login == DataManager.LoginType.APPLE;
			// Counts the files in this iteration's fresh folder: 3 for a cloud login, and 0 for
			// any other, where no folder is made.
			Assert.Equal(cloud ? 3 : 0, Directory.Exists(store) ? Directory.GetFiles(store).Length : 0);
			if (cloud)
			{
				Assert.Equal("ann", Uploaded("UserData").Value.GetProperty("userName").GetString());
				Assert.Equal("1_1_1_1_0/", Uploaded("UserListData2").Value.GetProperty("explorerList").GetProperty("user_explorer_1_13").GetString());
			}
		}
	}

	[Fact]
	public void CropAndMineralUploadIsBatchedByTenCallsPerFarmer()
	{
		DataManager dm = Player(DataManager.LoginType.APPLE);
		dm.SetUserFarmerData(1, 1);
		// Deleting the file left by the farmer setter's upload leaves only what the batched calls
		// below upload.
		File.Delete(Path.Combine(store, "UserListData2.json"));
		// two farmers: every 20th call uploads
		for (int i = 1; i <= 19; i++) dm.SetUserCropMineralData(2, 1, 1, 1);
		// Adding one farmer makes two, so 19 calls stay one short of the 20 that trigger an
		// upload.
		Assert.Null(Uploaded("UserListData2"));
		dm.SetUserCropMineralData(2, 1, 1, 1);
		Assert.Equal(20, Uploaded("UserListData2").Value.GetProperty("mineralList").GetProperty("user_mineral_1_1").GetInt32());
		for (int i = 1; i <= 19; i++) dm.SetUserCropMineralData(1, 1, 1, 1);
		// 19 more calls stay short of the next upload, so the file still has no crop entry.
		Assert.False(Uploaded("UserListData2").Value.GetProperty("cropList").TryGetProperty("user_crop_1_1", out _));
	}

	[Fact]
	public void RestartWithCloudLoginRebuildsTheRecordsAndAFailedSaveIsLogged()
	{
		DataManager dm = Player(DataManager.LoginType.FACEBOOK);
		// The restart below runs with a Facebook login stored in prefs.
		PlayerPrefsManager.setPrefsInt(PlayerPrefsManager.LOGIN_TYPE, (int)DataManager.LoginType.FACEBOOK);
		dm.SetUserSpaceMachineData(1, 1);
		dm.SetUserSpaceMachinePosData(1, 1, new Vector3(2f, 0f, 0f));
		dm.SetUserExplorerMineralCount(4, 1, 2, 1, 3);
		dm.SetScienceLabData(1, 5);
		dm.SetScoutFarmerData(new List<int> { 1, 2 });
		// The records checked below are the ones rebuilt by the restart, from the data the setters
		// above stored.
		UserDataTests.Restart();
		Assert.Equal("1_1_2_0_0", ((Dictionary<string, string>)Server().mSaveUserListData2["farmSpaceMachineList"])["farm_space_macine_1"]);
		Assert.Equal(3, ((Dictionary<string, int>)Server().mSaveUserListData2["explorerCollectList"])["user_explorer_mineral_4_1_2_1"]);
		Assert.Equal(1, ((Dictionary<string, int>)Server().mSaveUserListData1["scienceLabList"])["science_lab_skill_1_5"]);
		Assert.Equal(new List<int> { 1, 2 }, (List<int>)Server().mSaveUserListData1["scoutFarmerList"]);
		// a setter's Add path works on the rebuilt record
		MonoSingleton<DataManager>.Instance.SetUserGearLevelUp(2, 1);
		Assert.Equal(1, ((Dictionary<string, int>)Server().mSaveUserListData1["exploreGearList"])["1"]);

		// a store that cannot be written: the failure is logged
		string logged = null;
		// Keeps only the last logged message.
		Application.LogCallback log = (text, trace, type) => logged = text;
		Application.logMessageReceived += log;
		File.WriteAllText(store + ".file", "");
		// A file sits where the store's parent folder would be, so the store path beneath it
		// cannot be created and the save fails.
		Environment.SetEnvironmentVariable("PARSE_STORE", Path.Combine(store + ".file", "sub"));
		Server().SaveData(Server().mSaveUserData);
		Application.logMessageReceived -= log;
		Assert.Contains("UserData", logged);
	}
}
