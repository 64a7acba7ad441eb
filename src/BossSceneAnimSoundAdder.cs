/*
 * Plays a boss cutscene's sound when its camera animation starts. At Start it adds an event at
 * time 0 to each clip named in BossAnimationNames. Each event calls AttachAnimationEvent with the
 * clip name, "cam" replaced by "sound". That method stops the AudioSource, loads the matching boss
 * sound and plays it only if sound effects are on.
 */
using UnityEngine;

public class BossSceneAnimSoundAdder : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	}

	void Start () {
		InitAnimationSoundEffectEvent();
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	void InitAnimationSoundEffectEvent()
	{
		for(int i = 0; i < BossAnimationNames.Length; i++)
		{
			AnimationClip clip = gameObject.GetComponent<Animation>().GetClip(BossAnimationNames[i]);
			
			AnimationEvent animEvent = new AnimationEvent();
			animEvent.time = 0.0f;
			animEvent.functionName = "AttachAnimationEvent";
			// For example Marbas_cam yields Marbas_sound, the name passed to GetBossSoundWithName.
			animEvent.stringParameter = BossAnimationNames[i].Replace("cam", "sound");
			
			clip.AddEvent(animEvent);
		}
	}
	
	void AttachAnimationEvent(AnimationEvent animEvent)
	{
		gameObject.GetComponent<AudioSource>().Stop();
		gameObject.GetComponent<AudioSource>().enabled = true;
		
		AudioClip clip = AudioManager.GetSharedInstance().GetBossSoundWithName(animEvent.stringParameter).clip;
		gameObject.GetComponent<AudioSource>().clip = clip;
		
		if(AudioManager.GetSharedInstance().IsSEOn())
		{
			gameObject.GetComponent<AudioSource>().Play();
		}
	}

	string[] BossAnimationNames = new string[]
	{
		"Furybear_cam",
			"HellKeeper_cam",
			"Marbas_cam",
			"Asmotte_cam",
			"Adramalrek_cam",
			"Lilith_cam",
			"Nebiros_cam",
			"Sytry_cam"
	};
}
