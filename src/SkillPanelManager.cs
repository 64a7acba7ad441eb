/*
 * Drives the skill shop page for the current character, paging through three skills with the back
 * and next buttons. SetSkillInformation redraws the page from the shared GameInformationStorage
 * skill levels: level 0 offers a buy, levels 1 to 9 an upgrade, and level 10 or above a disabled
 * button with the master mark. The buy button checks the price from GetPriceSkill against the
 * player's currency and opens a confirm popup whose callback, BuySkill, asks the server when not
 * in guest mode. SaveSkillShopping then spends the currency, writes the raised level back through
 * DefineManager, reloads the storage and redraws the page. Open must run before buying, since it
 * caches the menu manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillPanelManager : MonoBehaviour
{
	MenuSceneManager _menuSceneManager;
	/// <summary>
	/// Shared storage instance fetched in Awake; the skill lists read from it are indexed by
	/// _currentIndex, so each must hold at least three entries.
	/// </summary>
	GameInformationStorage GIS;
	
	UISprite _itemSprite;
	UILabel _itemNameLabel;
	UILabel _itemLevelLabel;
	UISprite _itemMaxLevelSprite;
	UISprite _itemConsumableSprite;
	UILabel _itemScriptLabel_1;
	UILabel _itemScriptLabel_2;
	UILabel _itemScriptLabel_3;
	UISprite _itemPriceTypeSprite;
	UILabel _itemPriceLabel;
	UIButton _itemBuyButton;
	UIButton _itemEnchantButton;
	UIButton _itemEvolveButton;
	UISprite _itemLockSprite;
	UILabel _pageLabel;
	UIButton _backButton;
	UIButton _nextButton;
	
	/// <summary>
	/// Zero-based page index, kept between 0 and _maxCount - 1 only by hiding the back button at 0
	/// and the next button on the last page.
	/// </summary>
	int _currentIndex;
	/// <summary>
	/// Page count; it also feeds the page label, so a value of 3 shows pages as 1 / 3 to 3 / 3.
	/// </summary>
	int _maxCount = 3;
	
	/// <summary>
	/// Per-skill numbers put into label 97 in place of "A", one list per character, indexed like
	/// the skill pages.
	/// </summary>
	int[] _amosSkillSpecialList = { 2, 2, 2};
	int[] _andraSkillSpecialList = { 1, 5, 2};
	
	// Use this for initialization
	void Awake () 
	{		
		GIS = GameInformationStorage.GetSharedInstance();
		
		_itemSprite = transform.FindChild("ItemInfo/Sprite (item)").GetComponent<UISprite>();
		_itemNameLabel = transform.FindChild("ItemInfo/Label (ItemName)").GetComponent<UILabel>();
		_itemLevelLabel = transform.FindChild("ItemInfo/Label (ItemLevel)").GetComponent<UILabel>();
		_itemMaxLevelSprite = transform.FindChild("ItemInfo/Sprite (Txt_Master)").GetComponent<UISprite>();
		_itemConsumableSprite = transform.FindChild("ItemInfo/Sprite (Txt_Spend)").GetComponent<UISprite>();
		_itemScriptLabel_1 = transform.FindChild("ItemInfo/Label (SpecialOptionTitle)").GetComponent<UILabel>();
		_itemScriptLabel_2 = transform.FindChild("ItemInfo/Label (AdditoryATK)").GetComponent<UILabel>();
		_itemScriptLabel_3 = transform.FindChild("ItemInfo/Label (SpecialOption)").GetComponent<UILabel>();
		_itemPriceTypeSprite = transform.FindChild("ItemInfo/Sprite (price_type)").GetComponent<UISprite>();
		_itemPriceLabel = transform.FindChild("ItemInfo/Label (price)").GetComponent<UILabel>();
		_itemBuyButton = transform.FindChild("Button (buy)").GetComponent<UIButton>();
		_itemLockSprite = transform.FindChild("Sprite (Ui_Lock)").GetComponent<UISprite>();
		_pageLabel = transform.FindChild("Label (ListPage)").GetComponent<UILabel>();
		_backButton = transform.FindChild("ButtonBackItem").GetComponent<UIButton>();
		_nextButton = transform.FindChild("ButtonNextItem").GetComponent<UIButton>();
		
		// Placeholder text until Open draws the real page; the back button starts hidden because
		// the index starts at 0.
		_pageLabel.text = "0 / 3";
		_backButton.gameObject.SetActive(false);
		
		UIEventListener.Get(_itemBuyButton.gameObject).onClick += ProcessBuyItemButton;
		UIEventListener.Get(_backButton.gameObject).onClick += ProcessBackButton;
		UIEventListener.Get(_nextButton.gameObject).onClick += ProcessNextButton;
	}
	
	public void Open()
	{	
		// The menu manager sits three levels up the hierarchy; it is cached on first open and is
		// needed by the buy flow and the analytics call below.
		if (_menuSceneManager == null)
			_menuSceneManager = transform.parent.parent.parent.GetComponent<MenuSceneManager>();
		SetLanguage();
		
		// The page is drawn twice per open: once inside SetLanguage and again here after the panel
		// is active.
		this.gameObject.SetActive(true);
		SetSkillInformation();
		
		_menuSceneManager._googleAnalytics.LogScreen("Skill Shop Screen");
	}
	
	public void SetLanguage()
	{
		transform.FindChild("Label (Title)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(176);
		SetSkillInformation();
	}
	
	void SetSkillInformation()
	{
		// The page label is 1-based: index 0 of 3 reads 1 / 3.
		_pageLabel.text = (_currentIndex + 1) + " / " + _maxCount;
		
		// Reset
		int skillLevel = 0;
		// skillLevel holds the level of the selected skill for whichever character is current, and
		// the later branches key off it.
		if( GIS.GetCurrentCharacterType() == CharacterType.AMOS)
		{
			skillLevel = GIS.GetAmosSkillList()[_currentIndex];
			// Sprite and label IDs are built from the index: Amos at index 1 uses sprite
			// Ch01_Skill02_UI and label 53, while Andra at the same index uses Ch02_Skill02_UI and
			// label 56.
			_itemSprite.spriteName = "Ch01_Skill0" + (_currentIndex + 1) + "_UI";
			_itemNameLabel.text = ScriptManager.Instance.GetLabel(52 + _currentIndex);
			_itemLevelLabel.text = "[f5ad1f]LV [f0ebdc]" + GIS.GetAmosSkillList()[_currentIndex].ToString();
			// Replace swaps every "A" in the loaded label text for the attack value; the leading
			// NGUI [rrggbb] tags colour the text.
			_itemScriptLabel_1.text = "[e0cb86]" + ScriptManager.Instance.GetLabel(96).Replace("A", GIS.GetAmosSkillAtk(_currentIndex).ToString());
			_itemScriptLabel_2.text = string.Empty;
			_itemScriptLabel_3.text = ScriptManager.Instance.GetLabel(97).Replace("A", _amosSkillSpecialList[_currentIndex].ToString());
		}
		else
		{
			skillLevel = GIS.GetAndraSkillList()[_currentIndex];
			_itemSprite.spriteName = "Ch02_Skill0" + (_currentIndex + 1) + "_UI";
			_itemNameLabel.text = ScriptManager.Instance.GetLabel(55 + _currentIndex);
			_itemLevelLabel.text = "[f5ad1f]LV [f0ebdc]" + GIS.GetAndraSkillList()[_currentIndex].ToString();
			_itemScriptLabel_1.text = "[e0cb86]" + ScriptManager.Instance.GetLabel(96).Replace("A", GIS.GetAndraSkillAtk(_currentIndex).ToString());
			_itemScriptLabel_2.text = string.Empty;
			_itemScriptLabel_3.text = ScriptManager.Instance.GetLabel(97).Replace("A", _andraSkillSpecialList[_currentIndex].ToString());
		}
		// State shared by all levels is reset first, and the level branches below then override
		// the lock, the button and the master mark.
		_itemSprite.MakePixelPerfect();
		_itemLevelLabel.gameObject.SetActive(true);
		_itemMaxLevelSprite.gameObject.SetActive(false);
		_itemConsumableSprite.gameObject.SetActive(false);
		_itemPriceTypeSprite.spriteName = "Icon_BlackSoul";
		_itemPriceTypeSprite.MakePixelPerfect();
		
		// Set Skill Level && Pirce && Button
		if (skillLevel == 0)
		{
			// Level 0 means the skill is not owned: the lock shows, and the button uses label 93
			// with the first-level price.
			_itemBuyButton.isEnabled = true;
			_itemLockSprite.gameObject.SetActive(true);
			_itemBuyButton.normalSprite = "Btn_Buy02";
			_itemBuyButton.transform.FindChild("Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(93);
			_itemPriceLabel.text = "[f0ebdc]" + GetPriceSkill(_currentIndex).ToString("n0");			
		}
		else if (skillLevel < 10)
		{
			// Levels 1 to 9 show an upgrade with label 94 and the price of the next level; for
			// example, Amos skill index 0 at level 3 costs 500 × 16 + 500 = 8500.
			_itemLockSprite.gameObject.SetActive(false);
			_itemBuyButton.isEnabled = true;
			_itemBuyButton.normalSprite = "Btn_Buy02";
			_itemBuyButton.transform.FindChild("Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(94);
			_itemPriceLabel.text = "[f0ebdc]" + GetPriceSkill(_currentIndex).ToString("n0");
		}
		else
		{
			// Level 10 or above is treated as the cap: the button is disabled, no price is shown,
			// and the level label gives way to the master sprite.
			_itemLockSprite.gameObject.SetActive(false);
			_itemBuyButton.isEnabled = false;
			_itemBuyButton.normalSprite = "Btn_Buy02";
			_itemBuyButton.transform.FindChild("Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(94);
			_itemPriceLabel.text = "[f0ebdc]" + "-";
			
			_itemLevelLabel.gameObject.SetActive(false);
			_itemMaxLevelSprite.gameObject.SetActive(true);
		}

		// The skill on show counts as seen for the skill tab's marker; UIEffect keeps Andra's skills
		// at 0..2 and Amos's at 3..5.
		int offset = GIS.GetCurrentCharacterType() == CharacterType.AMOS ? 3 : 0;
		List<int> listPriceSkills = new List<int>(new int[6]);
		for (int i = 0; i < 3; i++)
		{
			listPriceSkills[offset + i] = GetPriceSkill(i);
		}
		UIEffect.GetSharedInstance().CheckUserConfirmSkillEffect(offset + _currentIndex, listPriceSkills);
	}
	
	/////////////////////////////////////////////////////////////////////////////
	/// Put process button here...
	/////////////////////////////////////////////////////////////////////////////
	void ProcessBuyItemButton(GameObject sender)
	{
		// The level is read again rather than taken from the drawn page; at level 10 or above
		// neither branch runs, so no popup opens.
		int skillLevel = 0;
		if( GIS.GetCurrentCharacterType() == CharacterType.AMOS)
		{
			skillLevel = GIS.GetAmosSkillList()[_currentIndex];
		}
		else
		{
			skillLevel = GIS.GetAndraSkillList()[_currentIndex];
		}

		// Name label for the popup is 52 plus the index for Amos and 55 plus the index for Andra,
		// matching the IDs SetSkillInformation uses.
		int skillNameIndex = (GIS.GetCurrentCharacterType() == CharacterType.AMOS) ? 52 : 55;
		skillNameIndex += _currentIndex;
		
		if (skillLevel == 0)
		{
			// This only checks that the player can afford the skill; the currency is not taken
			// until SaveSkillShopping. When the player is short, the popup offers the menu's
			// AddBlackSoul instead of BuySkill.
			if (GIS.IsHaveBlackSoul(GetPriceSkill(_currentIndex)))
			{
				_menuSceneManager._popupManager.SetPopupType(PopupManager.PopupType.BuySkillForBlackSoul, BuySkill, GetPriceSkill(_currentIndex).ToString("n0"), ScriptManager.Instance.GetLabel(skillNameIndex));
			}
			else
			{
				_menuSceneManager._popupManager.SetPopupType(PopupManager.PopupType.EnoughBlackSoul, _menuSceneManager.AddBlackSoul, string.Empty, string.Empty);
			}
		}
		else if (skillLevel < 10)
		{
			if (GIS.IsHaveBlackSoul(GetPriceSkill(_currentIndex)))
			{
				_menuSceneManager._popupManager.SetPopupType(PopupManager.PopupType.EnchantSkillForBlackSoul, BuySkill, GetPriceSkill(_currentIndex).ToString("n0"), ScriptManager.Instance.GetLabel(skillNameIndex));
			}
			else
			{
				_menuSceneManager._popupManager.SetPopupType(PopupManager.PopupType.EnoughBlackSoul, _menuSceneManager.AddBlackSoul, string.Empty, string.Empty);
			}
		}
	}
	
	/// <summary>
	/// Confirm callback from the popup. The button is disabled while the request is pending so a
	/// second tap cannot start another purchase, and it is enabled again once a reply arrives or
	/// the guest path finishes.
	/// </summary>
	void BuySkill(object obj)
	{
		_itemBuyButton.isEnabled = false;
		// The reply raises the skill that was asked for, even if the player has paged on since.
		int skillIndex = _currentIndex;
		
		// Online Processing
		if (DefineManager.Instance().GetDefine(DefineType.GuestMode).ToString() == "false")
		{
			// The purchase goes online only when the GuestMode define reads exactly "false"; any
			// other value takes the local path below.
			WebServerManagerInstance.Instance().AsyncProcess(
				// send to server
				delegate()
				{
					WebProtocol.ToServer.BuySkill protocol = new WebProtocol.ToServer.BuySkill();
					// The server takes 1-based numbers: the character enum value plus one, and the
					// page index plus one, so index 0 is sent as skill 1.
					protocol.character_idx = (int)GIS.GetCurrentCharacterType() + 1;
					protocol.skill_idx = skillIndex + 1;
					return protocol;
				},
				// recv from server
				delegate (WebProtocol.Response res)
				{
					WebProtocol.ToClient.BuySkill response = (WebProtocol.ToClient.BuySkill)res;
					
					_itemBuyButton.isEnabled = true;
					// Only code 0 counts as success; any other code shows the connection popup and
					// leaves the currency and levels unchanged.
					if (response.code == 0)
					{
						SaveSkillShopping(skillIndex);
					}
					else
					{
						_menuSceneManager._popupManager.SetPopupType(PopupManager.PopupType.FailedToConnect, null, string.Empty, string.Empty);
					}
				}
			);
		}
		else
		{
			_itemBuyButton.isEnabled = true;
			SaveSkillShopping(skillIndex);
		}
	}
	
	void SaveSkillShopping(int skillIndex)
	{
		// The currency is spent before the level rises, so GetPriceSkill still reads the old level
		// and charges the price that was shown.
		GIS.UseBlackSoul(GetPriceSkill(skillIndex));
		
		string data = string.Empty;
		if( GIS.GetCurrentCharacterType() == CharacterType.AMOS)
		{
			// Rebuilds the whole list as a comma-separated string with only the bought skill
			// raised by one; for example, levels 1, 0, 4 with index 2 give "1, 0, 5". The i < 2
			// test puts separators after the first two entries only.
			for (int i = 0 ; i < GIS.GetAmosSkillList().Count; i++)
			{
				if (i == skillIndex)
				{
					data +=(GIS.GetAmosSkillList()[i] + 1).ToString();
				}
				else
				{
					data +=GIS.GetAmosSkillList()[i].ToString();
				}
				if (i < 2)
				{
					data += ", ";
				}
			}
			// The new levels are only written through DefineManager here; GIS still holds the old
			// values until ReloadData below.
			DefineManager.Instance().SetDefine(DefineType.SkillAmos, data);
		}
		else
		{
			for (int i = 0 ; i < GIS.GetAndraSkillList().Count; i++)
			{
				if (i == skillIndex)
				{
					data +=(GIS.GetAndraSkillList()[i] + 1).ToString();
				}
				else
				{
					data +=GIS.GetAndraSkillList()[i].ToString();
				}
				if (i < 2)
				{
					data += ", ";
				}
			}
			DefineManager.Instance().SetDefine(DefineType.SkillAndra, data);
		}
		
		// Reload GIS
		GIS.ReloadData();
		
		// The stored string only takes effect after ReloadData, so the menu labels and this page
		// are refreshed after it.
		_menuSceneManager.RefreshLabel();
		SetSkillInformation();
		
		// Achieve Reporting
		int achieveCount = 0;
		// Counts owned skills across both characters; the achievement is reported at 100 percent
		// only when six skills are above level 0, and only for an authenticated player.
		for (int i = 0 ; i < GIS.GetAmosSkillList().Count ; i++)
		{
			if (GIS.GetAmosSkillList()[i] > 0)
			{
				achieveCount++;
			}
		}
		
		for (int i = 0; i < GIS.GetAndraSkillList().Count ; i++)
		{
			if (GIS.GetAndraSkillList()[i] > 0)
			{
				achieveCount++;
			}
		}
		
		if (achieveCount == 6)
		{
			// Reporting
			if (Social.localUser.authenticated == true)
			{
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID", 100f, HandleProgressReported);
			}
		}
	}
	
	/// <summary>
	/// Result callback for the achievement report; it only logs whether the report succeeded.
	/// </summary>
	void HandleProgressReported(bool success)
	{
		Debug.Log("HandleProgressReported : " + success);
	}
	
	public void Close()
	{	
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Called when the current character changes; redraws the same page index with the other
	/// character's skills.
	/// </summary>
	public void SwitchCharacter()
	{
		SetSkillInformation();
	}
	
	void ProcessBackButton(GameObject go)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		
		// The back button is hidden at index 0 and the next button at the last index, so the index
		// stays in range without explicit clamping.
		_currentIndex--;
		if (_currentIndex == 0)
		{
			_backButton.gameObject.SetActive(false);
		}
		else
		{
			_nextButton.gameObject.SetActive(true);
		}
		
		SetSkillInformation();
	}
	
	void ProcessNextButton(GameObject go)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		
		_currentIndex++;
		if (_currentIndex == _maxCount - 1)
		{
			_nextButton.gameObject.SetActive(false);
		}
		else
		{
			_backButton.gameObject.SetActive(true);
		}
		
		SetSkillInformation();
	}
	
	/// <summary>
	/// Price for the next level of a skill: base × (level + 1)² + base, with bases 500, 800 and
	/// 1200 for Amos and 300, 600 and 800 for Andra. Any index other than 0 or 1 takes the third
	/// skill's formula. For example, Andra's skill at index 1, at level 2, costs 600 × 9 + 600 =
	/// 6000.
	/// </summary>
	int GetPriceSkill(int index)
	{
		if (GIS.GetCurrentCharacterType() == CharacterType.AMOS)
		{
			if (index == 0)
			{
				return (int)(500f * Mathf.Pow((float)(GIS.GetAmosSkillList()[0] + 1), 2) + 500f);
			}
			else if (index == 1)
			{
				return (int)(800f * Mathf.Pow((float)(GIS.GetAmosSkillList()[1] + 1), 2) + 800f);
			}
			else
			{
				return (int)(1200f * Mathf.Pow((float)(GIS.GetAmosSkillList()[2] + 1), 2) + 1200f);
			}
		}
		else
		{
			if (index == 0)
			{
				return (int)(300f * Mathf.Pow((float)(GIS.GetAndraSkillList()[0] + 1), 2) + 300f);
			}
			else if (index == 1)
			{
				return (int)(600f * Mathf.Pow((float)(GIS.GetAndraSkillList()[1] + 1), 2) + 600f);
			}
			else
			{
				return (int)(800f * Mathf.Pow((float)(GIS.GetAndraSkillList()[2] + 1), 2) + 800f);
			}
		}

	}
}
