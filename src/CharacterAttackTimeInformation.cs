/*
 * Plain data for one attack step: public fields with defaults for the strike window, movement,
 * push, melee range, camera, shake, effect and sound timings, plus ready flags that all start
 * false. It has no logic, so other code decides what each field means.
 */
using UnityEngine;

public class CharacterAttackTimeInformation
{
	public string				stringName = string.Empty;
	public float				fBeginTime = 0.0f;		// start of attack
	public float				fEndTime = 0.1f;			// end of attack
	public float				fMoveDistance = 0.0f;
	public float				fMoveTime = 0.0f;		// start of movement
	public float				fMoveDuration = 0.25f;
	public float				fPushDistance = 0.0f;
	public float				fSightRangeZ = 0.5f;
	public float				fMinAttackRangeMelee = 0.0f;
	public float				fMaxAttackRangeMelee = 1.0f;
	/// <summary>
	/// Camera and shake begin and end times both default to zero, so these windows are empty until
	/// set.
	/// </summary>
	public float				fCameraBeginTime = 0.0f;
	public float				fCameraEndTime = 0.0f;
	public float				fCameraSpeed = 1.0f;
	public float				fShakeBeginTime = 0.0f;
	public float				fShakeEndTime = 0.0f;
	public float				fShakeRange = 0.02f;
	public int 					nShakeDirection = 0;
	public int					nAttackDirection = 0;

	public int					nEffectType = -1;
	public float				fEffectTime = 0.0f;

	public bool					bReadyToAttack = false;
	public bool					bReadyToMove = false;

	public bool					bReadyToPlayEffect = false;

	public string				stringSound = string.Empty;
	public float				fSoundTime = 0.0f;
	public bool					bReadyToPlaySound = false;

};
