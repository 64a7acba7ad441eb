/*
 * The evolve overlay for the shown weapon: its evolve mission from GameInformationStorage, the
 * progress towards the goal and the goods it needs. Once the mission is met the weapon evolves for
 * those goods: its stored value gains 1000 (the enchant level stays in the last three digits), so
 * the "C" weapon shows.
 */
using UnityEngine;

public class EvolvePanelManager : MonoBehaviour
{
	/// <summary>
	/// The shop page that opened this panel; Open sets it, and the evolve handler reads the item
	/// list, shown index and SaveItem through it, so Open must run before the evolve button can be
	/// pressed.
	/// </summary>
	ItemShopPanelManager _itemShopPanelManager;
	/// <summary>
	/// Read once in each Open, from Amos's or Andra's table by the current hero, for the weapon the
	/// shop page showed at that moment.
	/// </summary>
	EvolveWeaponInformation _info;
	UIButton _evolveButton;

	void Awake()
	{
		// The close and evolve buttons are hooked once here; each Open only refreshes the texts
		// and the evolve button's state.
		_evolveButton = transform.FindChild("Button (evolve)").GetComponent<UIButton>();
		UIEventListener.Get(_evolveButton.gameObject).onClick += ProcessEvolveButton;
		UIEventListener.Get(transform.FindChild("Button (close)").gameObject).onClick += ProcessCloseButton;
	}

	public void Open(ItemShopPanelManager itemShopPanelManager)
	{
		_itemShopPanelManager = itemShopPanelManager;
		GameInformationStorage GIS = GameInformationStorage.GetSharedInstance();
		int index = _itemShopPanelManager.GetShopIndex();
		_info = GIS.GetCurrentCharacterType() == CharacterType.AMOS ? GIS.GetAmosEvolveWeaponInfo(index) : GIS.GetAndraEvolveWeaponInfo(index);

		transform.FindChild("Label (Title)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(83);
		transform.FindChild("Label (ItemName)").GetComponent<UILabel>().text = _itemShopPanelManager.GetItemName();
		transform.FindChild("Label (Mission)").GetComponent<UILabel>().text = _info.missionText;
		transform.FindChild("Label (Progress)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(84) + " " + _info.nMissionProgress + " / " + _info.nMissionGoal;
		transform.FindChild("Sprite (price_type)").GetComponent<UISprite>().spriteName = "Icon_" + _info.needGoodsType;
		transform.FindChild("Label (price)").GetComponent<UILabel>().text = "[f0ebdc]" + _info.nNeedGoodsValue.ToString("n0");
		_evolveButton.transform.FindChild("Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(77);
		// The mission is checked only here: progress 7 of goal 10 leaves the button disabled. The
		// evolve handler pays without checking the mission again.
		_evolveButton.isEnabled = _info.nMissionProgress >= _info.nMissionGoal;
		gameObject.SetActive(true);
	}

	void ProcessEvolveButton(GameObject sender)
	{
		GameInformationStorage GIS = GameInformationStorage.GetSharedInstance();
		PopupManager popupManager = MenuSceneManager.Instance()._popupManager;
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		// Any goods type other than "RedSoul" is paid in gold. A red-soul shortfall popup gets
		// AddRedSoul as its action; the gold popup gets none.
		if (_info.needGoodsType == "RedSoul")
		{
			if (!GIS.IsHaveRedSoul(_info.nNeedGoodsValue))
			{
				popupManager.SetPopupType(PopupManager.PopupType.EnoughRedSoul, MenuSceneManager.Instance().AddRedSoul, string.Empty, string.Empty);
				return;
			}
			GIS.UseRedSoul(_info.nNeedGoodsValue);
		}
		else
		{
			if (!GIS.IsHaveGold(_info.nNeedGoodsValue))
			{
				popupManager.SetPopupType(PopupManager.PopupType.EnoughGold, null, string.Empty, string.Empty);
				return;
			}
			GIS.UseGold(_info.nNeedGoodsValue);
		}

		AudioManager.GetSharedInstance().PlaySoundWithName(Constants.SOUND_ENCHANT_WEAPON);
		UIEffect.GetSharedInstance().MakeEnchantFirework();
		// Payment has already been taken. Adding 1000 keeps the level in the last three digits: a
		// stored 0007 (level 7) becomes 1007. Passing the current equipped index leaves equipment
		// unchanged, and SaveItem reloads storage and redraws the shop page.
		_itemShopPanelManager.SaveItem(_itemShopPanelManager.GetItemList()[_itemShopPanelManager.GetShopIndex()] + 1000, GIS.GetCurrentCharacterEquipmentWeapon());
		gameObject.SetActive(false);
	}

	void ProcessCloseButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		gameObject.SetActive(false);
	}
}
