/*
 * Battle-scene tests that enter a dungeon through the BattleTest helpers, move time forward with
 * Host.Wait or Engine.Step, and check the screen dump from Show() together with the state of
 * GameStageManager, GameUIManager and DefineManager. Inputs go through Run as Host command strings
 * such as press, drag, wait and release, in the order a player would give them. The assertions
 * match exact object paths and label texts in the UI hierarchy, so renaming a UI object breaks
 * them. Each test ends with AssertNoException, which fails if exception text reached the captured
 * error stream at any point in the run.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameStageTests : BattleTest
{
	[Fact]
	public void EnteringADungeonShowsTitleHeroesMonstersAndCounters()
	{
		EnterDungeon();
		Host.Wait(1);
		// One second in, the stage title panel is still showing. By four seconds it has gone and
		// the monster counter and HP sprite have replaced it.
		Assert.Contains("label UI Root/Camera/Anchor/PanelStageTitle(Clone)/TitleObject/Label (Sub_Title): 1 F", Show());
		Assert.True(CM.GetPlayerGameObject().activeInHierarchy);
		// Two imps are shown and two are held back, which matches the 0 / 4 counter read below.
		Assert.Equal(new[] { "ImpA", "ImpA" }, Monsters(true).Select(e => e.GetCharacterName()));
		Assert.Equal(2, Monsters(false).Count);
		Host.Wait(3);
		string screen = Show();
		Assert.Contains("MonsterCount_Label: 0 / 4", screen);
		Assert.Contains("SpriteHP1", screen);
		Assert.DoesNotContain("PanelStageTitle", screen);
		Monsters(true)[0].Suicide();
		Host.Wait(3);
		// The soul gain from one kill is the unit for the next checks. After the next sweep the
		// counter reads 2/4 and the gain is exactly twice this, so both kills paid the same
		// amount.
		int firstKill = GameStageManager.GetSharedInstance().GetAddingBlackSoulInGame();
		Assert.True(firstKill > 0);
		KillShownMonsters(3);
		Assert.Equal(2 * firstKill, GameStageManager.GetSharedInstance().GetAddingBlackSoulInGame());
		screen = Show();
		// The label adds the run's gain to the banked balance and formats it with group
		// separators. For example, 1000 banked plus 2 × 15 reads 1,030.
		Assert.Contains("LabelSoul: " + (BlackSoul + 2 * firstKill).ToString("n0"), screen);
		Assert.Contains("MonsterCount_Label: 2/4", screen);
		AssertNoException();
	}

	[Fact]
	public void TheTutorialShowsUntilSeenThreeTimesAndForANewlyLearnedSkillThenATouchStartsTheTitle()
	{
		// Five runs on the same data file. The tutorial covers the title on runs 0, 1 and 2. On
		// run 3 it shows again only because a skill was set before that run. On run 4 it is
		// hidden, so the sub-title label is already visible.
		for (int play = 0; play < 5; play++)
		{
			Restart();
			if (play == 3) SetDefine(DefineType.SkillAndra, "0, 1, 0");
			EnterDungeon(tutorialSeen: false);
			Host.Wait(1);
			Assert.Equal(play == 4, Show().Contains("Label (Sub_Title)"));
			// Host.Click returns null when the click lands and a reason string otherwise. On run 4
			// the panel is hidden, so the click is refused as inactive.
			Assert.Equal(play < 4 ? null : "inactive: PanelTutorial", Host.Click("PanelTutorial"));
			Host.Wait(1);
			// Whether the tutorial was dismissed by the touch or never shown, the floor title is
			// up one second later.
			Assert.Contains("TitleObject/Label (Sub_Title): 1 F", Show());
		}
		// Runs 0 to 3 each counted one viewing; run 4 added none.
		Assert.Equal(4, Define(DefineType.PlayTutorial));
		AssertNoException();
	}

	[Fact]
	public void BossEntryPlaysTheBossCameraAndCanBeSkipped()
	{
		EnterDungeon(0, 8);
		// The hero faces left when the next sectors open: it must still be able to walk on to the boss.
		Run("press Button Move", "drag Button Move -40 0", "wait 0.3", "release Button Move");
		KillShownMonsters();
		// Attack held while walking into the boss floor: a step's slide is under way as the intro starts.
		Run("press Button Move", "drag Button Move 40 0", "press Button Attack", "wait 0.25");
		KillShownMonsters();
		// After the second sweep the boss intro is running: the camera is active under the
		// Kerberos object, the hero object is hidden, no monster is shown, and the boss title is
		// on screen.
		GameObject bossCamera = GameUIManager.GetSharedInstance().GetBossCameraObject();
		Assert.True(bossCamera.activeSelf);
		Assert.Equal("Kerberos", bossCamera.transform.parent.name);
		Assert.False(CM.GetPlayerGameObject().activeSelf);
		Assert.Contains("Label (Boss_Title): Kerberos", Show());
		Assert.Empty(Monsters(true));

		Assert.StartsWith("normal_", Hero.GetCurrentPlayerAnimationName());
		Transform hero = CM.GetPlayerGameObject().transform;
		float x = hero.position.x;
		// A press followed by one Engine.Step checks the state a single frame after skipping,
		// before any further movement can move the hero.
		Assert.Null(Host.Press("ButtonSkip"));
		Engine.Step();
		// The step ends at its own distance (0.4), not at the distance for the whole intro.
		Assert.InRange(hero.position.x - x, 0f, 0.4f);
		Assert.False(bossCamera.activeSelf);
		Assert.True(CM.GetPlayerGameObject().activeSelf);
		Assert.Equal("Kerberos", Monsters(true).Single().GetCharacterName());
		Assert.DoesNotContain("Boss_Title", Show());
		x = hero.position.x;
		// With Attack released, two seconds of walking right must carry the hero more than 5
		// units, which shows movement works again after the skip.
		Run("release Button Attack", "press Button Move", "drag Button Move 40 0", "wait 2", "release Button Move");
		Assert.True(hero.position.x > x + 5);
		AssertNoException();
	}

	[Fact]
	public void ClearingTheStageShowsResultsBanksSoulsAndOpensTheNextDungeon()
	{
		EnterDungeon();
		int souls = BlackSoul;
		Host.Wait(0.5f);
		KillShownMonsters();
		KillShownMonsters();
		int gained = GameStageManager.GetSharedInstance().GetAddingBlackSoulInGame();
		Assert.True(gained > 0);
		// Twenty seconds gives the stage-result panel time to appear with its play time, soul
		// count, damage count and grade.
		Host.Wait(20);
		string screen = Show();
		// The time's own hundredths: 8.0333 s reads 0:08.03.
		Assert.Contains("Label (PlayTime): [f0ebdc]" + TimeSpan.FromSeconds(GameStageManager.GetSharedInstance().GetDoublePlayingTime()).ToString(@"m\:ss\.ff"), screen);
		Assert.Contains("Label (GetBlackSoulCount): [f0ebdc]" + gained, screen);
		Assert.Contains("Label (DamagedCount): [eb3213]0", screen);
		Assert.Contains("Sprite (Ui_Grade): Ui_GradeSSS", screen);

		// Next banks the run's souls into the stored balance and records easy progress as "2". It
		// then passes through the ClearBonus and Loading scenes to Menu.
		Assert.Null(Host.Click("PanelStageResult(Clone)/ButtonNext"));
		Assert.Equal(souls + gained, BlackSoul);
		Assert.Equal("2", Define(DefineType.Dungeon_Easy));
		Assert.Equal("ClearBonus", Application.loadedLevelName);
		Host.Wait(1);
		Assert.Equal("Loading", Application.loadedLevelName);
		Host.Wait(4);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Null(Host.Click("PanelItemShop(Clone)/Button (evolve)"));
		// The evolve mission's progress now reads 2 of 100.
		Assert.EndsWith(" 2 / 100", GameObject.Find("UI Root/Camera/Anchor/PanelEvolveEffect(Clone)/Label (Progress)").GetComponent<UILabel>().text);
		Assert.Null(Host.Click("PanelEvolveEffect(Clone)/Button (close)"));
		// Run gathers the output of both clicks; an empty string means neither click reported
		// anything.
		Assert.Equal("", Run("click PanelMain/RightAnchor/Button (next)", "click Button (Easy)"));
		Assert.Null(Host.Click("PanelDungeonSelect(Clone)/Button (Floor1)"));
		// In the dungeon selection, Floor1 can be picked but Floor2 stays disabled.
		Assert.Equal("disabled: PanelDungeonSelect(Clone)/Button (Floor2)", Host.Click("PanelDungeonSelect(Clone)/Button (Floor2)"));
		AssertNoException();
	}

	[Fact]
	public void ReplayingTheLastEasyFloorKeepsNormalProgressAndHardShut()
	{
		// Stored progress: DungeonOpen 1, easy "45", normal "5".
		SetDefine(DefineType.DungeonOpen, 1);
		SetDefine(DefineType.Dungeon_Easy, "45");
		SetDefine(DefineType.Dungeon_Normal, "5");
		EnterDungeon(4, 8);
		for (int i = 0; i < 6; i++) KillShownMonsters();
		Host.Wait(20);
		Assert.Null(Host.Click("PanelStageResult(Clone)/ButtonNext"));
		// Clearing this floor must leave DungeonOpen and normal progress exactly as seeded,
		// neither advanced nor reset.
		Assert.Equal(1, Define(DefineType.DungeonOpen));
		Assert.Equal("5", Define(DefineType.Dungeon_Normal));
		AssertNoException();
	}

	[Fact]
	public void SectorsHoldTheHeroUntilClearedAndAPositionEventBringsTheNextGroup()
	{
		EnterDungeon(0, 1);
		Transform hero = CM.GetPlayerGameObject().transform;
		Run("press Button Move", "drag Button Move 40 0", "wait 8", "release Button Move");
		// Eight seconds of walking stops at x = 24 to two decimals, because the first sector holds
		// the hero until its monsters die.
		Assert.Equal(24f, hero.position.x, 2);

		KillShownMonsters();
		Assert.Empty(Monsters(true));
		Assert.Equal(2, Monsters(false).Count);
		// Once the shown group is dead, the limits widen to 0..66 while the two remaining monsters
		// are still hidden.
		Assert.Equal(0f, GameStageManager.GetSharedInstance().GetPositionLimitMin());
		Assert.Equal(66f, GameStageManager.GetSharedInstance().GetPositionLimitMax());

		Run("press Button Move", "drag Button Move 40 0", "wait 3", "release Button Move");
		// Walking to x ≥ 30 fires the position event that shows the waiting pair.
		Assert.True(hero.position.x >= 30f);
		Assert.Equal(2, Monsters(true).Count);
		AssertNoException();
	}
}
