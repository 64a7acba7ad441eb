/*
 * Removes an effect object after _lifeTime seconds and can play one delayed sound on it. Start
 * launches the timed destroy. PlayEffectSound stores a delay and clip, then starts PlaySound by
 * name, so the destroy can stop it through StopCoroutine.
 */
using UnityEngine;
using System.Collections;

public class EffectDestroyer : MonoBehaviour {
	
	public float 						_lifeTime	= 1;
	
	float								_soundTime	= 0;
	AudioClip							_aClip		= null;

	// Use this for initialization
	void Start () {
		
		StartCoroutine(DestroyEffect(_lifeTime));
	
	}
	
	IEnumerator DestroyEffect(float t)
	{
		yield return new WaitForSeconds(t);
		if(null != gameObject)
		{
			if(null != gameObject.GetComponent<AudioSource>())
			{
				gameObject.GetComponent<AudioSource>().Stop();
				StopCoroutine("PlaySound");
			}
			
			Destroy(gameObject);
		}
	}
	
	//-- 필요한 경우에만 사운드를 연주해야 한다.
	public void PlayEffectSound(float time, AudioClip aClip)
	{
		_soundTime	= time;
		_aClip		= aClip;
		
		StartCoroutine("PlaySound");
	}
	
	IEnumerator PlaySound()
	{
		// A delay longer than _lifeTime never plays, since the object is destroyed first; _aClip
		// is read only after the wait.
		yield return new WaitForSeconds(_soundTime);

		if(null != gameObject.GetComponent<AudioSource>() && AudioManager.GetSharedInstance().IsSEOn())
		{
			gameObject.GetComponent<AudioSource>().clip = _aClip;
			gameObject.GetComponent<AudioSource>().Play();
		}
	}
	
}
