using UnityEngine;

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
		return false;
	}

	public bool GetIsRewardTodayMission(int index)
	{
		return false;
	}

	public void SetStageClearMissionInfo()
	{
	}

	public void SetGettingBlackSoulMissionInfo(int blackSoul)
	{
	}
}
