using UnityEngine;

/// <summary>
/// Wraps PlayerPrefs. When security is true, every call goes to SecurityPlayerPrefs instead, so
/// data written in one mode cannot be read in the other.
/// </summary>
public class PlayerPrefsManager : MonoSingleton<PlayerPrefsManager> {

	// 데이터 오브젝트 아이디
	public const string DATA_OBJECT_ID = "data_object_id";							// 상시 저장
	public const string LIST_DATA_1_OBJECT_ID = "list_data_1_object_id";			// 데이터 리스트 1
	public const string LIST_DATA_2_OBJECT_ID = "list_data_2_object_id";			// 데이터 리스트 2

	// 서버 저장 없이 실시간 저장으로 관리되는 데이터
	public const string FIRST_PLAY = "first_play";
	public const string INTRO_PLAY = "intro_play";
	public const string RESERVATION = "reservation";
	public const string LOGIN_TYPE = "login_type";
	public const string PACKAGE_POPUP_OPEN_TIME = "package_popup_open_time";

	// 저장이 필요한 데이터
	public const string ABSENCE_TIME = "absence_time";
	public const string TUTORIAL_FEVER_START = "tutorial_fever_start";
	public const string TOTAL_EVENT = "total_event";
	public const string FARMER_REFRESH_COUNT = "farmer_refresh_count";
	public const string EXPLORER_REFRESH_COUNT = "explorer_refresh_count";
	public const string ODD_CLIMATE_CHECK_TIME = "odd_climate_check_time";
	public const string LANGUAGE = "language";									// 언어 구성
	public const string TUTORIAL = "tutorial";									// 튜토리얼
	public const string USER_ID = "user_id";									// 타이틀에서 계정 동기화
	public const string USER_NAME = "user_name";								// 계정 닉네임
	public const string USER_CHARACTER = "user_character";						// 계정 캐릭터
	public const string USER_GOLD = "user_gold";								// 계정 재화
	public const string USER_CASH = "user_cash";								// 계정 유료재화
	public const string USER_FARMER_COUNT = "user_farmer_count";				// 소유한 역군 수
	public const string FARMER_SLOT_BUY = "farmer_slot_buy";					// 농부 슬롯 개방
	public const string USER_EXPLORER_COUNT = "user_explorer_count";			// 소유한 대원 수
	public const string EXPLORER_SLOT_BUY = "explorer_slot_buy";				// 대원 슬롯 개방
	public const string USER_CROP = "user_crop";								// 수확량
	public const string USER_MINERAL = "user_mineral";							// 채굴량
	public const string USER_FARMER = "user_farmer";							// 보유한 농부들
	public const string USER_FARMER_RATING = "user_farmer_rating";				// 역군들의 등급
	public const string USER_FARMER_LEVEL = "user_farmer_level";				// 역군들의 경험치
	public const string USER_FARMER_ENCHANT = "user_farmer_enchant";			// 역군들의 강화치
	public const string USER_FARMER_SKILL = "user_farmer_skill";				// 역군들의 스킬
	public const string USER_EXPLORER = "user_explorer";						// 보유한 탐사대원들
	public const string USER_EXPLORER_MINERAL = "user_explorer_mineral";		// 탐사대원별 보유한 채굴 광물
	public const string USER_EXPLORE_MACHINE_MINERAL = "user_explore_machine_mineral"; // 탐사기계별 보유한 채굴 광물
	public const string USER_EXPLORER_LEVEL = "user_explorer_level";			// 탐사대원들의 경험치
	public const string USER_EXPLORER_ENCHANT = "user_explorer_enchant";		// 탐사대원들의 강화치
	public const string USER_EXPLORER_ACTION = "user_explorer_action";			// 탐사대원들의 액션 수치랑 연동
	public const string USER_EXPLORER_SKILL = "user_explorer_skill";			// 탐사대원들의 스킬 수치랑 연동
	public const string USER_FARM_GEAR = "user_farm_gear";						// 보유한 농업 기어들
	public const string USER_EXPLORE_GEAR = "user_explore_gear";				// 보유한 탐사 기어들
	public const string USER_TICKET = "user_ticket";							// 보유한 수확권, 채굴권
	public const string SPACE_BASE_LEVEL = "space_base_level";					// 우주기지의 단계
	public const string SPACE_SHIP_LEVEL = "space_ship_level";					// 우주선 전력의 단계
	public const string H2O_GENERATOR_LEVEL = "h2o_generator_level";			// 물 생산기 단계
	public const string O2_DEFECATOR_LEVEL = "O2_defecator_level";				// 산소 생산기 단계
	public const string SPACE_ADVENTURE_TIME = "space_adventure_time";			// 우주 탐사 시간
	public const string MINERAL_RADAR_LEVEL = "mineral_radar_level";			// 광물 레이더 단계
	public const string MINERAL_INDUCE_LEVEL = "mineral_induce_level";			// 광물 유인기 단계
	public const string MINERAL_DEPOSITORY_LEVEL = "mineral_depository_level";	// 광물 저장소 단계
	public const string DAY_MISSION = "day_mission";							// 일일미션 현황(0: 보상 받기 전, 1: 보상 받은 후)
	public const string DAY_MISSION_CLEAR = "day_mission_clear";				// 일일미션 클리어 현황
	public const string MISSION = "mission";									// 미션 현황(0: 진행중, 1: 해금)
	public const string MISSION_STEP = "mission_step";							// 미션 clear steo
	public const string MISSION_CLEAR = "mission_clear";						// mission clear
	public const string COUPON_USER = "coupon_user";							// 쿠폰 코드 입력자들
	public const string QUIZ_CLEAR = "quiz_clear";								// 클리어한 퀴즈
	public const string EXPLORE_MINERAL_SEQ_NO = "explore_mineral_seq_no";		// 탐사대원 채광 시퀀스
	public const string EXPLORE_MACHINE_MINERAL_SEQ_NO = "explore_machine_mineral_seq_no";		// 탐사 기계 채광 시퀀스
	public const string SCIENCE_LAB_SKILL = "science_lab_skill";				// 연구의 과학실 스킬
	public const string SCOUT_FARMER_RENEW_TIME = "scout_farmer_renew_time";	// 인력 스카우트 인력 변경 시간 
	public const string SCOUT_EXPLORER_RENEW_TIME = "scout_explorer_renew_time";// 동료 스카우트 동료 변경 시간 
	public const string SCOUT_FARMER = "scout_farmer";							// 인력 스카우트 인력 저장 칸
	public const string SCOUT_EXPLORER = "scout_explorer";						// 동료 스카우트 동료 저장 칸
	public const string DAILY_MISSION_TIME = "daily_mission_time";				// 일일 미션
	public const string FARM_SPACE_MACHINE = "farm_space_macine";				// 키운 농업 우주 기계
	public const string FARM_SPACE_MACHINE_LEVEL = "farm_space_macine_level";	// 키운 농업 우주 기계들 레벨
	public const string EXPLORE_SPACE_MACHINE = "explore_space_macine";			// 키운 탐사 우주 기계
	public const string EXPLORE_SPACE_MACHINE_LEVEL = "explore_space_macine_level";	// 키운 탐사 우주 기계들 레벨
	public const string FARM_SPACE_MACHINE_POS = "farm_space_macine_pos";		// 키운 농업 우주 기계 포지션
	public const string EXPLORE_SPACE_MACHINE_POS = "explore_space_macine_pos";	// 키운 탐사 우주 기계 포지션
	public const string ALIEN_TRACE = "alien_trace";							// 보유한 외계인 흔적
	public const string ALIEN_TRACE_REWARD = "alien_trace_reward";				// 받은 외계인 흔적 보상
	public const string MISSION_NEWS = "mission_news";							// 미션 뉴스
	public const string ENGINEER_POS = "engineer_pos";							// 로봇의 위치
	public const string MYCHARACTER_POS = "mycharacter_pos";					// 내 캐릭터 위치
	public const string BUFF_GAME_SPEED = "buff_game_speed";					// 게임속도 버프
	public const string BUFF_DOUBLE_CROP = "buff_double_crop";					// 수확량 2배 버프
	public const string BUFF_DOUBLE_MINERAL = "buff_double_mineral";			// 채굴량 2배 버프
	public const string BUFF_OPEN_TIME = "buff_open_time";						// 버프 열리는 시간
	public const string BGM_VOLUME = "bgm_volume";								// 브금
	public const string EFFECT_VOLUME = "effect_volume";						// 효과음
	public const string VIDEO_AD_COUNT = "video_ad_count";						// 보상형 광고 시청 카운트
	public const string VIDEO_AD_KEY = "video_ad_key";							// 기존에 보여준 보상형 광고 키
	public const string GOLD_EVENT = "gold_event";								// 클릭 골드 이벤트
	public const string BILLING_COST = "billing_cost";							// 빌링 뽑기권 구매 시 재화 절감
	public const string BILLING_REWARD = "billing_reward";						// 빌링 뽑기권 만료 전에 사용
	public const string BILLING_SLOT_BUY = "billing_slot_buy";					// 무한 슬롯 확장 구매 알림
	public const string SIDE_STORY = "side_story";								// 사이드 스토리 시간 저장
	public const string SIDE_STORY_REWARD = "side_story_reward";				// 사이드 스토리 보상 수령 데이터
	public const string FARMER_CHARACTER_OUT = "farmer_character_out";			// 역군 중복 제거
	public const string EXPLORER_CHARACTER_OUT = "explorer_character_out";		// 대원 중복 제거
	public const string ALIEN_PACKAGE_ID = "alien_package_id";					// 외계인 패키지 ID
	public const string MACHINE_PACKAGE_ID = "machine_package_id";				// 우주선 기계 패키지 ID

	/// <summary>
	/// This switch picks the storage backend for the whole app. Changing it hides all data saved
	/// under the other mode.
	/// </summary>
	static bool security = true;

	void Awake()
	{
		DontDestroyOnLoad (this.transform.gameObject);
	}
		
	/// <summary>
	/// In secure mode the check goes through SecurityPlayerPrefs, not PlayerPrefs.HasKey.
	/// </summary>
	public static bool CheckPrefsKey(string key)
	{
		if (security)
		{
			return SecurityPlayerPrefs.CheckHashKey(key);
		}
		else
		{
			return PlayerPrefs.HasKey(key);
		}
	}

	public static void delatePrefKey(string key)
	{
		if (security)
		{
			SecurityPlayerPrefs.DeleteKey(key);
		}
		else
		{
			PlayerPrefs.DeleteKey(key);
		}
	}

	// 프리팹 세팅 인트
	public static void setPrefsInt( string name, int value )
	{
		if( security )
		{
			SecurityPlayerPrefs.SetInt(name, value);
		}
		else
		{
			PlayerPrefs.SetInt (name, value);
		}
	}

	public static void setPrefsString( string name, string value )
	{
		if( security )
		{
			SecurityPlayerPrefs.SetString(name, value);
		}
		else
		{
			PlayerPrefs.SetString (name, value);
		}
	}

	public static void setPrefsBoolean( string name, bool value )
	{
		if( security )
		{
			SecurityPlayerPrefs.SetBool(name, value);
		}
		else
		{
			// Plain PlayerPrefs has no bool type, so the value is stored as "True" or "False" and
			// read back with bool.TryParse.
			PlayerPrefs.SetString (name, value.ToString());
		}
	}

	public static void setPrefsFloat( string name, float value )
	{
		if( security )
		{
			SecurityPlayerPrefs.SetFloat(name, value);
		}
		else
		{
			PlayerPrefs.SetFloat (name, value);
		}
	}

	public static void setPrefsLong( string name, long value )
	{
		if( security )
		{
			SecurityPlayerPrefs.SetLong(name, value);
		}
		else
		{
			// Plain PlayerPrefs has no long type, so the value is stored as a decimal string. For
			// example, 1700000000000 is kept as text and read back with long.TryParse.
			PlayerPrefs.SetString (name, value.ToString());
		}
	}

	// 프리팹에서 정보 확인
	public static int getPrefsInt( string name )
	{
		// Missing keys return defaults: 0, 0f, 0L, false, or an empty string.
		if( security )
		{
			return SecurityPlayerPrefs.GetInt(name, 0);
		}
		else
		{
			return PlayerPrefs.GetInt (name);	
		}
	}

	public static string getPrefsString( string name )
	{
		if( security )
		{
			return SecurityPlayerPrefs.GetString(name, string.Empty);
		}
		else
		{
			return PlayerPrefs.GetString (name);
		}
	}

	public static bool getPrefsBoolean( string name )
	{
		if( security )
		{
			return SecurityPlayerPrefs.GetBool(name, false);
		}
		else
		{
			// A missing or unparseable value returns false rather than throwing.
			bool result = false;
			string str = PlayerPrefs.GetString(name);

			if(string.IsNullOrEmpty(str))
				return result;

			bool tmp = false;

			if(!bool.TryParse(str, out tmp))
				return result;


			return tmp;
		}
	}

	public static float getPrefsFloat( string name )
	{
		if( security )
		{
			return SecurityPlayerPrefs.GetFloat(name, 0f);
		}
		else
		{
			return PlayerPrefs.GetFloat (name);
		}
	}

	public static long getPrefsLong( string name )
	{
		if( security )
		{
			return SecurityPlayerPrefs.GetLong(name, 0L);
		}
		else
		{
			// A missing or unparseable value returns 0.
			long result = 0;
			string str = PlayerPrefs.GetString(name);

			if(string.IsNullOrEmpty(str))
				return result;

			long tmp = 0;

			if(!long.TryParse(str, out tmp))
				return result;


			return tmp;
		}
	}
}
