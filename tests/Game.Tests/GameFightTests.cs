/*
 * Drives dungeon fights through the test host and checks what the heroes, the monsters and the UI
 * show afterwards. Each fact may first override defines with SetDefine, then enters a dungeon. It
 * moves time forward with Host.Wait, with Run script steps or with single Engine.Step frames, then
 * reads state back through the inherited helpers and through Show(), whose screen text the asserts
 * search. Monster finds an enemy by character name across the live and invisible lists, and
 * BringIn uses it to put a later-group enemy on the field. Every fact ends with AssertNoException.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameFightTests : BattleTest
{
	EnemyObject Monster(string name)
	{
		// Both lists are searched so that an enemy that has not arrived yet can be found; First
		// throws if no enemy carries the name.
		return CM.GetListOfMonsters().Concat(CM.GetInvisibleMonsterList()).Select(m => m.GetComponent<EnemyObject>()).First(e => e.GetCharacterName() == name);
	}

	// Brings a monster of a later group in beside the hero, as its group's arrival would.
	EnemyObject BringIn(string name, float x)
	{
		EnemyObject enemy = Monster(name);
		// Leaving the invisible list first keeps the entry test's rule, every member of that list
		// inactive, true once this enemy is active.
		CM.GetInvisibleMonsterList().Remove(enemy.gameObject);
		enemy.SetSpawnPosition(new Vector3(x, 0, 0));
		enemy.ActivateMonster();
		// A tenth of a second lets the activated enemy run its first frames before the caller acts
		// on it.
		Host.Wait(0.1f);
		return enemy;
	}

	[Fact]
	public void EnteringADungeonMakesBothHeroesAndTheFirstGroupOfMonsters()
	{
		EnterDungeon();
		Host.Wait(1);
		Assert.Equal("Player1", Hero.GetCharacterName());
		Assert.Equal(CharacterType.AMOS, Hero.GetCharacterType());
		// The hero starts at the full HP of its character table entry, and the inactive second
		// hero does the same.
		Assert.Equal(GIS.GetCharacterInformation(CharacterType.AMOS).nHP, Hero.GetHP());
		Assert.True(CM.GetPlayerGameObject().activeSelf && CM.GetAngelFirstGameObject().activeSelf);
		Assert.False(GIS.GetPlayerSecond().gameObject.activeSelf || CM.GetAngelSecondGameObject().activeSelf);
		Assert.Equal(GIS.GetCharacterInformation(CharacterType.ANDRA).nHP, GIS.GetPlayerSecond().GetHP());
		var monsters = CM.GetListOfMonsters();
		// Each entry of the stage's monster dictionary becomes exactly one monster object.
		Assert.Equal(GameStageManager.GetSharedInstance().GetGameStageDataObject().dictionaryMonsterObjects.Count, monsters.Count);
		// At entry only group 0 is on the field: for each monster, its active flag equals whether
		// its group number is 0.
		Assert.All(monsters, m => Assert.Equal(0 == m.GetComponent<EnemyObject>().GetGroupNumber(), m.activeSelf));
		Assert.All(CM.GetInvisibleMonsterList(), m => Assert.False(m.activeSelf));
		Assert.Contains(monsters, m => m.GetComponent<EnemyObject>().IsActive());
		AssertNoException();
	}

	[Fact]
	public void ThePadWalksTheHeroWithinTheStageLimits()
	{
		EnterDungeon();
		float x = Hero.transform.position.x;
		// Half a second of dragging the pad 30 to the right must move the hero more than one unit.
		Run("press Button Move", "drag Button Move 30 0", "wait 0.5");
		Assert.True(Hero.transform.position.x > x + 1);
		Assert.Equal("run", Hero.GetCurrentPlayerAnimationName());
		Run("release Button Move", "wait 0.5");
		x = Hero.transform.position.x;
		Run("wait 0.5");
		// Once the hero has been released and has settled, x must hold to two decimals over a
		// further half second.
		Assert.Equal(x, Hero.transform.position.x, 2);
		// Three seconds of dragging left runs the hero into the stage's lower limit, where it
		// stays.
		Run("press Button Move", "drag Button Move -30 0", "wait 3");
		Assert.Equal(GameStageManager.GetSharedInstance().GetPositionLimitMin(), Hero.transform.position.x, 2);
		AssertNoException();
	}

	[Fact]
	public void AttackHitsAMonsterAndHoldingChainsACombo()
	{
		// On a device whose numbers take a decimal comma the attack and monster tables read as written.
		CultureInfo culture = CultureInfo.CurrentCulture;
		// Only EnterDungeon runs under German culture, where numbers are written with a decimal
		// comma; the culture is restored right after, so the later asserts run in the original
		// culture.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		EnterDungeon();
		CultureInfo.CurrentCulture = culture;
		Host.Wait(3);
		EnemyObject imp = CM.GetListOfMonsters().Select(m => m.GetComponent<EnemyObject>()).OrderBy(e => e.transform.position.x).First();
		Run("press Button Attack", "release Button Attack", "wait 0.5");
		// A tap, press then release, plays a normal_0 animation and records damage, which also
		// appears as a floating label.
		Assert.StartsWith("normal_0", Hero.GetCurrentPlayerAnimationName());
		Assert.True(GIS.GetBestDamage() > 0);
		Assert.Contains("LabelDamage(Clone): " + GIS.GetBestDamage(), Show());
		Assert.Contains("MonsterHP/labelName", Show());
		// A two-second hold chains at least two hits into a combo.
		Run("press Button Attack", "wait 2", "release Button Attack");
		Assert.True(GIS.GetBestComboCnt() >= 2);
		Assert.Contains("ComboText(Clone)/Label (Count): ", Show());
		// A hold let go between two of its attacks is no tap: no normal attack follows.
		Run("press Button Attack", "wait 1.5");
		// Steps one frame at a time, up to 120 frames, until the hero is idle, so the release
		// lands between two attacks of the hold.
		for (int i = 0; i < 120 && !Hero.IsIdle(); i++) Engine.Step();
		Run("release Button Attack");
		Assert.True(Hero.IsIdle());
		// A hard left drag from idle starts a dash.
		Run("wait 1", "press Button Move", "drag Button Move -100 0");
		Assert.Equal("dash_01_2", Hero.GetCurrentPlayerAnimationName());
		AssertNoException();
	}

	[Fact]
	public void SkillsRunAndCoolDownOnTheirButtons()
	{
		SetDefine(DefineType.SkillAmos, "1, 1, 1");
		EnterDungeon();
		Assert.Null(Host.Click("skill2"));
		Assert.Equal("skill_02_1", Hero.GetCurrentPlayerAnimationName());
		string screen = Show();
		// Right after use the button is disabled and its countdown sprites show; 14 seconds later
		// it is enabled again.
		Assert.Contains("disabled UI Root/Camera/Anchor/PanelMain/RightAnchor/skill2", screen);
		Assert.Contains("skill2/SpriteSkillCountdown_1: Txt_CollNum01", screen);
		Assert.Contains("skill2/SpriteSkillCountdown_0: Txt_CollNum03", screen);
		Host.Wait(14);
		Assert.DoesNotContain("disabled UI Root/Camera/Anchor/PanelMain/RightAnchor/skill2", Show());
		Host.Wait(1);
		// skill1 is only tried once a closest monster exists.
		Assert.True(Hero.closestMonster != null);
		Assert.Null(Host.Click("skill1"));
		Assert.Equal("skill_01_1", Hero.GetCurrentPlayerAnimationName());
		AssertNoException();
	}

	[Fact]
	public void SwappingHeroesIsLockedForASecond()
	{
		EnterDungeon();
		Vector3 position = Hero.transform.position;
		// The swap keeps the hero's position and shows the second angel in place of the first.
		Assert.Null(Host.Click("Button (characterSwitch)"));
		Assert.Equal("Player2", Hero.GetCharacterName());
		Assert.Equal(CharacterType.ANDRA, GIS.GetCurrentCharacterType());
		Assert.Equal(position, Hero.transform.position);
		Assert.True(CM.GetAngelSecondGameObject().activeSelf && !CM.GetAngelFirstGameObject().activeSelf);
		Assert.False(GIS.GetPlayerFirst().gameObject.activeSelf);
		// A click 0.5 s after the swap is ignored; one 1.1 s after it (0.5 + 0.6) swaps back.
		Run("wait 0.5", "click Button (characterSwitch)");
		Assert.Equal("Player2", Hero.GetCharacterName());
		Run("wait 0.6", "click Button (characterSwitch)");
		Assert.Equal("Player1", Hero.GetCharacterName());
		AssertNoException();
	}

	[Fact]
	public void APotionRefillsHpAndTheCountIsSaved()
	{
		// Starts with two potions; after one use the label reads 1 and the saved define begins "1,
		// 0".
		SetDefine(DefineType.Potion, "2, 0, 0, 0, 0, 0, 0, 0, 0, 0");
		EnterDungeon();
		// Eight seconds give the monsters time to wear the hero down, so the refill can be seen.
		Host.Wait(8);
		Assert.True(Hero.GetHP() < Hero.GetHPMax());
		Assert.Null(Host.Click("item"));
		Assert.Equal(Hero.GetHPMax(), Hero.GetHP());
		Assert.Contains("RightAnchor/item/Label: 1", Show());
		Assert.StartsWith("1, 0", Define(DefineType.Potion).ToString());
		AssertNoException();
	}

	[Fact]
	public void MonstersChaseAndHitTheHero()
	{
		SetDefine(DefineType.SoundEffect, "off");
		EnterDungeon();
		EnemyObject imp = Monster("ImpA");
		float x = imp.GetSpawnPosition().x;
		bool heard = false;
		// 480 single steps; heard is ORed on every frame, so a single playing source at any point
		// fails the check.
		for (int i = 0; i < 8 * 60; i++)
		{
			Engine.Step();
			heard |= CM.GetListOfMonsters().Any(m => m.GetComponent<AudioSource>().isPlaying);
		}
		// With sound effects off the monsters' attack sounds stay silent.
		Assert.False(heard);
		// ImpA must end more than 4 units left of its spawn point, having moved toward the hero.
		Assert.True(imp.transform.position.x < x - 4);
		Assert.True(Hero.GetHP() < Hero.GetHPMax());
		Assert.True(GIS.GetDamagedCnt() > 0);
		AssertNoException();
	}

	[Fact]
	public void AFireballFliesToTheHeroAndHurts()
	{
		EnterDungeon();
		EnemyObject nivas = BringIn("NivasA", 8);
		int hp = Hero.GetHP();
		// The fireball is shot from NivasA at the hero's position directly, without waiting for
		// the monster's own attack.
		FireballManager.GetSharedInstance().ShootFireball(0, nivas.transform, Hero.transform.position, 3, 0.5f, 0.15f);
		Fireball ball = (Fireball)Object.FindObjectOfType(typeof(Fireball));
		Vector3 start = ball.transform.position;
		Host.Wait(0.2f);
		Assert.True(ball.transform.position.x < start.x);
		Host.Wait(1);
		// Unity's overloaded == reports a destroyed object as null, so this checks that the ball
		// was destroyed on arrival.
		Assert.True(ball == null);
		Assert.True(Hero.GetHP() < hp);
		AssertNoException();
	}

	[Fact]
	public void KerberosDashesIntoTheHeroAndKnocksItDown()
	{
		EnterDungeon(0, 8);
		EnemyObject kerberos = BringIn("Kerberos", 12);
		bool dashed = false;
		// Waits up to 900 frames for skill_01_2 to play; the loop stops on the first frame that it
		// does.
		for (int i = 0; i < 900 && !dashed; i++)
		{
			Engine.Step();
			dashed = kerberos.animation.IsPlaying("skill_01_2");
		}
		Assert.True(dashed);
		int hp = Hero.GetHP();
		Run("wait 1.5");
		// The HP lost over the next 1.5 s must equal the dash damage exactly, so no other hit may
		// land in that window.
		Assert.Equal(hp - Constants.KerberosDashAttackDamage, Hero.GetHP());
		Assert.True(Hero.IsDown() || Hero.IsStandingUp());
		AssertNoException();
	}

	[Fact]
	public void AKilledMonsterDropsASoulThatFliesToTheHeroAndCounts()
	{
		EnterDungeon(0, 8);
		// Scans mission ids 1000 to 1099 for the entries named Kerberos and ImpA; First throws if
		// none matches.
		int mission = Enumerable.Range(1000, 100).First(i => ScriptManager.Instance.GetMissionDictionary(i).ContainsKey("name") && ScriptManager.Instance.GetMissionDictionary(i)["name"] == "Kerberos");
		int impMission = Enumerable.Range(1000, 100).First(i => ScriptManager.Instance.GetMissionDictionary(i).ContainsKey("name") && ScriptManager.Instance.GetMissionDictionary(i)["name"] == "ImpA");
		SetDefine(DefineType.MissionData, mission + ",0,0," + impMission + ",0,0," + mission + ",0,0");
		// The mission define is written first, and InitMissionData then loads it into the manager.
		MissionManager.Instance().InitMissionData();
		EnemyObject kerberos = BringIn("Kerberos", 3.5f);
		// These stats make one tap kill Kerberos standing 3.5 units out.
		Hero.SetCharacterStats(100000, Hero.GetHPMax(), 100, 0, 150, 0, 0, 0, 0);
		Run("press Button Attack", "release Button Attack", "wait 1");
		Assert.True(kerberos.IsDead());
		Assert.Contains("MonsterHPBoss", Show());
		Run("wait 1.5");
		// After the kill, 4 monsters are live and the counter reads 1/5.
		Assert.Equal(4, CM.GetLiveMonsterCounter());
		Assert.Contains("MonsterCount_Label: 1/5", Show());
		Assert.True(GameStageManager.GetSharedInstance().GetAddingBlackSoulInGame() > 0);
		Assert.Contains("BlackSoulObject/LabelSoul: ", Show());
		// The Kerberos kill moves EasyProgress to 1; NormalProgress stays 0 until ImpA dies, then
		// reads 1 three seconds later.
		Assert.Equal(1, MissionManager.Instance().GetMissionData().EasyProgress);
		BlackSoul soul = (BlackSoul)Object.FindObjectOfType(typeof(BlackSoul));
		Assert.True(soul != null);
		Run("wait 1");
		// One second later the soul has reached the hero and been destroyed, which Unity's ==
		// reports as null.
		Assert.True(soul == null);
		Assert.Equal(0, MissionManager.Instance().GetMissionData().NormalProgress);
		Monster("ImpA").Suicide();
		Run("wait 3");
		Assert.Equal(1, MissionManager.Instance().GetMissionData().NormalProgress);
		AssertNoException();
	}
}
