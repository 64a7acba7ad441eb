/*
 * Holds the battle's heroes, angels and monsters: player input, swapping, skill cooldowns, safe
 * movement and the monster count. One per battle scene, stored in Awake (null until then).
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterManager : MonoBehaviour {

	static CharacterManager sharedInstance = null;

	public static CharacterManager GetSharedInstance()
	{
		return sharedInstance;
	}

	void Awake()
	{
		sharedInstance = this;
	}

	public GameObject GetPlayerGameObject()
	{
		return null;
	}

	public PlayerObject GetPlayerObject()
	{
		return null;
	}

	public GameObject GetAngelFirstGameObject()
	{
		return null;
	}

	public GameObject GetAngelSecondGameObject()
	{
		return null;
	}

	public void SwapPlayers()
	{
	}

	public void ContinueGame()
	{
	}

	public void AttackSpecial()
	{
	}

	public void AttackEnd(bool isOneShot)
	{
	}

	public void Skill1()
	{
	}

	public void Skill2()
	{
	}

	public void Skill3()
	{
	}

	public void UseHPPotion()
	{
	}

	public float GetPlayerSkillCoolTimer(int type, string characterName)
	{
		return 0;
	}

	public void SetPlayerSkillCoolTimer(int type, float time, string characterName)
	{
	}

	public Vector3 GetSafeCharacterPosition(Vector3 positionCurrent, Vector3 positionDelta)
	{
		return Vector3.zero;
	}

	public bool CheckRaycast(Vector3 position)
	{
		return false;
	}

	public List<GameObject> GetListOfMonsters()
	{
		return null;
	}

	public List<GameObject> GetUnvisibleMonsterList()
	{
		return null;
	}

	public bool NoMonsterShowing()
	{
		return false;
	}

	public int GetLiveMonsterCounter()
	{
		return 0;
	}

	public void MonsterIsDead(EnemyObject enemy, int groupNumber)
	{
	}

	public int GetLastKilledMonsterBeforeBossScene()
	{
		return 0;
	}

	public void PlaySpawnMonsterSound(int monsterType)
	{
	}

	public bool GetIsMovingBeforeBossScene()
	{
		return false;
	}

	public void ResetMovingBeforeBossSceneFlag()
	{
	}
}
