/*
 * Shows the battle effects: hits, typed attack effects, spawn and death effects, revival and the
 * black souls. One per battle scene, stored in Awake (null until then). Effects are made from the
 * prefabs under Effects/ and removed by their EffectDestroyer or HitEffectDestroyer; a hero's
 * attack effects follow the hero, named Normal_ or Skill_ as PlayerObject expects.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour {

	static EffectManager sharedInstance = null;

	public static EffectManager GetSharedInstance()
	{
		return sharedInstance;
	}

	// Types from this one on are the heroes' skill effects.
	const int kSkillEffectTypeBegin = 9;
	const int kHitEffectMax = 10;
	private int nHitEffectCount;

	void Awake()
	{
		sharedInstance = this;
	}

	private GameObject CreateEffect(string path, Vector3 position)
	{
		GameObject effect = Instantiate(Resources.Load(path), position, Quaternion.identity) as GameObject;
		effect.GetComponent<EffectDestroyer>();
		return effect;
	}

	// At most kHitEffectMax hit effects show at once; HitEffectDestroyer reports each one's end.
	public void ShowHitEffect(Transform target, bool isPlayer = false)
	{
		if(kHitEffectMax <= nHitEffectCount)
			return;

		nHitEffectCount++;
		GameObject effect = Instantiate(Resources.Load(isPlayer ? "Effects/HitEffect/Eff_Hit_Player" : "Effects/HitEffect/Eff_Hit_Monster"), target.position + Vector3.up, Quaternion.identity) as GameObject;
		effect.GetComponent<HitEffectDestroyer>();
	}

	public void KillingHitEffect()
	{
		nHitEffectCount--;
	}

	public void ShowEffectWithType(int type, Transform target, bool isPlayer = false, int characterType = 0, int skinType = 0)
	{
		if(isPlayer)
		{
			string name = (kSkillEffectTypeBegin > type ? "Normal_" : "Skill_") + type.ToString("00") + (1 == skinType ? "_Skin" : "");
			GameObject effect = CreateEffect("Effects/PlayerEffect/Ch0" + (characterType + 1) + "/" + name, target.position);
			effect.transform.parent = target;
			effect.transform.rotation = target.rotation;
		}
		else
		{
			CreateEffect("Effects/EnemyEffect/Eff_Enemy_" + type.ToString("00"), target.position).transform.rotation = target.rotation;
		}
	}

	public void ShowEffectWithTypeAndPosition(int type, Vector3 position)
	{
		CreateEffect("Effects/EnemyEffect/Eff_Enemy_" + type.ToString("00"), position);
	}

	// Taking damage cuts the current hero's skill effects short.
	public void DestroyCharacterSkillEffect()
	{
		foreach(Transform child in CharacterManager.GetSharedInstance().GetPlayerGameObject().transform)
		{
			if(child.name.Contains("Skill_"))
				Destroy(child.gameObject);
		}
	}

	public void ShowRevivalEffect(Vector3 position)
	{
		CreateEffect("Effects/PlayerEffect/Eff_Revival", position);
	}

	public void CreateBlackSoul(Vector3 position)
	{
		GameObject soul = Instantiate(Resources.Load("Effects/BlackSoul"), new Vector3(position.x, 0.5f, position.z), Quaternion.identity) as GameObject;
		soul.GetComponent<BlackSoul>();
	}

	public void ShowGetBlackSoulEffect(Transform target)
	{
		CreateEffect("Effects/PlayerEffect/Eff_GetBlackSoul", target.position).transform.parent = target;
	}
}
