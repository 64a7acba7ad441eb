using UnityEngine;

public class GameModePanelManager : MonoBehaviour
{
	public void Open()
	{
	}
}
