/*
 * Groups the player's values by area: account and currencies, facility levels, times and buffs,
 * owned characters, held crops and minerals with gear levels, missions and quizzes with lab
 * skills, built space machines and found alien traces. Each list starts empty rather than null, so
 * a new record can be filled by adding to its lists straight away, and an untouched record holds
 * zero counts and empty lists.
 */
using System.Collections.Generic;

/// <summary>
/// The player's record: what DataManager.LoadUserData reads from PlayerPrefs and the Set* methods
/// of DataManager change. DataInfo holds it.
/// </summary>
public class UserData
{
	//계정
	public string userName = string.Empty;
	public int userCharacter;
	/// <summary>
	/// Gold is kept as decimal text starting at "0", not as a numeric field, while cash is a long;
	/// any arithmetic on gold has to parse this text first and write the result back as text.
	/// </summary>
	public string userGold = "0";
	public long userCash;
	public int farmerCount;
	public int explorerCount;
	public int ticketCount;

	//시설 레벨
	public int spaceBaseLv;
	public int spaceShipLv;
	public int h2OGeneratorLv;
	public int o2DefecatorLv;
	public int mineralRadarLv;
	public int mineralInduceLv;
	public int mineralDepositoryLv;

	//시간, 버프
	public string spaceAdventureTime = string.Empty;
	/// <summary>
	/// These times are text and start empty, so an empty value is the state before any time has
	/// been stored; the buff fields below are plain ints that start at 0.
	/// </summary>
	public string scoutFarmerRenewTime = string.Empty;
	public string scoutExplorerRenewTime = string.Empty;
	public string dailyMissionTime = string.Empty;
	public int buffGameSpeed;
	public int buff1OpenTime;
	public int buff2OpenTime;
	public int buff5OpenTime;
	public int buffDoubleCrop;
	public int buffDoubleMineral;

	//캐릭터
	public List<UserFarmerData> farmerList = new List<UserFarmerData>();
	public List<UserExplorerData> explorerList = new List<UserExplorerData>();
	public List<int> farmerCharacterOutList = new List<int>();
	public List<int> explorerCharacterOutList = new List<int>();
	public List<int> scoutFarmerList = new List<int>();
	public List<int> scoutExplorerList = new List<int>();

	//작물, 광물, 장비
	public List<UserCropMineralData> cropList = new List<UserCropMineralData>();
	public List<UserCropMineralData> mineralList = new List<UserCropMineralData>();
	public List<UserGearLevelData> farmGearList = new List<UserGearLevelData>();
	public List<UserGearLevelData> exploreGearList = new List<UserGearLevelData>();

	//미션, 퀴즈, 연구소
	public List<UserDayMissionData> dayMissionList = new List<UserDayMissionData>();
	public List<UserMissionData> missionList = new List<UserMissionData>();
	public List<int> quizClearList = new List<int>();
	public List<UserScienceLabData> scienceLabList = new List<UserScienceLabData>();

	//우주 기계
	public List<UserFarmSpaceMachineData> farmSpaceMachineList = new List<UserFarmSpaceMachineData>();
	public List<UserExploreSpaceMachineData> exploreSpaceMachineList = new List<UserExploreSpaceMachineData>();

	//외계인 흔적
	public List<UserAlienTraceData> alienTraceList = new List<UserAlienTraceData>();
}
