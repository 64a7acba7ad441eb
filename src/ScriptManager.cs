/*
 * Loads all player-facing text tables for the current Constants.SystemLanguage from JSON
 * TextAssets under Resources, and serves lookups from in-memory dictionaries. Access goes through
 * the lazily created Instance. The dictionaries stay empty until LoadLanguageData runs, so every
 * getter returns an empty result before then, except GetRandomTip, which indexes directly.
 * LoadLanguageData reads the popup, mission, tip, label and monster-name files in that order. Each
 * file is chosen by the same language switch, with English as the fallback, and each table is
 * rebuilt from scratch.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public class ScriptManager
{
	public enum MissionType
	{
		Waepon,
		Angel,
		Potion,
		Stage,
		Gold,
		BlackSoul,
		Combo,
		Cobal_Furry_1,
		Cobal_Ice_1,
		Cobal_Champ_Furry_1,
		Cobal_Champ_Ice_1,
		Bruja_Limbo_1
	}
	
	private const int kPopupTypeCount = 28;
	
	/// <summary>
	/// Each value is either a single string or a List&lt;string&gt;, depending on how many text
	/// fields the popup entry has, so callers of GetPopupTextScript must test the type.
	/// </summary>
	private Dictionary<PopupManager.PopupType, object> _popupTextDictionary;
	
	/// <summary>
	/// Keyed by band plus position: easy missions at 1000 + i, normal at 2000 + i, hard at 3000 +
	/// i. Each value maps field names such as title or reward to their raw string.
	/// </summary>
	private Dictionary<int, Dictionary<string, string>> _missionTextDictionary;
	/// <summary>
	/// The tip, label and monster-name tables are keyed by the 0-based number taken from the JSON
	/// object's keys "0", "1", and so on.
	/// </summary>
	private Dictionary<int, string> _tipTextDictionary;
	private Dictionary<int, string> _labelTextDictionary;
	private Dictionary<int, string> _monsterNameDictionary;
	
	/// <summary>
	/// Private, so the only instance is the one created through Instance.
	/// </summary>
	private ScriptManager()
	{
		_popupTextDictionary  = new Dictionary<PopupManager.PopupType, object>();
		_missionTextDictionary  = new Dictionary<int, Dictionary<string, string>>();
		_tipTextDictionary  = new Dictionary<int, string>();
		_labelTextDictionary = new Dictionary<int, string>();
		_monsterNameDictionary = new Dictionary<int, string>();
	}
	
	private static ScriptManager _scriptManager = null;
	
	/// <summary>
	/// Created on first access and kept from then on; it holds no text until LoadLanguageData is
	/// called.
	/// </summary>
	public static ScriptManager Instance 
	{
        get 
		{
            if( _scriptManager == null ) {
                _scriptManager = new ScriptManager();
            }
            
            return _scriptManager;
        }
    }
	
	/// <summary>
	/// Rebuilds every table for the current language. It can be called again after the language
	/// changes because each table is cleared first; without the clears, the Add calls below would
	/// throw on keys already present.
	/// </summary>
	public void LoadLanguageData()
	{
		#region Clear
		_popupTextDictionary.Clear();
		_missionTextDictionary.Clear();
		_tipTextDictionary.Clear();
		_labelTextDictionary.Clear();
		_monsterNameDictionary.Clear();
		#endregion
		
		#region LoadPopuptext
		// Candidate popup types are enum values 0 to 27, so each JSON id string can be matched
		// against their names; an id naming any later value finds no match.
		List<PopupManager.PopupType> popuplist = new List<PopupManager.PopupType>();
		
		for(int i =0; i < kPopupTypeCount; i++)
		{
			popuplist.Add((PopupManager.PopupType)i);
		}
		
		TextAsset asset = null;
		
		// Languages not listed fall back to the English file. The same switch shape repeats for
		// every table below.
		switch(Constants.SystemLanguage)
		{
			case Constants.Language.Brazil:
				asset = (TextAsset)Resources.Load("Data/Popup/PopupScript_bra");
				break;
			case Constants.Language.Chinese:
				asset = (TextAsset)Resources.Load("Data/Popup/PopupScript_chnA");
				break;
			case Constants.Language.English:
				asset = (TextAsset)Resources.Load("Data/Popup/PopupScript_eng");
				break;
			case Constants.Language.Spain:
				asset = (TextAsset)Resources.Load("Data/Popup/PopupScript_esp");
				break;
			case Constants.Language.Japanese:
				asset = (TextAsset)Resources.Load("Data/Popup/PopupScript_jpn");
				break;
			case Constants.Language.Korean:
				asset = (TextAsset)Resources.Load("Data/Popup/PopupScript_kor");
				break;
			case Constants.Language.Russia:
				asset = (TextAsset)Resources.Load("Data/Popup/PopupScript_rus");
				break;
			case Constants.Language.Taiwan:
				asset = (TextAsset)Resources.Load("Data/Popup/PopupScript_tpe");
				break;
			default:
				asset = (TextAsset)Resources.Load("Data/Popup/PopupScript_eng");
				break;
		}
		
		// The popup file's entries sit under the root's first child, which is serialized and
		// parsed again to give a node whose children are the popup entries.
		JSONNode FullNodeData = JSON.Parse(asset.ToString());
		JSONNode popupdata = JSON.Parse(FullNodeData[0].ToString());
		
		for(int i = 0; i < popupdata.Count; i++)
		{
			// An entry with exactly two fields is taken as id plus one text and stored as a plain
			// string.
			if(popupdata[i].Count == 2)
			{
				// List.Find returns the enum's default value when no name matches, and
				// Dictionary.Add throws if two entries resolve to the same type.
				_popupTextDictionary.Add(popuplist.Find(istype => istype.ToString() == popupdata[i]["id"].AsString) , popupdata[i]["text"].AsString);
			}
			else
			{
				// Multi-text entries hold fields text0, text1, and so on, with the id counted
				// among the fields. An entry of four fields yields text0 to text2, a three-item
				// list.
				List<string> stringList = new List<string>();
				
				for(int j = 0; j < popupdata[i].Count -1 ; j++)
				{
					stringList.Add(popupdata[i]["text" + j].AsString);
				}
				
				_popupTextDictionary.Add(popuplist.Find(istype => istype.ToString() == popupdata[i]["id"].AsString) , stringList);	
			}
		}
		#endregion
		
		#region LoadMissiontext
		switch(Constants.SystemLanguage)
		{
			case Constants.Language.Brazil:
				asset = (TextAsset)Resources.Load("Data/Mission/MissionScript_bra");
				break;
			case Constants.Language.Chinese:
				asset = (TextAsset)Resources.Load("Data/Mission/MissionScript_chnA");
				break;
			case Constants.Language.English:
				asset = (TextAsset)Resources.Load("Data/Mission/MissionScript_eng");
				break;
			case Constants.Language.Spain:
				asset = (TextAsset)Resources.Load("Data/Mission/MissionScript_esp");
				break;
			case Constants.Language.Japanese:
				asset = (TextAsset)Resources.Load("Data/Mission/MissionScript_jpn");
				break;
			case Constants.Language.Korean:
				asset = (TextAsset)Resources.Load("Data/Mission/MissionScript_kor");
				break;
			case Constants.Language.Russia:
				asset = (TextAsset)Resources.Load("Data/Mission/MissionScript_rus");
				break;
			case Constants. Language.Taiwan:
				asset = (TextAsset)Resources.Load("Data/Mission/MissionScript_tpe");
				break;
			default:
				asset = (TextAsset)Resources.Load("Data/Mission/MissionScript_eng");
				break;
		}		
		
		FullNodeData = JSON.Parse(asset.text);
		
		// The three bands copy the same eleven fields. The index field repeats the numeric key as
		// a string, so the first easy mission is key 1000 with index "1000", and the third normal
		// one is key 2002.
		for( int i = 0 ; i < FullNodeData["easy"].Count ; i ++ )
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("index", (i + 1000).ToString());
			dictionary.Add("type", FullNodeData["easy"][i]["type"].AsString);
			dictionary.Add("title", FullNodeData["easy"][i]["title"].AsString);
			dictionary.Add("script", FullNodeData["easy"][i]["script"].AsString);
			dictionary.Add("complete", FullNodeData["easy"][i]["complete"].AsString);
			dictionary.Add("rewardType", FullNodeData["easy"][i]["rewardType"].AsString);
			dictionary.Add("reward", FullNodeData["easy"][i]["reward"].AsString);
			dictionary.Add("level", FullNodeData["easy"][i]["level"].AsString);
			dictionary.Add("icon", FullNodeData["easy"][i]["icon"].AsString);
			dictionary.Add("name", FullNodeData["easy"][i]["name"].AsString);
			dictionary.Add("location", FullNodeData["easy"][i]["location"].AsString);
			
			// Each band must hold fewer than 1000 entries, or its keys would run into the next
			// band and Add would throw.
			_missionTextDictionary.Add(i + 1000, dictionary);
		}
		
		for( int i = 0 ; i < FullNodeData["normal"].Count ; i ++ )
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("index", (i + 2000).ToString());
			dictionary.Add("type", FullNodeData["normal"][i]["type"].AsString);
			dictionary.Add("title", FullNodeData["normal"][i]["title"].AsString);
			dictionary.Add("script", FullNodeData["normal"][i]["script"].AsString);
			dictionary.Add("complete", FullNodeData["normal"][i]["complete"].AsString);
			dictionary.Add("rewardType", FullNodeData["normal"][i]["rewardType"].AsString);
			dictionary.Add("reward", FullNodeData["normal"][i]["reward"].AsString);
			dictionary.Add("level", FullNodeData["normal"][i]["level"].AsString);
			dictionary.Add("icon", FullNodeData["normal"][i]["icon"].AsString);
			dictionary.Add("name", FullNodeData["normal"][i]["name"].AsString);
			dictionary.Add("location", FullNodeData["normal"][i]["location"].AsString);
			
			_missionTextDictionary.Add(i + 2000, dictionary);
		}
		
		for( int i = 0 ; i < FullNodeData["hard"].Count ; i ++ )
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("index", (i + 3000).ToString());
			dictionary.Add("type", FullNodeData["hard"][i]["type"].AsString);
			dictionary.Add("title", FullNodeData["hard"][i]["title"].AsString);
			dictionary.Add("script", FullNodeData["hard"][i]["script"].AsString);
			dictionary.Add("complete", FullNodeData["hard"][i]["complete"].AsString);
			dictionary.Add("rewardType", FullNodeData["hard"][i]["rewardType"].AsString);
			dictionary.Add("reward", FullNodeData["hard"][i]["reward"].AsString);
			dictionary.Add("level", FullNodeData["hard"][i]["level"].AsString);
			dictionary.Add("icon", FullNodeData["hard"][i]["icon"].AsString);
			dictionary.Add("name", FullNodeData["hard"][i]["name"].AsString);
			dictionary.Add("location", FullNodeData["hard"][i]["location"].AsString);
			
			_missionTextDictionary.Add(i + 3000, dictionary);
		}
		#endregion
		
		#region LoadTiptext
		switch(Constants.SystemLanguage)
		{
			case Constants.Language.Brazil:
				asset = (TextAsset)Resources.Load("Data/Tip/TipScript_bra");
				break;
			case Constants. Language.Chinese:
				asset = (TextAsset)Resources.Load("Data/Tip/TipScript_chnA");
				break;
			case Constants.Language.English:
				asset = (TextAsset)Resources.Load("Data/Tip/TipScript_eng");
				break;
			case Constants.Language.Spain:
				asset = (TextAsset)Resources.Load("Data/Tip/TipScript_esp");
				break;
			case Constants. Language.Japanese:
				asset = (TextAsset)Resources.Load("Data/Tip/TipScript_jpn");
				break;
			case Constants.Language.Korean:
				asset = (TextAsset)Resources.Load("Data/Tip/TipScript_kor");
				break;
			case Constants.Language.Russia:
				asset = (TextAsset)Resources.Load("Data/Tip/TipScript_rus");
				break;
			case Constants. Language.Taiwan:
				asset = (TextAsset)Resources.Load("Data/Tip/TipScript_tpe");
				break;
			default:
				asset = (TextAsset)Resources.Load("Data/Tip/TipScript_eng");
				break;
		}
		
		FullNodeData = JSON.Parse(asset.text);
		
		// The file is one object keyed "0", "1", and so on. The loop reads key i for every i below
		// the child count, so keys must run without gaps from "0".
		for( int i = 0 ; i < FullNodeData.Count ; i ++ )
		{
			_tipTextDictionary.Add(i, FullNodeData[i.ToString()]);
		}
		#endregion
		
		#region LoadLabeltext
		switch(Constants.SystemLanguage)
		{
			case Constants.Language.Brazil:
				asset = (TextAsset)Resources.Load("Data/Label/LabelScript_bra");
				break;
			case Constants.Language.Chinese:
				asset = (TextAsset)Resources.Load("Data/Label/LabelScript_chnA");
				break;
			case Constants.Language.English:
				asset = (TextAsset)Resources.Load("Data/Label/LabelScript_eng");
				break;
			case Constants.Language.Spain:
				asset = (TextAsset)Resources.Load("Data/Label/LabelScript_esp");
				break;
			case Constants.Language.Japanese:
				asset = (TextAsset)Resources.Load("Data/Label/LabelScript_jpn");
				break;
			case Constants.Language.Korean:
				asset = (TextAsset)Resources.Load("Data/Label/LabelScript_kor");
				break;
			case Constants.Language.Russia:
				asset = (TextAsset)Resources.Load("Data/Label/LabelScript_rus");
				break;
			case Constants. Language.Taiwan:
				asset = (TextAsset)Resources.Load("Data/Label/LabelScript_tpe");
				break;
			default:
				asset = (TextAsset)Resources.Load("Data/Label/LabelScript_eng");
				break;
		}
		FullNodeData = JSON.Parse(asset.text);
		
		// Same numbered-key layout as the tips; the monster-name loop below follows it too.
		for( int i = 0 ; i < FullNodeData.Count ; i ++ )
		{
			_labelTextDictionary.Add(i, FullNodeData[i.ToString()]);
		}
		#endregion
		
		#region MonstersText
		switch(Constants.SystemLanguage)
		{
			case Constants.Language.Brazil:
				asset = (TextAsset)Resources.Load("Data/Monster/MonsterScript_bra");
				break;
			case Constants.Language.Chinese:
				asset = (TextAsset)Resources.Load("Data/Monster/MonsterScript_chnA");
				break;
			case Constants.Language.English:
				asset = (TextAsset)Resources.Load("Data/Monster/MonsterScript_eng");
				break;
			case Constants.Language.Spain:
				asset = (TextAsset)Resources.Load("Data/Monster/MonsterScript_esp");
				break;
			case Constants.Language.Japanese:
				asset = (TextAsset)Resources.Load("Data/Monster/MonsterScript_jpn");
				break;
			case Constants.Language.Korean:
				asset = (TextAsset)Resources.Load("Data/Monster/MonsterScript_kor");
				break;
			case Constants.Language.Russia:
				asset = (TextAsset)Resources.Load("Data/Monster/MonsterScript_rus");
				break;
			case Constants. Language.Taiwan:
				asset = (TextAsset)Resources.Load("Data/Monster/MonsterScript_tpe");
				break;
			default:
				asset = (TextAsset)Resources.Load("Data/Monster/MonsterScript_eng");
				break;
		}
		FullNodeData = JSON.Parse(asset.text);
		
		for( int i = 0 ; i < FullNodeData.Count ; i ++ )
		{
			_monsterNameDictionary.Add(i, FullNodeData[i.ToString()]);
		}
		#endregion
	}
	
	/// <summary>
	/// Returns the stored string or List&lt;string&gt;, or string.Empty when the type has no entry,
	/// which includes every type before any load.
	/// </summary>
	public object GetPopupTextScript(PopupManager.PopupType type)
	{
		if(_popupTextDictionary.ContainsKey(type))
		{
			return _popupTextDictionary[type];
		}
		return string.Empty; //not found
	}
	
	/// <summary>
	/// Unknown keys give a fresh empty dictionary rather than null, so callers can test Count
	/// without a null check. A known key returns the stored dictionary itself, so changes made to
	/// it persist.
	/// </summary>
	public Dictionary<string, string> GetMissionDictionary(int index)
	{
		if(_missionTextDictionary.ContainsKey(index))
		{
			return _missionTextDictionary[index];
		}
		
		return new Dictionary<string, string>();
	}
	
	/// <summary>
	/// UnityEngine.Random.Range with int arguments excludes the upper bound, so index runs from 0
	/// to 24 and the tip table must hold keys 0 through 24, or the lookup throws
	/// KeyNotFoundException.
	/// </summary>
	public string GetRandomTip()
	{
		int index = Random.Range(0, 25);
		
		return _tipTextDictionary[index];
	}
	
	/// <summary>
	/// Unknown indexes, and every index before loading, give string.Empty; GetMonsterName below
	/// works the same way.
	/// </summary>
	public string GetLabel(int index)
	{
		if(_labelTextDictionary.ContainsKey(index))
		{
			return _labelTextDictionary[index];
		}
		
		return string.Empty;
	}
	
	public string GetMonsterName(int index)
	{
		if(_monsterNameDictionary.ContainsKey(index))
		{
			return _monsterNameDictionary[index];
		}
		
		return string.Empty;
	}
}
