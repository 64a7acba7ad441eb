/*
 * Holds the monsters' animation sound timings, keyed by prefab name, and which monsters already
 * got their sound events. Made on first use and kept across scene loads; Awake reads the tables
 * from InformationXML/SoundEffects.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;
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

	/// <summary>
	/// Timings keyed by each Monster element's Name; the Add in Awake throws if two elements share
	/// a name.
	/// </summary>
	private Dictionary<string, SoundEffectInformation>	dictionarySoundEffectInformation = new Dictionary<string, SoundEffectInformation>();
	/// <summary>
	/// Set does not check for duplicates, and the list outlives scene loads until it is cleared.
	/// </summary>
	private List<string>	listMonsterSoundAnimEventLog = new List<string>();

	void Awake()
	{
		XmlDocument xmlDocument = new XmlDocument();
		// Awake runs inside the AddComponent call in GetSharedInstance, so the tables are loaded
		// before the first caller gets the instance.
		xmlDocument.LoadXml(((TextAsset)Resources.Load("InformationXML/SoundEffects")).text);
		foreach(XmlNode monsterNode in xmlDocument.GetElementsByTagName("Monster"))
		{
			SoundEffectInformation info = new SoundEffectInformation();
			foreach(XmlNode animationNode in monsterNode.ChildNodes)
			{
				SoundEffectInformation.AnimationSound animationSound = new SoundEffectInformation.AnimationSound();
				animationSound.animationName = animationNode.Attributes["Name"].Value;
				foreach(XmlNode soundNode in animationNode.ChildNodes)
				{
					SoundEffectInformation.SoundEffectTime soundTime = new SoundEffectInformation.SoundEffectTime();
					// The invariant culture keeps a time such as 0.25 parsing the same whatever
					// the device's locale.
					soundTime.fBeginTime = float.Parse(soundNode.Attributes["BeginTime"].Value, CultureInfo.InvariantCulture);
					soundTime.nAnimationSound = int.Parse(soundNode.Attributes["Index"].Value);
					animationSound.listSoundEffectTime.Add(soundTime);
				}
				info.listAnimation.Add(animationSound);
			}
			dictionarySoundEffectInformation.Add(monsterNode.Attributes["Name"].Value, info);
		}
	}

	public Dictionary<string, SoundEffectInformation> GetSoundEffectInformationDictionary()
	{
		// Returns the live dictionary, not a copy, so a caller's changes are seen by every other
		// caller.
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
