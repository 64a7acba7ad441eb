/*
 * Holds the battle's heroes, angels and monsters: player input, swapping, skill cooldowns, safe
 * movement and the monster count. One per battle scene, stored in Awake (null until then).
 * Start makes both heroes from GameInformationStorage ("Player1" is the chosen character, "Player2"
 * the other, hidden until a swap) and every monster of the stage data, hidden in the invisible list
 * until GameStageManager activates its group. Live monsters stay in the monster list until they die;
 * each death is counted by grade, and in time attack the field is filled up again.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterManager : MonoBehaviour {

	static CharacterManager sharedInstance = null;

	public static CharacterManager GetSharedInstance()
	{
		return sharedInstance;
	}

	private PlayerObject[]	players = new PlayerObject[2];
	private GameObject[]	angels = new GameObject[2];
	private int		nCurrentPlayer = 0;

	private Dictionary<string, float[]>	dictionarySkillCoolTimers = new Dictionary<string, float[]>();

	private List<GameObject>	listMonsters = new List<GameObject>();
	private List<GameObject>	listInvisibleMonsters = new List<GameObject>();
	private int		nLastKilledMonsterGroup;
	private bool	bIsMovingBeforeBossScene;

	void Awake()
	{
		sharedInstance = this;
	}

	void Start()
	{
		GameInformationStorage GIS = GameInformationStorage.GetSharedInstance();
		GameStageDataObject stageData = GameStageManager.GetSharedInstance().GetGameStageDataObject();

		CharacterType typeFirst = GIS.GetCurrentCharacterType();
		for(int i = 0; i < 2; i++)
		{
			CharacterType type = 0 == i ? typeFirst : (CharacterType)(1 - (int)typeFirst);
			List<int> skills = CharacterType.AMOS == type ? GIS.GetAmosSkillList() : GIS.GetAndraSkillList();
			CharacterInformation info = GIS.GetCharacterInformation(type);

			GameObject go = Instantiate(Resources.Load("Prefebs/2_Character/" + (CharacterType.AMOS == type ? "Amos" : "Andra")), stageData.positionSpawnPlayer, Quaternion.identity) as GameObject;
			PlayerObject player = go.GetComponent<PlayerObject>();
			player.SetCharacterName("Player" + (i + 1));
			player.InitCharacterWithTypeAndID((int)type, (int)type);
			player.SetCharacterStats(info.nAttack, info.nHP, info.nEvasion, info.nCritical, info.nCriticalDamage, info._currentWeapon, GIS.GetWeaponList(type)[info._currentWeapon], info._currentAngel, info.nWeaponSkinType);
			player.InitSkillCoolTime(skills[0], skills[1], skills[2]);
			if(1 == i)
				GIS.SetSecondPlayerSkills(skills[0], skills[1], skills[2]);
			players[i] = player;
			dictionarySkillCoolTimers[player.GetCharacterName()] = new float[]{-1f, -1f, -1f};

			angels[i] = new GameObject("Angel" + (i + 1));
			angels[i].transform.position = go.transform.position;
			angels[i].AddComponent<Angel>().SetTargetTransform(go.transform);

			go.SetActive(0 == i);
			angels[i].SetActive(0 == i);
		}
		GIS.SetPlayerFirst(players[0]);
		GIS.SetPlayerSecond(players[1]);

		foreach(KeyValuePair<int, MonsterObject> pair in stageData.dictionaryMonsterObjects)
		{
			MakeMonster(pair.Key, pair.Value, pair.Value.position);
		}
	}

	// A hidden monster of the stage data, in both lists until its group comes in.
	private EnemyObject MakeMonster(int key, MonsterObject monsterObject, Vector3 position)
	{
		GameObject go = Instantiate(Resources.Load("Prefebs/4_Monster/" + monsterObject.stringName), position, Quaternion.identity) as GameObject;
		go.AddComponent<AnimSoundEventListener>();
		EnemyObject enemy = go.GetComponent<EnemyObject>();
		enemy.InitCharacterWithID(key);
		enemy.SetCharacterName(monsterObject.stringName);
		enemy.SetInfoAndLevel(GameInformationStorage.GetSharedInstance().GetMonsterInformationWithName(monsterObject.stringName), monsterObject.fLevel, monsterObject.nType, monsterObject.bCaptureMonster);
		enemy.SetGroupNumber(monsterObject.nGroupNumber);
		enemy.SetSpawnPosition(position);
		enemy.SetSpawnTime(monsterObject.fTime);
		enemy.nSpawnEffect = monsterObject.nSpawnEffect;
		enemy.fSpawnEffectTime = monsterObject.fSpawnEffectTime;
		enemy.nDeathEffect = monsterObject.nDeathEffect;
		enemy.fDeathEffectTime = monsterObject.fDeathEffectTime;
		go.SetActive(false);

		listMonsters.Add(go);
		listInvisibleMonsters.Add(go);
		return enemy;
	}

	void Update()
	{
		foreach(float[] timers in dictionarySkillCoolTimers.Values)
		{
			for(int i = 0; i < timers.Length; i++)
			{
				if(0f <= timers[i])
					timers[i] -= Time.deltaTime;
			}
		}
	}

	public GameObject GetPlayerGameObject()
	{
		return players[nCurrentPlayer].gameObject;
	}

	public PlayerObject GetPlayerObject()
	{
		return players[nCurrentPlayer];
	}

	public GameObject GetAngelFirstGameObject()
	{
		return angels[0];
	}

	public GameObject GetAngelSecondGameObject()
	{
		return angels[1];
	}

	// The incoming hero takes the outgoing one's place and facing; only the current hero and its angel show.
	public void SwapPlayers()
	{
		PlayerObject outgoing = players[nCurrentPlayer];
		nCurrentPlayer = 1 - nCurrentPlayer;
		PlayerObject incoming = players[nCurrentPlayer];

		incoming.transform.position = outgoing.transform.position;
		incoming.transform.rotation = outgoing.transform.rotation;
		incoming.SetPositionTarget(outgoing.transform.position);
		outgoing.gameObject.SetActive(false);
		angels[1 - nCurrentPlayer].SetActive(false);
		incoming.gameObject.SetActive(true);
		angels[nCurrentPlayer].SetActive(true);
	}

	// Ends a pause (the pause popup's play).
	public void ContinueGame()
	{
		GameStageManager.GetSharedInstance().SetPauseState(false);
		GameStageManager.GetSharedInstance().PauseGame(false);
	}

	public void MovePlayer(Vector3 heading)
	{
		bIsMovingBeforeBossScene = true;
		GetPlayerObject().MoveCharacter(heading);
	}

	public void AttackSpecial()
	{
		GetPlayerObject().AttackSpecial();
	}

	public void AttackEnd(bool isOneShot)
	{
		GetPlayerObject().AttackSpecialEnd(isOneShot);
	}

	public void Skill1()
	{
		GetPlayerObject().Skill(0);
	}

	public void Skill2()
	{
		GetPlayerObject().Skill(1);
	}

	public void Skill3()
	{
		GetPlayerObject().Skill(2);
	}

	// A potion fills the hero's HP.
	public void UseHPPotion()
	{
		GetPlayerObject().IncreaseHP(GetPlayerObject().GetHPMax());
	}

	public float GetPlayerSkillCoolTimer(int type, string characterName)
	{
		return dictionarySkillCoolTimers[characterName][type];
	}

	public void SetPlayerSkillCoolTimer(int type, float time, string characterName)
	{
		dictionarySkillCoolTimers[characterName][type] = time;
	}

	// Where a point over a wall is reached the move is refused; x stays within the stage limits,
	// except that something already outside them is not pulled in.
	public Vector3 GetSafeCharacterPosition(Vector3 positionCurrent, Vector3 positionDelta)
	{
		Vector3 position = positionCurrent + positionDelta;
		float min = Mathf.Min(GameStageManager.GetSharedInstance().GetPositionLimitMin(), positionCurrent.x);
		float max = Mathf.Max(GameStageManager.GetSharedInstance().GetPositionLimitMax(), positionCurrent.x);
		position.x = Mathf.Clamp(position.x, min, max);

		if(!CheckRaycast(position + Vector3.up * 5f))
			return positionCurrent;

		return position;
	}

	// False where a ray down from the point meets a wall mesh.
	public bool CheckRaycast(Vector3 position)
	{
		RaycastHit hit;
		return !(Physics.Raycast(position, Vector3.down, out hit, 10f) && hit.collider.gameObject.name.StartsWith("CollMesh"));
	}

	public List<GameObject> GetListOfMonsters()
	{
		return listMonsters;
	}

	public List<GameObject> GetInvisibleMonsterList()
	{
		return listInvisibleMonsters;
	}

	public bool NoMonsterShowing()
	{
		foreach(GameObject monster in listMonsters)
		{
			if(monster.activeSelf)
				return false;
		}
		return true;
	}

	public int GetLiveMonsterCounter()
	{
		return listMonsters.Count;
	}

	public void MonsterIsDead(EnemyObject enemy, int groupNumber)
	{
		listMonsters.Remove(enemy.gameObject);
		listInvisibleMonsters.Remove(enemy.gameObject);
		nLastKilledMonsterGroup = groupNumber;
		GameInformationStorage.GetSharedInstance().IncreaseNumberOfMonstersKilled(enemy.GetMonsterType());

		if(Constants.GAME_TYPE.TIMEATTACK == GameInformationStorage.GetSharedInstance().GetGameType())
			RegenMonsters(enemy.GetCharacterID());

		GameStageManager.GetSharedInstance().CheckSectorEvent(groupNumber);
	}

	// Time attack: the fallen kind comes back at the time-attack positions until the field is full again.
	// Each comes in as a new entry of the stage data, so entries less live monsters count the kills.
	private void RegenMonsters(int key)
	{
		GameStageDataObject stageData = GameStageManager.GetSharedInstance().GetGameStageDataObject();
		List<CharacterRegenPositionAtTimeAttack> positions = new List<CharacterRegenPositionAtTimeAttack>(stageData.GetTimeAttackMonsterPositionDictionary().Values);
		while(listMonsters.Count < Constants.MAX_NUM_OF_MONSTERS_TIME_ATTACK)
		{
			int newKey = stageData.dictionaryMonsterObjects.Count;
			stageData.dictionaryMonsterObjects.Add(newKey, stageData.dictionaryMonsterObjects[key]);
			EnemyObject enemy = MakeMonster(newKey, stageData.dictionaryMonsterObjects[key], positions[Random.Range(0, positions.Count)].position);
			listInvisibleMonsters.Remove(enemy.gameObject);
			enemy.ActivateMonster();
		}
	}

	public int GetLastKilledMonsterBeforeBossScene()
	{
		return nLastKilledMonsterGroup;
	}

	public void PlaySpawnMonsterSound(int monsterType)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName(2 > monsterType ? "MonsterRegen_S" : (2 == monsterType ? "MonsterRegen_M" : "MonsterRegen_L"));
	}

	public bool GetIsMovingBeforeBossScene()
	{
		return bIsMovingBeforeBossScene;
	}

	public void ResetMovingBeforeBossSceneFlag()
	{
		bIsMovingBeforeBossScene = false;
	}
}
