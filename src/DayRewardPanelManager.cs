using UnityEngine;

public class DayRewardPanelManager : MonoBehaviour
{
	public void Open(bool isGuest)
	{
	}
}
