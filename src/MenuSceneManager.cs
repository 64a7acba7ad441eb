/*
 * Runs the main menu scene: it finds its buttons and hero models under fixed child paths, builds
 * the sub-panels from prefabs, and routes each button press to a panel or a scene change. Awake
 * collects the scene objects and refreshes the daily missions, and Start must follow it, because
 * it parents the new panels under the anchors Awake found. OpenMenu is the single path for
 * switching panels, and it keeps two pieces of state: _currentMenuType, the panel now showing, and
 * _currentDungeonType, the last stage-selection view, which is reopened when a panel is toggled
 * off. Hero visuals are lists of child objects in which exactly one weapon or skin, and one
 * companion, is active at a time. Update makes the back key close the topmost open overlay before
 * anything else.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine.Advertisements;


/// <summary>
/// Scene controller reached through Instance(). Awake wires every button to a Process handler, and
/// those handlers send their work through OpenMenu or straight to a panel manager's Open and Close.
/// </summary>
public class MenuSceneManager : MonoBehaviour
{
	/// <summary>
	/// Panel states. The four stage-selection states are the ones remembered in _currentDungeonType
	/// and reopened when a menu is toggled off. ItemShop, Skill and Skin show the right-hand
	/// panels. GoodsShop is only ever assigned directly and never passes through OpenMenu's switch.
	/// </summary>
	public enum MenuType
	{
		Empty,
		Dungeon_Type,
		Dungeon_Selecte,
		GameWave_Selecte,
		TimeAttack_Selecte,
		
		ItemShop,
		Skill,
		Skin,
        GoodsShop,
        GameMode_Type
	}

	/// <summary>
	/// Current panel state. It starts as Empty, the enum's first member, so Start's
	/// OpenMenu(ItemShop) always takes the opening branch.
	/// </summary>
	public MenuType _currentMenuType;
	
	/// <summary>
	/// Parent chosen by InitPanel for each instantiated panel. Panel means this manager's own
	/// GameObject rather than one of the anchors.
	/// </summary>
	private enum AnchorType
	{
		Left,
		Center,
		Right,
		Dungeon,
		Panel
	}

	private GameObject _leftAnchor;
	private GameObject _rightAnchor;
	private GameObject _centerAnchor;
	private GameObject _dungeonAnchor;

    public GoogleAnalyticsV3 _googleAnalytics;

	private AdPopupManager _adPopupManager;
	public PopupManager _popupManager;
	public TopPanelManager _topPanelManager;
    public GameObject _progressObject;

	private UIButton _optionButton;
	private UIButton _achievementButton;
	private UIButton _adButton;

	private UIButton _switchCharacterButton;
	private GameObject _switchCharacterArrow;
	private UIButton _rotateCharacterButton;
	private UISprite _characterName;
	
	/// <summary>
	/// Created in Start from a prefab, so it is null during Awake.
	/// </summary>
	private CharacterStatusPanelManager _characterStatusManager;
	private UIButton _characterStatusButton;
	
	private UIButton _shopButton;
	private UIButton _skillButton;
	private UIButton _skinButton;
	private UIButton _missionButton;

	/// <summary>
	/// Badge on the mission button that shows how many missions are complete. RefreshMissionNoti
	/// keeps it up to date.
	/// </summary>
	private GameObject _missionNoti;
	
	private DungeonTypePanelManager _dungeonTypePanelManager;
	private DungeonSelectPanelManager _dungeonSelectPanelManager;
	/// <summary>
	/// Hidden while a full-screen overlay such as options, missions or the goods shop is open. It
	/// is shown again when the back key closes that overlay.
	/// </summary>
	public GameObject _effectCamera;


	public ItemShopPanelManager _itemShopPanelManager;
	public SkillPanelManager _skillPanelManager;
	public EvolvePanelManager _evolvePanelManager;
	public EnchantPanelManager _enchantPanelManager;
	public SkinPanelManager _skinPanelManager;
	public MissionPanelManager _missionPanelManager;
	public OptionPanelManager _optionPanelManager;
	public GoodsShopPanelManager _goodsShopManager;
    public GameModePanelManager _gameModeManager;
    public DayRewardPanelManager _dayRewardPanelManager;

	                  
	/// <summary>
	/// Cached by Instance(). GetInstance() returns it as is, so it stays null until Instance() has
	/// run once, which happens in Awake.
	/// </summary>
	private static MenuSceneManager _instance = null;

	/// <summary>
	/// Hero now shown and passed into GameInformationStorage. It only ever toggles between AMOS and
	/// ANDRA.
	/// </summary>
	private CharacterType _currentCharacterType;
	private GameObject _currentCharacterObject;
	private GameObject _amosObject;
	private GameObject _andraObject;
	private GameObject _angelObject;

	/// <summary>
	/// Filled in Awake in a fixed order. Indices 0–9 hold the plain weapons W01–W10, 10–19 hold the
	/// "C" variants of the same weapons, and index 20 holds the skin object.
	/// </summary>
	List<GameObject> _amosWeaponObjectList = new List<GameObject>();
	List<GameObject> _andraWeaponObjectList = new List<GameObject>();
	/// <summary>
	/// Ten companion objects, Angel0 to Angel9. The index matches the equipped angel index.
	/// </summary>
	List<GameObject> _angelList = new List<GameObject>();

	private UIButton _openDungeonButton;
	private UIButton _openModeTypeButton;

	/// <summary>
	/// Both values are captured in Start from the starting positions of Amos and Andra. The active
	/// hero is always moved to the "in" spot and the other hero to the "out" spot.
	/// </summary>
	private Vector3 _defaultInPosition = new Vector3();
	private Vector3 _defaultOutPosition = new Vector3();
	/// <summary>
	/// Y-axis facing that SwitchCharacterPosition restores, which undoes any drag rotation when the
	/// heroes swap.
	/// </summary>
	private Vector3 _amosDefaultRotation = new Vector3 (0, 150, 0);
	private Vector3 _andraDefaultRotation = new Vector3 (0, 130, 0);
	/// <summary>
	/// Back-key state. It is set when the back key opens the menu ad popup and cleared whenever
	/// that popup is closed by any path.
	/// </summary>
	public bool _isBackbutton = false;
	
	/// <summary>
	/// Finds the component on the scene object named "Anchor" on first use and caches it for later
	/// calls.
	/// </summary>
	public static MenuSceneManager Instance()
	{
		if( _instance == null)
		{
            _instance = GameObject.Find("Anchor").GetComponent<MenuSceneManager>();
		}
		return _instance; 
	}

    public static MenuSceneManager GetInstance()
    {
        return _instance;
    }

	/// <summary>
	/// Last stage-selection view that was opened. OpenMenu's toggle-off branch returns to it.
	/// </summary>
	private MenuType _currentDungeonType = MenuType.Dungeon_Type;
	
	/// <summary>
	/// Runs before Start. It must fill every object reference and hero list, because Start and the
	/// button handlers index into them without checks.
	/// </summary>
	void Awake()
	{
        Debug.Log("MenuSceneManager Awake");
		
		Debug.Log ("Dungeon_Easy : " + int.Parse (  DefineManager.Instance().GetDefine(DefineType.Dungeon_Easy) as string));

		// Makes sure the static instance is cached early, so GetInstance() works for code that
		// runs after this point.
		Instance();

		// In guest mode the daily missions are regenerated here once a full day has passed since
		// the stored MissionDay.
		if (DefineManager.Instance ().GetDefine (DefineType.GuestMode).ToString () == "true") {


			DateTime currentTime = DateTime.Today;
			DateTime missionTime = DateTime.Parse (DefineManager.Instance ().GetDefine (DefineType.MissionDay).ToString());
			TimeSpan SubTime = currentTime - missionTime;
			if (SubTime.Days > 0) {// 현재 날짜랑 비교 해서 다음날이면 갱신

				string newMission = string.Empty;
				// Random.Range on ints excludes the upper bound, so easyIndex falls in 1000–1041 and
				// normalIndex in 2000–2029. An example result string is "1017,0,0,2005,0,0,3000,0,0".
				int easyIndex = UnityEngine.Random.Range(1000,1042);
				int normalIndex = UnityEngine.Random.Range(2000,2030);
				int hardIndex = UnityEngine.Random.Range(3000,3000);
				
				newMission =  easyIndex + ",0,0," + normalIndex + ",0,0,"+hardIndex+",0,0";
				
				// The new mission data and today's date are saved before MissionManager reloads,
				// so InitMissionData reads the fresh values.
				DefineManager.Instance().SetDefine(DefineType.MissionData,newMission);
				DefineManager.Instance().SetDefine(DefineType.MissionDay,DateTime.Today.ToString());
				
				MissionManager.Instance().InitMissionData();
			}
		}
		// Initializes Unity Ads only once per session, when the platform supports it. The
		// "menuPresent" readiness check below relies on this.
		if (Advertisement.isSupported && !Advertisement.isInitialized) {
			Advertisement.allowPrecache = true;
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
		}

		AudioManager.GetSharedInstance().PlayBGM("FW_PreGame_Extended_Version");

		// All of these lookups use fixed hierarchy paths. Renaming a child in the scene makes
		// FindChild return null, and the .gameObject or GetComponent call after it then throws.
		_leftAnchor = transform.FindChild("PanelMain/LeftAnchor").gameObject;
		_rightAnchor = transform.FindChild("PanelMain/RightAnchor").gameObject;
		_centerAnchor = transform.FindChild("PanelMain/CenterAnchor").gameObject;
		_dungeonAnchor = transform.FindChild("PanelMain/RightAnchor/Dungeon").gameObject;
		_progressObject = transform.FindChild ("Progress").gameObject;
		_optionButton = transform.FindChild("PanelMain/LeftAnchor/Button (option)").GetComponent<UIButton>();
		_achievementButton = transform.FindChild("PanelMain/LeftAnchor/Button (achievement)").GetComponent<UIButton>();
		_adButton = transform.FindChild("PanelMain/LeftAnchor/Button (Gift)").GetComponent<UIButton>();


		// When the player is not signed in, the achievement button is hidden and the gift button
		// moves into its slot, so the column has no gap.
		if (Social.localUser.authenticated) {
			_achievementButton.transform.FindChild("Background").GetComponent<UISprite> ().spriteName = "Btn_GoogleAchivement";
		} else {
			_achievementButton.gameObject.SetActive (false);
			_adButton.transform.localPosition = _achievementButton.transform.localPosition;
		}

		// Readiness is checked only at scene load. If the ad becomes ready later, the gift button
		// still stays hidden until the menu is loaded again.
		if (!Advertisement.isSupported || !Advertisement.isReady ("menuPresent"))
			_adButton.gameObject.SetActive (false);

		_switchCharacterButton = transform.FindChild("PanelMain/LeftAnchor/Button (SwitchCharacter)").GetComponent<UIButton>();
		_switchCharacterArrow = transform.FindChild("PanelMain/LeftAnchor/Sprite (Ui_ChangArrow)").gameObject;
		_rotateCharacterButton = transform.FindChild("PanelMain/LeftAnchor/Button (rotateCharacter)").GetComponent<UIButton>();
		_characterStatusButton = transform.FindChild("PanelMain/LeftAnchor/Button (Status)").GetComponent<UIButton>();
		_characterName = transform.FindChild("PanelMain/LeftAnchor/Sprite (Ui_NameBg)").GetComponent<UISprite>();
		
		_shopButton = transform.FindChild("PanelMain/LeftAnchor/Button (Shop)").GetComponent<UIButton>();
		_skillButton = transform.FindChild("PanelMain/LeftAnchor/Button (Skill)").GetComponent<UIButton>();
		_skinButton = transform.FindChild("PanelMain/LeftAnchor/Button (Skin)").GetComponent<UIButton>();
		_missionButton = transform.FindChild("PanelMain/LeftAnchor/Button (Mission)").GetComponent<UIButton>();
		_missionNoti = transform.FindChild("PanelMain/LeftAnchor/Button (Mission)/Notipication").gameObject;
		
		
		_openDungeonButton = transform.FindChild("PanelMain/RightAnchor/Button (next)").GetComponent<UIButton>();
		_openModeTypeButton = transform.FindChild("PanelMain/RightAnchor/Button (ModeChange)").GetComponent<UIButton>();

		// GameObject.Find returns only active objects, so the three model roots must be active in
		// the scene when Awake runs.
		_amosObject = GameObject.Find("Amos");
		_andraObject = GameObject.Find("Andra");
		_angelObject = GameObject.Find("Angels");

		// Plain weapons, named AmosW01 to AmosW10, go into indices 0–9.
		for(int i = 0; i < 10; i++)
		{
			string name = "AmosW" + string.Format ("{0:00}", (i+1));
			_amosWeaponObjectList.Add(_amosObject.transform.FindChild(name).gameObject);
		}
		// "C" variants, named AmosW01C to AmosW10C, go into indices 10–19. For example, index 13
		// is AmosW04C.
		for(int i = 0; i < 10; i++)
		{
			string name = "AmosW" + string.Format ("{0:00}", (i+1)) + "C";
			_amosWeaponObjectList.Add(_amosObject.transform.FindChild(name).gameObject);
		}
        // The skin object must be added last so that it lands at index 20, the index every skin
        // branch uses.
        _amosWeaponObjectList.Add(_amosObject.transform.FindChild("AmosWSkin01").gameObject);

		for(int i = 0; i < 10; i++)
		{
			string name = "AndraW" + string.Format ("{0:00}", (i+1));
			_andraWeaponObjectList.Add(_andraObject.transform.FindChild(name).gameObject);
		}
		for(int i = 0; i < 10; i++)
		{
			string name = "AndraW" + string.Format ("{0:00}", (i+1)) + "C";
			_andraWeaponObjectList.Add(_andraObject.transform.FindChild(name).gameObject);
		}
        _andraWeaponObjectList.Add(_andraObject.transform.FindChild("AndraWSkin01").gameObject);

		// Angel names count from 0, unlike the weapon names, which count from 01.
		for(int i = 0; i < 10; i++)
		{
			string name = "Angel" + i;
			_angelList.Add(_angelObject.transform.FindChild(name).gameObject);
		}
		
		// Every menu load starts with Amos, whatever hero was selected before.
		_currentCharacterType = CharacterType.AMOS;
		GameInformationStorage.GetSharedInstance().SetCurrentCharacterType(_currentCharacterType);
		_currentCharacterObject = _amosObject;
		


		// Click handlers are added with += and never removed. Each handler runs once per click for
		// as long as this object lives.
		UIEventListener.Get(_optionButton.gameObject).onClick += ProcessOptionButton;
		UIEventListener.Get(_achievementButton.gameObject).onClick += ProcessGoogleAchievementButton;
		UIEventListener.Get(_adButton.gameObject).onClick += ProcessShowAdButton;

		UIEventListener.Get(_switchCharacterButton.gameObject).onClick += ProcessSwitchCharacterButton;
		// Rotation uses onDrag rather than onClick, so the handler receives the drag delta on
		// every move.
		UIEventListener.Get(_rotateCharacterButton.gameObject).onDrag += ProcessRotateCharacterButton;

		UIEventListener.Get(_characterStatusButton.gameObject).onClick += ProcessCharacterStatusButton;

		UIEventListener.Get(_shopButton.gameObject).onClick += ProcessOpenShopButton;
		UIEventListener.Get(_skillButton.gameObject).onClick += ProcessOpenSkillButton;
		UIEventListener.Get(_skinButton.gameObject).onClick += ProcessOpenSkinButton;
		UIEventListener.Get(_missionButton.gameObject).onClick += ProcessOpenMissionButton;

		UIEventListener.Get(_openDungeonButton.gameObject).onClick += ProcessOpenDungeonButton;
		UIEventListener.Get(_openModeTypeButton.gameObject).onClick += ProcessOpenModeButton;
	}
	
	/// <summary>
	/// Builds the panels and sets up the starting state. The anchors and lists from Awake must
	/// already exist.
	/// </summary>
	void Start ()
	{
		GameObject go;
		
		// Each panel is loaded from Resources, instantiated, reparented by InitPanel (which also
		// deactivates it) and then its manager is fetched. The popup manager comes first because
		// other panels are given it when they open.
		go = (GameObject)GameObject.Instantiate(Resources.Load("Prefebs/0_PANELS/2_MenuScene/PanelPopup"), Vector3.zero, Quaternion.identity);
		InitPanel(go,AnchorType.Center);
        _popupManager = go.GetComponent<PopupManager>();
		_popupManager.Init(PopupManager.PopupScene.MenuScene);
		
		// These panels are already in the hierarchy, so they are looked up by path rather than
		// instantiated.
		_topPanelManager = transform.FindChild("PanelMain/RightAnchor/PanelTop").GetComponent<TopPanelManager>();
		
		_adPopupManager = transform.FindChild("PanelAddPopup").GetComponent<AdPopupManager>();
		
		go = (GameObject)GameObject.Instantiate(Resources.Load("Prefebs/0_PANELS/2_MenuScene/PanelStatus"), Vector3.zero, Quaternion.identity);
		InitPanel(go,AnchorType.Center);
		_characterStatusManager = go.GetComponent<CharacterStatusPanelManager>();
		
		go = (GameObject)GameObject.Instantiate(Resources.Load("Prefebs/0_PANELS/2_MenuScene/PanelDungeonType"), Vector3.zero, Quaternion.identity);
		InitPanel(go,AnchorType.Dungeon);
		_dungeonTypePanelManager = go.GetComponent<DungeonTypePanelManager>();
		
		go = (GameObject)GameObject.Instantiate(Resources.Load("Prefebs/0_PANELS/2_MenuScene/PanelDungeonSelect"), Vector3.zero, Quaternion.identity);
		InitPanel(go,AnchorType.Dungeon);
		_dungeonSelectPanelManager = go.GetComponent<DungeonSelectPanelManager>();
		
		go = (GameObject)GameObject.Instantiate(Resources.Load("Prefebs/0_PANELS/2_MenuScene/PanelItemShop"), Vector3.zero, Quaternion.identity);
		InitPanel(go,AnchorType.Right);
		_itemShopPanelManager = go.GetComponent<ItemShopPanelManager>();

		go = (GameObject)GameObject.Instantiate(Resources.Load("Prefebs/0_PANELS/2_MenuScene/PanelEvolveEffect"), Vector3.zero, Quaternion.identity);
		InitPanel(go,AnchorType.Panel);
		_evolvePanelManager = go.GetComponent<EvolvePanelManager>();
		
		go = (GameObject)GameObject.Instantiate(Resources.Load("Prefebs/0_PANELS/2_MenuScene/PanelEnchant"), Vector3.zero, Quaternion.identity);
		InitPanel(go,AnchorType.Center);
		_enchantPanelManager = go.GetComponent<EnchantPanelManager>();
		
		go = (GameObject)GameObject.Instantiate(Resources.Load("Prefebs/0_PANELS/2_MenuScene/PanelSkill"), Vector3.zero, Quaternion.identity);
		InitPanel(go,AnchorType.Right);
		_skillPanelManager = go.GetComponent<SkillPanelManager>();
		
		go = (GameObject)GameObject.Instantiate(Resources.Load("Prefebs/0_PANELS/2_MenuScene/PanelSkin"), Vector3.zero, Quaternion.identity);
		InitPanel(go,AnchorType.Right);
		_skinPanelManager = go.GetComponent<SkinPanelManager>();
		
		go = (GameObject)GameObject.Instantiate(Resources.Load("Prefebs/0_PANELS/2_MenuScene/PanelMission"), Vector3.zero, Quaternion.identity);
		InitPanel(go,AnchorType.Panel);
		_missionPanelManager = go.GetComponent<MissionPanelManager>();
		
		// The option panel already exists in the scene. It is hidden and centred here so that
		// Open() shows it in place.
		_optionPanelManager = transform.FindChild("PanelOption_Global").GetComponent<OptionPanelManager>();
		_optionPanelManager.gameObject.SetActive(false);
		_optionPanelManager.transform.localPosition = Vector3.zero;

		go = (GameObject)GameObject.Instantiate(Resources.Load("Prefebs/0_PANELS/2_MenuScene/PanelInapp"), Vector3.zero, Quaternion.identity);
		InitPanel(go,AnchorType.Panel);
		_goodsShopManager = go.GetComponent<GoodsShopPanelManager>();

        // The daily reward panel is hidden first. It may be reopened further down once the reward
        // defines are checked.
        _dayRewardPanelManager = transform.FindChild("PanelDayReward").GetComponent<DayRewardPanelManager>();
		_dayRewardPanelManager.gameObject.SetActive(false);


		// The game mode manager is added at runtime to an existing child rather than loaded from a
		// prefab.
		_gameModeManager = transform.FindChild("PanelMain/CenterAnchor/GameModeSelect").gameObject.AddComponent<GameModePanelManager>();
	
		// Must run after every right-anchored panel exists, because ButtonLightOff closes the
		// skill, shop and skin panels and calls InitCharacter.
		OpenMenu(MenuType.ItemShop);
		UIEffect.GetSharedInstance().SetEffectStageTab();

		// Shows exactly one Amos weapon, using the same rule as InitCharacter. When the skin
		// define equals 2000 the skin object at index 20 is shown. Otherwise the equipped index i
		// is used directly, or i+10 when the stored weapon value is above 999. For example,
		// equipped index 3 with a value of 1200 shows index 13, AmosW04C.
		for(int i = 0; i < _amosWeaponObjectList.Count; i++)
		{
			_amosWeaponObjectList[i].SetActive(false);
		}


        if ((int)DefineManager.Instance().GetDefine(DefineType.SkinsAmosCharacter) == 2000)
        {
            _amosWeaponObjectList[20].SetActive(true);
        }
        else if(GameInformationStorage.GetSharedInstance().GetWeaponList(CharacterType.AMOS)[GameInformationStorage.GetSharedInstance().GetEquipmentWeapon(CharacterType.AMOS)] > 999)
		{
			       // Assumes the equipped weapon index is in 0–9, so that i+10 stays within the
			       // "C" range.
			       _amosWeaponObjectList[GameInformationStorage.GetSharedInstance().GetEquipmentWeapon(CharacterType.AMOS) + 10].SetActive(true);
		}
		else
		{           _amosWeaponObjectList[GameInformationStorage.GetSharedInstance().GetEquipmentWeapon(CharacterType.AMOS) ].SetActive(true);
		}

		// Same rule for Andra, applied to her own list and skin define.
		for(int i = 0; i < _andraWeaponObjectList.Count; i++)
		{
			_andraWeaponObjectList[i].SetActive(false);
		}


        if ((int)DefineManager.Instance().GetDefine(DefineType.SkinsAndraCharacter) == 2000)
        {
            _andraWeaponObjectList[20].SetActive(true);
        }
        else if(GameInformationStorage.GetSharedInstance().GetWeaponList(CharacterType.ANDRA)
            [GameInformationStorage.GetSharedInstance().GetEquipmentWeapon(CharacterType.ANDRA)] > 999)
			_andraWeaponObjectList[GameInformationStorage.GetSharedInstance().GetEquipmentWeapon(CharacterType.ANDRA) + 10].SetActive(true);
		else
			_andraWeaponObjectList[GameInformationStorage.GetSharedInstance().GetEquipmentWeapon(CharacterType.ANDRA)].SetActive(true);


		// An equipped angel index outside 0–9 matches nothing, and then every companion stays
		// hidden.
		for(int i = 0; i < 10; i++)
		{
			if(i == GameInformationStorage.GetSharedInstance().GetEquipmentAngel())
				_angelList[i].SetActive(true);
			else
				_angelList[i].SetActive(false);
		}
		
        // On the very first play, FirstPlay is set to 1 and an interstitial is shown. The special
        // goods popup also opens if either pack is still 0.
        bool isFirstPlay = false;
        if (int.Parse(DefineManager.Instance().GetDefine(DefineType.FirstPlay).ToString()) == 0)
        {
            DefineManager.Instance().SetDefine(DefineType.FirstPlay, 1);
            AdManager.GetSharedInstance().ShowAd(AdManager.AdType.Interstitial);
            isFirstPlay = true;
        }
        else if(!DefineManager.Instance().IsDefine(DefineType.CashWarrior))
        {
            // On later loads, an interstitial is shown only when the CashWarrior define is absent
            // and UpgradePack, StarterPack and ContinualPlay are all 0.
            if (int.Parse(DefineManager.Instance().GetDefine(DefineType.UpgradePack).ToString()) == 0 &&
                int.Parse(DefineManager.Instance().GetDefine(DefineType.StarterPack).ToString()) == 0 &&
                int.Parse(DefineManager.Instance().GetDefine(DefineType.ContinualPlay).ToString()) == 0)
            {
                AdManager.GetSharedInstance().ShowAd(AdManager.AdType.Interstitial);
            }
        }
        // Only one of the two packs needs to be 0 to trigger the popup, because the check uses ||.
        if (isFirstPlay)
        {
            if (int.Parse(DefineManager.Instance().GetDefine(DefineType.UpgradePack).ToString()) == 0 || int.Parse(DefineManager.Instance().GetDefine(DefineType.StarterPack).ToString()) == 0)
                _goodsShopManager.Open(GoodsShopPanelManager.GoodsType.PopupSpecial, _popupManager, GoodsShopPanelManager.CurrentScene.MenuScene);
        }
		
		Debug.Log ("GuestMode : " + DefineManager.Instance().GetDefine(DefineType.GuestMode).ToString());
		Debug.Log("IsDailyReward : " + DefineManager.Instance().GetDefine(DefineType.IsDailyReward).ToString());
		// Guest mode reads a "true"/"false" string flag. Other players are checked through a
		// numeric DailyReward count, and any value above 0 opens the panel.
		if (DefineManager.Instance().GetDefine(DefineType.GuestMode).ToString() == "true")
		{
			if(DefineManager.Instance().GetDefine(DefineType.IsDailyReward).ToString() == "true")
				_dayRewardPanelManager.Open(true);
		}
		else
		{
			if ((int)DefineManager.Instance().GetDefine(DefineType.DailyReward) > 0)
                _dayRewardPanelManager.Open(false);
		}
		   
		// The event-dungeon flag is cleared every time the menu loads, so it never carries over
		// into the next game start from here.
		DefineManager.Instance().SetDefine(DefineType.EventDungeon,"false");
		
		// Picks the switch-button sprite for the hero now shown, which is always Amos at this
		// point.
		if(_currentCharacterType == CharacterType.AMOS)
			_switchCharacterButton.normalSprite = "Btn_Character01_Change";
		else
			_switchCharacterButton.normalSprite = "Btn_Character02_Change";
		_characterName.transform.FindChild("Label").GetComponent<UILabel>().text = (_currentCharacterType == CharacterType.AMOS) ? ScriptManager.Instance.GetLabel(20) : ScriptManager.Instance.GetLabel(21);
		_shopButton.transform.FindChild("Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(10);
		_skillButton.transform.FindChild("Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(18);
		_skinButton.transform.FindChild("Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(11);
		_missionButton.transform.FindChild("Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(12);

		_openModeTypeButton.transform.FindChild ("Label").GetComponent<UILabel> ().text = ScriptManager.Instance.GetLabel (216);
		_openDungeonButton.transform.FindChild("Label").GetComponent<UILabel>().text = (_currentMenuType == MenuType.Dungeon_Selecte) ? ScriptManager.Instance.GetLabel(145) : ScriptManager.Instance.GetLabel(144);


		RefreshMissionNoti();
		_openDungeonButton.transform.FindChild ("Label").GetComponent<UILabel> ().text = (_currentMenuType != MenuType.Dungeon_Selecte) ? ScriptManager.Instance.GetLabel (179) : ScriptManager.Instance.GetLabel (145);
		// Captured after all setup has run. This keeps the two hero slots exactly where the scene
		// placed them, and the swap code moves heroes between these two positions.
		_defaultInPosition = _amosObject.transform.localPosition;
		_defaultOutPosition = _andraObject.transform.localPosition;

		// Sets the NGUI root's manual height from LandscapeUIUtility so the layout scales to the
		// device. The alignment calls below then pin buttons to the top or bottom edge.
		transform.parent.parent.GetComponent<UIRoot> ().manualHeight = LandscapeUIUtility.GetManualHeight ();

		LandscapeUIUtility.Set_IMAX_UIAlignment (_topPanelManager.gameObject, LandscapeUIUtility.AlignmentType.Alignment_Top);
		LandscapeUIUtility.Set_IMAX_UIAlignment (_optionButton.gameObject, LandscapeUIUtility.AlignmentType.Alignment_Top);
		LandscapeUIUtility.Set_IMAX_UIAlignment (_achievementButton.gameObject, LandscapeUIUtility.AlignmentType.Alignment_Top);
		LandscapeUIUtility.Set_IMAX_UIAlignment (_adButton.gameObject, LandscapeUIUtility.AlignmentType.Alignment_Top);
		LandscapeUIUtility.Set_IMAX_UIAlignment (_shopButton.gameObject, LandscapeUIUtility.AlignmentType.Alignment_Bottom);
		LandscapeUIUtility.Set_IMAX_UIAlignment (_skillButton.gameObject, LandscapeUIUtility.AlignmentType.Alignment_Bottom);
		LandscapeUIUtility.Set_IMAX_UIAlignment (_skinButton.gameObject, LandscapeUIUtility.AlignmentType.Alignment_Bottom);
		LandscapeUIUtility.Set_IMAX_UIAlignment (_missionButton.gameObject, LandscapeUIUtility.AlignmentType.Alignment_Bottom);
		LandscapeUIUtility.Set_IMAX_UIAlignment (_openDungeonButton.gameObject, LandscapeUIUtility.AlignmentType.Alignment_Bottom);
		LandscapeUIUtility.Set_IMAX_UIAlignment (_openModeTypeButton.gameObject, LandscapeUIUtility.AlignmentType.Alignment_Bottom);
	

		// The analytics session starts and the menu screen is logged every time the menu scene
		// starts.
		_googleAnalytics.StartSession();
        _googleAnalytics.LogScreen ("Main Menu Screen");

		// Array.Resize returns a new array of length 1, which drops any extra lightmaps or adds a
		// null slot. Writing it back to LightmapSettings is what applies the single far lightmap
		// loaded below.
		LightmapData[] temp = LightmapSettings.lightmaps;
		Array.Resize<LightmapData>(ref temp, 1);
		
		string resource = "LightMap/UI_BG/LightmapFar-0";
		LightmapData td0 = new LightmapData();
		td0.lightmapFar = Resources.Load(resource) as Texture2D;
		td0.lightmapNear = null;
		temp.SetValue(td0, 0);
		LightmapSettings.lightmaps = temp;
	}
	
	/// <summary>
	/// Central panel switch. A new type closes the other panels through ButtonLightOff and opens
	/// the requested one. Asking for the type already showing toggles it off: the state is set to
	/// Empty and the remembered stage view is reopened. For example, pressing Skill twice shows the
	/// skill panel and then brings back Dungeon_Selecte if that was the last stage view. Recursion
	/// stops after one level, because the inner call always differs from Empty.
	/// </summary>
	void OpenMenu(MenuType type)
	{
		// _currentMenuType is assigned before the switch, so ButtonLightOff already sees the new
		// type when it picks the label for the dungeon button.
		if(_currentMenuType != type)
		{
			_currentMenuType = type;

			switch(_currentMenuType)
			{
			case MenuType.Empty:
				break;
			// ButtonLightOff turns the dungeon button back on, so it is hidden again afterwards
			// while the type list is showing.
			case MenuType.Dungeon_Type:
				ButtonLightOff();
				_openDungeonButton.gameObject.SetActive (false);
				_dungeonAnchor.SetActive(true);
				
				_dungeonSelectPanelManager.Close();
				_dungeonTypePanelManager.Open();
				UIEffect.GetSharedInstance().SetEffectDungeon();
				
				_currentDungeonType = MenuType.Dungeon_Type;


				break;
			// Dungeon_Selecte is the only case that has no ordering call on the two dungeon panels
			// after the swap, because the type panel is closed before the select panel opens.
			case MenuType.Dungeon_Selecte:
				ButtonLightOff();
				
				_dungeonAnchor.SetActive(true);
				_dungeonTypePanelManager.Close();
				_dungeonSelectPanelManager.Open();
				
				_currentDungeonType = MenuType.Dungeon_Selecte;

				break;
			// The wave and time-attack states show the same type panel. They differ only in the
			// value saved to _currentDungeonType, which ProcessOpenDungeonButton and the
			// toggle-off path later read.
			case MenuType.GameWave_Selecte:
				ButtonLightOff();
				_dungeonAnchor.SetActive(true);
				// 게임 모드 선택에서 선택한 게임모드 화면을 여는 부분
				_dungeonTypePanelManager.Open();
				_dungeonSelectPanelManager.Close();
				
				_currentDungeonType = MenuType.GameWave_Selecte;
				break;
			case MenuType.TimeAttack_Selecte:
				ButtonLightOff();
				_dungeonAnchor.SetActive(true);
				// 게임 모드 선택에서 선택한 게임모드 화면을 여는 부분
				_dungeonTypePanelManager.Open();
				_dungeonSelectPanelManager.Close();
				
				_currentDungeonType = MenuType.TimeAttack_Selecte;
				break;
			// The shop, skill and skin states hide the dungeon anchor and leave
			// _currentDungeonType unchanged, so toggling them off returns to the earlier stage
			// view.
			case MenuType.ItemShop:
				ButtonLightOff();
				_dungeonAnchor.SetActive(false);
				_itemShopPanelManager.Open();
				break;
			case MenuType.Skill:
				ButtonLightOff();
				_dungeonAnchor.SetActive(false);
				_skillPanelManager.Open();
				break;
			case MenuType.Skin:
				ButtonLightOff();
				_dungeonAnchor.SetActive(false);
				_skinPanelManager.Open();
				// ButtonLightOff has just restored the equipped weapon through InitCharacter, so
				// the current hero's list is cleared again and only the skin object at index 20 is
				// shown.
				if(_currentCharacterType == CharacterType.AMOS)
				{
					for(int j = 0; j < _amosWeaponObjectList.Count; j++)
					{
						_amosWeaponObjectList[j].SetActive(false);
					}
	                _amosWeaponObjectList[20].SetActive(true);
				}
				else
		        {
					for(int j = 0; j < _andraWeaponObjectList.Count; j++)
					{
						_andraWeaponObjectList[j].SetActive(false);
					}
	                _andraWeaponObjectList[20].SetActive(true);
		        }
				break;
                // This case skips ButtonLightOff. Other open panels stay as they were, and only
                // the stage effect under the dungeon select panel is hidden.
                case MenuType.GameMode_Type:
                    _rightAnchor.transform.FindChild("Dungeon/PanelDungeonSelect(Clone)/Eff_Stage").gameObject.SetActive(false);
                    _gameModeManager.Open();
                    break;
			}
		}
		else
		{
			// Toggle-off branch. ButtonLightOff runs while the state still equals the requested
			// type, and only then is the state reset to Empty.
			ButtonLightOff();
			_currentMenuType = MenuType.Empty;
			
			if(_currentDungeonType == MenuType.Dungeon_Type)
			{
				OpenMenu(MenuType.Dungeon_Type);
			}
			else if(_currentDungeonType == MenuType.Dungeon_Selecte)
			{
				OpenMenu(MenuType.Dungeon_Selecte);
			}
			else if(_currentDungeonType == MenuType.GameWave_Selecte)
			{
				OpenMenu(MenuType.GameWave_Selecte);
			}
			else if(_currentDungeonType == MenuType.TimeAttack_Selecte)
			{
				OpenMenu(MenuType.TimeAttack_Selecte);
			}
		}
	}
	

	/// <summary>
	/// Rebuilds both heroes' visible weapon or skin and the companion from the stored equipment.
	/// ButtonLightOff calls it so that leaving the skin preview shows real equipment again.
	/// </summary>
	public void InitCharacter()
	{
		for(int i = 0; i < _amosWeaponObjectList.Count; i++)
		{
			_amosWeaponObjectList[i].SetActive(false);
		}

		// When the skin define equals 2000 the skin object is shown. Otherwise the weapon at the
		// equipped index is shown, or its "C" variant at index+10 when the stored weapon value is
		// above 999.
		if((int)DefineManager.Instance().GetDefine(DefineType.SkinsAmosCharacter) == 2000)
		{
			_amosWeaponObjectList[20].SetActive(true);
		}
		else if(GameInformationStorage.GetSharedInstance().GetWeaponList(CharacterType.AMOS)[GameInformationStorage.GetSharedInstance().GetEquipmentWeapon(CharacterType.AMOS)] > 999)
		{
			_amosWeaponObjectList[GameInformationStorage.GetSharedInstance().GetEquipmentWeapon(CharacterType.AMOS) + 10].SetActive(true);
		}
		else
		{
			_amosWeaponObjectList[GameInformationStorage.GetSharedInstance().GetEquipmentWeapon(CharacterType.AMOS) ].SetActive(true);
		}


		
		// Hides Andra's skin object by name. The loop below hides the same object again as list
		// index 20.
		_andraObject.transform.FindChild("AndraWSkin01").gameObject.SetActive(false);
		for(int i = 0; i < _andraWeaponObjectList.Count; i++)
		{
			_andraWeaponObjectList[i].SetActive(false);
		}

		if((int)DefineManager.Instance().GetDefine(DefineType.SkinsAndraCharacter) == 2000)
		{
			_andraWeaponObjectList[20].SetActive(true);
		}
		else if(GameInformationStorage.GetSharedInstance().GetWeaponList(CharacterType.ANDRA)[GameInformationStorage.GetSharedInstance().GetEquipmentWeapon(CharacterType.ANDRA)] > 999)
		{

			_andraWeaponObjectList[GameInformationStorage.GetSharedInstance().GetEquipmentWeapon(CharacterType.ANDRA) + 10].SetActive(true);
		}
		else
		{
			_andraWeaponObjectList[GameInformationStorage.GetSharedInstance().GetEquipmentWeapon(CharacterType.ANDRA)].SetActive(true);
		}


		// Shows the angel whose index matches the stored equipped angel and hides the other nine.
		for(int i = 0; i < 10; i++)
		{
			if(i == GameInformationStorage.GetSharedInstance().GetEquipmentAngel())
				_angelList[i].SetActive(true);
			else
				_angelList[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Previews an item on the hero now shown without saving anything. For Weapon, index picks the
	/// list entry with the same +10 rule for values above 999. For Angel, index is the companion to
	/// show. For Skin, index is ignored and entry 20 is shown.
	/// </summary>
	public void SetCharacterEquipment(ItemShopType type, int index)
	{
		switch(type)
		{
		case ItemShopType.Weapon:
			if(_currentCharacterType == CharacterType.AMOS)
			{
				for(int i = 0; i < _amosWeaponObjectList.Count; i++)
				{
					_amosWeaponObjectList[i].SetActive(false);
				}
	
				// The value check uses the weapon list of the hero being changed, at the previewed
				// index rather than the equipped one.
				if(GameInformationStorage.GetSharedInstance().GetWeaponList(CharacterType.AMOS)[index] > 999)
					_amosWeaponObjectList[index + 10].SetActive(true);
				else
					_amosWeaponObjectList[index].SetActive(true);
			}
			else
			{
				for(int i = 0; i < _andraWeaponObjectList.Count; i++)
				{
					_andraWeaponObjectList[i].SetActive(false);
				}

				if(GameInformationStorage.GetSharedInstance().GetWeaponList(CharacterType.ANDRA)[index] > 999)
					_andraWeaponObjectList[index + 10].SetActive(true);
				else
					_andraWeaponObjectList[index].SetActive(true);
			}
			break;
		// Companions are shared by both heroes, so this branch does not look at
		// _currentCharacterType.
		case ItemShopType.Angel:
			for(int i = 0; i < 10; i++)
			{
				if(i == index)
					_angelList[i].SetActive(true);
				else
					_angelList[i].SetActive(false);
			}
			break;
		case ItemShopType.Skin:
			if(_currentCharacterType == CharacterType.AMOS)
			{
	            for(int i = 0; i < _amosWeaponObjectList.Count; i++)
	            {
	                _amosWeaponObjectList[i].SetActive(false);
	            }
	            _amosWeaponObjectList[20].SetActive(true);
			}
			else
			{
	            for(int i = 0; i < _andraWeaponObjectList.Count; i++)
	            {
	                _andraWeaponObjectList[i].SetActive(false);
	            }
	            _andraWeaponObjectList[20].SetActive(true);
			}
			break;
		}
	}

    /// <summary>
    /// Each currency shortcut sets the GoodsShop state directly, hides the effect camera and opens
    /// the goods shop on the matching tab. The versions that take an object argument do the same
    /// and ignore the argument.
    /// </summary>
    public void AddGoldButton()
    {
        _currentMenuType = MenuType.GoodsShop;
        _effectCamera.gameObject.SetActive(false);
        _goodsShopManager.Open(GoodsShopPanelManager.GoodsType.Gold, _popupManager, GoodsShopPanelManager.CurrentScene.MenuScene);
    }
    public void AddBlackSoulButton()
    {
        _currentMenuType = MenuType.GoodsShop;
        _effectCamera.gameObject.SetActive(false);
        _goodsShopManager.Open(GoodsShopPanelManager.GoodsType.BlackSoul, _popupManager, GoodsShopPanelManager.CurrentScene.MenuScene);
    }
    public void AddRedSoulButton()
    {
        _currentMenuType = MenuType.GoodsShop;
        _effectCamera.gameObject.SetActive(false);
        _goodsShopManager.Open(GoodsShopPanelManager.GoodsType.RedSoul, _popupManager, GoodsShopPanelManager.CurrentScene.MenuScene);
    }
    /// <summary>
    /// These take an object so they fit delegate signatures that pass a sender. The parameter is
    /// never read.
    /// </summary>
    public void AddGold(object obj)
    {
        _currentMenuType = MenuType.GoodsShop;
        _effectCamera.gameObject.SetActive(false);
        _goodsShopManager.Open(GoodsShopPanelManager.GoodsType.Gold, _popupManager, GoodsShopPanelManager.CurrentScene.MenuScene);
    }
    public void AddBlackSoul(object obj)
    {
        _currentMenuType = MenuType.GoodsShop;
        _effectCamera.gameObject.SetActive(false);
        _goodsShopManager.Open(GoodsShopPanelManager.GoodsType.BlackSoul, _popupManager, GoodsShopPanelManager.CurrentScene.MenuScene);
    }
    public void AddRedSoul(object obj)
    {
        _currentMenuType = MenuType.GoodsShop;
        _effectCamera.gameObject.SetActive(false);
        _goodsShopManager.Open(GoodsShopPanelManager.GoodsType.RedSoul, _popupManager, GoodsShopPanelManager.CurrentScene.MenuScene);
    }
	
	/// <summary>
	/// Public entry points for other panels. They go through OpenMenu, so calling one for the view
	/// already showing toggles it off.
	/// </summary>
	public void OpenDungeonType()
	{
		OpenMenu(MenuType.Dungeon_Type);
	}
	public void OpenGameWaveSelecte()
	{
		OpenMenu(MenuType.GameWave_Selecte);
	}
	public void OpenTimeAttackSelecte()
	{
		OpenMenu(MenuType.TimeAttack_Selecte);
	}
	


	/// <summary>
	/// What the bottom-right button does depends on the current state. From the type list it moves
	/// to stage selection. From any stage-selection state it starts the game. From any other panel
	/// it opens the stage view that matches the stored game type.
	/// </summary>
	public void ProcessOpenDungeonButton(object obj)
	{
		switch(_currentMenuType)
		{
		// Dungeon_Type hides this button in OpenMenu, so this case runs only if the state was
		// reached without passing through that branch.
		case MenuType.Dungeon_Type:
			AudioManager.GetSharedInstance().PlaySoundWithName("button");
			OpenMenu(MenuType.Dungeon_Selecte);
			break;
		// Saves the chosen hero and reloads the game data before leaving the scene. The game scene
		// is stored as the next scene, and the loading scene is loaded first.
		case MenuType.Dungeon_Selecte:
		case MenuType.GameWave_Selecte:
		case MenuType.TimeAttack_Selecte:
			AudioManager.GetSharedInstance().PlaySoundWithName("Start_Stage");
			GameInformationStorage.GetSharedInstance().SetCurrentCharacterType(_currentCharacterType);
			GameInformationStorage.GetSharedInstance().ReloadData();
			SceneManager.Instance._nextScene = SceneManager.SceneType.SCENE_GAME;
			SceneManager.Instance.LoadScene(SceneManager.SceneType.SCENE_LOAD);
			break;
		default:      //던전메뉴 히든
			AudioManager.GetSharedInstance().PlaySoundWithName("button");
			ButtonLightOff();
			_dungeonAnchor.SetActive(true);
			
			// Chooses the stage view from the game type stored in GameInformationStorage. Any
			// other type leaves only the dungeon anchor shown, with no panel opened.
			if(GameInformationStorage.GetSharedInstance ().GetGameType () == Constants.GAME_TYPE.STAGEGAME)
			{
				OpenMenu(MenuType.Dungeon_Type);
			}
			else if(GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.WAVEGAME)
			{
				OpenMenu(MenuType.GameWave_Selecte);
			}
			else if(GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.TIMEATTACK)
			{
				OpenMenu(MenuType.TimeAttack_Selecte);
			}
				
			
			
			break;
		}
	}

    /// <summary>
    /// Goes through OpenMenu, so a second press while the mode panel is showing toggles it off and
    /// returns to the remembered stage view.
    /// </summary>
    public void ProcessOpenModeButton(object obj)
    {
        OpenMenu(MenuType.GameMode_Type);
    }
	
	/// <summary>
	/// Hides the side anchors so that only centred content stays visible. OpenAllAnchor reverses
	/// this.
	/// </summary>
	public void OnlyCenterAnchor()
	{
		_leftAnchor.gameObject.SetActive(false);
		_rightAnchor.gameObject.SetActive(false);
	}
	
	public void OpenAllAnchor()
	{
		_leftAnchor.gameObject.SetActive(true);
		_rightAnchor.gameObject.SetActive(true);
		_centerAnchor.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Back-key handling. The checks run in a fixed priority, so one press closes only the topmost
	/// overlay: ad popup, then missions, goods shop, options, status, enchant, and finally a step
	/// back from stage selection to the type list.
	/// </summary>
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			AudioManager.GetSharedInstance().PlaySoundWithName("button");
			// An open ad popup is always caught here first. The else branch of the flag toggle
			// below is therefore reached only when the popup was closed elsewhere but the flag
			// stayed set.
			if(_adPopupManager.IsActive())
			{
				_isBackbutton = false;
				_adPopupManager.Close();
				_effectCamera.gameObject.SetActive(true);
			}
			else if(_missionPanelManager.IsActive())
			{
				_missionPanelManager.Close();
				_effectCamera.gameObject.SetActive(true);
			}
			else if(_goodsShopManager.IsActive())
			{
				_goodsShopManager.Close();
				_effectCamera.gameObject.SetActive(true);
			}
			else if(_optionPanelManager.IsActive())
			{
				_optionPanelManager.Close();
				_effectCamera.gameObject.SetActive(true);
			}
			else if(_characterStatusManager.IsActive())
			{   
				_characterStatusManager.Close();
				_effectCamera.gameObject.SetActive(true);
			}
			else if(_enchantPanelManager.IsActive())
			{
				_enchantPanelManager.Close();
				_effectCamera.gameObject.SetActive(true);
			}
			else if(_currentMenuType == MenuType.Dungeon_Selecte)
			{
				// Escape here goes back one step from stage selection to the type list, the same
				// transition the dungeon button makes in the other direction.
				OpenMenu(MenuType.Dungeon_Type);
				_effectCamera.gameObject.SetActive(true);
			}
			else
			{
				// With nothing else open, the first press opens the menu ad popup and sets the
				// flag. A later press, with the popup already closed but the flag still set,
				// clears the flag instead.
				if(_isBackbutton == false)
				{
					_isBackbutton = true;
					_adPopupManager.OpenAdPopup(AdPopupManager.ADPopupType.Menu);
				}
				else
				{
					_isBackbutton = false;
					_adPopupManager.Close();
					_effectCamera.gameObject.SetActive(true);
				}
			}
		}
	}

    /// <summary>
    /// Clears the back-key flag before Application.Quit, so the flag is consistent if quitting does
    /// not end the process.
    /// </summary>
    void ApplicationQuit(object sender)
    {
        _isBackbutton = false;
        Application.Quit();
    }

    /// <summary>
    /// Closes the ad popup and clears the flag, so the next back press opens the popup again.
    /// </summary>
    void CancelApplicationQuit(object sender)
    {
      
        _isBackbutton = false;
        _adPopupManager.Close();
    }

    /// <summary>
    /// Shows the "menuPresent" ad with the game paused. When the ad finishes, its result callback
    /// grants a reward and opens a popup that names it; a skipped or failed ad gives nothing.
    /// </summary>
    void ProcessShowAdButton(GameObject sender)
    {
		Advertisement.Show ("menuPresent", new ShowOptions {
			pause = true,
			resultCallback = result => {
				if (ShowResult.Finished != result)
					return;
				
				// The very first rewarded ad, tracked by the FirstUnityAd define, always grants 3
				// red souls. Later ads draw a random reward.
				PopupManager.PopupType popupType = PopupManager.PopupType.PresentBlackSoul;
				string value = string.Empty;
				if( DefineManager.Instance().GetDefine(DefineType.FirstUnityAd).ToString() == "false")
				{
					popupType = PopupManager.PopupType.PresentRedSoul;
					value = "3";
					GameInformationStorage.GetSharedInstance().AddRedSoul(3);
					DefineManager.Instance().SetDefine(DefineType.FirstUnityAd , "true");
				}else
				{
					
					// The roll falls between 0.01 and 100. The first adRatio entry at or above the
					// roll picks the reward index. If no entry qualifies, the index stays 0.
					float randomValue = UnityEngine.Random.Range(0.01f,100.0f);
					int presentIndex = 0;
					for(int i = 0 ; i < Constants.adRatio.Length; i ++)
					{
						if( randomValue <= Constants.adRatio[i])
						{
							presentIndex = i;
							break;
						}
						
					}
					// The index range sets the currency, following adReward's three runs: 0–21
					// gives gold, 22–47 gives black soul, and 48 or above gives red soul. In every
					// case the amount is adReward at the same index. For example, if the first entry
					// at or above the roll sits at index 30, the player receives adReward[30] black
					// souls.
					if(presentIndex < 22)   // 골드
					{
						popupType = PopupManager.PopupType.PresentGold;
						GameInformationStorage.GetSharedInstance().AddGold(Constants.adReward[presentIndex]);
					}else if(presentIndex < 48)   //블랙블러드
					{
						popupType = PopupManager.PopupType.PresentBlackSoul;
						GameInformationStorage.GetSharedInstance().AddBlackSoul(Constants.adReward[presentIndex]);
					}else
					{
						popupType = PopupManager.PopupType.PresentRedSoul;
						GameInformationStorage.GetSharedInstance().AddRedSoul(Constants.adReward[presentIndex]);
					}
					value = Constants.adReward[presentIndex].ToString();
				}

				// The popup shows the reward amount as text. Closing it calls AdvertisementReward,
				// which refreshes the currency labels.
				_popupManager.SetPopupType(popupType, new PopupManager.EventHandler(AdvertisementReward), value, string.Empty, gameObject);
			}
		});
    }

	/// <summary>
	/// Popup callback. It redraws the top bar so that the currency just granted is shown.
	/// </summary>
	void AdvertisementReward(object obj)
	{
		RefreshLabel();
	}

	/// <summary>
	/// Options cover the scene, so the effect camera is hidden until the back key closes the panel.
	/// </summary>
	void ProcessOptionButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		_effectCamera.gameObject.SetActive(false);
		_optionPanelManager.Open();
	}

	/// <summary>
	/// Opens the platform achievements UI only for a signed-in user. Otherwise the button only
	/// plays its sound.
	/// </summary>
	void ProcessGoogleAchievementButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		if (Social.localUser.authenticated){
			Social.ShowAchievementsUI();
		}
	}

	/// <summary>
	/// Swaps the hero. The button stays disabled until PlayCharacterIdle re-enables it once the
	/// change animation ends, so a second swap cannot start mid-animation.
	/// </summary>
	void ProcessSwitchCharacterButton(GameObject go)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");

		_switchCharacterButton.isEnabled = false;
		_currentCharacterType = _currentCharacterType == CharacterType.AMOS ? CharacterType.ANDRA : CharacterType.AMOS;
		GameInformationStorage.GetSharedInstance().SetCurrentCharacterType(_currentCharacterType);
		// The object swap mirrors the type swap on the line above, so _currentCharacterObject and
		// _currentCharacterType always point to the same hero.
		_currentCharacterObject = _currentCharacterObject == _amosObject ? _andraObject : _amosObject;
		_characterName.transform.FindChild("Label").GetComponent<UILabel>().text = (_currentCharacterType == CharacterType.AMOS) ? ScriptManager.Instance.GetLabel(20) : ScriptManager.Instance.GetLabel(21);

		// In the skin menu the new hero shows its skin object. The index 1 passed here is ignored
		// by the Skin case.
		if(_currentMenuType == MenuType.Skin)
		{
			SetCharacterEquipment (ItemShopType.Skin, 1);
			_skinPanelManager.SwitchCharacter();
		}
		else
		{
			// Otherwise the item currently selected in the shop is previewed on the new hero, and
			// the shop and skill panels are told about the switch.
			SetCharacterEquipment(_itemShopPanelManager.GetShopType(), _itemShopPanelManager.GetShopIndex());
			_itemShopPanelManager.SwitchCharacter();
			_skillPanelManager.SwitchCharacter();
		}
		
		// Order matters. Positions and rotations are reset first, then the change animation plays
		// on the hero now in front, then the button tween starts.
		SwitchCharacterPosition();
		PlayCharacterSwitchAnimation();
		SwitchCharacterButtonAnimationStart();
	}
	
	/// <summary>
	/// Resets both heroes' facing to their default yaw and puts the active hero at the "in"
	/// position, with the other hero at the "out" position.
	/// </summary>
	void SwitchCharacterPosition()
	{
		_amosObject.transform.localRotation = Quaternion.Euler(_amosDefaultRotation);
		_andraObject.transform.localRotation = Quaternion.Euler(_andraDefaultRotation);
		switch(_currentCharacterType)
		{
		case CharacterType.AMOS:
			_andraObject.transform.localPosition = _defaultOutPosition;
			_amosObject.transform.localPosition = _defaultInPosition;
			break;
		case CharacterType.ANDRA:
			_amosObject.transform.localPosition = _defaultOutPosition;
			_andraObject.transform.localPosition = _defaultInPosition;
			break;
		}
	}
	
	/// <summary>
	/// Plays the change clip on the incoming hero and schedules the idle transition for the clip's
	/// length.
	/// </summary>
	void PlayCharacterSwitchAnimation()
	{
		switch(_currentCharacterType)
		{
		case CharacterType.AMOS:
			_amosObject.animation.Play("menu_change");
			StartCoroutine(PlayCharacterIdle(_amosObject.animation["menu_change"].length));
			break;
		case CharacterType.ANDRA:
			_andraObject.animation.Play("menu_change");
			StartCoroutine(PlayCharacterIdle(_andraObject.animation["menu_change"].length));
			break;
		}
	}
	
	/// <summary>
	/// Starts the idle cross-fade 0.1 s before the change clip ends, with a 0.3 s blend, so the
	/// clip never stops on a held last frame. The hero is read again after the wait, and the switch
	/// button is disabled during that time, so the type cannot change in between.
	/// </summary>
	IEnumerator PlayCharacterIdle(float time)
	{
		yield return new WaitForSeconds(time - 0.1f);
		if(_currentCharacterType == CharacterType.AMOS)
		{
			_amosObject.animation.CrossFade("menu_idle",0.3f);
		}
		else
		{
			_andraObject.animation.CrossFade("menu_idle",0.3f);
		}
		_switchCharacterButton.isEnabled = true;
	}
	/// <summary>
	/// Slides the arrow and the switch button aside over 0.35 s. The button tween's completion
	/// calls SwitchCharacterButtonAnimationEnd.
	/// </summary>
	void SwitchCharacterButtonAnimationStart()
	{
		TweenManager.GetSharedInstance().PositionEase(_switchCharacterArrow,TweenManager.EaseType.EaseInOutQuad,new Vector3(-30,120,0),0.35f,true,null);
		TweenManager.GetSharedInstance().PositionEase(_switchCharacterButton.gameObject,TweenManager.EaseType.EaseInOutQuad,new Vector3(-150,0,0),0.35f,true,SwitchCharacterButtonAnimationEnd);
	}
	/// <summary>
	/// While the button is moved aside, its sprite is swapped to match the new hero, and then both
	/// elements slide back to their resting positions.
	/// </summary>
	void SwitchCharacterButtonAnimationEnd()
	{
		if(_currentCharacterType == CharacterType.AMOS)
			_switchCharacterButton.normalSprite = "Btn_Character01_Change";
		else
			_switchCharacterButton.normalSprite = "Btn_Character02_Change";
	
		TweenManager.GetSharedInstance().PositionEase(_switchCharacterArrow,TweenManager.EaseType.EaseInOutQuad,new Vector3(60,120,0),0.35f,true,null);
		TweenManager.GetSharedInstance().PositionEase(_switchCharacterButton.gameObject,TweenManager.EaseType.EaseInOutQuad,new Vector3(0,0,0),0.35f,true,null);
	}
	
	/// <summary>
	/// Turns the shown hero around Y by 0.3 degrees per pixel of horizontal drag, in the opposite
	/// sign. For example, a 100-pixel drag to the right turns the hero by −30°.
	/// </summary>
	void ProcessRotateCharacterButton(GameObject sender, Vector2 angle)
	{
		if(_currentCharacterType == CharacterType.AMOS)
		{
			_amosObject.transform.Rotate(new Vector3(0,-angle.x * 0.3f,0));
		}
		else
		{
			_andraObject.transform.Rotate(new Vector3(0,-angle.x * 0.3f,0));
		}
	}
	/// <summary>
	/// Status opens over the scene without hiding the effect camera. The back key later closes it
	/// and shows the camera again.
	/// </summary>
	void ProcessCharacterStatusButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		_characterStatusManager.Open();
	}

	/// <summary>
	/// Shows the badge with the number of completed missions, or hides it when there are none.
	/// Other panels can call this after a mission changes state.
	/// </summary>
	public void RefreshMissionNoti()
	{
		if(_missionPanelManager.CompleteMissionCount() > 0)
		{
			_missionNoti.gameObject.SetActive(true);
			_missionNoti.transform.FindChild("Label").GetComponent<UILabel>().text = _missionPanelManager.CompleteMissionCount().ToString();
		}
		else
		{
			_missionNoti.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Redraws the currency counters in the top panel and the markers of what they can buy. Callers
	/// use it after any reward or purchase.
	/// </summary>
	public void RefreshLabel()
	{
		_topPanelManager.RefreshGoodsLabel();
		UIEffect.GetSharedInstance().ResetUIEffect();
		_itemShopPanelManager.SetEffect();
	}

	/// <summary>
	/// Re-applies every label from ScriptManager after a language change and tells the sub-panels
	/// to do the same. It uses the same label ids as Start.
	/// </summary>
	public void ReloadLanguage()
	{
		_characterName.transform.FindChild("Label").GetComponent<UILabel>().text = (_currentCharacterType == CharacterType.AMOS) ? ScriptManager.Instance.GetLabel(20) : ScriptManager.Instance.GetLabel(21);
		_shopButton.transform.FindChild("Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(10);
		_skillButton.transform.FindChild("Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(18);
		_skinButton.transform.FindChild("Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(11);
		_missionButton.transform.FindChild("Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(12);

		_openModeTypeButton.transform.FindChild ("Label").GetComponent<UILabel> ().text = ScriptManager.Instance.GetLabel (216);
		_openDungeonButton.transform.FindChild("Label").GetComponent<UILabel>().text = (_currentMenuType == MenuType.Dungeon_Selecte) ? ScriptManager.Instance.GetLabel(145) : ScriptManager.Instance.GetLabel(144);

		_itemShopPanelManager.SetLanguage();
		_skillPanelManager.SetLanguage();
		_skinPanelManager.SetLanguage();
		_dungeonTypePanelManager.SetLanguage();
		_dungeonSelectPanelManager.SetLanguage();
	}

	/// <summary>
	/// Reparents an instantiated panel under the chosen anchor, which is the right anchor by
	/// default.
	/// </summary>
	void InitPanel(GameObject go, AnchorType anchor = AnchorType.Right)
	{
		
		switch(anchor)
		{
		case AnchorType.Left:
			go.transform.parent = _leftAnchor.transform;
			break;
		case AnchorType.Right:
			go.transform.parent = _rightAnchor.transform;
			break;
		case AnchorType.Center:
			go.transform.parent = _centerAnchor.transform;
			break;
		case AnchorType.Dungeon :
			go.transform.parent = _dungeonAnchor.transform;
			break;
		case AnchorType.Panel :
			go.transform.parent = gameObject.transform;
			break;
			
		}

		// Assigning a parent keeps the panel's world transform, so its local position and scale
		// are reset to centre it at normal size. It is then deactivated so that every panel starts
		// hidden until its Open is called.
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.SetActive(false);
		
	}
	
	/// <summary>
	/// Goes through OpenMenu, so pressing the same tab again toggles it off. The skill and skin
	/// buttons below work the same way.
	/// </summary>
	void ProcessOpenShopButton(GameObject go)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		OpenMenu(MenuType.ItemShop);
	}
	void ProcessOpenSkillButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		OpenMenu(MenuType.Skill);
	}
	
	void ProcessOpenSkinButton(GameObject go)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		OpenMenu(MenuType.Skin);
	}
	
	/// <summary>
	/// Missions open as an overlay outside OpenMenu, so the current menu state is unchanged. The
	/// effect camera is hidden until the back key closes the panel.
	/// </summary>
	void ProcessOpenMissionButton(GameObject go)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		_effectCamera.gameObject.SetActive(false);
		_missionPanelManager.Open();
	}
	
	/// <summary>
	/// Common reset run before any menu switch. It shows both bottom buttons again, picks the
	/// dungeon label from the state OpenMenu has just set, closes the three right-hand panels and
	/// restores the stored equipment.
	/// </summary>
	void ButtonLightOff()
	{
		_openDungeonButton.gameObject.SetActive (true);
		_openModeTypeButton.gameObject.SetActive (true);
		// When the state is Dungeon_Selecte, label 145 is shown. Every other state shows label
		// 144.
		_openDungeonButton.transform.FindChild("Label").GetComponent<UILabel>().text = (_currentMenuType == MenuType.Dungeon_Selecte) ? ScriptManager.Instance.GetLabel(145) : ScriptManager.Instance.GetLabel(144);
		_skillPanelManager.Close();
		_itemShopPanelManager.Close();
		_skinPanelManager.Close();
		// Runs after the panels close, so any weapon or skin preview left by the shop or skin
		// panel is replaced by the saved equipment.
		InitCharacter();
	}
	
	void OnGUI()
	{

	
	}
}
