/*
 * Loads the game's master data tables from XML and hands each parsed list to the DataInfo
 * singleton through its setter methods. Each Init method picks its source with
 * DebugMode.IsDebugBuild(). Debug builds download each file from a base URL in its own coroutine
 * and increment the static mLoadDataCount inside each callback. Other builds read bundled files
 * synchronously and store them before the method returns. So in debug builds a table reaches
 * DataInfo only when its callback runs, not when the Init call returns. The class also declares
 * tuning constants, rate tables and lookup collections.
 */
using UnityEngine;
using System;
using System.Collections;
using Parse;
using System.Collections.Generic;


public partial class DataManager : MonoSingleton<DataManager> {

	//保管庫の欠損金の1日の最大値
	public const int mSpaceExplorerGoldSumSu = 10;
	/// <summary>
	/// Each of these constants is a daily maximum for one gold source, like the one above. As const
	/// values they are fixed at compile time.
	/// </summary>
	public const int mBasementExplorerGoldSumSu = 10;
	public const int mInGameTreasureGoldSumSu = 5;
	public const int mFarmExploreAlienGoldSumSu = 10;
	public const int mAlienGoldSumSu = 20;
	public const int mVideoADGoldSumSu = 100;



	/// <summary>
	/// Only the debug download callbacks increment this counter; the release branches never touch
	/// it. The seven Init methods here start 26 downloads in all (1 + 5 + 5 + 3 + 5 + 3 + 4). It
	/// therefore reaches 26 once each method has run once and every callback has fired. Being
	/// static, it is shared process-wide and is not reset anywhere in this file.
	/// </summary>
	public static int mLoadDataCount = 0;		//xmlデータを全て読み込めたらカウントアップ

	/// <summary>
	/// Static, so one value is shared by every instance; nothing in this file reads or changes it.
	/// </summary>
	public static bool mLoadageFlag = true;

	//xml上にあるデータのカウント
	private List<int> mCropNoList;
	public List<int> mNewCropNoList;
	public List<int> mMineralNoList;

	/// <summary>
	/// Base for debug downloads. Each Init method appends a relative path to it with string.Format,
	/// for example "SpaceBase/CropData.xml", so this value must end with a slash for the joined
	/// path to be valid.
	/// </summary>
	private string xmlUrl = "http://xmldata.example/master/";

	//ログインタイプ
	public LoginType mLoginType;
	/// <summary>
	/// One static generator shared by every caller, so code that draws from it continues a single
	/// sequence instead of reseeding per use.
	/// </summary>
	public static System.Random random = new System.Random();

	/// <summary>
	/// Non-generic tables: values come back as object and must be cast by whoever reads them.
	/// </summary>
	private Hashtable mFarmeGearLevelTable = new Hashtable();
	private Hashtable mExploreGearLevelTable = new Hashtable();
	private Hashtable mFarmerSkillTable = new Hashtable();
	private Hashtable mExplorerSkillTable = new Hashtable();

	public List<Hashtable> mTotalCropList = new List<Hashtable>();
	public List<Hashtable> mTotalMineralList = new List<Hashtable>();
	
	private UserData mUd;
	
	//レアクロップの確立
	private float[] rareMineralRates = {0.01f,99.99f};									//発生確率のパーセンテージ配列
	
	//スキル名の配列
	private int[] mSkillTypeMap = { 2, 4, 6, 8, 10 };

	/// <summary>
	/// These three dictionaries start empty; none of the Init methods in this file fill them.
	/// </summary>
	private Dictionary<int, float> FARMER_SKILL_VALUE = new Dictionary<int, float> ();
	private Dictionary<int, float> EXPLORER_SKILL_VALUE = new Dictionary<int, float> ();
	private Dictionary<int, float> SCIENCE_LAB_SKILL_VALUE = new Dictionary<int, float>();

	//イベント確率
	private float[] eventRates1 = { 
		7f,		//タイプA
		7f,		//タイプB
		10f,	//キラキラ
		5f,		//欠損金
		71f,	//なにもなし
	};

	/// <summary>
	/// Like eventRates1 (7+7+10+5+71), this array totals 100 (10+10+10+70). It has only four
	/// entries and lacks the 欠損金 slot, so index 3 here is the なにもなし case while index 3 in
	/// eventRates1 is 欠損金.
	/// </summary>
	private float[] eventRates2 = { 
		10f,		//タイプA
		10f,		//タイプB
		10f,	//キラキラ
		70f,		//なにもなし
	};

	/// <summary>
	/// Maps an int key to a list of ints; it starts empty and is public, so other code fills and
	/// reads it.
	/// </summary>
	public Dictionary<int,List<int>> ALIEN_TRACE_VALUE = new Dictionary<int,List<int>>();
	

	/// <summary>
	/// Keyed by string. Since the manager persists across scenes, GameObjects held here stay
	/// referenced after a scene change.
	/// </summary>
	public Dictionary<string,GameObject> mCharacterObjectDic = new Dictionary<string, GameObject>();


	// レアクロップとレア鉱石の確率
	public float mRareCropRete = 1f;
	public float mRareMineralRete = 1f;
	
	//宝箱の出現確率
	public float mTreasureRate = 1f;
	
	private int mCropMineralDataCount;						//作物のデータを持っている数


	/// <summary>
	/// Marks the singleton's GameObject to survive scene loads. The loaded data, these fields and
	/// any download coroutines started on this object persist between scenes.
	/// </summary>
	private void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
	}


	//----------------------------------------mSpaceBaseData------------------------------

	public void InitSpaceBaseData(){
		
		// This branch decides both the source and the timing: network download finishing later in
		// debug builds, bundled data read immediately otherwise.
		if (DebugMode.IsDebugBuild()) {
			string url = string.Format ("{0}{1}", xmlUrl, "SpaceBase/SpaceBaseData.xml");
			// The lambda runs only when the coroutine hands back the parsed list. Bumping the
			// counter there means it counts finished loads, not started ones.
			StartCoroutine (XmlParser.ReadFromUrl<SpaceBaseData> (url, (List<SpaceBaseData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setSpaceBaseDataList (data);
			}));
		} else {
			// The bundled path has no xmlUrl prefix and no .xml extension. The list is stored at
			// once, and the load counter is left unchanged.
			List<SpaceBaseData> data = XmlParser.Read<SpaceBaseData> ("DataXML/SpaceBase/SpaceBaseData");
			MonoSingleton<DataInfo>.Instance.setSpaceBaseDataList (data);
		}
	}


	//----------------------------------------mCropData------------------------------

	public void InitCropMineralData(){

		// Five downloads are started back to back, none waiting for another. Each stores only its
		// own list when its callback runs, so no setter here depends on another list already being
		// set.
		if (DebugMode.IsDebugBuild()) {
			
			string cUrl = string.Format ("{0}{1}", xmlUrl, "SpaceBase/CropData.xml");
			StartCoroutine (XmlParser.ReadFromUrl<CropData> (cUrl, (List<CropData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setCropDataList (data);
			}));

			string mUrl = string.Format ("{0}{1}", xmlUrl, "SpaceBase/MineralData.xml");
			StartCoroutine (XmlParser.ReadFromUrl<MineralData> (mUrl, (List<MineralData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setMineralDataList (data);
			}));

			string mmUrl = string.Format ("{0}{1}", xmlUrl, "SpaceBase/MixMineralData.xml");
			StartCoroutine (XmlParser.ReadFromUrl<MixMineralData> (mmUrl, (List<MixMineralData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setMixMineralDataList (data);
			}));

			string rUrl = string.Format ("{0}{1}", xmlUrl, "SpaceBase/RareCropData.xml");
			StartCoroutine (XmlParser.ReadFromUrl<RareCropMineralData> (rUrl, (List<RareCropMineralData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setRareCropDataList (data);
			}));

			// The rare crop and rare mineral files share the RareCropMineralData type. They differ
			// only in path and in the setter they feed.
			string rmUrl = string.Format ("{0}{1}", xmlUrl, "SpaceBase/RareMineralData.xml");
			StartCoroutine (XmlParser.ReadFromUrl<RareCropMineralData> (rmUrl, (List<RareCropMineralData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setRareMineralDataList (data);
			}));

		
		} else {
			// All five files are read before any is stored, so an exception from a later read
			// would occur before DataInfo receives any list from this group.
			List<CropData> cData = XmlParser.Read<CropData> ("DataXML/SpaceBase/CropData");
			List<MineralData> mData = XmlParser.Read<MineralData> ("DataXML/SpaceBase/MineralData");
			List<MixMineralData> mmData = XmlParser.Read<MixMineralData> ("DataXML/SpaceBase/MixMineralData");
			List<RareCropMineralData> rData = XmlParser.Read<RareCropMineralData> ("DataXML/SpaceBase/RareCropData");
			List<RareCropMineralData> rmData = XmlParser.Read<RareCropMineralData> ("DataXML/SpaceBase/RareMineralData");
			MonoSingleton<DataInfo>.Instance.setCropDataList (cData);
			MonoSingleton<DataInfo>.Instance.setMineralDataList (mData);
			MonoSingleton<DataInfo>.Instance.setMixMineralDataList (mmData);
			MonoSingleton<DataInfo>.Instance.setRareCropDataList (rData);
			MonoSingleton<DataInfo>.Instance.setRareMineralDataList (rmData);
		}
	}


	//----------------------------------------mFarmerData に関する部分------------------------------

	public void InitFarmerData(){
		
		// Farmer data uses five files. Three of them, the main, alien and space machine lists,
		// parse as FarmerData but go to different setters.
		if (DebugMode.IsDebugBuild()) {
			string fUrl = string.Format ("{0}{1}", xmlUrl, "Farmer/FarmerData.xml");
			StartCoroutine (XmlParser.ReadFromUrl<FarmerData> (fUrl, (List<FarmerData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setFarmerDataList (data);
			}));

			string fsUrl = string.Format ("{0}{1}", xmlUrl, "Farmer/FarmerSkillInfoData.xml");
			StartCoroutine (XmlParser.ReadFromUrl<SkillInfoData> (fsUrl, (List<SkillInfoData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setFarmerSkillInfoDataList (data);
			}));

			string fskUrl = string.Format ("{0}{1}", xmlUrl, "Farmer/FarmerSkillData.xml");
			StartCoroutine (XmlParser.ReadFromUrl<SkillData> (fskUrl, (List<SkillData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setFarmerSkillDataList (data);
			}));

			string faUrl = string.Format ("{0}{1}", xmlUrl, "Farmer/FarmerAlienData.xml");
			StartCoroutine (XmlParser.ReadFromUrl<FarmerData> (faUrl, (List<FarmerData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setFarmerAlienDataList (data);
			}));

			string fmUrl = string.Format ("{0}{1}", xmlUrl, "Farmer/FarmSpaceMachineData.xml");
			StartCoroutine (XmlParser.ReadFromUrl<FarmerData> (fmUrl, (List<FarmerData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setFarmSpaceMachineDataList (data);
			}));
		
		} else {		
			// Same read-all-then-store order as the crop branch, with the same five files mapped
			// to the same setters as the debug branch.
			List<FarmerData> fData = XmlParser.Read<FarmerData> ("DataXML/Farmer/FarmerData");
			List<SkillInfoData> fsData = XmlParser.Read<SkillInfoData> ("DataXML/Farmer/FarmerSkillInfoData");
			List<SkillData> fskData = XmlParser.Read<SkillData> ("DataXML/Farmer/FarmerSkillData");
			List<FarmerData> faData = XmlParser.Read<FarmerData> ("DataXML/Farmer/FarmerAlienData");
			List<FarmerData> fmData = XmlParser.Read<FarmerData> ("DataXML/Farmer/FarmSpaceMachineData");
			MonoSingleton<DataInfo>.Instance.setFarmerDataList (fData);
			MonoSingleton<DataInfo>.Instance.setFarmerSkillInfoDataList (fsData);
			MonoSingleton<DataInfo>.Instance.setFarmerSkillDataList (fskData);
			MonoSingleton<DataInfo>.Instance.setFarmerAlienDataList (faData);
			MonoSingleton<DataInfo>.Instance.setFarmSpaceMachineDataList (fmData);
		}
	}

	//----------------------------------------mFarmData に関する部分------------------------------

	public void InitFarmData(){
		
		// Three facility files. The debug and release paths map each file to the same setter, so
		// either build fills the same DataInfo lists.
		if (DebugMode.IsDebugBuild()) {
			string ssUrl = string.Format ("{0}{1}", xmlUrl, "Farm/SpaceShipData.xml");
			StartCoroutine (XmlParser.ReadFromUrl<SpaceShipData> (ssUrl, (List<SpaceShipData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setSpaceShipDataList (data);
			}));

			string oUrl = string.Format ("{0}{1}", xmlUrl, "Farm/O2DefecatorData.xml");
			StartCoroutine (XmlParser.ReadFromUrl<O2DefecatorData> (oUrl, (List<O2DefecatorData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setO2DefecatorDataList (data);
			}));

			string hUrl = string.Format ("{0}{1}", xmlUrl, "Farm/H2OGeneratorData.xml");
			StartCoroutine (XmlParser.ReadFromUrl<H2OGeneratorData> (hUrl, (List<H2OGeneratorData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setH2OGeneratorDataList (data);
			}));
		} else {
			// Reads all three before storing any, matching the pattern of the other release
			// branches.
			List<SpaceShipData> ssData = XmlParser.Read<SpaceShipData> ("DataXML/Farm/SpaceShipData");
			List<O2DefecatorData> oData = XmlParser.Read<O2DefecatorData> ("DataXML/Farm/O2DefecatorData");
			List<H2OGeneratorData> hData = XmlParser.Read<H2OGeneratorData> ("DataXML/Farm/H2OGeneratorData");
			MonoSingleton<DataInfo>.Instance.setSpaceShipDataList (ssData);
			MonoSingleton<DataInfo>.Instance.setO2DefecatorDataList (oData);
			MonoSingleton<DataInfo>.Instance.setH2OGeneratorDataList (hData);
		}
	}





	//----------------------------------------mExplorerData に関する部分------------------------------

	public void InitExplorerData(){
		
		// Mirrors InitFarmerData with five files. The main, alien and space machine lists all
		// parse as ExplorerData and are told apart only by path and setter.
		if (DebugMode.IsDebugBuild()) {
			string exUrl = string.Format ("{0}{1}", xmlUrl, "Explorer/ExplorerData.xml");
			StartCoroutine (XmlParser.ReadFromUrl<ExplorerData> (exUrl, (List<ExplorerData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setExplorerDataList (data);
			}));

			string exsUrl = string.Format ("{0}{1}", xmlUrl, "Explorer/ExplorerSkillInfoData.xml");
			StartCoroutine (XmlParser.ReadFromUrl<SkillInfoData> (exsUrl, (List<SkillInfoData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setExplorerSkillInfoDataList (data);
			}));

			string exskUrl = string.Format ("{0}{1}", xmlUrl, "Explorer/ExplorerSkillData.xml");
			StartCoroutine (XmlParser.ReadFromUrl<SkillData> (exskUrl, (List<SkillData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setExplorerSkillDataList (data);
			}));

			string exaUrl = string.Format ("{0}{1}", xmlUrl, "Explorer/ExplorerAlienData.xml");
			StartCoroutine (XmlParser.ReadFromUrl<ExplorerData> (exaUrl, (List<ExplorerData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setExplorerAlienDataList (data);
			}));

			string exmUrl = string.Format ("{0}{1}", xmlUrl, "Explorer/ExploreSpaceMachineData.xml");
			StartCoroutine (XmlParser.ReadFromUrl<ExplorerData> (exmUrl, (List<ExplorerData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setExploreSpaceMachineDataList (data);
			}));
		} else {
			// All five reads finish before the first setter call, so DataInfo never holds a
			// partial explorer group from this branch.
			List<ExplorerData> exData = XmlParser.Read<ExplorerData> ("DataXML/Explorer/ExplorerData");
			List<SkillInfoData> exsData = XmlParser.Read<SkillInfoData> ("DataXML/Explorer/ExplorerSkillInfoData");
			List<SkillData> exskData = XmlParser.Read<SkillData> ("DataXML/Explorer/ExplorerSkillData");
			List<ExplorerData> exaData = XmlParser.Read<ExplorerData> ("DataXML/Explorer/ExplorerAlienData");
			List<ExplorerData> exmData = XmlParser.Read<ExplorerData> ("DataXML/Explorer/ExploreSpaceMachineData");
			MonoSingleton<DataInfo>.Instance.setExplorerDataList (exData);
			MonoSingleton<DataInfo>.Instance.setExplorerSkillInfoDataList (exsData);
			MonoSingleton<DataInfo>.Instance.setExplorerSkillDataList (exskData);
			MonoSingleton<DataInfo>.Instance.setExplorerAlienDataList (exaData);
			MonoSingleton<DataInfo>.Instance.setExploreSpaceMachineDataList (exmData);
		}
	}
	//----------------------------------------mExploreData に関する部分------------------------------
	
	public void InitExploreData(){
		
		// Three explore files; in debug builds they raise mLoadDataCount by 3 once all three
		// callbacks have run.
		if (DebugMode.IsDebugBuild()) {
			string mrUrl = string.Format ("{0}{1}", xmlUrl, "Explore/MineralRadarData.xml");
			StartCoroutine (XmlParser.ReadFromUrl<MineralRadarData> (mrUrl, (List<MineralRadarData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setMineralRadarDataList (data);
			}));

			string miUrl = string.Format ("{0}{1}", xmlUrl, "Explore/MineralInduceData.xml");
			StartCoroutine (XmlParser.ReadFromUrl<MineralInduceData> (miUrl, (List<MineralInduceData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setMineralInduceDataList (data);
			}));

			string mdUrl = string.Format ("{0}{1}", xmlUrl, "Explore/MineralDepositoryData.xml");
			StartCoroutine (XmlParser.ReadFromUrl<MineralDepositoryData> (mdUrl, (List<MineralDepositoryData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setMineralDepositoryDataList (data);
			}));
		} else {
			List<MineralRadarData> mrData = XmlParser.Read<MineralRadarData> ("DataXML/Explore/MineralRadarData");
			List<MineralInduceData> miData = XmlParser.Read<MineralInduceData> ("DataXML/Explore/MineralInduceData");
			List<MineralDepositoryData> mdData = XmlParser.Read<MineralDepositoryData> ("DataXML/Explore/MineralDepositoryData");
			MonoSingleton<DataInfo>.Instance.setMineralRadarDataList (mrData);
			MonoSingleton<DataInfo>.Instance.setMineralInduceDataList (miData);
			MonoSingleton<DataInfo>.Instance.setMineralDepositoryDataList (mdData);
		}
	}

	//----------------------------------------mGearData に関する部分------------------------------
	
	public void InitGearData(){
		
		// Four gear files: an info list and a data list for farm gear and for explore gear. Each
		// pair uses GearInfoData and GearData respectively.
		if (DebugMode.IsDebugBuild()) {
			string fgUrl = string.Format ("{0}{1}", xmlUrl, "Gear/FarmGearInfoData.xml");
			StartCoroutine (XmlParser.ReadFromUrl<GearInfoData> (fgUrl, (List<GearInfoData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setFarmGearInfoDataList (data);
			}));

			string fgdUrl = string.Format ("{0}{1}", xmlUrl, "Gear/FarmGearData.xml");
			StartCoroutine (XmlParser.ReadFromUrl<GearData> (fgdUrl, (List<GearData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setFarmGearDataList (data);
			}));

			string egUrl = string.Format ("{0}{1}", xmlUrl, "Gear/ExploreGearInfoData.xml");
			StartCoroutine (XmlParser.ReadFromUrl<GearInfoData> (egUrl, (List<GearInfoData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setExploreGearInfoDataList (data);
			}));

			string egdUrl = string.Format ("{0}{1}", xmlUrl, "Gear/ExploreGearData.xml");
			StartCoroutine (XmlParser.ReadFromUrl<GearData> (egdUrl, (List<GearData> data) => {
				mLoadDataCount++;
				MonoSingleton<DataInfo>.Instance.setExploreGearDataList (data);
			}));
		} else {
			// The release branch reads both info files before both data files, unlike the
			// farm-then-explore order of the debug branch. Nothing is stored until all four reads
			// finish, so this order only decides which read would fail first.
			List<GearInfoData> fgData = XmlParser.Read<GearInfoData> ("DataXML/Gear/FarmGearInfoData");
			List<GearInfoData> egData = XmlParser.Read<GearInfoData> ("DataXML/Gear/ExploreGearInfoData");
			List<GearData> fgdData = XmlParser.Read<GearData> ("DataXML/Gear/FarmGearData");
			List<GearData> egdData = XmlParser.Read<GearData> ("DataXML/Gear/ExploreGearData");
			MonoSingleton<DataInfo>.Instance.setFarmGearInfoDataList (fgData);
			MonoSingleton<DataInfo>.Instance.setExploreGearInfoDataList (egData);
			MonoSingleton<DataInfo>.Instance.setFarmGearDataList (fgdData);
			MonoSingleton<DataInfo>.Instance.setExploreGearDataList (egdData);
		}
	}
}
