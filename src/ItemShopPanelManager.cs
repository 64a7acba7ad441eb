using UnityEngine;

public class ItemShopPanelManager : MonoBehaviour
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

	public ItemShopType GetShopType()
	{
		return default(ItemShopType);
	}

	public int GetShopIndex()
	{
		return 0;
	}

	public void SetItemInfo()
	{
	}
}
