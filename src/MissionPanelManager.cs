using UnityEngine;

public class MissionPanelManager : MonoBehaviour
{
	public void Open()
	{
	}

	public bool IsActive()
	{
		return false;
	}

	public void Close()
	{
	}

	public int CompletMissionCount()
	{
		return 0;
	}
}
