/*
 * Builds one stage's layout from a bundled XML text asset. LoadStageInformation picks the asset by
 * stage and sub-stage, then walks the children of every matching Stage element. By element name it
 * files monsters, spawn groups, sector events and positions into dictionaries, and it overwrites
 * the spawn point, fog, ambient light and music name. Init must run first, and when parsing ends
 * GameStageManager is told. The Is... lookups return an entry only while its used or cleared flag
 * is false.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;

/*
* 스테이지의 가장 첫 페이지에 나타나는 지형물 객체
*/
public class GameStageDataObject
{
	/// <summary>
	/// Stays at the origin unless a CharacterSpawnPosition element is read; with several, the last
	/// one wins.
	/// </summary>
	public			Vector3		positionSpawnPlayer = Vector3.zero;
	
	public			Color		colorFog = new Color(0.59607846f, 0.14117648f, 0.003921569f, 1f);
	public			Color		ambientLight = new Color(0.59607846f, 0.14117648f, 0.003921569f, 1f);
	
	/// <summary>
	/// Monsters are keyed by load order (0, 1, 2, ...), the same numbers that each group's
	/// listMonsters holds.
	/// </summary>
	public			Dictionary<int, MonsterObject>	dictionaryMonsterObjects;
	public			Dictionary<int, MonsterGroupObject>	dictionaryMonsterGroupObjects;
	public			Dictionary<int, StageSectorEvent>	dictionaryStageSectorEvents;
	public			Dictionary<int, CharacterEventPosition>	dictionaryCharacterEventPositions;
	public			Dictionary<int, CharacterRegenPositionAtTimeAttack>	dictionaryCharacterRegenPositionsAtTimeAttack;
	
	public			string		stringBGMName;

	/// <summary>
	/// Nothing else clears these dictionaries, so a second load without Init appends entries and
	/// continues monster keys from the old count.
	/// </summary>
	public void Init()
	{
		dictionaryMonsterObjects = new Dictionary<int, MonsterObject>();
		dictionaryMonsterGroupObjects = new Dictionary<int, MonsterGroupObject>();
		dictionaryStageSectorEvents = new Dictionary<int, StageSectorEvent>();
		dictionaryCharacterEventPositions = new Dictionary<int, CharacterEventPosition>();
		dictionaryCharacterRegenPositionsAtTimeAttack = new Dictionary<int, CharacterRegenPositionAtTimeAttack>();
	}
	
	public void LoadStageInformation(int stage, int subStage)
	{
		string path = string.Empty;
		
		// The event-dungeon setting, when it is exactly "true", overrides both arguments and picks
		// one fixed asset.
		if(DefineManager.Instance().GetDefine(DefineType.EventDungeon).ToString() == "true") 		// 이벤트 던전
		{
			path = "StageInformation/stage-2_-2_Event";
		}
		else
		{
			// Stage 3, sub-stage 2 gives StageInformation/stage3_2.
			path = "StageInformation/stage" + stage + "_" + subStage;
		}
		
		TextAsset textAsset = (TextAsset)Resources.Load(path);
		
		// A missing asset falls back to stage1_1, but the element searched below is still named
		// after the requested sub-stage.
		if(null == textAsset)
		{
			path = "StageInformation/stage1_1";
			textAsset = (TextAsset)Resources.Load(path);
		}
		
		XmlDocument xmlDocument = new XmlDocument();
		// With no resolver, external entities and DTDs that the XML references are not fetched.
		xmlDocument.XmlResolver = null;
		xmlDocument.LoadXml(textAsset.text);

		// Matches this tag anywhere in the document, for example Stage2 for sub-stage 2, and reads
		// only the direct children of each match.
		path = "Stage" + subStage;
		
		XmlNodeList nodeList = xmlDocument.GetElementsByTagName(path);
		foreach(XmlNode stageNode in nodeList)
		{
			XmlNodeList nodeChildList = stageNode.ChildNodes;
			foreach(XmlNode node in nodeChildList)
			{
				if(node.Name.Equals("MonsterObject"))
				{
					MonsterObject monsterObject = new MonsterObject();
					// Group, position and name are required attributes; the optional ones below
					// leave the field defaults when absent.
					int nGroupNumber = int.Parse(node.Attributes["group"].Value);
					monsterObject.nGroupNumber = nGroupNumber;
					
					// Position is three space-separated floats in x y z order.
					string[] stringPosition = node.Attributes["position"].Value.Split(' ');
					monsterObject.position = new Vector3(float.Parse(stringPosition[0], CultureInfo.InvariantCulture), float.Parse(stringPosition[1], CultureInfo.InvariantCulture), float.Parse(stringPosition[2], CultureInfo.InvariantCulture));
					
					monsterObject.stringName = node.Attributes["name"].Value;
					
					// In time attack the level comes from the optional level attribute, or else
					// stays 1.
					if(GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.TIMEATTACK)
					{
						if (null != node.Attributes["level"])
						{
							monsterObject.fLevel = float.Parse(node.Attributes["level"].Value, CultureInfo.InvariantCulture);
						}
					}
					else
					{
						// Wave games scale the level linearly with the group number. Other modes
						// look up a stage index that counts nine sub-stages per stage, so stage 2,
						// sub-stage 3 asks for index 12.
						monsterObject.fLevel = GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.WAVEGAME ? 
							Constants.waveLevelBaseVal + Constants.waveLevelMultipleVal * nGroupNumber : 
							GameInformationStorage.GetSharedInstance().GetStageLevel((stage - 1) * 9 + subStage);
					}
					
					if (null != node.Attributes["boss"])
					{
						monsterObject.nBoss = int.Parse(node.Attributes["boss"].Value);
					}
					
					if (null != node.Attributes["SpawnEffect"])
					{
						// The effect time is read only when its effect attribute is present.
						monsterObject.nSpawnEffect = int.Parse(node.Attributes["SpawnEffect"].Value);
						
						if (null != node.Attributes["SpawnEffectTime"])
						{
							monsterObject.fSpawnEffectTime = float.Parse(node.Attributes["SpawnEffectTime"].Value, CultureInfo.InvariantCulture);
						}
					}
					
					if (null != node.Attributes["DeathEffect"])
					{
						monsterObject.nDeathEffect = int.Parse(node.Attributes["DeathEffect"].Value);
						
						if (null != node.Attributes["DeathEffectTime"])
						{
							monsterObject.fDeathEffectTime = float.Parse(node.Attributes["DeathEffectTime"].Value, CultureInfo.InvariantCulture);
						}
					}
					
					if (null != node.Attributes["CaptureMonster"])
					{
						// Only the value 1 sets the flag; any other integer leaves it false.
						monsterObject.bCaptureMonster = int.Parse(node.Attributes["CaptureMonster"].Value) == 1 ? true : false;
					}
					
					if(null != node.Attributes["percent"])
					{
						monsterObject.nPercent = int.Parse(node.Attributes["percent"].Value);
					}
					
					//스테이지 -2 일때는 시간을 무조건 0으로 셋팅햐여 몬스터 리젠
					if(stage == -2)
					{
						monsterObject.fTime = 0f;
					}
					else
					{
						if(null != node.Attributes["time"])
						{
							monsterObject.fTime = float.Parse(node.Attributes["time"].Value, CultureInfo.InvariantCulture);
						}
					}
					
					if(null != node.Attributes["type"])
					{
						monsterObject.nType = int.Parse(node.Attributes["type"].Value);
					}
					
					if(null != node.Attributes["concept"])
					{
						monsterObject.nConcept = int.Parse(node.Attributes["concept"].Value);
					}
					
					if(null != node.Attributes["stand"])
					{
						monsterObject.nStand = int.Parse(node.Attributes["stand"].Value);
					}
					
					if(null != node.Attributes["eventid"])
					{
						monsterObject.nEventId = int.Parse(node.Attributes["eventid"].Value);
					}
					
					if(null != node.Attributes["styletype"])
					{
						monsterObject.stringStyleType = node.Attributes["styletype"].Value;
					}
					
					// Reuses the group if this number was seen before, or else starts a new group
					// with an empty list.
					MonsterGroupObject monsterGroup = null;
					
					if(dictionaryMonsterGroupObjects.ContainsKey(nGroupNumber))
					{
						monsterGroup = dictionaryMonsterGroupObjects[nGroupNumber];
					}
					
					if(null == monsterGroup)
					{	
						monsterGroup = new MonsterGroupObject();
						monsterGroup.Init();
						monsterGroup.nGroupNumber = nGroupNumber;
					}
					
					// The key is the monster count before insertion, used first for the group
					// list, so both get the same number.
					monsterGroup.listMonsters.Add(dictionaryMonsterObjects.Count);
					dictionaryMonsterObjects.Add(dictionaryMonsterObjects.Count, monsterObject);
					
					if(dictionaryMonsterGroupObjects.ContainsKey(nGroupNumber))
					{
						dictionaryMonsterGroupObjects[nGroupNumber] = monsterGroup;
					}
					else
					{
						dictionaryMonsterGroupObjects.Add(nGroupNumber, monsterGroup);
					}
				}
				else if(node.Name.Equals("StageSectorEvent"))
				{
					// Only the first token of begin and end is used, so a sector is a range along
					// the first coordinate.
					int nClearGroup = int.Parse(node.Attributes["cleargroup"].Value);
					
					string[] stringPositionBegin	= node.Attributes["begin"].Value.Split(' ');
					string[] stringPositionEnd		= node.Attributes["end"].Value.Split(' ');
					
					float begin	= float.Parse(stringPositionBegin[0], CultureInfo.InvariantCulture);
					float end = float.Parse(stringPositionEnd[0], CultureInfo.InvariantCulture);
					
					// Keeps begin no greater than end: begin 30 and end 10 are stored as 10 and
					// 30.
					if(begin > end)
					{
						float t = begin;
						begin = end;
						end = t;
					}
					
					StageSectorEvent stageSectorEvent = new StageSectorEvent();
					stageSectorEvent.nClearGroup = nClearGroup;
					stageSectorEvent.positionBegin = begin;
					stageSectorEvent.positionEnd = end;
					// Sectors are keyed by load order, not by cleargroup, so several sectors can
					// share one clear group.
					dictionaryStageSectorEvents.Add(dictionaryStageSectorEvents.Count, stageSectorEvent);			
				}
				else if(node.Name.Equals("CharacterEventPosition"))
				{
					CharacterEventPosition characterEventPosition = new CharacterEventPosition();
					
					string[] stringPosition	= node.Attributes["position"].Value.Split(' ');
					Vector3 position = new Vector3(float.Parse(stringPosition[0], CultureInfo.InvariantCulture), float.Parse(stringPosition[1], CultureInfo.InvariantCulture), float.Parse(stringPosition[2], CultureInfo.InvariantCulture));
					
					int nGroupNumber	= int.Parse(node.Attributes["group"].Value);
					
					characterEventPosition.position = position;
					// Keyed by group, so a second position for the same group makes Add throw
					// ArgumentException.
					dictionaryCharacterEventPositions.Add(nGroupNumber, characterEventPosition);				
				}
				else if(node.Name.Equals("CharacterRegenPositionAtTimeAttack"))
				{
					CharacterRegenPositionAtTimeAttack characterRegenPositionAtTimeAttack = new CharacterRegenPositionAtTimeAttack();
					
					string[] stringPosition	= node.Attributes["position"].Value.Split(' ');
					Vector3 position = new Vector3(float.Parse(stringPosition[0], CultureInfo.InvariantCulture), float.Parse(stringPosition[1], CultureInfo.InvariantCulture), float.Parse(stringPosition[2], CultureInfo.InvariantCulture));
					
					int nPositionNum	= int.Parse(node.Attributes["positionNum"].Value);
					
					characterRegenPositionAtTimeAttack.position = position;
					dictionaryCharacterRegenPositionsAtTimeAttack.Add(nPositionNum, characterRegenPositionAtTimeAttack);				
				}
				else if(node.Name.Equals("CharacterSpawnPosition"))
				{
					string[] stringPosition	= node.Attributes["position"].Value.Split(' ');
					positionSpawnPlayer = new Vector3(float.Parse(stringPosition[0], CultureInfo.InvariantCulture), float.Parse(stringPosition[1], CultureInfo.InvariantCulture), float.Parse(stringPosition[2], CultureInfo.InvariantCulture));
				}
				else if(node.Name.Equals("FogColor"))
				{
					string[] stringColor = node.Attributes["color"].Value.Split(' ');
					// Four floats in red, green, blue, alpha order replace the default fog color;
					// the last FogColor element wins.
					colorFog = new Color(float.Parse(stringColor[0], CultureInfo.InvariantCulture), float.Parse(stringColor[1], CultureInfo.InvariantCulture), float.Parse(stringColor[2], CultureInfo.InvariantCulture), float.Parse(stringColor[3], CultureInfo.InvariantCulture));
				}
				else if(node.Name.Equals("AmbientLight"))
				{
					string[] stringColor = node.Attributes["color"].Value.Split(' ');
					ambientLight = new Color(float.Parse(stringColor[0], CultureInfo.InvariantCulture), float.Parse(stringColor[1], CultureInfo.InvariantCulture), float.Parse(stringColor[2], CultureInfo.InvariantCulture), float.Parse(stringColor[3], CultureInfo.InvariantCulture));
				}
				else if(node.Name.Equals("BGM"))
				{
					// Stays null if no BGM element is read.
					stringBGMName = node.Attributes["name"].Value;
				}
			}
		}
		
		// Runs once after all matching elements are parsed, so the manager sees complete
		// dictionaries.
		GameStageManager.GetSharedInstance().StageDataLoadingCompleted();
	}
	
	/// <summary>
	/// Returns the group until bAlreadyUsed is set, then null; the number must be a loaded group
	/// key, or the indexer throws KeyNotFoundException.
	/// </summary>
	public MonsterGroupObject IsMonsterGroupObjectUsed(int groupNumber)
	{
		MonsterGroupObject monsterGroupObject = dictionaryMonsterGroupObjects[groupNumber];
		if(false == monsterGroupObject.bAlreadyUsed)
			return monsterGroupObject;
		
		return null;
	}
	
	/// <summary>
	/// The argument is a sector's load-order key, not its cleargroup; the sector comes back until
	/// bCleared is set.
	/// </summary>
	public StageSectorEvent IsStageSectorEventCleared(int sectorKey)
	{
		StageSectorEvent stageSectorEvent = dictionaryStageSectorEvents[sectorKey];
		if(false == stageSectorEvent.bCleared)
			return stageSectorEvent;
		
		return null;
	}

	public CharacterEventPosition IsCharacterEventPositionUsed(int groupNumber)
	{
		CharacterEventPosition characterEventPosition = dictionaryCharacterEventPositions[groupNumber];
		if(false == characterEventPosition.bAlreadyUsed)
			return characterEventPosition;
		
		return null;
	}
	
	//시간 공격에서 몬스터 등장 위치를 넘김
	public Dictionary<int, CharacterRegenPositionAtTimeAttack> GetTimeAttackMonsterPositionDictionary()
	{		
		// Returns the live dictionary, so any change a caller makes alters this stage data.
		return dictionaryCharacterRegenPositionsAtTimeAttack;
	}
	
}
