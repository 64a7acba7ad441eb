/*
 * Builds and drives the in-battle HUD for all three game types (dungeon, time attack, wave). Awake
 * looks up fixed hierarchy paths, instantiates the popup, title, continue, combo and result
 * panels, wires button listeners and starts a repeating refresh of off-screen monster markers.
 * Start then shows the tutorial or plays the stage-title tween. Each frame, Update polls skill
 * cooldowns, the Escape and Space keys, the continue countdown, the held-attack repeat, combo
 * expiry, the HP bar and the progress slider. Other systems reach this object through the static
 * shared instance to report combo hits, kills, the boss intro, stage clear and game over, which
 * lead through timed coroutines to the result screens. For event dungeons the result step also
 * syncs costume progress with the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WebProtocol;

/// <summary>
/// One instance per battle scene. Other components reach it through GetSharedInstance, which
/// returns null until this object's Awake has run.
/// </summary>
public class GameUIManager : MonoBehaviour
{
	#region Variable
	/// <summary>
	/// Fetched once in Awake. The count of its dictionaryStageSectorEvents is shown as the wave
	/// total in the wave-mode counter.
	/// </summary>
	private GameStageDataObject stageData;
    public UILabel labelRemainMonster;
    public GameObject labelFriendName;
    /// <summary>
    /// Only this class writes it, and only the two swap handlers, which set it true when the
    /// swapped-in player is named "Friend".
    /// </summary>
    private bool bIsOnLabelFriendName;
    public GameObject gameObjectCamera;
    /// <summary>
    /// 보스 연출용 카메라
    /// </summary>
    private GameObject bossCamera;
    public UIPanel panelTutorial;
    /// <summary>
    /// The boss object handed to RunBossCamera. SkipBossScene destroys it, so the same reference
    /// must not be used after the intro ends.
    /// </summary>
    private GameObject boss;
    /// <summary>
    /// Set true at the end of SkipBossScene and also writable through SetFlagPassingBossScene.
    /// </summary>
    private bool bIsPassingBossScene;
    private bool[] bIsEndScoreBoards = new bool[3];


    /// <summary>
    /// Parent panel for floating damage labels, evasion sprites and per-monster HP bars created at
    /// runtime.
    /// </summary>
    public UIPanel panelLabel;

    /// <summary>
    /// 웨이브 모드 웨이브 이름 UI
    /// </summary>
    private GameObject waveStart;
    /// <summary>
    /// Overwritten in Awake with the timer label found under the time-attack object, so any
    /// inspector value is replaced. Update refreshes it only while it is active, which is only in
    /// time-attack mode.
    /// </summary>
    public UILabel labelRemainTime;
    /// <summary>
    /// Stage difficulty read from storage in Awake and stored as an int.
    /// </summary>
    private int difficulty;

    #region Result
    public UISprite spriteGold;

	/// <summary>
	/// Continue panel instantiated in Awake. While GetIsActive is true, the pause press is ignored
	/// and Space revives in Update.
	/// </summary>
	private ContinuePanelManager _continueManager;

	public UISprite spriteStageClear;
	public UISprite spriteGameOver;
	public MonsterHP HPBarBoss;
    public UIImageButton buttonContinue;
	/// <summary>
	/// Shows the continue countdown digit. SetCountdownNumber builds the sprite name from
	/// nContinueCountdown.
	/// </summary>
	public UISprite spriteCountdown;
	public UISprite spriteContinueText;
	#endregion

	/// <summary>
	/// Stored by SetLastShotCaptureTexture together with isShotCapture. This class never clears
	/// either one.
	/// </summary>
	private Texture2D lastShotCaptureTex;
	private bool isShotCapture;

	private GameModeResultManager _gameModeResultManager;
	private EventModeResultManager _eventModeResultManager;
	/// <summary>
	/// Guards the game-over path: Update calls ProcessGameOver only while this is false, and
	/// TimeToGoBackToMain plays the game-over sound only on its first pass.
	/// </summary>
	private bool bIsGameOver = false;
	/// <summary>
	/// False after a stage clear and true two seconds into game over. It tells ShowResultUI and
	/// ButtonModeNextPressed whether the run failed; the normal result manager receives its
	/// inverse.
	/// </summary>
	private bool bIsDead = false;
	private int stageKill;
	private int sumKill;

	#region RealMoney

	public UIPanel panelInAppConfirm;
	public UIImageButton buttonPayYes;
	public UIImageButton buttonPayNo;
	public UILabel labelPayConfirm;
	public List<string> inAppMessageStrList;

	/// <summary>
	/// Replaced in Awake with the "Eff_Dead" child of the object named "Camera". PlayWarningEffect
	/// toggles it by HP ratio and PlayerResurrection hides it.
	/// </summary>
	public GameObject warningEffect;
    public GameObject damagedEffect;
	#endregion
	#endregion

	#region MonsterNames
	public List<string> monsterNames;
	#endregion

	#region Manager
	private UIPanel _mainPanel;
	private UIAnchor _centerAnchor;
	private UIAnchor _leftAnchor;
	private UIAnchor _rightAnchor;
	public PopupManager _popupManager;
	public GoodsShopPanelManager _inAppManager;
	#endregion

	#region System
	private UISlider _navigatorSlider;
	private GameObject _goObject;
	private UIPanel _panelHP;
	private MonsterHP _bossHPBar;
	private MonsterHP _midBossHPBar;
	private MonsterHP _monsterHPBar;
	private GameObject _tutorialObject;
	private GameObject _panelTitle;
	private GameObject _titleTweenObject;
	private GameObject _bossTweenObject;
	private GameObject _stageClearTweenObject;
	private string _stageString;
	/// <summary>
	/// Seconds a combo survives without a new hit. ShowHitCombo resets fComboTimer to this value on
	/// every hit.
	/// </summary>
	private float fComboInterval = 30.0f;
	/// <summary>
	/// Combo time left. Negative means no combo is running; Update resets the counter and attack
	/// ratio once it drops below zero.
	/// </summary>
	private float fComboTimer = -1.0f;
	/// <summary>
	/// Continue countdown in seconds. Update runs it only while it is positive; both continue
	/// handlers set it to -1 to stop it.
	/// </summary>
	private float fContinueTimer = -1.0f;
	/// <summary>
	/// Consecutive hits in the current combo. It drives the bonus tier in ShowHitCombo and is reset
	/// on expiry or by CancelCombo.
	/// </summary>
	private int nComboCounter;
	private int nContinueCountdown;
	#endregion

	#region Script
	private DamageLabelManager _damageLabelManager;
	public AdPopupManager _adPopupManager;
	#endregion

	#region Sprite
	#region Pause
	private GameObject _panelPause;

	#endregion
	#region Character
	private UIButton _switchCharacterButton;
	private UISprite _characterHpSprite1;
	private UISprite _characterHpSprite2;
	private UISprite _characterHpBackgroundSprite1;
	private UISprite _characterHpBackgroundSprite2;
	private UISprite _currentCharacterSprite;
	/// <summary>
	/// Full width of the HP bar sprite, captured in Awake before anything resizes it. Both HP bars
	/// are drawn as a fraction of this length.
	/// </summary>
	private float _characterHpLength;
	private GameObject _blackSoulObject;
	private UILabel _blackSoulLabel;
	/// <summary>
	/// ShowBlackSoul keeps the soul counter visible for this many seconds. _soulTimer counts down
	/// in Update and hides it at zero or below.
	/// </summary>
	private float _soulTimerMax = 2.0f;
	private float _soulTimer;
	#endregion
	#region Mode
	private VirtualPadManager _vpManager;
	private GameObject _waveModeObject;
	private GameObject _timeAttackModeObject;

	private GameObject _comboObject;
	private ComboManager _comboManager;
	#endregion
	#region Battle
	private UIButton _pauseButton;
	private UIButton _attackButton;
	private UIButton _skillOneButton;
	private UIButton _skillTwoButton;
	private UIButton _skillThreeButton;
	private List<UIButton> _skillButtonList;
	private List<UISprite> _skillCoolDownList1;
	private List<UISprite> _skillCoolDownList2;
	private UIButton _potionButton;
	private UILabel _potionCountLabel;
	#endregion
	#region Result
	private GameObject _resultPanel;
	private ResultPanelManager _resultManager;
	private UILabel _monsterCountLabel;
	#endregion


	/// <summary>
	/// Whether each skill slot 0..2 is unlocked for the current character. Update overwrites the
	/// buttons' isEnabled every frame, so this map keeps the unlock state. InitSkill fills it;
	/// Update reads it with the indexer, which throws for a missing key, so InitSkill must run in
	/// Start before the first Update.
	/// </summary>
	private Dictionary<int, bool> dictionarySkillBtnEnabledInfo = new Dictionary<int, bool>();
	#endregion

    #region Monster Navigation
	/// <summary>
	/// Pool of off-screen markers for SetNavigation. It grows to the largest number of unseen
	/// monsters so far and never shrinks; unused entries are only hidden.
	/// </summary>
	private List<GameObject> monsterNavigations = new List<GameObject>();
    #endregion	

    /// <summary>
    /// 뒤로가기 버튼 연속 입력 방지
    /// </summary>
	public bool _isBackbutton;

    /// <summary>
    /// 유저가 캐릭터 교체 시도할 수 있는 상태 체크용
    /// </summary>
	private bool bSwapReady = true;
	
	/// <summary>
	/// True from GameContinue until PlayerResurrection; reported by IsShowingContinuePopup.
	/// </summary>
	private bool _isContinue;

	#region Timer
	/// <summary>
	/// Time.time stamp of the attack press, or -1 while the button is up. Update moves it forward
	/// each time it fires a special attack during a hold.
	/// </summary>
	private float TIME_ATTACK_PRESSED = -1.0f;
	/// <summary>
	/// Time.time stamp of the attack press itself, which the release measures the one-shot from.
	/// </summary>
	private float TIME_ATTACK_DOWN = -1.0f;
	/// <summary>
	/// Minimum gap in seconds between repeated AttackSpecial calls while the attack button is held.
	/// </summary>
	private float TIME_ATTACK_SPECIAL = 0.05f;
	/// <summary>
	/// On release, a press of at most this many seconds counts as a one-shot attack.
	/// </summary>
	private float TIME_ATTACK_CHECK = 0.1f;
	#endregion
	#region SINGLETON
	/// <summary>
	/// Set by Awake; a later instance in another scene replaces it.
	/// </summary>
	private static GameUIManager sharedInstance = null;

    /// <summary>
    /// Kinds of floating label. TOTAL equals the number of entries before it.
    /// </summary>
    public enum LABEL_TYPE
    {
        LABEL_TYPE_HP_GAIN = 0,
        LABEL_TYPE_HP_LOSS = 1,
        LABEL_TYPE_MP_GAIN = 2,
        LABEL_TYPE_MP_LOSS = 3,
        LABEL_TYPE_CRITICAL = 4,
        LABEL_TYPE_EVASION = 5,
        LABEL_TYPE_MISS = 6,
        LABEL_TYPE_GOLD = 7,
        LABEL_TYPE_TOTAL = 8,
    }

    /// <summary>
    /// Returns the instance registered in Awake, or null if no GameUIManager has woken yet.
    /// </summary>
    public static GameUIManager GetSharedInstance()
	{
		return sharedInstance;
	}
	#endregion

	#region UNITY CALLBACK FUNCTIONS
	/// <summary>
	/// Setup order matters: the singleton is registered first, then every widget is found by fixed
	/// child path. A renamed or missing child makes FindChild return null, and the chained
	/// GetComponent call then throws. Panels loaded from Resources are reparented under
	/// "Camera/Anchor" and reset to zero position and unit scale, because Unity keeps the world
	/// transform when a parent changes.
	/// </summary>
	void Awake()
	{
		sharedInstance = this;
        
		stageData = GameStageManager.GetSharedInstance().GetGameStageDataObject();
        // GameObject.Find only returns active objects, so BossCamera must start active in the
        // scene. It is switched off at once and turned back on only by RunBossCamera.
        bossCamera = GameObject.Find("BossCamera").gameObject;
		bossCamera.SetActive(false);
        warningEffect = GameObject.Find("Camera").transform.FindChild("Eff_Dead").gameObject;


		#region Manager Setting
		_mainPanel = transform.FindChild("Camera/Anchor/PanelMain").GetComponent<UIPanel>();
		_centerAnchor = _mainPanel.transform.FindChild("CenterAnchor").GetComponent<UIAnchor>();
		_leftAnchor = _mainPanel.transform.FindChild("LeftAnchor").GetComponent<UIAnchor>();
		_rightAnchor = _mainPanel.transform.FindChild("RightAnchor").GetComponent<UIAnchor>();
		
		
		// The generic popup panel is created hidden. Its PopupManager is what ShowResultUI uses to
		// report a failed server call.
		GameObject panelObject = (GameObject)Instantiate(Resources.Load("Prefebs/0_PANELS/2_MenuScene/PanelPopup"), Vector3.zero, Quaternion.identity);
		// This and the next two lines place the panel at the anchor origin at its authored scale.
		// Without them it would keep the world position and scale it had before being reparented.
		panelObject.transform.parent = transform.FindChild("Camera/Anchor");
		panelObject.transform.localPosition = Vector3.zero;
		panelObject.transform.localScale = Vector3.one;
		panelObject.SetActive(false);
		this._popupManager = panelObject.GetComponent<PopupManager>();
		
		panelObject = (GameObject)Instantiate(Resources.Load("Prefebs/0_PANELS/2_MenuScene/PanelInapp"), Vector3.zero, Quaternion.identity);
		panelObject.transform.parent = transform.FindChild("Camera/Anchor");
		panelObject.transform.localPosition = Vector3.zero;
		panelObject.transform.localScale = Vector3.one;
		panelObject.SetActive(false);
		this._inAppManager = panelObject.GetComponent<GoodsShopPanelManager>();

		_navigatorSlider = _centerAnchor.transform.FindChild("Navigators").GetComponent<UISlider>();
		_bossHPBar = _centerAnchor.transform.FindChild("MonsterHPBoss").GetComponent<MonsterHP>();
		_midBossHPBar = _centerAnchor.transform.FindChild("MonsterHPMidBoss").GetComponent<MonsterHP>();
		_monsterHPBar = _centerAnchor.transform.FindChild("MonsterHP").GetComponent<MonsterHP>();
		
		_tutorialObject = transform.FindChild("Camera/Anchor/PanelTutorial").gameObject;
		// The stage-title panel holds three tween children (title, boss intro, stage clear). Only
		// the title child starts visible.
		_panelTitle = (GameObject)Instantiate(Resources.Load("Prefebs/3.Play/PanelStageTitle"), Vector3.zero, Quaternion.identity);
		_panelTitle.transform.parent = gameObject.transform.FindChild("Camera/Anchor");
		_panelTitle.transform.localPosition = Vector3.zero;
		_panelTitle.transform.localScale = Vector3.one;
		_panelTitle.SetActive(false);
		
		_titleTweenObject = _panelTitle.transform.FindChild("TitleObject").gameObject;
		_bossTweenObject = _panelTitle.transform.FindChild("BossObject").gameObject;
		_stageClearTweenObject = _panelTitle.transform.FindChild("StageClearObject").gameObject;

		_bossTweenObject.SetActive(false);
		_stageClearTweenObject.SetActive(false);
		
		// Fills the title per game type. Dungeon shows a script label offset by the selected stage
		// and the floor as a 1-based number, so dungeon index 0 reads "1 F". Time attack and wave
		// hide the subtitle and its background.
		if(GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.STAGEGAME)
		{
			_panelTitle.transform.FindChild("TitleObject/Label (Main_Title)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(127 + GameInformationStorage.GetSharedInstance().GetSelectedDungeonStage());
			_panelTitle.transform.FindChild("TitleObject/Label (Sub_Title)").GetComponent<UILabel>().text = (GameInformationStorage.GetSharedInstance().GetSelectedDungeonIndex()+1).ToString() + " F";
		}
		else if(GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.TIMEATTACK)
		{
			_panelTitle.transform.FindChild("TitleObject/Label (Main_Title)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(219);
			_panelTitle.transform.FindChild("TitleObject/Label (Sub_Title)").gameObject.SetActive(false);
			_panelTitle.transform.FindChild("TitleObject/Sprite (Hell_LabelBg)").gameObject.SetActive(false);
		}
		else if(GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.WAVEGAME)
		{
			_panelTitle.transform.FindChild("TitleObject/Label (Main_Title)").GetComponent<UILabel>().text = "1 WAVE";
			_panelTitle.transform.FindChild("TitleObject/Label (Sub_Title)").gameObject.SetActive(false);
			_panelTitle.transform.FindChild("TitleObject/Sprite (Hell_LabelBg)").gameObject.SetActive(false);
		}


		_adPopupManager = transform.FindChild("Camera/Anchor/PanelAddPopup").GetComponent<AdPopupManager>(); 
		
		// The continue panel is parented next to the main panel under the same anchor, so hiding
		// the main HUD does not hide it.
		panelObject = (GameObject)Instantiate(Resources.Load("Prefebs/3.Play/PanelContinue"), Vector3.zero, Quaternion.identity);
		panelObject.transform.parent = _mainPanel.transform.parent;
		panelObject.transform.localPosition = Vector3.zero;
		panelObject.transform.localScale = Vector3.one;
		this._continueManager = panelObject.GetComponent<ContinuePanelManager>();

		_vpManager = _leftAnchor.transform.FindChild("Button Move").GetComponent<VirtualPadManager>();
		_switchCharacterButton = _leftAnchor.transform.FindChild("CharacterInfo/Button (characterSwitch)").GetComponent<UIButton>();

		_characterHpSprite1 = _leftAnchor.transform.FindChild("CharacterInfo/SpriteHP1").GetComponent<UISprite>();
		_characterHpSprite2 = _leftAnchor.transform.FindChild("CharacterInfo/SpriteHP2").GetComponent<UISprite>();
		_characterHpBackgroundSprite1 = _leftAnchor.transform.FindChild("CharacterInfo/SpriteBG1").GetComponent<UISprite>();
		_characterHpBackgroundSprite2 = _leftAnchor.transform.FindChild("CharacterInfo/SpriteBG2").GetComponent<UISprite>();
		_currentCharacterSprite = _leftAnchor.transform.FindChild("CharacterInfo/SpriteFace1").GetComponent<UISprite>();
		// Captured before anything changes the sprite, so it is the full-HP width that later
		// fractions are taken from.
		_characterHpLength = _characterHpSprite1.width;

		_blackSoulObject = _leftAnchor.transform.FindChild("BlackSoulObject").gameObject;
		_blackSoulLabel = _leftAnchor.transform.FindChild("BlackSoulObject/LabelSoul").GetComponent<UILabel>();
		_monsterCountLabel = _leftAnchor.transform.FindChild("MonsterCount_Label").GetComponent<UILabel>();
		_blackSoulObject.gameObject.SetActive(false);
		_monsterCountLabel.gameObject.SetActive(false);

		_goObject = _rightAnchor.transform.FindChild("GoSprites").gameObject;
		_waveModeObject = _rightAnchor.transform.FindChild("WaveObject").gameObject;
		_timeAttackModeObject = _rightAnchor.transform.FindChild("TimeAttackObject").gameObject;
		_waveModeObject.SetActive(false);
		_timeAttackModeObject.SetActive(false);

		_comboObject = (GameObject)Instantiate(Resources.Load("Prefebs/3.Play/ComboText"), Vector3.zero, Quaternion.identity);
		_comboObject.transform.parent = _rightAnchor.transform;
		_comboObject.transform.localPosition = Vector3.zero;
		_comboObject.transform.localScale = Vector3.one;
		_comboObject.gameObject.SetActive(false);
		_comboManager = _comboObject.GetComponent<ComboManager>();

		_pauseButton = _rightAnchor.transform.FindChild("ButtonPause").GetComponent<UIButton>();
		_attackButton = _rightAnchor.transform.FindChild("Button Attack").GetComponent<UIButton>();
		_skillOneButton = _rightAnchor.transform.FindChild("skill1").GetComponent<UIButton>();
		_skillTwoButton = _rightAnchor.transform.FindChild("skill2").GetComponent<UIButton>();
		_skillThreeButton = _rightAnchor.transform.FindChild("skill3").GetComponent<UIButton>();
		_potionButton = _rightAnchor.transform.FindChild("item").GetComponent<UIButton>();
		_potionCountLabel = _rightAnchor.transform.FindChild("item/Label").GetComponent<UILabel>();
		// Potion count is slot 0 of the misc list, the same slot ProcessPotionButton decrements.
		_potionCountLabel.text = GameInformationStorage.GetSharedInstance().GetMiscList()[0].ToString();
			
		// List order defines skill indices 0..2, which match Skill1..Skill3, the cooldown sprite
		// lists and dictionarySkillBtnEnabledInfo.
		_skillButtonList = new List<UIButton>();
		_skillButtonList.Add(_skillOneButton);
		_skillButtonList.Add(_skillTwoButton);
		_skillButtonList.Add(_skillThreeButton);

		// For each button, list 1 holds the "_0" sprite used for the ones digit and list 2 holds
		// the "_1" sprite used for the tens digit, as SetSkillButtonTimer lays them out.
		_skillCoolDownList1 = new List<UISprite>();
		_skillCoolDownList2 = new List<UISprite>();
		for(int i=0; i<3; i++)
		{
			_skillCoolDownList1.Add(_skillButtonList[i].transform.FindChild("SpriteSkillCountdown_0").GetComponent<UISprite>());
			_skillCoolDownList2.Add(_skillButtonList[i].transform.FindChild("SpriteSkillCountdown_1").GetComponent<UISprite>());
		}

		_resultPanel = (GameObject)Instantiate(Resources.Load("Prefebs/3.Play/PanelStageResult"), Vector3.zero, Quaternion.identity);
		_resultPanel.transform.parent = transform.FindChild("Camera/Anchor");
		_resultPanel.transform.localPosition = Vector3.zero;
		_resultPanel.transform.localScale = Vector3.one;
		_resultPanel.gameObject.SetActive(false);
		_resultManager = _resultPanel.GetComponent<ResultPanelManager>();
		
		// Both result managers are added as components at runtime onto panels that already exist
		// in the scene. OnApplicationPause and ShowResultUI rely on these references.
		_gameModeResultManager = transform.FindChild("Camera/Anchor/PanelModeResult").gameObject.AddComponent<GameModeResultManager>();
		_eventModeResultManager = transform.FindChild("Camera/Anchor/PanelEventResult").gameObject.AddComponent<EventModeResultManager>();
		#endregion

		#region Event Setting
		UIEventListener.Get(_switchCharacterButton.gameObject).onClick += ProcessSwitchCharacterButton;
		UIEventListener.Get(_pauseButton.gameObject).onClick += ProcessPauseButton;
		// The attack button listens to onPress rather than onClick so it gets both press-down and
		// release. That lets ProcessAttackButton tell a tap from a hold.
		UIEventListener.Get(_attackButton.gameObject).onPress += ProcessAttackButton;
		UIEventListener.Get(_skillOneButton.gameObject).onClick += ProcessSkillOneButton;
		UIEventListener.Get(_skillTwoButton.gameObject).onClick += ProcessSkillTwoButton;
		UIEventListener.Get(_skillThreeButton.gameObject).onClick += ProcessSkillThreeButton;
		UIEventListener.Get(_potionButton.gameObject).onClick += ProcessPotionButton;
		UIEventListener.Get(_bossTweenObject.transform.FindChild("ButtonSkip").gameObject).onPress += ButtonSkipPressed;
		UIEventListener.Get(_tutorialObject).onClick += ProcessTutorialPanel;
		#endregion
		
		// The difficulty enum is stored as its int value.
		difficulty = (int)GameInformationStorage.GetSharedInstance().GetStageDifficulty();
		labelRemainTime = _timeAttackModeObject.transform.FindChild("Label (TimeAttackTimer)").GetComponent<UILabel>();
		// Only time attack shows the remaining-time widget. Update checks whether it is active
		// before writing the timer text.
		if(GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.TIMEATTACK)
		{
			_timeAttackModeObject.SetActive(true);
		}
		else
		{
			_timeAttackModeObject.SetActive(false);
		}
       
        // Runs SetNavigation by name, first after 0.5 s and then every 0.2 s, for as long as this
        // component is enabled. Renaming the method breaks this without a compile error.
        InvokeRepeating("SetNavigation", 0.5f, 0.2f);
	}

	/// <summary>
	/// Runs after every Awake, so InitSkill fills the skill-enabled map before the first Update
	/// reads it.
	/// </summary>
	void Start()
	{
		Debug.Log("GameUIManager Start");
		InitSkill();
		GameInformationStorage.GetSharedInstance().InitEvolveMonsterKillAtOneStage();

		// The face shown is Ui_Character01 for AMOS and Ui_Character02 for any other character
		// type.
		if (GameInformationStorage.GetSharedInstance().GetCurrentCharacterType() == CharacterType.AMOS)
		{
			_currentCharacterSprite.spriteName = "Ui_Character01";
		}
		else
		{
			_currentCharacterSprite.spriteName = "Ui_Character02";
		}

		if(GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.WAVEGAME)
		{
			_waveModeObject.SetActive(true);
			// Wave counter starts at "1 / N", where N is the number of sector events in the stage
			// data.
			_waveModeObject.transform.FindChild("Label").GetComponent<UILabel>().text = "1 / " + this.stageData.dictionaryStageSectorEvents.Count;
		}

        // If the PlayTutorial define is below 3, the tutorial panel always opens. Otherwise it
        // opens only when a learned skill (level above 0) has no stored "tutorialSkill_" key. AMOS
        // skills use keys 3..5 and ANDRA skills use keys 0..2. The title tween plays only when no
        // skill needs one.
        if ((int)DefineManager.Instance().GetDefine(DefineType.PlayTutorial) >= 3)
		{

			bool showTutorial = false;
			for(int i=0; i<3; i++)
			{
				// Returns at the first skill that needs a tutorial; showTutorial is set but not
				// read afterwards.
				if (GameInformationStorage.GetSharedInstance().GetAmosSkillList()[i] > 0 && PlayerPrefs.GetString("tutorialSkill_" + (i + 3)) == string.Empty) {
					showTutorial = true;
					_tutorialObject.SetActive( true );
					return;
				}
			}
			
			for (int i = 0; i < 3; ++i) {
				if (GameInformationStorage.GetSharedInstance().GetAndraSkillList()[i] > 0 && PlayerPrefs.GetString("tutorialSkill_" + i) == string.Empty) {
					showTutorial = true;		
					_tutorialObject.SetActive( true );
					return;
				 }
			}
			
			StartCoroutine("EndTitleTween");
		}
		else
		{
			_tutorialObject.SetActive( true );
		}
	}

    /// <summary>
    /// Plays the same title tween that Start plays when no tutorial is needed.
    /// </summary>
    public void EndTutorial()
    {       
        StartCoroutine("EndTitleTween");
        
    }

	/// <summary>
	/// A touch on the tutorial closes it, counts it as seen for the learned skills and starts the title.
	/// </summary>
	void ProcessTutorialPanel(GameObject go)
	{
		_tutorialObject.SetActive(false);
		DefineManager.Instance().SetDefine(DefineType.PlayTutorial, (int)DefineManager.Instance().GetDefine(DefineType.PlayTutorial) + 1);
		for(int i=0; i<3; i++)
		{
			if (GameInformationStorage.GetSharedInstance().GetAmosSkillList()[i] > 0) PlayerPrefs.SetString("tutorialSkill_" + (i + 3), "seen");
			if (GameInformationStorage.GetSharedInstance().GetAndraSkillList()[i] > 0) PlayerPrefs.SetString("tutorialSkill_" + i, "seen");
		}
		EndTutorial();
	}

	/// <summary>
	/// Timeline: show the panel, wait 0.5 s, slide the title to the centre over 0.5 s, hold, slide
	/// it to x = -1300, fade the background over 0.3 s, then hide the panel. It ends by showing the
	/// kill counter at zero, with the stage's monster total in dungeon mode.
	/// </summary>
	IEnumerator EndTitleTween()
	{
		_panelTitle.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		TweenManager.GetSharedInstance().PositionEase(_titleTweenObject, TweenManager.EaseType.EaseInBack, Vector3.zero, 0.5f, true, null);
		
		yield return new WaitForSeconds(1.2f);
		TweenManager.GetSharedInstance().PositionEase(_titleTweenObject, TweenManager.EaseType.EaseInBack, new Vector3(-1300.0f, 0.0f, 0.0f), 0.5f, true, null);
		
		yield return new WaitForSeconds(0.5f);
		TweenAlpha.Begin(_panelTitle.transform.FindChild ("Background").gameObject, 0.3f, 0.0f);
		
		yield return new WaitForSeconds(0.3f);
		_panelTitle.SetActive(false);
		_monsterCountLabel.gameObject.SetActive(true);
		
		if (GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.STAGEGAME)
		{
			// In dungeons the total is the number of entries in the stage's
			// dictionaryMonsterObjects, so 25 monsters gives "0 / 25".
			_monsterCountLabel.text = "0 / " + GameStageManager.GetSharedInstance().GetGameStageDataObject().dictionaryMonsterObjects.Count.ToString();
		}
		else if(GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.TIMEATTACK)
		{
			_monsterCountLabel.text = "0";
		}
		else if(GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.WAVEGAME)
		{
			_monsterCountLabel.text = "0";
		}
	}

	/// <summary>
	/// Rebuilds the three skill buttons for the current character. Sprites are Ch01 for AMOS and
	/// Ch02 otherwise, and a slot with skill level 0 is disabled. Example: ANDRA levels [2, 0, 1]
	/// enable slots 0 and 2, and slot 1 shows "Btn_Ch02_Skill02_02". It runs at Start and after
	/// every click swap, because the incoming character has its own skill list.
	/// </summary>
	public void InitSkill()
	{
		dictionarySkillBtnEnabledInfo.Clear ();

		for(int i=0; i<3; i++)
		{
			if(GameInformationStorage.GetSharedInstance().GetCurrentCharacterType() == CharacterType.AMOS)
			{
                // Each button is first re-enabled so the sprite swap applies;
                // SetSkillButtonEnabled below then sets its final state.
                _skillButtonList[i].isEnabled = true;
				_skillButtonList[i].normalSprite = "Btn_Ch01_Skill0" + (i+1) + "_01";
				_skillButtonList[i].disabledSprite = "Btn_Ch01_Skill0" + (i+1) + "_02";
				if (GameInformationStorage.GetSharedInstance().GetAmosSkillList()[i] == 0) {
					SetSkillButtonEnabled(i, false);
				} else {
					SetSkillButtonEnabled(i, true);
				}
			}
			else
			{
                _skillButtonList[i].isEnabled = true;
                _skillButtonList[i].normalSprite = "Btn_Ch02_Skill0" + (i + 1) + "_01";
				_skillButtonList[i].disabledSprite = "Btn_Ch02_Skill0" + (i+1) + "_02";
				if (GameInformationStorage.GetSharedInstance().GetAndraSkillList()[i] == 0) {
					SetSkillButtonEnabled(i, false);
				} else {
					SetSkillButtonEnabled(i, true);
				}
			}
		}
	}

	/// <summary>
	/// Keeps the button state and the unlock map in step. Update later overrides isEnabled for
	/// cooldowns but always checks the map first, so a locked slot stays disabled.
	/// </summary>
	private void SetSkillButtonEnabled(int index, bool isEnabled)
	{
		_skillButtonList[index].isEnabled = isEnabled;
		if (dictionarySkillBtnEnabledInfo.ContainsKey(index))
			dictionarySkillBtnEnabledInfo[index] = isEnabled;
		else
			dictionarySkillBtnEnabledInfo.Add(index, isEnabled);
	}
	
	/// <summary>
	/// Switches the HUD to its "_Event" sprite set for the current character. MakePixelPerfect then
	/// resizes each widget to its atlas size. The player HP bar width is still rewritten every
	/// frame by UpdateCharacterHP from the length captured in Awake.
	/// </summary>
	private void InitEventUI()
	{
		if(GameInformationStorage.GetSharedInstance().GetCurrentCharacterType() == CharacterType.AMOS)
		{
			_currentCharacterSprite.spriteName = "Ui_Character01_Event";
			
			_skillOneButton.normalSprite = "Btn_Ch01_Skill01_01_Event";
			_skillOneButton.pressedSprite = "Btn_Ch01_Skill01_01_Event";
			_skillOneButton.hoverSprite = "Btn_Ch01_Skill01_01_Event";
			_skillOneButton.disabledSprite = "Btn_Ch01_Skill01_02_Event";
			
			_skillTwoButton.normalSprite = "Btn_Ch01_Skill02_01_Event";
			_skillTwoButton.pressedSprite = "Btn_Ch01_Skill02_01_Event";
			_skillTwoButton.hoverSprite = "Btn_Ch01_Skill02_01_Event";
			_skillTwoButton.disabledSprite = "Btn_Ch01_Skill02_02_Event";
						
			_skillThreeButton.normalSprite = "Btn_Ch01_Skill03_01_Event";
			_skillThreeButton.pressedSprite = "Btn_Ch01_Skill03_01_Event";
			_skillThreeButton.hoverSprite = "Btn_Ch01_Skill03_01_Event";
			_skillThreeButton.disabledSprite = "Btn_Ch01_Skill03_02_Event";
					
		}
		else
		{
			_currentCharacterSprite.spriteName = "Ui_Character02_Event";
			
			
			_skillOneButton.normalSprite = "Btn_Ch02_Skill01_01_Event";
			_skillOneButton.pressedSprite = "Btn_Ch02_Skill01_01_Event";
			_skillOneButton.hoverSprite = "Btn_Ch02_Skill01_01_Event";
			_skillOneButton.disabledSprite = "Btn_Ch02_Skill01_02_Event";
			
			_skillTwoButton.normalSprite = "Btn_Ch02_Skill02_01_Event";
			_skillTwoButton.pressedSprite = "Btn_Ch02_Skill02_01_Event";
			_skillTwoButton.hoverSprite = "Btn_Ch02_Skill02_01_Event";
			_skillTwoButton.disabledSprite = "Btn_Ch02_Skill02_02_Event";
			
			_skillThreeButton.normalSprite = "Btn_Ch02_Skill03_01_Event";
			_skillThreeButton.pressedSprite = "Btn_Ch02_Skill03_01_Event";
			_skillThreeButton.hoverSprite = "Btn_Ch02_Skill03_01_Event";
			_skillThreeButton.disabledSprite = "Btn_Ch02_Skill03_02_Event";
			
		}

		_characterHpSprite1.spriteName = "Ui_Hp_Event";
		_characterHpSprite2.spriteName = "Ui_Hp_Event";
		_characterHpBackgroundSprite1.spriteName = "Ui_HpBar_Event";
		_characterHpBackgroundSprite2.spriteName = "Ui_HpBar_Event";
		_currentCharacterSprite.MakePixelPerfect();
		_characterHpSprite1.MakePixelPerfect();
		_characterHpSprite2.MakePixelPerfect();
		_characterHpBackgroundSprite1.MakePixelPerfect();
		_characterHpBackgroundSprite2.MakePixelPerfect();
		
		_potionButton.transform.FindChild("Background").GetComponent<UISprite>().MakePixelPerfect();

		_monsterHPBar.transform.FindChild("SpriteHPBar").GetComponent<UISprite>().spriteName = "Ui_MonsterHp_Event";
		_monsterHPBar.transform.FindChild("SpriteHPBar").GetComponent<UISprite>().MakePixelPerfect();
		_monsterHPBar.transform.FindChild("SpriteHPBG").GetComponent<UISprite>().spriteName = "Ui_MonsterHpBar_Event";
		_monsterHPBar.transform.FindChild("SpriteHPBG").GetComponent<UISprite>().MakePixelPerfect();

		_midBossHPBar.transform.FindChild("SpriteHPBar").GetComponent<UISprite>().spriteName = "Ui_MonsterHp_Event";
		_midBossHPBar.transform.FindChild("SpriteHPBar").GetComponent<UISprite>().MakePixelPerfect();
		_midBossHPBar.transform.FindChild("SpriteHPBG").GetComponent<UISprite>().spriteName = "Ui_MonsterHpBar_Event";
		_midBossHPBar.transform.FindChild("SpriteHPBG").GetComponent<UISprite>().MakePixelPerfect();

		_bossHPBar.transform.FindChild("SpriteHPBar").GetComponent<UISprite>().spriteName = "Ui_MonsterHp_Event";
		_bossHPBar.transform.FindChild("SpriteHPBar").GetComponent<UISprite>().MakePixelPerfect();
		_bossHPBar.transform.FindChild("SpriteHPBG").GetComponent<UISprite>().spriteName = "Ui_MonsterHpBar_Event";
		_bossHPBar.transform.FindChild("SpriteHPBG").GetComponent<UISprite>().MakePixelPerfect();
		_pauseButton.normalSprite = "Btn_Pause01_Event";
		_pauseButton.pressedSprite = "Btn_Pause01_Event";
		_pauseButton.hoverSprite = "Btn_Pause01_Event";

		// The virtual pad applies its own event skin.
		_vpManager.EventPad();
		

		_attackButton.normalSprite = "Btn_Attack01_Event";
		_attackButton.pressedSprite = "Btn_Attack02_Event";
		_attackButton.hoverSprite = "Btn_Attack02_Event";
		_potionButton.normalSprite =  "Btn_HpPotion_Event";
		_potionButton.pressedSprite = "Btn_HpPotion_Event";
		_potionButton.hoverSprite = "Btn_HpPotion_Event";
	}
	
	/// <summary>
	/// Appends "_Event" to each state sprite. A button with an empty disabled sprite keeps it
	/// empty, so "Btn_Pause01" becomes "Btn_Pause01_Event" while no disabled sprite is invented.
	/// </summary>
	private void ChangeButtonSprite(UIImageButton btn)
	{
		btn.normalSprite = btn.normalSprite + "_Event";
		btn.hoverSprite = btn.hoverSprite + "_Event";
		btn.pressedSprite = btn.pressedSprite + "_Event";
		if(btn.disabledSprite != string.Empty)
		{
			btn.disabledSprite = btn.disabledSprite + "_Event";
		}
	}
	#endregion
	
	#region EVENTS
	/// <summary>
	/// Click-driven swap. It is refused during the one-second swap lockout, while the player plays
	/// "run", or when the player is unavailable. The face and stored type flip before SwapPlayers,
	/// and HP is read before the swap because GetPlayerObject returns the incoming player
	/// afterwards. The outgoing ratio is drawn on the second bar: 450/900 HP with a 200-wide bar
	/// gives width 100. The warning effect and InitSkill run after the swap so they use the new
	/// character.
	/// </summary>
	void ProcessSwitchCharacterButton(GameObject sender)
	{
		if (!this.bSwapReady)
        {
            return;
        }

		if("run" == CharacterManager.GetSharedInstance().GetPlayerObject().GetCurrentPlayerAnimationName())
		{
			return;
		}
		
		PlayerObject playerObj = CharacterManager.GetSharedInstance().GetPlayerObject();
		
        if (!playerObj.IsAvailable())
        {
            return;
        }

        if (GameInformationStorage.GetSharedInstance().GetCurrentCharacterType() == CharacterType.AMOS)
		{
			_currentCharacterSprite.spriteName = "Ui_Character02";
            GameInformationStorage.GetSharedInstance().SetCurrentCharacterType(CharacterType.ANDRA);
        }
		else
		{
			_currentCharacterSprite.spriteName = "Ui_Character01";
            GameInformationStorage.GetSharedInstance().SetCurrentCharacterType(CharacterType.AMOS);
        }
        // Closed here and reopened one second later by GetReadyToSwap, which blocks double swaps.
        this.bSwapReady = false;
        int currentHP = playerObj.GetHP();
        int maxHP = playerObj.GetHPMax();
        CharacterManager.GetSharedInstance().SwapPlayers();
        
        this.UpdateStatFaces();
        playerObj = CharacterManager.GetSharedInstance().GetPlayerObject();
        // Float division keeps the fraction; the cast to int truncates it, so 333/1000 of 200
        // becomes 66.
        float changedHP = (float)currentHP / (float)maxHP * this._characterHpLength;
        this._characterHpSprite2.width = (int)changedHP;

        this.PlayCharacterChangeEffect();
		PlayWarningEffect ();
		InitSkill();
        StartCoroutine("GetReadyToSwap");

        if ("Friend" == playerObj.GetCharacterName())
        {
            this.bIsOnLabelFriendName = true;
        }
	}
    
    /// <summary>
    /// Press-driven swap. It acts on press-down only, with the same guards as the click handler. It
    /// writes the outgoing HP ratio times the bar length into the x scale of the second bar. It
    /// neither changes the stored character type nor rebuilds the skill buttons.
    /// </summary>
    void ButtonCharacterSwapPressed(GameObject sender, bool isPressed)
    {
        if (!isPressed)
        {
            return;
        }
		
        if (!this.bSwapReady)
        {
            return;
        }

		if("run" == CharacterManager.GetSharedInstance().GetPlayerObject().GetCurrentPlayerAnimationName())
		{
			return;
		}
		
		PlayerObject playerObj = CharacterManager.GetSharedInstance().GetPlayerObject();
		
        if (!playerObj.IsAvailable())
        {
            return;
        }
        
        this.bSwapReady = false;
        int currentHP = playerObj.GetHP();
        int maxHP = playerObj.GetHPMax();
		CharacterManager.GetSharedInstance().SwapPlayers();
        
        this.UpdateStatFaces();
        playerObj = CharacterManager.GetSharedInstance().GetPlayerObject();
        float changedHP = (float)currentHP / (float)maxHP * this._characterHpLength;
        this._characterHpSprite2.gameObject.transform.localScale = new Vector3(changedHP, this._characterHpSprite2.gameObject.transform.localScale.y, this._characterHpSprite2.gameObject.transform.localScale.z);
        
        this.PlayCharacterChangeEffect();
		PlayWarningEffect ();
        StartCoroutine("GetReadyToSwap");

        if ("Friend" == playerObj.GetCharacterName())
        {
            this.bIsOnLabelFriendName = true;
        }
    }




	/// <summary>
	/// Started by name after a swap; reopens swapping after one second of scaled time.
	/// </summary>
	IEnumerator GetReadyToSwap()
	{
		yield return new WaitForSeconds(1.0f);
		this.bSwapReady = true;

		yield break;
	}
	
	/// <summary>
	/// The swap flash is spawned under the left anchor at (155, 5) and destroyed after 1.5 s, so
	/// rapid swaps do not pile up instances.
	/// </summary>
	void PlayCharacterChangeEffect()
	{
		GameObject characterChangeEffect = (GameObject)GameObject.Instantiate(Resources.Load("Effects/UiEffect/UI_CharacterChangeEffect"));
		characterChangeEffect.transform.parent = _leftAnchor.transform;
		characterChangeEffect.transform.localPosition = new Vector3(155, 5, 0);
		characterChangeEffect.transform.localScale = Vector3.one;
		GameObject.Destroy(characterChangeEffect, 1.5f);
	}
	
	public void UpdateStatFaces()
	{

	}

	/// <summary>
	/// MakePixelPerfect sets both bars back to their native sprite size, showing them as full until
	/// UpdateCharacterHP next resizes bar 1.
	/// </summary>
	public void SetBothHPBarFullCharge()
    {
        this._characterHpSprite1.MakePixelPerfect();
        this._characterHpSprite2.MakePixelPerfect();
    }
	
	/// <summary>
	/// In dungeons, true shows the progress slider and starts the blinking "Go" loop; other modes
	/// show the wave banner instead. False hides the slider and arrow and stops the loop. That
	/// works because the loop is always started by name.
	/// </summary>
	public void SetNaviActive(bool isActive)
	{
        if (true == isActive)
        {
			if(GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.STAGEGAME)
			{
                AudioManager.GetSharedInstance().PlaySoundWithName("GO_Effect");
				this._navigatorSlider.gameObject.SetActive(true);
				this._goObject.SetActive(true);
				this.StartCoroutine("SwitchGoSpritesAction");
			}
			else
			{
				RunWaveInfoAction();
			}

		} else {
			this._navigatorSlider.gameObject.SetActive(false);
			this._goObject.SetActive(false);
			this.StopCoroutine("SwitchGoSpritesAction");
		}
	}
	
	/// <summary>
	/// Plays the banner only when the last monster group index is odd. Group 1 gives (1+1)%2 = 0
	/// and plays; group 2 gives 3%2 = 1 and returns.
	/// </summary>
	public void RunWaveInfoAction()
	{
		if((GameInformationStorage.GetSharedInstance().GetLastMonsterGroup() + 1) % 2 != 0)
			return;
		
		StartCoroutine(RunWaveAction());
	}

	/// <summary>
	/// Timeline: waits 3.5 s, puts the title at (0, 150) and tweens it to the same point over 0.5
	/// s, holds 2.5 s, slides it out to x = -1300, updates the wave counter, and hides everything 1
	/// s later.
	/// </summary>
	IEnumerator RunWaveAction()
	{
		var halfDuration = 0.5f;
		var waitTime = 2.0f;
		
		_panelTitle.SetActive(true);
        _panelTitle.transform.FindChild("TitleObject/Label (Sub_Title)").gameObject.SetActive(false);
        _panelTitle.transform.FindChild("TitleObject/Sprite (Hell_LabelBg)").gameObject.SetActive(false);
        yield return new WaitForSeconds(3.5f);
		_titleTweenObject.transform.localPosition = new Vector3(0.0f, 150.0f, 0.0f);
		_titleTweenObject.SetActive(true);

		// Two monster groups per wave. Group 1 gives 1 + (int)0.5 = 1 and group 3 gives 1 +
		// (int)1.5 = 2.
		int waveCount = 1 + (int)(GameInformationStorage.GetSharedInstance().GetLastMonsterGroup() * 0.5f);
		_titleTweenObject.transform.FindChild("Label (Main_Title)").GetComponent<UILabel>().text = waveCount.ToString() + " Wave";
		TweenManager.GetSharedInstance().PositionEase(_titleTweenObject, TweenManager.EaseType.Linear, new Vector3(0.0f, 150.0f, 0.0f), halfDuration, true, null);

		yield return new WaitForSeconds(halfDuration + waitTime);
		
		TweenManager.GetSharedInstance().PositionEase(_titleTweenObject, TweenManager.EaseType.Linear, new Vector3(-1300.0f, 150.0f, 0.0f), halfDuration, true, null);
		_waveModeObject.transform.FindChild("Label").GetComponent<UILabel>().text = waveCount.ToString() + " / " + this.stageData.dictionaryStageSectorEvents.Count;
		yield return new WaitForSeconds(halfDuration + 0.5f);

		_titleTweenObject.SetActive(false);
		_panelTitle.SetActive(false);
	}

	/// <summary>
	/// Endless blink: the arrow and "Go" text stay visible 0.7 s, hide for 0.7 s, then reappear
	/// with the sound. The coroutine then starts itself again by name, which is why StopCoroutine
	/// with the same string in SetNaviActive can end the loop.
	/// </summary>
	IEnumerator SwitchGoSpritesAction()
	{
        yield return new WaitForSeconds(0.7f);

		_goObject.transform.FindChild("Sprite (Txt_Go)").GetComponent<UISprite>().alpha = 0.0f;
		_goObject.transform.FindChild("Sprite (Ui_Arrow)").GetComponent<UISprite>().alpha = 0.0f;

		yield return new WaitForSeconds(0.7f);
        AudioManager.GetSharedInstance().PlaySoundWithName("GO_Effect");
        _goObject.transform.FindChild("Sprite (Txt_Go)").GetComponent<UISprite>().alpha = 1.0f;
		_goObject.transform.FindChild("Sprite (Ui_Arrow)").GetComponent<UISprite>().alpha = 1.0f;

        StartCoroutine("SwitchGoSpritesAction");

	}

	
	#region View Update
	/// <summary>
	/// Type 0 or 1 is a normal monster, 2 a mid-boss and 3 a boss. The other two bars are hidden
	/// and the chosen one gets the percentage and name. Any other type changes nothing.
	/// </summary>
	public void ShowMonsterHP(float percentage, int type, string name)
	{

		switch(type)
		{
			case 0:
			case 1:
				_midBossHPBar.gameObject.SetActive(false);
				_bossHPBar.gameObject.SetActive(false);
				_monsterHPBar.SetHPPercent(percentage, name);
			break;
			
			case 2:
				_monsterHPBar.gameObject.SetActive(false);
				_bossHPBar.gameObject.SetActive(false);
				_midBossHPBar.SetHPPercent(percentage, name);
			break;
			
			case 3:
				_monsterHPBar.gameObject.SetActive(false);
				_midBossHPBar.gameObject.SetActive(false);
				_bossHPBar.SetHPPercent(percentage, name);
			break;
		}
	}
	#endregion
	
	
	#region BUTTON EVENTS
	/// <summary>
	/// Acts on press-down only and is ignored while the continue panel is open. The boss-camera
	/// audio is paused when sound effects are on and it has a clip. The current time scale is saved
	/// only when it is not already zero, so a second pause cannot overwrite the saved speed with 0.
	/// The Escape branch in Update later restores that saved speed.
	/// </summary>
	void ButtonPausePressed(GameObject sender, bool isPressed)
	{
        if (!isPressed)
        {
            return;
        }
		if(_continueManager.GetIsActive())
		{
			return;
		}
		
		if(null != AudioManager.GetSharedInstance())
		{
            AudioManager.GetSharedInstance().PlaySoundWithName(Constants.SOUND_BUTTON);

            if (AudioManager.GetSharedInstance().IsSEOn() && null != this.bossCamera.GetComponent<AudioSource>().clip)
            {
                this.bossCamera.GetComponent<AudioSource>().Pause();
            }
        }
        
        if (null != CharacterManager.GetSharedInstance())
		{
            if (Time.timeScale != 0f)
            {
                GameStageManager.GetSharedInstance().SetLastTimeScale(Time.timeScale);
            }
			GameStageManager.GetSharedInstance().SetPauseState(true);
			GameStageManager.GetSharedInstance().PauseGame(true);
			_adPopupManager.OpenAdPopup(AdPopupManager.ADPopupType.Play);
		}
	}
	
	/// <summary>
	/// Stops the continue countdown first so Update neither ticks it nor triggers game over. With
	/// at least one potion in slot 1, all ten slots are written back with slot 1 reduced by one,
	/// e.g. [3, 2, 0, ...] becomes [3, 1, 0, ...], and the game resumes with the revive sound. With
	/// none, the panel just closes.
	/// </summary>
	void ButtonContinuePressed(GameObject sender, bool isPressed)
	{
		Debug.Log("ButtonContinuePressed " + sender.name+" : "+isPressed);
		if(!isPressed)
		{
			return;
		}
		fContinueTimer = -1.0f;
		nContinueCountdown = -1;
		if(GameInformationStorage.GetSharedInstance().GetPotion(1) > 0)
		{
			GameInformationStorage.GetSharedInstance().SetPotions(GameInformationStorage.GetSharedInstance().GetPotion(0), (GameInformationStorage.GetSharedInstance().GetPotion(1) - 1), GameInformationStorage.GetSharedInstance().GetPotion(2), GameInformationStorage.GetSharedInstance().GetPotion(3),
			                                                      GameInformationStorage.GetSharedInstance().GetPotion(4), GameInformationStorage.GetSharedInstance().GetPotion(5), GameInformationStorage.GetSharedInstance().GetPotion(6), GameInformationStorage.GetSharedInstance().GetPotion(7),
			                                                      GameInformationStorage.GetSharedInstance().GetPotion(8), GameInformationStorage.GetSharedInstance().GetPotion(9));
			_continueManager.Close();
			
			GameStageManager.GetSharedInstance().ContinueGame();

			if (null != AudioManager.GetSharedInstance()) {
				AudioManager.GetSharedInstance ().PlaySoundWithName (Constants.SOUND_REVIVE);
			}
		} else {
			_continueManager.Close();
		}
	}

    /// <summary>
    /// Same countdown reset and resume as the continue button but consumes no potion. Update calls
    /// it when Space is pressed while the continue panel is open.
    /// </summary>
    private void Revive()
    {
        fContinueTimer = -1.0f;
        nContinueCountdown = -1;

        _continueManager.Close();
        GameStageManager.GetSharedInstance().ContinueGame();
    }

	#region BudgetPost
	
	/// <summary>
	/// Posts one potion slot. The payload is a table with flag 1, an id and
	/// "Potion_&lt;index+1&gt;" (index 1 sends "Potion_2"), nested under key "0". It is
	/// JSON-encoded, AES-encrypted into the "datas" form field and sent as a POST.
	/// </summary>
	void PostPotionInfoToServer(string url, int potionIndex, string callPos="")
	{
		Hashtable hash = new Hashtable();
		WWWForm form = new WWWForm();
		
		hash.Add("flag", 1);
		hash.Add("id", string.Empty);
		hash.Add("Potion_" + (potionIndex + 1) , GameInformationStorage.GetSharedInstance().GetPotion(potionIndex));
		
		Hashtable data = new Hashtable();
		data.Add("0", hash);
		string data_str = JSONPaser.Encoding(data);
		form.AddField("datas", Encoder.AES_encrypt(data_str));
		WWW www = new WWW(url, form);
		
		StartCoroutine(WaitForPotionInfoFromServer(www, callPos));
	}
	
	//-------------------------------------------------------------//
	IEnumerator WaitForPotionInfoFromServer(WWW www, string callPos = "")
	{
		yield return www;
		
		string result = Encoder.AES_decrypt(www.text);
		GameInformationStorage.GetSharedInstance().PrintForFlag("GameUIManager.cs -> PostPotionInfoToServer, result : "+result + "   callPos : " + callPos);
		
	}
	
	#endregion

	/// <summary>
	/// Three cases per slot. A locked slot hides both digits and disables the button. A negative
	/// cooldown means ready. Otherwise whole seconds are shown and the button is disabled: 14.7 s
	/// becomes 14, with the ones sprite "Txt_CollNum04" moved 10 units right and the tens sprite
	/// "Txt_CollNum01". Under ten one centred digit is shown. A cooldown of exactly 0 still counts
	/// as running and shows 0.
	/// </summary>
	private void SetSkillButtonTimer(int type)
	{
		PlayerObject playerObj = CharacterManager.GetSharedInstance().GetPlayerObject();
		UISprite label1 = _skillCoolDownList1[type];
		UISprite label2 = _skillCoolDownList2[type];

		if (!dictionarySkillBtnEnabledInfo[type])
		{
			label1.gameObject.SetActive(false);
			label2.gameObject.SetActive(false);
			_skillButtonList[type].isEnabled = false;
		}
		else if(0.0f > CharacterManager.GetSharedInstance().GetPlayerSkillCoolTimer(type, playerObj.GetCharacterName()) && dictionarySkillBtnEnabledInfo[type])
		{
			label1.gameObject.SetActive(false);
			label2.gameObject.SetActive(false);
			_skillButtonList[type].isEnabled = true;
		}
		else
		{
			var second = (int)CharacterManager.GetSharedInstance().GetPlayerSkillCoolTimer(type, playerObj.GetCharacterName());
			label1.gameObject.SetActive(true);
			
			if (second >= 10)
			{
				label2.gameObject.SetActive(true);

				label1.transform.localPosition = new Vector3(10.0f, 0.0f, 0.0f);				
				label1.spriteName = "Txt_CollNum0" + (second % 10).ToString();
				label2.spriteName = "Txt_CollNum0" + (second / 10).ToString();
			}
			else
			{
				label1.transform.localPosition = Vector3.zero;
				label2.gameObject.SetActive(false);
				label1.spriteName = "Txt_CollNum0" + second.ToString();
			}
			
			_skillButtonList[type].isEnabled = false;
		}
	}
	#endregion

	/// <summary>
	/// Per-frame order matters. Key input and the cooldown display run first, then skill-1 target
	/// gating overrides the cooldown result. While the continue countdown runs, the frame returns
	/// early, so held attacks, combo expiry, the HP bar and the slider pause until it ends.
	/// </summary>
	void Update()
	{
        if (this.labelRemainTime.gameObject.activeSelf)
        {
		    this.labelRemainTime.text = GameStageManager.GetSharedInstance().GetRemainGameTimeStr();
        }

        // Escape closes the pause popup if it is open, restoring the saved time scale and
        // unpausing. Otherwise it opens pause once; _isBackbutton blocks a second open until the
        // popup is closed this way.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            AudioManager.GetSharedInstance().PlaySoundWithName("button");
            if (_adPopupManager.IsActive())
            {
                _isBackbutton = false;
                Time.timeScale = GameStageManager.GetSharedInstance().GetLastTimeScale();
			    GameStageManager.GetSharedInstance().SetPauseState(false);
			    GameStageManager.GetSharedInstance().PauseGame(false);
			    _adPopupManager.Close();
			    return;
            }
            else if (false == _isBackbutton)
            {
                _isBackbutton = true;
                this.ProcessPauseButton(base.gameObject);
            }
        }
        
        if (_continueManager.GetIsActive())
        {
			if (Input.GetKeyDown (KeyCode.Space))
	        {
	            this.Revive();
			}
        }

        SetSkillButtonTimer(0);
        SetSkillButtonTimer(1);
        SetSkillButtonTimer(2);

        // Skill slot 0 also needs a closest monster. It is re-enabled only when that slot is
        // unlocked, has no visible cooldown digit and a target exists. Without a target it is
        // disabled even when its cooldown has finished.
        if (null != CharacterManager.GetSharedInstance().GetPlayerObject().closestMonster && !_skillCoolDownList1[0].gameObject.activeSelf)
        {
			if (dictionarySkillBtnEnabledInfo[0])
            {
                _skillButtonList[0].isEnabled = true;
            }
        }
        else
        {
            _skillButtonList[0].isEnabled = false;
        }
		
		

		// The soul counter hides when the timer crosses zero; the outer check stops the timer once
		// it is no longer positive.
		if(0.0f < _soulTimer)
		{
			_soulTimer -= Time.deltaTime;
			if(0.0f >= _soulTimer)
			{
				_blackSoulObject.SetActive(false);
			}
		}
		
		// Rounded seconds drive the digit. 2.4 s shows "Txt_02". Once the rounded value reaches 0
		// (under 0.5 s) game over fires, and only once because bIsGameOver is then set.
		if(0.0f < fContinueTimer)
		{
			fContinueTimer -= Time.deltaTime;
			nContinueCountdown = Mathf.RoundToInt(fContinueTimer);
			if(0 < nContinueCountdown)
			{
				SetCountdownNumber();
			}
			else
			{
				if(false == bIsGameOver)
				{
					ProcessGameOver();
				}
			}			
            return;
		}
		
		// While the attack button is held, AttackSpecial fires at most every 0.05 s and the stamp
		// moves to the current time each time it fires.
		if(0.0f < this.TIME_ATTACK_PRESSED && this.TIME_ATTACK_SPECIAL <= Time.time - this.TIME_ATTACK_PRESSED && null != CharacterManager.GetSharedInstance())
		{
			this.TIME_ATTACK_PRESSED = Time.time;
			CharacterManager.GetSharedInstance().AttackSpecial();
		}
		
		// When the combo window closes, the count resets and the player's attack ratio returns to
		// 100, the no-bonus value ShowHitCombo raises from.
		if(0.0f < fComboTimer)
		{
			fComboTimer -= Time.deltaTime;
			if(0.0f > fComboTimer)
			{
				nComboCounter = 0;
				PlayerObject player = CharacterManager.GetSharedInstance().GetPlayerObject();
                player.SetComboAttackRatio(100);
            }
        }

        UpdateCharacterHP();
        UpdateNavigators();
    }

    /// <summary>
    /// Bar width is the HP fraction of the captured full length, truncated: 375/500 HP on a
    /// 200-wide bar gives 150.
    /// </summary>
    private void UpdateCharacterHP()
    {
        PlayerObject playerObj = CharacterManager.GetSharedInstance().GetPlayerObject();
        float changedHP = (float)playerObj.GetHP() / (float)playerObj.GetHPMax() * this._characterHpLength;
        this._characterHpSprite1.width = (int)changedHP;
    }

    /// <summary>
    /// Progress is the player's local x divided by the configured length of the selected dungeon,
    /// e.g. 600 / 2000 = 0.3. Wave mode leaves the slider unchanged.
    /// </summary>
    private void UpdateNavigators()
    {
        if (this._navigatorSlider.gameObject.activeInHierarchy)
        {
			if(GameInformationStorage.GetSharedInstance().GetGameType() != Constants.GAME_TYPE.WAVEGAME)				
			{
				int dungeonIndex = GameInformationStorage.GetSharedInstance().GetSelectedDungeonIndex();
				this._navigatorSlider.sliderValue = CharacterManager.GetSharedInstance().GetPlayerObject().gameObject.transform.localPosition.x / Constants.stageLength[dungeonIndex];
			}
		}
	}
	
	/// <summary>
	/// Pause shared by the pause button, the Escape key and OnApplicationPause. It saves a non-zero
	/// time scale, pauses the stage and opens the pause popup. Unlike ButtonPausePressed it does
	/// not check the continue panel.
	/// </summary>
	void ProcessPauseButton(GameObject go)
	{
        AudioManager.GetSharedInstance().PlaySoundWithName("button");

        if (AudioManager.GetSharedInstance().IsSEOn() && null != this.bossCamera.GetComponent<AudioSource>().clip)
        {
            this.bossCamera.GetComponent<AudioSource>().Pause();
        }

        if (Time.timeScale != 0f)
        {
            GameStageManager.GetSharedInstance().SetLastTimeScale(Time.timeScale);
        }
		GameStageManager.GetSharedInstance().SetPauseState(true);
		GameStageManager.GetSharedInstance().PauseGame(true);
		_adPopupManager.OpenAdPopup(AdPopupManager.ADPopupType.Play);
	}

	/// <summary>
	/// Press stamps the time. On release, at most 0.1 s since the press is a one-shot: press at
	/// 1.00 and release at 1.10 is one, while a hold released at 2.00 is not, whatever repeats ran.
	/// </summary>
	void ProcessAttackButton(GameObject sender, bool isPressed)
	{
		if(isPressed)
		{
			this.TIME_ATTACK_PRESSED = Time.time;
			this.TIME_ATTACK_DOWN = Time.time;
		}
		else
		{
			bool isOneShot = false;
			if(this.TIME_ATTACK_CHECK >= Time.time - this.TIME_ATTACK_DOWN)
			{
				isOneShot = true;
			}
			this.TIME_ATTACK_PRESSED = -1.0f;
			
			CharacterManager.GetSharedInstance().AttackEnd(isOneShot);
        }
	}

	void ProcessSkillOneButton(GameObject go)
	{
		CharacterManager.GetSharedInstance().Skill1();
	}

	void ProcessSkillTwoButton(GameObject go)
	{
		CharacterManager.GetSharedInstance().Skill2();
	}

	void ProcessSkillThreeButton(GameObject go)
	{
		CharacterManager.GetSharedInstance().Skill3();
	}

	/// <summary>
	/// Works only while the player is alive and slot 0 has a potion. The misc list is rebuilt as a
	/// comma-separated string with slot 0 reduced by one; ", " follows every index below 9, so ten
	/// entries give "2, 1, 0, ..." with no trailing separator. The string is stored as the Potion
	/// define and the storage is reloaded before the label reads it. Then the heal runs and the
	/// warning effect is refreshed for the new HP.
	/// </summary>
	void ProcessPotionButton(GameObject go)
	{
        if (!CharacterManager.GetSharedInstance().GetPlayerObject().IsDead())
        {
            int potionCount = GameInformationStorage.GetSharedInstance().GetMiscList()[0];
            if (0 < potionCount)
            {
                AudioManager.GetSharedInstance().PlaySoundWithName("Drink_Potion_InGame");
                potionCount--;
                string miscString = "";
                for (int i = 0; i < GameInformationStorage.GetSharedInstance().GetMiscList().Count; i++)
                {
                    if (i == 0)
                        miscString += potionCount.ToString();
                    else
                        miscString += GameInformationStorage.GetSharedInstance().GetMiscList()[i].ToString();
                    
                    if (i < 9)
                        miscString += ", ";
                }
                DefineManager.Instance().SetDefine(DefineType.Potion, miscString);
                GameInformationStorage.GetSharedInstance().ReloadData();
                _potionCountLabel.text = GameInformationStorage.GetSharedInstance().GetMiscList()[0].ToString();

                CharacterManager.GetSharedInstance().UseHPPotion();
				PlayWarningEffect ();
            }
        }
	}
	#endregion

	/// <summary>
	/// Runs every 0.2 s. All markers are hidden and the pool grows to match the unseen monsters.
	/// Each marker sits at x = -440 with 180° rotation for a monster left of the player, or x = 440
	/// unrotated on the right. Its y is the monster's screen height minus half the screen: 500 on a
	/// 720-high screen gives 140. A marker shows only when the monster's projected x is off the
	/// left or right edge.
	/// </summary>
	private void SetNavigation()
	{
        foreach (var navigation in this.monsterNavigations)
        {
            navigation.SetActive(false);
		    navigation.transform.parent = _centerAnchor.transform;
        }

        List<GameObject> invisibleMonsters = CharacterManager.GetSharedInstance().GetInvisibleMonsterList();

        if (invisibleMonsters.Count > this.monsterNavigations.Count)
        {
            var addNaviCount = invisibleMonsters.Count - this.monsterNavigations.Count;
            for (int i = 0; i < addNaviCount; ++i)
            {
                GameObject newNavi = (GameObject)GameObject.Instantiate(Resources.Load("UI/MonsterNavigation"));
                newNavi.transform.parent = _centerAnchor.transform;
                newNavi.GetComponent<UISprite>().MakePixelPerfect();
                this.monsterNavigations.Add(newNavi);  
            }
        }


		for(int i=0; i<this.monsterNavigations.Count; ++i)
        {
            if (i < invisibleMonsters.Count)
            {
		        float xPos = 0;
                if (invisibleMonsters[i].transform.localPosition.x < CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.localPosition.x)
			    {
				    monsterNavigations[i].transform.parent = _centerAnchor.transform;
				    xPos = -440;
			    }
			    else
			    {
				    monsterNavigations[i].transform.parent = _centerAnchor.transform;
				    xPos = 440;
			    }
			    
                
                float yPos = 0;
                if((Camera.main.WorldToScreenPoint(invisibleMonsters[i].transform.localPosition).y >= 0) && (Camera.main.WorldToScreenPoint(invisibleMonsters[i].transform.localPosition).y <= Screen.height))
                {
                    yPos = Camera.main.WorldToScreenPoint(invisibleMonsters[i].transform.localPosition).y - Screen.height * 0.5f;
                }
                else 
                {
                    if( Camera.main.WorldToScreenPoint(invisibleMonsters[i].transform.localPosition).y <0 )
                    {
                        yPos = -Screen.height * 0.5f;
                    }
                    else
                    {
                        yPos = Screen.height * 0.5f;
                    }
                }

                float zRot = invisibleMonsters[i].transform.localPosition.x < CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.localPosition.x ? 180 : 0;
                monsterNavigations[i].transform.localPosition = new Vector3( xPos, yPos, monsterNavigations[i].transform.localPosition.z);
                monsterNavigations[i].transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, zRot));
                
                // Shifting x by half the width and comparing with ±half the width is the same as
                // testing x < 0 or x > Screen.width. For a 1280-wide screen, a screen x of -50
                // gives -690 < -640, so the marker shows.
                if (Camera.main.WorldToScreenPoint(invisibleMonsters[i].transform.localPosition).x - Screen.width * 0.5f < -Screen.width * 0.5f)
                {
                    monsterNavigations[i].SetActive(true);
                }
                else if (Camera.main.WorldToScreenPoint(invisibleMonsters[i].transform.localPosition).x - Screen.width * 0.5f > Screen.width * 0.5f)
                {
                    monsterNavigations[i].SetActive(true);
                }
                else
                {
                    monsterNavigations[i].SetActive(false);
                }
            }
            else
            {
                monsterNavigations[i].SetActive(false);
            }
        }
	}

    /// <summary>
    /// Spawns a floating text label under panelLabel at 20× scale and depth 0. Its Label component
    /// follows the given target transform.
    /// </summary>
    public void ShowLabel(string text, LABEL_TYPE type, Transform target)
    {
		GameObject label = (GameObject)GameObject.Instantiate(Resources.Load("UI/Label"));
		UILabel labelNumber = label.GetComponent<UILabel>();
		label.transform.parent = panelLabel.transform;
		label.transform.localScale = Vector3.one * 20;
		labelNumber.text = text;
		labelNumber.depth = 0;
		Label labelScript = label.GetComponent<Label>();
		labelScript.SetTargetTransform(target);
    }

    /// <summary>
    /// Spawns an evasion sprite under panelLabel and lets its Evasion component run.
    /// </summary>
    public void EvadeAttack()
    {
        GameObject evasionObject = (GameObject)Instantiate(Resources.Load("UI/SpriteEvasion"));
        evasionObject.transform.parent = panelLabel.transform;
        evasionObject.GetComponent<Evasion>().Initialize();
    }

    /// <summary>
    /// Type 0 or 1 loads the normal bar, 2 the mid-boss bar, and any other value the boss bar. The
    /// new bar is parented under panelLabel at unit scale, and the caller keeps the returned
    /// component.
    /// </summary>
    public MonsterHP CreateHPLabelForMonster(int type)
    {
        string monsterHPObjectPath = "";
        if (type == 0 || type == 1) // 몬스터
        {
            monsterHPObjectPath = "UI/MonsterHP";
        }
        else if (type == 2) // 중보스
        {
            monsterHPObjectPath = "UI/MonsterHPMidBoss";
        }
        else // 보스
        {
            monsterHPObjectPath = "UI/MonsterHPBoss";
        }

        GameObject monsterHPObject = (GameObject)GameObject.Instantiate(Resources.Load(monsterHPObjectPath));
        monsterHPObject.transform.parent = panelLabel.transform;
        monsterHPObject.transform.localScale = Vector3.one;
        return monsterHPObject.GetComponent<MonsterHP>();
    }
        
    /// <summary>
    /// Ends the combo at once: the count goes to zero, the attack ratio to 100 and the combo
    /// display ends. fComboTimer keeps running and resets the ratio again when it expires.
    /// </summary>
    public void CancelCombo()
    {
        nComboCounter = 0;

        PlayerObject player = CharacterManager.GetSharedInstance().GetPlayerObject();
        player.SetComboAttackRatio(100);

		_comboManager.EndCombo();
    }

    /// <summary>
    /// Each hit extends the combo window to 30 s and records the best count. A single hit gives no
    /// bonus. From two hits on, the tier sets the attack ratio and text: 12 hits falls in the 11–20
    /// tier with 130 and "Txt_Bruser", and 71 or more gives 190. The combo display and the player
    /// ratio get the same value.
    /// </summary>
    public void ShowHitCombo()
    {
		this.nComboCounter++;
        this.fComboTimer = this.fComboInterval;

        GameInformationStorage.GetSharedInstance().SetBestComboCnt(this.nComboCounter, false);
        if (this.nComboCounter < 2)
        {
            return;
        }


    	int ratio;
    	string spriteName;
		if(this.nComboCounter <= 5){
			ratio = 110;
			spriteName = "Txt_Nice";
		}
        else if (this.nComboCounter <= 10){
			ratio = 120;
			spriteName = "Txt_Brave";
		}
        else if (this.nComboCounter <= 20){
			ratio = 130;
			spriteName = "Txt_Bruser";
		}
        else if (this.nComboCounter <= 30){
			ratio = 140;
			spriteName = "Txt_Slayers";
		}
        else if (this.nComboCounter <= 40){
			ratio = 150;
			spriteName = "Txt_Destroyer";
		}
        else if (this.nComboCounter <= 50){
			ratio = 160;
			spriteName = "Txt_Berserker";
		}
        else if (this.nComboCounter <= 60){
			ratio = 170;
			spriteName = "Txt_Immortal";
		}
        else if (this.nComboCounter <= 70){
			ratio = 180;
			spriteName = "Txt_Legendary";
		}
        else{
			ratio = 190;
			spriteName = "Txt_DeathLord";
		}

		_comboManager.IncreaseComboCount(nComboCounter, ratio, spriteName);
		PlayerObject player = CharacterManager.GetSharedInstance().GetPlayerObject();
        player.SetComboAttackRatio(ratio);
    }
    
    /// <summary>
    /// nContinueCountdown is positive when Update calls this, so 3 gives "Txt_03".
    /// </summary>
    private void SetCountdownNumber()
	{
		spriteCountdown.spriteName = "Txt_0" + nContinueCountdown;
	}
	
	/// <summary>
	/// Plays the clear sound and marks the run as survived. Wave and time attack share the
	/// banner-then-result coroutine; dungeons use the title-panel clear tween and the stage result
	/// panel.
	/// </summary>
	public void ProcessStageClear()
	{
		AudioManager.GetSharedInstance().PlaySoundWithName(Constants.SOUND_CLEAR_DUNGEON);
		bIsDead = false;

        if (GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.WAVEGAME)
        {
            StartCoroutine(ShowTimeAttackClearResult());
        }
		else if(GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.TIMEATTACK)
		{
			StartCoroutine(ShowTimeAttackClearResult());
		}
		else
		{
			PostEvolveMonsterKillMissionProgressToServer();
			GameInformationStorage.GetSharedInstance().InitEvolveMonsterKillAtOneStage();
			StartCoroutine("StartClearCoroutine");
		}
    }

    /// <summary>
    /// Timeline: waits 1 s, slides the clear banner from x = 2000 to 0 over 0.4 s, holds, slides it
    /// to -2000, waits 1.5 s, then hides the title panel and the whole main HUD before opening the
    /// result panel.
    /// </summary>
    IEnumerator StartClearCoroutine()
    {
        yield return new WaitForSeconds(1f);

		_titleTweenObject.SetActive(false);
		_bossTweenObject.SetActive(false);
		_stageClearTweenObject.SetActive(true);
		
		_stageClearTweenObject.transform.localPosition = new Vector3(2000.0f, 0.0f, 0.0f);
		_panelTitle.SetActive(true);

		TweenPosition.Begin(_stageClearTweenObject.gameObject, 0.4f, new Vector3(0.0f, 0.0f, 0.0f));
		yield return new WaitForSeconds(1.0f);
		
		
		TweenPosition.Begin(_stageClearTweenObject.gameObject, 0.4f, new Vector3(-2000.0f, 0.0f, 0.0f));
		yield return new WaitForSeconds(1.5f);
		
		_panelTitle.SetActive(false);
		_mainPanel.gameObject.SetActive(false);
		_resultManager.Open();
    }

    public void SetLastShotCaptureTexture(Texture2D tex)
    {
        this.lastShotCaptureTex = tex;
        this.isShotCapture = true;
    }

    public bool GetIsShotCapture()
    {
        return this.isShotCapture;
    }

    /// <summary>
    /// Dims the screen, slides the clear sprite to (0, 150) over 0.8 s, holds until 2 s have
    /// passed, slides it out to x = -2000, then opens the results 0.8 s later.
    /// </summary>
    IEnumerator ShowTimeAttackClearResult()
	{
		panelLabel.transform.FindChild("Sprite (darkBG)").gameObject.SetActive(true);
		spriteStageClear.gameObject.SetActive(true);
		
		TweenPosition.Begin(spriteStageClear.gameObject, 0.8f, new Vector3(0, 150, 0));
		yield return new WaitForSeconds(2.0f);
		
		TweenPosition.Begin(spriteStageClear.gameObject, 0.8f, new Vector3(-2000, 150, 0));
		yield return new WaitForSeconds(0.8f);

        this.ShowResultUI();
	}

    /// <summary>
    /// Hides pause and the continue panel, then opens a result screen. The normal screen receives
    /// true for a survived run. In an event dungeon, costume progress for each character is its
    /// stored value plus kills this run, computed as total - live + 1: 950 + 40 - 5 + 1 = 986. A
    /// character already at 1000 sends 0. The defines are read with int.Parse, which throws if a
    /// stored value is not numeric.
    /// </summary>
    private void ShowResultUI()
    {
        _pauseButton.gameObject.SetActive(false);
		_continueManager.Close();
		if (DefineManager.Instance ().GetDefine (DefineType.EventDungeon).ToString () == "true") {
			if (int.Parse (DefineManager.Instance ().GetDefine (DefineType.SkinsAmosCharacter).ToString ()) >= 1000 &&
			    int.Parse (DefineManager.Instance ().GetDefine (DefineType.SkinsAndraCharacter).ToString ()) >= 1000) {
				// Both costumes complete: results open at 1000 each and nothing is sent.
				this._eventModeResultManager.Open (this.bIsDead, 1000, 1000);
			} else {
				int amosSkinProgress = int.Parse (DefineManager.Instance ().GetDefine (DefineType.SkinsAmosCharacter).ToString ()) + GameStageManager.GetSharedInstance ().GetGameStageDataObject ().dictionaryMonsterObjects.Count - CharacterManager.GetSharedInstance ().GetLiveMonsterCounter () + 1;
				int andraSkinProgress = int.Parse (DefineManager.Instance ().GetDefine (DefineType.SkinsAndraCharacter).ToString ()) + GameStageManager.GetSharedInstance ().GetGameStageDataObject ().dictionaryMonsterObjects.Count - CharacterManager.GetSharedInstance ().GetLiveMonsterCounter () + 1;
				if (int.Parse (DefineManager.Instance ().GetDefine (DefineType.SkinsAmosCharacter).ToString ()) >= 1000) {
					amosSkinProgress = 0;
				}
				if (int.Parse (DefineManager.Instance ().GetDefine (DefineType.SkinsAndraCharacter).ToString ()) >= 1000) {
					andraSkinProgress = 0;
				}

				// Signed-in users sync with the server; guest mode only stores progress locally.
				// Sent and stored values are capped at 1000, while the result screen gets the
				// uncapped sums.
				if (DefineManager.Instance ().GetDefine (DefineType.GuestMode).ToString () == "false") {
					WebServerManagerInstance.Instance().AsyncProcess(
						() => {
							return new ToServer.BuySkin(){
								amos_index = 1,
								amos_progress = Mathf.Min(1000, amosSkinProgress),
								andra_index = 1,
								andra_progress = Mathf.Min(1000, andraSkinProgress),
							};
						},
						res => {
							var castedResponse = res as ToClient.BuySkin;
							// On success only characters still below 1000 are updated locally. On
							// failure a connection popup is shown and results still open, but the
							// stored defines stay unchanged.
							if (castedResponse.code == (int)WebServerManager.ERROR_CODE.OK) {
								if (int.Parse (DefineManager.Instance ().GetDefine (DefineType.SkinsAmosCharacter).ToString ()) < 1000) {
									DefineManager.Instance ().SetDefine (DefineType.SkinsAmosCharacter, Mathf.Min (1000, amosSkinProgress));
								}
								if (int.Parse (DefineManager.Instance ().GetDefine (DefineType.SkinsAndraCharacter).ToString ()) < 1000) {
									DefineManager.Instance ().SetDefine (DefineType.SkinsAndraCharacter, Mathf.Min (1000, andraSkinProgress));
								}
								this._eventModeResultManager.Open(this.bIsDead, amosSkinProgress, andraSkinProgress);
							}
							else {
								this._popupManager.SetPopupType(PopupManager.PopupType.FailedToConnect, null, string.Empty, string.Empty, null, null, null);
								this._eventModeResultManager.Open(this.bIsDead, amosSkinProgress, andraSkinProgress);
							}
						});
				} else {
					if (int.Parse (DefineManager.Instance ().GetDefine (DefineType.SkinsAmosCharacter).ToString ()) < 1000)
						DefineManager.Instance ().SetDefine (DefineType.SkinsAmosCharacter, Mathf.Min (1000, amosSkinProgress));
					if (int.Parse (DefineManager.Instance ().GetDefine (DefineType.SkinsAndraCharacter).ToString ()) < 1000)
						DefineManager.Instance ().SetDefine (DefineType.SkinsAndraCharacter, Mathf.Min (1000, andraSkinProgress));
					this._eventModeResultManager.Open(this.bIsDead, amosSkinProgress, andraSkinProgress);
				}
			}
		} else {
			this._gameModeResultManager.Open (!this.bIsDead);
		}
    }
	
	/// <summary>
	/// Counts up in steps of one hundredth of the score, at least 1: 12,345 counts by 123 and 50
	/// counts by 1. Any key press ends the count early. The final exact score is always written,
	/// followed by a 0.5 s pause. A score of 0 or less skips the loop.
	/// </summary>
	IEnumerator CountScore(int score, UILabel scoreLabel, string fontColorAndScoreSign)
	{
		int count = 0;
		int deltaScorePerFrame = (score / 100 == 0 ? 1 : score / 100);
		
		while (count < score)
		{
			AudioManager.GetSharedInstance().PlayIncreaseNumberSound();
			if (Input.anyKeyDown)
		    {
			     break;
		    }
		    count += deltaScorePerFrame;
		    scoreLabel.text = fontColorAndScoreSign + count.ToString("n0");
		    yield return null;
		}
		AudioManager.GetSharedInstance().StopSoundWithName("Increase_Number");
		scoreLabel.text = fontColorAndScoreSign + score.ToString("n0");
		yield return new WaitForSeconds(0.5f);
	}
	
	/// <summary>
	/// Counts up to the given seconds in 1/100 steps, building a TimeSpan from the start-time
	/// difference. It formats minutes, seconds padded to two digits and the hundredths, so 65.5 s
	/// reads "1:05:50" and 65.05 s "1:05:05". Any key press jumps to the final time.
	/// </summary>
	IEnumerator CountTime(double time, UILabel timeLabel, string fontColor)
	{
		double count = 0.0;
		double deltaTimePerFrame = (time / 100.0 == 0 ? 1 : time / 100.0);
		
		System.TimeSpan playTime = new System.TimeSpan();
		string millSeconds = string.Empty;
		string colon = string.Empty;
		while(count < time)
		{
			AudioManager.GetSharedInstance().PlayIncreaseNumberSound();
			if (Input.anyKeyDown)
		    {
			     break;
		    }
			
			playTime = GameStageManager.GetSharedInstance().GetGameStartTime().AddSeconds(count) - GameStageManager.GetSharedInstance().GetGameStartTime();
			millSeconds = playTime.Milliseconds.ToString("000").Remove(2);
			colon = playTime.Seconds.ToString().Length == 1 ? ":0" : ":";
		    count += deltaTimePerFrame;
			timeLabel.text = fontColor + playTime.Minutes + colon + playTime.Seconds + ":" + millSeconds;

			yield return null;
		}
		
		AudioManager.GetSharedInstance().StopSoundWithName("Increase_Number");
		playTime = GameStageManager.GetSharedInstance().GetGameStartTime().AddSeconds(time) - GameStageManager.GetSharedInstance().GetGameStartTime();
		colon = playTime.Seconds.ToString().Length == 1 ? ":0" : ":";
		millSeconds = playTime.Milliseconds.ToString("000").Remove(2);
		timeLabel.text = fontColor + playTime.Minutes + colon + playTime.Seconds + ":" + millSeconds;
		yield return new WaitForSeconds(0.5f);
	}
	
	//스테이지 클리어시 자동으로 보너스 스테이지 씬으로 넘어간다.
	IEnumerator TimeToShowBonus()
	{

		// After two seconds it records a cleared stage, posts the soul gain, loads the bonus scene
		// and updates the daily missions and evolve-kill counters.
		yield return new WaitForSeconds(2.0f);

		GameInformationStorage.GetSharedInstance().SetPrevStageResult(Constants.PREVIOUS_STAGE_RESULT.CLEAR);

		//블랙 소울 서버전송.   (Black_Soul_Bgonus)
		GameInformationStorage.GetSharedInstance().PostGoodsInfoToServer("http://203.0.113.10/jalnevel/CommonTable1111.php", 0, GameStageManager.GetSharedInstance().GetAddingBlackSoulInGame(), 0, "GameUIManager.cs -> TimeToShowBonus");
		
		SceneManager.Instance.LoadScene(SceneManager.SceneType.SCENE_CLEAR_BONUS);
		
		//미션 - 스테이지 클리어하기
		TodayMissionManager.GetSharedInstance().SetStageClearMissionInfo();
		
		//미션 - 블랙 소울 얻기
		TodayMissionManager.GetSharedInstance().SetGettingBlackSoulMissionInfo(GameStageManager.GetSharedInstance().GetAddingBlackSoulInGame());

		SoundEffectManager.GetSharedInstance().ClearListMonsterSoundAnimEventLog();

		PostEvolveMonsterKillMissionProgressToServer();
		GameInformationStorage.GetSharedInstance().InitEvolveMonsterKillAtOneStage();

		yield break;
	}
	
	
	/// <summary>
	/// Hides the continue button, countdown and prompt, tweens the clear sprite to the centre over
	/// 0.3 s, then starts the delayed game-over sequence.
	/// </summary>
	public void ProcessGameOver()
	{
		buttonContinue.gameObject.SetActive(false);
		spriteCountdown.gameObject.SetActive(false);
		spriteContinueText.gameObject.SetActive(false);
		
		TweenPosition.Begin(spriteStageClear.gameObject, 0.3f, Vector3.zero);
		
		StartCoroutine("TimeToGoBackToMain");
	}
	
	/// <summary>
	/// Marks the run as failed after two seconds. Wave mode saves the play time and goes straight
	/// to the result screen. Other modes show the game-over banner, wait another two seconds and
	/// send the player back to the menu through the loading scene.
	/// </summary>
	IEnumerator TimeToGoBackToMain()
	{
		yield return new WaitForSeconds(2.0f);
		bIsDead = true;
		
		if (GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.WAVEGAME)
        {
            GameInformationStorage.GetSharedInstance().SetGameTime(GameStageManager.GetSharedInstance().GetIntegerPlayingTime());            
            ShowResultUI();
            bIsGameOver = true;
        }
        else
        {
            if (false == bIsGameOver)
            {
                AudioManager.GetSharedInstance().PlaySoundWithName(Constants.SOUND_GAMEOVER_1);
            }
            _continueManager.Close();
            spriteGameOver.gameObject.SetActive(true);
            TweenPosition.Begin(spriteGameOver.gameObject, 0.3f, Vector3.zero);

            bIsGameOver = true;
            yield return new WaitForSeconds(2.0f);
            SceneManager.Instance._nextScene = SceneManager.SceneType.SCENE_MENU;
            SceneManager.Instance.LoadScene(SceneManager.SceneType.SCENE_LOAD);
            SoundEffectManager.GetSharedInstance().ClearListMonsterSoundAnimEventLog();
            yield break;
        }
	}
	
	#region INAPP
	public bool IsShowingContinuePopup()
	{
		return _isContinue;
	}
	
	/// <summary>
	/// True while the purchase confirmation or shop panel is open. OnApplicationPause uses it to
	/// avoid pausing during a purchase.
	/// </summary>
	public bool IsProcessingInApp()
	{
		return panelInAppConfirm.gameObject.activeSelf || _inAppManager.gameObject.activeSelf;
	}
	#endregion
	
	
	#region PROCESS EVENTS
	
	/// <summary>
	/// Marks the continue prompt as showing and opens the continue panel.
	/// </summary>
	public void GameContinue()
	{
		_isContinue = true;
		_continueManager.Open();
	}
	
	/// <summary>
	/// Clears the continue flag and hides the low-HP warning.
	/// </summary>
	public void PlayerResurrection()
	{
		_isContinue = false;
		warningEffect.SetActive(false);
	}
	
	public void ShowContinuePopup()
	{ 
		
	}

	/// <summary>
	/// Shown count is total monsters - live monsters + 1: with 30 in the stage and 12 alive the
	/// dungeon label reads "19/30". Time attack and wave show only the first number.
	/// </summary>
	public void MonsterCounter()
	{
		int liveMonsterCounter = GameStageManager.GetSharedInstance().GetGameStageDataObject().dictionaryMonsterObjects.Count - CharacterManager.GetSharedInstance().GetLiveMonsterCounter() +1 ;
		
		if (GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.STAGEGAME)
		{
			_monsterCountLabel.text = liveMonsterCounter.ToString() + "/" + GameStageManager.GetSharedInstance().GetGameStageDataObject().dictionaryMonsterObjects.Count.ToString();
		}
		else if(GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.TIMEATTACK)
		{
			_monsterCountLabel.text = liveMonsterCounter.ToString();
		}
		else if(GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.WAVEGAME)
		{
			_monsterCountLabel.text = liveMonsterCounter.ToString();
		}
	}
	
	/// <summary>
	/// Shows the soul counter for two seconds. The value is the stored soul count XOR
	/// Constants.davinci, plus souls gained this run, formatted with thousands separators.
	/// </summary>
	public void ShowBlackSoul()
	{
		_soulTimer = _soulTimerMax;
		_blackSoulObject.SetActive(true);
		double blackSoul = (GameInformationStorage.GetSharedInstance().GetBlackSoul() ^ Constants.davinci) + GameStageManager.GetSharedInstance().GetAddingBlackSoulInGame();
		_blackSoulLabel.text = blackSoul.ToString("n0");
	}
	#endregion
	
	#region BUTTON EVENTS
	
	/// <summary>
	/// After a failed run, wave mode past monster group 1 still goes to the bonus scene; any other
	/// failure returns to the menu through the loading scene. After a clear it records the result,
	/// loads the bonus scene and updates the clear and soul missions.
	/// </summary>
	void ButtonModeNextPressed(GameObject sender)
	{
		if(null != AudioManager.GetSharedInstance())
		{
			AudioManager.GetSharedInstance().PlaySoundWithName(Constants.SOUND_BUTTON);
		}
		
		if(true == bIsDead)
		{
			if(GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.WAVEGAME &&
			   1 < GameInformationStorage.GetSharedInstance().GetLastMonsterGroup())
			{
				SceneManager.Instance.LoadScene(SceneManager.SceneType.SCENE_CLEAR_BONUS);
			}
			else
			{
				GameInformationStorage.GetSharedInstance().SetNextScene(SceneManager.SceneType.SCENE_MENU);
				SceneManager.Instance.LoadScene(SceneManager.SceneType.SCENE_LOAD);
			}
			SoundEffectManager.GetSharedInstance().ClearListMonsterSoundAnimEventLog();
		}
		else
		{
			GameInformationStorage.GetSharedInstance().SetPrevStageResult(Constants.PREVIOUS_STAGE_RESULT.CLEAR);
			
			SceneManager.Instance.LoadScene(SceneManager.SceneType.SCENE_CLEAR_BONUS);
			
			//미션 - 스테이지 클리어하기
			TodayMissionManager.GetSharedInstance().SetStageClearMissionInfo();
			
			//미션 - 블랙 소울 얻기
			TodayMissionManager.GetSharedInstance().SetGettingBlackSoulMissionInfo(GameStageManager.GetSharedInstance().GetAddingBlackSoulInGame());

			SoundEffectManager.GetSharedInstance().ClearListMonsterSoundAnimEventLog();
		}
	}
		
	/// <summary>
	/// Type 0 uses Ch01 backgrounds and type 1 Ch02; other values change nothing. Slot i-1 uses
	/// "_01" when unlocked and "_02" when locked, so InitSkill must have filled the unlock map or
	/// the indexer throws.
	/// </summary>
	private void SetSkillIcons(int characterType)
	{
		if(characterType == 0)
		{		
			for(int i=1; i<4; i++)
			{
                if (this.dictionarySkillBtnEnabledInfo[i - 1])
                {
                    _skillButtonList[i-1].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "Btn_Ch01_Skill0" + i.ToString() + "_01";
					_skillButtonList[i-1].transform.FindChild("Background").GetComponent<UISprite>().MakePixelPerfect();
				}
				else
				{
                    _skillButtonList[i-1].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "Btn_Ch01_Skill0" + i.ToString() + "_02";
					_skillButtonList[i-1].transform.FindChild("Background").GetComponent<UISprite>().MakePixelPerfect();
				}
			}
		}
		else if(characterType == 1)
		{
			for(int i=1; i<4; i++)
			{
                if (this.dictionarySkillBtnEnabledInfo[i - 1])
                {
                    _skillButtonList[i-1].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "Btn_Ch02_Skill0" + i.ToString() + "_01";
					_skillButtonList[i-1].transform.FindChild("Background").GetComponent<UISprite>().MakePixelPerfect();
				}
				else
				{
                    _skillButtonList[i-1].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "Btn_Ch02_Skill0" + i.ToString() + "_02";
					_skillButtonList[i-1].transform.FindChild("Background").GetComponent<UISprite>().MakePixelPerfect();
				}
			}		
		}
	}
	
	
	#endregion
	
	#region GET AND SET
	public GameModeResultManager GetGMRM()
	{
		return _gameModeResultManager;
	}
	
	/// <summary>
	/// True from two seconds into game over until a stage clear resets it.
	/// </summary>
	public bool IsDead()
	{
		return bIsDead;
	}
	
	public void SetIsGameOver(bool isGameOver)
	{
		bIsGameOver = isGameOver;
	}
	
	public bool GetIsGameOver()
	{
		return bIsGameOver;
    }

    public GameObject GetBossCameraObject()
    {
        return this.bossCamera;
    }

    public void SetFlagPassingBossScene(bool isPassingBossScene)
    {
        this.bIsPassingBossScene = isPassingBossScene;
    }

    public bool GetFlagPassingBossScene()
    {
        return this.bIsPassingBossScene;
	}
	#endregion

	/// <summary>
	/// Starts the boss intro. Movement input is released, the main HUD hidden and the boss title
	/// shown. "Background" children of "Environment(static)" are hidden, and the boss camera is
	/// attached to the boss and plays the clip "&lt;bossFileName&gt;_cam". The music is lowered.
	/// SkipBossScene undoes all of this, either from the skip button or after 8 s.
	/// </summary>
	public void RunBossCamera(GameObject bossObj, string bossFileName, string bossName, int bossType)
	{
		_vpManager._isPressedMove = false;

		boss = bossObj;
		this._titleTweenObject.SetActive(false);
		this._panelTitle.SetActive(true);
		this._mainPanel.gameObject.SetActive(false);
        
		this._bossTweenObject.transform.FindChild("Label (Boss_Title)").GetComponent<UILabel>().text = bossName;
		// "[f0ebdc]" is an NGUI colour tag applied to the dungeon-type label followed by " boss".
		this._bossTweenObject.transform.FindChild("Label (Boss_dungeon_Title)").GetComponent<UILabel>().text = "[f0ebdc]" + ScriptManager.Instance.GetLabel((int)GameInformationStorage.GetSharedInstance().GetSelectedDungeonType() + 109) + " boss";
		this._bossTweenObject.SetActive(true);
	    
		// Hide Environment
		for(int i=0; i<GameObject.Find("Environment(static)").transform.childCount; i++)
           {
               // "Environment(static)" must exist and be active, since GameObject.Find ignores
               // inactive objects and is called again on every iteration.
               if(GameObject.Find("Environment(static)").transform.GetChild(i).name == "Background")
           {
               GameObject.Find("Environment(static)").transform.GetChild(i).gameObject.SetActive(false);
               }
		}

		this.bossCamera.transform.localPosition = Vector3.zero;
		this.bossCamera.transform.rotation = Quaternion.identity;

		// Parenting to the boss makes the camera move with it; SkipBossScene detaches it again
		// before the boss is destroyed.
		this.bossCamera.transform.parent = bossObj.transform;
		this.bossCamera.SetActive(true);
		this.bossCamera.GetComponent<Animation>().animation.Play(bossFileName + "_cam");
		AudioManager.GetSharedInstance().ControlBGMVolume(Constants.SOUND_BGM_GAME, false);
		
		// Bullet Effecg
		if(bossFileName == "Leraje") {
			// Only the boss file name "Leraje" gets this extra entrance effect, attached to the
			// boss at its origin.
			GameObject bulletEffect = (GameObject)GameObject.Instantiate(Resources.Load("Effects/EnemyEffect/Leraje/Eff_Leraje_ComeOn"));
			bulletEffect.transform.parent = bossObj.transform;
			bulletEffect.transform.localPosition = Vector3.zero;
		}
		
		// Started by name so SkipBossScene can cancel it with StopCoroutine on the same string.
		this.StartCoroutine("StopBossScene");
	}
           
    /// <summary>
    /// Fallback that ends the intro after 8 s of scaled time if skip was never pressed.
    /// </summary>
    private IEnumerator StopBossScene()
    {
        yield return new WaitForSeconds(8f);
        this.SkipBossScene();
    }

    /// <summary>
    /// Ends the intro: cancels the timeout, shows the player, destroys the boss object and shows
    /// the angel for "Player1", or the second angel for "Player2" and "Friend". The HUD and
    /// environment return, and the boss camera is stopped, detached, reset and hidden. Stage checks
    /// then run with the last monster killed before the intro, and the music returns to full.
    /// </summary>
    public void SkipBossScene()
    {
        this.StopCoroutine("StopBossScene");
        CharacterManager.GetSharedInstance().GetPlayerGameObject().SetActive(true);
        Destroy(boss);
        if("Player1" == CharacterManager.GetSharedInstance().GetPlayerObject().GetCharacterName())
        {
            CharacterManager.GetSharedInstance().GetAngelFirstGameObject().SetActive(true);
        }
        else if ("Player2" == CharacterManager.GetSharedInstance().GetPlayerObject().GetCharacterName() || "Friend" == CharacterManager.GetSharedInstance().GetPlayerObject().GetCharacterName())
        {       
            CharacterManager.GetSharedInstance().GetAngelSecondGameObject().SetActive(true);
        }   
           
        this._bossTweenObject.SetActive(false);
        this._panelTitle.SetActive(false);
        this._mainPanel.gameObject.SetActive(true);
           
                // Show Environment
                 for(int i=0; i<GameObject.Find("Environment(static)").transform.childCount; i++)
                {
                    if(GameObject.Find("Environment(static)").transform.GetChild(i).name == "Background")
                {
                       GameObject.Find("Environment(static)").transform.GetChild(i).gameObject.SetActive(true);
                    }
                }
              
                    this.bossCamera.GetComponent<Animation>().animation.Stop();
                    this.bossCamera.transform.parent = null;
                    this.bossCamera.transform.localPosition = Vector3.zero;
                    this.bossCamera.transform.rotation = Quaternion.identity;
                    this.bossCamera.GetComponent<Camera>().enabled = true;
                    this.bossCamera.GetComponent<Animation>().enabled = true;
                    this.bossCamera.SetActive(false);
            // Turns navigation back on: the "Go" loop in dungeons, or the wave banner otherwise.
            GetSharedInstance().SetNaviActive(true);

            GameStageManager.GetSharedInstance().CheckCharacterPositionEvent();
            GameStageManager.GetSharedInstance().CheckSectorEvent(CharacterManager.GetSharedInstance().GetLastKilledMonsterBeforeBossScene());
            AudioManager.GetSharedInstance().ControlBGMVolume(Constants.SOUND_BGM_GAME, true);
            bIsPassingBossScene = true;
        }

    /// <summary>
    /// Above 50% HP the warning is hidden. At or below it, the particle start colour keeps its RGB
    /// and gets alpha 1 - ratio, so 30% HP gives 0.7. The particle system is the "Eff_Dead" child
    /// beneath warningEffect.
    /// </summary>
    public void PlayWarningEffect()
    {
        PlayerObject playerObj = CharacterManager.GetSharedInstance().GetPlayerObject();
        float hpRatio = (float)playerObj.GetHP() / (float)playerObj.GetHPMax();
        if(hpRatio > 0.5f) {
			warningEffect.SetActive(false);
		}else {
			warningEffect.SetActive(true);
			warningEffect.transform.FindChild("Eff_Dead").GetComponent<ParticleSystem>().startColor = new Color(warningEffect.transform.FindChild("Eff_Dead").GetComponent<ParticleSystem>().startColor.r,
		                                                                                       warningEffect.transform.FindChild("Eff_Dead").GetComponent<ParticleSystem>().startColor.g,
		                                                                                       warningEffect.transform.FindChild("Eff_Dead").GetComponent<ParticleSystem>().startColor.b,
		                                                                                       1-hpRatio);
		}
    }

    /// <summary>
    /// Switching the object off and on restarts components that start on enable, so repeated hits
    /// replay the effect from the beginning.
    /// </summary>
    public void PlayDamagedEffect()
    {
        damagedEffect.SetActive(false);
        damagedEffect.SetActive(true);
    }

    /// <summary>
    /// Hands the stage's kills of each hero's evolve target, or a clear of its target stage, on to
    /// the evolve progress of that hero's equipped weapon.
    /// </summary>
    private void PostEvolveMonsterKillMissionProgressToServer()
    {
        GameInformationStorage GIS = GameInformationStorage.GetSharedInstance();
        int stage = GIS.GetSelectedDungeonStage() * 9 + GIS.GetSelectedDungeonIndex() + 1;
        for (int type = 0; type < 2; type++)
        {
            EvolveWeaponInformation info = type == 0 ? GIS.GetAmosEvolveWeaponInfo(GIS.GetEquipmentWeapon(CharacterType.AMOS)) : GIS.GetAndraEvolveWeaponInfo(GIS.GetEquipmentWeapon(CharacterType.ANDRA));
            int count = GIS.GetEvolveMonsterKillAtOneStage(type);
            if (info.nTargetStage == stage && (info.missionType == Constants.MISSION_TYPE.COMMON_STAGE_NUM_CLEAR || info.missionType - Constants.MISSION_TYPE.EASY_STAGE_NUM_CLEAR == (int)GIS.GetStageDifficulty()))
                count = 1;
            if (type == 0) GIS.SetAmosEvolveWeaponProgress(info.nWeaponType, info.nMissionProgress + count);
            else GIS.SetAndraEvolveWeaponProgress(info.nWeaponType, info.nMissionProgress + count);
        }
    }

    /// <summary>
    /// Acts on press-down only, then ends the boss intro at once.
    /// </summary>
    private void ButtonSkipPressed(GameObject sender, bool isPressed)
    {
        if (!isPressed)
        {
            return;
        }

        this.SkipBossScene();
    }
    
    /// <summary>
    /// Unity calls this on both going to the background and returning, and both cases pause. It is
    /// skipped while the tutorial, any result screen, a payment or an in-app panel is showing. A
    /// non-zero time scale is saved before pausing so the popup can restore it.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        Debug.Log("OnApplicationPause " + pauseStatus);
        if (!this.panelTutorial.gameObject.activeSelf
            && !this._gameModeResultManager.gameObject.activeSelf
            && !this._eventModeResultManager.gameObject.activeSelf
            && !this._resultPanel.activeInHierarchy
            && !GameInformationStorage.GetSharedInstance().GetPayMent()
            && !this.IsProcessingInApp())
        {            
            if (Time.timeScale != 0f)
            {
                GameStageManager.GetSharedInstance().SetLastTimeScale(Time.timeScale);
            }
			GameStageManager.GetSharedInstance().SetPauseState(true);
			this.ProcessPauseButton(base.gameObject);
        }
    }

    private void OnGUI()
    {
    }
}
