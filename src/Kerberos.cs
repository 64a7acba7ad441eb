/*
 * Kerberos adds a dash attack on top of the base enemy behaviour. CheckAttackRange prefers a melee
 * attack. At fireball range it starts the dash with a 1-in-150 chance per call, and AttackDash
 * arms bBossAttack. CheckBossAttack then moves through three animations: wind-up, a sideways
 * charge that ends on contact with the player or at a stage x limit, and a recovery. While it runs
 * it shows and removes two effect instances tracked by type in dictionaryEffectGameObjects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Kerberos : EnemyObject
{
	// Insepctor에서 해당 리스트 설정하도록 한다.
	public List<GameObject> listEffects;
	/// <summary>
	/// Parallel to listEffects: entry i is the parent transform for effect i. Both lists need
	/// entries at index 0 and 1.
	/// </summary>
	public List<Transform> listEffectParents;

	/// <summary>
	/// Holds at most one live instance per effect type. Key 0 is shown during the charge phase, and
	/// key 1 from the hit until the recovery animation ends.
	/// </summary>
	private Dictionary<int, GameObject> dictionaryEffectGameObjects = new Dictionary<int, GameObject>();
	
	bool bBossAttack;
	/// <summary>
	/// Signed x speed of the charge in units per second. It is negative when the player was at or
	/// left of Kerberos when the dash began.
	/// </summary>
	float fDirectionFactor;

	// Use this for initialization
	void Start ()
	{
		// The keys are seeded because RemovePlayingEffectWithType reads them with the indexer,
		// which throws on a key that is absent.
		dictionaryEffectGameObjects[0] = null;
		dictionaryEffectGameObjects[1] = null;
	}
	
	/// <summary>
	/// Returns true while the dash sequence owns the character and false when no dash is running or
	/// it has just finished. Phase changes happen only when the current animation's time reaches
	/// its length, except in the charge phase, which ends on contact or at the stage edge.
	/// </summary>
	protected override bool CheckBossAttack()
	{
		if (!bBossAttack)
			return false;

		// skill_01_1 is the wind-up. Once it finishes, the charge animation starts along with
		// effect 0.
		if (stringAnimationName.Equals("skill_01_1") && animation["skill_01_1"].length <= animation["skill_01_1"].time)
		{
			stringAnimationName = "skill_01_2";
			animation.CrossFade(stringAnimationName);
			ShowEffectWithType(0);
		}
		else if (stringAnimationName.Equals("skill_01_2"))
		{
			// Moves only along x at a constant speed, whatever the player's y or z.
			transform.position += new Vector3(Time.deltaTime * fDirectionFactor, 0, 0);

			Vector3 vectorDistance = CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position - transform.position;
			// Contact needs both a z gap within kAttackRangeZ and a full 3D distance within the
			// dash range constant.
			if (kAttackRangeZ >= Mathf.Abs(vectorDistance.z) && Constants.KerberosDashAttackRangeX >= vectorDistance.magnitude)
			{
				HitAction();

				PlayerObject playerObject = CharacterManager.GetSharedInstance().GetPlayerGameObject().GetComponent<PlayerObject>();
				// The push sign follows the side the player is on, so the player is driven away
				// from Kerberos along x.
				if (CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position.x > transform.position.x)
					playerObject.SetAttackDamage(Constants.KerberosDashAttackDamage, transform.position, Constants.KerberosDashAttackStatusEffect, Constants.KerberosDashAttackPushDistance);
				else
					playerObject.SetAttackDamage(Constants.KerberosDashAttackDamage, transform.position, Constants.KerberosDashAttackStatusEffect, -Constants.KerberosDashAttackPushDistance);
			}
			else if (GameStageManager.GetSharedInstance().GetPositionLimitMax() <= transform.position.x || GameStageManager.GetSharedInstance().GetPositionLimitMin() >= transform.position.x)
			{
				// Reaching a stage x limit ends the charge with the hit animation, but no damage
				// is dealt.
				HitAction();
			}
		}
		else if (stringAnimationName.Equals("skill_01_3") && animation["skill_01_3"].length <= animation["skill_01_3"].time)
		{
			// Recovery is over: effect 1 is removed and control goes back to normal AI on the next
			// tick.
			RemovePlayingEffectWithType(1);
			SetActionIdle();
			bBossAttack = false;

			return false;
		}

		// Also returns true during wind-up and recovery while their animations are still playing.
		return true;
	}

	void HitAction()
	{
		stringAnimationName = "skill_01_3";
		animation.CrossFade(stringAnimationName);
		RemovePlayingEffectWithType(0);
		ShowEffectWithType(1);
	}

	void AttackDash()
	{
		bBossAttack = true;
		stringAnimationName = "skill_01_1";
		animation.CrossFade(stringAnimationName);
		characterState = Constants.CHARACTER_STATE.CHARACTER_STATE_ATTACK;
		fAttackBeginTime = Time.time;
	}
	
	protected override bool CheckAttackRange()
	{
		// 근거리 공격을 우선으로 처리하도록 하자, 플레이어가 근거리 범위에 있으면 무조건 공격을 한다.
		if (IsWithinMeleeAttackRange(CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position))
		{
			RotateCharacterForDirection(CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position - transform.position, transform, true);
			
			Attack(true);
			
			return true;
		}
		else if (IsWithinFireballAttackRange(CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position))
		{
			// Range(0, 150) over integers returns 0 to 149, so a dash starts on about 1 in 150
			// calls made while the player stays in fireball range.
			int nRandom = UnityEngine.Random.Range(0, 150);
			if (nRandom == 0)
			{
				Vector3 vectorDirection = CharacterManager.GetSharedInstance().GetPlayerGameObject().transform.position - transform.position;
				RotateCharacterForDirection(vectorDirection, transform, true);

				fDirectionFactor = Constants.KerberosDashAttackSpeed;
				// Example: if the player is 3 units left of Kerberos, vectorDirection.x is -3, so
				// the factor becomes -KerberosDashAttackSpeed.
				if (0 >= vectorDirection.x)
					fDirectionFactor *= -1;
				
				AttackDash();
				
				return true;
			}
		}

		return false;
	}

	void RemovePlayingEffectWithType(int type)
	{
		// Safe to call when nothing of this type is showing. The slot is cleared before Destroy so
		// it never points at a destroyed object.
		if (null != dictionaryEffectGameObjects[type])
		{
			GameObject effectObject = dictionaryEffectGameObjects[type];
			dictionaryEffectGameObjects[type] = null;
			Destroy(effectObject);
			effectObject = null;
		}
	}

	void ShowEffectWithType(int type)
	{
		GameObject effectObject = Instantiate(listEffects[type], Vector3.zero, Quaternion.identity) as GameObject;
		effectObject.transform.parent = listEffectParents[type];
		effectObject.transform.localPosition = Vector3.zero;
		// Removing the previous instance after the new one is created still leaves only one
		// instance per type in the dictionary.
		RemovePlayingEffectWithType(type);
		dictionaryEffectGameObjects[type] = effectObject;

		// When Kerberos faces y ≈ 270, within 1 degree, the effect is turned to world yaw 180.
		// Otherwise it keeps the rotation it inherits from its parent.
		if (1.0f > Mathf.Abs(270 - gameObject.transform.eulerAngles.y))
			effectObject.transform.eulerAngles = new Vector3(0, 180, 0);
	}

	protected override void CheckAutoControl()
	{
		SetAutoControlIdle();

		PlayerObject playerObject = CharacterManager.GetSharedInstance().GetPlayerObject();
		if (null == playerObject || playerObject.IsDead() || false == playerObject.IsActive())
		{
			SetActionIdle();
			return;
		}
		
		fStatusDuration = 1.5f;
		
		if (false == CheckAttackRange())
		{
			float fMaxAttackRange;
			// Shooting-only enemies are limited by fireball reach. Others use their target-finding
			// reach.
			if (monsterInformation.listAttacks.Count == nNumberOfShootingOnlyTypeAttack)
				fMaxAttackRange = rangeAttackFireball.max;
			else
				fMaxAttackRange = rangeFindTarget.max;

			Vector3 distanceFromPlayer = playerObject.gameObject.transform.position - gameObject.transform.position;
			if (distanceFromPlayer.magnitude < fMaxAttackRange)
			{
				// Inside range it keeps its own x and matches the player's y and z, lining up on
				// the same lane rather than closing in. Outside range it moves straight to the
				// player.
				Vector3 vectorPositionTarget = new Vector3(gameObject.transform.position.x, playerObject.gameObject.transform.position.y, playerObject.gameObject.transform.position.z);
				SetPositionTarget(vectorPositionTarget);
			}
			else
			{
				SetPositionTarget(playerObject.gameObject.transform.position);
			}
		}
	}
}
