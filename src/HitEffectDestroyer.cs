/*
 * Removes a hit effect after _lifeTime seconds (one by default): it first tells EffectManager,
 * then destroys its own GameObject.
 */
using UnityEngine;
using System.Collections;

public class HitEffectDestroyer : MonoBehaviour {

	public float _lifeTime = 1.0f;
	// Use this for initialization
	void Start () {
		StartCoroutine(DestroyEffect(_lifeTime));
	
	}
	
	IEnumerator DestroyEffect(float t)
	{
		yield return new WaitForSeconds(t);
		EffectManager.GetSharedInstance().KillingHitEffect();
		Destroy(this.gameObject);
	}
}
