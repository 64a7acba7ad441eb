/*
 * Plays the wave, time-attack and event modes from start to end and checks the scores, result
 * panels and saved values that each one leaves. EnterMode skips the prologue and the tutorial
 * through the PlayTutorial define, opens the menu, sets the event-dungeon define, then loads the
 * Game scene for the chosen mode; any define a test needs is set before that call. Active reads a
 * UI object's active flag under the game UI's camera anchor, and KillHero forces the current hero
 * to die. Restart starts a second run inside one test, and PlayerPrefs persist across it, which
 * the best-score asserts rely on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameModeTests : BattleTest
{
	// Opens the menu past the prologue and tutorial (as a guest), then sets the mode as the menu's mode panel does
	// (MenuTests.ModeChoiceStartsTimeAttack covers those clicks) and loads the Game scene through Loading.
	void EnterMode(Constants.GAME_TYPE type, bool eventDungeon = false)
	{
		SetDefine(DefineType.PlayTutorial, 3);
		StartMenu();
		Host.Wait(0.4f);
		SetDefine(DefineType.EventDungeon, eventDungeon ? "true" : "false");
		LoadGame(type);
	}

	static bool Active(string path)
	{
		// Find returns null for a missing path, so an absent object throws here instead of reading
		// as inactive.
		return GameUIManager.GetSharedInstance().transform.Find("Camera/Anchor/" + path).gameObject.activeSelf;
	}

	static void KillHero()
	{
		// Applies hits of a million damage at the hero's own position until IsDead reports true.
		PlayerObject hero = CM.GetPlayerObject();
		while (!hero.IsDead()) hero.SetAttackDamage(1000000, hero.transform.position, 0);
	}

	[Fact]
	public void WaveModeBringsWavesAndGivingUpShowsTheScoresThenTheMenu()
	{
		// Right after learning a skill: the wave counter shows behind its tutorial.
		SetDefine(DefineType.SkillAndra, "0, 1, 0");
		EnterMode(Constants.GAME_TYPE.WAVEGAME);
		GameStageDataObject stageData = GameStageManager.GetSharedInstance().GetGameStageDataObject();
		// The stage's entries 0, 2 and 4 must carry the levels 5.9, 6.8 and 7.7 exactly.
		Assert.Equal(new[] { 5.9f, 6.8f, 7.7f }, new[] { 0, 2, 4 }.Select(k => stageData.dictionaryMonsterObjects[k].fLevel));
		Assert.Contains("WaveObject/Label: 1 / 3", Show());
		// Clicking the tutorial panel dismisses it, and the wave title appears while the counter
		// stays at 1 / 3.
		Assert.Null(Host.Click("PanelTutorial"));
		Host.Wait(1);
		string screen = Show();
		Assert.Contains("Label (Main_Title): 1 WAVE", screen);
		Assert.Contains("WaveObject/Label: 1 / 3", screen);
		Assert.Equal(new[] { "ImpA", "ImpA" }, Monsters(true).Select(e => e.GetCharacterName()));

		// Three rounds of kills, six monsters, clear wave 1; the next pair belongs to wave 2, as
		// the title and the counter confirm.
		KillShownMonsters();
		Assert.Equal(new[] { "SkeletonA", "NivasA" }, Monsters(true).Select(e => e.GetCharacterName()));
		KillShownMonsters();
		KillShownMonsters(12);
		Assert.Equal(new[] { "HellBearA", "ImpA" }, Monsters(true).Select(e => e.GetCharacterName()));
		Assert.Equal("2 Wave", GameUIManager.GetSharedInstance().transform.Find("Camera/Anchor/PanelStageTitle(Clone)/TitleObject/Label (Main_Title)").GetComponent<UILabel>().text);
		Assert.Contains("WaveObject/Label: 2 / 3", Show());

		// Both values are taken before the death, so the later assert can show the run's souls are
		// added only on leaving the result.
		int souls = BlackSoul;
		int gained = GameStageManager.GetSharedInstance().GetAddingBlackSoulInGame();
		KillHero();
		Host.Wait(3);
		Assert.Null(Host.Click("PanelContinue(Clone)/TweenObject/Button (Main)"));
		Host.Wait(18);
		// Six general monsters killed on Easy: 6 x 90 x 3; 8 a second of play.
		int timeScore = GIS.GetTimeScore();
		Assert.True(timeScore > 8 * 20);
		// Base 15000 plus the 1620 monster score plus the time score, which must exceed 160, that
		// is more than 20 s at 8 a second.
		int final = 15000 + 1620 + timeScore;
		screen = Show();
		Assert.Contains("Label (BaseScore): 15,000", screen);
		Assert.Contains("Label (MonsterScore): 1,620", screen);
		Assert.Contains("Label (TimeScore): " + timeScore.ToString("n0"), screen);
		Assert.Contains("Label (Score): " + final.ToString("n0"), screen);
		Assert.True(Active("PanelModeResult/WaveScoreTitle"));
		Assert.False(Active("PanelModeResult/TimeAttackScoreTitle"));
		Assert.Equal(final, PlayerPrefs.GetInt("WaveScore"));

		// Leaving the result adds the gained souls and loads ClearBonus, which moves on to Menu
		// within 6 s.
		Assert.Null(Host.Click("PanelModeResult/ButtonModeNext"));
		Assert.Equal(souls + gained, BlackSoul);
		Assert.Equal("ClearBonus", Application.loadedLevelName);
		Host.Wait(6);
		Assert.Equal("Menu", Application.loadedLevelName);
		AssertNoException();
	}

	[Fact]
	public void TimeAttackRefillsTheFieldCountsDownThenFreezesAndStoresTheScore()
	{
		EnterMode(Constants.GAME_TYPE.TIMEATTACK);
		Host.Wait(1);
		// One second in, the timer reads 1:5x, just under two minutes.
		Assert.Matches(@"Label \(TimeAttackTimer\): 1:5\d", Show());
		Assert.Equal(7, Monsters(true).Count);
		// Killing HellBearA and one more monster opens two places; within 5 s the field is back to
		// the mode's maximum, four of its monsters stand on the stage's time-attack positions, and
		// the count label shows the 2 kills.
		Monsters(true).Single(e => e.GetCharacterName() == "HellBearA").Suicide();
		Monsters(true)[0].Suicide();
		Host.Wait(5);
		List<EnemyObject> field = Monsters(true);
		Assert.Equal(Constants.MAX_NUM_OF_MONSTERS_TIME_ATTACK, field.Count);
		List<Vector3> positions = GameStageManager.GetSharedInstance().GetGameStageDataObject().GetTimeAttackMonsterPositionDictionary().Values.Select(p => p.position).ToList();
		Assert.Equal(4, field.Count(e => positions.Contains(e.GetSpawnPosition())));
		Assert.Contains("MonsterCount_Label: 2", Show());

		Host.Wait(120);
		// Once the timer has run out, every monster on the field is down.
		Assert.All(Monsters(true), e => Assert.True(e.IsDown()));
		Host.Wait(20);
		// One general and one mid-boss killed on Easy: (90 + 15000) x 3; 120 s of play.
		int final = 15000 + 45270 + 8 * 120;
		string screen = Show();
		Assert.True(Active("PanelModeResult/TimeAttackScoreTitle"));
		Assert.Contains("Label (MonsterScore): 45,270", screen);
		Assert.Contains("Label (Score): " + final.ToString("n0"), screen);
		Assert.Equal(final, PlayerPrefs.GetInt("TimeAttackScore"));

		// A later run with no kills scores lower and keeps the best.
		Restart();
		EnterMode(Constants.GAME_TYPE.TIMEATTACK);
		Host.Wait(141);
		// With no kills the score is 15000 + 960 = 15960, and the stored best stays at 61230.
		Assert.Contains("Label (Score): " + (15000 + 8 * 120).ToString("n0"), Show());
		Assert.Equal(final, PlayerPrefs.GetInt("TimeAttackScore"));
		AssertNoException();
	}

	[Fact]
	public void EventDungeonShowsTheKillsAndSavesTheCostumeProgress()
	{
		SetDefine(DefineType.SkinsAmosCharacter, 990);
		EnterMode(Constants.GAME_TYPE.TIMEATTACK, true);
		GameStageDataObject stageData = GameStageManager.GetSharedInstance().GetGameStageDataObject();
		// The event stage has 4 monster entries and 3 time-attack positions.
		Assert.Equal(4, stageData.dictionaryMonsterObjects.Count);
		Assert.Equal(3, stageData.GetTimeAttackMonsterPositionDictionary().Count);
		Host.Wait(1);
		for (int i = 0; i < 3; i++) Monsters(true)[0].Suicide();
		Host.Wait(140);
		// The game counts the stage's entries less the live monsters, plus one.
		string screen = Show();
		Assert.Contains("Label (CurrentCount): 4", screen);
		// The count of 4 is added to the Amos total, 990 + 4 = 994, and Andra's saved define also
		// reads 4.
		Assert.Contains("Label (AccrueCount): 994", screen);
		Assert.Equal(994, Define(DefineType.SkinsAmosCharacter));
		Assert.Equal(4, Define(DefineType.SkinsAndraCharacter));
		// An event run stores no time-attack score.
		Assert.False(PlayerPrefs.HasKey("TimeAttackScore"));

		Assert.Null(Host.Click("PanelEventResult/ButtonNext"));
		Assert.Equal("ClearBonus", Application.loadedLevelName);
		AssertNoException();
	}

	[Fact]
	public void EventProgressKeepsACompletedCostumeAndGoesToTheServerWhenSignedIn()
	{
		SetDefine(DefineType.SkinsAmosCharacter, 1000);
		SetDefine(DefineType.SkinsAndraCharacter, 998);
		EnterMode(Constants.GAME_TYPE.TIMEATTACK, true);
		Host.Wait(130);
		// Amos, already at 1000, keeps 1000, while Andra rises from 998 only to 999.
		Assert.Equal(1000, Define(DefineType.SkinsAmosCharacter));
		Assert.Equal(999, Define(DefineType.SkinsAndraCharacter));

		Restart();
		// Signed in (not a guest), Andra reaches 1000, and the server file, parsed as JSON, holds
		// 1000 under characters[1].skin."1".
		SetDefine(DefineType.GuestMode, "false");
		EnterMode(Constants.GAME_TYPE.TIMEATTACK, true);
		Host.Wait(130);
		Assert.Equal(1000, Define(DefineType.SkinsAndraCharacter));
		System.Text.Json.JsonElement andra = System.Text.Json.JsonDocument.Parse(System.IO.File.ReadAllText(DataFile + ".server")).RootElement.GetProperty("data").GetProperty("characters")[1];
		Assert.Equal(1000, andra.GetProperty("skin").GetProperty("1").GetInt32());
		Assert.Contains("Label (AccrueCount): 1,000", Show());
		AssertNoException();
	}
}
