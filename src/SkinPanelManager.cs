using UnityEngine;

public class SkinPanelManager : MonoBehaviour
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

	public void SwitchCharacter()
	{
	}
}
