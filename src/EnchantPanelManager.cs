/*
 * The enchant overlay for an owned weapon or angel: the shown item's level and attack now and
 * after one more level, and its price. Enchanting buys that level through the item shop, which
 * lights the enchant effect; the enchant light stays on while the panel is open.
 */
using UnityEngine;

public class EnchantPanelManager : MonoBehaviour
{
	ItemShopPanelManager _itemShopPanelManager;
	bool _isActive;

	void Awake()
	{
		UIEventListener.Get(transform.FindChild("Button (enchant)").gameObject).onClick += ProcessEnchantButton;
		UIEventListener.Get(transform.FindChild("Button (close)").gameObject).onClick += ProcessCloseButton;
	}

	public void Open(ItemShopPanelManager itemShopPanelManager)
	{
		_itemShopPanelManager = itemShopPanelManager;
		_isActive = true;
		gameObject.SetActive(true);
		MenuSceneManager.Instance()._effectCamera.gameObject.SetActive(false);
		UIEffect.GetSharedInstance().SetOnOffEnchantLight(true);
		SetEnchantInfo();
	}

	public void SetEnchantInfo()
	{
		int level = _itemShopPanelManager.GetItemList()[_itemShopPanelManager.GetShopIndex()] % 1000;
		bool isMax = level >= GameInformationStorage.GetSharedInstance().MAX_LEVEL_OF_EQUIPMENT;
		transform.FindChild("Label (Title)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(78);
		transform.FindChild("Label (ItemName)").GetComponent<UILabel>().text = _itemShopPanelManager.GetItemName();
		transform.FindChild("Label (Level)").GetComponent<UILabel>().text = "[f5ad1f]LV [f0ebdc]" + level + (isMax ? string.Empty : " > " + (level + 1));
		transform.FindChild("Label (ATK)").GetComponent<UILabel>().text = "[e0cb86]" + ScriptManager.Instance.GetLabel(71) + " " + _itemShopPanelManager.GetAtk(0) + (isMax ? string.Empty : " > " + _itemShopPanelManager.GetAtk(1));
		transform.FindChild("Label (price)").GetComponent<UILabel>().text = "[f0ebdc]" + _itemShopPanelManager.GetPrice().ToString("n0");
		UIButton enchantButton = transform.FindChild("Button (enchant)").GetComponent<UIButton>();
		enchantButton.isEnabled = !isMax;
		enchantButton.transform.FindChild("Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(isMax ? 82 : 78);
	}

	public bool IsActive()
	{
		return _isActive;
	}

	public void Close()
	{
		_isActive = false;
		UIEffect.GetSharedInstance().SetOnOffEnchantLight(false);
		gameObject.SetActive(false);
	}

	void ProcessEnchantButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		_itemShopPanelManager.BuyLevel();
	}

	void ProcessCloseButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		Close();
		MenuSceneManager.Instance()._effectCamera.gameObject.SetActive(true);
	}
}
