using UnityEngine;

public class DungeonTypePanelManager : MonoBehaviour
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
