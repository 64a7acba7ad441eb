using UnityEngine;

public class EnchantPanelManager : MonoBehaviour
{
	public bool IsActive()
	{
		return false;
	}

	public void Close()
	{
	}
}
