using UnityEngine;

/// <summary>
/// Today's three missions (0 easy, 1 normal, 2 hard) as the game sees them: the record kept by
/// MissionManager, checked against the "complete" target of the mission table.
/// </summary>
public class TodayMissionManager : MonoBehaviour
{
	private static TodayMissionManager sharedInstance = null;

	public static TodayMissionManager GetSharedInstance()
	{
		if (null == sharedInstance)
		{
			GameObject go = new GameObject();
			go.name = "TodayMissionManager";
			sharedInstance = go.AddComponent<TodayMissionManager>();
			DontDestroyOnLoad(go);
		}

		return sharedInstance;
	}

	public bool GetIsClearTodayMission(int index)
	{
		MissionData mission = MissionManager.Instance().GetMissionData();
		int[] missionIndex = { mission.EasyIndex, mission.NormalIndex, mission.HardIndex };
		int[] progress = { mission.EasyProgress, mission.NormalProgress, mission.HardProgress };
		return progress[index] >= int.Parse(ScriptManager.Instance.GetMissionDictionary(missionIndex[index])["complete"]);
	}

	public bool GetIsRewardTodayMission(int index)
	{
		MissionData mission = MissionManager.Instance().GetMissionData();
		return new bool[] { mission.EasyAlreadyReward, mission.NormalAlreadyReward, mission.HardAlreadyReward }[index];
	}

	public void SetStageClearMissionInfo()
	{
		MissionManager.Instance().ClearStage();
	}

	public void SetGettingBlackSoulMissionInfo(int blackSoul)
	{
		MissionManager.Instance().GetBlackSoul(blackSoul);
	}
}
