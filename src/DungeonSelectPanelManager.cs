using UnityEngine;

public class DungeonSelectPanelManager : MonoBehaviour
{
	public void Open()
	{
	}

	public void Close()
	{
	}

	public void SetLanguage()
	{
	}
}
