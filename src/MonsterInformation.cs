/*
 * Plain data classes for monster behaviour. MonsterInformation holds a monster's stats, movement
 * and attack ranges and a list of AttackInformation. Each AttackInformation holds a list of
 * AttackTimeInformation entries with the damage, timing, movement, fireball and effect data of one
 * attack. EvolveWeaponInformation tracks a weapon-evolution mission and its cost. None of the list
 * fields is created by these classes, so each stays null until other code fills it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterInformation
{
	public MonsterInformation()
	{
	}
	
	
	public int nHP 						= 100;
	public int	nCritical				= 0;
	public int	nCriticalDamage			= 0;
	public int	nEvasion				= 0;
	
	public float fMoveSpeed				= 1;
	public float fFindRangeZ			= 0.5f;

	//-- 공격 사거리
	public float fMinAttackRangeMelee	= 0;
	public float fMaxAttackRangeMelee	= 1;
	public float fMinAttackRangeFireball= 0;
	public float fMaxAttackRangeFireball= 3;
	
	public int nCCLevel					= 0;
	
	public List<AttackInformation> listAttacks;
}

public class AttackInformation
{
	public float fMoveDistance			= 0;
	public float fMoveTiming			= 0;
	
	public int		nStatusEffect		= 0;
	
	//-- 데미지, 이펙트 등등 공격 정보
	public List<AttackTimeInformation> listAttackTimes;
}

public class EvolveWeaponInformation
{
	public int		nWeaponType;
	public string	targetMonster	= string.Empty;
	
	/// <summary>
	/// missionType starts as MISSION_TYPE.NONE, which is 0.
	/// </summary>
	public Constants.MISSION_TYPE missionType;
	public string					missionText = string.Empty;
	public int						nTargetStage;
	
	public int						nMissionProgress;
	public int						nMissionGoal;
	
	public int						nNeedGoodsValue;
	public string					needGoodsType = "Gold";
}

public class AttackTimeInformation
{
	public float fMinAttackRangeMelee	= 0;
	public float fMaxAttackRangeMelee	= 1;
	public float fSightRangeZ			= 0.5f;
	
	public float fBeginTime				= 0;
	public float fEndTime				= 0.3f;
	public float fEffectTime			= 0;
	
	public string stringSound			= string.Empty;
	public int		nAttackDirection	= 0;
	
	//-- 캐릭터를 밀치는 거리
	public float fPushDistance			= 0;
	
	//-- 일정시간안에 Distance만큼 액터를 이동시킨다.
	public float fMoveDistance			= 0;
	public float fMoveTime				= 0;
	public float fMoveDuration			= 0;
	
	public int nDamage					= 1;	
	
	public int nFireballType			= -1;
	public float fFireballRadius		= 0.5f;
	public float fFireballSpeed			= 1;
	public bool	bJump					= false;

	public int  nEffectType				= -1;
	public float fSoundTime;
}
