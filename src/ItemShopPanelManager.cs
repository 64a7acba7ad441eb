/*
 * The item shop page: the current hero's ten weapons or the ten angels, one at a time. The price of
 * an item and of each further level is its Weapons table row, in red souls where the row gives them,
 * else in black souls. Level 0 is not owned: the buy button buys the item; an owned item is raised
 * a level through the enchant panel, equipped here and, for a weapon, evolved through the evolve
 * panel. Every change is written back to its define and GameInformationStorage reloads it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemShopPanelManager : MonoBehaviour
{
	MenuSceneManager _menuSceneManager;
	/// <summary>
	/// Storage handle taken in Awake; every list, price, balance and equip index on the page is
	/// read through it at the time of use.
	/// </summary>
	GameInformationStorage GIS;

	/// <summary>
	/// Which page shows; only SwitchShop changes it, from the tab buttons.
	/// </summary>
	ItemShopType _shopType = ItemShopType.Weapon;
	/// <summary>
	/// Position 0–9 within the page's ten items. Open and SwitchShop reset it to the equipped item,
	/// and the arrows move it by one.
	/// </summary>
	int _currentIndex;

	UILabel _nameLabel;
	UILabel _levelLabel;
	UILabel _atkLabel;
	UILabel _priceLabel;
	UILabel _pageLabel;
	UISprite _priceTypeSprite;
	GameObject _lockObject;
	UIButton _buyButton;
	UIButton _equipButton;
	UIButton _evolveButton;
	UIButton _backButton;
	UIButton _nextButton;

	void Awake()
	{
		GIS = GameInformationStorage.GetSharedInstance();

		_nameLabel = transform.FindChild("ItemInfo/Label (ItemName)").GetComponent<UILabel>();
		_levelLabel = transform.FindChild("ItemInfo/Label (ItemLevel)").GetComponent<UILabel>();
		_atkLabel = transform.FindChild("ItemInfo/Label (ATK)").GetComponent<UILabel>();
		_priceLabel = transform.FindChild("ItemInfo/Label (price)").GetComponent<UILabel>();
		_priceTypeSprite = transform.FindChild("ItemInfo/Sprite (price_type)").GetComponent<UISprite>();
		_pageLabel = transform.FindChild("Label (ListPage)").GetComponent<UILabel>();
		_lockObject = transform.FindChild("Sprite (Ui_Lock)").gameObject;
		_buyButton = transform.FindChild("Button (buy)").GetComponent<UIButton>();
		_equipButton = transform.FindChild("Button (equip)").GetComponent<UIButton>();
		_evolveButton = transform.FindChild("Button (evolve)").GetComponent<UIButton>();
		_backButton = transform.FindChild("ButtonBackItem").GetComponent<UIButton>();
		_nextButton = transform.FindChild("ButtonNextItem").GetComponent<UIButton>();

		UIEventListener.Get(transform.FindChild("Button (Weapon)").gameObject).onClick += ProcessWeaponTabButton;
		UIEventListener.Get(transform.FindChild("Button (Angel)").gameObject).onClick += ProcessAngelTabButton;
		UIEventListener.Get(_buyButton.gameObject).onClick += ProcessBuyButton;
		UIEventListener.Get(_equipButton.gameObject).onClick += ProcessEquipButton;
		UIEventListener.Get(_evolveButton.gameObject).onClick += ProcessEvolveButton;
		UIEventListener.Get(_backButton.gameObject).onClick += ProcessBackButton;
		UIEventListener.Get(_nextButton.gameObject).onClick += ProcessNextButton;
	}

	public void Open()
	{
		_menuSceneManager = MenuSceneManager.Instance();
		// _menuSceneManager is set only here, so every handler that uses it needs Open to have run
		// first.
		_currentIndex = GetEquipIndex();
		gameObject.SetActive(true);
		SetLanguage();
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	public void SetLanguage()
	{
		transform.FindChild("Label (Title)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(_shopType == ItemShopType.Weapon ? 177 : 178);
		transform.FindChild("Button (Weapon)/Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(22);
		transform.FindChild("Button (Angel)/Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(23);
		_evolveButton.transform.FindChild("Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(77);
		SetItemInfo();
	}

	public void SwitchCharacter()
	{
		SetItemInfo();
	}

	public ItemShopType GetShopType()
	{
		return _shopType;
	}

	public int GetShopIndex()
	{
		return _currentIndex;
	}

	/// <summary>
	/// Redraws the page from storage and the markers from the balances.
	/// </summary>
	public void SetItemInfo()
	{
		// The stored value keeps the level in its last three digits and the evolve step in the
		// thousands; 0 means not owned. A value of 1007 shows "LV 7".
		int level = GetItemList()[_currentIndex];
		// An unowned item never counts as equipped, even at the equipped index.
		bool equipped = level > 0 && GetEquipIndex() == _currentIndex;

		_pageLabel.text = (_currentIndex + 1) + " / 10";
		_nameLabel.text = GetItemName();
		_levelLabel.text = "[f5ad1f]LV [f0ebdc]" + (level % 1000);
		_atkLabel.text = "[e0cb86]" + ScriptManager.Instance.GetLabel(71) + " " + GetAtk(0);
		_priceTypeSprite.spriteName = GetInformation().nRed > 0 ? "Icon_RedSoul" : "Icon_BlackSoul";
		_priceLabel.text = "[f0ebdc]" + GetPrice().ToString("n0");
		_lockObject.SetActive(level == 0);

		// Buying stops at the maximum level. The label is then 82; otherwise it is 93 for buying
		// an unowned item and 94 for raising a level.
		_buyButton.isEnabled = level % 1000 < GIS.MAX_LEVEL_OF_EQUIPMENT;
		_buyButton.transform.FindChild("Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(!_buyButton.isEnabled ? 82 : level == 0 ? 93 : 94);
		_equipButton.gameObject.SetActive(level > 0);
		_equipButton.isEnabled = !equipped;
		_equipButton.transform.FindChild("Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(equipped ? 79 : 95);
		// Evolve shows only for owned weapons not yet evolved (values 1–999); after the evolve
		// panel adds 1000 it hides.
		_evolveButton.gameObject.SetActive(_shopType == ItemShopType.Weapon && level > 0 && level <= 999);
		// Hiding the arrows at the ends keeps _currentIndex within 0–9, since ShowItem itself does
		// no bounds check.
		_backButton.gameObject.SetActive(_currentIndex > 0);
		_nextButton.gameObject.SetActive(_currentIndex < 9);

		SetEffect();
		if (_shopType == ItemShopType.Weapon)
			UIEffect.GetSharedInstance().CheckUserConfirmEquipEffect(_currentIndex, _currentIndex);
		else
			UIEffect.GetSharedInstance().CheckUserConfirmAngelEffect(_currentIndex);
	}

	/// <summary>
	/// Hands the owned items, levels and prices to UIEffect and lights the markers of what the balances can buy.
	/// </summary>
	public void SetEffect()
	{
		// Every dictionary is keyed 0–9 by item slot, or 0–5 for skills, as UIEffect receives
		// them.
		Dictionary<int, int> amosWeapons = new Dictionary<int, int>(), andraWeapons = new Dictionary<int, int>(), angels = new Dictionary<int, int>();
		Dictionary<int, int> skills = new Dictionary<int, int>(), potions = new Dictionary<int, int>();
		Dictionary<int, int> weaponPrices = new Dictionary<int, int>(), angelPrices = new Dictionary<int, int>(), potionPrices = new Dictionary<int, int>();
		List<int> skillPrices = new List<int>();
		int[] skillBasePrices = { 300, 600, 800, 500, 800, 1200 };
		for (int i = 0; i < 10; i++)
		{
			amosWeapons.Add(i, GIS.GetWeaponList(CharacterType.AMOS)[i]);
			andraWeapons.Add(i, GIS.GetWeaponList(CharacterType.ANDRA)[i]);
			angels.Add(i, GIS.GetAngelList()[i]);
			potions.Add(i, GIS.GetMiscList()[i]);
			weaponPrices.Add(i, Price(GIS.GetWeaponInformation(i)));
			angelPrices.Add(i, Price(GIS.GetWeaponInformation(20 + i)));
			ItemInformation potion = GIS.GetPotionInformation(i);
			// A potion costs its red souls if it has any, else the larger of its gold and black
			// souls.
			potionPrices.Add(i, potion.nRed > 0 ? potion.nRed : System.Math.Max(potion.nGold, potion.nBlack));
		}
		// Skill prices as the skill shop charges them, in UIEffect's order: Andra's three, then Amos's.
		for (int i = 0; i < 6; i++)
		{
			skills.Add(i, i < 3 ? GIS.GetAndraSkillList()[i] : GIS.GetAmosSkillList()[i - 3]);
			// Price is base × (level + 1)² + base: base 300 at level 2 gives 300 × 9 + 300 = 3000.
			skillPrices.Add(skillBasePrices[i] * (skills[i] + 1) * (skills[i] + 1) + skillBasePrices[i]);
		}
		UIEffect.GetSharedInstance().PushDataToUIEffect(GIS.GetCharacterInformation(GIS.GetCurrentCharacterType()), GIS, amosWeapons, andraWeapons, angels, skills, potions, weaponPrices, angelPrices, potionPrices);
		UIEffect.GetSharedInstance().SetEffectSettingBtn(skillPrices);
	}

	public List<int> GetItemList()
	{
		// The weapon page follows the current hero, so changing hero changes what this page lists
		// and saves.
		return _shopType == ItemShopType.Weapon ? GIS.GetCurrentCharacterWeaponList() : GIS.GetAngelList();
	}

	int GetEquipIndex()
	{
		return _shopType == ItemShopType.Weapon ? GIS.GetCurrentCharacterEquipmentWeapon() : GIS.GetEquipmentAngel();
	}

	/// <summary>
	/// Weapons rows 0-9 are Amos's, 10-19 Andra's and 20-29 the angels.
	/// </summary>
	ItemInformation GetInformation()
	{
		// Weapon rows are the hero type's numeric value times ten plus the slot; angel rows start
		// at 20.
		return GIS.GetWeaponInformation(_shopType == ItemShopType.Angel ? 20 + _currentIndex : (int)GIS.GetCurrentCharacterType() * 10 + _currentIndex);
	}

	public int GetPrice()
	{
		return Price(GetInformation());
	}

	/// <summary>
	/// A Weapons table row's price: its red souls where it gives them, else its black souls.
	/// </summary>
	static int Price(ItemInformation item)
	{
		// The price depends only on the row, not on the level: a row with nRed 0 and nBlack 500
		// costs 500 black souls at every level.
		return item.nRed > 0 ? item.nRed : item.nBlack;
	}

	public string GetItemName()
	{
		if (_shopType == ItemShopType.Angel)
			return ScriptManager.Instance.GetLabel(_currentIndex < 7 ? 45 + _currentIndex : 53 + _currentIndex);
		return ScriptManager.Instance.GetLabel((GIS.GetCurrentCharacterType() == CharacterType.AMOS ? 25 : 35) + _currentIndex);
	}

	public int GetAtk(int addLevel)
	{
		if (_shopType == ItemShopType.Angel)
			return GIS.GetAngelAtk(_currentIndex) + GIS.GetAngelBonusAtk(_currentIndex, addLevel);
		return GIS.GetWeaponAtk(GIS.GetCurrentCharacterType(), _currentIndex) + GIS.GetWeaponBonusAtk(GIS.GetCurrentCharacterType(), _currentIndex, addLevel);
	}

	/// <summary>
	/// Buys the item, or its next level when owned, once the balance allows; red-soul prices are
	/// confirmed first.
	/// </summary>
	public void BuyLevel()
	{
		// Red-soul prices go through a confirm popup whose action is SaveLevel; black-soul prices
		// save at once. Either shortfall opens a popup that offers to add souls.
		if (GetInformation().nRed > 0)
		{
			if (GIS.IsHaveRedSoul(GetPrice()))
				_menuSceneManager._popupManager.SetPopupType(PopupManager.PopupType.BuyItemForRedSoul, SaveLevel, GetPrice().ToString("n0"), GetItemName());
			else
				_menuSceneManager._popupManager.SetPopupType(PopupManager.PopupType.EnoughRedSoul, _menuSceneManager.AddRedSoul, string.Empty, string.Empty);
		}
		else if (GIS.IsHaveBlackSoul(GetPrice()))
			SaveLevel(null);
		else
			_menuSceneManager._popupManager.SetPopupType(PopupManager.PopupType.EnoughBlackSoul, _menuSceneManager.AddBlackSoul, string.Empty, string.Empty);
	}

	void SaveLevel(object obj)
	{
		// The level is read before anything is saved. Payment takes the balance that BuyLevel
		// checked, without checking it again here.
		int level = GetItemList()[_currentIndex];
		if (GetInformation().nRed > 0)
			GIS.UseRedSoul(GetPrice());
		else
			GIS.UseBlackSoul(GetPrice());

		// A level above 0 means an enchant and counts toward the enchant missions; level 0 is a
		// first purchase with its own sound and effect.
		if (level > 0)
		{
			if (_shopType == ItemShopType.Weapon)
				MissionManager.Instance().EnchantWeapon(1);
			else
				MissionManager.Instance().EnchantAngel(1);
			AudioManager.GetSharedInstance().PlaySoundWithName(_shopType == ItemShopType.Weapon ? Constants.SOUND_ENCHANT_WEAPON : Constants.SOUND_ENCHANT_ANGEL);
			UIEffect.GetSharedInstance().MakeEnchantFirework();
		}
		else
		{
			AudioManager.GetSharedInstance().PlaySoundWithName(_shopType == ItemShopType.Weapon ? Constants.SOUND_PURCHASE_WEAPON : Constants.SOUND_PURCHASE_ANGEL);
			UIEffect.GetSharedInstance().PlayBuyEffect(_buyButton.gameObject);
		}
		// The current equipped index is passed, so buying or enchanting never changes what is
		// equipped.
		SaveItem(level + 1, GetEquipIndex());
		// An open enchant panel is redrawn so it shows the level just saved.
		if (_menuSceneManager._enchantPanelManager.IsActive())
			_menuSceneManager._enchantPanelManager.SetEnchantInfo();
	}

	/// <summary>
	/// Writes the page's list with the shown item at level and the given equipped index, in the
	/// define layout GameInformationStorage parses, then reloads and redraws the menu.
	/// </summary>
	public void SaveItem(int level, int equip)
	{
		string data = string.Empty;
		for (int i = 0; i < 10; i++)
		{
			// Only the shown slot takes the new value; the other nine are copied from storage as
			// they stand.
			int value = (i == _currentIndex) ? level : GetItemList()[i];
			// Weapons are written with four digits, so 7 becomes "0007" and 1007 stays "1007";
			// angels are written as plain numbers. Each value is followed by ", " and the equipped
			// index closes the line, as in "0007, 0000, …, 3".
			data += (_shopType == ItemShopType.Weapon ? string.Format("{0:0000}", value) : value.ToString()) + ", ";
		}
		if (_shopType == ItemShopType.Angel)
			DefineManager.Instance().SetDefine(DefineType.Angel, data + equip);
		else
			DefineManager.Instance().SetDefine(GIS.GetCurrentCharacterType() == CharacterType.AMOS ? DefineType.WeaponAmos : DefineType.WeaponAndra, data + equip);

		// Reloading is needed before the redraw, since GetItemList reads the parsed define and not
		// the string just built.
		GIS.ReloadData();
		_menuSceneManager.RefreshLabel();
		_menuSceneManager.SetCharacterEquipment(_shopType, _currentIndex);
		SetItemInfo();
	}

	void ProcessBuyButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		// An owned item opens the enchant panel, which is handed this page; only an unowned item
		// is bought directly.
		if (GetItemList()[_currentIndex] > 0)
			_menuSceneManager._enchantPanelManager.Open(this);
		else
			BuyLevel();
	}

	void ProcessEquipButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		// Equipping saves the shown value unchanged and passes this slot as the equipped index.
		SaveItem(GetItemList()[_currentIndex], _currentIndex);
	}

	void ProcessEvolveButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		_menuSceneManager._evolvePanelManager.Open(this);
	}

	void ProcessWeaponTabButton(GameObject sender)
	{
		SwitchShop(ItemShopType.Weapon);
	}

	void ProcessAngelTabButton(GameObject sender)
	{
		SwitchShop(ItemShopType.Angel);
	}

	void SwitchShop(ItemShopType type)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		_shopType = type;
		// Switching pages jumps to that page's equipped item.
		_currentIndex = GetEquipIndex();
		_menuSceneManager.InitCharacter();
		SetLanguage();
	}

	void ProcessBackButton(GameObject sender)
	{
		ShowItem(_currentIndex - 1);
	}

	void ProcessNextButton(GameObject sender)
	{
		ShowItem(_currentIndex + 1);
	}

	void ShowItem(int index)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		_currentIndex = index;
		_menuSceneManager.SetCharacterEquipment(_shopType, _currentIndex);
		SetItemInfo();
	}
}
