/*
 * Holds the monsters' animation sound timings, keyed by prefab name, and which monsters already
 * got their sound events. Made on first use and kept across scene loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundEffectManager : MonoBehaviour {

	static SoundEffectManager sharedInstance = null;

	public static SoundEffectManager GetSharedInstance()
	{
		if(null == sharedInstance)
		{
			GameObject g = new GameObject();
			g.name = "SoundEffectManager";
			sharedInstance = g.AddComponent<SoundEffectManager>();
			DontDestroyOnLoad(g);
		}

		return sharedInstance;
	}

	private Dictionary<string, SoundEffectInformation>	dictionarySoundEffectInformation = new Dictionary<string, SoundEffectInformation>();
	private List<string>	listMonsterSoundAnimEventLog = new List<string>();

	public Dictionary<string, SoundEffectInformation> GetSoundEffectInformationDictionary()
	{
		return dictionarySoundEffectInformation;
	}

	public bool IsMonsterSoundAnimEventSetInfo(string name)
	{
		return listMonsterSoundAnimEventLog.Contains(name);
	}

	public void SetMonsterSoundAnimEventInfo(string name)
	{
		listMonsterSoundAnimEventLog.Add(name);
	}

	public void ClearListMonsterSoundAnimEventLog()
	{
		listMonsterSoundAnimEventLog.Clear();
	}
}
