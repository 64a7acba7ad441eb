/*
 * Holds the game's shared settings in one class: enums for language, store, mission, discount,
 * character state, stage result, game mode and daily reward; server endpoint and XML name strings;
 * animation and sound names; and tuning tables for prices, missions, scores, skills and rewards.
 * Many tables are parallel arrays meant to be read with the same index, so their lengths must stay
 * in step. Most tables are public static and not readonly, so any code can reassign them at
 * runtime and every reader sees the change. Two helpers build a dungeon background path and pick
 * one of two animation clips at random.
 */
using System;

using UnityEngine;

/// <summary>
/// Every member is static or const, so nothing here needs an instance.
/// </summary>
public class Constants
{
	/// <summary>
	/// Members take consecutive ints from 0 in declaration order, so inserting or reordering an
	/// entry renumbers every later one and changes any stored or compared int value.
	/// </summary>
	public enum Language
	{
		Chinese = 0,
		English,
		Japanese,
		Korean,
		Russia,
		Brazil,
		Spain,
		Taiwan,
	}

	/// <summary>
	/// Same implicit numbering as Language: Android_Global is 0 and IOS_Baidu is 3.
	/// </summary>
	public enum Store
	{
		Android_Global = 0,
		IOS_Global,
		Android_Baidu,
		IOS_Baidu,
	}
	
	/// <summary>
	/// NONE is 0, the default of an unset MISSION_TYPE field such as
	/// EvolveWeaponInformation.missionType; kill missions are 1 to 4 and clear missions 5 to 8,
	/// each group in common, easy, normal, hard order.
	/// </summary>
	public enum MISSION_TYPE
	{
		NONE = 0,
		COMMON_STAGE_MONSTER_KILL,
		EASY_STAGE_MONSTER_KILL,
		NORMAL_STAGE_MONSTER_KILL,
		HARD_STAGE_MONSTER_KILL,
		COMMON_STAGE_NUM_CLEAR,
		EASY_STAGE_NUM_CLEAR,
		NORMAL_STAGE_NUM_CLEAR,
		HARD_STAGE_NUM_CLEAR
	}
	
	/// <summary>
	/// NOTHING is 0, and the member names match the DISCOUNT_ strings below in the same order.
	/// </summary>
	public enum DISCOUNT_TYPE
	{
		NOTHING,
		WEAPON,
		ANGEL,
		POTION
	}
	
	public enum CHARACTER_STATE
	{
		CHARACTER_STATE_IDLE = 0,
		CHARACTER_STATE_RUN,
		CHARACTER_STATE_DASH,
		CHARACTER_STATE_ATTACK,
		CHARACTER_STATE_ATTACK_SPECIAL,
		CHARACTER_STATE_SKILL,
		CHARACTER_STATE_STANDING_UP,
		CHARACTER_STATE_DOWN,
		CHARACTER_STATE_DEATH,
		/// <summary>
		/// CHARACTER_STATE_TOTAL is 9, the count of the states before it, so it works as a count
		/// only while new states are added above it.
		/// </summary>
		CHARACTER_STATE_TOTAL
	}

	/// <summary>
	/// DIED is 0, so an unset PREVIOUS_STAGE_RESULT field reads as DIED rather than NO_CHALLENGE.
	/// </summary>
	public enum PREVIOUS_STAGE_RESULT
	{
		DIED = 0,
		CLEAR,
		GIVE_UP,
		NO_CHALLENGE
	}
	
	/// <summary>
	/// STAGEGAME is 0 and so is the value of an unset GAME_TYPE field.
	/// </summary>
	public enum GAME_TYPE
	{
		STAGEGAME = 0,
		PVPGAME,
		TIMEATTACK,
		WAVEGAME
	}
	
	/// <summary>
	/// dayRewardType below lists one of these members per reward slot, and a member may appear in
	/// several slots.
	/// </summary>
	public enum DAYREWARD_TYPE
	{
		REDPOTION = 0,
		BLUESOUL,
		REDSOUL,
		GOLD,
		RESULRRECTION,
	}
	
	/// <summary>
	/// Static and writable, so code can switch the language at runtime; it starts as English.
	/// </summary>
	public static Language SystemLanguage = Language.English;
	
	/// <summary>
	/// A const, so unlike SystemLanguage its value is fixed at compile time and cannot be
	/// reassigned.
	/// </summary>
	public const string VERSION_INFO = "1.3.3";
	
	public const float ANIMATION_DURATION_VIEW = 0.3f;
	
	/// <summary>
	/// Every endpoint repeats the same host and path prefix in full, so moving the server means
	/// editing each string; the last two fetch XML files rather than scripts.
	/// </summary>
	public const string URL_WHOLE_TABLE 					= "http://203.0.113.10/tarak/CharInfo.php";
	public const string URL_CHARACTER_TABLE 				= "http://203.0.113.10/tarak/CharacterTable.php";
	public const string URL_COMMON_ITEM_TABLE 				= "http://203.0.113.10/tarak/CommonItemTable.php";
	public const string URL_COMMON_TABLE 					= "http://203.0.113.10/tarak/CommonTable.php";
	public const string URL_T_TABLE							= "http://203.0.113.10/tarak/TstoreFriendCall.php";
	public const string URL_VERSION_TABLE 					= "http://203.0.113.10/tarak/VersionCheck.php";
	public const string URL_PURCHASE_LOG 					= "http://203.0.113.10/tarak/purchaselog.php";
	public const string URL_SERVER_STATE 					= "http://203.0.113.10/tarak/serveralive.php";
	public const string URL_CHECK_NICKNAME 					= "http://203.0.113.10/tarak/nicknamecheck.php";
	public const string URL_CHECK_USER_EXIST 				= "http://203.0.113.10/tarak/existusercheck.php";
	public const string URL_GCM_PUSH 						= "http://203.0.113.10/tarak/gcm_reg_insert.php";
	public const string URL_REVIEW 							= "http://203.0.113.10/tarak/review.php";
	public const string URL_NOTICE_LINK 					= "http://203.0.113.10/tarak/geturl.php";
	public const string URL_GOODS_TABLE 					= "http://203.0.113.10/tarak/CommonTable1111.php";
	public const string URL_GET_CURRENT_TIME 				= "http://203.0.113.10/tarak/get_current_time.php";
	public const string URL_TODAY_MISSION 					= "http://203.0.113.10/tarak/mission_check.php";
	public const string URL_INAPP_TABLE 					= "http://203.0.113.10/tarak/shopinfo.php";
	public const string URL_SET_SCORE 						= "http://203.0.113.10/tarak/set_score.php";
	public const string URL_GET_SCORE 						= "http://203.0.113.10/tarak/get_all_score.php";
	public const string URL_SELECT_SKIN 					= "http://203.0.113.10/tarak/select_skin.php";
	public const string URL_BUY_SKIN 						= "http://203.0.113.10/tarak/unlock_skin.php";
	public const string URL_GET_SKIN_INFO					= "http://203.0.113.10/tarak/get_all_skins.php";
	public const string URL_SET_EVOLUTION					= "http://203.0.113.10/tarak/set_evolution.php";
	public const string URL_GET_EVOLUTION					= "http://203.0.113.10/tarak/get_evolution.php";
	public const string URL_XML_DISCOUNT_ITEM_CHANCE		= "http://203.0.113.10/tarak/xml/DiscountItemChance.xml";
	public const string URL_XML_STAGE_RESULT_URL			= "http://203.0.113.10/tarak/xml/StageResultUrl.xml";
	
	/// <summary>
	/// XML names are case-sensitive, so each tag string must match the data's spelling exactly.
	/// </summary>
	public const string XML_TAG_MONSTER_OBJECT = "MonsterObject";
	public const string XML_TAG_STAGE_SECTOR_EVENT = "StageSectorEvent";
	public const string XML_TAG_CHARACTER_REGEN_POSITION_TIME_ATTACK = "CharacterRegenPositionAtTimeAttack";
	public const string XML_TAG_CHARACTER_EVENT_POSITION = "CharacterEventPosition";
	public const string XML_TAG_CHARACTER_SPAWN_POSITION = "CharacterSpawnPosition";
	public const string XML_TAG_FOG_COLOR = "FogColor";
	public const string XML_TAG_AMBIENT_LIGHT = "AmbientLight";
	
	/// <summary>
	/// Attribute names under the same exact-spelling rule as the tags above.
	/// </summary>
	public const string XML_ATTRIBUTE_NAME = "name";
	public const string XML_ATTRIBUTE_COUNT = "count";
	public const string XML_ATTRIBUTE_POSITION = "position";
	public const string XML_ATTRIBUTE_GROUP = "group";
	public const string XML_ATTRIBUTE_POSITION_NUM = "positionNum";
	public const string XML_ATTRIBUTE_LEVEL = "level";
	public const string XML_ATTRIBUTE_TIME = "time";
	public const string XML_ATTRIBUTE_CONCEPT = "concept";
	public const string XML_ATTRIBUTE_STYLE_TYPE = "styletype";
	public const string XML_ATTRIBUTE_PERCENT = "percent";
	public const string XML_ATTRIBUTE_INDEX = "index";
	public const string XML_ATTRIBUTE_BEGIN = "begin";
	public const string XML_ATTRIBUTE_END = "end";
	public const string XML_ATTRIBUTE_CLEAR_GROUP = "cleargroup";
	public const string XML_ATTRIBUTE_TARGET = "target";
	public const string XML_ATTRIBUTE_TYPE = "type";
	public const string XML_ATTRIBUTE_STAND = "stand";
	public const string XML_ATTRIBUTE_EVENT_ID = "eventid";
	public const string XML_ATTRIBUTE_BOSS = "boss";
	public const string XML_ATTRIBUTE_END_POSITION = "endposition";
	public const string XML_ATTRIBUTE_START = "start";
	public const string XML_ATTRIBUTE_DURATION = "duration";
	public const string XML_ATTRIBUTE_MAX_COUNT = "maxcount";
	public const string XML_ATTRIBUTE_MONSTER_NAME = "monstername";
	public const string XML_ATTRIBUTE_MONSTER_TYPE = "monstertype";
	public const string XML_ATTRIBUTE_COLOR = "color";
	
	public const string EFFECT_HIT								= "Effects/CharacterEffect/Eff_Hit0";
	
	/// <summary>
	/// These strings are clip names; a name with no matching clip makes Animation.GetClip return
	/// null, the case GetRandomSelectedOption below guards against.
	/// </summary>
	public const string ANIMATION_DAMAGE_BACK					= "damage_back_01";
	public const string ANIMATION_DAMAGE_FRONT					= "damage_0";
	public const string ANIMATION_DASH1							= "dash_01_1";
	public const string ANIMATION_DASH2							= "dash_01_2";
	public const string ANIMATION_DASH_RIGHT					= "dash_02";
	public const string ANIMATION_DASH_LEFT						= "dash_03";
	public const string ANIMATION_DEATH							= "death";
	public const string ANIMATION_IDLE							= "idle";
	public const string ANIMATION_RUN							= "run";
	public const string ANIMATION_SKILL0						= "normal_02_01";
	public const string ANIMATION_SKILL1						= "normal_03_01";
	public const string ANIMATION_SKILL2						= "normal_02_02";
	public const string ANIMATION_SKILL3						= "normal_03_02";
	public const string ANIMATION_DOWN							= "knockdown_0";
	public const string ANIMATION_UP							= "getup_0";
						
	/// <summary>
	/// Title-case spellings of the DISCOUNT_TYPE members, in the same order as the enum.
	/// </summary>
	public const string DISCOUNT_NO								= "Nothing";
	public const string DISCOUNT_WEAPON							= "Weapon";
	public const string DISCOUNT_ANGEL							= "Angel";
	public const string DISCOUNT_POTION							= "Potion";
	
	/// <summary>
	/// CHARACTER_SELECTION_TOTAL equals the number of selections, so the valid indices are 0 and 1.
	/// </summary>
	public	const int	CHARACTER_SELECTION_AMOS				= 0;
	public	const int	CHARACTER_SELECTION_ANDRA				= 1;
	public	const int	CHARACTER_SELECTION_TOTAL				= 2;

	/// <summary>
	/// POTION_0 to POTION_9 are the ten indices 0 to 9; POTION_INCREMENT is a separate value of 10,
	/// not one of them.
	/// </summary>
	public 	const int	POTION_INCREMENT						= 10;
	public 	const int	POTION_0								= 0;
	public 	const int	POTION_1								= 1;
	public 	const int	POTION_2								= 2;
	public 	const int	POTION_3								= 3;
	public 	const int	POTION_4								= 4;
	public 	const int	POTION_5								= 5;
	public 	const int	POTION_6								= 6;
	public 	const int	POTION_7								= 7;
	public 	const int	POTION_8								= 8;
	public 	const int	POTION_9								= 9;
	
	/// <summary>
	/// Marks no equipped skin; CharacterInformation and FriendInformation start their skin fields
	/// at this value, which lies outside the one-entry skin tables below.
	/// </summary>
	public 	const int	NO_EQUIP_SKIN							= 100;

	/// <summary>
	/// Matches the length of each one-entry weapon skin goal and price array below.
	/// </summary>
	public	const int	SIZE_OF_WEAPON_SKIN_DICT				= 1;

	public const int GAME_CHALLENGE_COUNT_FOR_REVIEW 			= 5;
	
	public const int NOTICE_POPUP_FREQUENCY						= 3;
	
	//--평일, 주말
	public static int[] easyTodayMissionGoalNumArr				= new int[]{
		30, 30, 50, 50, 1, 2, 1, 2, 300, 500, 1000, 2000, 100, 150, 1, 
		25, 25, 7, 7, 15, 15, 7, 7, 2, 2, 35, 35, 35, 10, 10, 10, 
		7, 7, 2, 2, 15, 15, 25, 7, 35, 35, 10, 10};
	/// <summary>
	/// Each goal array pairs by index with the rewards array of the same difficulty: easy has 43
	/// entries in both, normal 28 and hard 8, so adding or removing a mission means editing both
	/// arrays at the same position.
	/// </summary>
	public static int[] normalTodayMissionGoalNumArr				= new int[]{
		50, 50, 15, 15, 30, 30, 15, 15, 3, 3, 70, 70, 70, 20, 20, 20, 15, 15, 3, 3, 30, 30, 50, 15, 70, 70, 20, 20};
	public static int[] hardTodayMissionGoalNumArr				= new int[]
	{5, 1, 5, 1, 5, 1, 5, 1};
	public static int[] easyTodayMissionRewardsArr				= new int[]{
		500, 500, 500, 500, 500, 500, 500, 500, 500, 500, 500, 500, 500, 500, 500, 
		1000, 2000, 1000, 2000, 500, 1500, 1000, 2000, 1000, 2000, 500, 1000, 2000, 500, 1000, 2000, 
		1000, 1500, 1000, 1500, 1000, 2000, 1500, 1500, 500, 1500, 500, 1500};	
	public static int[] normalTodayMissionRewardsArr				= new int[]{
		1045, 3638, 1045, 3638, 300, 2167, 1045, 3638, 1045, 3638, 300, 1045, 3638, 300, 1045, 3638, 
		1045, 2167, 1045, 2167, 1045, 3638, 2167, 2167, 300, 2167, 300, 2167};	
	public static int[] hardTodayMissionRewardsArr				= new int[]
	{3, 3, 3, 3, 3, 3, 3, 3};
	
	/// <summary>
	/// One goal per character, matching SIZE_OF_WEAPON_SKIN_DICT; Andra's goal differs from Amos's
	/// though the prices below are equal.
	/// </summary>
	public static int[] amosWeaponSkinGoalArr					= new int[]
	{200};
	public static int[] andraWeaponSkinGoalArr					= new int[]
	{500};
		
	//--데코레이션 아이템의 가격(Amos와 Andra 별로 다 똑같음)
	public static int[] amosWeaponSkinPriceArr					= new int[]
	{200};
	public static int[] andraWeaponSkinPriceArr					= new int[]
	{200};

	//-- 무기 가격
	public static int[] weaponPrice								= new int[]{0, 1800, 5040, 10800, 18000, 140, 85000, 160000,320000, 480};
	//-- 날개 가격
	public static int[] angelPrice								= new int[]{0, 2400, 5640, 11400, 19200, 180, 95000, 180000, 350000, 540};
	//-- 포션 강화 보너스 
	public static int[] potionBonusVal							= new int[]{0, 0, 1, 2, 1, 1, 1, 2, 1, 2};
	public static int davinci = 2102290;
	/// <summary>
	/// stageLength has nine entries, while weaponPrice, angelPrice and potionBonusVal above have
	/// ten each, the first price entry being 0 in both price tables.
	/// </summary>
	public static float[] stageLength							= new float[]{66f, 66f, 80f, 88.65f, 80f, 80f, 100f, 112f, 124f};
	//-- 최소로 얻을 수 있는 점수
	public static int MinimumScore								= 15000;
	//-- 각각의 몬스터가 줄 수 있는 점수
	public static int[] MonsterScore							= new int[]{90, 150, 15000, 30000};
	//-- 제한시간 초당 점수
	public static int ScorePerSecond							= 8; 
	
	//-- 스테이지 당 블랙소울 획득하는 비율
	public static int[] BlackSoulCount							= new int[]{1, 2, 3, 5};
	
	//-- 스테이지에 따른 체력 보정(루아에서)
	public static float[] HPRatio								= new float[]{1.4f, 1.65f, 1.7f, 1.85f};
	
	//-- 난이도 보상(값을 곱해줌)
	public static float[] DifficultyFactor						= new float[]{2.2f, 2.35f, 2.5f};
	//-- 난이도에 따른 점수 보상
	public static float[] DifficultyPoint						= new float[]{3, 4, 5};
	
	//-- 스테이지 클리어 성공시 점수
	public static int	StageClearPoint					  		= 0;
	
	//--웨이브 난이도 수치
	public static float waveLevelBaseVal						= 5.9f;
	/// <summary>
	/// This multiplier pairs with waveLevelBaseVal; the wave and time-attack reward values below
	/// use the same base-and-multiplier layout.
	/// </summary>
	public static float waveLevelMultipleVal					= 0.9f;
	//--웨이브 Coin 보상 수치
	public static float waveRewardLevelBaseVal					= 1.0f;
	/// <summary>
	/// The wave reward multiplier is 2.5 against 0.5 for time attack, with both bases at 1.
	/// </summary>
	public static float waveRewardMultipleVal					= 2.5f;

	//--타임어택 Coin 보상 수치
	public static float timeAttackRewardLevelBaseVal			= 1.0f;
	public static float timeAttackRewardMultipleVal				= 0.5f;
	
	/*--스킬 ----------------------------------------------------------*/
	//-- 스킬 데미지 baseDamage + ( 스킬레벨(1, 2, 3) -1) * amosSkillLevelDamage(para의 배수)
	public static int[]  skillBaseDamage						= new int[]{100, 250, 100, 90,30, 110};
	/// <summary>
	/// skillVal has three entries and skillBaseDamage six, so the two are not indexed in parallel.
	/// </summary>
	public static int[]  skillVal								= new int[]{150, 240, 320};
	/// <summary>
	/// Three factors per character, the same length as each cool-time and cool-time increment array
	/// below.
	/// </summary>
	public static float[] amosSkillLevelDamage					= new float[]{3, 2, 3};
	public static float[] andraSkillLevelDamage					= new float[]{3, 6, 3};	
	
	//-- 스킬 쿨타임 기본
	public static float[] amosCoolTime							= new float[]{3, 15, 10};
	/// <summary>
	/// Amos and Andra hold identical cool-time values, but in separate arrays, so changing one
	/// leaves the other as is.
	/// </summary>
	public static float[] andraCoolTime							= new float[]{3, 15, 10};
	
	//-- 스킬 쿨타임 증분
	public static float[] amosIncreaseCoolTime					= new float[]{0.2f, 1, 0.2f};
	/// <summary>
	/// The increments, like the base cool-times, are the same for both characters, again in
	/// separate arrays.
	/// </summary>
	public static float[] andraIncreaseCoolTime					= new float[]{0.2f, 1, 0.2f};
	
	//-- (블랙소울 증가)
	public	static float[] valOfGetBlackSoul					= new float[]{1, 1.3f, 1.7f};
	
	//-- (몬스터레벨증가)
	public	static float valOfMonsterLevel						= 2;
	
	//-- 난이도 계수
	public	static float[] bonusValOfDifficulty					= new float[]{0.7f, 1.2f, 1.5f};
	
	/*---------------------------------------------------------------------------------------------------*/
	
	public static int		KerberosDashAttackDamage			= 2;
	/// <summary>
	/// The dash attack values share the Kerberos prefix and are all writable statics.
	/// </summary>
	public static int		KerberosDashAttackStatusEffect		= 2;
	public static float		KerberosDashAttackSpeed 			= 8;
	public static float		KerberosDashAttackPushDistance		= 3;
	public static float		KerberosDashAttackRangeX			= 2.5f;

	/// <summary>
	/// dayRewardType and dayRewardNum have ten entries each and pair by index: slot 0 gives 2 of
	/// REDPOTION and slot 8 gives 1 of RESULRRECTION.
	/// </summary>
	public	static DAYREWARD_TYPE[]			dayRewardType		= new DAYREWARD_TYPE[]{
		DAYREWARD_TYPE.REDPOTION, 
		DAYREWARD_TYPE.BLUESOUL,
		DAYREWARD_TYPE.GOLD,
		DAYREWARD_TYPE.BLUESOUL,
		DAYREWARD_TYPE.REDSOUL,
		DAYREWARD_TYPE.BLUESOUL,
		DAYREWARD_TYPE.GOLD,
		DAYREWARD_TYPE.REDSOUL,
		DAYREWARD_TYPE.RESULRRECTION,
		DAYREWARD_TYPE.REDSOUL,
	};
	public	static int[]					dayRewardNum		= new int[]{
		2, 
			1000,
			500,
			1000,
			5,
			2000,
			3000,
			10,
			1,
			20,
	};
	
	public static float 	KNOCKBACK_DISTANCE 					= 3;
	
	public	static float 	nPvphpValue					= 1.2f;
	public	static float	nPvpAtkValue				= 1f;	
	
	/// <summary>
	/// adReward and adRatio both hold 56 entries and pair by index; adRatio never decreases and
	/// ends at exactly 100, with two equal neighbours at 41.94.
	/// </summary>
	public static int[]		adReward					= new int[] { 20, 30, 40, 50, 70, 
		100, 150, 200, 300, 500, 
		1000, 1500, 2000, 2500, 3000, 
		4000, 5000, 7500, 10000, 15000, 
		20000, 30000, 20, 30, 40, 
		50, 70, 100, 150, 200, 
		250, 300, 400, 500, 700, 
		1000, 1500, 2000, 2500, 3000, 
		3500, 4000, 5000, 7500, 10000, 
		15000, 20000, 30000, 1, 5, 
		10, 15, 20, 30, 50, 
		100
	};
	public static float[]	adRatio						= new float[] { 12.1f, 20.16f, 26.21f, 31.05f, 34.51f,  
		36.93f, 38.54f, 39.75f, 40.56f, 41.04f, 
		41.28f, 41.44f, 41.57f, 41.66f, 41.74f, 
		41.8f, 41.85f, 41.88f, 41.91f, 41.92f,
		41.94f, 41.94f, 57.71f, 68.21f, 76.1f,
		82.4f, 86.9f, 90.06f, 92.16f, 93.73f,
		94.99f, 96.05f, 96.83f, 97.46f, 97.91f,
		98.23f, 98.44f, 98.6f, 98.72f, 98.83f,
		98.92f, 99f, 99.06f, 99.1f, 99.13f,
		99.16f, 99.17f, 99.18f, 99.73f, 99.85f,
		99.9f, 99.94f, 99.96f, 99.98f, 99.99f, 
		100f
	};
	
	
	
	/// <summary>
	/// Evasion uses this both as its lifetime and as the divisor for its fade, so changing it
	/// changes how long the marker lasts and how fast it fades.
	/// </summary>
	public static float DAMAGE_TEXT_DURATION = 0.8f;
	
	/// <summary>
	/// Sound names are static rather than const, so they can be swapped at runtime.
	/// </summary>
	public static string SOUND_BGM_MAIN								= "FW_PreGame_Extended_Version";
	public static string SOUND_BGM_GAME								= "FW_InGame_Mastered";

	/// <summary>
	/// The trailing notes name where each sound is heard, such as the confirm button or the random
	/// box.
	/// </summary>
	public static string SOUND_BUTTON								= "button";					//--일반 버튼
	public static string SOUND_CAMERA_SHOT							= "camera";					//--게임 클리어시 카메라 플래시
	public static string SOUND_CANCEL								= "Button_Cancel";			//--취소인 버튼
	public static string SOUND_CONFIRM								= "Button_Confirm";			//--확인인 버튼(적용같은)
	public static string SOUND_CLEAR_DUNGEON						= "Clear_Dungeon";			//--던전 스테이지 클리어
	public static string SOUND_DRINK_POTION							= "Drink_Potion_InGame";	//--포션
	public static string SOUND_GAIN_ITEM_CLEAR						= "Gain_Item_DungeonClear";
	public static string SOUND_OPEN_BOX								= "Open_Box";				//--랜덤박스
	public static string SOUND_PURCHASE_ANGEL						= "Purchase_Angel";			//--구매 날개 
	public static string SOUND_PURCHASE_POTION_NORMAL				= "Purchase_Potion";		//--포션
	public static string SOUND_PURCHASE_POTION_STAT					= "StatIncrease_Potion";	//--강화 포션
	public static string SOUND_PURCHASE_WEAPON						= "Purchase_Weapon";		//--구매 무기
	public static string SOUND_ENCHANT_ANGEL						= "Reinforce_Angel";		//--강화 날개
	public static string SOUND_ENCHANT_WEAPON						= "Reinforce_Weapon";		//--강화 무기
	public static string SOUND_REVIVE								= "resurrection";			//--부활
	public static string SOUND_SLOT_STOP							= "Slot_Stop";				//--리스트 멈출
	public static string SOUND_SLOT_SPIN							= "Slot_WheelSpin";			//--리스트 회전
	public static string SOUND_START_STAGE							= "Start_Stage";			//--시작 버튼
	public static string SOUND_GAMEOVER_1							= "Voice_GameOver_1";		//--사망(중앙)
	public static string SOUND_GAMEOVER_2							= "Voice_GameOver_2";		//--사망(오른쪽)
	public static string SOUND_GO_EFFECT							= "GO_Effect";
	public static string SOUND_INTO_DOOR							= "IntoDoor";				//--Into Door(출발 소리)
	public static string SOUND_GET_BLACK_SOUL_1						= "GetBlackSoul_1";			//--블랙소울 획득
	public static string SOUND_GET_BLACK_SOUL_2						= "GetBlackSoul_2";
	
	/// <summary>
	/// Three monster spawn sounds, one for each size suffix S, M and L.
	/// </summary>
	public static string SOUND_REGEN_MONSTER_S						= "MonsterRegen_S";
	public static string SOUND_REGEN_MONSTER_M						= "MonsterRegen_M";
	public static string SOUND_REGEN_MONSTER_L						= "MonsterRegen_L";
	public static string SOUND_RANK									= "Rank";
	public static string SOUND_RANK_BUTTON							= "Rank_Button";
	
	/// <summary>
	/// Easy, normal and hard take 0, 1 and 2, the same order as the easy, normal and hard mission
	/// arrays above.
	/// </summary>
	public const int TODAY_MISSION_EASY								= 0;
	public const int TODAY_MISSION_NORMAL							= 1;
	public const int TODAY_MISSION_HARD								= 2;
	
	/// <summary>
	/// Clear state is stored as the int 1 or 0 rather than a bool.
	/// </summary>
	public const int TODAY_MISSION_CLEAR							= 1;
	public const int TODAY_MISSION_NOT_CLEAR						= 0;
	

	public const int INAPP_EVENT_TYPE_NONE							= 0;
	public const int INAPP_EVENT_TYPE_DISCOUNT						= 1;
	public const int INAPP_EVENT_TYPE_BONUS							= 2;
	
	/// <summary>
	/// Holds the same 0.3 as ANIMATION_DURATION_VIEW but is a separate constant, so editing one
	/// does not change the other.
	/// </summary>
	public const float DURATION_VIEW_ANIMATION 						= 0.3f;
		
	/// <summary>
	/// Any ints are accepted and joined as written, e.g. dungeon 2 and stage 3 give
	/// BG/Dungeon/Dungeon_v2-3, and -1 with 2 gives BG/Dungeon/Dungeon_v-1-2.
	/// </summary>
	public static string GetBackgroundNameWithDungeonAndStageNumber(int dungeon, int stage)
	{
		return "BG/Dungeon/" + "Dungeon_v" + dungeon + "-" + stage;
	}
	
	public const float SCREEN_WIDTH		= 960.0f;
	public const float SCREEN_HEIGHT 	= 640.0f;
	
	public const int MAX_NUM_OF_MONSTERS_TIME_ATTACK	= 9;
	public const float TIME_LIMIT_MODE_TIME_ATTACK		= 120;
	
	public static bool isLogTag							= true;
	
	//-- 플레이어 기본 스텟
	public const int PLAYER_HP							= 10;
	public const int PLAYER_ATTACK						= 10;

	/// <summary>
	/// Returns defaultOption when either name has no clip on anims; otherwise it returns
	/// firstOption or secondOption with close to even odds.
	/// </summary>
	public static string GetRandomSelectedOption(UnityEngine.Animation anims, string firstOption, string secondOption, string defaultOption)
	{
		// Both clips must exist; if only one is missing, the random choice is skipped entirely
		// rather than narrowed to the clip that exists.
		if(anims.GetClip(firstOption) == null ||
		   anims.GetClip(secondOption) == null)
		{
			return defaultOption;
		}
		
		// Random.value lies in 0 to 1 inclusive, so 0.7 picks firstOption while 0.3 or exactly 0.5
		// picks secondOption.
		float selectOption = UnityEngine.Random.value;
		if(selectOption > 0.5f)
		{
			return firstOption;
		}
		else
		{
			return secondOption;
		}
	}
}
