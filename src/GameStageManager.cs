/*
 * Runs one battle stage: stage data, x limits, pause state, play time and the souls gained in it.
 * One per battle scene; GetSharedInstance returns the one stored in Awake, or makes one.
 * Groups come in from CharacterManager's invisible list (taken off it as they come): group 0 at the
 * start, a group with a CharacterEventPosition when the hero reaches it, another when the group
 * before it is wiped out. CharacterManager.MonsterIsDead takes the monster off its lists, then calls
 * CheckSectorEvent(group); the stage is cleared when no monster is left in either list. In wave mode
 * each group that comes in may start the wave banner; time attack ends at its time limit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameStageManager : MonoBehaviour {

	static GameStageManager sharedInstance = null;

	public static GameStageManager GetSharedInstance()
	{
		if(null == sharedInstance)
		{
			GameObject g = new GameObject();
			g.name = "GameStageManager";
			sharedInstance = g.AddComponent<GameStageManager>();
		}

		return sharedInstance;
	}

	private GameStageDataObject	gameStageDataObject;
	private bool	bPause = false;
	private float	fLastTimeScale = 1.0f;
	private float	fPositionLimitMin;
	private float	fPositionLimitMax;
	private float	fPositionLimitCurrentMin;
	private int		nAddingBlackSoulInGame;
	private DateTime	dateGameStart;
	private double	dPlayingTime;
	private bool	bStageStarted;
	private bool	bStageCleared;
	private bool	bBossScenePlayed;

	void Awake()
	{
		sharedInstance = this;
		gameStageDataObject = new GameStageDataObject();
		gameStageDataObject.Init();
		// Wave mode and time attack play the arena stage 0 (sub-stage 1 and 2); the event dungeon is
		// stage -2, whose file GameStageDataObject picks.
		int stage = GameInformationStorage.GetSharedInstance().GetSelectedDungeonStage() + 1;
		int subStage = GameInformationStorage.GetSharedInstance().GetSelectedDungeonIndex() + 1;
		if(DefineManager.Instance().GetDefine(DefineType.EventDungeon).ToString() == "true")
		{
			stage = subStage = -2;
		}
		else if(Constants.GAME_TYPE.STAGEGAME != GameInformationStorage.GetSharedInstance().GetGameType())
		{
			stage = 0;
			subStage = Constants.GAME_TYPE.WAVEGAME == GameInformationStorage.GetSharedInstance().GetGameType() ? 1 : 2;
		}
		gameStageDataObject.LoadStageInformation(stage, subStage);
	}

	void Start()
	{
		dateGameStart = DateTime.Now;
		GameInformationStorage.GetSharedInstance().SetDamagedCnt(true);
		GameInformationStorage.GetSharedInstance().SetBestComboCnt(0, true);
		GameInformationStorage.GetSharedInstance().SetBestDamage(0, true);
		GameInformationStorage.GetSharedInstance().ResetNumberOfMonstersKilled();
	}

	void Update()
	{
		if(false == bStageStarted)
		{
			bStageStarted = true;
			BringInMonsterGroup(0);
		}

		if(false == bStageCleared)
		{
			dPlayingTime += Time.deltaTime;
			if(Constants.GAME_TYPE.TIMEATTACK == GameInformationStorage.GetSharedInstance().GetGameType() && Constants.TIME_LIMIT_MODE_TIME_ATTACK <= dPlayingTime)
				EndTimeAttack();
		}
	}

	// At the time limit the monsters freeze where they are and the score shows.
	private void EndTimeAttack()
	{
		bStageCleared = true;
		GameUIManager.GetSharedInstance().SetIsGameOver(true);
		foreach(GameObject monster in CharacterManager.GetSharedInstance().GetListOfMonsters())
		{
			if(false == monster.GetComponent<EnemyObject>().IsDead())
				monster.GetComponent<EnemyObject>().SetCharacterStateToDie();
		}
		GameUIManager.GetSharedInstance().ProcessStageClear();
	}

	public GameStageDataObject GetGameStageDataObject()
	{
		return gameStageDataObject;
	}

	public void StageDataLoadingCompleted()
	{
		SetPositionLimits();
		fPositionLimitCurrentMin = fPositionLimitMin;
	}

	// The limits are those of the first sector not yet cleared.
	private void SetPositionLimits()
	{
		for(int i = 0; i < gameStageDataObject.dictionaryStageSectorEvents.Count; i++)
		{
			StageSectorEvent stageSectorEvent = gameStageDataObject.IsStageSectorEventCleared(i);
			if(null != stageSectorEvent)
			{
				fPositionLimitMin = stageSectorEvent.positionBegin;
				fPositionLimitMax = stageSectorEvent.positionEnd;
				return;
			}
		}
	}

	// Returns false while the group waits: not in the stage, already in, or its boss entry playing.
	private bool BringInMonsterGroup(int groupNumber)
	{
		if(false == gameStageDataObject.dictionaryMonsterGroupObjects.ContainsKey(groupNumber))
			return false;

		MonsterGroupObject monsterGroup = gameStageDataObject.IsMonsterGroupObjectUsed(groupNumber);
		if(null == monsterGroup)
			return false;

		foreach(int key in monsterGroup.listMonsters)
		{
			MonsterObject monsterObject = gameStageDataObject.dictionaryMonsterObjects[key];
			if(1 == monsterObject.nBoss && false == bBossScenePlayed)
			{
				bBossScenePlayed = true;
				RunBossScene(monsterObject);
				return false;
			}
		}

		monsterGroup.bAlreadyUsed = true;
		GameInformationStorage.GetSharedInstance().SetLastMonsterGroup(groupNumber);
		if(Constants.GAME_TYPE.WAVEGAME == GameInformationStorage.GetSharedInstance().GetGameType())
			GameUIManager.GetSharedInstance().RunWaveInfoAction();

		List<GameObject> listInvisible = CharacterManager.GetSharedInstance().GetInvisibleMonsterList();
		foreach(GameObject monster in listInvisible.ToArray())
		{
			if(groupNumber == monster.GetComponent<EnemyObject>().GetGroupNumber())
			{
				listInvisible.Remove(monster);
				monster.GetComponent<EnemyObject>().ActivateMonster();
			}
		}

		return true;
	}

	// The heroes leave the screen while an empty object named after the boss takes the boss
	// camera; GameUIManager's SkipBossScene brings them back and runs the checks again, which then
	// let the group in.
	private void RunBossScene(MonsterObject monsterObject)
	{
		GameObject boss = new GameObject(monsterObject.stringName);
		boss.transform.position = monsterObject.position;

		CharacterManager.GetSharedInstance().GetPlayerGameObject().SetActive(false);
		CharacterManager.GetSharedInstance().GetAngelFirstGameObject().SetActive(false);
		CharacterManager.GetSharedInstance().GetAngelSecondGameObject().SetActive(false);

		GameUIManager.GetSharedInstance().RunBossCamera(boss, monsterObject.stringName, monsterObject.stringName, monsterObject.nType);
	}

	private bool IsMonsterLeft(int groupNumber)
	{
		List<GameObject> listMonsters = new List<GameObject>(CharacterManager.GetSharedInstance().GetListOfMonsters());
		listMonsters.AddRange(CharacterManager.GetSharedInstance().GetInvisibleMonsterList());

		foreach(GameObject monster in listMonsters)
		{
			if(groupNumber < 0 || groupNumber == monster.GetComponent<EnemyObject>().GetGroupNumber())
				return true;
		}

		return false;
	}

	public bool GetPauseState()
	{
		return bPause;
	}

	public void SetPauseState(bool pause)
	{
		bPause = pause;
	}

	public float GetLastTimeScale()
	{
		return fLastTimeScale;
	}

	public void SetLastTimeScale(float timeScale)
	{
		fLastTimeScale = timeScale;
	}

	public void PauseGame(bool pause)
	{
		Time.timeScale = pause ? 0.0f : fLastTimeScale;
	}

	public void ContinueGame()
	{
		GameUIManager.GetSharedInstance().PlayerResurrection();
		CharacterManager.GetSharedInstance().GetPlayerObject().ReviveCharacter();
		CharacterManager.GetSharedInstance().ContinueGame();
	}

	public float GetPositionLimitMax()
	{
		return fPositionLimitMax;
	}

	public float GetPositionLimitMin()
	{
		return fPositionLimitMin;
	}

	public float GetPositionLimitCurrentMin()
	{
		return fPositionLimitCurrentMin;
	}

	public void UpdateMinimumPosition()
	{
		fPositionLimitCurrentMin = fPositionLimitMin;
	}

	public void CheckCharacterPositionEvent()
	{
		float x = CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.x;

		foreach(int groupNumber in new List<int>(gameStageDataObject.dictionaryCharacterEventPositions.Keys))
		{
			CharacterEventPosition characterEventPosition = gameStageDataObject.IsCharacterEventPositionUsed(groupNumber);
			if(null != characterEventPosition && characterEventPosition.position.x <= x && BringInMonsterGroup(groupNumber))
			{
				characterEventPosition.bAlreadyUsed = true;
			}
		}
	}

	public void CheckSectorEvent(int groupNumber)
	{
		if(bStageCleared || IsMonsterLeft(groupNumber))
			return;

		for(int i = 0; i < gameStageDataObject.dictionaryStageSectorEvents.Count; i++)
		{
			StageSectorEvent stageSectorEvent = gameStageDataObject.IsStageSectorEventCleared(i);
			if(null != stageSectorEvent && groupNumber == stageSectorEvent.nClearGroup)
			{
				stageSectorEvent.bCleared = true;
			}
		}
		SetPositionLimits();

		if(false == gameStageDataObject.dictionaryCharacterEventPositions.ContainsKey(groupNumber + 1))
		{
			BringInMonsterGroup(groupNumber + 1);
		}

		if(false == IsMonsterLeft(-1))
		{
			bStageCleared = true;
			GameUIManager.GetSharedInstance().ProcessStageClear();
		}
	}

	public int GetAddingBlackSoulInGame()
	{
		return nAddingBlackSoulInGame;
	}

	public void SetAddingBlackSoulInGame(int count)
	{
		nAddingBlackSoulInGame = 0 == count ? 0 : nAddingBlackSoulInGame + count;
	}

	public DateTime GetGameStartTime()
	{
		return dateGameStart;
	}

	public string GetRemainGameTimeStr()
	{
		int remain = Math.Max(0, (int)(Constants.TIME_LIMIT_MODE_TIME_ATTACK - dPlayingTime));
		return (remain / 60) + ":" + (remain % 60).ToString("00");
	}

	public int GetIntegerPlayingTime()
	{
		return (int)dPlayingTime;
	}

	public double GetDoublePlayingTime()
	{
		return dPlayingTime;
	}
}
