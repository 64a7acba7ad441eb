/*
 * Shows the battle effects: hits, typed attack effects, spawn and death effects, revival and the
 * black souls. One per battle scene, stored in Awake (null until then).
 */
using UnityEngine;

public class EffectManager : MonoBehaviour {

	static EffectManager sharedInstance = null;

	public static EffectManager GetSharedInstance()
	{
		return sharedInstance;
	}

	void Awake()
	{
		sharedInstance = this;
	}

	public void ShowHitEffect(Transform target, bool isPlayer = false)
	{
	}

	public void KillingHitEffect()
	{
	}

	public void ShowEffectWithType(int type, Transform target, bool isPlayer = false, int characterType = 0, int skinType = 0)
	{
	}

	public void ShowEffectWithTypeAndPosition(int type, Vector3 position)
	{
	}

	public void DestroyCharacterSkillEffect()
	{
	}

	public void ShowRevivalEffect(Vector3 position)
	{
	}

	public void CreateBlackSoul(Vector3 position)
	{
	}

	public void ShowGetBlackSoulEffect(Transform target)
	{
	}
}
