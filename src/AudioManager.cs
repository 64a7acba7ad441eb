/*
 * Plays music and sound effects through one lazily created manager that survives scene loads. In
 * Awake it reads the saved on/off settings and wraps every clip from the four inspector lists in
 * its own child AudioSource. Each source is keyed by clip name, or by list position for game sound
 * effects. Play methods return early while the matching setting is off. The setters change the
 * flag and save it through DefineManager, and turning music off also stops every track.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour {

	/// <summary>
	/// Entries are cast to AudioClip, and names must be unique within each name-keyed list because
	/// they become dictionary keys.
	/// </summary>
	public List<Object>		listBGMFiles;
	public List<Object>		listSoundFiles;
	
	public List<Object>		listGameSoundEffectFiles;
	
	public List<Object>		listBossSoundFiles;
	
	private Dictionary<string, AudioSource>		dictionaryBGMs = null;
	private Dictionary<string, AudioSource>		dictionarySounds = null;
	
	/// <summary>
	/// Keyed by position in listGameSoundEffectFiles, so reordering that list changes which sound
	/// an index plays.
	/// </summary>
	private Dictionary<int, AudioSource>		dictionaryGameSoundEffects = null;
	
	private Dictionary<string, AudioSource>		dictionaryBossSounds = null;
	
	static AudioManager sharedInstance = null;
	
	public static AudioManager GetSharedInstance()
	{
		if(null == sharedInstance)
		{
			// Instantiating runs the prefab's Awake at once, so the dictionaries are filled before
			// the instance is stored and returned.
			GameObject g = Instantiate(Resources.Load("Prefebs/1_Manager/AudioManager"), Vector3.zero, Quaternion.identity) as GameObject;
			g.name = "AudioManager";
			
			sharedInstance = g.GetComponent<AudioManager>();
			g.AddComponent<AudioSource>();
			
			DontDestroyOnLoad(g);
		}

		return sharedInstance;
	}

	private	bool	_isBGM;
	private	bool	_isSE;
	
	void Awake()
	{
		// Only the exact text "on" turns music or effects on; any other stored value counts as
		// off.
		_isBGM = (DefineManager.Instance().GetDefine(DefineType.BGM).ToString() == "on" ? true : false);
		_isSE = (DefineManager.Instance().GetDefine(DefineType.SoundEffect).ToString() == "on" ? true : false);
		
		dictionaryBGMs = new Dictionary<string, AudioSource>();
		dictionarySounds = new Dictionary<string, AudioSource>();
		
		dictionaryGameSoundEffects = new Dictionary<int, AudioSource>();
		
		dictionaryBossSounds = new Dictionary<string, AudioSource>();
		
		for(int i = 0; i < listBGMFiles.Count; i++)
		{
			string stringName = listBGMFiles[i].name;
			
			AudioSource audioSource = CreateAudioSourceWithName(stringName, true, false, false);
			dictionaryBGMs.Add(stringName, audioSource);
		}
		
		for(int i = 0; i < listSoundFiles.Count; i++)
		{
			string stringName = listSoundFiles[i].name;
			
			AudioSource audioSource = CreateAudioSourceWithName(stringName, false, false, false);
			dictionarySounds.Add(stringName, audioSource);
		}
		
		//보스몹 전용 임시사용데이타
		for(int i = 0; i < listBossSoundFiles.Count; i++)
		{
			string stringName = listBossSoundFiles[i].name;
			
			AudioSource audioSource = CreateAudioSourceWithName(stringName, false, false, true);
			dictionaryBossSounds.Add(stringName, audioSource);
		}
		
		for(int i = 0; i < listGameSoundEffectFiles.Count; i++)
		{
			string stringName = listGameSoundEffectFiles[i].name;
			
			AudioSource audioSource = CreateAudioSourceWithName(stringName, false, true, false);
			dictionaryGameSoundEffects.Add(i, audioSource);
		}

		// 로딩 전 오디오 먼저 로딩
		SoundEffectManager.GetSharedInstance();
	}
	
	/// <summary>
	/// Picks the source list by flag, with BGM first, then game effect, then boss. It takes the
	/// first clip with that name and places a new GameObject with an AudioSource for it under the
	/// manager, or returns null when no clip matches.
	/// </summary>
	AudioSource CreateAudioSourceWithName(string audioClipName, bool isBGM, bool isGameSoundEffect, bool isBossSound)
	{
		List<Object> listAudioFiles;
		
		if(isBGM)
			listAudioFiles = listBGMFiles;
		else if(isGameSoundEffect)
			listAudioFiles = listGameSoundEffectFiles;
		else
		{
			if(isBossSound)
			{
				listAudioFiles = listBossSoundFiles;
			}
			else
			{
				listAudioFiles = listSoundFiles;
			}
		}
		
		AudioClip audioClip = null;
		
		for(int i = 0; i < listAudioFiles.Count; i++)
		{
			if((listAudioFiles[i] as AudioClip).name.Equals(audioClipName))
			{
				audioClip = listAudioFiles[i] as AudioClip;
				break;
			}
		}
		
		if(null == audioClip)
			return null;
		
		GameObject gameObject = new GameObject();
		gameObject.AddComponent<AudioSource>();
		
		gameObject.audio.clip = audioClip;
		// Only music loops; effects play once per Play call.
		gameObject.audio.loop = isBGM;
		
		gameObject.name = audioClipName;
		
		// A panLevel of 0 makes the source play as 2D sound, whatever its position.
		gameObject.audio.panLevel = 0;
		
		gameObject.transform.parent = this.gameObject.transform;
		
		return gameObject.audio;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Returns the AudioSource on the first GameObject whose name matches, or null for a null or
	/// empty name or no match.
	/// </summary>
	AudioSource FindAudioSourceFromList(string name, List<GameObject> tempList)
	{
		if(name == null || name.Equals(string.Empty))
			return null;
		
		AudioSource audioSource = null;
		
		for(int i = 0; i < tempList.Count; i++)
		{
			GameObject g = tempList[i];
			
			if(name.Equals(g.name))
			{
				audioSource = g.GetComponent<AudioSource>();
				break;
			}
		}
		
		return audioSource;
	}
	
	/// <summary>
	/// Starts the track without stopping the others, so tracks can overlap, whereas PlayBGM stops
	/// the rest first; the name must be a loaded key.
	/// </summary>
	public void StartPlayingBGMWithName(string name)
	{
		if(_isBGM == false)
			return;
		
		if(name == null || name.Equals(string.Empty))
			return;
		
		AudioSource audioSource = dictionaryBGMs[name];
		
		if(null == audioSource)
			return;
		
		if(audioSource.isPlaying)
		{
			Debug.Log("aSource.isPlaying");
			return;
		}
		
		audioSource.Play();
		
	}
	
	public void ControlBGMVolume(string name, bool isIncrease)
	{
		if(_isBGM == false)
			return;

 		if(name == null || name.Equals(string.Empty))
			return;
		
		AudioSource audioSource = dictionaryBGMs[name];
		
		if(null == audioSource)
			return;
		
		// Jumps straight to full volume or to 0.3 instead of stepping.
		audioSource.volume = isIncrease ? 1.0f : 0.3f;
	}
	
	public void StopPlayingBGMWithName(string name)
	{
		// Stopping ignores the music setting, so it works while music is off.
		if(name == null || name.Equals(string.Empty))
			return;
		
		AudioSource audioSource = dictionaryBGMs[name];
		
		if(null == audioSource)
			return;
		
		audioSource.Stop();
	}
	
	public void StopAllBGM()
	{
		foreach(string name in dictionaryBGMs.Keys)
		{
			AudioSource audioSource = dictionaryBGMs[name];
			audioSource.Stop();
		}
	}
	
	/// <summary>
	/// Play restarts a sound that is already playing.
	/// </summary>
	public void PlaySoundWithName(string name)
	{
		if(_isSE == false)
			return;

		if(name == null || name.Equals(string.Empty))
			return;
		
		AudioSource audioSource = dictionarySounds[name];
		
		if(null == audioSource)
			return;
		
		audioSource.Play();
	}
	
	public void StopSoundWithName(string name)
	{
		if(name == null || name.Equals(string.Empty))
			return;
		
		AudioSource audioSource = dictionarySounds[name];
		
		if(null == audioSource)
			return;
		
		audioSource.Stop();
	}
	
	/// <summary>
	/// 사용자모션 사운드젓을 가져옴
	/// </summary>
	/// <returns>The game sound with index.</returns>
	/// <param name='index'>Index.</param>
	public AudioSource GetGameSoundWithIndex(int index)
	{
		// The index follows listGameSoundEffectFiles order, and the effects setting is not checked
		// here.
		AudioSource audioSource = dictionaryGameSoundEffects[index];
		
		if(audioSource == null)
			return null;
		
		return audioSource;
	}
	
	//보스 전용 임시사용데이타 
	/// <summary>
	/// 보스 전용 Gets the boss sound with name.
	/// </summary>
	/// <returns>The boss sound with name.</returns>
	/// <param name='name'>Name.</param>
	public AudioSource GetBossSoundWithName(string name)
	{
		if(name == null || name.Equals(string.Empty))
			return null;
		
		AudioSource audioSource  = dictionaryBossSounds[name];
		
		if(null == audioSource)
			return null;
		
		return audioSource;
	}
	
	public void PlayIncreaseNumberSound()
	{
		if(_isSE == false)
			return;

		// Skips while already playing, so rapid calls give one unbroken sound instead of restarts.
		AudioSource audioSource = dictionarySounds["Increase_Number"];
		
		if(audioSource.isPlaying)
			return;
		
		audioSource.Play();
	}
	
	public void PlayHitSound()
	{
		if(_isSE == false)
			return;

		//random Hit_01 ~ Hit_04
		int n = Random.Range(0, 4);
		// The integer Random.Range excludes its upper bound, so n is 0 to 3 and names run hit_01
		// to hit_04, which must match clip names exactly.
		string stringMusicName = "hit_0" + (n + 1);
		AudioSource audioSource = dictionarySounds[stringMusicName];
		
		// Stop then Play restarts the clip even when it is mid-play.
		audioSource.Stop();
		audioSource.Play();
	}

	public void PlayDamageSound()
	{
		if(_isSE == false)
			return;

		//random damage_01 ~ damage_02
		int n = Random.Range(0, 2);
		// n is 0 or 1, giving damage_01 or damage_02.
		string stringMusicName = "damage_0" + (n + 1);
		AudioSource audioSource = dictionarySounds[stringMusicName];
		
		audioSource.Stop();
		audioSource.Play();
	}
	
	public void SetSEOn(bool isBool)
	{
		// Sounds already playing keep playing; only later calls are skipped.
		_isSE = isBool;
		DefineManager.Instance().SetDefine(DefineType.SoundEffect, _isSE ? "on" : "off");
	}
	
	public void SetBGMOn(bool isBool)
	{
		_isBGM = isBool;
		
		if(isBool == false)
			StopAllBGM();

		DefineManager.Instance().SetDefine(DefineType.BGM, _isBGM ? "on" : "off");
	}
	
	public void PlayBGM(string name)
	{
		if(_isBGM == false)
			return;

		if(name == null || name.Equals(string.Empty))
			return;
		
		AudioSource audioSource = dictionaryBGMs[name];
		
		if(null == audioSource)
			return;
		
		if(audioSource.isPlaying)
			return;
		
		// Stops every other track, so this one plays alone.
		StopAllBGM();
		
		audioSource.Play();
	}
	
	public bool IsBGMOn()
	{
		return _isBGM;
	}
	
	public bool IsSEOn()
	{
		return _isSE;
	}
}
