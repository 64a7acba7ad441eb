/*
 * Gives a monster instance sound effects by adding events to its legacy Animation clips, using the
 * sound timings that SoundEffectManager holds per monster name. Awake attaches the AudioSource
 * used for playback. Start fetches the timing table and installs the events, and each event later
 * calls AttachAnimationEvent by name.
 */
using UnityEngine;
using System.Collections.Generic;
public class AnimSoundEventListener : MonoBehaviour {
	
	SoundEffectManager sem;
	
	Dictionary<string, SoundEffectInformation> dictionarySoundEffectInformation;
	
	// Use this for initialization
	void Awake () {
		sem = SoundEffectManager.GetSharedInstance ();
		dictionarySoundEffectInformation = new Dictionary<string, SoundEffectInformation>();
		
		this.gameObject.AddComponent<AudioSource> ();
	}
	
	// Use this for initialization
	void Start () {
		dictionarySoundEffectInformation = sem.GetSoundEffectInformationDictionary ();
		InitAnimationSoundEffectEvent ();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void InitAnimationSoundEffectEvent()
	{		
		List<string> listKeyValue = new List<string>(dictionarySoundEffectInformation.Keys);
		
		foreach(string key in listKeyValue) {
			// Instantiated objects are named with a "(Clone)" suffix, so key must equal the prefab
			// name. The manager's per-key flag limits this setup to the first instance for each
			// key.
			if(key + "(Clone)" == this.gameObject.name && false == sem.IsMonsterSoundAnimEventSetInfo(key))
			{
				for(int i=0;i<dictionarySoundEffectInformation[key].listAnimation.Count;i++)
				{
					for(int j=0;j<dictionarySoundEffectInformation[key].listAnimation[i].listSoundEffectTime.Count;j++)
					{
						AnimationClip clip=this.gameObject.animation[dictionarySoundEffectInformation[key].listAnimation[i].animationName].clip;
						float beginTime = dictionarySoundEffectInformation[key].listAnimation[i].listSoundEffectTime[j].fBeginTime;
						float sizeofanimclip = clip.length;
						// time is fBeginTime divided by the clip length and later multiplied back,
						// so the event fires at fBeginTime seconds. For example, 0.3 on a 1.2 s
						// clip gives 0.25, then 0.3 again.
						float time = beginTime/sizeofanimclip;
						AnimationEvent ae = new AnimationEvent();   
						ae.intParameter=dictionarySoundEffectInformation[key].listAnimation[i].listSoundEffectTime[j].nAnimationSound;
						ae.stringParameter=dictionarySoundEffectInformation[key].listAnimation[i].animationName;
						ae.time = sizeofanimclip*time;
						ae.functionName="AttachAnimationEvent";
						clip.AddEvent (ae);
					}
				}
				
				sem.SetMonsterSoundAnimEventInfo(key);
			}
		}
	}
	void AttachAnimationEvent(AnimationEvent animEvent)
	{
		// Stopping first means each new event cuts off the previous sound, so a monster plays one
		// effect at a time.
		this.gameObject.GetComponent<AudioSource>().Stop();
		
		AudioClip clip=AudioManager.GetSharedInstance().GetGameSoundWithIndex(animEvent.intParameter).clip;
		this.gameObject.GetComponent<AudioSource>().clip=clip;
		
		if(AudioManager.GetSharedInstance().IsSEOn())
			this.gameObject.GetComponent<AudioSource>().Play ();
	}
}
