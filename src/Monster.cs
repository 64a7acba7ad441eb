/*
 * Plain data records filled by the stage loader: one per placed monster, one per spawn group
 * listing monster keys, plus sector ranges, event positions and time-attack spawn points.
 */
using UnityEngine;
using System.Collections.Generic;


/*
* 몬스터 오브젝트
*/
public class MonsterObject
{
	public			string		stringName = string.Empty;
	public			int			nGroupNumber;
	public			int			nType;
	public			int			nBoss;
	public			Vector3		position;
	
	/// <summary>
	/// Stays -1 unless the loader reads a time attribute.
	/// </summary>
	public			float		fTime = -1f;
	
	public			string		stringStyleType = "A";
	public			int			nConcept = -1;
	public			float		fLevel = 1f;
	public			int			nStand = -1;
	public			int			nPercent = -1;
	public			int			nEventId = -1;			//-1이면 앵커 안띵김, 0 이면 도발을 처음에 하지 않는다.
	public			int			nSpawnEffect = -1;
	public			int			nDeathEffect = -1;
	public			float		fSpawnEffectTime;
	public			float		fDeathEffectTime;
	
	public			bool		bCaptureMonster;
}

/*
* 그룹
*/
public class MonsterGroupObject
{
	public			int			nGroupNumber;
	
	public			float		fTimeStart;
	public			float		fDuration;
	
	/// <summary>
	/// Holds keys into the stage's monster dictionary, and stays null until Init is called.
	/// </summary>
	public			List<int>	listMonsters;
	public			bool		bAlreadyUsed = false;
	
	public void Init()
	{
		listMonsters = new List<int>();
	}
}

public class StageSectorEvent
{
	public float positionBegin;
	public float positionEnd = 100;
	
	public int nClearGroup;
	public bool bCleared;
	public bool bAlreadyUsed;
}

public class CharacterEventPosition
{
	public Vector3 position;
	public bool bAlreadyUsed;
}

//시간 공격 에필요한 등장몬스터 위치
public class CharacterRegenPositionAtTimeAttack
{
	public Vector3 position;
}
