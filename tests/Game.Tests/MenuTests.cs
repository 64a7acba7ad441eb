/*
 * Menu scene tests. Each test seeds saved settings with SetDefine or SetBalance, enters Menu
 * through StartMenu, and then clicks or drags UI paths. The checks read labels, active objects,
 * stored defines and the storage singleton. Label and Find resolve paths under the UI anchor.
 * Host.Click returns null for an accepted click, or a reason such as "disabled: ..." or "inactive:
 * ...". Tests that need a signed-in user authenticate Social.localUser first. Some also install
 * the nested Platform as Social.Active so its calls can be counted.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// This button opens the difficulty choice and later starts the chosen stage. Its label reads
	/// Start once a floor has been picked.
	/// </summary>
	const string Start = "PanelMain/RightAnchor/Button (next)";

	static string Label(string path) { return GameObject.Find("UI Root/Camera/Anchor/" + path).GetComponent<UILabel>().text; }
	static GameObject Find(string path) { return GameObject.Find("UI Root/Camera/Anchor/" + path); }

	[Fact]
	public void MenuStartShowsBgmHeroEquipmentBalancesAndBadge()
	{
		SetBalance(1234, 56, 7);
		SetDefine(DefineType.WeaponAmos, "0001, 0000, 1200, 0000, 0000, 0000, 0000, 0000, 0000, 0000, 2");
		SetDefine(DefineType.Angel, "1, 1, 0, 0, 0, 0, 0, 0, 0, 0, 1");
		SetDefine(DefineType.MissionData, "1004,1,0,2000,0,0,3000,0,0");
		StartMenu();

		Assert.True(AudioManager.GetSharedInstance().transform.Find("FW_PreGame_Extended_Version").GetComponent<AudioSource>().isPlaying);
		Assert.Equal("Amos", Label("PanelMain/LeftAnchor/Sprite (Ui_NameBg)/Label"));
		Transform amos = GameObject.Find("Amos").transform;
		Assert.True(amos.Find("AmosW03C").gameObject.activeSelf);
		// Exactly one child of the Amos model is active, so the equipped weapon model is the only
		// one shown.
		Assert.Single(amos.Cast<Transform>(), t => t.gameObject.activeSelf);
		Assert.True(GameObject.Find("Angels").transform.Find("Angel1").gameObject.activeSelf);
		Assert.False(GameObject.Find("Angels").transform.Find("Angel0").gameObject.activeSelf);
		// Balances are shown with group separators, so 1234 reads 1,234.
		Assert.Equal("1,234", Label("PanelMain/RightAnchor/PanelTop/Label (Gold)"));
		Assert.Equal("56", Label("PanelMain/RightAnchor/PanelTop/Label (BlackSoul)"));
		Assert.Equal("7", Label("PanelMain/RightAnchor/PanelTop/Label (RedSoul)"));
		Assert.True(Find("PanelMain/LeftAnchor/Button (Mission)/Notipication").activeSelf);
		// The mission button's badge shows 1 because one mission in the seeded data is finished
		// and unclaimed.
		Assert.Equal("1", Label("PanelMain/LeftAnchor/Button (Mission)/Notipication/Label"));
		AssertNoException();
	}

	[Fact]
	public void SwitchHeroSavesTypeAndDragRotates()
	{
		StartMenu();
		Assert.Null(Host.Click("Button (SwitchCharacter)"));
		Assert.Equal(CharacterType.ANDRA, GIS.GetCurrentCharacterType());
		Assert.Equal("Andra", Label("PanelMain/LeftAnchor/Sprite (Ui_NameBg)/Label"));
		Assert.Single(GameObject.Find("Andra").transform.Cast<Transform>(), t => t.gameObject.activeSelf && t.name.StartsWith("AndraW"));
		// Right after a switch the button is disabled, so the second click is refused. Only after
		// two seconds does a click switch back to Amos.
		Assert.Equal("disabled: Button (SwitchCharacter)", Host.Click("Button (SwitchCharacter)"));

		float before = GameObject.Find("Andra").transform.localRotation.eulerAngles.y;
		Assert.Null(Host.Drag("Button (rotateCharacter)", 100, 0));
		// Dragging 100 units to the right turns the model 30 degrees lower around y. The check
		// allows rounding at one decimal place.
		Assert.Equal(before - 30f, GameObject.Find("Andra").transform.localRotation.eulerAngles.y, 1);

		Host.Wait(2);
		Assert.Null(Host.Click("Button (SwitchCharacter)"));
		Assert.Equal(CharacterType.AMOS, GIS.GetCurrentCharacterType());
		Assert.Equal("Amos", Label("PanelMain/LeftAnchor/Sprite (Ui_NameBg)/Label"));
		AssertNoException();
	}

	[Fact]
	public void StatusPanelShowsStatsAndClosesOnEscape()
	{
		StartMenu();
		Assert.Null(Host.Click("Button (Status)"));
		CharacterInformation info = GIS.GetCharacterInfo(CharacterType.AMOS);
		Assert.Equal(info.nAttack.ToString(), Label("PanelMain/CenterAnchor/PanelStatus(Clone)/Attack/Label (Value)"));
		Assert.Equal(info.nHP.ToString(), Label("PanelMain/CenterAnchor/PanelStatus(Clone)/HP/Label (Value)"));
		Assert.Contains("Status", Show());

		Run("key Escape");
		// Escape closes the status panel without opening the exit popup.
		Assert.False(Find("PanelMain/CenterAnchor/PanelStatus(Clone)").activeSelf);
		Assert.False(Find("PanelAddPopup").activeSelf);
		AssertNoException();
	}

	[Fact]
	public void StageChoiceLeadsIntoTheGameWithTheSelection()
	{
		SetDefine(DefineType.DungeonOpen, 1);
		SetDefine(DefineType.Dungeon_Normal, "12");
		StartMenu();
		Assert.Null(Host.Click(Start));
		Assert.False(Find("PanelMain/RightAnchor/Button (next)").activeSelf);
		// With this progress Hard is disabled, while Normal can be chosen.
		Assert.Equal("disabled: Button (Hard)", Host.Click("Button (Hard)"));
		Assert.Null(Host.Click("Button (Normal)"));

		string select = "PanelDungeonSelect(Clone)/";
		Assert.Equal("Rock of Reality", Label("PanelMain/RightAnchor/Dungeon/" + select + "Label (Dungeon)"));
		// The dungeon that opens first has Floor3 disabled and no next dungeon. PrevDungeon moves
		// to a dungeon where Floor7 can be picked.
		Assert.Equal("disabled: " + select + "Button (Floor3)", Host.Click(select + "Button (Floor3)"));
		Assert.Equal("disabled: " + select + "Button (NextDungeon)", Host.Click(select + "Button (NextDungeon)"));
		Assert.Null(Host.Click(select + "Button (PrevDungeon)"));
		Assert.Null(Host.Click(select + "Button (Floor7)"));
		Assert.Equal("Start", Label("PanelMain/RightAnchor/Button (next)/Label"));

		Assert.Null(Host.Click(Start));
		// Start goes to the Loading scene first and reaches Game within five seconds.
		Assert.Equal("Loading", Application.loadedLevelName);
		Host.Wait(5);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(Constants.GAME_TYPE.STAGEGAME, GIS.GetGameType());
		Assert.Equal(DungeonType.Normal, GIS.GetSelectedDungeonType());
		Assert.Equal(0, GIS.GetSelectedDungeonStage());
		// Floor7 of the previous dungeon is stored as stage 0 and index 7. The per-difficulty
		// stage number reads 8.
		Assert.Equal(7, GIS.GetSelectedDungeonIndex());
		// The battle's soul level and camera read the stage as one number per difficulty.
		Assert.Equal(8, GIS.GetCurrentStageForDifficulty((int)DungeonType.Normal));
	}

	[Fact]
	public void ModeChoiceStartsTimeAttack()
	{
		StartMenu();
		Assert.Null(Host.Click("Button (ModeChange)"));
		Assert.Null(Host.Click("Button (TimeAttack)"));
		// Choosing a mode closes the mode list and brings back the difficulty panel for starting.
		Assert.False(Find("PanelMain/CenterAnchor/GameModeSelect").activeSelf);
		Assert.True(Find("PanelMain/RightAnchor/Dungeon/PanelDungeonType(Clone)").activeSelf);
		Assert.Null(Host.Click(Start));
		Host.Wait(5);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(Constants.GAME_TYPE.TIMEATTACK, GIS.GetGameType());
	}

	[Fact]
	public void FinishedMissionIsClaimedOnce()
	{
		// 1004: enchant a weapon once, 500 gold; 2000 not finished.
		SetDefine(DefineType.MissionData, "1004,1,0,2000,3,0,3000,0,0");
		StartMenu();
		Assert.Null(Host.Click("Button (Mission)"));
		string row = "PanelMission(Clone)/Mission";
		Assert.Equal("Weapon Enchanter", Label(row + "0/Label (Title)"));
		Assert.Equal("1 / 1", Label(row + "0/Label (Progress)"));
		// The second mission's target comes from the "complete" entry of the mission table, so its
		// row reads 3 of that value and its reward stays disabled.
		Assert.Equal("3 / " + ScriptManager.Instance.GetMissionDictionary(2000)["complete"], Label(row + "1/Label (Progress)"));
		Assert.Equal("disabled: " + row + "1/Button (Reward)", Host.Click(row + "1/Button (Reward)"));

		Assert.Null(Host.Click(row + "0/Button (Reward)"));
		// The claim raises gold from 0 to 500 and clears the badge. A second claim on the same row
		// is then refused.
		Assert.Equal(500, Gold);
		Assert.Equal("500", Label("PanelMain/RightAnchor/PanelTop/Label (Gold)"));
		Assert.False(Find("PanelMain/LeftAnchor/Button (Mission)/Notipication").activeSelf);
		Assert.Equal("disabled: " + row + "0/Button (Reward)", Host.Click(row + "0/Button (Reward)"));

		// A later progress save keeps the claim.
		MissionManager.Instance().KillMonster("Kerberos(Clone)");
		// More progress and a reload of the mission data must not undo the claimed flag on mission
		// 0.
		MissionManager.Instance().ClearStage();
		MissionManager.Instance().Combo(3);
		MissionManager.Instance().InitMissionData();
		Assert.True(TodayMissionManager.GetSharedInstance().GetIsRewardTodayMission(0));
		AssertNoException();
	}

	[Fact]
	public void DayRewardIsGivenOnce()
	{
		SetDefine(DefineType.IsDailyReward, "true");
		SetDefine(DefineType.DailyReward, 3);
		StartMenu();
		// With a pending reward at day count 3, the panel is open and 500 gold has already been
		// paid by the time the menu is up.
		Assert.True(Find("PanelDayReward").activeSelf);
		Assert.Equal(500, Gold);
		Assert.Null(Host.Click("Button (receive)"));
		Assert.False(Find("PanelDayReward").activeSelf);

		Restart();
		StartMenu();
		// After a restart on the same data, the reward panel stays shut and gold is unchanged.
		Assert.False(Find("PanelDayReward").activeSelf);
		Assert.Equal(500, Gold);

		// Signed-in players: the day count from the server, cleared once paid.
		SetDefine(DefineType.GuestMode, "false");
		SetDefine(DefineType.DailyReward, 9);
		Restart();
		StartMenu();
		// Once paid, slot 1 of the misc list holds 1 and the stored day count is back to 0.
		Assert.Equal(1, GIS.GetMiscList()[1]);
		Assert.Equal(0, (int)Define(DefineType.DailyReward));
		AssertNoException();
	}

	/// <summary>
	/// A social platform whose only recorded action is opening the achievements UI; reports are
	/// ignored, and the local user comes from a Local instance.
	/// </summary>
	class Platform : ISocialPlatform
	{
		readonly Local local = new Local();
		public int Shown;
		public ILocalUser localUser { get { return local.localUser; } }
		public void ReportScore(long score, string board, Action<bool> callback) { }
		public void ReportProgress(string id, double progress, Action<bool> callback) { }
		public void ShowAchievementsUI() { Shown++; }
	}

	[Fact]
	public void OptionsToggleSoundChangeLanguageAndReplayPrologue()
	{
		// Authenticating first gives the options panel a user id to display.
		Social.localUser.Authenticate(ok => { });
		StartMenu();
		AudioSource bgm = AudioManager.GetSharedInstance().transform.Find("FW_PreGame_Extended_Version").GetComponent<AudioSource>();
		Assert.Null(Host.Click("Button (option)"));
		Assert.Equal(Social.localUser.id, Label("PanelOption_Global/Label (User_Id)"));

		Assert.Null(Host.Click("PanelOption_Global/Button (BGM)"));
		// Turning BGM off stops the menu track and saves "off". Turning it on again restarts the
		// track.
		Assert.False(bgm.isPlaying);
		Assert.Equal("off", Define(DefineType.BGM));
		Assert.Null(Host.Click("PanelOption_Global/Button (BGM)"));
		Assert.True(bgm.isPlaying);
		Assert.Null(Host.Click("PanelOption_Global/Button (SE)"));
		Assert.Equal("off", Define(DefineType.SoundEffect));

		Assert.Null(Host.Click("LanguageObjects/Button (kor)"));
		Assert.Equal("kor", Define(DefineType.Language));
		// Choosing Korean saves "kor", switches the system language and relabels the visible menu
		// buttons from the script labels. English then switches back.
		Assert.Equal(Constants.Language.Korean, Constants.SystemLanguage);
		Assert.Equal(ScriptManager.Instance.GetLabel(10), Label("PanelMain/LeftAnchor/Button (Shop)/Label"));
		Assert.Null(Host.Click("LanguageObjects/Button (eng)"));
		Assert.Equal(Constants.Language.English, Constants.SystemLanguage);

		Assert.Null(Host.Click("PanelOption_Global/Button (close)"));
		Assert.False(Find("PanelOption_Global").activeSelf);
		Assert.Null(Host.Click("Button (option)"));
		Assert.Null(Host.Click("PanelOption_Global/Button (prologe)"));
		// The prologue button loads the Prologue scene straight away.
		Assert.Equal("Prologue", Application.loadedLevelName);
		AssertNoException();
	}

	[Fact]
	public void GiftGivesThreeRedSoulsFirstThenARolledReward()
	{
		StartMenu();
		Assert.Null(Host.Click("Button (Gift)"));
		// The first gift pays exactly three red souls without any roll, and the top bar shows the
		// new count after OK.
		Assert.Equal(3, RedSoul);
		Assert.Contains("3", Label("PanelMain/CenterAnchor/PanelPopup(Clone)/LabelMessage"));
		Assert.Null(Host.Click("PanelPopup(Clone)/ButtonOk"));
		Assert.Equal("3", Label("PanelMain/RightAnchor/PanelTop/Label (RedSoul)"));

		// A roll in (41.94, 57.71] picks adReward[22], the first of the black-soul run: 20 black souls.
		int seed = Enumerable.Range(1, 1000).First(n => { UnityEngine.Random.seed = n; float r = UnityEngine.Random.Range(0.01f, 100.0f); return r > 41.94f && r <= 57.71f; });
		// Seeds 1 to 1000 are tried until one makes Random.Range(0.01, 100) fall in the stated
		// range. Reseeding with that value before the click gives the gift that roll.
		UnityEngine.Random.seed = seed;
		Assert.Null(Host.Click("Button (Gift)"));
		Assert.Equal(new[] { 0, 20, 3 }, new[] { Gold, BlackSoul, RedSoul });
		Assert.Contains("20 black souls", Label("PanelMain/CenterAnchor/PanelPopup(Clone)/LabelMessage"));
		AssertNoException();
	}

	[Fact]
	public void AchievementsShowOnlyWhenSignedIn()
	{
		StartMenu();
		// Without a signed-in user the achievement button is inactive and the click is refused.
		Assert.Equal("inactive: Button (achievement)", Host.Click("Button (achievement)"));

		Restart();
		Platform platform = new Platform();
		Social.Active = platform;
		Social.localUser.Authenticate(ok => { });
		StartMenu();
		Assert.Null(Host.Click("Button (achievement)"));
		// One click on the achievement button opens the achievements UI exactly once.
		Assert.Equal(1, platform.Shown);
		AssertNoException();
	}

	[Fact]
	public void EscapeClosesTheOpenPanelThenOpensTheExitPopup()
	{
		StartMenu();
		Assert.Null(Host.Click("Button (Mission)"));
		Run("key Escape");
		// With the mission panel open, Escape only closes that panel and does not show the exit
		// popup.
		Assert.False(Find("PanelMission(Clone)").activeSelf);
		Assert.False(Find("PanelAddPopup").activeSelf);

		Assert.Null(Host.Click(Start));
		Assert.Null(Host.Click("Button (Easy)"));
		Run("key Escape");
		// In the dungeon selection, Escape goes back one step to the difficulty panel.
		Assert.True(Find("PanelMain/RightAnchor/Dungeon/PanelDungeonType(Clone)").activeSelf);
		Assert.False(Find("PanelMain/RightAnchor/Dungeon/PanelDungeonSelect(Clone)").activeSelf);

		Run("key Escape");
		// Escape opens the exit popup only when no panel or sub-step is left to close.
		Assert.True(Find("PanelAddPopup").activeSelf);
		AssertNoException();
	}
}
