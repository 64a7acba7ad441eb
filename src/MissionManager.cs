/*
 * Keeps one in-memory record of the daily easy, normal and hard missions, loaded from a
 * comma-separated define string and written back through DefineManager after each change. Gameplay
 * code calls the singleton's event methods for enchanting, potions, stages, currency, combos and
 * kills. Each method looks up the current mission row through ScriptManager.GetMissionDictionary
 * and compares its "name" and "complete" entries with the stored progress. If the progress
 * advances, it rebuilds the nine-field string in the shared StringBuilder. Access goes through
 * Instance() so that InitMissionData runs before any method reads currentMission.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

/// <summary>
/// Holds the nine values of the saved mission string. For each tier it keeps the row index passed
/// to ScriptManager.GetMissionDictionary, the progress count and whether the reward has been taken.
/// </summary>
public class MissionData
{
	public int EasyIndex;
	public int NormalIndex;
	public int HardIndex;
	public int EasyProgress;
	public int NormalProgress;
	public int HardProgress;	
	public bool EasyAlreadyReward;
	public bool NormalAlreadyReward;
	public bool HardAlreadyReward;
}

public class MissionManager : MonoBehaviour
{	
	/// <summary>
	/// Set by Instance() on first use, and the object it points to survives scene loads.
	/// </summary>
	private static MissionManager sharedInstance = null;
	
	/// <summary>
	/// Null until InitMissionData runs, and every event method dereferences it.
	/// </summary>
	private MissionData currentMission;
	
	/// <summary>
	/// A reusable buffer for serialising the mission string. Each writer clears it with Remove(0,
	/// Length) before appending, so no text carries over between saves.
	/// </summary>
	StringBuilder tempString = new StringBuilder();
	
	/// <summary>
	/// On first use this creates a new GameObject carrying the manager, loads the saved missions
	/// into it and marks it DontDestroyOnLoad. Later calls in any scene return the same instance
	/// and data.
	/// </summary>
	public static MissionManager Instance()
	{
		if(sharedInstance == null)
		{
			GameObject go = new GameObject();
			go.name = "MissionManager";
			
			sharedInstance = go.AddComponent<MissionManager>();
			sharedInstance.InitMissionData();
			
			DontDestroyOnLoad(go);
		}
		
		return sharedInstance;
	}
	
	/// <summary>
	/// Rebuilds currentMission from the MissionData define, which holds nine comma-separated
	/// integers: easy index, progress and reward flag, then the same three for normal and hard.
	/// Fewer than nine fields throws IndexOutOfRangeException, and a non-numeric field throws
	/// FormatException from int.Parse.
	/// </summary>
	public void InitMissionData()
	{
		this.currentMission = new MissionData();
		
		string data = DefineManager.Instance().GetDefine(DefineType.MissionData) as string;
		
		string[] splitData = data.Split (',');
		
		this.currentMission.EasyIndex = int.Parse(splitData[0]);
		this.currentMission.NormalIndex = int.Parse(splitData[3]);
		this.currentMission.HardIndex = int.Parse(splitData[6]);
		
		this.currentMission.EasyProgress = int.Parse(splitData[1]);
		this.currentMission.NormalProgress = int.Parse(splitData[4]);
		this.currentMission.HardProgress = int.Parse(splitData[7]);
		
		// Any nonzero flag counts as rewarded, so "2" reads as true, just like "1".
		this.currentMission.EasyAlreadyReward = int.Parse(splitData[2]) == 0 ? false : true;
		this.currentMission.NormalAlreadyReward = int.Parse(splitData[5]) == 0 ? false : true;
		this.currentMission.HardAlreadyReward = int.Parse(splitData[8]) == 0 ? false : true;
	}
	
	/// <summary>
	/// Returns the live record, not a copy, so changes made through it are what the next save
	/// writes.
	/// </summary>
	public MissionData GetMissionData()
	{
		return this.currentMission;
	}
	
	/// <summary>
	/// Counts enchants only when the easy mission row is named "Weapon" and its stored progress is
	/// still below the row's "complete" target. The check runs before adding, so progress can pass
	/// the target: target 10, progress 8 and enchantCount 5 give 13. Once the target is reached,
	/// further calls neither change nor save anything.
	/// </summary>
	public void EnchantWeapon(int enchantCount)
	{
		if(ScriptManager.Instance.GetMissionDictionary(currentMission.EasyIndex)["name"] == "Weapon")
		{
			if(int.Parse(ScriptManager.Instance.GetMissionDictionary(currentMission.EasyIndex)["complete"]) > this.currentMission.EasyProgress)
			{
				this.currentMission.EasyProgress += enchantCount;
				
				// Serialises the three tiers in the layout InitMissionData reads, keeping each
				// tier's reward flag.
				tempString.Remove(0, tempString.Length);
				tempString.Append(this.currentMission.EasyIndex.ToString());
				tempString.Append(",");
				tempString.Append(this.currentMission.EasyProgress.ToString());
				tempString.Append(this.currentMission.EasyAlreadyReward ? ",1," : ",0,");
				tempString.Append(this.currentMission.NormalIndex.ToString());
				tempString.Append(",");
				tempString.Append(this.currentMission.NormalProgress.ToString());
				tempString.Append(this.currentMission.NormalAlreadyReward ? ",1," : ",0,");
				tempString.Append(this.currentMission.HardIndex.ToString());
				tempString.Append(",");
				tempString.Append(this.currentMission.HardProgress.ToString());
				tempString.Append(this.currentMission.HardAlreadyReward ? ",1" : ",0");
				
				// Persists the new string so the next InitMissionData sees this progress.
				DefineManager.Instance().SetDefine(DefineType.MissionData, tempString.ToString());
			}
		}
	}
	
	/// <summary>
	/// Follows the same rule as EnchantWeapon for an easy mission named "Angel": enchantCount is
	/// added while progress is below "complete".
	/// </summary>
	public void EnchantAngel(int enchantCount)
	{
		if(ScriptManager.Instance.GetMissionDictionary(this.currentMission.EasyIndex)["name"] == "Angel")
		{
			if(int.Parse(ScriptManager.Instance.GetMissionDictionary(currentMission.EasyIndex)["complete"]) > this.currentMission.EasyProgress)
			{
				this.currentMission.EasyProgress += enchantCount;
				
				tempString.Remove(0, tempString.Length);
				tempString.Append(this.currentMission.EasyIndex.ToString());
				tempString.Append(",");
				tempString.Append(this.currentMission.EasyProgress.ToString());
				tempString.Append(this.currentMission.EasyAlreadyReward ? ",1," : ",0,");
				tempString.Append(this.currentMission.NormalIndex.ToString());
				tempString.Append(",");
				tempString.Append(this.currentMission.NormalProgress.ToString());
				tempString.Append(this.currentMission.NormalAlreadyReward ? ",1," : ",0,");
				tempString.Append(this.currentMission.HardIndex.ToString());
				tempString.Append(",");
				tempString.Append(this.currentMission.HardProgress.ToString());
				tempString.Append(this.currentMission.HardAlreadyReward ? ",1" : ",0");
				
				DefineManager.Instance().SetDefine(DefineType.MissionData, tempString.ToString());
			}
		}
	}
	
	/// <summary>
	/// Adds exactly one per call for an easy "Potion" mission still below its target. The normal
	/// and hard tiers are never touched.
	/// </summary>
	public void BuyPotion()
	{
		if(ScriptManager.Instance.GetMissionDictionary(currentMission.EasyIndex)["name"] == "Potion")
		{
			if(int.Parse(ScriptManager.Instance.GetMissionDictionary(currentMission.EasyIndex)["complete"]) > this.currentMission.EasyProgress)
			{
				this.currentMission.EasyProgress += 1;
				
				tempString.Remove(0, tempString.Length);
				tempString.Append(this.currentMission.EasyIndex.ToString());
				tempString.Append(",");
				tempString.Append(this.currentMission.EasyProgress.ToString());
				tempString.Append(this.currentMission.EasyAlreadyReward ? ",1," : ",0,");
				tempString.Append(this.currentMission.NormalIndex.ToString());
				tempString.Append(",");
				tempString.Append(this.currentMission.NormalProgress.ToString());
				tempString.Append(this.currentMission.NormalAlreadyReward ? ",1," : ",0,");
				tempString.Append(this.currentMission.HardIndex.ToString());
				tempString.Append(",");
				tempString.Append(this.currentMission.HardProgress.ToString());
				tempString.Append(this.currentMission.HardAlreadyReward ? ",1" : ",0");
				
				DefineManager.Instance().SetDefine(DefineType.MissionData, tempString.ToString());
			}
		}
	}	

	/// <summary>
	/// Adds one step per call for an easy "Stage" mission, with the same below-target guard and
	/// save.
	/// </summary>
	public void ClearStage()
	{
		if(ScriptManager.Instance.GetMissionDictionary(currentMission.EasyIndex)["name"] == "Stage")
		{
			if(int.Parse(ScriptManager.Instance.GetMissionDictionary(currentMission.EasyIndex)["complete"]) > this.currentMission.EasyProgress)
			{
				this.currentMission.EasyProgress += 1;
				
				tempString.Remove(0, tempString.Length);
				tempString.Append(this.currentMission.EasyIndex.ToString());
				tempString.Append(",");
				tempString.Append(this.currentMission.EasyProgress.ToString());
				tempString.Append(this.currentMission.EasyAlreadyReward ? ",1," : ",0,");
				tempString.Append(this.currentMission.NormalIndex.ToString());
				tempString.Append(",");
				tempString.Append(this.currentMission.NormalProgress.ToString());
				tempString.Append(this.currentMission.NormalAlreadyReward ? ",1," : ",0,");
				tempString.Append(this.currentMission.HardIndex.ToString());
				tempString.Append(",");
				tempString.Append(this.currentMission.HardProgress.ToString());
				tempString.Append(this.currentMission.HardAlreadyReward ? ",1" : ",0");
				
				DefineManager.Instance().SetDefine(DefineType.MissionData, tempString.ToString());
			}
		}
	}
	
	/// <summary>
	/// Adds goldAmount to an easy "Gold" mission's progress. Because the guard runs first, a large
	/// pickup can overshoot: target 500, progress 450 and amount 200 give 650.
	/// </summary>
	public void GetGold(int goldAmount)
	{
		if(ScriptManager.Instance.GetMissionDictionary(currentMission.EasyIndex)["name"] == "Gold")
		{
			if(int.Parse(ScriptManager.Instance.GetMissionDictionary(currentMission.EasyIndex)["complete"]) > this.currentMission.EasyProgress)
			{
				this.currentMission.EasyProgress = this.currentMission.EasyProgress + goldAmount;
				
				tempString.Remove(0, tempString.Length);
				tempString.Append(this.currentMission.EasyIndex.ToString());
				tempString.Append(",");
				tempString.Append(this.currentMission.EasyProgress.ToString());
				tempString.Append(this.currentMission.EasyAlreadyReward ? ",1," : ",0,");
				tempString.Append(this.currentMission.NormalIndex.ToString());
				tempString.Append(",");
				tempString.Append(this.currentMission.NormalProgress.ToString());
				tempString.Append(this.currentMission.NormalAlreadyReward ? ",1," : ",0,");
				tempString.Append(this.currentMission.HardIndex.ToString());
				tempString.Append(",");
				tempString.Append(this.currentMission.HardProgress.ToString());
				tempString.Append(this.currentMission.HardAlreadyReward ? ",1" : ",0");
				
				DefineManager.Instance().SetDefine(DefineType.MissionData, tempString.ToString());
			}
		}	
	}
	
	/// <summary>
	/// Uses the same accumulation as GetGold for an easy mission named "Blacksoul", adding
	/// blackSoulAmount.
	/// </summary>
	public void GetBlackSoul(int blackSoulAmount)
	{
		if(ScriptManager.Instance.GetMissionDictionary(currentMission.EasyIndex)["name"] == "Blacksoul")
		{
			if(int.Parse(ScriptManager.Instance.GetMissionDictionary(currentMission.EasyIndex)["complete"]) > this.currentMission.EasyProgress)
			{
				this.currentMission.EasyProgress = this.currentMission.EasyProgress + blackSoulAmount;
				
				tempString.Remove(0, tempString.Length);
				tempString.Append(this.currentMission.EasyIndex.ToString());
				tempString.Append(",");
				tempString.Append(this.currentMission.EasyProgress.ToString());
				tempString.Append(this.currentMission.EasyAlreadyReward ? ",1," : ",0,");
				tempString.Append(this.currentMission.NormalIndex.ToString());
				tempString.Append(",");
				tempString.Append(this.currentMission.NormalProgress.ToString());
				tempString.Append(this.currentMission.NormalAlreadyReward ? ",1," : ",0,");
				tempString.Append(this.currentMission.HardIndex.ToString());
				tempString.Append(",");
				tempString.Append(this.currentMission.HardProgress.ToString());
				tempString.Append(this.currentMission.HardAlreadyReward ? ",1" : ",0");
				
				DefineManager.Instance().SetDefine(DefineType.MissionData, tempString.ToString());
			}
		}	
	}	
	
	/// <summary>
	/// Records the best combo for an easy "Combo" mission as a maximum rather than a sum, and saves
	/// in both branches even when the value is unchanged.
	/// </summary>
	public void Combo(int maxCombo)
	{
		if(ScriptManager.Instance.GetMissionDictionary(currentMission.EasyIndex)["name"] == "Combo")
		{
			// When maxCombo reaches the target, progress is raised to the target but not beyond
			// it. With target 30, maxCombo 45 and progress 10 the result is 30, while a stored 35
			// stays 35.
			if(int.Parse(ScriptManager.Instance.GetMissionDictionary(currentMission.EasyIndex)["complete"]) <= maxCombo)
			{
				this.currentMission.EasyProgress = int.Parse(ScriptManager.Instance.GetMissionDictionary(currentMission.EasyIndex)["complete"]) 
													> this.currentMission.EasyProgress ? int.Parse(ScriptManager.Instance.GetMissionDictionary(currentMission.EasyIndex)["complete"]) 
														: this.currentMission.EasyProgress;
				
				tempString.Remove(0, tempString.Length);
				tempString.Append(this.currentMission.EasyIndex.ToString());
				tempString.Append(",");
				tempString.Append(this.currentMission.EasyProgress.ToString());
				tempString.Append(this.currentMission.EasyAlreadyReward ? ",1," : ",0,");
				tempString.Append(this.currentMission.NormalIndex.ToString());
				tempString.Append(",");
				tempString.Append(this.currentMission.NormalProgress.ToString());
				tempString.Append(this.currentMission.NormalAlreadyReward ? ",1," : ",0,");
				tempString.Append(this.currentMission.HardIndex.ToString());
				tempString.Append(",");
				tempString.Append(this.currentMission.HardProgress.ToString());
				tempString.Append(this.currentMission.HardAlreadyReward ? ",1" : ",0");
				
				DefineManager.Instance().SetDefine(DefineType.MissionData, tempString.ToString());	
			}
			else
			{
				// Below the target, the higher of stored progress and maxCombo is kept. With
				// target 30, progress 10 and maxCombo 20 the result is 20, and a later combo of 15
				// leaves it at 20.
				this.currentMission.EasyProgress = this.currentMission.EasyProgress > maxCombo ? this.currentMission.EasyProgress : maxCombo;
				
				tempString.Remove(0, tempString.Length);
				tempString.Append(this.currentMission.EasyIndex.ToString());
				tempString.Append(",");
				tempString.Append(this.currentMission.EasyProgress.ToString());
				tempString.Append(this.currentMission.EasyAlreadyReward ? ",1," : ",0,");
				tempString.Append(this.currentMission.NormalIndex.ToString());
				tempString.Append(",");
				tempString.Append(this.currentMission.NormalProgress.ToString());
				tempString.Append(this.currentMission.NormalAlreadyReward ? ",1," : ",0,");
				tempString.Append(this.currentMission.HardIndex.ToString());
				tempString.Append(",");
				tempString.Append(this.currentMission.HardProgress.ToString());
				tempString.Append(this.currentMission.HardAlreadyReward ? ",1" : ",0");
				
				DefineManager.Instance().SetDefine(DefineType.MissionData, tempString.ToString());	
			}			
		}
	}
	
	/// <summary>
	/// Credits one kill to every tier whose mission row is named after the monster, so a single
	/// kill can advance easy, normal and hard together. Each tier advances only while it is below
	/// its own "complete" target.
	/// </summary>
	public void KillMonster(string name)
	{
		// Records whether any tier changed, so the string is saved once per kill rather than once
		// per tier, and not at all when nothing matched.
		bool changed = false;
		
		// Strips the "(Clone)" suffix Unity adds to instantiated object names, so the name can
		// match the mission row's "name".
		string monsName = name.Replace("(Clone)", string.Empty);
		
		if(ScriptManager.Instance.GetMissionDictionary(currentMission.EasyIndex)["name"] == monsName)
		{
			if(int.Parse(ScriptManager.Instance.GetMissionDictionary(currentMission.EasyIndex)["location"]) < 6)
			{
				if(int.Parse(ScriptManager.Instance.GetMissionDictionary(currentMission.EasyIndex)["complete"]) > currentMission.EasyProgress)
				{
					changed = true;
					
					this.currentMission.EasyProgress += 1;
				}
			}
			else
			{
				if(int.Parse(ScriptManager.Instance.GetMissionDictionary(currentMission.EasyIndex)["complete"]) > currentMission.EasyProgress)
				{
					changed = true;
					
					this.currentMission.EasyProgress += 1;
				}
			}
		}
		
		if(ScriptManager.Instance.GetMissionDictionary(currentMission.NormalIndex)["name"] == monsName)
		{
			if(int.Parse(ScriptManager.Instance.GetMissionDictionary(currentMission.NormalIndex)["location"]) < 6)
			{
				if(int.Parse(ScriptManager.Instance.GetMissionDictionary(currentMission.NormalIndex)["complete"]) > currentMission.NormalProgress)
				{
					changed = true;
					
					this.currentMission.NormalProgress += 1;
				}
			}
			else
			{
				if(int.Parse(ScriptManager.Instance.GetMissionDictionary(currentMission.NormalIndex)["complete"]) > currentMission.NormalProgress)
				{
					changed = true;
					
					this.currentMission.NormalProgress += 1;
				}
			}
		}
		
		if(ScriptManager.Instance.GetMissionDictionary(currentMission.HardIndex)["name"] == monsName)
		{
			if(int.Parse(ScriptManager.Instance.GetMissionDictionary(currentMission.HardIndex)["location"]) < 6)
			{
				if(int.Parse(ScriptManager.Instance.GetMissionDictionary(currentMission.HardIndex)["complete"]) > currentMission.HardProgress)
				{
					changed = true;
					
					this.currentMission.HardProgress += 1;
				}
			}
			else
			{
				if(int.Parse(ScriptManager.Instance.GetMissionDictionary(currentMission.HardIndex)["complete"]) > currentMission.HardProgress)
				{
					changed = true;
					
					this.currentMission.HardProgress += 1;
				}
			}
		}
		
		if(changed)
		{
			tempString.Remove(0, tempString.Length);
			tempString.Append(this.currentMission.EasyIndex.ToString());
			tempString.Append(",");
			tempString.Append(this.currentMission.EasyProgress.ToString());
			tempString.Append(this.currentMission.EasyAlreadyReward ? ",1," : ",0,");
			tempString.Append(this.currentMission.NormalIndex.ToString());
			tempString.Append(",");
			tempString.Append(this.currentMission.NormalProgress.ToString());
			tempString.Append(this.currentMission.NormalAlreadyReward ? ",1," : ",0,");
			tempString.Append(this.currentMission.HardIndex.ToString());
			tempString.Append(",");
			tempString.Append(this.currentMission.HardProgress.ToString());
			tempString.Append(this.currentMission.HardAlreadyReward ? ",1" : ",0");
			
			DefineManager.Instance().SetDefine(DefineType.MissionData, tempString.ToString());
		}
	}
	
	/// <summary>
	/// Writes the current record back in the nine-field layout, with each tier's reward flag as 1
	/// or 0. The saved flags are whatever the AlreadyReward fields hold at call time, such as
	/// values set on the object returned by GetMissionData.
	/// </summary>
	public void GetReward()
	{
		tempString.Remove(0, tempString.Length);
		tempString.Append(this.currentMission.EasyIndex.ToString());
		tempString.Append(",");
		tempString.Append(this.currentMission.EasyProgress.ToString());
		tempString.Append(",");
		if(this.currentMission.EasyAlreadyReward)
		{
			tempString.Append("1");
		}
		else
		{
			tempString.Append("0");
		}
		tempString.Append(",");
		tempString.Append(this.currentMission.NormalIndex.ToString());
		tempString.Append(",");
		tempString.Append(this.currentMission.NormalProgress.ToString());
		tempString.Append(",");
		if(this.currentMission.NormalAlreadyReward)
		{
			tempString.Append("1");
		}
		else
		{
			tempString.Append("0");	
		}
		tempString.Append(",");
		tempString.Append(this.currentMission.HardIndex.ToString());
		tempString.Append(",");
		tempString.Append(this.currentMission.HardProgress.ToString());
		tempString.Append(",");
		if(this.currentMission.HardAlreadyReward)
		{
			tempString.Append("1");
		}
		else
		{
			tempString.Append("0");
		}
		
		DefineManager.Instance().SetDefine(DefineType.MissionData, tempString.ToString());		
	}	
}
