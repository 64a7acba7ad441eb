using UnityEngine;

/// <summary>
/// Daily attendance reward. The title stores the day count (1 to 10) in DailyReward and, for a
/// guest, raises IsDailyReward on a new day. Open pays that day's slot of Constants.dayRewardType
/// and dayRewardNum and lowers the flag the title raised, so the reward is paid once.
/// </summary>
public class DayRewardPanelManager : MonoBehaviour
{
	// Label ids of the reward names, in DAYREWARD_TYPE order.
	static readonly int[] _rewardLabels = { 58, 115, 116, 114, 59 };

	void Awake()
	{
		UIEventListener.Get(transform.FindChild("Button (receive)").gameObject).onClick += ProcessReceiveButton;
	}

	public void Open(bool isGuest)
	{
		int day = (int)DefineManager.Instance().GetDefine(DefineType.DailyReward);
		if (isGuest)
			DefineManager.Instance().SetDefine(DefineType.IsDailyReward, "false");
		else
			DefineManager.Instance().SetDefine(DefineType.DailyReward, 0);

		Constants.DAYREWARD_TYPE type = Constants.dayRewardType[day - 1];
		int rewardCount = Constants.dayRewardNum[day - 1];
		GameInformationStorage gis = GameInformationStorage.GetSharedInstance();
		switch (type)
		{
		case Constants.DAYREWARD_TYPE.REDPOTION: gis.AddPotion(rewardCount); break;
		case Constants.DAYREWARD_TYPE.BLUESOUL: gis.AddBlackSoul(rewardCount); break;
		case Constants.DAYREWARD_TYPE.REDSOUL: gis.AddRedSoul(rewardCount); break;
		case Constants.DAYREWARD_TYPE.GOLD: gis.AddGold(rewardCount); break;
		case Constants.DAYREWARD_TYPE.RESULRRECTION: gis.AddHolyGrail(rewardCount); break;
		}

		transform.FindChild("Label (Title)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(4);
		transform.FindChild("Label (Day)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(5) + " " + day;
		transform.FindChild("Label (Reward)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(_rewardLabels[(int)type]) + " x" + rewardCount.ToString("n0");
		transform.FindChild("Button (receive)/Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(6);
		gameObject.SetActive(true);
	}

	void ProcessReceiveButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		gameObject.SetActive(false);
		MenuSceneManager.Instance().RefreshLabel();
	}
}
