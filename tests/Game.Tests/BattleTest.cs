using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests of the Game scene: entered as the menu enters it, with the heroes and monsters at hand.
/// </summary>
public abstract class BattleTest : GameTest
{
	protected static CharacterManager CM { get { return CharacterManager.GetSharedInstance(); } }
	protected static PlayerObject Hero { get { return CM.GetPlayerObject(); } }

	// Starts the program past the prologue and tutorial, then picks a dungeon and loads the Game scene
	// through Loading, as the menu's start button does.
	protected void EnterDungeon(int stage = 0, int index = 0, bool tutorialSeen = true)
	{
		SetDefine(DefineType.Prologue, "clear");
		if (tutorialSeen) SetDefine(DefineType.PlayTutorial, 3);
		Host.Start();
		Host.Wait(8);
		GIS.SetSelectedDungeonStage(stage);
		GIS.SetSelectedDungeonIndex(index);
		LoadGame(Constants.GAME_TYPE.STAGEGAME);
	}

	// Sets the game type on Easy and loads the Game scene through Loading.
	protected static void LoadGame(Constants.GAME_TYPE type)
	{
		GIS.SetGameType(type);
		GIS.SetSelectedDungeonType(DungeonType.Easy);
		GIS.ReloadData();
		SceneManager.Instance._nextScene = SceneManager.SceneType.SCENE_GAME;
		SceneManager.Instance.LoadScene(SceneManager.SceneType.SCENE_LOAD);
		Host.Wait(4);
		Assert.Equal("Game", Application.loadedLevelName);
	}

	protected static List<EnemyObject> Monsters(bool active)
	{
		return CM.GetListOfMonsters().Select(m => m.GetComponent<EnemyObject>())
			.Where(e => e.gameObject.activeSelf == active && !e.IsDead()).ToList();
	}

	// Every monster on the field dies through the game's own death path (souls, counter, group checks).
	protected static void KillShownMonsters(float wait = 5)
	{
		foreach (EnemyObject enemy in Monsters(true)) enemy.Suicide();
		Host.Wait(wait);
	}
}
