/*
 * Keeps game-wide state for a Unity game in one shared component: currencies, equipment and skill
 * levels, the two characters' combat stats, XML-loaded tables, friend lists, stage progress and
 * per-battle score counters. GetSharedInstance creates it on first use, runs InitInformation to
 * create dictionaries and parse the Resources/InformationXML files, then Init to read
 * comma-separated equipment strings from DefineManager and build the stat cache. Currency amounts
 * stay XOR-masked with Constants.davinci and are written back to DefineManager on every change.
 * Potion and holy grail changes rewrite the DefineManager string and call ReloadData to rebuild
 * stats. Scores combine kill counts with Constants tables and the selected dungeon difficulty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml;
using System.Globalization;

/// <summary>
/// Kept as a MonoBehaviour so the shared object can sit on a persistent GameObject and receive
/// Unity's OnApplicationFocus; other code reaches it through GetSharedInstance, which attaches it
/// with AddComponent and then runs both setup passes.
/// </summary>
public class GameInformationStorage : MonoBehaviour {
    /// <summary>
    /// Does no setup; every table and cached stat is filled later by InitInformation and Init, so
    /// an instance that skipped GetSharedInstance still has most of its dictionaries null.
    /// </summary>
    public GameInformationStorage() { }
    public bool _isInstalledRushStar = false;

    private string userID = string.Empty;
    private string userNickname = string.Empty;
    private string userNlabNickname = string.Empty;
    private string friendNlabNickname = string.Empty;
    private string userImgUrl = string.Empty;
    private int characterSelection = 0;
    /// <summary>
    /// Cached copy of the WaveScore preference; GetWaveScore re-reads PlayerPrefs on each call, so
    /// the stored preference, not this field, is what callers see.
    /// </summary>
    private int nWaveScore = 0;
    /// <summary>
    /// Cached copy of the TimeAttackScore preference, refreshed from PlayerPrefs by
    /// GetTimeAttackKillScore in the same way.
    /// </summary>
    private int nTimeAttackScore = 0;
    /// <summary>
    /// Selected pet, persisted under the currentPet key by SaveGameData and restored by
    /// LoadSavedInformation; SetPet changes it without saving.
    /// </summary>
    private int nPetType = 0;
    private int nGameTime = 0;
    private bool bIsReceiveMessage;
    private bool bIsReviewFinish = false;
    private bool bIsEquipAmosWeaponSkin = false;
    private bool bIsEquipAndraWeaponSkin = false;
    private PlayerObject playerFirst = null;
    private PlayerObject playerSecond = null;
    /// <summary>
    /// ID looked up by GetSelectedFriend, which searches the recommended list before favourites.
    /// </summary>
    private string stringSelectedFriendID = string.Empty;
    private Constants.GAME_TYPE gameType;
    /// <summary>
    /// Starts as NO_CHALLENGE until SetPrevStageResult replaces it.
    /// </summary>
    private Constants.PREVIOUS_STAGE_RESULT prevStageResult = Constants.PREVIOUS_STAGE_RESULT.NO_CHALLENGE;
    /// <summary>
    /// Defaults to the moment the component is constructed, until SetJoinDate replaces it.
    /// </summary>
    private DateTime joinDate = DateTime.Now;
    /// <summary>
    /// Flags set and read only through their paired Set and Get methods; nothing else in this class
    /// acts on them.
    /// </summary>
    private bool bIsAmosWeaponSetting = false;
    private bool bIsAndraWeaponSetting = false;
    private bool bIsAngelSetting = false;
    private bool bIsLastCharacterSetting = false;
    private bool bIsTimeAttackPointSetting = false;

    /// <summary>
    /// Per-battle counters for the result screen: the kill count and the damaged count feed
    /// GetCalcTimeAttackScore, best combo and best damage keep a running maximum, and each has its
    /// own reset path, either ResetNumberOfMonstersKilled or the isReset flag on its setter.
    /// </summary>
    private int nMonsterKillCntForTimeAttack = 0;
    private int nBestComboCnt = 0;
    private int nBestDamage = 0;
    private int nDamagedCnt = 0;
    private int nLastMonsterGroup = 0;

    /// <summary>
    /// Discount roll weights that add up to 100 (70 + 10 + 10 + 10); LoadDiscountChanceInfo
    /// reassigns the same figures and the four getters expose them.
    /// </summary>
    private float fChanceNothingDiscount = 70f;
    private float fChanceWeaponDiscount = 10f;
    private float fChanceAngelDiscount = 10f;
    private float fChancePotionDiscount = 10f;

    /// <summary>
    /// Notice URLs and textures are only appended, never removed or de-duplicated here; keeping the
    /// two lists index-aligned is up to the code that fills them.
    /// </summary>
    private List<string> noticeUrlList = new List<string>();
    private List<Texture2D> noticeTextureList = new List<Texture2D>();

    /// <summary>
    /// Assigned by LoadResultUrlInfo and returned unchanged by the four URL getters.
    /// </summary>
    private string stagePostingUrl = string.Empty;
    private string stageChallengeUrl = string.Empty;
    private string modePostingUrl = string.Empty;
    private string modeChallengeUrl = string.Empty;

    /// <summary>
    /// In-app goods tables keyed by each entry's nOriginIndex, filled from XML by InitGoodsInfo and
    /// extendable through the Set...Dict methods; Add throws on a repeated index and the getters
    /// throw for an unknown one.
    /// </summary>
    private Dictionary<int, InAppGoodsInfo> dictionaryInAppGoldInfo = new Dictionary<int, InAppGoodsInfo>();
    private Dictionary<int, InAppGoodsInfo> dictionaryInAppBlackSoulInfo = new Dictionary<int, InAppGoodsInfo>();
    private Dictionary<int, InAppGoodsInfo> dictionaryInAppRedSoulInfo = new Dictionary<int, InAppGoodsInfo>();

    /// <summary>
    /// Filled from DefineManager's comma-separated strings by Init and ReloadData: ten levels per
    /// weapon list and in the angel list, three skill levels per character, and ten misc counts. A
    /// stored weapon level above 999 moves that weapon up two levels in the attack formulas.
    /// </summary>
    private List<int> _amosWeaponList = new List<int>();
    private List<int> _andraWeaponList = new List<int>();
    private List<int> _angelList = new List<int>();
    private List<int> _amosSkillList = new List<int>();
    private List<int> _andraSkillList = new List<int>();
    /// <summary>
    /// Misc counts: entries 0 and 1 are the quantities raised by AddPotion and AddHolyGrail, and
    /// entries 2 to 9 are added in pairs to both characters' skill damage, HP, critical and evasion
    /// bonuses.
    /// </summary>
    private List<int> _miscList = new List<int>();
    /// <summary>
    /// Computed combat stats for the two characters keyed by (int)CharacterType; rebuilt from
    /// scratch by Init and ReloadData, so edits made through SetAtk, SetHP and the like last only
    /// until the next rebuild.
    /// </summary>
    private Dictionary<int, CharacterInformation> _characterDictionary = new Dictionary<int, CharacterInformation>();

    private bool _isFacebookLoggedIn;
    private CharacterType _currentCharacterType;
    /// <summary>
    /// Currency amounts held XOR-masked with Constants.davinci, the same encoded form DefineManager
    /// stores; the IsHave, Use and Add methods unmask before doing arithmetic, while GetGold,
    /// GetBlackSoul and GetRedSoul hand back the masked value.
    /// </summary>
    private int _gold;
    private int _blackSoul;
    private int _redSoul;
    /// <summary>
    /// Equipped weapon index for each character and the angel index shared by both, read from the
    /// eleventh entry of their DefineManager strings; indices 5 to 9 also grant a stat bonus during
    /// the stat rebuild.
    /// </summary>
    private int _amosEquipmentWeapon;
    private int _andraEquipmentWeapon;
    private int _equipmentAngel;

    /// <summary>
    /// Curve constants: weapon base attack is level × 45^1.34 (about 164.2 per level), weapon bonus
    /// scales with level^2.15, Andra multiplies Amos's weapon figures by 1.4, angel base is level ×
    /// 40^1.32 (about 130.2), and angel bonus scales with level^2.05.
    /// </summary>
    private const float AMOS_INDEX_X = 45f;
    private const float AMOS_INDEX_Y = 1.34f;
    private const float AMOS_INDEX_Z = 2.15f;
    private const float ANDRA_OFFSET = 1.4f;
    private const float ANGEL_INDEX_X = 40f;
    private const float ANGEL_INDEX_Y = 1.32f;
    private const float ANGEL_INDEX_Z = 2.05f;
    /// <summary>
    /// Flat base added to each skill's level term in GetAmosSkillAtk and GetAndraSkillAtk.
    /// </summary>
    private const int AMOS_SKILL_1_ATK = 90;
    private const int AMOS_SKILL_2_ATK = 30;
    private const int AMOS_SKILL_3_ATK = 110;
    private const int ANDRA_SKILL_1_ATK = 100;
    private const int ANDRA_SKILL_2_ATK = 250;
    private const int ANDRA_SKILL_3_ATK = 100;

    /// <summary>
    /// Progress per difficulty keyed by (int)DungeonType; CreateDictionaries seeds only
    /// SKULL_MOUNTAIN, ROCK_OF_REALITY and MOON_HILL with 0, so the getters throw for any other key
    /// while the setters would add it.
    /// </summary>
    private Dictionary<int, int> dictionaryClearedStageCount = null;
    private Dictionary<int, int> dictionaryCurrentStage = null;
    private Dictionary<int, int> dictionaryCurrentDungeon = null;

    /// <summary>
    /// Together these cap the stage count at 4 × 9 = 36 per difficulty and give 9 stages per
    /// dungeon for GetAvailableDungeonForDifficulty.
    /// </summary>
    private const int kNumberOfDungeons = 4;
    private const int kNumberOfStagesInDungeon = 9;

    /// <summary>
    /// Separate from _characterDictionary: holds two default CharacterInformation objects under
    /// keys 0 and 1 whose nWeaponType, nWeaponSkinType and _currentAngel are set by SetWeapon,
    /// SetWeaponSkin and SetAngelIndex and saved by SaveGameData; the stat rebuild never reads it.
    /// </summary>
    private Dictionary<int, CharacterInformation> dictionaryCharacters = null;
    private Dictionary<string, FriendInformation> dictionaryFriendFavourites = null; //친구목록 - 즐겨찾기에 등록된 친구들(민첩성 사유 수정)
    private Dictionary<string, FriendInformation> dictionaryFriendRecommends = null; //친구목록 - 최근까지 같이 게임을 했던 친구 정보
    private Dictionary<int, ItemInformation> dictionaryWeaponInformation = null;
    private Dictionary<int, ItemInformation> dictionaryPotionInformation = null;
    private Dictionary<int, ItemInformation> dictionaryPetInformation = null;
    /// <summary>
    /// Outer keys 0 and 1 are the character types; each inner map holds owned weapon levels from
    /// key 0 up to the loaded weapon count, and SetWeapons caps every level it writes at 999.
    /// </summary>
    private Dictionary<int, Dictionary<int, int>> dictionaryWeapons = null; //두 사람 모두 가지고 있는 무기를 저장
    private Dictionary<int, int> dictionaryPets = null;	//가지고 있는 펫을 저장
    private Dictionary<int, int> dictionaryPotions = null; //가지고 있는 포션 갯수
    private Dictionary<int, int> dictionarySkills = null; //가지고 있는 스킬을 저장
    private Dictionary<int, int> dictionaryFirstPlayerSkills = null;    // 멀티플레이 설정 스킬
    private Dictionary<int, int> dictionarySecondPlayerSkills = null;   // 멀티플레이 설정 스킬
    private Dictionary<int, int> dictionaryMonstersKilled = null;
    /// <summary>
    /// Stage number to difficulty value from the StageLevel resource; GetStageLevel throws for a
    /// stage the file did not list.
    /// </summary>
    private Dictionary<int, float> dictionaryStageLevels = null;
    private Dictionary<int, EvolveWeaponInformation> dictionaryAmosEvolveWeaponInformation = null;
    private Dictionary<int, EvolveWeaponInformation> dictionaryAndraEvolveWeaponInformation = null;
    /// <summary>
    /// Per-character kill counter for evolve missions, raised one kill at a time and cleared by
    /// InitEvolveMonsterKillAtOneStage; a character with no entry reads as 0.
    /// </summary>
    private Dictionary<int, int> dictionaryEvolveMonsterMissionKill = null;
    /// <summary>
    /// Both skin maps start with key 0 only; the Amos setter writes through the indexer and the
    /// Andra setter checks first, so either way a missing key is added, while both getters throw
    /// for a key never set.
    /// </summary>
    private Dictionary<int, int> dictionaryAmosWeaponSkin = null;
    private Dictionary<int, bool> dictionaryAndraWeaponSkin = null;
    private string[] commonProfileImgIDArray = null;
    private string[] commonProfileImgUrlArray = null;
    private Dictionary<string, MonsterInformation> dictionaryMonsterInformation = null;
    private bool bIsMultiGame = false;
    private EnemyPlayerStatus enemyPlayerStatus;
    /// <summary>
    /// Kept apart from the computed attack in _characterDictionary; only SetAngelAtk and the
    /// argument-less GetAngelAtk touch it, and that overload differs from GetAngelAtk(int), which
    /// computes an angel's base attack.
    /// </summary>
    private int nAngelAtk;

    /// <summary>
    /// Keyed by character type number; each value holds one list per attack or skill group from
    /// that character's XML. A type whose file is missing or lacks an Attacks element never gets a
    /// key, so indexing it throws.
    /// </summary>
    [HideInInspector]
    public Dictionary<int, List<CharacterAttackInformationList>> dictionaryCharacterAttackList = null;
    [HideInInspector]
    public Dictionary<int, List<CharacterAttackInformationList>> dictionaryCharacterSkillList = null;

    /// <summary>
    /// Public limits and friend-list sizes for other code to read; this class does not apply them
    /// itself. The two waits are in seconds: 3600, one hour, and 86400, one day.
    /// </summary>
    public int MAX_NUM_OF_POTIONS = 10;
    public int MAX_LEVEL_OF_SKILL = 10;
    public int MAX_LEVEL_OF_ANGEL = 999;
    public int MAX_LEVEL_OF_EQUIPMENT = 999;

    public int NUM_OF_FAVORITE_FRIENDS = 9;
    public int NUM_OF_RECOMMEND_FRIENDS = 10;

    public int NUM_OF_RECOMMEND_RAND_FRIENDS = 8;
    public int NUM_OF_RECOMMEND_PB_FRIENDS = 2;

    public float TIME_WATING_RECOMMEND_FRIEND = 60f * 60f;
    public float TIME_WATING_INVITE_FRIEND = 60 * 60 * 24;



    /// <summary>
    /// Single shared instance, created on first use by GetSharedInstance.
    /// </summary>
    private static GameInformationStorage sharedInstance = null;
    /// <summary>
    /// 이 메소드는 메인 화면에 필요한 각종 정보를 미리 초기화하는 메소드.
    /// </summary>
    public static GameInformationStorage GetSharedInstance() {

        // Created only on the first call: a new GameObject gets this component, InitInformation
        // creates the dictionaries and loads the XML tables, then Init reads equipment and
        // currencies from DefineManager and builds the stat cache. Later calls return the same
        // object.
        if (null == sharedInstance) {
            GameObject go = new GameObject();
            go.name = "GameInformationStorage";
            sharedInstance = go.AddComponent<GameInformationStorage>();
            sharedInstance.InitInformation();
            sharedInstance.Init();
            // Keeps the object across scene loads so the loaded tables and cached stats are not
            // rebuilt when scenes change.
            GameObject.DontDestroyOnLoad(go);
        }

        return sharedInstance;
    }

    /// <summary>
    /// Set to true by Init, including when Init returns early.
    /// </summary>
    bool _isNewVersion = false;
    public bool GetIsNewVersion() {
        return _isNewVersion;
    }

    /// <summary>
    /// Returns at once when the Amos weapon list already holds ten entries, the state a previous
    /// run leaves, so repeated calls do not reparse. Otherwise it does what ReloadData does and
    /// also loads the three masked currency amounts from DefineManager.
    /// </summary>
    public void Init() {
        _isNewVersion = true;
        if (_amosWeaponList.Count == 10) {
            return;
        }

        //Setting Character Module.
        {
            _amosWeaponList.Clear();
            _andraWeaponList.Clear();
            _angelList.Clear();
            _amosSkillList.Clear();
            _andraSkillList.Clear();
            _miscList.Clear();
            // Cleared here so the two Add calls at the end of the block cannot hit existing keys.
            _characterDictionary.Clear();
            // The defines are cast straight to int and kept masked; no unmasking happens here.
            _gold = (int)DefineManager.Instance().GetDefine(DefineType.EncryptGold);
            _blackSoul = (int)DefineManager.Instance().GetDefine(DefineType.EncryptBlacksoul);
            _redSoul = (int)DefineManager.Instance().GetDefine(DefineType.EncryptRedsoul);

            // Expects at least eleven comma-separated integers: the first ten are this character's
            // weapon levels and the eleventh its equipped weapon index. Fewer entries or a
            // non-number makes indexing or int.Parse throw, leaving the lists partly filled.
            string objstringAmosWeapon = DefineManager.Instance().GetDefine(DefineType.WeaponAmos) as string;
            string[] arrAmosWeapon = objstringAmosWeapon.Split(',');
            for (int i = 0; i < 10; i++)
                _amosWeaponList.Add(int.Parse(arrAmosWeapon[i]));
            _amosEquipmentWeapon = int.Parse(arrAmosWeapon[10]);

            string objstringAndraWeapon = DefineManager.Instance().GetDefine(DefineType.WeaponAndra) as string;
            string[] arrAndraWeapon = objstringAndraWeapon.Split(',');
            for (int i = 0; i < 10; i++)
                _andraWeaponList.Add(int.Parse(arrAndraWeapon[i]));      
            _andraEquipmentWeapon = int.Parse(arrAndraWeapon[10]);

            // The angel string has the same layout: ten levels, then the equipped angel index
            // shared by both characters.
            string objstringAngel = DefineManager.Instance().GetDefine(DefineType.Angel) as string;
            string[] arrAngel = objstringAngel.Split(',');
            for (int i = 0; i < 10; i++)
                _angelList.Add(int.Parse(arrAngel[i]));
            _equipmentAngel = int.Parse(arrAngel[10]);

            // Skill strings need at least three entries, one level per skill; entries after the
            // third are ignored.
            string objstringAmosSkill = DefineManager.Instance().GetDefine(DefineType.SkillAmos) as string;
            string[] arrAmosSkill = objstringAmosSkill.Split(',');
            for (int i = 0; i < 3; i++)
                _amosSkillList.Add(int.Parse(arrAmosSkill[i]));

            string objstringAndraSkill = DefineManager.Instance().GetDefine(DefineType.SkillAndra) as string;
            string[] arrAndraSkill = objstringAndraSkill.Split(',');
            for (int i = 0; i < 3; i++)
                _andraSkillList.Add(int.Parse(arrAndraSkill[i]));

            // The Potion define supplies the ten misc counts; AddPotion and AddHolyGrail rewrite
            // this same string.
            string objstringPotion = DefineManager.Instance().GetDefine(DefineType.Potion) as string;
            string[] arrPotion = objstringPotion.Split(',');
            for (int i = 0; i < 10; i++)
                _miscList.Add(int.Parse(arrPotion[i]));

            // Bonus accumulators, where ia_AddedHP is Amos's HP bonus. Skill damage is a
            // percentage later applied to attack; the others are added to the base stats.
            int ia_AddedAmosCritDamage = 0;
            int ia_AddedHP = 0;
            int ia_AddedAmosEvasion = 0;
            int ia_AddedAmosCritical = 0;
            int ia_AddedAmosSkillDamage = 0;
            int ia_AddedAndraHP = 0;
            int ia_AddedAndraEvasion = 0;
            int ia_AddedAndraCritical = 0;
            int ia_AddedAndraCritDamage = 0;
            int ia_AddedAndraSkillDamage = 0;

            // Only equipped weapon indices 5 to 9 give a bonus, one stat each: 5 adds 1 evasion, 6
            // adds 1 HP, 7 adds 5 skill damage, 8 adds 3 critical, 9 adds 50 critical damage;
            // lower indices add nothing.
            if (_amosEquipmentWeapon == 5) {
                ia_AddedAmosEvasion++;
            } else if (_amosEquipmentWeapon == 6) {
                ia_AddedHP++;
            } else if (_amosEquipmentWeapon == 7) {
                ia_AddedAmosSkillDamage += 5;
            } else if (_amosEquipmentWeapon == 8) {
                ia_AddedAmosCritical += 3;
            } else if (_amosEquipmentWeapon == 9) {
                ia_AddedAmosCritDamage += 50;
            }

            // Andra's weapon follows the same index-to-bonus table as Amos's.
            if (_andraEquipmentWeapon == 5) {
                ia_AddedAndraEvasion++;
            } else if (_andraEquipmentWeapon == 6) {
                ia_AddedAndraHP++;
            } else if (_andraEquipmentWeapon == 7) {
                ia_AddedAndraSkillDamage += 5;
            } else if (_andraEquipmentWeapon == 8) {
                ia_AddedAndraCritical += 3;
            } else if (_andraEquipmentWeapon == 9) {
                ia_AddedAndraCritDamage += 50;
            }

            // The angel grants its bonus to both characters; for index 7 it adds 1 skill damage
            // point where a weapon adds 5.
            if (_equipmentAngel == 5) {
                ia_AddedAmosEvasion++;
                ia_AddedAndraEvasion++;
            } else if (_equipmentAngel == 6) {
                ia_AddedHP++;
                ia_AddedAndraHP++;
            } else if (_equipmentAngel == 7) {
                ia_AddedAmosSkillDamage++;
                ia_AddedAndraSkillDamage++;
            } else if (_equipmentAngel == 8) {
                ia_AddedAmosCritical += 3;
                ia_AddedAndraCritical += 3;
            } else if (_equipmentAngel == 9) {
                ia_AddedAmosCritDamage += 50;
                ia_AddedAndraCritDamage += 50;
            }

            // Misc counts 2 and 3 add to skill damage, 4 and 5 to HP, 6 and 7 to critical, 8 and 9
            // to evasion, each for both characters; counts 0 and 1 do not touch stats.
            ia_AddedAmosSkillDamage += _miscList[2];
            ia_AddedAndraSkillDamage += _miscList[2];
            ia_AddedAmosSkillDamage += _miscList[3];
            ia_AddedAndraSkillDamage += _miscList[3];
            ia_AddedHP += _miscList[4];
            ia_AddedAndraHP += _miscList[4];
            ia_AddedHP += _miscList[5];
            ia_AddedAndraHP += _miscList[5];
            ia_AddedAmosCritical += _miscList[6];
            ia_AddedAndraCritical += _miscList[6];
            ia_AddedAmosCritical += _miscList[7];
            ia_AddedAndraCritical += _miscList[7];
            ia_AddedAmosEvasion += _miscList[8];
            ia_AddedAndraEvasion += _miscList[8];
            ia_AddedAmosEvasion += _miscList[9];
            ia_AddedAndraEvasion += _miscList[9];

            {

                // Attack before percentage bonuses is weapon base + weapon bonus + angel base +
                // angel bonus. With weapon and angel index 0 and every stored level 0, Amos gets
                // 164 + 1 + 130 + 1 = 296 and Andra 229 + 1 + 130 + 1 = 361.
                int AmosAtk = GetWeaponAtk(CharacterType.AMOS, _amosEquipmentWeapon) + GetWeaponBonusAtk(CharacterType.AMOS, _amosEquipmentWeapon) + GetAngelAtk(_equipmentAngel) + GetAngelBonusAtk(_equipmentAngel);
                int AndraAtk = GetWeaponAtk(CharacterType.ANDRA, _andraEquipmentWeapon) + GetWeaponBonusAtk(CharacterType.ANDRA, _andraEquipmentWeapon) + GetAngelAtk(_equipmentAngel) + GetAngelBonusAtk(_equipmentAngel);

                CharacterInformation AmosInfo = new CharacterInformation();
                AmosInfo._type = CharacterType.AMOS;
                // Skill damage raises attack by that many percent, truncated: 296 with a 5 point
                // bonus becomes (int)(296 + 14.8) = 310.
                AmosInfo.nAttack = (int)(AmosAtk + (AmosAtk * ia_AddedAmosSkillDamage * 0.01f));
                // Base stats before bonuses: Amos has 15 HP, 7 evasion, 7 critical and 150
                // critical damage; Andra below uses 15, 5, 5 and 150.
                AmosInfo.nHP = 15 + ia_AddedHP;
                AmosInfo.nEvasion = 7 + ia_AddedAmosEvasion;
                AmosInfo.nCritical = 7 + ia_AddedAmosCritical;
                AmosInfo.nCriticalDamage = 150 + ia_AddedAmosCritDamage;
                // Skin types are set to 0 on every rebuild, so a skin stored on an earlier stat
                // object is not carried over.
                AmosInfo.nWeaponSkinType = 0;
                AmosInfo.nBodySkinType = 0;
                AmosInfo._currentAngel = _equipmentAngel;
                AmosInfo._currentWeapon = _amosEquipmentWeapon;

                CharacterInformation AndraInfo = new CharacterInformation();
                AndraInfo._type = CharacterType.ANDRA;
                AndraInfo.nAttack = (int)(AndraAtk + (AndraAtk * ia_AddedAndraSkillDamage * 0.01f));
                AndraInfo.nHP = 15 + ia_AddedAndraHP;
                AndraInfo.nEvasion = 5 + ia_AddedAndraEvasion;
                AndraInfo.nCritical = 5 + ia_AddedAndraCritical;
                AndraInfo.nCriticalDamage = 150 + ia_AddedAndraCritDamage;
                AndraInfo.nWeaponSkinType = 0;
                AndraInfo.nBodySkinType = 0;
                AndraInfo._currentAngel = _equipmentAngel;
                AndraInfo._currentWeapon = _andraEquipmentWeapon;

                _characterDictionary.Add((int)CharacterType.AMOS, AmosInfo);
                _characterDictionary.Add((int)CharacterType.ANDRA, AndraInfo);
            }
        }
    }




    /// <summary>
    /// Reparses every equipment, skill and misc string from DefineManager and rebuilds both
    /// characters' stats by the same rules as Init, without reloading currencies and without Init's
    /// early return. Any object stored by SetCharacterInfo, or edited by SetAtk and the like, is
    /// replaced.
    /// </summary>
    public void ReloadData() {
        _amosWeaponList.Clear();
        _andraWeaponList.Clear();
        _angelList.Clear();
        _amosSkillList.Clear();
        _andraSkillList.Clear();
        _miscList.Clear();

        string objstringAmosWeapon = DefineManager.Instance().GetDefine(DefineType.WeaponAmos) as string;
        string[] arrAmosWeapon = objstringAmosWeapon.Split(',');
        for (int i = 0; i < 10; i++)
            _amosWeaponList.Add(int.Parse(arrAmosWeapon[i]));
        _amosEquipmentWeapon = int.Parse(arrAmosWeapon[10]);

        string objstringAndraWeapon = DefineManager.Instance().GetDefine(DefineType.WeaponAndra) as string;
        string[] arrAndraWeapon = objstringAndraWeapon.Split(',');
        for (int i = 0; i < 10; i++)
            _andraWeaponList.Add(int.Parse(arrAndraWeapon[i]));
        _andraEquipmentWeapon = int.Parse(arrAndraWeapon[10]);

        string objstringAngel = DefineManager.Instance().GetDefine(DefineType.Angel) as string;
        string[] arrAngel = objstringAngel.Split(',');
        for (int i = 0; i < 10; i++)
            _angelList.Add(int.Parse(arrAngel[i]));
        _equipmentAngel = int.Parse(arrAngel[10]);

        string objstringAmosSkill = DefineManager.Instance().GetDefine(DefineType.SkillAmos) as string;
        string[] arrAmosSkill = objstringAmosSkill.Split(',');
        for (int i = 0; i < 3; i++)
            _amosSkillList.Add(int.Parse(arrAmosSkill[i]));

        string objstringAndraSkill = DefineManager.Instance().GetDefine(DefineType.SkillAndra) as string;
        string[] arrAndraSkill = objstringAndraSkill.Split(',');
        for (int i = 0; i < 3; i++)
            _andraSkillList.Add(int.Parse(arrAndraSkill[i]));

        string objstringPotion = DefineManager.Instance().GetDefine(DefineType.Potion) as string;
        string[] arrPotion = objstringPotion.Split(',');
        for (int i = 0; i < 10; i++)
            _miscList.Add(int.Parse(arrPotion[i]));

        int ia_AddedAmosCritDamage = 0;
        int ia_AddedHP = 0;
        int ia_AddedAmosEvasion = 0;
        int ia_AddedAmosCritical = 0;
        int ia_AddedAmosSkillDamage = 0;
        int ia_AddedAndraHP = 0;
        int ia_AddedAndraEvasion = 0;
        int ia_AddedAndraCritical = 0;
        int ia_AddedAndraCritDamage = 0;
        int ia_AddedAndraSkillDamage = 0;

        if (_amosEquipmentWeapon == 5) {
            ia_AddedAmosEvasion++;
        } else if (_amosEquipmentWeapon == 6) {
            ia_AddedHP++;
        } else if (_amosEquipmentWeapon == 7) {
            ia_AddedAmosSkillDamage += 5;
        } else if (_amosEquipmentWeapon == 8) {
            ia_AddedAmosCritical += 3;
        } else if (_amosEquipmentWeapon == 9) {
            ia_AddedAmosCritDamage += 50;
        }

        if (_andraEquipmentWeapon == 5) {
            ia_AddedAndraEvasion++;
        } else if (_andraEquipmentWeapon == 6) {
            ia_AddedAndraHP++;
        } else if (_andraEquipmentWeapon == 7) {
            ia_AddedAndraSkillDamage += 5;
        } else if (_andraEquipmentWeapon == 8) {
            ia_AddedAndraCritical += 3;
        } else if (_andraEquipmentWeapon == 9) {
            ia_AddedAndraCritDamage += 50;
        }

        if (_equipmentAngel == 5) {
            ia_AddedAmosEvasion++;
            ia_AddedAndraEvasion++;
        } else if (_equipmentAngel == 6) {
            ia_AddedHP++;
            ia_AddedAndraHP++;
        } else if (_equipmentAngel == 7) {
            ia_AddedAmosSkillDamage++;
            ia_AddedAndraSkillDamage++;
        } else if (_equipmentAngel == 8) {
            ia_AddedAmosCritical += 3;
            ia_AddedAndraCritical += 3;
        } else if (_equipmentAngel == 9) {
            ia_AddedAmosCritDamage += 50;
            ia_AddedAndraCritDamage += 50;
        }

        ia_AddedAmosSkillDamage += _miscList[2];
        ia_AddedAndraSkillDamage += _miscList[2];
        ia_AddedAmosSkillDamage += _miscList[3];
        ia_AddedAndraSkillDamage += _miscList[3];
        ia_AddedHP += _miscList[4];
        ia_AddedAndraHP += _miscList[4];
        ia_AddedHP += _miscList[5];
        ia_AddedAndraHP += _miscList[5];
        ia_AddedAmosCritical += _miscList[6];
        ia_AddedAndraCritical += _miscList[6];
        ia_AddedAmosCritical += _miscList[7];
        ia_AddedAndraCritical += _miscList[7];
        ia_AddedAmosEvasion += _miscList[8];
        ia_AddedAndraEvasion += _miscList[8];
        ia_AddedAmosEvasion += _miscList[9];
        ia_AddedAndraEvasion += _miscList[9];

        {
            // The lists are cleared at the start but the stat cache only here, after all parsing
            // succeeded, so a parse failure above leaves the previous stat objects in place.
            _characterDictionary.Clear();
            int AmosAtk = GetWeaponAtk(CharacterType.AMOS, _amosEquipmentWeapon) + GetWeaponBonusAtk(CharacterType.AMOS, _amosEquipmentWeapon) + GetAngelAtk(_equipmentAngel) + GetAngelBonusAtk(_equipmentAngel);
            int AndraAtk = GetWeaponAtk(CharacterType.ANDRA, _andraEquipmentWeapon) + GetWeaponBonusAtk(CharacterType.ANDRA, _andraEquipmentWeapon) + GetAngelAtk(_equipmentAngel) + GetAngelBonusAtk(_equipmentAngel);

            CharacterInformation AmosInfo = new CharacterInformation();
            AmosInfo._type = CharacterType.AMOS;
            AmosInfo.nAttack = (int)(AmosAtk + (AmosAtk * ia_AddedAmosSkillDamage * 0.01f));
            AmosInfo.nHP = 15 + ia_AddedHP;
            AmosInfo.nEvasion = 7 + ia_AddedAmosEvasion;
            AmosInfo.nCritical = 7 + ia_AddedAmosCritical;
            AmosInfo.nCriticalDamage = 150 + ia_AddedAmosCritDamage;
            AmosInfo.nWeaponSkinType = 0;
            AmosInfo.nBodySkinType = 0;
            AmosInfo._currentAngel = _equipmentAngel;
            AmosInfo._currentWeapon = _amosEquipmentWeapon;

            CharacterInformation AndraInfo = new CharacterInformation();
            AndraInfo._type = CharacterType.ANDRA;
            AndraInfo.nAttack = (int)(AndraAtk + (AndraAtk * ia_AddedAndraSkillDamage * 0.01f));
            AndraInfo.nHP = 15 + ia_AddedAndraHP;
            AndraInfo.nEvasion = 5 + ia_AddedAndraEvasion;
            AndraInfo.nCritical = 5 + ia_AddedAndraCritical;
            AndraInfo.nCriticalDamage = 150 + ia_AddedAndraCritDamage;
            AndraInfo.nWeaponSkinType = 0;
            AndraInfo.nBodySkinType = 0;
            AndraInfo._currentAngel = _equipmentAngel;
            AndraInfo._currentWeapon = _andraEquipmentWeapon;

            _characterDictionary.Add((int)CharacterType.AMOS, AmosInfo);
            _characterDictionary.Add((int)CharacterType.ANDRA, AndraInfo);
        }
    }

    #region @ForCharacter SETTING
    public void SetCurrentCharacterType(CharacterType type) {
        _currentCharacterType = type;
    }

    public CharacterType GetCurrentCharacterType() {
        return _currentCharacterType;
    }

    /// <summary>
    /// Unmasks the stored amount before comparing, so a balance equal to the price counts as
    /// enough.
    /// </summary>
    public bool IsHaveGold(int price) {
        return (_gold ^ Constants.davinci) >= price;
    }

    public bool IsHaveBlackSoul(int price) {
        return (_blackSoul ^ Constants.davinci) >= price;
    }

    public bool IsHaveRedSoul(int price) {
        return (_redSoul ^ Constants.davinci) >= price;
    }

    /// <summary>
    /// Unmask, subtract, re-mask, then persist the masked value to DefineManager so Init reads it
    /// back in the same form. No balance check is made here; IsHaveGold is the separate check.
    /// </summary>
    public void UseGold(int price) {
        _gold = ((_gold ^ Constants.davinci) - price) ^ Constants.davinci;
        DefineManager.Instance().SetDefine(DefineType.EncryptGold, _gold);
    }

    /// <summary>
    /// Same unmask, subtract, re-mask and persist sequence as UseGold, for black soul.
    /// </summary>
    public void UseBlackSoul(int price) {
        _blackSoul = ((_blackSoul ^ Constants.davinci) - price) ^ Constants.davinci;
        DefineManager.Instance().SetDefine(DefineType.EncryptBlacksoul, _blackSoul);
    }

    /// <summary>
    /// Same sequence as UseGold, for red soul.
    /// </summary>
    public void UseRedSoul(int price) {
        _redSoul = ((_redSoul ^ Constants.davinci) - price) ^ Constants.davinci;
        DefineManager.Instance().SetDefine(DefineType.EncryptRedsoul, _redSoul);
    }

    /// <summary>
    /// Mirror of UseGold with addition: a plain balance of 100 plus 50 is stored as 150 masked and
    /// persisted.
    /// </summary>
    public void AddGold(int amount) {
        _gold = ((_gold ^ Constants.davinci) + amount) ^ Constants.davinci;
        DefineManager.Instance().SetDefine(DefineType.EncryptGold, _gold);
    }

    public void AddBlackSoul(int amount) {
        _blackSoul = ((_blackSoul ^ Constants.davinci) + amount) ^ Constants.davinci;
        DefineManager.Instance().SetDefine(DefineType.EncryptBlacksoul, _blackSoul);
    }

    public void AddRedSoul(int amount) {
        _redSoul = ((_redSoul ^ Constants.davinci) + amount) ^ Constants.davinci;
        DefineManager.Instance().SetDefine(DefineType.EncryptRedsoul, _redSoul);
    }

    /// <summary>
    /// Rebuilds the Potion define with misc entry 0 raised by amount and every other entry copied,
    /// then calls ReloadData so the lists and stats match the new string. For counts 3, 0, 0 and so
    /// on, amount 2 gives a string starting 5, 0, 0.
    /// </summary>
    public void AddPotion(int amount) {
        string _changedData = string.Empty;

        for (int i = 0; i < GetMiscList().Count; i++) {
            if (i == 0) {
                _changedData += (GetMiscList()[i] + amount).ToString();
            } else {
                _changedData += GetMiscList()[i].ToString();
            }
            // Separators follow only the first nine entries, so ten values leave no trailing
            // comma; the space after each comma is accepted by int.Parse when ReloadData reads the
            // string back.
            if (i < 9)
                _changedData += ", ";
        }

        DefineManager.Instance().SetDefine(DefineType.Potion, _changedData);
        ReloadData();
    }

    /// <summary>
    /// Same rebuild as AddPotion, but raises misc entry 1 instead of entry 0.
    /// </summary>
    public void AddHolyGrail(int amount) {
        string _changedData = string.Empty;

        for (int i = 0; i < GetMiscList().Count; i++) {
            if (i == 1) {
                _changedData += (GetMiscList()[i] + amount).ToString();
            } else {
                _changedData += GetMiscList()[i].ToString();
            }
            if (i < 9)
                _changedData += ", ";
        }

        DefineManager.Instance().SetDefine(DefineType.Potion, _changedData);
        ReloadData();
    }

    /// <summary>
    /// Any type other than AMOS selects Andra's data, here and in the other character switches
    /// below.
    /// </summary>
    public List<int> GetCurrentCharacterWeaponList() {
        return (_currentCharacterType == CharacterType.AMOS) ? _amosWeaponList : _andraWeaponList;
    }

    public List<int> GetWeaponList(CharacterType type) {
        return (type == CharacterType.AMOS) ? _amosWeaponList : _andraWeaponList;
    }

    public List<int> GetAngelList() {
        return _angelList;
    }

    public List<int> GetAmosSkillList() {
        return _amosSkillList;
    }

    public List<int> GetAndraSkillList() {
        return _andraSkillList;
    }

    public List<int> GetMiscList() {
        return _miscList;
    }

    public int GetCurrentCharacterEquipmentWeapon() {
        return (_currentCharacterType == CharacterType.AMOS) ? _amosEquipmentWeapon : _andraEquipmentWeapon;
    }

    public int GetEquipmentWeapon(CharacterType type) {
        return (type == CharacterType.AMOS) ? _amosEquipmentWeapon : _andraEquipmentWeapon;
    }

    public int GetEquipmentAngel() {
        return _equipmentAngel;
    }

    /// <summary>
    /// Base weapon attack: level is index + 1, two more if the stored level is above 999. Amos
    /// index 2 at a normal level gives (int)(3 × 164.17) = 492; Andra applies the 1.4 factor before
    /// truncating, giving 689.
    /// </summary>
    public int GetWeaponAtk(CharacterType type, int index) {
        int Level = index + 1;

        if (GetWeaponList(type)[index] > 999) {
            Level += 2;
        }

        return (type == CharacterType.AMOS) ? (int)(Level * Mathf.Pow(AMOS_INDEX_X, AMOS_INDEX_Y)) : (int)(Level * Mathf.Pow(AMOS_INDEX_X, AMOS_INDEX_Y) * ANDRA_OFFSET);
    }

    /// <summary>
    /// Upgrade bonus: the stored level, minus 1000 when above 999 and counted as 1 when 0, plus
    /// addLevel for previews, times the weapon level raised to 2.15. Amos index 2 at stored level 4
    /// gives 4 × (int)10.61 = 40; Andra gives 4 × (int)(10.61 × 1.4) = 4 × 14 = 56.
    /// </summary>
    public int GetWeaponBonusAtk(CharacterType type, int index, int addLevel = 0) {
        int Level = index + 1;
        if (GetWeaponList(type)[index] > 999) {
            Level += 2;
        }

        int RaiseLevel = GetWeaponList(type)[index] > 999 ? GetWeaponList(type)[index] - 1000 : GetWeaponList(type)[index];
        RaiseLevel = RaiseLevel == 0 ? 1 : RaiseLevel;
        RaiseLevel += addLevel;

        // Amos truncates the power before multiplying; Andra truncates only after applying the 1.4
        // factor, so its result is not exactly 1.4 times Amos's.
        return (type == CharacterType.AMOS) ? RaiseLevel * (int)Mathf.Pow(Level, AMOS_INDEX_Z) : RaiseLevel * (int)(Mathf.Pow(Level, AMOS_INDEX_Z) * ANDRA_OFFSET);
    }

    /// <summary>
    /// Angel base attack: (index + 1) × 40^1.32, about 130 per level; index 0 gives 130 and index 2
    /// gives 390.
    /// </summary>
    public int GetAngelAtk(int index) {
        int Level = index + 1;
        return (int)(Level * Mathf.Pow(ANGEL_INDEX_X, ANGEL_INDEX_Y));
    }

    /// <summary>
    /// Angel bonus: stored angel level + 1 + addLevel, times (index + 1)^2.05 truncated, so stored
    /// level 0 still counts as 1. Index 2 at stored level 4 gives 5 × (int)9.51 = 45.
    /// </summary>
    public int GetAngelBonusAtk(int index, int addLevel = 0) {
        int Level = index + 1;
        int RaiseLevel = GetAngelList()[index] + 1;
        RaiseLevel += addLevel;

        return RaiseLevel * (int)Mathf.Pow(Level, ANGEL_INDEX_Z);
    }

    /// <summary>
    /// Skill attack from stored level L: skill 0 gives L + 1 + 90, skill 1 gives 5(L + 1) + 30,
    /// skill 2 gives 2(L + 1) + 110, so level 2 yields 93, 45 and 116. Any other index returns 0.
    /// </summary>
    public int GetAmosSkillAtk(int index) {
        int atk = 0;

        switch (index) {
            case 0: atk = _amosSkillList[index] + 1 + AMOS_SKILL_1_ATK; break;
            case 1: atk = 5 * (_amosSkillList[index] + 1) + AMOS_SKILL_2_ATK; break;
            case 2: atk = 2 * (_amosSkillList[index] + 1) + AMOS_SKILL_3_ATK; break;
        }

        return atk;
    }

    /// <summary>
    /// Same shape with Andra's bases 100, 250 and 100: level 2 yields 103, 265 and 106.
    /// </summary>
    public int GetAndraSkillAtk(int index) {
        int atk = 0;

        switch (index) {
            case 0: atk = _andraSkillList[index] + 1 + ANDRA_SKILL_1_ATK; break;
            case 1: atk = 5 * (_andraSkillList[index] + 1) + ANDRA_SKILL_2_ATK; break;
            case 2: atk = 2 * (_andraSkillList[index] + 1) + ANDRA_SKILL_3_ATK; break;
        }

        return atk;
    }

    /// <summary>
    /// One field backs both the difficulty and the selected dungeon type: SetCurrentDifficulty and
    /// SetSelectedDungeonType write it, GetStageDifficulty and GetSelectedDungeonType read it, and
    /// GetDifficultyPoint indexes the score table with it.
    /// </summary>
    DungeonType _selectedDungeonType;
    int _selectedDungeonStage = 0;
    int _selectedDungeonIndex = 0;
    public void SetCurrentDifficulty(DungeonType type) {
        _selectedDungeonType = type;
    }
    public DungeonType GetStageDifficulty() {
        return _selectedDungeonType;
    }

    public void SetSelectedDungeonType(DungeonType type) {
        _selectedDungeonType = type;
    }

    public DungeonType GetSelectedDungeonType() {
        return _selectedDungeonType;
    }

    public void SetSelectedDungeonStage(int stage) {
        _selectedDungeonStage = stage;
    }

    public int GetSelectedDungeonStage() {
        return _selectedDungeonStage;
    }

    public void SetSelectedDungeonIndex(int index) {
        _selectedDungeonIndex = index;
    }

    public int GetSelectedDungeonIndex() {
        return _selectedDungeonIndex;
    }

    /// <summary>
    /// Holds the scene type given to SetNextScene until GetNextScene reads it.
    /// </summary>
    SceneManager.SceneType _nextScene;
    public void SetNextScene(SceneManager.SceneType nextScene) {
        _nextScene = nextScene;
    }
    public SceneManager.SceneType GetNextScene() {
        return _nextScene;
    }

    /// <summary>
    /// Payment-in-progress flag; the setter logs every change to the Unity console.
    /// </summary>
    bool _isPayment = false;
    public void SetPayMent(bool isPayment) 
    {
        Debug.Log("SetPayMent " + isPayment);
        _isPayment = isPayment;
    }
    public bool GetPayMent()
    {
        return _isPayment;
    }
    #endregion

    #region @INIT INFORMATION
    /// <summary>
    /// Order matters: CreateDictionaries runs first because every loader adds into those
    /// dictionaries, and LoadWeapons and LoadPets run before InitDictionaryValues, which sizes the
    /// owned weapon and pet maps from their counts. InitGoodsInfo fills dictionaries made by field
    /// initializers, so it does not depend on the rest.
    /// </summary>
    private void InitInformation() {
        CreateDictionaries();
        // Loads four files: attacks and skills for each character type, keyed by the type's
        // integer value.
        LoadCharacterAttacks((int)CharacterType.AMOS, true);
        LoadCharacterAttacks((int)CharacterType.ANDRA, true);
        LoadCharacterAttacks((int)CharacterType.AMOS, false);
        LoadCharacterAttacks((int)CharacterType.ANDRA, false);
        LoadMonsters();
        LoadWeapons();
        LoadItems();
        LoadPets();
        InitDictionaryValues();
        LoadStageLevel();
        LoadAmosEvolveWeaponInfo();
        LoadAndraEvolveWeaponInfo();
        LoadDiscountChanceInfo();
        LoadResultUrlInfo();
        InitGoodsInfo();
    }

    /// <summary>
    /// 인앱 상품 항목들의 정보를 초기화 하는 메소드
    /// </summary>
    private void InitGoodsInfo() {
        // Gold
        string f_GoldInfoXmlPath = "InformationXML/GoodsGold";
        // Reads three resources in turn; a missing gold file returns before black soul and red
        // soul are read, and a missing black soul file skips red soul. Fields are taken by child
        // position, so each item must list index, event type, rate, price, reward and pay code in
        // that order.
        TextAsset GoldInfoTextAsset = (TextAsset)Resources.Load(f_GoldInfoXmlPath);
        if (null == GoldInfoTextAsset) {
            Debug.Log("No Goods Info!");
            return;
        }

        XmlDocument GoldInfoDoc = new XmlDocument();
        GoldInfoDoc.LoadXml(GoldInfoTextAsset.text);

        string strGold = "Gold";

        XmlNodeList GoldInfoNode = GoldInfoDoc.GetElementsByTagName(strGold);
        foreach (XmlNode GoldInfoNodes in GoldInfoNode) {
            XmlNodeList GoldInfo = GoldInfoNodes.ChildNodes;

            foreach (XmlNode childNode in GoldInfo) {
                InAppGoodsInfo _goldInfo = new InAppGoodsInfo();
                _goldInfo.nOriginIndex = int.Parse(childNode.ChildNodes[0].InnerText);
                _goldInfo.nEventType = int.Parse(childNode.ChildNodes[1].InnerText);
                _goldInfo.nEventRate = int.Parse(childNode.ChildNodes[2].InnerText);
                _goldInfo.nEventPrice = int.Parse(childNode.ChildNodes[3].InnerText);
                _goldInfo.nEventReward = int.Parse(childNode.ChildNodes[4].InnerText);
                _goldInfo.stringPayCode = childNode.ChildNodes[5].InnerText;
                // Add throws if two items share an index.
                dictionaryInAppGoldInfo.Add(_goldInfo.nOriginIndex, _goldInfo);
            }
        }

        // Black Soul
        string f_BlackSoulInfoXmlPath = "InformationXML/GoodsBlackSoul";
        TextAsset BlackSoulInfoTextAsset = (TextAsset)Resources.Load(f_BlackSoulInfoXmlPath);
        if (null == BlackSoulInfoTextAsset) {
            Debug.Log("No Goods BlackSoul Info!");
            return;
        }

        XmlDocument BlackSoulInfoDoc = new XmlDocument();
        BlackSoulInfoDoc.LoadXml(BlackSoulInfoTextAsset.text);

        string strBlackSoul = "BlackSoul";

        XmlNodeList BlackSoulNode = BlackSoulInfoDoc.GetElementsByTagName(strBlackSoul);
        foreach (XmlNode BlackSoulInfoNodes in BlackSoulNode) {
            XmlNodeList BlackSoulInfo = BlackSoulInfoNodes.ChildNodes;

            foreach (XmlNode childNode in BlackSoulInfo) {
                InAppGoodsInfo _blackSoulInfo = new InAppGoodsInfo();
                _blackSoulInfo.nOriginIndex = int.Parse(childNode.ChildNodes[0].InnerText);
                _blackSoulInfo.nEventType = int.Parse(childNode.ChildNodes[1].InnerText);
                _blackSoulInfo.nEventRate = int.Parse(childNode.ChildNodes[2].InnerText);
                _blackSoulInfo.nEventPrice = int.Parse(childNode.ChildNodes[3].InnerText);
                _blackSoulInfo.nEventReward = int.Parse(childNode.ChildNodes[4].InnerText);
                _blackSoulInfo.stringPayCode = childNode.ChildNodes[5].InnerText;
                dictionaryInAppBlackSoulInfo.Add(_blackSoulInfo.nOriginIndex, _blackSoulInfo);
            }
        }

        // RedSoul
        string f_RedSoulInfoXmlPath = "InformationXML/GoodsRedSoul";
        TextAsset RedSoulInfoTextAsset = (TextAsset)Resources.Load(f_RedSoulInfoXmlPath);
        if (null == RedSoulInfoTextAsset) {
            Debug.Log("No Goods BlackSoul Info!");
            return;
        }

        XmlDocument RedSoulInfoDoc = new XmlDocument();
        RedSoulInfoDoc.LoadXml(RedSoulInfoTextAsset.text);

        string strRedSoul = "RedSoul";

        XmlNodeList RedSoulNode = RedSoulInfoDoc.GetElementsByTagName(strRedSoul);
        foreach (XmlNode redSoulInfoNodes in RedSoulNode) {
            XmlNodeList redSoulInfo = redSoulInfoNodes.ChildNodes;

            foreach (XmlNode childNode in redSoulInfo) {
                InAppGoodsInfo _redSoulInfo = new InAppGoodsInfo();
                _redSoulInfo.nOriginIndex = int.Parse(childNode.ChildNodes[0].InnerText);
                _redSoulInfo.nEventType = int.Parse(childNode.ChildNodes[1].InnerText);
                _redSoulInfo.nEventRate = int.Parse(childNode.ChildNodes[2].InnerText);
                _redSoulInfo.nEventPrice = int.Parse(childNode.ChildNodes[3].InnerText);
                // Red soul items carry an extra float price, parsed with the invariant culture at
                // position 4, so reward and pay code sit at positions 5 and 6.
                _redSoulInfo._iosPrice = float.Parse(childNode.ChildNodes[4].InnerText, CultureInfo.InvariantCulture) ;
                _redSoulInfo.nEventReward = int.Parse(childNode.ChildNodes[5].InnerText);
                _redSoulInfo.stringPayCode = childNode.ChildNodes[6].InnerText;
                dictionaryInAppRedSoulInfo.Add(_redSoulInfo.nOriginIndex, _redSoulInfo);
            }
        }
    }


    /// <summary>
    /// Creates every dictionary the loaders fill; the progress maps get one 0 entry per difficulty
    /// and the kill map one 0 entry per monster grade.
    /// </summary>
    private void CreateDictionaries() {
        dictionaryClearedStageCount = new Dictionary<int, int>();
        dictionaryClearedStageCount.Add((int)DungeonType.SKULL_MOUNTAIN, 0);
        dictionaryClearedStageCount.Add((int)DungeonType.ROCK_OF_REALITY, 0);
        dictionaryClearedStageCount.Add((int)DungeonType.MOON_HILL, 0);

        dictionaryCurrentStage = new Dictionary<int, int>();
        dictionaryCurrentStage.Add((int)DungeonType.SKULL_MOUNTAIN, 0);
        dictionaryCurrentStage.Add((int)DungeonType.ROCK_OF_REALITY, 0);
        dictionaryCurrentStage.Add((int)DungeonType.MOON_HILL, 0);

        dictionaryCurrentDungeon = new Dictionary<int, int>();
        dictionaryCurrentDungeon.Add((int)DungeonType.SKULL_MOUNTAIN, 0);
        dictionaryCurrentDungeon.Add((int)DungeonType.ROCK_OF_REALITY, 0);
        dictionaryCurrentDungeon.Add((int)DungeonType.MOON_HILL, 0);

        // ResetNumberOfMonstersKilled, GetStageScore and GetMonsterScore walk this map by integer
        // i from 0 to Count - 1, so the four grades are expected to be the values 0 to 3, matching
        // the Constants.MonsterScore indices.
        dictionaryMonstersKilled = new Dictionary<int, int>();
        dictionaryMonstersKilled.Add((int)MonsterGrade.GENERAL, 0);
        dictionaryMonstersKilled.Add((int)MonsterGrade.ELITE, 0);
        dictionaryMonstersKilled.Add((int)MonsterGrade.DIRECTOR, 0);
        dictionaryMonstersKilled.Add((int)MonsterGrade.BOSS, 0);

        dictionaryAmosWeaponSkin = new Dictionary<int, int>();
        // Loops bounded by 1 add only key 0 to each skin map.
        for (int i = 0; i < 1; ++i) {
            dictionaryAmosWeaponSkin.Add(i, 0);
        }

        dictionaryAndraWeaponSkin = new Dictionary<int, bool>();
        for (int i = 0; i < 1; ++i) {
            dictionaryAndraWeaponSkin.Add(i, false);
        }

        dictionaryMonsterInformation = new Dictionary<string, MonsterInformation>();
        dictionaryWeaponInformation = new Dictionary<int, ItemInformation>();
        dictionaryPotionInformation = new Dictionary<int, ItemInformation>();
        dictionaryPetInformation = new Dictionary<int, ItemInformation>();
        dictionaryFriendRecommends = new Dictionary<string, FriendInformation>();
        dictionaryFriendFavourites = new Dictionary<string, FriendInformation>();
        dictionaryWeapons = new Dictionary<int, Dictionary<int, int>>();
        dictionaryPotions = new Dictionary<int, int>();
        dictionaryPets = new Dictionary<int, int>();
        dictionarySkills = new Dictionary<int, int>();
        dictionaryFirstPlayerSkills = new Dictionary<int, int>();
        dictionarySecondPlayerSkills = new Dictionary<int, int>();
        dictionaryCharacters = new Dictionary<int, CharacterInformation>();
        // 진화 체크를 위한 정보
        dictionaryStageLevels = new Dictionary<int, float>();
        dictionaryAmosEvolveWeaponInformation = new Dictionary<int, EvolveWeaponInformation>();
        dictionaryAndraEvolveWeaponInformation = new Dictionary<int, EvolveWeaponInformation>();
        dictionaryEvolveMonsterMissionKill = new Dictionary<int, int>();

        dictionaryCharacterAttackList = new Dictionary<int, List<CharacterAttackInformationList>>();
        dictionaryCharacterSkillList = new Dictionary<int, List<CharacterAttackInformationList>>();
    }
    
    /// <summary>
    /// Seeds owned-item maps with zeros. Weapon and pet maps get keys 0 through the loaded count
    /// inclusive, one more than the number of entries: with ten weapons loaded each character gets
    /// keys 0 to 10, and a missing file leaves only key 0.
    /// </summary>
    private void InitDictionaryValues() {
        for (int i = 0; i < 2; ++i) {
            Dictionary<int, int> subDictionary = new Dictionary<int, int>();
            for (int j = 0; j <= dictionaryWeaponInformation.Count; ++j) {
                subDictionary.Add(j, 0);
            }
            dictionaryWeapons.Add(i, subDictionary);
        }

        // Ten potion slots, keys 0 to 9.
        for (int i = 0; i < 10; ++i) {
            dictionaryPotions.Add(i, 0);
        }

        for (int i = 0; i <= dictionaryPetInformation.Count; ++i) {
            dictionaryPets.Add(i, 0);
        }

        // Seven skill slots, keys 0 to 6; SetSkills writes only 0 to 5.
        for (int i = 0; i <= 6; ++i) {
            dictionarySkills.Add(i, 0);
        }

        // Two default character entries under keys 0 and 1, which the CharacterType casts used by
        // SaveGameData and SetAngelIndex must match.
        for (int i = 0; i < 2; ++i) {
            CharacterInformation newCharacterInformation = new CharacterInformation();
            dictionaryCharacters.Add(i, newCharacterInformation);
        }
    }

    /// <summary>
    /// Builds one character's attack or skill timing table from CharacterAttacks or CharacterSkills
    /// followed by the type number, for example CharacterSkills1 for type 1 skills. Layout: the
    /// Attacks element, its group children, their attack children carrying StatusEffect, and timing
    /// children with Name, BeginTime and EndTime.
    /// </summary>
    private void LoadCharacterAttacks(int type, bool attackNotSkill) {        
        string filePath = "InformationXML/Character" + (attackNotSkill ? "Attacks" : "Skills") + type.ToString();

        TextAsset textAsset = (TextAsset)Resources.Load(filePath);
        if (null == textAsset) {
            return;
        }
        
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);

        // 사용자가 입력한 문서에 내용이 없으면 실패합니다.
        XmlNodeList listAttacksNode = xmlDoc.GetElementsByTagName("Attacks");
        if (0 == listAttacksNode.Count) {
            return;
        }

        // Only the first Attacks element is read; any further ones are ignored.
        XmlNodeList nodeList = listAttacksNode[0].ChildNodes;
        List<CharacterAttackInformationList> characterAttackList = new List<CharacterAttackInformationList>();

        // 공격 타입별로 순회합니다. 컨테이너에서 한 단계 더 깊이 이동합니다.
        foreach (XmlNode node in nodeList) {
            CharacterAttackInformationList newAttackList = new CharacterAttackInformationList();
            newAttackList._attacklist = new List<CharacterAttackInformation>();

            // 한 공격에 대한 정보입니다. 컨테이너에서 한 단계 더 깊이 이동합니다.
            foreach (XmlNode childNode in node) {
                CharacterAttackInformation characterAttackInfo = new CharacterAttackInformation();
                characterAttackInfo.listAttackTimeObjects = new List<CharacterAttackTimeInformation>();
                // StatusEffect is required on every attack node; when it is missing the indexer
                // returns null and reading Value throws.
                characterAttackInfo.nStatusEffect = int.Parse(childNode.Attributes["StatusEffect"].Value);
                XmlNodeList subNodeList = childNode.ChildNodes;

                // 공격 시간에 대한 개별 정보입니다. 이 단계까지 진행한 정보는 실제로 사용 되어집니다.
                foreach (XmlNode subChildNode in subNodeList) {
                    CharacterAttackTimeInformation attackGroup = new CharacterAttackTimeInformation();

                    // 프리팹 적용을 위한 값입니다.
                    attackGroup.stringName = subChildNode.Attributes["Name"].Value;
                    // Times are parsed with the invariant culture so a decimal point reads the
                    // same whatever the device locale.
                    attackGroup.fBeginTime = float.Parse(subChildNode.Attributes["BeginTime"].Value, CultureInfo.InvariantCulture);
                    attackGroup.fEndTime = float.Parse(subChildNode.Attributes["EndTime"].Value, CultureInfo.InvariantCulture);

                    // 그 외 값들 값입니다.
                    if (null != subChildNode.Attributes["EffectTime"] &&
                        null != subChildNode.Attributes["EffectType"]) {

                        attackGroup.fEffectTime  = float.Parse(subChildNode.Attributes["EffectTime"].Value, CultureInfo.InvariantCulture);
                        attackGroup.nEffectType  = int.Parse(subChildNode.Attributes["EffectType"].Value);
                    }
                    // Optional attributes come in groups: a group is read only when all its
                    // attributes are present, so a partial group leaves every field in it at its
                    // default.
                    if (null != subChildNode.Attributes["CameraBeginTime"] &&
                        null != subChildNode.Attributes["CameraEndTime"] &&
                        null != subChildNode.Attributes["TimeScale"]) {

                        attackGroup.fCameraBeginTime = float.Parse(subChildNode.Attributes["CameraBeginTime"].Value, CultureInfo.InvariantCulture);
                        attackGroup.fCameraEndTime = float.Parse(subChildNode.Attributes["CameraEndTime"].Value, CultureInfo.InvariantCulture);
                        attackGroup.fCameraSpeed = float.Parse(subChildNode.Attributes["TimeScale"].Value, CultureInfo.InvariantCulture);
                    }
                    if (null != subChildNode.Attributes["ShakeBeginTime"] &&
                        null != subChildNode.Attributes["ShakeEndTime"] &&
                        null != subChildNode.Attributes["ShakeRange"] &&
                        null != subChildNode.Attributes["ShakeDirection"]) {

                        attackGroup.fShakeBeginTime = float.Parse(subChildNode.Attributes["ShakeBeginTime"].Value, CultureInfo.InvariantCulture);
                        attackGroup.fShakeEndTime = float.Parse(subChildNode.Attributes["ShakeEndTime"].Value, CultureInfo.InvariantCulture);
                        attackGroup.fShakeRange = float.Parse(subChildNode.Attributes["ShakeRange"].Value, CultureInfo.InvariantCulture);
                        attackGroup.nShakeDirection = int.Parse(subChildNode.Attributes["ShakeDirection"].Value);
                    }
                    if (null != subChildNode.Attributes["Direction"]) {
                        attackGroup.nAttackDirection = int.Parse(subChildNode.Attributes["Direction"].Value);
                    }
                    if (null != subChildNode.Attributes["PushDistance"]) {
                        attackGroup.fPushDistance = float.Parse(subChildNode.Attributes["PushDistance"].Value, CultureInfo.InvariantCulture);
                    }
                    if (null != subChildNode.Attributes["SightRange_Z"]) {
                        attackGroup.fSightRangeZ = float.Parse(subChildNode.Attributes["SightRange_Z"].Value, CultureInfo.InvariantCulture);
                    }
                    if (null != subChildNode.Attributes["MinAttackRange_Melee"]) {
                        attackGroup.fMinAttackRangeMelee = float.Parse(subChildNode.Attributes["MinAttackRange_Melee"].Value, CultureInfo.InvariantCulture);
                    }
                    if (null != subChildNode.Attributes["MaxAttackRange_Melee"]) {
                        attackGroup.fMaxAttackRangeMelee = float.Parse(subChildNode.Attributes["MaxAttackRange_Melee"].Value, CultureInfo.InvariantCulture);
                    }
                    if (null != subChildNode.Attributes["MoveTime"]) {
                        attackGroup.fMoveTime = float.Parse(subChildNode.Attributes["MoveTime"].Value, CultureInfo.InvariantCulture);
                    }
                    if (null != subChildNode.Attributes["MoveDistance"]) {
                        attackGroup.fMoveDistance = float.Parse(subChildNode.Attributes["MoveDistance"].Value, CultureInfo.InvariantCulture);
                    }

                    // SoundTime is read only together with SoundName; a SoundTime alone is
                    // ignored.
                    if (null != subChildNode.Attributes["SoundName"]) {
                        attackGroup.stringSound = subChildNode.Attributes["SoundName"].Value;
                        if (null != subChildNode.Attributes["SoundTime"]) {
                            attackGroup.fSoundTime = float.Parse(subChildNode.Attributes["SoundTime"].Value, CultureInfo.InvariantCulture);
                        }
                    }
                    if (null != subChildNode.Attributes["MoveDuration"]) {
                        attackGroup.fMoveDuration = float.Parse(subChildNode.Attributes["MoveDuration"].Value, CultureInfo.InvariantCulture);
                    }

                    characterAttackInfo.listAttackTimeObjects.Add(attackGroup);
                }
                newAttackList._attacklist.Add(characterAttackInfo);
            }
            characterAttackList.Add(newAttackList);
        }

        // Attack and skill tables go to separate maps under the same type key; Add throws if the
        // same pair is loaded twice.
        if (true == attackNotSkill) {
            dictionaryCharacterAttackList.Add(type, characterAttackList);
        }
        else {
            dictionaryCharacterSkillList.Add(type, characterAttackList);
        }
    }
    
    /// <summary>
    /// Reads monster stats and attack patterns from the first Monsters element; each child is one
    /// monster keyed by its Name attribute. Every stat attribute except CC_Level is required, and a
    /// missing one makes the whole load throw.
    /// </summary>
    private void LoadMonsters() {
        string monsterXmlFilePath = "InformationXML/Monsters";
        TextAsset monsterXmlTextAsset = (TextAsset)Resources.Load(monsterXmlFilePath);
        if (null == monsterXmlTextAsset) {
            Debug.Log("NO MONSTERS!");
            return;
        }

        XmlDocument monsterXmlDoc = new XmlDocument();
        monsterXmlDoc.LoadXml(monsterXmlTextAsset.text);

        string strMonsters = "Monsters";
        XmlNodeList Monsters = monsterXmlDoc.GetElementsByTagName(strMonsters);
        if (0 == Monsters.Count) {
            Debug.Log("NO MONSTERS!");
            return;
        }

        XmlNodeList monsterInformationNodes = Monsters[0].ChildNodes;
        foreach (XmlNode monsterInformationNode in monsterInformationNodes) {
            string stringMonsterName = monsterInformationNode.Attributes["Name"].Value;
            // A repeated monster name keeps the first definition and skips the later ones.
            if (true == dictionaryMonsterInformation.ContainsKey(stringMonsterName)) {
                continue;
			}

            MonsterInformation newMonsterInformation = new MonsterInformation();
            newMonsterInformation.listAttacks = new List<AttackInformation>();

            newMonsterInformation.nHP = int.Parse(monsterInformationNode.Attributes["HP"].Value);
            newMonsterInformation.nCritical = int.Parse(monsterInformationNode.Attributes["Critical"].Value);
            newMonsterInformation.nCriticalDamage = int.Parse(monsterInformationNode.Attributes["CriticalDamage"].Value);
            newMonsterInformation.nEvasion = int.Parse(monsterInformationNode.Attributes["Evasion"].Value);
            newMonsterInformation.fMoveSpeed = float.Parse(monsterInformationNode.Attributes["Speed"].Value, CultureInfo.InvariantCulture);
            newMonsterInformation.fFindRangeZ = float.Parse(monsterInformationNode.Attributes["FindRange_Z"].Value, CultureInfo.InvariantCulture);
            newMonsterInformation.fMinAttackRangeMelee = float.Parse(monsterInformationNode.Attributes["MinFindRange_Melee"].Value, CultureInfo.InvariantCulture);
            newMonsterInformation.fMaxAttackRangeMelee = float.Parse(monsterInformationNode.Attributes["MaxFindRange_Melee"].Value, CultureInfo.InvariantCulture);
            newMonsterInformation.fMinAttackRangeFireball = float.Parse(monsterInformationNode.Attributes["MinAttackRange_Fireball"].Value, CultureInfo.InvariantCulture);
            newMonsterInformation.fMaxAttackRangeFireball = float.Parse(monsterInformationNode.Attributes["MaxAttackRange_Fireball"].Value, CultureInfo.InvariantCulture);
            if (null != monsterInformationNode.Attributes["CC_Level"]) {
                newMonsterInformation.nCCLevel = int.Parse(monsterInformationNode.Attributes["CC_Level"].Value);
            }

            // 공격 패턴
            XmlNodeList attackNodes = monsterInformationNode.ChildNodes;
            // Each child of a monster is one attack; its own children are the timed hits within
            // that attack.
            foreach (XmlNode attackNode in attackNodes) {
                AttackInformation attackInformation = new AttackInformation();

                if (null != attackNode.Attributes["MoveDistance"]) {
                    attackInformation.fMoveDistance = float.Parse(attackNode.Attributes["MoveDistance"].Value, CultureInfo.InvariantCulture);
                }
                if (null != attackNode.Attributes["MoveTiming"]) {
                    attackInformation.fMoveTiming = float.Parse(attackNode.Attributes["MoveTiming"].Value, CultureInfo.InvariantCulture);
                }
                if (null != attackNode.Attributes["StatusEffect"]) {
                    attackInformation.nStatusEffect = int.Parse(attackNode.Attributes["StatusEffect"].Value);
                }
                attackInformation.listAttackTimes = new List<AttackTimeInformation>();
                XmlNodeList attackTimeNodes = attackNode.ChildNodes;
                foreach (XmlNode attackTimeNode in attackTimeNodes) {
                    AttackTimeInformation timeInformation = new AttackTimeInformation();
                    timeInformation.fBeginTime = float.Parse(attackTimeNode.Attributes["BeginTime"].Value, CultureInfo.InvariantCulture);
                    
                    // FireballType decides the hit kind: without it, EndTime and Direction are
                    // read as a melee window; with it, the fireball type, radius and speed are
                    // read and EndTime and Direction are ignored.
                    if (null == attackTimeNode.Attributes["FireballType"]) {
                        if (null != attackTimeNode.Attributes["EndTime"]) {
                            timeInformation.fEndTime = float.Parse(attackTimeNode.Attributes["EndTime"].Value, CultureInfo.InvariantCulture);
                        }
                        if (null != attackTimeNode.Attributes["Direction"]) {
                            timeInformation.nAttackDirection = int.Parse(attackTimeNode.Attributes["Direction"].Value);
                        }
                    }
                    else {
                        timeInformation.nFireballType = int.Parse(attackTimeNode.Attributes["FireballType"].Value);
                        if (null != attackTimeNode.Attributes["FireballRadius"]) {
                            timeInformation.fFireballRadius = float.Parse(attackTimeNode.Attributes["FireballRadius"].Value, CultureInfo.InvariantCulture);
                        }
                        if (null != attackTimeNode.Attributes["FireballSpeed"]) {
                            timeInformation.fFireballSpeed = float.Parse(attackTimeNode.Attributes["FireballSpeed"].Value, CultureInfo.InvariantCulture);
                        }
                    }
                    if (null != attackTimeNode.Attributes["SightRange_Z"]) {
                        timeInformation.fSightRangeZ = float.Parse(attackTimeNode.Attributes["SightRange_Z"].Value, CultureInfo.InvariantCulture);
                    }
                    if (null != attackTimeNode.Attributes["MinAttackRange_Melee"]) {
                        timeInformation.fMinAttackRangeMelee = float.Parse(attackTimeNode.Attributes["MinAttackRange_Melee"].Value, CultureInfo.InvariantCulture);
                    }
                    if (null != attackTimeNode.Attributes["MaxAttackRange_Melee"]) {
                        timeInformation.fMaxAttackRangeMelee = float.Parse(attackTimeNode.Attributes["MaxAttackRange_Melee"].Value, CultureInfo.InvariantCulture);
                    }

                    if (null != attackTimeNode.Attributes["SoundName"]) {
                        timeInformation.stringSound = attackTimeNode.Attributes["SoundName"].Value;
                        if (null != attackTimeNode.Attributes["SoundTime"]) {
                            timeInformation.fSoundTime = float.Parse(attackTimeNode.Attributes["SoundTime"].Value, CultureInfo.InvariantCulture);
                        }
                    }
                    if (null != attackTimeNode.Attributes["Damage"]) {
                        timeInformation.nDamage = int.Parse(attackTimeNode.Attributes["Damage"].Value);
                    }
                    if (null != attackTimeNode.Attributes["EffectTime"] && null != attackTimeNode.Attributes["EffectType"]) {
                        timeInformation.fEffectTime  = float.Parse(attackTimeNode.Attributes["EffectTime"].Value, CultureInfo.InvariantCulture);
                        timeInformation.nEffectType  = int.Parse(attackTimeNode.Attributes["EffectType"].Value);
                    }
                    if (null != attackTimeNode.Attributes["PushDistance"]) {
                        timeInformation.fPushDistance = float.Parse(attackTimeNode.Attributes["PushDistance"].Value, CultureInfo.InvariantCulture);
                    }
                    if (null != attackTimeNode.Attributes["Jump"]) {
                        // bool.Parse accepts True or False in any letter case and throws on other
                        // text.
                        timeInformation.bJump = bool.Parse(attackTimeNode.Attributes["Jump"].Value);
                    }
                    if (null != attackTimeNode.Attributes["MoveTime"]) {
                        timeInformation.fMoveTime = float.Parse(attackTimeNode.Attributes["MoveTime"].Value, CultureInfo.InvariantCulture);
                    }
                    if (null != attackTimeNode.Attributes["MoveDistance"]) {
                        timeInformation.fMoveDistance = float.Parse(attackTimeNode.Attributes["MoveDistance"].Value, CultureInfo.InvariantCulture);
                    }
                    if (null != attackTimeNode.Attributes["MoveDuration"]) {
                        timeInformation.fMoveDuration = float.Parse(attackTimeNode.Attributes["MoveDuration"].Value, CultureInfo.InvariantCulture);
                    }
                    attackInformation.listAttackTimes.Add(timeInformation);
                }
                newMonsterInformation.listAttacks.Add(attackInformation);
            }

            dictionaryMonsterInformation.Add(stringMonsterName, newMonsterInformation);
        }
    }

    /// <summary>
    /// Every Weapons element is read; each child is one weapon whose fields are matched by element
    /// name, so their order is free and unknown names are ignored. The key carries over between
    /// children of one Weapons element, so each weapon needs its own id element to get a distinct
    /// key before Add.
    /// </summary>
    private void LoadWeapons() {
        string WeaponsXmlFilePath = "InformationXML/Weapons";
        TextAsset WeaponsXmlTextAsset = (TextAsset)Resources.Load(WeaponsXmlFilePath);
        if (null == WeaponsXmlTextAsset) {
            Debug.Log("NO WEAPONS!");
            return;
        }

        XmlDocument weaponXmlDoc = new XmlDocument();
        weaponXmlDoc.LoadXml(WeaponsXmlTextAsset.text);

        string strWeapons = "Weapons";
        XmlNodeList Weapons = weaponXmlDoc.GetElementsByTagName(strWeapons);
        foreach (XmlNode WeaponsNodes in Weapons) {
            int key = 0;
            XmlNodeList WeaponInfo = WeaponsNodes.ChildNodes;
            foreach (XmlNode childNode in WeaponInfo) {
                ItemInformation newItem = new ItemInformation();
                XmlNodeList weaponInformationNodes = childNode.ChildNodes;
                foreach (XmlNode weaponInformationNode in weaponInformationNodes) {
                    if (weaponInformationNode.Name.Equals("id")) {
                        key = int.Parse(weaponInformationNode.InnerText);
                    }
                    else if (weaponInformationNode.Name.Equals("Name")) {
                        newItem.stringName = weaponInformationNode.InnerText;
                    }
                    else if (weaponInformationNode.Name.Equals("Star")) {
                        newItem.nStar = int.Parse(weaponInformationNode.InnerText);
                    }
                    else if (weaponInformationNode.Name.Equals("Red")) {
                        newItem.nRed = int.Parse(weaponInformationNode.InnerText);
                    }
                    else if (weaponInformationNode.Name.Equals("Black")) {
                        newItem.nBlack = int.Parse(weaponInformationNode.InnerText);
                    }
                    else if (weaponInformationNode.Name.Equals("Option")) {
                        newItem.nOption = int.Parse(weaponInformationNode.InnerText);
                    }
                }
                dictionaryWeaponInformation.Add(key, newItem);
            }
        }
    }
    
    /// <summary>
    /// Unlike LoadWeapons, each Pets element is itself one pet and its children are that pet's
    /// fields, so the file lists pets as repeated Pets elements.
    /// </summary>
    private void LoadPets() {
        string PetsXmlFilePath = "InformationXML/Pets";
        TextAsset PetsXmlTextAsset = (TextAsset)Resources.Load(PetsXmlFilePath);
        if (null == PetsXmlTextAsset) {
            Debug.Log("NO PETS!");
            return;
        }
        
        XmlDocument petXmlDoc = new XmlDocument();
        petXmlDoc.LoadXml(PetsXmlTextAsset.text);

        string strPets = "Pets";
        XmlNodeList Pets = petXmlDoc.GetElementsByTagName(strPets);
        foreach (XmlNode PetsNode in Pets) {
            int key = 0;
            ItemInformation newItem = new ItemInformation();
            XmlNodeList PetInfo = PetsNode.ChildNodes;
            foreach (XmlNode childNode in PetInfo) {
                if (childNode.Name.Equals("id")) {
                    key = int.Parse(childNode.InnerText);
                }
                else if (childNode.Name.Equals("Name")) {
                    newItem.stringName = childNode.InnerText;
                }
                else if (childNode.Name.Equals("Star")) {
                    newItem.nStar = int.Parse(childNode.InnerText);
                }
                else if (childNode.Name.Equals("Red")) {
                    newItem.nRed = int.Parse(childNode.InnerText);
                }
                else if (childNode.Name.Equals("Black")) {
                    newItem.nBlack = int.Parse(childNode.InnerText);
                }
                else if (childNode.Name.Equals("Option")) {
                    newItem.nOption = int.Parse(childNode.InnerText);
                }
            }
            dictionaryPetInformation.Add(key, newItem);
        }
    }
    
    /// <summary>
    /// Same one-entry-per-element layout as LoadPets, reading Items elements into the potion table;
    /// Gold is read here, while Star and Option are not.
    /// </summary>
    private void LoadItems() {
        string ItemsXmlFilePath = "InformationXML/Items";
        TextAsset ItemsXmlTextAsset = (TextAsset)Resources.Load(ItemsXmlFilePath);
        if (null == ItemsXmlTextAsset) {
            Debug.Log("NO ITEMS!");
            return;
        }

        XmlDocument itemXmlDoc = new XmlDocument();
        itemXmlDoc.LoadXml(ItemsXmlTextAsset.text);

        string strItems = "Items";
        XmlNodeList Items = itemXmlDoc.GetElementsByTagName(strItems);
        foreach (XmlNode ItemsNodes in Items) {
            int key = 0;
            ItemInformation newItem = new ItemInformation();
            XmlNodeList itemInfo = ItemsNodes.ChildNodes;
            foreach (XmlNode childNode in itemInfo) {
                if (childNode.Name.Equals("id")) {
                    key = int.Parse(childNode.InnerText);
                }
                else if (childNode.Name.Equals("Name")) {
                    newItem.stringName = childNode.InnerText;
                }
                else if (childNode.Name.Equals("Red")) {
                    newItem.nRed = int.Parse(childNode.InnerText);
                }
                else if (childNode.Name.Equals("Black")) {
                    newItem.nBlack = int.Parse(childNode.InnerText);
                }
                else if (childNode.Name.Equals("Gold")) {
                    newItem.nGold = int.Parse(childNode.InnerText);
                }
            }
            dictionaryPotionInformation.Add(key, newItem);
        }
    }

    // 각 스테이지 서버에서 어려움 정도를 준 파일
    private void LoadStageLevel() {
        string stageLevelXmlPath = "InformationXML/StageLevel";
        TextAsset stageLevelXmlAsset = (TextAsset)Resources.Load(stageLevelXmlPath);
        if (null == stageLevelXmlAsset) {
            Debug.Log("No StageLevel Info!");
            return;
        }

        XmlDocument stageLevelXmlDoc = new XmlDocument();
        stageLevelXmlDoc.LoadXml(stageLevelXmlAsset.text);

        // Uses the first Items element and reads only children whose names contain Stage: a child
        // named Stage12 holding 1.5 becomes key 12 with value 1.5. The file must hold at least one
        // Items element, or the first-element access yields null and the load throws.
        string StageLevels = "Items";
        XmlNodeList stageLevelNodes = stageLevelXmlDoc.GetElementsByTagName(StageLevels);
        XmlNodeList stageLevelInfoNodes = stageLevelNodes[0].ChildNodes;
        foreach (XmlNode node in stageLevelInfoNodes) {
            if (node.Name.Contains("Stage")) {
                string stringStageNumber = node.Name.Replace("Stage", string.Empty);
                dictionaryStageLevels.Add(int.Parse(stringStageNumber), float.Parse(node.InnerText, CultureInfo.InvariantCulture));
            }
        }
    }

    /// <summary>
    /// Reads Amos's evolve-weapon missions from the first AmosEvolveWeapon element; each child is
    /// one mission keyed by WeaponType. MissionGoal, MissionText, NeedGoodsType and NeedGoodsValue
    /// are required, while TargetMonster and TargetStage are optional.
    /// </summary>
    private void LoadAmosEvolveWeaponInfo() {
        string amosEvolveWeaponInfoXmlPath = "InformationXML/AmosEvolveWeapon";
        TextAsset amosEvolveWeaponInfoAsset = (TextAsset)Resources.Load(amosEvolveWeaponInfoXmlPath);
        if (null == amosEvolveWeaponInfoAsset) {
            Debug.Log("No AmosEvolveWeapon Document");
            return;
        }

        XmlDocument amosEvolveWeaponInfoXmlDoc = new XmlDocument();
        amosEvolveWeaponInfoXmlDoc.LoadXml(amosEvolveWeaponInfoAsset.text);

        string AmosEvolveWeaponType = "AmosEvolveWeapon";
        XmlNodeList amosEvolveWeaponTypeNodes = amosEvolveWeaponInfoXmlDoc.GetElementsByTagName(AmosEvolveWeaponType);
        XmlNodeList amosEvolveWeaponNode = amosEvolveWeaponTypeNodes[0].ChildNodes;
        foreach (XmlNode node in amosEvolveWeaponNode) {
            EvolveWeaponInformation info = new EvolveWeaponInformation();
            info.nWeaponType = int.Parse(node.Attributes["WeaponType"].Value);
            
            // MissionType text is matched exactly and case-sensitively, including the spelling
            // NormalstageNumClear; an unmatched value leaves missionType at its default.
            if ("CommonStageMonsterKill" == node.Attributes["MissionType"].Value) { 
                info.missionType = Constants.MISSION_TYPE.COMMON_STAGE_MONSTER_KILL;
            }
            else if ("EasyStageMonsterKill" == node.Attributes["MissionType"].Value) {
                info.missionType = Constants.MISSION_TYPE.EASY_STAGE_MONSTER_KILL;
            }
            else if ("NormalStageMonsterKill" == node.Attributes["MissionType"].Value) {
                info.missionType = Constants.MISSION_TYPE.NORMAL_STAGE_MONSTER_KILL;
            }
            else if ("HardStageMonsterKill" == node.Attributes["MissionType"].Value) {
                info.missionType = Constants.MISSION_TYPE.HARD_STAGE_MONSTER_KILL;
            }
            else if ("CommonStageNumClear" == node.Attributes["MissionType"].Value) {
                info.missionType = Constants.MISSION_TYPE.COMMON_STAGE_NUM_CLEAR;
            }
            else if ("EasyStageNumClear" == node.Attributes["MissionType"].Value) {
                info.missionType = Constants.MISSION_TYPE.EASY_STAGE_NUM_CLEAR;
            }
            else if ("NormalstageNumClear" == node.Attributes["MissionType"].Value) {
                info.missionType = Constants.MISSION_TYPE.NORMAL_STAGE_NUM_CLEAR;
            }
            else if ("HardStageNumClear" == node.Attributes["MissionType"].Value) {
                info.missionType = Constants.MISSION_TYPE.HARD_STAGE_NUM_CLEAR;
            }
            if (null != node.Attributes.GetNamedItem("TargetMonster")) {
                info.targetMonster = node.Attributes["TargetMonster"].Value;
            }
            if (null != node.Attributes.GetNamedItem("TargetStage")) {
                info.nTargetStage = int.Parse(node.Attributes["TargetStage"].Value);
            }
            info.nMissionGoal = int.Parse(node.Attributes["MissionGoal"].Value);
            info.missionText = node.Attributes["MissionText"].Value;
            info.needGoodsType = node.Attributes["NeedGoodsType"].Value;
            info.nNeedGoodsValue = int.Parse(node.Attributes["NeedGoodsValue"].Value);

            dictionaryAmosEvolveWeaponInformation.Add(info.nWeaponType, info);
        }
    }

    /// <summary>
    /// Same parsing as LoadAmosEvolveWeaponInfo for Andra's file and map; the two must change
    /// together to keep their formats aligned.
    /// </summary>
    private void LoadAndraEvolveWeaponInfo() {
        string AndraEvolveWeaponInfoXmlPath = "InformationXML/AndraEvolveWeapon";
        TextAsset AndraEvolveWeaponInfoAsset = (TextAsset)Resources.Load(AndraEvolveWeaponInfoXmlPath);
        if (null == AndraEvolveWeaponInfoAsset) {
            Debug.Log("No AndraEvolveWeapon Document");
            return;
        }

        XmlDocument AndraEvolveWeaponInfoXmlDoc = new XmlDocument();
        AndraEvolveWeaponInfoXmlDoc.LoadXml(AndraEvolveWeaponInfoAsset.text);

        string AndraEvolveWeaponType = "AndraEvolveWeapon";
        XmlNodeList AndraEvolveWeaponTypeNodes = AndraEvolveWeaponInfoXmlDoc.GetElementsByTagName(AndraEvolveWeaponType);
        XmlNodeList AndraEvolveWeaponNode = AndraEvolveWeaponTypeNodes[0].ChildNodes;
        foreach (XmlNode node in AndraEvolveWeaponNode) {
            EvolveWeaponInformation info = new EvolveWeaponInformation();
            info.nWeaponType = int.Parse(node.Attributes["WeaponType"].Value);

            if ("CommonStageMonsterKill" == node.Attributes["MissionType"].Value) { 
                info.missionType = Constants.MISSION_TYPE.COMMON_STAGE_MONSTER_KILL;
            }
            else if ("EasyStageMonsterKill" == node.Attributes["MissionType"].Value) {
                info.missionType = Constants.MISSION_TYPE.EASY_STAGE_MONSTER_KILL;
            }
            else if ("NormalStageMonsterKill" == node.Attributes["MissionType"].Value) {
                info.missionType = Constants.MISSION_TYPE.NORMAL_STAGE_MONSTER_KILL;
            }
            else if ("HardStageMonsterKill" == node.Attributes["MissionType"].Value) {
                info.missionType = Constants.MISSION_TYPE.HARD_STAGE_MONSTER_KILL;
            }
            else if ("CommonStageNumClear" == node.Attributes["MissionType"].Value) {
                info.missionType = Constants.MISSION_TYPE.COMMON_STAGE_NUM_CLEAR;
            }
            else if ("EasyStageNumClear" == node.Attributes["MissionType"].Value) {
                info.missionType = Constants.MISSION_TYPE.EASY_STAGE_NUM_CLEAR;
            }
            else if ("NormalstageNumClear" == node.Attributes["MissionType"].Value) {
                info.missionType = Constants.MISSION_TYPE.NORMAL_STAGE_NUM_CLEAR;
            }
            else if ("HardStageNumClear" == node.Attributes["MissionType"].Value) {
                info.missionType = Constants.MISSION_TYPE.HARD_STAGE_NUM_CLEAR;
            }

            if (null != node.Attributes.GetNamedItem("TargetMonster")) {
                info.targetMonster = node.Attributes["TargetMonster"].Value;
            }
            if (null != node.Attributes.GetNamedItem("TargetStage")) {
                info.nTargetStage = int.Parse(node.Attributes["TargetStage"].Value);
            }
            info.nMissionGoal = int.Parse(node.Attributes["MissionGoal"].Value);
            info.missionText = node.Attributes["MissionText"].Value;
            info.needGoodsType = node.Attributes["NeedGoodsType"].Value;
            info.nNeedGoodsValue = int.Parse(node.Attributes["NeedGoodsValue"].Value);

            dictionaryAndraEvolveWeaponInformation.Add(info.nWeaponType, info);
        }
    }

    /// <summary>
    /// Resets the four discount weights to the same 70/10/10/10 split as the field initializers.
    /// </summary>
    private void LoadDiscountChanceInfo() {
        fChanceNothingDiscount = 70f;
        fChanceWeaponDiscount = 10f;
        fChanceAngelDiscount = 10f;
        fChancePotionDiscount = 10f;
    }

    /// <summary>
    /// Assigns fixed strings; the stage and mode pairs hold identical values, so their getters
    /// return the same text.
    /// </summary>
    private void LoadResultUrlInfo() {
        // Stage
        stagePostingUrl = "https://community.example/login?url=https%3A%2F%2Fcommunity.example%2FArticleWrite";
        stageChallengeUrl = "https://community.example/board/521";

        // Mode
        modePostingUrl = "https://community.example/login?url=https%3A%2F%2Fcommunity.example%2FArticleWrite";
        modeChallengeUrl = "https://community.example/board/521";
    }

    /// <summary>
    /// Restores both characters' weapon types and the pet from PlayerPrefs, where a key never saved
    /// reads as 0. It is the counterpart of SaveGameData and writes to dictionaryCharacters, not to
    /// the stat cache.
    /// </summary>
    private void LoadSavedInformation() {
        dictionaryCharacters[(int)CharacterType.AMOS].nWeaponType = PlayerPrefs.GetInt("currentWeapon1");
        dictionaryCharacters[(int)CharacterType.ANDRA].nWeaponType = PlayerPrefs.GetInt("currentWeapon2");
        nPetType = PlayerPrefs.GetInt("currentPet");
    }
    #endregion

    public float GetChanceNothingDiscount() {
        return fChanceNothingDiscount;
    }

    public float GetChanceWeaponDiscount() {
        return fChanceWeaponDiscount;
    }

    public float GetChanceAngelDiscount() {
        return fChanceAngelDiscount;
    }

    public float GetChancePotionDiscount() {
        return fChancePotionDiscount;
    }

    public string GetStagePostingUrl() {
        return stagePostingUrl;
    }

    public string GetStageChallengeUrl() {
        return stageChallengeUrl;
    }

    public string GetModePostingUrl() {
        return modePostingUrl;
    }

    public string GetModeChallengeUrl() {
        return modeChallengeUrl;
    }

    /// <summary>
    /// 인앱 상품 항목별 정보를 Dictionary에 저장하는 메소드
    /// </summary>
    /// <param name="goodsIndex"> 상품 정보 Index </param>
    /// <param name="goldInfo"> 상품 정보 </param>
    public void SetGoldInAppGoodsDict(int goodsIndex, InAppGoodsInfo goldInfo) {
        // Add throws if the index is already present, including indices already loaded from XML;
        // the same holds for the black soul and red soul setters.
        dictionaryInAppGoldInfo.Add(goodsIndex, goldInfo);
    }

    /// <summary>
    /// GoodsIndex에 해당하는 인앱 상품 항목의 정보를 받아오는 메소드
    /// </summary>
    /// <param name="goodsIndex"></param>
    public InAppGoodsInfo GetGoldInAppGoodsInfo(int goodsIndex) {
        // Throws KeyNotFoundException for an index neither loaded nor set, as do the black soul
        // and red soul getters.
        return dictionaryInAppGoldInfo[goodsIndex];
    }

    /// <summary>
    /// 인앱 상품 항목별 정보를 Dictionary에 저장하는 메소드
    /// </summary>
    /// <param name="goodsIndex"> 상품 정보 Index </param>
    /// <param name="blackSoulInfo"> 상품 정보 </param>
    public void SetBlackSoulInAppGoodsDict(int goodsIndex, InAppGoodsInfo blackSoulInfo) {
        dictionaryInAppBlackSoulInfo.Add(goodsIndex, blackSoulInfo);
    }

    /// <summary>
    /// GoodsIndex에 해당하는 인앱 상품 항목의 정보를 받아오는 메소드
    /// </summary>
    /// <param name="goodsIndex"></param>
    public InAppGoodsInfo GetBlackSoulInAppGoodsInfo(int goodsIndex) {
        return dictionaryInAppBlackSoulInfo[goodsIndex];
    }

    /// <summary>
    /// 인앱 상품 항목별 정보를 Dictionary에 저장하는 메소드
    /// </summary>
    /// <param name="goodsIndex"> 상품 정보 Index </param>
    /// <param name="redSoulInfo"> 상품 정보 </param>
    public void SetRedSoulInAppGoodsDict(int goodsIndex, InAppGoodsInfo redSoulInfo) {
        dictionaryInAppRedSoulInfo.Add(goodsIndex, redSoulInfo);
    }

    /// <summary>
    /// GoodsIndex에 해당하는 인앱 상품 항목의 정보를 받아오는 메소드
    /// </summary>
    /// <param name="goodsIndex"></param>
    public InAppGoodsInfo GetRedSoulInAppGoodsInfo(int goodsIndex) {
        return dictionaryInAppRedSoulInfo[goodsIndex];
    }

    public void SetPrevStageResult(Constants.PREVIOUS_STAGE_RESULT result) {
        prevStageResult = result;
    }

    public Constants.PREVIOUS_STAGE_RESULT GetPrevStageResult() {
        return prevStageResult;
    }

    public void SetGameType(Constants.GAME_TYPE mode) {
        gameType = mode;
    }

    public Constants.GAME_TYPE GetGameType() {
        return gameType;
    }

    public void SetJoinDate(DateTime date) {
        joinDate = date;
    }

    public DateTime GetJoinDate() {
        return joinDate;
    }

    public void SetUserID(string id) {
        userID = id;
    }

    public string GetUserID() {
        return userID;
    }

    public void SetUserNickname(string nickname) {
        userNickname = nickname;
    }

    public string GetUserNickname() {
        return userNickname;
    }

    public void SetUserImgUrl(string url) {
        userImgUrl = url;
    }

    public string GetUserImgUrl() {
        return userImgUrl;
    }

    public void SetIsReceiveMessage(bool isReceiveMessage) {
        bIsReceiveMessage = isReceiveMessage;
    }

    public bool GetIsReceiveMessage() {
        return bIsReceiveMessage;
    }

    public void SetIsReviewFinish(bool isReviewFinish) {
        bIsReviewFinish = isReviewFinish;
    }

    public bool GetIsReviewFinish() {
        return bIsReviewFinish;
    }

    /// <summary>
    /// Only AMOS and ANDRA change a flag; other type numbers are ignored.
    /// </summary>
    public void SetIsEquipWeaponSkin(int characterType, bool isEquip) {
        if ((int)CharacterType.AMOS == characterType) {
            bIsEquipAmosWeaponSkin = isEquip;
        }
        else if ((int)CharacterType.ANDRA == characterType) {
            bIsEquipAndraWeaponSkin = isEquip;
        }
    }

    /// <summary>
    /// Types other than AMOS and ANDRA report true.
    /// </summary>
    public bool GetIsEquipWeaponSkin(int characterType) {
        if ((int)CharacterType.AMOS == characterType) {
            return bIsEquipAmosWeaponSkin;
        }
        else if ((int)CharacterType.ANDRA == characterType) {
            return bIsEquipAndraWeaponSkin;
        }

        return true;
    }

    /// <summary>
    /// The indexer adds the key as well as overwriting it, unlike the getter, which throws on a
    /// missing key.
    /// </summary>
    public void SetAmosWeaponSkindict(int key, int val)
    {
        dictionaryAmosWeaponSkin[key] = val;
    }

    public int GetAmosWeaponSkinDict(int key)
    {
        return dictionaryAmosWeaponSkin[key];
    }

    /// <summary>
    /// Adds or overwrites, the same result an indexer assignment would give.
    /// </summary>
    public void SetAndraWeaponSkinDict(int key, bool val)
    {
        if (!dictionaryAndraWeaponSkin.ContainsKey(key))
        {
            dictionaryAndraWeaponSkin.Add(key, val);
        }
        else
        {
            dictionaryAndraWeaponSkin[key] = val;
        }
    }

    public bool GetAndraWeaponSkinDict(int key)
    {
        return dictionaryAndraWeaponSkin[key];
    }

    public void SetIsAmosWeaponSetting(bool isAmosWeaponSetting) {
        bIsAmosWeaponSetting = isAmosWeaponSetting;
    }

    public bool GetIsAmosWeaponSetting() {
        return bIsAmosWeaponSetting;
    }

    public void SetIsAndraWeaponSetting(bool isAndraWeaponSetting) {
        bIsAndraWeaponSetting = isAndraWeaponSetting;
    }

    public bool GetIsAndraWeaponSetting() {
        return bIsAndraWeaponSetting;
    }

    public void SetIsAngelSetting(bool isAngelSetting) {
        bIsAngelSetting = isAngelSetting;
    }

    public bool GetIsAngelSetting() {
        return bIsAngelSetting;
    }

    public void SetIsLastCharacterSetting(bool isLastCharacterSetting) {
        bIsLastCharacterSetting = isLastCharacterSetting;
    }

    public bool GetIsLastCharacterSetting() {
        return bIsLastCharacterSetting;
    }

    public void SetIsTimeAttackPointSetting(bool isTimeAttackPointSetting) {
        bIsTimeAttackPointSetting = isTimeAttackPointSetting;
    }

    public bool GetIsTimeAttackScoreSetting() {
        return bIsTimeAttackPointSetting;
    }

    public void SetUserNlabNickname(string nickname) {
        userNlabNickname = nickname;
    }

    public string GetUserNlabNickname() {
        return userNlabNickname;
    }

    public void SetFriendNlabNickname(string nickname) {
        friendNlabNickname = nickname;
    }

    public string GetFriendNlabNickname() {
        return friendNlabNickname;
    }

    /// <summary>
    /// Persists nWeaponType from dictionaryCharacters, as set by SetWeapon, together with nPetType,
    /// then flushes PlayerPrefs to disk with Save.
    /// </summary>
    public void SaveGameData()
    {
        PlayerPrefs.SetInt("currentWeapon1", dictionaryCharacters[(int)CharacterType.AMOS].nWeaponType);
        PlayerPrefs.SetInt("currentWeapon2", dictionaryCharacters[(int)CharacterType.ANDRA].nWeaponType);
        PlayerPrefs.SetInt("currentPet", nPetType);

        PlayerPrefs.Save();
    }

    public float GetStageLevel(int stage) {
        return dictionaryStageLevels[stage];
    }

    public EvolveWeaponInformation GetAmosEvolveWeaponInfo(int weaponType) {
        return dictionaryAmosEvolveWeaponInformation[weaponType];
    }

    public EvolveWeaponInformation GetAndraEvolveWeaponInfo(int weaponType) {
        return dictionaryAndraEvolveWeaponInformation[weaponType];
    }

    /// <summary>
    /// Weapon and potion lookups by id from the Weapons and Items resources; an unknown id throws.
    /// </summary>
    public ItemInformation GetWeaponInformation(int id) {
        return dictionaryWeaponInformation[id];
    }

    public ItemInformation GetPotionInformation(int id) {
        return dictionaryPotionInformation[id];
    }

    public void SetAmosEvolveWeaponProgress(int weaponType, int progress) {
        // Clamps progress to the mission goal: with a goal of 50, progress 60 is stored as 50 and
        // 30 stays 30. An unknown weapon type throws.
        if (dictionaryAmosEvolveWeaponInformation[weaponType].nMissionGoal >= progress) {
            dictionaryAmosEvolveWeaponInformation[weaponType].nMissionProgress = progress;
            
        }
        else {
            dictionaryAmosEvolveWeaponInformation[weaponType].nMissionProgress = dictionaryAmosEvolveWeaponInformation[weaponType].nMissionGoal;
        }
    }

    public void SetAndraEvolveWeaponProgress(int weaponType, int progress) {
        if (dictionaryAndraEvolveWeaponInformation[weaponType].nMissionGoal >= progress) {
            dictionaryAndraEvolveWeaponInformation[weaponType].nMissionProgress = progress;

        }
        else {
            dictionaryAndraEvolveWeaponInformation[weaponType].nMissionProgress = dictionaryAndraEvolveWeaponInformation[weaponType].nMissionGoal;
        }
    }

    /// <summary>
    /// Returns 0 when the character has no kill recorded yet.
    /// </summary>
    public int GetEvolveMonsterKillAtOneStage(int characterType) {
        if (dictionaryEvolveMonsterMissionKill.ContainsKey(characterType)) {
            return dictionaryEvolveMonsterMissionKill[characterType];
        }
        else {
            return 0;
        }
    }

    /// <summary>
    /// Adds one kill per call, creating the entry at 1 on first use.
    /// </summary>
    public void SetEvolveMonsterKillAtOneStage(int characterType) {
        if (dictionaryEvolveMonsterMissionKill.ContainsKey(characterType)) {
            dictionaryEvolveMonsterMissionKill[characterType] += 1;
        }
        else {
            dictionaryEvolveMonsterMissionKill.Add(characterType, 1);
        }
    }

    public void InitEvolveMonsterKillAtOneStage() {
        dictionaryEvolveMonsterMissionKill.Clear();
    }

    /// <summary>
    /// Stores the cleared stage index for a difficulty; the indexer adds the key if the difficulty
    /// was not seeded.
    /// </summary>
    public void SetClearDungeonStageIndex(int difficulty, int stage) {
        dictionaryClearedStageCount[difficulty] = stage;
    }
    
    public int GetClearDungeonStageIndex(int difficulty) {
        return dictionaryClearedStageCount[difficulty];
    }

    /// <summary>
    /// Unlocked stage count is the cleared index + 1, capped at 36: cleared 10 gives 11, cleared 36
    /// gives 36.
    /// </summary>
    public int GetAvailableStageCountForDifficulty(int difficulty) {
        int result = GetClearDungeonStageIndex(difficulty) + 1;
        int totalStageCount = kNumberOfDungeons * kNumberOfStagesInDungeon;
        result = (result > totalStageCount) ? totalStageCount : result;
        return result;
    }
    
    /// <summary>
    /// Current stage and current dungeon per difficulty are plain stored values; nothing here
    /// checks them against the unlocked counts.
    /// </summary>
    public void SetCurrentStageForDifficulty(int difficulty, int stage) {
        dictionaryCurrentStage[difficulty] = stage;
    }

    public int GetCurrentStageForDifficulty(int difficulty) {
        return dictionaryCurrentStage[difficulty];
    }
    
    /// <summary>
    /// Unlocked dungeon number from the cleared index in steps of nine: 0 to 8 give 1, 9 gives 2,
    /// 36 gives 5; this value is not capped at kNumberOfDungeons.
    /// </summary>
    public int GetAvailableDungeonForDifficulty(int difficulty) {        
        return GetClearDungeonStageIndex(difficulty) / kNumberOfStagesInDungeon + 1;
    }
    
    public int GetCurrentDungeonForDifficulty(int difficulty) {
        return dictionaryCurrentDungeon[difficulty];
    }
    
    public void SetCurrentDungeonForDifficulty(int difficulty, int dungeon) {
        dictionaryCurrentDungeon[difficulty] = dungeon;
    }

    public void SetWaveScore(int point) {
        nWaveScore = point;
        // Written without PlayerPrefs.Save, so it reaches disk the next time PlayerPrefs is
        // flushed.
        PlayerPrefs.SetInt("WaveScore", point);
    }

    /// <summary>
    /// Re-reads PlayerPrefs on every call and refreshes the cached field; returns 0 if nothing was
    /// saved.
    /// </summary>
    public int GetWaveScore() {
        nWaveScore = PlayerPrefs.GetInt("WaveScore");
        return nWaveScore;
    }
    public void SetTimeAttackKillScore(int score)
    {
        nTimeAttackScore = score;
        PlayerPrefs.SetInt("TimeAttackScore", score);
    }

    public int GetTimeAttackKillScore()
    {
        nTimeAttackScore = PlayerPrefs.GetInt("TimeAttackScore");
        return nTimeAttackScore;
    }

    public void SetLastUsedCharacterType(int lastUsedCharacterType) {
        characterSelection = lastUsedCharacterType;
    }

    /// <summary>
    /// These setters edit the cached stat objects directly; the next ReloadData discards the edits.
    /// </summary>
    public void SetAtk(int atk, int characterType) {
        _characterDictionary[characterType].nAttack = atk;
    }

    public void SetHP(int hp, int characterType) {
        _characterDictionary[characterType].nHP = hp;
    }

    public void SetEvasion(int ev, int characterType) {
        _characterDictionary[characterType].nEvasion = ev;
    }

    public void SetCritical(int critical, int characterType) {
        _characterDictionary[characterType].nCritical = critical;
    }

    public void SetCriticalDamage(int damage, int characterType) {
        _characterDictionary[characterType].nCriticalDamage = damage;
    }

    /// <summary>
    /// Writes the weapon type kept in dictionaryCharacters, which SaveGameData persists;
    /// GetWeaponType reads _currentWeapon from the stat cache instead, so it does not reflect this
    /// call.
    /// </summary>
    public void SetWeapon(int currentWeapon, int characterType) {
        dictionaryCharacters[characterType].nWeaponType = currentWeapon;
    }

    public void SetPet(int currentPet) {
        nPetType = currentPet;
    }
    
    public void SetWeaponSkin(int currentWeaponSkin, int characterType) {
        dictionaryCharacters[characterType].nWeaponSkinType = currentWeaponSkin;
    }
    
    /// <summary>
    /// Overwrites skill slots 0 to 5; slot 6 keeps its value.
    /// </summary>
    public void SetSkills(int skill0, int skill1, int skill2, int skill3, int skill4, int skill5) {
        dictionarySkills[0] = skill0;
        dictionarySkills[1] = skill1;
        dictionarySkills[2] = skill2;
        dictionarySkills[3] = skill3;
        dictionarySkills[4] = skill4;
        dictionarySkills[5] = skill5;
    }

    public void SetPotions(int potion0, int potion1, int potion2, int potion3, int potion4, int potion5, int potion6, int potion7, int potion8, int potion9) {
        dictionaryPotions[0] = potion0;
        dictionaryPotions[1] = potion1;
        dictionaryPotions[2] = potion2;
        dictionaryPotions[3] = potion3;
        dictionaryPotions[4] = potion4;
        dictionaryPotions[5] = potion5;
        dictionaryPotions[6] = potion6;
        dictionaryPotions[7] = potion7;
        dictionaryPotions[8] = potion8;
        dictionaryPotions[9] = potion9;
    }

    public void SetWeapons(int characterType, int weapon0, int weapon1, int weapon2, int weapon3, int weapon4, int weapon5, int weapon6, int weapon7, int weapon8, int weapon9) {
        // Only character types 0 and 1 have weapon maps; any other value returns without change.
        // Each level is capped at 999, so 1500 is stored as 999.
        if (0 > characterType || 2 <= characterType) {
            return;
        }
        dictionaryWeapons[characterType][0] = Mathf.Min(weapon0, 999);
        dictionaryWeapons[characterType][1] = Mathf.Min(weapon1, 999);
        dictionaryWeapons[characterType][2] = Mathf.Min(weapon2, 999);
        dictionaryWeapons[characterType][3] = Mathf.Min(weapon3, 999);
        dictionaryWeapons[characterType][4] = Mathf.Min(weapon4, 999);
        dictionaryWeapons[characterType][5] = Mathf.Min(weapon5, 999);
        dictionaryWeapons[characterType][6] = Mathf.Min(weapon6, 999);
        dictionaryWeapons[characterType][7] = Mathf.Min(weapon7, 999);
        dictionaryWeapons[characterType][8] = Mathf.Min(weapon8, 999);
        dictionaryWeapons[characterType][9] = Mathf.Min(weapon9, 999);
    }

    /// <summary>
    /// Writes pet slots 0 to 9; a slot beyond the seeded keys is added by the indexer.
    /// </summary>
    public void SetPets(int pet0, int pet1, int pet2, int pet3, int pet4, int pet5, int pet6, int pet7, int pet8, int pet9) {
        dictionaryPets[0] = pet0;
        dictionaryPets[1] = pet1;
        dictionaryPets[2] = pet2;
        dictionaryPets[3] = pet3;
        dictionaryPets[4] = pet4;
        dictionaryPets[5] = pet5;
        dictionaryPets[6] = pet6;
        dictionaryPets[7] = pet7;
        dictionaryPets[8] = pet8;
        dictionaryPets[9] = pet9;
    }

    public int GetAtk(int characterType) {
        return _characterDictionary[characterType].nAttack;
    }

    public int GetHP(int characterType) {
        return _characterDictionary[characterType].nHP;
    }

    public int GetEvasion(int characterType) {
        return _characterDictionary[characterType].nEvasion;
    }

    public int GetCritical(int characterType) {
        return _characterDictionary[characterType].nCritical;
    }

    public int GetCriticalDamage(int characterType) {
        return _characterDictionary[characterType].nCriticalDamage;
    }

    /// <summary>
    /// Returns the equipped weapon index captured at the last stat rebuild.
    /// </summary>
    public int GetWeaponType(int characterType) {
        return _characterDictionary[characterType]._currentWeapon;
    }

    /// <summary>
    /// Returns the masked amount as stored, not the spendable number; IsHaveGold is the method that
    /// compares against the unmasked balance.
    /// </summary>
    public int GetGold() {
        return _gold;
    }

    public int GetBlackSoul() {
        return _blackSoul;
    }

    public int GetRedSoul() {
        return _redSoul;
    }

    /// <summary>
    /// Missed amounts are kept unmasked in PlayerPrefs and accumulated: an absent key reads as 0,
    /// so the first call stores the deltas themselves. InitMissedGoods sets all three back to 0.
    /// </summary>
    public void AddMissedGoods(int missedGold, int missedBlackSoul, int missedRedSoul) {
        PlayerPrefs.SetInt("missedGold", GetMissedGold() + missedGold);
        PlayerPrefs.SetInt("missedBlackSoul", GetMissedBlackSoul() + missedBlackSoul);
        PlayerPrefs.SetInt("missedRedSoul", GetMissedRedSoul() + missedRedSoul);
    }

    public void InitMissedGoods() {
        PlayerPrefs.SetInt("missedGold", 0);
        PlayerPrefs.SetInt("missedBlackSoul", 0);
        PlayerPrefs.SetInt("missedRedSoul", 0);
    }

    public int GetMissedGold() {
        return PlayerPrefs.GetInt("missedGold");
    }

    public int GetMissedBlackSoul() {
        return PlayerPrefs.GetInt("missedBlackSoul");
    }

    public int GetMissedRedSoul() {
        return PlayerPrefs.GetInt("missedRedSoul");
    }

    /// <summary>
    /// Returns -1 for an index outside 0 to Count - 1, which relies on the keys running
    /// contiguously from 0 as InitDictionaryValues creates them; GetPotion and GetPet follow the
    /// same rule.
    /// </summary>
    public int GetSkill(int type) {
        if (0 > type || dictionarySkills.Count <= type) {
            return -1;
        }
        return dictionarySkills[type];
    }

    public int GetPotion(int type) {
        if (0 > type || dictionaryPotions.Count <= type) {
            return -1;
        }
        return dictionaryPotions[type];
    }

    public int GetWeaponForCharacter(int characterType, int weapon) {
        // Both characters are bounded by the Amos map's size, since the two maps are built with
        // the same number of keys; out of range returns -1.
        if (0 > characterType || 2 <= characterType || 0 > weapon || dictionaryWeapons[(int)CharacterType.AMOS].Count <= weapon) {
            return -1;
        }
        return dictionaryWeapons[characterType][weapon];
    }

    public int GetPet(int pet) {
        if (0 > pet || dictionaryPets.Count <= pet) {
            return -1;
        }
        return dictionaryPets[pet];
    }

    #region Pet numbers
    public int GetCurrentPetType() {
        return nPetType;
    }
    #endregion

    /// <summary>
    /// Each friend gets a fresh dictionary holding three skill levels under keys 0 to 2.
    /// </summary>
    private FriendInformation CreateFriendNode(string characterID, string nickname, int characterType, int attack, int hp, int evasion, int critical, int criticalDamage, int skill0, int skill1, int skill2, int currentWeapon, int currentWeaponLevel, int currentAngel, int weaponSkinType) {
        FriendInformation newFriendInformation = new FriendInformation();
        newFriendInformation.stringID = characterID;
        newFriendInformation.stringNickname = nickname;
        newFriendInformation.nType = characterType;
        newFriendInformation.nAttack = attack;
        newFriendInformation.nHP = hp;
        newFriendInformation.nEvasion = evasion;
        newFriendInformation.nCritical = critical;
        newFriendInformation.nCriticalDamage = criticalDamage;
        newFriendInformation.dictionarySkills = new Dictionary<int, int>();
        newFriendInformation.dictionarySkills.Add(0, skill0);
        newFriendInformation.dictionarySkills.Add(1, skill1);
        newFriendInformation.dictionarySkills.Add(2, skill2);
        newFriendInformation.nWeaponType = currentWeapon;
        newFriendInformation.nWeaponLevel = currentWeaponLevel;
        newFriendInformation.nAngelType = currentAngel;
        newFriendInformation.nWeaponSkinType = weaponSkinType;

        return newFriendInformation;
    }

    public void AddFriendToRecommends(string characterID, string nickname, int characterType, int attack, int hp, int evasion, int critical, int criticalDamage, int skill0, int skill1, int skill2, int currentWeapon, int currentWeaponLevel, int currentAngel, int weaponSkinType) {
        FriendInformation newFriendInformation = CreateFriendNode(characterID, nickname, characterType, attack, hp, evasion, critical, criticalDamage, skill0, skill1, skill2, currentWeapon, currentWeaponLevel, currentAngel, weaponSkinType);
        // Add throws if the ID is already among the recommends; the same ID may sit in both
        // recommends and favourites.
        dictionaryFriendRecommends.Add(characterID, newFriendInformation);
    }

    public void AddFriendToFavourites(string characterID, string nickname, int characterType, int attack, int hp, int evasion, int critical, int criticalDamage, int skill0, int skill1, int skill2, int currentWeapon, int currentWeaponLevel, int currentAngel, int weaponSkinType) {
        FriendInformation newFriendInformation = CreateFriendNode(characterID, nickname, characterType, attack, hp, evasion, critical, criticalDamage, skill0, skill1, skill2, currentWeapon, currentWeaponLevel, currentAngel, weaponSkinType);
        // Add throws if the ID is already a favourite.
        dictionaryFriendFavourites.Add(characterID, newFriendInformation);
    }

    /// <summary>
    /// 즐겨찾기에 등록되어 있는 친구 정보를 저장하는 메소드
    /// favoriteFriendIndex는 설정한 즐겨찾기 순서, friendID는 즐겨찾기 등록할 친구, 
    /// lastTimeWithUser는 마지막으로 조회하여 저장되어 있는 친구의 서버 시간.
    /// JSON타입으로 저장하여 쪼개서 사용하도록 처리해 둠.
    /// </summary>    
    public void StoreFavoriteFriends(int favoriteFriendIndex, string friendID, float lastTimeWithUser) {
        // Stores JSON for an object whose 0 entry holds the friend's id and time, under favorite
        // followed by the index, such as favorite3; the two getters below decode that same shape
        // and read the inner id or time.
        Hashtable favorite = new Hashtable();
        favorite.Add("id", friendID);
        favorite.Add("time", lastTimeWithUser);

        Hashtable toStore = new Hashtable();
        toStore.Add("0", favorite);
        string jsonString = JSONPaser.Encoding(toStore);

        PlayerPrefs.SetString("favorite" + favoriteFriendIndex.ToString(), jsonString);
    }

    public string GetStoredFavoriteFriendID(int favoriteFriendIndex) {
        Hashtable favorite = JSONPaser.Decoding(PlayerPrefs.GetString("favorite" + favoriteFriendIndex.ToString()));
        return (string)((Hashtable)favorite["0"])["id"];
    }

    public string GetStoredFavoriteFriendTime(int favoriteFriendIndex) {
        Hashtable favorite = JSONPaser.Decoding(PlayerPrefs.GetString("favorite" + favoriteFriendIndex.ToString()));
        return ((Hashtable)favorite["0"])["time"].ToString();
    }

    /// <summary>
    /// Removing an ID that is not present does nothing.
    /// </summary>
    public void RemoveFavouriteFriend(string characterID) {
        if (dictionaryFriendFavourites.ContainsKey(characterID)) {
            dictionaryFriendFavourites.Remove(characterID);
        }
    }

    /// <summary>
    /// Returns the live dictionary rather than a copy, so caller edits change the stored
    /// favourites; the other dictionary getters behave the same way.
    /// </summary>
    public Dictionary<string, FriendInformation> GetFavouriteFriends() {
        return dictionaryFriendFavourites;
    }

    public FriendInformation GetFriend(string characterID) {
        // Recommended friends are checked first, so an ID in both lists returns the recommended
        // entry; an ID in neither gives null.
        if (dictionaryFriendRecommends.ContainsKey(characterID)) {
            return dictionaryFriendRecommends[characterID];
        }
        else if (dictionaryFriendFavourites.ContainsKey(characterID)) {
            return dictionaryFriendFavourites[characterID];
        }

        return null;
    }

    /// <summary>
    /// characterID를 통해 즐겨찾기 등록되어 있는 친구정보를 가져오는 메소드
    /// </summary>    
    public FriendInformation GetFavoriteFriend(string characterID) {
        if (dictionaryFriendFavourites.ContainsKey(characterID)) {
            return dictionaryFriendFavourites[characterID];
        }

        return null;
    }

    /// <summary>
    /// characterID를 통해 최근 같이 게임한 친구 정보를 가져오는 메소드
    /// </summary>    
    public FriendInformation GetRecommendFriend(string characterID) {
        if(dictionaryFriendRecommends.ContainsKey(characterID)) {
            return dictionaryFriendRecommends[characterID];
        }

        return null;
    }

    /// <summary>
    /// 최근 게임한 친구목록에 대한 Dictionary 정보를 가져오는 메소드
    /// </summary>    
    public Dictionary<string, FriendInformation> GetDictFriendRecommends() {
        return dictionaryFriendRecommends;
    }

    /// <summary>
    /// 즐겨찾기 등록된 친구목록에 대한 Dictionary 정보를 가져오는 메소드
    /// </summary>
    public Dictionary<string, FriendInformation> GetDictFriendFavorites() {
        return dictionaryFriendFavourites;
    }
    
    public void SetSelectedFriendID(string friendID) {
        stringSelectedFriendID = friendID;
    }

    public string GetSelectedFriendID() {
        return stringSelectedFriendID;
    }

    /// <summary>
    /// Resolves the stored selected ID through GetFriend, so the result is null when that ID is in
    /// neither list.
    /// </summary>
    public FriendInformation GetSelectedFriend() {
        return GetFriend(stringSelectedFriendID);
    }
    
    /// <summary>
    /// Reads the friends preference written by SaveListOfFriends and splits it on semicolons; an
    /// empty or missing value gives null rather than an empty array.
    /// </summary>
    public string[] GetListOfFriends() {
        string friendList = PlayerPrefs.GetString("friends");
        if (null == friendList || friendList.Equals(string.Empty)) {
            return null;
        }

        return friendList.Split(';');
    }

    /// <summary>
    /// Writes the favourites as one semicolon-joined string; with no favourites it stores an empty
    /// string, which GetListOfFriends turns into null.
    /// </summary>
    public void SaveListOfFriends() {
        List<string> keyList = new List<string>(dictionaryFriendFavourites.Keys);
        if (null == keyList || 0 == keyList.Count) {
            PlayerPrefs.SetString("friends", string.Empty);
            return;
        }

        string listStringToSave = keyList[0];
        for (int i = 1; i < keyList.Count; ++i) {
            listStringToSave += ";" + dictionaryFriendFavourites[keyList[i]].stringID;
        }
        PlayerPrefs.SetString("friends", listStringToSave);
    }

    public CharacterInformation GetCharacterInformation(CharacterType type) {
        return _characterDictionary[(int)type];
    }

    /// <summary>
    /// Unlike GetPotion there is no range check here, so an unknown type throws.
    /// </summary>
    public int GetNumberOfPotions(int type) {
        return dictionaryPotions[type];
    }

    /// <summary>
    /// The indexer adds a new type key as well as overwriting an existing one.
    /// </summary>
    public void SetNumberOfPotions(int type, int count) {
        dictionaryPotions[type] = count;
    }

    public Dictionary<string, MonsterInformation> GetMonsterInformationDictionary() {
        return dictionaryMonsterInformation;
    }

    public MonsterInformation GetMonsterInformationWithName(string name) {
        return dictionaryMonsterInformation[name];
    }

    /// <summary>
    /// Zeroes the time-attack kill counter and every per-grade count; combo, damage and damaged
    /// counters are reset through their own setters with isReset.
    /// </summary>
    public void ResetNumberOfMonstersKilled() {
        nMonsterKillCntForTimeAttack = 0;
        for (int i = 0; i < dictionaryMonstersKilled.Count; ++i) {
            dictionaryMonstersKilled[i] = 0;
        }
    }

    public void AddNoticeUrlToList(string url)
    {
        noticeUrlList.Add(url);
    }

    public List<string> GetNoticeUrlList()
    {
        return noticeUrlList;
    }

    public void AddNoticeTextureToList(Texture2D tex)
    {
        noticeTextureList.Add(tex);
    }

    public List<Texture2D> GetNoticeTextureList()
    {
        return noticeTextureList;
    }

    /// <summary>
    /// 이 메소드는 전투 종료 이후 결과 화면에 출력하기 위해 이전 게임에서 플레이한 시간을 저장.
    /// </summary>
    public void SetGameTime(int gameTime)
    {
        nGameTime = gameTime;
    }

    /// <summary>
    /// Raises both the time-attack counter and the count for the given grade; a type outside the
    /// seeded grade keys throws when the indexer reads it.
    /// </summary>
    public void IncreaseNumberOfMonstersKilled(int type)
    {
        nMonsterKillCntForTimeAttack++;
        dictionaryMonstersKilled[type]++;
    }

    public int GetMonsterKillCntForTimeAttack()
    {
        return nMonsterKillCntForTimeAttack;
    }

    /// <summary>
    /// Keeps the highest combo seen unless isReset is set: with a best of 12, combo 8 leaves 12,
    /// while isReset with 0 sets 0.
    /// </summary>
    public void SetBestComboCnt(int combo, bool isReset)
    {
        if (false == isReset)
        {
            nBestComboCnt = combo > nBestComboCnt ? combo : nBestComboCnt;
        }
        else
        {
            nBestComboCnt = combo;
        }
    }

    public int GetBestComboCnt()
    {
        return nBestComboCnt;
    }

    /// <summary>
    /// Same keep-the-maximum rule as SetBestComboCnt, for single-hit damage.
    /// </summary>
    public void SetBestDamage(int damage, bool isReset)
    {
        if (false == isReset)
        {
            nBestDamage = damage > nBestDamage ? damage : nBestDamage;
        }
        else
        {
            nBestDamage = damage;
        }
    }

    public int GetBestDamage()
    {
        return nBestDamage;
    }

    /// <summary>
    /// Each call without isReset counts one more hit taken; GetCalcTimeAttackScore subtracts 5500
    /// for every such hit.
    /// </summary>
    public void SetDamagedCnt(bool isReset)
    {
        if (true == isReset)
            nDamagedCnt = 0;
        else
            nDamagedCnt += 1;
    }

    public int GetDamagedCnt()
    {
        return nDamagedCnt;
    }

    public void SetLastMonsterGroup(int groupNum)
    {
        nLastMonsterGroup = groupNum;
    }

    public int GetLastMonsterGroup()
    {
        return nLastMonsterGroup;
    }

    /// <summary>
    /// Stage score: start at Constants.MinimumScore, add kills × Constants.MonsterScore[i] × the
    /// difficulty point for each grade i, add StageClearPoint when cleared, raise the total back to
    /// MinimumScore if it is below, then add the time score and truncate. Three grade-0 kills
    /// contribute 3 × MonsterScore[0] × the current DifficultyPoint.
    /// </summary>
    public int GetStageScore(bool isClear)
    {
        float result = Constants.MinimumScore;

        for (int i = 0; i < dictionaryMonstersKilled.Count; ++i)
        {
            result += dictionaryMonstersKilled[i] * Constants.MonsterScore[i] * GetDifficultyPoint();
        }

        if (isClear)
        {
            result += Constants.StageClearPoint;
        }

        // The floor is applied before the time bonus, so the time score is always added on top of
        // at least the minimum.
        if (Constants.MinimumScore > result)
        {
            result = Constants.MinimumScore;
        }

        result += GetTimeScore();

        return (int)result;
    }

    public int GetCalcTimeAttackScore()
    {
        // Time-attack score: best combo × kills × monster score × 0.001, minus 5500 for every hit
        // taken, floored at MinimumScore. Combo 10, 20 kills and a monster score of 5000 give
        // 1000; one hit taken lowers that to -4500, which the floor replaces.
        float score = (GetBestComboCnt() * GetMonsterKillCntForTimeAttack()) * GetMonsterScore() * 0.001f - (GetDamagedCnt() * 5500f);
        score = (score < Constants.MinimumScore) ? Constants.MinimumScore : score;

        return (int)score;
    }

    /// <summary>
    /// Same per-grade sum as GetStageScore, without the minimum, the clear bonus or the time bonus.
    /// </summary>
    public int GetMonsterScore()
    {
        float result = 0;
        for (int i = 0; i < dictionaryMonstersKilled.Count; ++i)
        {
            result += dictionaryMonstersKilled[i] * Constants.MonsterScore[i] * GetDifficultyPoint();
        }
        return (int)result;
    }

    public int GetTimeScore()
    {
        // Seconds stored by SetGameTime times Constants.ScorePerSecond.
        return Constants.ScorePerSecond * nGameTime;
    }

    private float GetDifficultyPoint()
    {
        // Indexes Constants.DifficultyPoint with the selected dungeon type's integer value, so
        // that table needs an entry for every type that can be selected.
        return Constants.DifficultyPoint[(int)GetStageDifficulty()];
    }

    /// <summary>
    /// Keeps the caller's array reference itself, so later changes to that array show through the
    /// getter; the URL array setter below does the same.
    /// </summary>
    public void SetCommonProfileImgIDArray(string[] listArr)
    {
        commonProfileImgIDArray = new string[listArr.Length];
        commonProfileImgIDArray = listArr;
    }

    public string[] GetCommonProfileImgIDArray()
    {
        return commonProfileImgIDArray;
    }

    public void SetCommonProfileImgUrlArray(string[] listArr)
    {
        commonProfileImgUrlArray = new string[listArr.Length];
        commonProfileImgUrlArray = listArr;
    }

    public string[] GetCommonProfileImgUrlArray()
    {
        return commonProfileImgUrlArray;
    }

    public void SetPlayerFirst(PlayerObject firstPlayer) {
        playerFirst = firstPlayer;
    }

    public PlayerObject GetPlayerFirst() {
        return playerFirst;
    }

    public void SetPlayerSecond(PlayerObject secondPlayer) {
        playerSecond = secondPlayer;
    }

    public PlayerObject GetPlayerSecond() {
        return playerSecond;
    }

    /// <summary>
    /// Stores levels under keys 0, 1 and 2. Every branch tests key 0, but indexer assignment adds
    /// keys 1 and 2 when absent, so after any call all three keys hold the given levels.
    /// </summary>
    public void SetFirstPlayerSkills(int skill_1, int skill_2, int skill_3) {
        if (dictionaryFirstPlayerSkills.ContainsKey(0)) {
            dictionaryFirstPlayerSkills[0] = skill_1;
        }
        else {
            dictionaryFirstPlayerSkills.Add(0, skill_1);
        }

        if (dictionaryFirstPlayerSkills.ContainsKey(0)) {
            dictionaryFirstPlayerSkills[1] = skill_2;
        }
        else {
            dictionaryFirstPlayerSkills.Add(1, skill_2);
        }

        if (dictionaryFirstPlayerSkills.ContainsKey(0)) {
            dictionaryFirstPlayerSkills[2] = skill_3;
        }
        else {
            dictionaryFirstPlayerSkills.Add(2, skill_3);
        }
    }

    /// <summary>
    /// Adds or overwrites skill levels under keys 0 to 2, each key tested on its own.
    /// </summary>
    public void SetSecondPlayerSkills(int skill_1, int skill_2, int skill_3) {
        if (dictionarySecondPlayerSkills.ContainsKey(0)) {
            dictionarySecondPlayerSkills[0] = skill_1;
        }
        else {
            dictionarySecondPlayerSkills.Add(0, skill_1);
        }

        if (dictionarySecondPlayerSkills.ContainsKey(1)) {
            dictionarySecondPlayerSkills[1] = skill_2;
        }
        else {
            dictionarySecondPlayerSkills.Add(1, skill_2);
        }

        if (dictionarySecondPlayerSkills.ContainsKey(2)) {
            dictionarySecondPlayerSkills[2] = skill_3;
        }
        else {
            dictionarySecondPlayerSkills.Add(2, skill_3);
        }
    }
    
    /// <summary>
    /// Both level getters throw KeyNotFoundException until the matching setter has run.
    /// </summary>
    public int GetFirstPlayerSkillLevel(int type) {
        return dictionaryFirstPlayerSkills[type];
    }

    public int GetSecondPlayerSkillLevel(int type) {
        return dictionarySecondPlayerSkills[type];
    }

    public void SetIsMultiGame(bool toggle) {
        bIsMultiGame = toggle;
    }

    public bool GetIsMultiGame() {
        return bIsMultiGame;
    }

    public void SetEnemyPlayerStatus(EnemyPlayerStatus status) {
        enemyPlayerStatus = status;
    }

    public EnemyPlayerStatus GetEnemyPlayerStatus() {
        return enemyPlayerStatus;
    }
    
    public void SetAngelAtk(int atk) {
        nAngelAtk = atk;
    }
    
    public int GetAngelAtk() {
        return nAngelAtk;
    }
    /// <summary>
    /// Takes an unmasked amount, masks it and persists it: after SetGold(100), IsHaveGold(100) is
    /// true and GetGold returns the masked form. The black soul and red soul setters work the same
    /// way.
    /// </summary>
    public void SetGold(int gold)
    {
        _gold = gold ^ Constants.davinci;
        DefineManager.Instance().SetDefine(DefineType.EncryptGold, _gold);
    }

    public void SetBlackSoul(int blackSoul)
    {
        _blackSoul = blackSoul ^ Constants.davinci;
        DefineManager.Instance().SetDefine(DefineType.EncryptBlacksoul, _blackSoul);
    }

    public void SetRedSoul(int redSoul)
    {
        _redSoul = redSoul ^ Constants.davinci;
        DefineManager.Instance().SetDefine(DefineType.EncryptRedsoul, _redSoul);
    }

    /// <summary>
    /// Logs only when Constants.isLogTag is set.
    /// </summary>
    public void PrintForFlag(string message)
    {
        if (Constants.isLogTag)
        {
            Debug.Log(message);
        }
    }

    public void PostGoodsInfoToServer(string url, int deltaGold, int deltaBlackSoul, int deltaRedSoul, string callPos = "")
    {
    }

    public IEnumerator WaitForGoodsInfo(WWW www, int deltaGold, int deltaBlackSoul, int deltaRedSoul, string callPos)
    {
        yield return new WaitForSeconds(0f);
    }

    /// <summary>
    /// Unity calls this when the application gains or loses focus; on gaining focus it calls
    /// PostGoodsInfoToServer with zero deltas.
    /// </summary>
    private void OnApplicationFocus(bool focusStatus) {
        if (focusStatus) {
            PostGoodsInfoToServer("http://203.0.113.10/api/CommonTable1111.php", 0, 0, 0, "GameInformationStorage.cs -> OnApplicationFocus");
        }
    }

    /// <summary>
    /// Stores the marker yet for true and an empty string for false under GetTodayFreeReward;
    /// GetIsFirstUser is true only for that exact marker, so an unset key reads as false.
    /// </summary>
    public void SetIsFirstUser(bool isFirstUser) {
        string stringUserStatus = (isFirstUser == true) ? "yet" : string.Empty;
        PlayerPrefs.SetString("GetTodayFreeReward", stringUserStatus);
    }

    public bool GetIsFirstUser() {
        return ("yet" == PlayerPrefs.GetString("GetTodayFreeReward")) ? true : false;
    }
    /// <summary>
    /// Replaces the cached stat object for a character; the next ReloadData builds a new one and
    /// drops it.
    /// </summary>
    public void SetCharacterInfo(CharacterType characterType, CharacterInformation characters)
    {
        _characterDictionary[(int)characterType] = characters;
    }

    public CharacterInformation GetCharacterInfo(CharacterType characterType)
    {
        return _characterDictionary[(int)characterType];

    }

    /// <summary>
    /// Writes the same angel index to both entries of dictionaryCharacters, and GetAngelIndex reads
    /// Amos's; these are separate from _equipmentAngel, which the stat rebuild uses.
    /// </summary>
    public void SetAngelIndex(int angelIndex)
    {
        dictionaryCharacters[(int)CharacterType.AMOS]._currentAngel = angelIndex;
        dictionaryCharacters[(int)CharacterType.ANDRA]._currentAngel = angelIndex;
    }

    public int GetAngelIndex()
    {
        return dictionaryCharacters[(int)CharacterType.AMOS]._currentAngel;
    }

    public void SetIsInstalledRushStar(bool isBool)
    {
        _isInstalledRushStar = isBool;
    }

    public bool GetIsInstalledRushStar()
    {
        return _isInstalledRushStar;
    }
}
