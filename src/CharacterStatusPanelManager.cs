using UnityEngine;

public class CharacterStatusPanelManager : MonoBehaviour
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
}
