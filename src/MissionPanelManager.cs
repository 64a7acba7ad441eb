/*
 * Draws three rows from three sources: MissionManager's data for the mission indexes, progress and
 * claimed flags, ScriptManager's mission table for texts, goals and rewards, and
 * TodayMissionManager for whether each tier is cleared or already rewarded. Refresh fills the rows
 * on Open and after each claim. A claim first sets the tier's flag on the mission data and calls
 * GetReward, then pays from the table. It finishes by redrawing the panel, the menu's balances,
 * the mission badge and the mission button effects.
 */
using UnityEngine;

/// <summary>
/// Full-screen overlay listing today's easy, normal and hard missions (Mission0 to Mission2) with
/// their text from the mission table and the progress toward "complete". A finished mission's
/// reward button pays the table's reward once and saves the claim through MissionManager.
/// </summary>
public class MissionPanelManager : MonoBehaviour
{
	/// <summary>
	/// Set by Open and cleared by Close; the close button goes through Close, so IsActive stays
	/// accurate.
	/// </summary>
	bool _isActive;

	void Awake()
	{
		// The three reward buttons share one handler, which tells them apart by the row name's
		// last character.
		for (int i = 0; i < 3; i++)
			UIEventListener.Get(transform.FindChild("Mission" + i + "/Button (Reward)").gameObject).onClick += ProcessRewardButton;
		UIEventListener.Get(transform.FindChild("Button (close)").gameObject).onClick += ProcessCloseButton;
	}

	public void Open()
	{
		Refresh();
		_isActive = true;
		gameObject.SetActive(true);
	}

	void Refresh()
	{
		MissionData mission = MissionManager.Instance().GetMissionData();
		int[] missionIndex = { mission.EasyIndex, mission.NormalIndex, mission.HardIndex };
		int[] progress = { mission.EasyProgress, mission.NormalProgress, mission.HardProgress };
		TodayMissionManager today = TodayMissionManager.GetSharedInstance();

		transform.FindChild("Label (Title)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(87);
		for (int i = 0; i < 3; i++)
		{
			Transform row = transform.FindChild("Mission" + i);
			var script = ScriptManager.Instance.GetMissionDictionary(missionIndex[i]);
			// The goal is parsed from the table text; a value that is not a whole number throws
			// here.
			int complete = int.Parse(script["complete"]);
			row.FindChild("Label (Level)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(88 + i);
			row.FindChild("Label (Title)").GetComponent<UILabel>().text = script["title"];
			row.FindChild("Label (Script)").GetComponent<UILabel>().text = script["script"];
			// Progress is capped at the goal: 12 against a goal of 10 shows "10 / 10".
			row.FindChild("Label (Progress)").GetComponent<UILabel>().text = Mathf.Min(progress[i], complete) + " / " + complete;
			// Label 114 names gold and 115 black souls; any other reward type shows 116.
			row.FindChild("Label (Reward)").GetComponent<UILabel>().text = script["reward"] + " " + ScriptManager.Instance.GetLabel(script["rewardType"] == "Gold" ? 114 : script["rewardType"] == "BlackSoul" ? 115 : 116);
			row.FindChild("Sprite (Icon)").GetComponent<UISprite>().spriteName = script["icon"];

			UIButton button = row.FindChild("Button (Reward)").GetComponent<UIButton>();
			// The button is enabled only when cleared and not yet rewarded. Its label is 226 once
			// rewarded, 91 when ready and 227 while unfinished.
			button.isEnabled = today.GetIsClearTodayMission(i) && !today.GetIsRewardTodayMission(i);
			button.transform.FindChild("Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(today.GetIsRewardTodayMission(i) ? 226 : today.GetIsClearTodayMission(i) ? 91 : 227);
		}
	}

	/// <summary>
	/// Missions finished and not yet claimed; the menu shows it on the mission button's badge.
	/// </summary>
	public int CompleteMissionCount()
	{
		int count = 0;
		for (int i = 0; i < 3; i++)
		{
			if (TodayMissionManager.GetSharedInstance().GetIsClearTodayMission(i) && !TodayMissionManager.GetSharedInstance().GetIsRewardTodayMission(i))
				count++;
		}
		return count;
	}

	void ProcessRewardButton(GameObject sender)
	{
		// The tier comes from the row name: "Mission2" gives '2' − '0' = 2. Any tier other than
		// easy or normal is treated as hard.
		int tier = sender.transform.parent.name[sender.transform.parent.name.Length - 1] - '0';
		AudioManager.GetSharedInstance().PlaySoundWithName("Button_Confirm");
		MissionData mission = MissionManager.Instance().GetMissionData();
		int missionIndex = tier == Constants.TODAY_MISSION_EASY ? mission.EasyIndex : tier == Constants.TODAY_MISSION_NORMAL ? mission.NormalIndex : mission.HardIndex;
		// The claimed flag is set on the shared mission data before MissionManager.GetReward is
		// called.
		if (tier == Constants.TODAY_MISSION_EASY) mission.EasyAlreadyReward = true;
		else if (tier == Constants.TODAY_MISSION_NORMAL) mission.NormalAlreadyReward = true;
		else mission.HardAlreadyReward = true;
		MissionManager.Instance().GetReward();

		var script = ScriptManager.Instance.GetMissionDictionary(missionIndex);
		// The amount is read again from the table. Any reward type other than "Gold" or
		// "BlackSoul" is paid in red souls, matching the label choice in Refresh.
		int reward = int.Parse(script["reward"]);
		if (script["rewardType"] == "Gold")
			GameInformationStorage.GetSharedInstance().AddGold(reward);
		else if (script["rewardType"] == "BlackSoul")
			GameInformationStorage.GetSharedInstance().AddBlackSoul(reward);
		else
			GameInformationStorage.GetSharedInstance().AddRedSoul(reward);

		// Redrawing after the claim updates the button state and label from TodayMissionManager.
		Refresh();
		MenuSceneManager.Instance().RefreshLabel();
		// The menu's balances, mission badge and mission button effects are refreshed so they
		// match this panel.
		MenuSceneManager.Instance().RefreshMissionNoti();
		UIEffect.GetSharedInstance().SetEffectMissionButtons();
	}

	public bool IsActive()
	{
		return _isActive;
	}

	public void Close()
	{
		_isActive = false;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Like the back key, closing shows the menu's effect camera again.
	/// </summary>
	void ProcessCloseButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		Close();
		// The menu's effect camera is shown again on close.
		MenuSceneManager.Instance()._effectCamera.SetActive(true);
	}
}
