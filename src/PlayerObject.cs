/*
 * Runs one hero as a state machine held in characterState. Public calls such as MoveCharacter,
 * SetDashOn, Attack, AttackSpecial, Skill and SetAttackDamage change the state and pick an
 * animation, and Update moves that state forward each frame. Movement is target based: callers set
 * positionTarget, and Update eases toward it through CharacterManager's safe-position check and
 * the stage limits in CheckPositionForSectorEvent. Attacks and skills choose a step from timing
 * tables in GameInformationStorage and rearm its ready flags, then Update fires that step's
 * effects, sounds, slow motion, slide and hits by the time elapsed since fAttackTime.
 * InitCharacter or InitCharacterWithTypeAndID must run before any attack, because they load
 * listAttacks and listSkills.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerObject : MonoBehaviour
{
	private GameInformationStorage GIS;
	
	/// <summary>
	/// Combo tables for normal attacks and skills, indexed by table and then by step through
	/// _attacklist; the ready flags on their timing entries are set and cleared by this class.
	/// </summary>
	private List<CharacterAttackInformationList> listAttacks;
	private List<CharacterAttackInformationList> listSkills;
	
	/// <summary>
	/// Set when an attack or skill step starts; Update lets the first timing entry still ready to
	/// move consume it to load the slide, so only one slide is set up per step.
	/// </summary>
	private bool bSlindingAttackReadyToSet		= false;
	/// <summary>
	/// Raised for one second after getting up; within this class only GetFlagIgnoreDamageAtGetUp
	/// reads it.
	/// </summary>
	private bool bIgnoreDamageAtGetUp;

	private int nID;
	private int nCharacterType;
	
	private CharacterType _characterType;
	
	private Constants.CHARACTER_STATE 	characterState;
	
	/// <summary>
	/// Critical chance, critical damage and evasion are percentages, rolled against Random.Range(0,
	/// 100) or used as a multiplier.
	/// </summary>
	private int nCritical;
	private int nCriticalDamage;
	private int nEvasion;
	
	/// <summary>
	/// Skill 0's opening slide only targets monsters closer than 8 units, and it stops 1 unit short
	/// of the one it targets.
	/// </summary>
	private float fSkill1MaxDistance	= 8f;
	private float fSkill1MonsterDistance = 1f;
	
	private float fSpeedCurrent;
	public float fSpeed					= 2.05f;
	public int nHPMax					= 10;
	public int nHP						= 10;
	
	private Vector3 positionTarget;
	
	/// <summary>
	/// Default cooldowns in seconds, copied into fSkillCoolTimeCounterMax in Awake and used until
	/// InitSkillCoolTime replaces them.
	/// </summary>
	private float kSkillCoolTimeMax1    = 5f;
	private float kSkillCoolTimeMax2    = 5f;
	private float kSkillCoolTimeMax3    = 5f;
	public int nCharacterSkinType		= Constants.NO_EQUIP_SKIN;
	
	
	private string stringName 			= string.Empty;
	private string nickName 			= string.Empty;
	
	private bool bActive				= true;
	
	
	private int nAttack					= 1;
	private int nGoldBonus				= 100;
	
	/// <summary>
	/// Dash speed is fSpeed times this factor, 2.05 * 5.5 = 11.275 with the defaults; the dash
	/// direction is scaled by 3.3 sideways, or by 2.5 when it has a depth component.
	/// </summary>
	private float fSpeedDashFactor		= 5.5f;
	private float fDistanceDashHorizontal	= 3.3f;
	private float fDistanceDashVertical		= 2.5f;
	/// <summary>
	/// Time left in the dash pose, during which Update returns early; a negative value means no
	/// hold is running.
	/// </summary>
	private float fDashHoldTime			= -1f;
	private float fDashHoldTimeDefault	= 0.13f;
	/// <summary>
	/// Seconds until another dash is allowed; SetDashOn sets it to 1 and Update counts it down.
	/// </summary>
	private float fDashCoolTime			= -1f;
	
	/// <summary>
	/// Index of the current attack or skill table and of the step within it; -1 before the first
	/// attack.
	/// </summary>
	private int nAttackType;
	private int nAttackCount			= -1;
	
	private string stringAnimationName 	= "idle";
	
	/// <summary>
	/// True while the combo is a chain of normal attacks and false after a skill; it chooses the
	/// table in Update and the animation prefix in GetAttackName.
	/// </summary>
	private bool bIsAttackNotSkill 		= false;
	private bool bAttackSpecialButtonDown = false;
	/// <summary>
	/// Time.time when the current step began; the next press must come within one second of it to
	/// chain, and every timing entry is measured from it.
	/// </summary>
	private float fAttackTime;
	
	/// <summary>
	/// Percentage applied to every outgoing hit; 100 leaves damage unchanged and 150 multiplies it
	/// by 1.5.
	/// </summary>
	private int nComboBonus				= 100;
	
	
	
	/// <summary>
	/// Slide of the current step: total X and Z distance, start time and duration measured from
	/// fAttackTime, and how far each axis has already moved. An already-moved value of 100 marks
	/// that axis as finished.
	/// </summary>
	private float fSlidingAttackDistanceX		= 0f;
	private float fSlidingAttackDistanceZ		= 0f;
	private float fSlidingAttackBeginTime		= 0f;
	private float fSlidingAttackDuration		= 0f;
	private float fSlidingAttackDistanceAlreadyMovedX	= 100f;
	private float fSlidingAttackDistanceAlreadyMovedZ	= 100f;
	
	
	
	/// <summary>
	/// Next normal-attack table to use; GetCurrentAttackTypeAndIncreaseByOne advances it and wraps
	/// it.
	/// </summary>
	private int nCurrentAttackType				= 0;
	
	private float[] fSkillCoolTimeCounterMax;

	/// <summary>
	/// Chance in percent of a second, push-free hit on the same enemy after each hit that lands.
	/// </summary>
	private float fBonusAttackPercent = 0f;

    /// <summary>
    /// Counts frames between multiplayer transform sends.
    /// </summary>
    private int nFrameCount             = 0;
    private int nFrameMaxCount          = 10;

    [HideInInspector]
    public GameObject closestMonster;

    public List<GameObject> listWeapons;
    public List<GameObject> listEvolvedWeapons;
    public List<GameObject> listWeaponSkins;

    /// <summary>
    /// Marks a remote opponent's copy; such a copy neither moves the camera nor sends its
    /// transform.
    /// </summary>
    private bool bIsEnemyPlayer;
    
	/// <summary>
	/// Hides every weapon, evolved weapon and weapon skin so SetCharacterStats can show only the
	/// chosen one. It also turns the hero right at yaw 90 and parks positionTarget on the current
	/// position so Update does not start moving.
	/// </summary>
	void Awake()
	{
		Debug.Log("PlayerObject Awake");
		
		GIS	= GameInformationStorage.GetSharedInstance();
		
		
		for (int i = 0; i < listWeapons.Count; i++)
		{
			listWeapons[i].gameObject.SetActive(false);
		}
		
		for (int i = 0; i < listEvolvedWeapons.Count; i++)
		{
			listEvolvedWeapons[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < listWeaponSkins.Count; i++)
		{
			listWeaponSkins[i].gameObject.SetActive(false);
		}
		
		
		fSpeedCurrent	= fSpeed;
		positionTarget	= gameObject.transform.position;
		
		transform.rotation  = Quaternion.Euler (transform.rotation.eulerAngles.x, 90f, 0f);
		
		fSkillCoolTimeCounterMax	= new float[3];
		fSkillCoolTimeCounterMax[0]	= kSkillCoolTimeMax1;
		fSkillCoolTimeCounterMax[1]	= kSkillCoolTimeMax2;
		fSkillCoolTimeCounterMax[2]	= kSkillCoolTimeMax3;
	}
	
	/// <summary>
	/// Each cooldown is the base time minus the per-level reduction times the skill level, taken
	/// from the amos tables for CHARACTER_AM and from the andra tables otherwise. For example, a
	/// base of 10 with a reduction of 0.5 at level 4 gives 8 seconds. It reads _characterType, so
	/// InitCharacter should run first.
	/// </summary>
	public void InitSkillCoolTime(int skill1, int skill2, int skill3)
	{
		fSkillCoolTimeCounterMax[0]	= _characterType == CharacterType.AMOS ? Constants.amosCoolTime[0] - Constants.amosIncreaseCoolTime[0] * skill1 : Constants.andraCoolTime[0] - Constants.andraIncreaseCoolTime[0] * skill1;
		fSkillCoolTimeCounterMax[1]	= _characterType == CharacterType.AMOS ? Constants.amosCoolTime[1] - Constants.amosIncreaseCoolTime[1] * skill2 : Constants.andraCoolTime[1] - Constants.andraIncreaseCoolTime[1] * skill2;
		fSkillCoolTimeCounterMax[2]	= _characterType == CharacterType.AMOS ? Constants.amosCoolTime[2] - Constants.amosIncreaseCoolTime[2] * skill3 : Constants.andraCoolTime[2] - Constants.andraIncreaseCoolTime[2] * skill3;
	}
	
	private void InitAttackObjects()
	{
		listAttacks	= GIS.dictionaryCharacterAttackList[nCharacterType];
	}
	
	private void InitSkillObjects()
	{
		listSkills	= GIS.dictionaryCharacterSkillList[nCharacterType];
	}
	
	void Start()
	{
		
		
	}
	
	private float GetAngleFromEast(Vector3 heading)
	{
		Vector2 north	= new Vector2( 0, 0 );
		Vector2 me	= new Vector2(heading.x, heading.z);
		float angle = Vector2.Angle(north, me);
		
		Vector3 cross = Vector3.Cross(north, me);
		if (cross.z > 0)
			angle = 360 - angle;
		return angle;
	}
	
	/// <summary>
	/// Turns the hero only when the horizontal heading opposes the current facing, so a heading
	/// with zero x keeps the facing. Yaw is only ever set to 90 (right) or 270 (left), which
	/// IsLookingRight and IsLookingLeft test to within one degree.
	/// </summary>
	private void RotateCharacterForDirection(Vector3 heading)
	{
		if (heading.x > 0f && IsLookingLeft(gameObject.transform))
		{
			transform.rotation = Quaternion.Euler (transform.rotation.eulerAngles.x, 90f, 0f);
		}
		else if (heading.x < 0f && IsLookingRight(gameObject.transform))
		{
			transform.rotation = Quaternion.Euler (transform.rotation.eulerAngles.x, 270f, 0f);
		}
	}
	
	/// <summary>
	/// Only an active hero in idle or run can take new movement, attacks or skills; death clears
	/// bActive.
	/// </summary>
	public bool IsAvailable()
	{
		return (bActive &&
				(Constants.CHARACTER_STATE.CHARACTER_STATE_IDLE == characterState 
					|| Constants.CHARACTER_STATE.CHARACTER_STATE_RUN == characterState));
	}
	
	/// <summary>
	/// True while an attack, special attack or skill clip has not reached its length. Once the clip
	/// time passes its length the state stays the same but this returns false, which lets Update
	/// reach the special-attack end or the idle reset.
	/// </summary>
	private bool IsAttacking()
	{
		return ((animation [stringAnimationName].length > animation [stringAnimationName].time)
				&&
				 (characterState == Constants.CHARACTER_STATE.CHARACTER_STATE_ATTACK_SPECIAL || characterState == Constants.CHARACTER_STATE.CHARACTER_STATE_ATTACK || Constants.CHARACTER_STATE.CHARACTER_STATE_SKILL == characterState));
	}
	
	public void SetPositionTarget(Vector3 pos)
	{
		positionTarget	= pos;
	}
	
	/// <summary>
	/// The target is a point speed units along heading from the current position; Update then eases
	/// toward it.
	/// </summary>
	private void SetPositionTargetWithHeading(Vector3 heading, float speed)
	{
		positionTarget	= gameObject.transform.position + heading * speed;
	}
	
	/// <summary>
	/// nCharacterType comes out as 1 for either character type, so the tables load from key 1 here;
	/// InitCharacterWithTypeAndID takes the key directly.
	/// </summary>
	public void InitCharacter(CharacterType type)
	{
		_characterType = type;
		nCharacterType	= (_characterType == CharacterType.AMOS ? 1 : 1);
		
		InitAttackObjects();
		InitSkillObjects();
	}

    public void InitCharacterWithTypeAndID(int type, int characterID)
    {
        nCharacterType = type;
        nID = characterID;

        InitAttackObjects();
        InitSkillObjects();
    }

    /// <summary>
    /// Sets HP and max HP to the same value, then shows the weapon. A weaponSkin of 2000 switches
    /// to skin type 1, and skin type 2 shows only the first weapon skin. The weapon number becomes
    /// a two-digit, one-based code, so weapon 3 gives "04" and weapon 9 gives "10". A weaponLevel
    /// above 999 uses the evolved list and the prefix "W04C_", otherwise "W04_"; every weapon-bone
    /// child whose name contains the prefix is enabled, and "W04_" does not match the "W04C_"
    /// children.
    /// </summary>
    public void SetCharacterStats(int attack, int hp, int ev, int cri, int criDamage, int weapon, int weaponLevel, int angel, int weaponSkin)
    {
        nAttack = attack;
        nHP = hp;
        nHPMax = hp;
        nEvasion = ev;
        nCritical = cri;
        nCriticalDamage = criDamage;


        if (weaponSkin == 2000)
        {
            nCharacterSkinType = 1;
        }

        string weaponNumberString = weapon < 9 ? "0" + (weapon + 1) : (weapon + 1).ToString();

        string weaponType = string.Empty;

        if (nCharacterSkinType != 2)
        {
            if (weaponLevel > 999)
            {
                listEvolvedWeapons[weapon].SetActive(true);

                weaponType = "W" + weaponNumberString + "C_";
            }
            else
            {
                listWeapons[weapon].SetActive(true);

                weaponType = "W" + weaponNumberString + "_";
            }

            // processing weapon clone for second hands
            if (nCharacterType == 0)
            {
                for (int i = 0; i < transform.FindChild("C_W_bone_001").childCount; i++)
                {
                    if (transform.FindChild("C_W_bone_001").GetChild(i).gameObject.name.Contains(weaponType))
                    {
                        transform.FindChild("C_W_bone_001").GetChild(i).gameObject.SetActive(true);
                    }
                }

                for (int i = 0; i < transform.FindChild("L_W_bone_001").childCount; i++)
                {
                    if (transform.FindChild("L_W_bone_001").GetChild(i).gameObject.name.Contains(weaponType))
                    {
                        transform.FindChild("L_W_bone_001").GetChild(i).gameObject.SetActive(true);
                    }
                }
            }

            // The right-hand bone is searched for every character type.
            for (int i = 0; i < transform.FindChild("R_W_bone_001").childCount; i++)
            {
                if (transform.FindChild("R_W_bone_001").GetChild(i).gameObject.name.Contains(weaponType))
                {
                    transform.FindChild("R_W_bone_001").GetChild(i).gameObject.SetActive(true);
                }
            }
        }
        else
        {
            listWeaponSkins[0].SetActive(true);
        }
    }
	
	public int GetGoldBonus()
	{
		return nGoldBonus;
	}
	
	public CharacterType GetCharacterType()
	{
		return _characterType;
	}

    public int GetCharacterID()
    {
        return nID;
    }
	
	public void SetCharacterName(string characterName)
	{
		stringName	= characterName;
	}
	
	public string GetCharacterName()
	{
		return stringName;
	}
	
	public void SetNickname(string nick)
	{
		nickName	= nick;
	}
	
	public string GetNickname()
	{
		return nickName;
	}
	
	public void SetActive(bool active)
	{
		bActive = active;
	}
	
	public bool IsActive()
	{
		return bActive;
	}
	
	/// <summary>
	/// Also resets the current speed, so a dash in progress loses its boosted speed.
	/// </summary>
	public void SetSpeed(float speed)
	{
		fSpeed	= speed;
		fSpeedCurrent	= fSpeed;
	}
	
	/// <summary>
	/// Ignored unless the hero is idle or running and is not dead, down, standing up or dashing. At
	/// the default speed a unit heading puts the target 2.05 units ahead.
	/// </summary>
	public void MoveCharacter(Vector3 heading)
	{
		if ( !(IsAvailable()) || IsDead() || IsDown() || IsStandingUp() )
		{
			return;
		}
		
		if (characterState == Constants.CHARACTER_STATE.CHARACTER_STATE_DASH)
		{
			return;
		}
		SetPositionTargetWithHeading(heading, fSpeedCurrent);
	}
	
	/// <summary>
	/// Allowed from any living state that is not down or standing up, including mid-attack, once
	/// the 1-second cooldown has run out. It clears attached attack effects and any pending slide.
	/// With a depth component it picks dash_02 or dash_03 by facing and uses the shorter 2.5 scale;
	/// otherwise it plays dash_01_2 with 3.3. The target is the direction times that scale, reached
	/// at the boosted speed.
	/// </summary>
	public void SetDashOn(Vector3 direction)
	{
		if ( IsDead() || IsDown() || IsStandingUp() )
		{
			return;
		}
		
		if (0f < fDashCoolTime)
		{
			return;
		}
		
		KillEffects();
		
		fSlidingAttackDistanceX	= 0f;
		fSlidingAttackDistanceZ = 0f;
		
		fDashCoolTime	= 1f;
		
		string	nextAnimationName	= "dash_01_2";
		float	nextHorizontalDistance	= fDistanceDashHorizontal;
		
		fDashHoldTime	= fDashHoldTimeDefault;
		
		
		if (0f < direction.z)
		{
			if (IsLookingLeft(gameObject.transform))
			{
				nextAnimationName	= "dash_02";
				nextHorizontalDistance	= fDistanceDashVertical;
			}
			else if (IsLookingRight(gameObject.transform))
			{
				nextAnimationName	= "dash_03";
				nextHorizontalDistance	= fDistanceDashVertical;
			}
		}
		else if (0f > direction.z)
		{
			if (IsLookingLeft(gameObject.transform))
			{
				nextAnimationName	= "dash_03";
				nextHorizontalDistance	= fDistanceDashVertical;
			}
			else if (IsLookingRight(gameObject.transform))
			{
				nextAnimationName	= "dash_02";
				nextHorizontalDistance	= fDistanceDashVertical;
			}
		}
		
		stringAnimationName	= nextAnimationName;
		
		
		animation.CrossFade(stringAnimationName);
		
		gameObject.GetComponent<AudioSource>().Stop();
		
		characterState	= Constants.CHARACTER_STATE.CHARACTER_STATE_DASH;
		
		fSpeedCurrent	= fSpeed * fSpeedDashFactor;
		
		SetPositionTargetWithHeading(direction, nextHorizontalDistance);
	}
	
	/// <summary>
	/// Refuses while dead, dashing or while an attack clip is still running, so callers that must
	/// force idle set characterState to IDLE first. Otherwise it stops at the current position,
	/// restores normal speed and plays idle.
	/// </summary>
	public void SetActionIdle()
	{
		if (characterState == Constants.CHARACTER_STATE.CHARACTER_STATE_DEATH || IsAttacking()
			|| characterState == Constants.CHARACTER_STATE.CHARACTER_STATE_DASH
		)
		{
			return;
		}
		
		stringAnimationName	= "idle";
		animation.CrossFade(stringAnimationName);
		
		gameObject.GetComponent<AudioSource>().Stop();
		
		positionTarget	= gameObject.transform.position;
		fSpeedCurrent	= fSpeed;
		
		characterState = Constants.CHARACTER_STATE.CHARACTER_STATE_IDLE;
	}
	
	/// <summary>
	/// Knockdown stops movement and plays knockdown_01; Update stands the hero up when the clip
	/// ends.
	/// </summary>
	public void MakeCharacterFalldown()
	{
		positionTarget	= gameObject.transform.position;
		fSpeedCurrent	= fSpeed;
		
		characterState = Constants.CHARACTER_STATE.CHARACTER_STATE_DOWN;
		
		stringAnimationName	= "knockdown_01";
		animation.CrossFade(stringAnimationName);
		
		gameObject.GetComponent<AudioSource>().Stop();
	}
	
	/// <summary>
	/// Update switches to idle and grants one second of the ignore-damage flag when getup_01 ends.
	/// </summary>
	public void MakeCharacterStandup()
	{
		characterState = Constants.CHARACTER_STATE.CHARACTER_STATE_STANDING_UP;
		
		stringAnimationName	= "getup_01";
		animation.CrossFade(stringAnimationName);
		
		gameObject.GetComponent<AudioSource>().Stop();
	}

    /// <summary>
    /// The first value is always replaced; the range is the entry's melee min and max, compared
    /// with the full 3D distance to each enemy.
    /// </summary>
    public RangeAttribute GetAttackRange(CharacterAttackTimeInformation attackTimeInfo)
    {
        RangeAttribute returnValue = new RangeAttribute(0f, 2f);

        returnValue = new RangeAttribute(attackTimeInfo.fMinAttackRangeMelee, attackTimeInfo.fMaxAttackRangeMelee);

        return returnValue;
    }
	
	/// <summary>
	/// Removes child objects whose names contain "Normal_" or "Skill_". Matches are gathered first,
	/// so the child loop walks an unchanged hierarchy.
	/// </summary>
	private void KillEffects()
	{
		List<GameObject> listEffects	= new List<GameObject>();
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject	effectObject	= transform.GetChild(i).gameObject;
			if (effectObject.name.Contains("Normal_") || effectObject.name.Contains("Skill_"))
			{
				listEffects.Add(effectObject);
			}
		}
		foreach (GameObject effectObject in listEffects)
		{
			Destroy(effectObject);
		}
	}
	
	/// <summary>
	/// Returns the current table index and advances it, wrapping to 0 at the table count; with
	/// three tables the order is 0, 1, 2, 0.
	/// </summary>
	private int GetCurrentAttackTypeAndIncreaseByOne()
	{
		int ret	= nCurrentAttackType;
		nCurrentAttackType++;
		if (listAttacks.Count <= nCurrentAttackType)
		{
			nCurrentAttackType	= 0;
		}
		
		return ret;
	}
	
	/// <summary>
	/// A press within one second of the previous step continues the combo. Passing the last step of
	/// a table, pausing longer, or coming from a skill starts step 0 of the next table in rotation.
	/// For example, at the last step of a three-step table a quick press moves to step 0 of the
	/// next table.
	/// </summary>
	public void Attack()
	{
		if ( IsDead() || IsDown() || IsStandingUp() )
		{
			return;
		}
		
		if (!IsAvailable() || IsAttacking())
		{
			return;
		}
		
        if (!bIsAttackNotSkill)
		{
			bIsAttackNotSkill= true;

			nAttackCount	= 0;
			nAttackType	= GetCurrentAttackTypeAndIncreaseByOne();
		}
		else if (1f > Time.time - fAttackTime)
		{
			nAttackCount++;
			if (listAttacks [nAttackType]._attacklist.Count <= nAttackCount)
			{
				nAttackCount	= 0;
				nAttackType	= GetCurrentAttackTypeAndIncreaseByOne();
			}
		}
		else
		{
			nAttackCount	= 0;
			nAttackType	= GetCurrentAttackTypeAndIncreaseByOne();
		}
		// Rearming every entry lets Update replay the effect, sound, slide and hit for this step;
		// each flag is cleared once it fires.
		foreach (CharacterAttackTimeInformation attackTimeInfo in listAttacks[nAttackType]._attacklist[nAttackCount].listAttackTimeObjects)
		{
			bSlindingAttackReadyToSet = true;
			
			attackTimeInfo.bReadyToAttack			= true;
			attackTimeInfo.bReadyToMove			= true;
			attackTimeInfo.bReadyToPlayEffect		= true;
			attackTimeInfo.bReadyToPlaySound		= true;
		}
		
		fSlidingAttackDistanceX	= 0f;
		fSlidingAttackDistanceZ	= 0f;
		
		fAttackTime			= Time.time;
		
		
		characterState		= Constants.CHARACTER_STATE.CHARACTER_STATE_ATTACK;
		
		stringAnimationName	= GetAttackName(nAttackCount);
		
		animation.CrossFade(stringAnimationName);
		
		
		gameObject.GetComponent<AudioSource>().Stop();
	}
	
	/// <summary>
	/// Uses the same combo counters and rules as Attack but enters the special state and records
	/// that the button is held. Update returns to idle when the clip ends.
	/// </summary>
	public void AttackSpecial()
	{
		if ( IsDead() || IsDown() || IsStandingUp() )
		{
			return;
		}
		
		if (!IsAvailable() || IsAttacking())
		{
			return;
		}
		
		bAttackSpecialButtonDown	= true;
		
        if (!bIsAttackNotSkill)
		{
			bIsAttackNotSkill= true;

			nAttackCount	= 0;
			nAttackType	= GetCurrentAttackTypeAndIncreaseByOne();
		}
		else if (1f > Time.time - fAttackTime)
		{
			nAttackCount++;
		
			if (listAttacks [nAttackType]._attacklist.Count <= nAttackCount)
			{
				nAttackCount	= 0;
				nAttackType	= GetCurrentAttackTypeAndIncreaseByOne();
			}
		}
		else
		{
			nAttackCount	= 0;
			nAttackType	= GetCurrentAttackTypeAndIncreaseByOne();
		}
		foreach (CharacterAttackTimeInformation attackTimeInfo in listAttacks[nAttackType]._attacklist[nAttackCount].listAttackTimeObjects)
		{
			bSlindingAttackReadyToSet = true;
			
			attackTimeInfo.bReadyToAttack			= true;
			attackTimeInfo.bReadyToMove			= true;
			attackTimeInfo.bReadyToPlayEffect		= true;
			attackTimeInfo.bReadyToPlaySound		= true;
		}
		
		fSlidingAttackDistanceX	= 0f;
		fSlidingAttackDistanceZ	= 0f;
		
		fAttackTime			= Time.time;
		
		
		characterState		= Constants.CHARACTER_STATE.CHARACTER_STATE_ATTACK_SPECIAL;
		
		stringAnimationName	= GetAttackName(nAttackCount);
		
		animation.CrossFade(stringAnimationName);
	
		
		gameObject.GetComponent<AudioSource>().Stop();
	}
	
	/// <summary>
	/// On release, withinTime requests a normal attack, which only goes through once the hero is
	/// back in idle or run.
	/// </summary>
	public void AttackSpecialEnd(bool withinTime)
	{
		if (withinTime)
		{
			Attack();
		}
		
		bAttackSpecialButtonDown	= false;
	}
	
	
	/// <summary>
	/// Checks and then starts a per-skill cooldown in CharacterManager, keyed by type and character
	/// name, before anything else is set up. A different skill or a preceding normal attack starts
	/// at step 0; the same skill within one second advances its step and wraps to 0. The type is
	/// used directly as the table index and as the index into fSkillCoolTimeCounterMax, so it must
	/// be 0 to 2.
	/// </summary>
	public void Skill(int type)
	{
		if ( IsDead() || IsDown() || IsStandingUp() )
		{
			return;
		}
		
		if (!IsAvailable() || IsAttacking())
		{
			return;
		}
		
		if (0f < CharacterManager.GetSharedInstance().GetPlayerSkillCoolTimer(type, stringName))
		{
			return;
		}
		
		CharacterManager.GetSharedInstance().SetPlayerSkillCoolTimer(type, fSkillCoolTimeCounterMax[type], stringName);
		
        if (bIsAttackNotSkill || (type != nAttackType))
		{
			nAttackType	= type;
			
			nAttackCount	= 0;
		}
		else if (1f > Time.time - fAttackTime)
		{
			
			nAttackCount++;
			
			if (listSkills [nAttackType]._attacklist.Count <= nAttackCount)
			{
				nAttackCount	= 0;
				
			}
		}
		else
		{
			nAttackCount	= 0;
		}
		
		foreach (CharacterAttackTimeInformation attackTimeInfo in listSkills[nAttackType]._attacklist[nAttackCount].listAttackTimeObjects)
		{
			bSlindingAttackReadyToSet = true;
			
			attackTimeInfo.bReadyToAttack			= true;
			attackTimeInfo.bReadyToMove			= true;
			attackTimeInfo.bReadyToPlayEffect		= true;
			attackTimeInfo.bReadyToPlaySound		= true;
		}
		
		fSlidingAttackDistanceX	= 0f;
		fSlidingAttackDistanceZ	= 0f;
		
        // Cleared before GetAttackName so the animation uses the "skill_" prefix.
        bIsAttackNotSkill = false;
		fAttackTime			= Time.time;
		
		
		characterState		= Constants.CHARACTER_STATE.CHARACTER_STATE_SKILL;
		
		stringAnimationName	= GetAttackName(nAttackCount);
		
		animation.CrossFade(stringAnimationName);
		
		
		gameObject.GetComponent<AudioSource>().Stop();
		
	}
	
	/// <summary>
	/// Evasion rolls 0 to 99, so nEvasion 25 avoids 25 hits in 100 and skips everything below, push
	/// included. A positive hit lowers HP, records the damage, cancels the combo counter and
	/// removes skill effects. Zero or negative damage costs no HP but still plays the hit effect
	/// and pushes.
	/// </summary>
	public void SetAttackDamage(int damage, Vector3 enemyPosition, int statusEffect, float pushDistance = 0)
	{
		int nEvadeCheck = UnityEngine.Random.Range(0,100);
		
		if(nEvasion > nEvadeCheck)
			{
				GameUIManager.GetSharedInstance().EvadeAttack();
				return;
			}
			
			
		if (null != EffectManager.GetSharedInstance())
		{
			EffectManager.GetSharedInstance ().ShowHitEffect(this.transform, true);
		}
		if (null != AudioManager.GetSharedInstance())
		{
			AudioManager.GetSharedInstance ().PlayDamageSound();
		}
		
		if (damage > 0)
		{
			nHP	-= damage;
			
			GIS.SetDamagedCnt(false);
			
			GameUIManager.GetSharedInstance().CancelCombo();
			
			GameUIManager.GetSharedInstance().PlayWarningEffect();
			
			GameUIManager.GetSharedInstance().PlayDamagedEffect();
			
			EffectManager.GetSharedInstance().DestroyCharacterSkillEffect();
		}
		else
		{
			damage	= 0;
		}
		
		// The push is applied along x through the safe-position check and then clamped to the
		// stage limits.
		Vector3 pos	= CharacterManager.GetSharedInstance().GetSafeCharacterPosition(gameObject.transform.position, new Vector3(pushDistance, 0f, 0f));
		pos	= CheckPositionForSectorEvent(pos);
		gameObject.transform.position		= pos;
		
		
		// At zero HP the hero dies: clearing bActive blocks all input, and Update offers the
		// continue prompt once death_01 ends.
		if (0 >= nHP)
		{
			nHP	= 0;
			
			bActive	= false;
			
			characterState = Constants.CHARACTER_STATE.CHARACTER_STATE_DEATH;
			
			stringAnimationName	= "death_01";
			animation.CrossFade(stringAnimationName);
			
			gameObject.GetComponent<AudioSource>().Stop();
		}
		else
		{
			// Status effect 2 knocks the hero down. Otherwise only the idle, run and normal attack
			// states flinch, so dashes, skills and special attacks are not interrupted.
			if (2 == statusEffect)
			{
				fSlidingAttackDistanceX	= 0f;
				fSlidingAttackDistanceZ	= 0f;
				
				MakeCharacterFalldown();
			}
			else if ((Constants.CHARACTER_STATE.CHARACTER_STATE_IDLE == characterState)
				|| (Constants.CHARACTER_STATE.CHARACTER_STATE_RUN == characterState)
				|| (Constants.CHARACTER_STATE.CHARACTER_STATE_ATTACK == characterState))
			{
				fSlidingAttackDistanceX	= 0f;
				fSlidingAttackDistanceZ	= 0f;
				
				// The state is set to idle first because SetActionIdle refuses while an attack
				// clip is running.
				characterState = Constants.CHARACTER_STATE.CHARACTER_STATE_IDLE;
				
				SetActionIdle();
				
				if (!animation.IsPlaying("damage_01") || !animation.IsPlaying("damage_back_01"))
				{
					// Facing left with the enemy on the right, or the reverse, means the blow came
					// from behind.
					float delta	= enemyPosition.x - gameObject.transform.position.x;
					if ((IsLookingLeft(transform) && 0f < delta) || (IsLookingRight(transform) && 0f > delta))
					{
						stringAnimationName	= "damage_back_01";
					}
					else
					{
						stringAnimationName	= "damage_01";
					}
					
					// Rewinding restarts a flinch that is already playing instead of crossfading
					// into itself.
					if (animation.IsPlaying(stringAnimationName))
					{
						animation.Rewind();
					}
					else
					{
						animation.CrossFade(stringAnimationName);
						gameObject.GetComponent<AudioSource>().Stop();
					}
				}
			}
		}
	}
	
	public void SetComboAttackRatio(int bonus)
	{
		nComboBonus = bonus;
	}
	
	public int GetHP()
	{
		return nHP;
	}
	
	public int GetHPMax()
	{
		return nHPMax;
	}
	
	public bool IsIdle()
	{
		return (Constants.CHARACTER_STATE.CHARACTER_STATE_IDLE == characterState);
	}
	
	public bool IsDead()
	{
		return (Constants.CHARACTER_STATE.CHARACTER_STATE_DEATH == characterState);
	}
	
	public bool IsDown()
	{
		return (Constants.CHARACTER_STATE.CHARACTER_STATE_DOWN == characterState);
	}
	
	public bool IsStandingUp()
	{
		return (Constants.CHARACTER_STATE.CHARACTER_STATE_STANDING_UP == characterState);
	}
	
	public bool IsDash()
	{
		return (Constants.CHARACTER_STATE.CHARACTER_STATE_DASH == characterState);
	}
	
	/// <summary>
	/// Refills both players in GIS to this hero's max HP and both HP bars. The state is set to idle
	/// before SetActionIdle because that call refuses in the death state.
	/// </summary>
	public void ReviveCharacter()
	{
		GIS.GetPlayerFirst().nHP	= nHPMax;
		GIS.GetPlayerSecond().nHP	= nHPMax;
		
		GameUIManager.GetSharedInstance().SetBothHPBarFullCharge();
		
		bActive			= true;
		characterState	= Constants.CHARACTER_STATE.CHARACTER_STATE_IDLE;
		
		EffectManager.GetSharedInstance().ShowRevivalEffect(this.gameObject.transform.position);
		SetActionIdle();
	}
	
	/// <summary>
	/// Builds "normal_0N_M" or "skill_0N_M" from one-based table and step numbers, so table 1, step
	/// 0 gives "normal_02_1".
	/// </summary>
	private string GetAttackName(int attackCount)
	{
		int nAttackStageLevel	= nAttackType + 1;
		
		++attackCount;
		return (bIsAttackNotSkill ? ("normal_0" + nAttackStageLevel + "_" + attackCount) : ("skill_0" + nAttackStageLevel + "_" + attackCount));
	}
	
	/// <summary>
	/// Positions within 0.01 units count as equal, which is what ends the movement easing.
	/// </summary>
	private bool IsEqual(Vector3 point1, Vector3 point2)
	{
		return (point1.Equals(point2) || (point1 - point2).magnitude < 0.01f);
	}
	
	private bool IsLookingRight(Transform tempTransform)
	{
		return (1f > (Mathf.Abs(90 - tempTransform.eulerAngles.y)));
	}
	
	private bool IsLookingLeft(Transform tempTransform)
	{
		return (1f > (Mathf.Abs(270 - tempTransform.eulerAngles.y)));
	}
	
	private void GameContinue()
	{
		GameUIManager.GetSharedInstance().GameContinue();
		return;
	}
	
	/// <summary>
	/// Clamps x to the stage limits. Past the max it snaps to the max. Below the min, a hero
	/// already left of the min may keep moving while facing right and otherwise holds its current
	/// x, while a hero coming from inside stops at the min. When the requested x is past the min
	/// and the current minimum differs from it, GameStageManager is asked to update the minimum.
	/// </summary>
	private Vector3 CheckPositionForSectorEvent(Vector3 pos)
	{
		float fMax		= GameStageManager.GetSharedInstance().GetPositionLimitMax();
		float fMin		= GameStageManager.GetSharedInstance().GetPositionLimitMin();
		float fMinCurrent		= GameStageManager.GetSharedInstance().GetPositionLimitCurrentMin();
		
		Vector3 posLimit;
		
		if (fMax < pos.x)
		{
			posLimit	= new Vector3(fMax, pos.y, pos.z);
		}
		else if (fMin > pos.x)
		{
			if (fMin > gameObject.transform.position.x)
			{
				if (IsLookingRight(gameObject.transform))
				{
					posLimit	= pos;
				}
				else
				{
					posLimit	= new Vector3(gameObject.transform.position.x, pos.y, pos.z);
				}
			}
			else
			{
				posLimit	= new Vector3(fMin, pos.y, pos.z);
			}
		}
		else
		{
			posLimit	= pos;
		}
		
        if (fMinCurrent != fMin && (pos.x > fMin))
		{
			GameStageManager.GetSharedInstance().UpdateMinimumPosition();
		}
		
		return posLimit;
	}
	
	/// <summary>
	/// Picks the nearest active monster that is not down or dead, lies ahead in the facing
	/// direction and is within 8 units; null when none qualifies. Update runs this every frame
	/// while the hero can act.
	/// </summary>
	private void FindClosestMonster()
	{
		List<GameObject> listMonster	= CharacterManager.GetSharedInstance().GetListOfMonsters();
		GameObject closest	= null;
		float minDistance	= fSkill1MaxDistance;
		if (IsLookingRight(this.transform))
		{
    // Iterate through them and find the closest one
    		foreach(GameObject monster in listMonster)
    		{
				EnemyObject enemyObject = monster.GetComponent<EnemyObject>();	
				if (!monster.activeSelf || enemyObject.IsDown() || enemyObject.IsDead())
				{
					continue;					
				}
			
				float distance	= (monster.transform.position - transform.position).magnitude;
		    	if((monster.transform.position.x > this.transform.position.x) && minDistance > distance)
		    	{
					closest = monster;
					minDistance	= distance;
		    	}
   			}	
		} else {
			// Iterate through them and find the closest one
    		foreach(GameObject monster in listMonster)
    		{
				EnemyObject enemyObject = monster.GetComponent<EnemyObject>();	
				if (!monster.activeSelf || enemyObject.IsDown() || enemyObject.IsDead())
				{
					continue;					
				}
			
				float distance	= (monster.transform.position - transform.position).magnitude;
		    	if((monster.transform.position.x < this.transform.position.x) && minDistance > distance)
		    	{
					closest = monster;
					minDistance	= distance;
		    	}
   			}	
		}
	
		closestMonster	= closest;
	}
	
	public string GetCurrentPlayerAnimationName()
	{
		return stringAnimationName;
	}
	
	/// <summary>
	/// Starts a one-second window during which GetFlagIgnoreDamageAtGetUp returns true.
	/// </summary>
	public void IgnoreDamageForMomentAtGetUp()
	{
		bIgnoreDamageAtGetUp		= true;
		
		StartCoroutine("NotIgnoreDamageAtGetUp");
	}
	
	private IEnumerator NotIgnoreDamageAtGetUp()
	{
		yield return new WaitForSeconds(1f);

		bIgnoreDamageAtGetUp		= false;
	}
	
	public bool GetFlagIgnoreDamageAtGetUp()
	{
		return bIgnoreDamageAtGetUp;
	}
	
	void Update()
	{
		// Audio pitch follows Time.timeScale, so sounds slow down with attack slow motion.
		if (gameObject.transform.GetComponent<AudioSource>().pitch != Time.timeScale)
		{
			gameObject.transform.GetComponent<AudioSource>().pitch = Time.timeScale;
		}
		
		// The dead, down and standing-up states only wait for their clip to end, then move death
		// to the continue prompt, knockdown to get-up, and get-up to idle. They clear
		// closestMonster and skip movement, camera and network updates.
		if (IsDead())
		{
			if (animation [stringAnimationName].length <= animation [stringAnimationName].time)
			{
				if (false == GameUIManager.GetSharedInstance().IsShowingContinuePopup()
					&& false == GameUIManager.GetSharedInstance().GetIsGameOver()
					&& false == GameUIManager.GetSharedInstance().IsProcessingInApp()
				)
				{
					// Called every frame after the death clip until the popup is showing.
					GameContinue();
				}
			}
			
			closestMonster	= null;
			return;
		}
		else if (IsDown())
		{
			if (animation [stringAnimationName].length <= animation [stringAnimationName].time)
			{
				MakeCharacterStandup();
			}
			
			closestMonster	= null;
			return;
		}
		else if (IsStandingUp())
		{
			if (animation [stringAnimationName].length <= animation [stringAnimationName].time)
			{
				IgnoreDamageForMomentAtGetUp();
				SetActionIdle();
			}
			
			closestMonster	= null;
			return;
		}
		
		FindClosestMonster();

		
		if (0f < fDashCoolTime)
		{
			fDashCoolTime -= Time.deltaTime;
		}
		
		// During the dash hold the rest of Update is skipped, so the hero does not move yet and
		// the camera and network sends wait.
		if (0f < fDashHoldTime)
		{
			fDashHoldTime	-= Time.deltaTime;
			
			return;
		}
		
		// A finished flinch returns to idle.
		if (stringAnimationName.Contains("damage") && animation[stringAnimationName].length <= animation[stringAnimationName].time)
		{
			SetActionIdle();
		}
		
		// While a step's clip plays, everything below is timed by seconds since fAttackTime.
		if (IsAttacking())
		{
			float time	= Time.time - fAttackTime;


			CharacterAttackInformation info;
			
            if (bIsAttackNotSkill)
			{
				info	= listAttacks[nAttackType]._attacklist[nAttackCount];				
			}
			else	// Player is using a skill
			{
				info	= listSkills[nAttackType]._attacklist[nAttackCount];
				
				// Skill 0's first step slides toward closestMonster once: X covers the gap minus 1
				// unit and Z the full depth gap, over 0.2 seconds. A monster 5 units ahead and 0.5
				// deeper gives a slide of 4 by 0.5. Clearing bReadyToMove stops the generic slide
				// setup below from replacing it.
				if (0 == nAttackType && 0 == nAttackCount && info.listAttackTimeObjects[0].bReadyToMove)
				{
					info.listAttackTimeObjects[0].bReadyToMove	= false;
					
					if (null != closestMonster)
					{
						Vector3 distanceToMonster	= closestMonster.transform.position - gameObject.transform.position; 
							
						float distance	= Mathf.Abs(distanceToMonster.x);
						
						if (distance > fSkill1MonsterDistance)
						{
							fSlidingAttackDistanceX	= distance - fSkill1MonsterDistance;
						}
						else
						{
							fSlidingAttackDistanceX	= 0f;
						}
						fSlidingAttackDistanceZ	= distanceToMonster.z;
						
						fSlidingAttackBeginTime	= 0f;
						fSlidingAttackDuration	= 0.2f;
						fSlidingAttackDistanceAlreadyMovedX	= 0f;
						fSlidingAttackDistanceAlreadyMovedZ	= 0f;
					}
				}
			}
			
			// The slide runs while either axis has distance left; the 100 marker ends an axis.
			if (fSlidingAttackDistanceX > fSlidingAttackDistanceAlreadyMovedX
				|| Mathf.Abs(fSlidingAttackDistanceZ) > Mathf.Abs(fSlidingAttackDistanceAlreadyMovedZ))
			{
				
				if (time > fSlidingAttackBeginTime)
				{
					float moveX		= 0f;
					float moveZ		= 0f;
					
					if (0f < fSlidingAttackDuration)
					{
						float timeFromBegin	= time - fSlidingAttackBeginTime;
						
						// Total movement follows the distance times the elapsed fraction, held at
						// 1, with each frame adding only the difference. For a distance of 2 over
						// 0.2 seconds, 0.05 seconds in gives 0.5 covered so far.
						float currentRatio	= Mathf.Min(1f, timeFromBegin / fSlidingAttackDuration);
						
						if (fSlidingAttackDistanceX > fSlidingAttackDistanceAlreadyMovedX)
						{
							moveX		= (fSlidingAttackDistanceX * currentRatio - fSlidingAttackDistanceAlreadyMovedX);
							
							fSlidingAttackDistanceAlreadyMovedX	+= moveX;
						}
						
						if (Mathf.Abs(fSlidingAttackDistanceZ) > Mathf.Abs(fSlidingAttackDistanceAlreadyMovedZ))
						{
							moveZ	= (fSlidingAttackDistanceZ * currentRatio - fSlidingAttackDistanceAlreadyMovedZ);
							
							fSlidingAttackDistanceAlreadyMovedZ	+= moveZ;
						}
					}
					else
					{
						// A zero duration moves the whole distance in one frame and marks both
						// axes done.
						moveX		= fSlidingAttackDistanceX;
						moveZ	= fSlidingAttackDistanceZ;
						
						fSlidingAttackDistanceAlreadyMovedX	= 100f;
						fSlidingAttackDistanceAlreadyMovedZ	= 100f;
					}
					
					// X is stored as a forward distance and mirrored when facing left; Z is not.
					if (IsLookingLeft(this.transform))
					{
						moveX	*= -1f;
					}
					
					Vector3	updatedPos	= CharacterManager.GetSharedInstance().GetSafeCharacterPosition(gameObject.transform.position, new Vector3(moveX, 0f, moveZ));
						updatedPos	= CheckPositionForSectorEvent(updatedPos);
					gameObject.transform.position	= updatedPos;
					SetPositionTarget(updatedPos);
					
					GameStageManager.GetSharedInstance().CheckCharacterPositionEvent();
				}
			}
			
			
			foreach (CharacterAttackTimeInformation attackTimeInfo in info.listAttackTimeObjects)
			{
					
				// Each timing entry fires its effect once when its time is reached; a negative
				// effect type means no effect.
				if (0 <= attackTimeInfo.nEffectType && attackTimeInfo.bReadyToPlayEffect && time >= attackTimeInfo.fEffectTime)
				{
					attackTimeInfo.bReadyToPlayEffect	= false;
					
					EffectManager.GetSharedInstance().ShowEffectWithType(attackTimeInfo.nEffectType, gameObject.transform, true, nCharacterType, nCharacterSkinType);
				}
			
                    // Inside the entry's camera window time runs at fCameraSpeed, otherwise at
                    // normal speed, unless the game is paused. With several entries, the last one
                    // in the list sets the frame's timeScale.
                    if (!GameStageManager.GetSharedInstance().GetPauseState())
                    {
                        if (attackTimeInfo.fCameraBeginTime <= time && attackTimeInfo.fCameraEndTime >= time)
                        {
                            Time.timeScale = attackTimeInfo.fCameraSpeed;
                        }
                        else
                        {
                            Time.timeScale = 1f;
                        }
                    }

                
				if (null != attackTimeInfo.stringSound && !attackTimeInfo.stringSound.Equals(string.Empty) && attackTimeInfo.bReadyToPlaySound && attackTimeInfo.fSoundTime <= time)
				{
					if (null != AudioManager.GetSharedInstance())
					{
						AudioManager.GetSharedInstance().PlaySoundWithName(attackTimeInfo.stringSound);
					}
					
					attackTimeInfo.bReadyToPlaySound	= false;
				}
				
				// Only the first entry still ready to move after the step starts sets up the
				// slide: forward fMoveDistance on X, with Z marked done.
				if (attackTimeInfo.bReadyToMove && bSlindingAttackReadyToSet)
				{
					bSlindingAttackReadyToSet = false;
					
					attackTimeInfo.bReadyToMove			= false;
					
					fSlidingAttackDistanceZ	= 0f;
					fSlidingAttackDistanceX	= attackTimeInfo.fMoveDistance;
					fSlidingAttackBeginTime	= attackTimeInfo.fMoveTime;
					fSlidingAttackDuration	= attackTimeInfo.fMoveDuration;
					fSlidingAttackDistanceAlreadyMovedX	= 0f;
					fSlidingAttackDistanceAlreadyMovedZ	= 100f;
				}
				
				if (attackTimeInfo.bReadyToAttack)
				{
					if(characterState == Constants.CHARACTER_STATE.CHARACTER_STATE_ATTACK 
						|| characterState == Constants.CHARACTER_STATE.CHARACTER_STATE_ATTACK_SPECIAL
						|| Constants.CHARACTER_STATE.CHARACTER_STATE_SKILL == characterState)
					{
						// Hits land only between the entry's begin and end times.
						if (time >= attackTimeInfo.fBeginTime && time <= attackTimeInfo.fEndTime)
						{
							RangeAttribute rangeAttack = GetAttackRange(attackTimeInfo);
							
							List<GameObject>	listMonster	= CharacterManager.GetSharedInstance().GetListOfMonsters();
							EnemyObject	objEnemy;
							for (int i = 0; i < listMonster.Count; i++)
							{
								GameObject objEnemyObject	= listMonster[i];
								objEnemy	= objEnemyObject.GetComponent<EnemyObject>();
								
								if (objEnemy.IsDown() || objEnemy.IsStandingUp() || objEnemy.IsDead() || (false == objEnemy.IsActive()))
								{
									continue;
								}
								
								Vector3	delta	= objEnemyObject.transform.position - this.transform.position;
								
								// Direction 2 hits both sides, 0 hits only enemies in front, and 1
								// hits only enemies behind.
								if ((2 == attackTimeInfo.nAttackDirection)
									|| ((0 == attackTimeInfo.nAttackDirection) && ((IsLookingRight(this.transform) && 0 < delta.x) || (IsLookingLeft(this.transform) && 0 > delta.x)))
									|| ((1 == attackTimeInfo.nAttackDirection) && ((!(IsLookingRight(this.transform)) && 0 < delta.x) || (!(IsLookingLeft(this.transform)) && 0 > delta.x)))
								)
								{
									// Enemies must be inside the depth band and inside the melee
									// range by full distance.
									if (attackTimeInfo.fSightRangeZ > Mathf.Abs(delta.z))
									{
										if (rangeAttack.max >= delta.magnitude && rangeAttack.min <= delta.magnitude)
										{
											int damage	= nAttack;
											
											int	damageRandom	= Random.Range(0, 100);
											
											bool bShownCritical	= false;
											
											bool bSkillDamage	= false;
											
											// A critical replaces the base damage: attack 50 with
											// 150 critical damage gives 75.
											if (nCritical > damageRandom)
											{
												damage	= (int)(nAttack * (nCriticalDamage * 0.01f));
												bShownCritical	= true;
											}
											
											bSkillDamage = characterState == Constants.CHARACTER_STATE.CHARACTER_STATE_SKILL ? true : false; 
											// Skill damage is scaled by a percentage made of level
											// damage times skill level plus a base. Character type
											// 0 reads skillBaseDamage at the skill index plus 3,
											// and other types at the index itself. "Player1" uses
											// the stored skill list, and any other name uses the
											// second player's level. The random spread is ±10 for
											// type 0 and ±20 otherwise, the same as for normal
											// attacks.
											if(characterState == Constants.CHARACTER_STATE.CHARACTER_STATE_SKILL)
											{
												if(0 == nCharacterType)
												{
												if( "Player1" == stringName )
												{
														int nSkillDamagePercent = (int)(Constants.amosSkillLevelDamage[nAttackType] * GIS.GetAmosSkillList()[nAttackType] + Constants.skillBaseDamage[nAttackType + 3]);
														damage = (int)((damage * (nSkillDamagePercent*0.01f))) + UnityEngine.Random.Range(0,21) - 10;
												}
												else
												{
														int nSkillDamagePercent = (int)(Constants.amosSkillLevelDamage[nAttackType] * GIS.GetSecondPlayerSkillLevel(nAttackType) + Constants.skillBaseDamage[nAttackType + 3]);
														damage = (int)((damage * (nSkillDamagePercent*0.01f))) + UnityEngine.Random.Range(0,21) - 10;
											
												}
												}
												else
												{
												if( "Player1" == stringName )
												{
														int nSkillDamagePercent = (int)(Constants.andraSkillLevelDamage[nAttackType] * GIS.GetAndraSkillList()[nAttackType] + Constants.skillBaseDamage[nAttackType]);
														damage = (int)((damage * (nSkillDamagePercent*0.01f))) + UnityEngine.Random.Range(0,41) - 20;
												}
												else
												{
														int nSkillDamagePercent = (int)(Constants.andraSkillLevelDamage[nAttackType] * GIS.GetSecondPlayerSkillLevel(nAttackType) + Constants.skillBaseDamage[nAttackType]);
														damage = (int)((damage * (nSkillDamagePercent*0.01f))) + UnityEngine.Random.Range(0,41) - 20;
														
												}
													
												}
												
											}
											else
											{
												if(0 == nCharacterType)
												{
													damage = damage + UnityEngine.Random.Range(0,21) - 10 ;
												}
												else
													damage = damage + UnityEngine.Random.Range(0,41) - 20 ;
											}
											
											// Damage Cal
										
											damage	= (int)(damage * (nComboBonus * 0.01f));	// The default of combo bonus is 100 percent
										
                                            // Any hit that lands deals at least 1.
                                            if (damage < 1)
                                            {
                                                damage = 1;
                                            }
											
											// The push points away from the hero along x.
											float pushDistance	= attackTimeInfo.fPushDistance * (delta.x > 0 ? 1 : -1);
											
											objEnemy.SetAttackDamage(damage, transform, info.nStatusEffect, bShownCritical, bSkillDamage, attackTimeInfo.fShakeEndTime - attackTimeInfo.fShakeBeginTime, attackTimeInfo.fShakeRange, attackTimeInfo.nShakeDirection, pushDistance);
										
											GameUIManager.GetSharedInstance().ShowHitCombo();
											
											// The ready check sits outside the monster loop, so
											// every enemy in range this frame is still hit; after
											// that, the entry hits nothing more in this step.
											attackTimeInfo.bReadyToAttack	= false;
											
											if (0f < fBonusAttackPercent)
											{
												// Range(0, 100) <= percent, so a bonus of 10
												// triggers on 11 rolls in 100; the extra hit has no
												// push.
												int randNumber = Random.Range (0, 100);
												
												if (randNumber <= fBonusAttackPercent)
												{
													objEnemy.SetAttackDamage(damage, transform, info.nStatusEffect, bShownCritical, bSkillDamage, attackTimeInfo.fShakeEndTime - attackTimeInfo.fShakeBeginTime, attackTimeInfo.fShakeRange, attackTimeInfo.nShakeDirection, 0f);
													
													if (null != AudioManager.GetSharedInstance())
													{
														AudioManager.GetSharedInstance().PlaySoundWithName(attackTimeInfo.stringSound);
													}
												}
											}
										} // for rangeAttack.max dammage
									} // for z range
								} // for 90/270 side attack
							} // for (gameObject monster list)
						} // for attackTimeInfo.fBeginTime dammage time
					} // for if( state == CHARACTER_ATK or CHAT_ATK_SPE or CHR_SKILL
				} // for if attackTimeInfo.bReadyToAttack
			}
			
		}
		else if (characterState == Constants.CHARACTER_STATE.CHARACTER_STATE_ATTACK_SPECIAL)
		{
			// Reached once the special-attack clip has ended, because IsAttacking covers it while
			// it plays.
			if (!bAttackSpecialButtonDown || animation [stringAnimationName].length <= animation [stringAnimationName].time)
			{
				characterState		= Constants.CHARACTER_STATE.CHARACTER_STATE_IDLE;
				
				SetActionIdle();
			}
		}
		else if (!IsEqual(positionTarget, transform.position))
		{
			// Each step is the remaining offset times speed times frame time, so the hero slows
			// near the target: 2 units left at speed 2.05 and 0.016 s gives about 0.066 units.
			float distance	= fSpeedCurrent * Time.deltaTime;
			
			Vector3	moveHeading	= positionTarget - gameObject.transform.position;
			moveHeading	*=	distance;
			
			Vector3	updatedPos	= CharacterManager.GetSharedInstance().GetSafeCharacterPosition(gameObject.transform.position, moveHeading);
			updatedPos	= CheckPositionForSectorEvent(updatedPos);
			
			// If the safe-position check and stage limits leave the hero in place, movement stops
			// and the target is dropped.
			if (IsEqual(updatedPos, transform.position))
			{
				gameObject.transform.position = updatedPos;
				SetPositionTarget(updatedPos);
				characterState = Constants.CHARACTER_STATE.CHARACTER_STATE_IDLE;
				SetActionIdle();
			}
			else
			{
        		// With the boss-scene flag set, the hero jumps straight to the target unless
        		// CharacterManager reports it was moving before the scene; both flags are then
        		// reset.
        		if(GameUIManager.GetSharedInstance().GetFlagPassingBossScene())
        		{
		        	if ( false == CharacterManager.GetSharedInstance().GetIsMovingBeforeBossScene() )//예외처리
		        	{
						gameObject.transform.position =  positionTarget; // For Boss
		    		}

			    	GameUIManager.GetSharedInstance().SetFlagPassingBossScene(false);
			    	CharacterManager.GetSharedInstance().ResetMovingBeforeBossSceneFlag();
        		}
				else
				{
    				gameObject.transform.position	= updatedPos;
				}
				
				RotateCharacterForDirection(moveHeading);
				
				// Run starts once and never during a dash, so the dash animation keeps playing
				// while the hero covers the dash distance.
				if (characterState != Constants.CHARACTER_STATE.CHARACTER_STATE_DASH
					&& !stringAnimationName.Equals("run")
				)
				{
					stringAnimationName	= "run";
					animation.CrossFade(stringAnimationName);
					
					gameObject.GetComponent<AudioSource>().Stop();
					
					characterState	= Constants.CHARACTER_STATE.CHARACTER_STATE_RUN;
				}
			}
			
			GameStageManager.GetSharedInstance().CheckCharacterPositionEvent();
		}
		else if (characterState != Constants.CHARACTER_STATE.CHARACTER_STATE_IDLE 
			&& characterState != Constants.CHARACTER_STATE.CHARACTER_STATE_ATTACK_SPECIAL)
		{
			// On arriving at the target in any state other than idle or special attack, such as
			// the end of a dash or a finished attack, the hero returns to idle. The state is set
			// first so SetActionIdle does not refuse a dash.
			SetPositionTarget(transform.position);
			
			characterState = Constants.CHARACTER_STATE.CHARACTER_STATE_IDLE;
			
			SetActionIdle();
		}
		
		
		if (null != CameraManager.GetSharedInstance() && !bIsEnemyPlayer)
		{
			CameraManager.GetSharedInstance().UpdateCameraPositionWithPlayerPosition(transform.position);
		}
		
        // In multiplayer the local hero sends its transform when the counter passes 10, which is
        // once every 11 frames.
        if (GIS.GetIsMultiGame() && !bIsEnemyPlayer)
        {
            nFrameCount++;

            if (nFrameCount > nFrameMaxCount)
            {
                nFrameCount = 0;
                SocketServerManager.GetSharedInstance().SendPlayerTransform(transform);
            }
        }
	}
	
	/// <summary>
	/// Adds HP, capped at the max: 8 of 10 plus 5 gives 10.
	/// </summary>
	public void IncreaseHP(int amount)
	{
        int totalHP = GetHP() + amount;

        if (totalHP > GetHPMax())
        {
            totalHP = GetHPMax();
        }

		nHP	= totalHP;
	}
	
	/// <summary>
	/// Rearms every timing entry of every normal-attack table so all effects, sounds, slides and
	/// hits can fire again; skill tables are left as they are.
	/// </summary>
	public void TurnOffAllEffects()
	{
		foreach (CharacterAttackInformationList attackTable in listAttacks)
		{
			foreach (CharacterAttackInformation attackInfo in attackTable._attacklist)
			{
				foreach (CharacterAttackTimeInformation attackTimeInfo in attackInfo.listAttackTimeObjects)
				{
					bSlindingAttackReadyToSet = true;
					
					attackTimeInfo.bReadyToAttack			= true;
					attackTimeInfo.bReadyToMove			= true;
					attackTimeInfo.bReadyToPlayEffect		= true;
					attackTimeInfo.bReadyToPlaySound		= true;
				}	
			}
		}
	}

    public void SetIsEnemyPlayer(bool toggle)
    {
        bIsEnemyPlayer = toggle;
    }

    public bool GetIsEnemyPlayer()
    {
        return bIsEnemyPlayer;
    }

	
	public float GetSpeed()
	{
		return fSpeed;
	}
}
