/*
 * Drives a four-tab in-game shop panel: gold and black souls are bought with red souls, while red
 * souls and two one-off special packs are bought through the platform store. Awake fills fixed
 * price tables and wires every button to a handler. Open must run before any purchase, because it
 * records the current scene, looks up the menu manager and installs the store callbacks.
 * SetShopInfo redraws the panel for whichever tab `_currentGoodsType` names. Buy handlers save the
 * chosen slot in `_selectIndex`, and later callbacks (server replies, store completion, popup
 * confirmations) read it back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoodsShopPanelManager : MonoBehaviour
{
	/// <summary>
	/// Looked up lazily in Open, only when the panel opens in the menu scene. Every later use is
	/// guarded by a `MenuSceneManager` scene check, except the starter-pack branch of
	/// `In_App_CompleteDelegate`.
	/// </summary>
	private MenuSceneManager _menuSceneManager;
	
	private PopupManager _popupManager;
	
	/// <summary>
	/// Holds the buttons `Item_0` to `Item_5` in slot order, so index i here matches index i in
	/// each price table below.
	/// </summary>
	private List<UIButton> _itemBuyList = new List<UIButton>();
	
	/// <summary>
	/// Each table has one `GoodsInformation` per slot. Gold and black-soul entries are priced in
	/// red souls, red-soul entries in cash. The two special entries only supply the price labels
	/// for `Item_6` and `Item_7`.
	/// </summary>
	private List<GoodsInformation> _specialInformationList = new List<GoodsInformation>();
	private List<GoodsInformation> _goldInformationList = new List<GoodsInformation>();
	private List<GoodsInformation> _blackSoulInformationList = new List<GoodsInformation>();
	private List<GoodsInformation> _redSoulInformationList = new List<GoodsInformation>();
	
	/// <summary>
	/// Selects which tab SetShopInfo draws. `PopupSpecial` shows the same pack offer as `Special`,
	/// but under the sale title instead of the tab bar, and no tab is highlighted.
	/// </summary>
	public enum GoodsType
	{
		Special,
		Gold,
		BlackSoul,
		RedSoul,
		PopupSpecial
	}
	
	/// <summary>
	/// Read by SetShopInfo, ButtonSprite and ProcessItemBuyButton. Set by Open and by the four tab
	/// handlers.
	/// </summary>
	public GoodsType _currentGoodsType;
	
	/// <summary>
	/// `Sale_Top` is shown only for `PopupSpecial`. `Button_Top` holds the four tab buttons and is
	/// shown for every other type.
	/// </summary>
	private GameObject _popupTitle;
	private GameObject _inAppTitle;
	
	private UIButton _specialShopButton;
	
	private UIButton _goldShopButton;
	
	private UIButton _blackSoulShopButton;
	
	private UIButton _redSoulShopButton;
	
	private UIButton _closeButton;
	
	/// <summary>
	/// `SoldOut` and `RedSoul` are never offered for sale. SetShopInfo uses `SoldOut` once the
	/// upgrade pack is owned. `RedSoul` is the default result kind in `In_App_CompleteDelegate`.
	/// </summary>
	public enum SpecialPackType
	{
		StarterPack,
		UpgradePack,
		SoldOut,
		RedSoul
	}
	
	/// <summary>
	/// Decided by SetShopInfo from the saved pack defines, then read by ProcessItemBuyButton to
	/// pick the store product.
	/// </summary>
	private SpecialPackType _specialPackType;
	
	private UIButton _startPackBuyButton;
	
	private UIButton _upgradePackBuyButton;
	
	private GameObject _soldoutObject;
	
	/// <summary>
	/// Slot of the last pressed buy button. 0 to 5 are the currency slots; 6 and 7 are the starter
	/// and upgrade pack buttons.
	/// </summary>
	private int _selectIndex;
	
	/// <summary>
	/// Chooses the scene-specific steps: analytics, the progress indicator and the effect camera in
	/// the menu, and `SetPayMent(false)` when closing in the game scene.
	/// </summary>
	public enum CurrentScene
	{
		MenuScene,
		GameScene,
		ClearScene
	}
	
	private CurrentScene _currentScene;
	
	/// <summary>
	/// Set true when the store reports that its inventory check has finished.
	/// </summary>
	private bool _isGoogleInven = false;
	
	/// <summary>
	/// Builds the price tables and caches child objects by their fixed hierarchy paths. A renamed
	/// child makes `FindChild` return null, and the chained call then throws.
	/// </summary>
	void Awake()
	{
		// Starter pack at 1.99 and upgrade pack at 4.99. Their quantities are zero because the
		// contents are granted in `In_App_CompleteDelegate`.
		_specialInformationList.Add(new GoodsInformation(GoodsInformation.Type.Special, 0, GoodsInformation.Type.Cash, 1.99f, 0, 0));
		_specialInformationList.Add(new GoodsInformation(GoodsInformation.Type.Special, 0, GoodsInformation.Type.Cash, 4.99f, 0, 0));
		
		// 3,500, 14,700, 26,950, 44,275, 63,000, 87,500
		_goldInformationList.Add(new GoodsInformation(GoodsInformation.Type.Gold, 3500, GoodsInformation.Type.RedSoul, 10.00f, 0, 100));
		// Gold for red souls. Index 1 gives 14,700 gold for 40 red souls; SetShopInfo shows this
		// as "14,700" and "40".
		_goldInformationList.Add(new GoodsInformation(GoodsInformation.Type.Gold, 14700, GoodsInformation.Type.RedSoul, 40.00f, 0, 105));
		_goldInformationList.Add(new GoodsInformation(GoodsInformation.Type.Gold, 26950, GoodsInformation.Type.RedSoul, 70.00f, 0, 110));
		_goldInformationList.Add(new GoodsInformation(GoodsInformation.Type.Gold, 44275, GoodsInformation.Type.RedSoul, 110.00f, 0, 115));
		_goldInformationList.Add(new GoodsInformation(GoodsInformation.Type.Gold, 63000, GoodsInformation.Type.RedSoul, 150.00f, 0, 120));
		_goldInformationList.Add(new GoodsInformation(GoodsInformation.Type.Gold, 87500, GoodsInformation.Type.RedSoul, 200.00f, 0, 125));
		
		// 3,800, 15,960, 29,260, 48,070, 68,400, 95,000
		_blackSoulInformationList.Add(new GoodsInformation(GoodsInformation.Type.BlackSoul, 3800, GoodsInformation.Type.RedSoul, 10.00f, 0, 100));
		_blackSoulInformationList.Add(new GoodsInformation(GoodsInformation.Type.BlackSoul, 15960, GoodsInformation.Type.RedSoul, 40.00f, 0, 105));
		_blackSoulInformationList.Add(new GoodsInformation(GoodsInformation.Type.BlackSoul, 29260, GoodsInformation.Type.RedSoul, 70.00f, 0, 110));
		_blackSoulInformationList.Add(new GoodsInformation(GoodsInformation.Type.BlackSoul, 48070, GoodsInformation.Type.RedSoul, 110.00f, 0, 115));
		_blackSoulInformationList.Add(new GoodsInformation(GoodsInformation.Type.BlackSoul, 68400, GoodsInformation.Type.RedSoul, 150.00f, 0, 120));
		_blackSoulInformationList.Add(new GoodsInformation(GoodsInformation.Type.BlackSoul, 95000, GoodsInformation.Type.RedSoul, 200.00f, 0, 125));
		
		// 10, 55, 120, 390, 700, 1500
		_redSoulInformationList.Add(new GoodsInformation(GoodsInformation.Type.RedSoul, 10, GoodsInformation.Type.Cash, 0.99f, 0, 100));
		_redSoulInformationList.Add(new GoodsInformation(GoodsInformation.Type.RedSoul, 55, GoodsInformation.Type.Cash, 5.99f, 0, 105));
		_redSoulInformationList.Add(new GoodsInformation(GoodsInformation.Type.RedSoul, 120, GoodsInformation.Type.Cash, 9.99f, 0, 110));
		_redSoulInformationList.Add(new GoodsInformation(GoodsInformation.Type.RedSoul, 390, GoodsInformation.Type.Cash, 29.99f, 0, 115));
		_redSoulInformationList.Add(new GoodsInformation(GoodsInformation.Type.RedSoul, 700, GoodsInformation.Type.Cash, 49.99f, 0, 120));
		_redSoulInformationList.Add(new GoodsInformation(GoodsInformation.Type.RedSoul, 1500, GoodsInformation.Type.Cash, 99.99f, 0, 125));
		
		// The sale title and the tab bar are exclusive: SetShopInfo shows exactly one of them.
		_popupTitle = transform.FindChild("Sale_Top").gameObject;
		_inAppTitle = transform.FindChild("Button_Top").gameObject;
		
		_specialShopButton = transform.FindChild("Button_Top/Button (Special)").GetComponent<UIButton>();
		_goldShopButton = transform.FindChild("Button_Top/Button (Gold)").GetComponent<UIButton>();
		_blackSoulShopButton = transform.FindChild("Button_Top/Button (BlackSoul)").GetComponent<UIButton>();
		_redSoulShopButton = transform.FindChild("Button_Top/Button (RedSoul)").GetComponent<UIButton>();
		_closeButton = transform.FindChild("Button (Confirm)").GetComponent<UIButton>();
		// `Item_6` and `Item_7` share ProcessItemBuyButton with the six currency slots. The digits
		// after `Item_` become `_selectIndex`.
		_startPackBuyButton = transform.FindChild("Item_6").GetComponent<UIButton>();
		_upgradePackBuyButton = transform.FindChild("Item_7").GetComponent<UIButton>();
		// The sold-out overlay starts hidden, and SetShopInfo shows it only once the upgrade pack
		// define is 1.
		_soldoutObject = transform.FindChild("Item_7/SoldOut").gameObject;
		_soldoutObject.gameObject.SetActive(false);
		
		_itemBuyList.Clear();
		// Fixed at six slots, which matches the six entries in each currency table.
		for (int i = 0 ; i < 6 ; ++i)
		{
			_itemBuyList.Add(transform.FindChild("Item_" + i.ToString()).GetComponent<UIButton>());
			// Each slot registers its click once here. Awake runs once per object, so handlers are
			// not added twice.
			UIEventListener.Get(transform.FindChild("Item_" + i.ToString()).gameObject).onClick += ProcessItemBuyButton;
		}
		
		// The two pack buttons are not in `_itemBuyList`, so each enable or disable loop elsewhere
		// also sets them by hand.
		UIEventListener.Get(_startPackBuyButton.gameObject).onClick += ProcessItemBuyButton;
		UIEventListener.Get(_upgradePackBuyButton.gameObject).onClick += ProcessItemBuyButton;
		UIEventListener.Get(_specialShopButton.gameObject).onClick += ProcessSpecialShopButton;
		UIEventListener.Get(_goldShopButton.gameObject).onClick += ProcessGoldShopButton;
		UIEventListener.Get(_blackSoulShopButton.gameObject).onClick += ProcessBlackSoulShopButton;
		UIEventListener.Get(_redSoulShopButton.gameObject).onClick += ProcessRedSoulShopButton;
		UIEventListener.Get(_closeButton.gameObject).onClick += ProcessCloseButton;
	}
	
	/// <summary>
	/// Fills every static label from the script table. The pack prices come from
	/// `_specialInformationList`, and the upgrade-pack contents are fixed text that matches the
	/// amounts granted for `bw_sp_001`.
	/// </summary>
	public void SetLanguage()
	{
		transform.FindChild("Sale_Top/Label (SaleTxt)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(190);
		transform.FindChild("Button_Top/Button (Special)/Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(113);
		transform.FindChild("Button_Top/Button (Gold)/Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(114);
		transform.FindChild("Button_Top/Button (BlackSoul)/Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(115);
		transform.FindChild("Button_Top/Button (RedSoul)/Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(116);
		// Float to string without a format, so 1.99f shows as "$ 1.99".
		transform.FindChild("Item_6/Label (buy)").GetComponent<UILabel>().text = "$ " + _specialInformationList[0].Price.ToString();
		// The bracketed hex code is an NGUI colour tag: the text after it is drawn in that colour.
		transform.FindChild("Item_6/Items/Sprite (AmosWeapon)/Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(25) + "[F8BA00] + Lv300";
		transform.FindChild("Item_6/Items/Sprite (AndraWeapon)/Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(35) + "[F8BA00] + Lv300";
		transform.FindChild("Item_6/Items/Sprite (Angel)/Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(45) + " [F8BA00]+ Lv 300";
		transform.FindChild("Item_6/Items/Sprite (ItemHolyGrail)/Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(59) + "[F8BA00] x 1";
		transform.FindChild("Item_6/Items/Sprite (ItemPotion)/Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(58) + "[F8BA00] x 3";
		transform.FindChild("Item_7/Label (buy)").GetComponent<UILabel>().text = "$ " + _specialInformationList[1].Price.ToString();
		// These fixed amounts must stay in step with the 150 red souls and 40,000 gold and black
		// souls added when `bw_sp_001` completes.
		transform.FindChild("Item_7/Sprite (RedSoul)/Label").GetComponent<UILabel>().text = "x 150";
		transform.FindChild("Item_7/Sprite (BlackSoul)/Label").GetComponent<UILabel>().text = "x 40,000";
		transform.FindChild("Item_7/Sprite (Gold)/Label").GetComponent<UILabel>().text = "x 40,000";
		_closeButton.transform.FindChild("Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(213);
	}
	
	/// <summary>
	/// The panel's entry point. It stores the scene and popup manager, redraws the tab, and
	/// re-enables all buy buttons in case an earlier exchange left them disabled.
	/// </summary>
	public void Open(GoodsType type, PopupManager popupManager, CurrentScene scene)
	{
		_currentScene = scene;
		if (_currentScene == CurrentScene.MenuScene)
		{
			// The manager is found on the parent only on the first menu-scene open. Opening first
			// in another scene leaves it null.
			if (_menuSceneManager == null)
			{
				_menuSceneManager = transform.parent.GetComponent<MenuSceneManager>();
			}
			_menuSceneManager._googleAnalytics.LogScreen("Goods Shop Screen");
		}
		
		_popupManager = popupManager;
		// Called on each open, so labels follow the current language setting.
		SetLanguage();
		
		_currentGoodsType = type;
		
		// `_currentGoodsType` must be set before this call, because SetShopInfo draws from it.
		SetShopInfo();
		
		NAndroidHandler.Instance.GoogleInventoryCheck();
		// Delegates are assigned with `=`, not `+=`, so each Open replaces any earlier handlers on
		// the shared store handler, and completion and error reports come to this panel.
		NAndroidHandler.Instance.inappinventoryComplete = delegate()
		{
			_isGoogleInven = true;
		};
		
		// Purchases
		NAndroidHandler.Instance.purchaseComplete = delegate{
			AndroidInAppComplete();
		};
		 
		NAndroidHandler.Instance.purchaseError = delegate(string status, string message){
			AndroidInAppError(status, message);
		};
		
		// `IsActive` reports this flag. Only Open sets it, and only ProcessCloseButton and Close
		// clear it.
		_isActive = true;
		
		// Clears any disabled state left behind if the panel closed while a red-soul exchange was
		// waiting for the server.
		for (int i = 0 ; i < _itemBuyList.Count ; ++i)
		{
			_itemBuyList[i].isEnabled = true;
		}

		_startPackBuyButton.isEnabled = true;
		_upgradePackBuyButton.isEnabled = true;
		
		gameObject.SetActive (true);
	}
	
	/// <summary>
	/// Unlike Close, this also plays the button sound and undoes scene-specific state before hiding
	/// the panel.
	/// </summary>
	void ProcessCloseButton (GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		
		// In the game scene it clears the payment flag; in the menu it turns the effect camera
		// back on.
		if (_currentScene == CurrentScene.GameScene)
		{
			GameInformationStorage.GetSharedInstance().SetPayMent(false);
		}
		else if (_currentScene == CurrentScene.MenuScene)
		{
			_menuSceneManager._effectCamera.gameObject.SetActive(true);	
		}

		_isActive = false;
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Redraws the panel in three phases: reset every tab label to the inactive style, show the six
	/// currency slots and hide both pack buttons, then apply the branch for `_currentGoodsType`.
	/// The resets mean the output depends only on the current type and the saved pack defines, not
	/// on the previous tab.
	/// </summary>
	void SetShopInfo ()
	{
		// Inactive tab label colour with no effect. The selected tab is then recoloured and
		// outlined in the switch below.
		_specialShopButton.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(0.9f, 0.82f, 0.54f);
		_specialShopButton.transform.FindChild("Label").GetComponent<UILabel>().effectStyle = UILabel.Effect.None;
		_goldShopButton.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(0.9f, 0.82f, 0.54f);
		_goldShopButton.transform.FindChild("Label").GetComponent<UILabel>().effectStyle = UILabel.Effect.None;
		_blackSoulShopButton.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(0.9f, 0.82f, 0.54f);
		_blackSoulShopButton.transform.FindChild("Label").GetComponent<UILabel>().effectStyle = UILabel.Effect.None;
		_redSoulShopButton.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(0.9f, 0.82f, 0.54f);
		_redSoulShopButton.transform.FindChild("Label").GetComponent<UILabel>().effectStyle = UILabel.Effect.None;
		
		// Default layout; only the `PopupSpecial` branch swaps the two titles.
		_popupTitle.gameObject.SetActive(false);
		_inAppTitle.gameObject.SetActive(true);
		for (int i = 0 ; i < _itemBuyList.Count ; ++i)
		{
			_itemBuyList[i].gameObject.SetActive(true);
		}

		_startPackBuyButton.gameObject.SetActive(false);
		_upgradePackBuyButton.gameObject.SetActive(false);
		
		// For the currency tabs each slot's icon, count and price are taken from the table of the
		// same index, so slot i shows entry i.
		switch (_currentGoodsType)
		{
		case GoodsType.Special:
			_specialShopButton.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(1.0f, 0.89f, 0.15f);
			_specialShopButton.transform.FindChild("Label").GetComponent<UILabel>().effectStyle = UILabel.Effect.Outline;
			_specialShopButton.transform.FindChild("Label").GetComponent<UILabel>().effectColor = new Color(0.63f, 0.28f, 0.06f);
			
			for (int i = 0 ; i < _itemBuyList.Count ; ++i)
			{
				_itemBuyList[i].gameObject.SetActive(false);
			}
			
			// The pack offer is read from saved defines, with the upgrade pack checked first.
			// Upgrade owned gives sold out; starter owned gives the upgrade offer; neither gives
			// the starter offer. The define value is turned to a string and parsed, so a
			// non-numeric value throws a FormatException.
			if (int.Parse(DefineManager.Instance().GetDefine(DefineType.UpgradePack).ToString()) == 1)
			{
				_specialPackType = SpecialPackType.SoldOut;
				
				_startPackBuyButton.gameObject.SetActive(false);
				_upgradePackBuyButton.gameObject.SetActive(true);
				_soldoutObject.gameObject.SetActive(true);
			}
			else if (int.Parse(DefineManager.Instance().GetDefine(DefineType.StarterPack).ToString()) == 1)
			{
				// The upgrade pack is offered only after the starter pack has been bought, and the
				// sold-out overlay is hidden for this state.
				_specialPackType = SpecialPackType.UpgradePack;
				
				_startPackBuyButton.gameObject.SetActive(false);
				_upgradePackBuyButton.gameObject.SetActive(true);
				_soldoutObject.gameObject.SetActive(false);
			}
			else
			{
				_specialPackType = SpecialPackType.StarterPack;
				_startPackBuyButton.gameObject.SetActive(true);
				_upgradePackBuyButton.gameObject.SetActive(false);
			}
			break;
		// Gold and black-soul slots show the red-soul icon, since their price is in red souls.
		case GoodsType.Gold:
			_goldShopButton.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(1.0f, 0.89f, 0.15f);
			_goldShopButton.transform.FindChild("Label").GetComponent<UILabel>().effectStyle = UILabel.Effect.Outline;
			_goldShopButton.transform.FindChild("Label").GetComponent<UILabel>().effectColor = new Color(0.63f, 0.28f, 0.06f);
			
			for (int i = 0 ; i < _itemBuyList.Count ; ++i)
			{
				// Slot i uses sprite `Img_Gold` plus i, for example `Img_Gold3` for slot 3.
				// MakePixelPerfect then resizes the sprite to its native size.
				_itemBuyList[i].transform.FindChild("Sprite (GoldImg)").GetComponent<UISprite>().spriteName = "Img_Gold" + i.ToString();
				_itemBuyList[i].transform.FindChild("Sprite (GoldImg)").GetComponent<UISprite>().MakePixelPerfect();
				_itemBuyList[i].transform.FindChild("Sprite (RedSoul)").gameObject.SetActive(true);
				// The "n0" format adds group separators and no decimals, so 26950 shows as
				// "26,950" and a price of 70.00f shows as "70".
				_itemBuyList[i].transform.FindChild("Label (Num)").GetComponent<UILabel>().text = _goldInformationList[i].Quantity.ToString("n0");
				_itemBuyList[i].transform.FindChild("Label (Price)").GetComponent<UILabel>().text = "[f0ebdc]" + _goldInformationList[i].Price.ToString("n0");
			}
			break;
		case GoodsType.BlackSoul:
			_blackSoulShopButton.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(1.0f, 0.89f, 0.15f);
			_blackSoulShopButton.transform.FindChild("Label").GetComponent<UILabel>().effectStyle = UILabel.Effect.Outline;
			_blackSoulShopButton.transform.FindChild("Label").GetComponent<UILabel>().effectColor = new Color(0.63f, 0.28f, 0.06f);
			
			for (int i = 0 ; i < _itemBuyList.Count ; ++i)
			{
				_itemBuyList[i].transform.FindChild("Sprite (GoldImg)").GetComponent<UISprite>().spriteName = "Img_BlackSoul" + i.ToString();
				_itemBuyList[i].transform.FindChild("Sprite (GoldImg)").GetComponent<UISprite>().MakePixelPerfect();
				_itemBuyList[i].transform.FindChild("Sprite (RedSoul)").gameObject.SetActive(true);
				_itemBuyList[i].transform.FindChild("Label (Num)").GetComponent<UILabel>().text = _blackSoulInformationList[i].Quantity.ToString("n0");
				_itemBuyList[i].transform.FindChild("Label (Price)").GetComponent<UILabel>().text = "[f0ebdc]" + _blackSoulInformationList[i].Price.ToString("n0");
			}
			break;
		// Red-soul slots are bought with cash, so the red-soul price icon is hidden.
		case GoodsType.RedSoul:
			_redSoulShopButton.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(1.0f, 0.89f, 0.15f);
			_redSoulShopButton.transform.FindChild("Label").GetComponent<UILabel>().effectStyle = UILabel.Effect.Outline;
			_redSoulShopButton.transform.FindChild("Label").GetComponent<UILabel>().effectColor = new Color(0.63f, 0.28f, 0.06f);
			
			for (int i = 0 ; i < _itemBuyList.Count ; ++i)
			{
				_itemBuyList[i].transform.FindChild("Sprite (GoldImg)").GetComponent<UISprite>().spriteName = "Img_RedSoul" + i.ToString();
				_itemBuyList[i].transform.FindChild("Sprite (GoldImg)").GetComponent<UISprite>().MakePixelPerfect();
				_itemBuyList[i].transform.FindChild("Sprite (RedSoul)").gameObject.SetActive(false);
				_itemBuyList[i].transform.FindChild("Label (Num)").GetComponent<UILabel>().text = _redSoulInformationList[i].Quantity.ToString("n0");
				// Cash prices keep their decimals, so 29.99f shows as "$ 29.99".
				_itemBuyList[i].transform.FindChild("Label (Price)").GetComponent<UILabel>().text = "[f0ebdc]$ " + _redSoulInformationList[i].Price.ToString();
			}
			break;
		// Same pack choice as the `Special` tab, but under the sale title.
		case GoodsType.PopupSpecial:
			_popupTitle.gameObject.SetActive(true);
			_inAppTitle.gameObject.SetActive(false);
			
			for (int i = 0 ; i < _itemBuyList.Count ; ++i)
			{
				_itemBuyList[i].gameObject.SetActive(false);
			}
			
			if (int.Parse(DefineManager.Instance().GetDefine(DefineType.UpgradePack).ToString()) == 1)
			{
				_specialPackType = SpecialPackType.SoldOut;
				
				_startPackBuyButton.gameObject.SetActive(false);
				_upgradePackBuyButton.gameObject.SetActive(true);
				_soldoutObject.gameObject.SetActive(true);
			}
			else if (int.Parse(DefineManager.Instance().GetDefine(DefineType.StarterPack).ToString()) == 1)
			{
				_specialPackType = SpecialPackType.UpgradePack;
				
				_startPackBuyButton.gameObject.SetActive(false);
				_upgradePackBuyButton.gameObject.SetActive(true);
			}
			else
			{
				_specialPackType = SpecialPackType.StarterPack;
				
				_startPackBuyButton.gameObject.SetActive(true);
				_upgradePackBuyButton.gameObject.SetActive(false);
			}
			
			break;
		}
		
		// Must run after the switch, because it reads the same `_currentGoodsType`.
		ButtonSprite();
	}
	
	/// <summary>
	/// Sets every tab to the off sprite, then switches the selected one on. `PopupSpecial` has no
	/// case, so every tab stays off for it.
	/// </summary>
	void ButtonSprite ()
	{
		_specialShopButton.normalSprite = "Btn_Category_Off";
		_goldShopButton.normalSprite = "Btn_Category_Off";
		_blackSoulShopButton.normalSprite = "Btn_Category_Off";
		_redSoulShopButton.normalSprite = "Btn_Category_Off";
		
		switch (_currentGoodsType)
		{
		case GoodsType.Special:
			_specialShopButton.normalSprite = "Btn_Category_On";
			break;
		case GoodsType.Gold:
			_goldShopButton.normalSprite = "Btn_Category_On";
			break;
		case GoodsType.BlackSoul:
			_blackSoulShopButton.normalSprite = "Btn_Category_On";
			break;
		case GoodsType.RedSoul:
			_redSoulShopButton.normalSprite = "Btn_Category_On";
			break;
		}
		
		// After the sprite name changes, each background is resized to the new sprite's native
		// size.
		_specialShopButton.transform.FindChild("Background").GetComponent<UISprite>().MakePixelPerfect();
		_goldShopButton.transform.FindChild("Background").GetComponent<UISprite>().MakePixelPerfect();
		_blackSoulShopButton.transform.FindChild("Background").GetComponent<UISprite>().MakePixelPerfect();
		_redSoulShopButton.transform.FindChild("Background").GetComponent<UISprite>().MakePixelPerfect();
	}
	
	/// <summary>
	/// Shared click handler for all eight item buttons. It records the slot, then either starts a
	/// store purchase (packs) or opens a confirmation popup whose callback does the work
	/// (currencies).
	/// </summary>
	void ProcessItemBuyButton (GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		
		// Skips the five characters of `Item_`, so `Item_3` gives 3 and `Item_7` gives 7. Any
		// button named differently makes `int.Parse` throw.
		_selectIndex = int.Parse(sender.name.Substring(5));
		
		switch (_currentGoodsType)
		{
		// Both pack views buy the same way. The product id is saved in PlayerPrefs before the
		// store call so AndroidInAppComplete can tell later which product finished. For `SoldOut`
		// neither branch matches, so no purchase starts.
		case GoodsType.Special:
		case GoodsType.PopupSpecial:
			if (_specialPackType == SpecialPackType.StarterPack)
			{
				Debug.Log("ProcessItemBuyButton " + sender + " SpecialPackType.StarterPack");
				PlayerPrefs.SetString("inapp_id", "bw_sp_000");
				NAndroidHandler.Instance.BuyCash("bw_sp_000");
			}
			else if (_specialPackType == SpecialPackType.UpgradePack)
			{
				Debug.Log("ProcessItemBuyButton " + sender + " SpecialPackType.UpgradePack");
				PlayerPrefs.SetString("inapp_id", "bw_sp_001");
				NAndroidHandler.Instance.BuyCash("bw_sp_001");
			}
			
			if (_currentScene == CurrentScene.MenuScene)
			{
				_menuSceneManager._progressObject.SetActive (true);
			}
		
			break;
		case GoodsType.Gold:
			// The value from GetRedSoul is XORed with `Constants.davinci` before it is compared
			// with the price.
			if (_goldInformationList[_selectIndex].Price > (GameInformationStorage.GetSharedInstance().GetRedSoul() ^ Constants.davinci))
			{
				// The popup's callback is EnoughRedSoul, which reopens the shop on the red-soul
				// tab.
				_popupManager.SetPopupType(PopupManager.PopupType.EnoughRedSoul, EnoughRedSoul, string.Empty, string.Empty, null, null, null);
			}
			else
			{
				// The exchange itself runs only when the popup confirms and calls BuyGold. The
				// popup gets the price first and then the quantity.
				_popupManager.SetPopupType(PopupManager.PopupType.BuyGold, BuyGold, _goldInformationList[_selectIndex].Price.ToString("n0"), _goldInformationList[_selectIndex].Quantity.ToString("n0"), null, null, null);
			}
			break;
		case GoodsType.BlackSoul:
			if (_blackSoulInformationList[_selectIndex].Price > (GameInformationStorage.GetSharedInstance().GetRedSoul() ^ Constants.davinci))
			{
				_popupManager.SetPopupType(PopupManager.PopupType.EnoughRedSoul, EnoughRedSoul, string.Empty, string.Empty, null, null, null);
			}
			else
			{
				_popupManager.SetPopupType(PopupManager.PopupType.BuyBlackSoul, BuyBlackSoul, _blackSoulInformationList[_selectIndex].Price.ToString("n0"), _blackSoulInformationList[_selectIndex].Quantity.ToString("n0"), null, null, null);
			}
			break;
		case GoodsType.RedSoul:
			// Red souls need no balance check. Here the popup gets the quantity first and then the
			// cash price, the reverse of the gold and black-soul popups.
			_popupManager.SetPopupType(PopupManager.PopupType.BuyRedSoul, BuyRedSoul, _redSoulInformationList[_selectIndex].Quantity.ToString("n0"), "$ " + _redSoulInformationList[_selectIndex].Price.ToString(), null, null, null);
			break;
		}
	}
	
	/// <summary>
	/// Switches the panel to the red-soul tab through Open, which also refreshes labels and
	/// re-registers the store callbacks.
	/// </summary>
	void EnoughRedSoul (object obj)
	{
		Open (GoodsType.RedSoul, _popupManager, _currentScene);
	}
	
	void BuySpecialPack (object obj)
	{
	}
	
	/// <summary>
	/// Runs when the gold purchase popup confirms. All buy buttons are disabled until the exchange
	/// finishes, so the slot in `_selectIndex` cannot change in the meantime.
	/// </summary>
	void BuyGold (object obj)
	{
		for (int i = 0 ; i < _itemBuyList.Count ; ++i)
		{
			_itemBuyList[i].isEnabled = false;
		}

		_startPackBuyButton.isEnabled = false;
		_upgradePackBuyButton.isEnabled = false;
		
		// When the guest-mode define reads "false", the server must approve the exchange first. In
		// guest mode the exchange is applied locally at once.
		if (DefineManager.Instance().GetDefine(DefineType.GuestMode).ToString() == "false")
		{
			// Gold exchanges send the slot index as the exchange type, 0 to 5. BuyBlackSoul sends
			// the slot plus 6.
			WebServerManagerInstance.Instance().AsyncProcess(() => {
				return new WebProtocol.ToServer.Exchange() {
					type = (WebProtocol.ToServer.Exchange.ExchangeType)_selectIndex
				};
			}, (WebProtocol.Response res) => {
				WebProtocol.ToClient.Exchange pac = res as WebProtocol.ToClient.Exchange;

				// A reply code of 0 means approved. Any other code leaves the balances unchanged
				// and re-enables the buttons so the player can try again.
				if (pac.code == 0)
				{
					SaveGold();
				}
				else
				{
					_popupManager.SetPopupType(PopupManager.PopupType.FailPayment, null, string.Empty, string.Empty, null, null, null);
					for (int i = 0 ; i < _itemBuyList.Count ; ++i)
					{
						_itemBuyList[i].isEnabled = true;
					}

					_startPackBuyButton.isEnabled = true;
					_upgradePackBuyButton.isEnabled = true;
				}
			});
		}
		else
		{
			SaveGold();
		}
	}
	
	/// <summary>
	/// Applies a gold exchange for the slot in `_selectIndex`, both after server approval and
	/// directly in guest mode.
	/// </summary>
	void SaveGold ()
	{
		// The float price is cast to int, so 110.00f deducts 110 red souls.
		GameInformationStorage.GetSharedInstance().UseRedSoul((int)_goldInformationList[_selectIndex].Price);
		
		GameInformationStorage.GetSharedInstance().AddGold(_goldInformationList[_selectIndex].Quantity);
		
		// Re-enables the buttons disabled in BuyGold.
		for (int i = 0 ; i < _itemBuyList.Count ; ++i)
		{
			_itemBuyList[i].isEnabled = true;
		}

		_startPackBuyButton.isEnabled = true;
		_upgradePackBuyButton.isEnabled = true;
		
		// Menu-scene only: refreshes the currency labels and sends an analytics event that names
		// the slot.
		if (_currentScene == CurrentScene.MenuScene)
		{
			_menuSceneManager.RefreshLabel();
			
			EventHitBuilder eventHitBuilder = new EventHitBuilder();
			eventHitBuilder.SetEventCategory("GoodsShop");
			eventHitBuilder.SetEventAction("BuyGold");
			eventHitBuilder.SetEventLabel("selectIndex : " + _selectIndex.ToString());
			
			_menuSceneManager._googleAnalytics.LogEvent(eventHitBuilder);
		}
	}
	
	/// <summary>
	/// Same flow as BuyGold, but for black souls.
	/// </summary>
	void BuyBlackSoul (object obj)
	{
		for (int i = 0 ; i < _itemBuyList.Count ; ++i)
		{
			_itemBuyList[i].isEnabled = false;
		}

		_startPackBuyButton.isEnabled = false;
		_upgradePackBuyButton.isEnabled = false;

		if (DefineManager.Instance().GetDefine(DefineType.GuestMode).ToString() == "false")
		{
			// The cast binds to `_selectIndex` before 6 is added, so black-soul slots 0 to 5 send
			// exchange types 6 to 11.
			WebServerManagerInstance.Instance().AsyncProcess(() => {
				return new WebProtocol.ToServer.Exchange() {
					type = (WebProtocol.ToServer.Exchange.ExchangeType)_selectIndex + 6
				};
			}, (WebProtocol.Response res) => {
				WebProtocol.ToClient.Exchange pac = res as WebProtocol.ToClient.Exchange;

				if (pac.code == 0)
				{
					SaveBlackSoul();
				}
				else
				{
					for (int i = 0 ; i < _itemBuyList.Count ; ++i)
					{
						_itemBuyList[i].isEnabled = true;
					}

					_startPackBuyButton.isEnabled = true;
					_upgradePackBuyButton.isEnabled = true;

					_popupManager.SetPopupType(PopupManager.PopupType.FailPayment, null, string.Empty, string.Empty, null, null, null);
				}
			});
		}
		else
		{
			SaveBlackSoul();
		}
	}
	
	/// <summary>
	/// Applies a black-soul exchange: deducts red souls for the chosen slot and adds its black-soul
	/// quantity, then does the same re-enable and menu-scene follow-up as SaveGold.
	/// </summary>
	void SaveBlackSoul ()
	{
		GameInformationStorage.GetSharedInstance().UseRedSoul((int)_goldInformationList[_selectIndex].Price);
		
		GameInformationStorage.GetSharedInstance().AddBlackSoul(_blackSoulInformationList[_selectIndex].Quantity);
		
		for (int i = 0 ; i < _itemBuyList.Count ; ++i)
		{
			_itemBuyList[i].isEnabled = true;
		}

		_startPackBuyButton.isEnabled = true;
		_upgradePackBuyButton.isEnabled = true;

		if (_currentScene == CurrentScene.MenuScene)
		{
			_menuSceneManager.RefreshLabel();
			
			EventHitBuilder eventHitBuilder = new EventHitBuilder();
			eventHitBuilder.SetEventCategory("GoodsShop");
			eventHitBuilder.SetEventAction("BuyBlackSoul");
			eventHitBuilder.SetEventLabel("selectIndex : " + _selectIndex.ToString());
			
			_menuSceneManager._googleAnalytics.LogEvent(eventHitBuilder);
		}
	}
	
	/// <summary>
	/// Runs when the red-soul popup confirms, and starts a store purchase. The result comes back
	/// through AndroidInAppComplete or AndroidInAppError.
	/// </summary>
	void BuyRedSoul (object obj)
	{
		string strId;
		Debug.Log (_selectIndex + " BuyRedSoul : " + "bw_redsoul_00" + (5 - _selectIndex));
		
		// Product numbers run opposite to the slots: slot 0 (10 red souls) gives `bw_redsoul_005`,
		// and slot 5 (1500) gives `bw_redsoul_000`. This concatenation works only while
		// `_selectIndex` is 0 to 5.
		strId = "bw_redsoul_00" + (5 - _selectIndex);
		// Saved so the completion callback, which gets no product id, knows what was bought.
		PlayerPrefs.SetString("inapp_id", strId);
		NAndroidHandler.Instance.BuyCash(strId);
	}
	
	/// <summary>
	/// Store success callback. It reads the product saved in PlayerPrefs and passes it on only if
	/// it is one of the eight known ids.
	/// </summary>
	public void AndroidInAppComplete()
	{
		Debug.Log("AndroidInAppComplete : " + PlayerPrefs.GetString("inapp_id"));
		
		if(PlayerPrefs.GetString("inapp_id") == "bw_redsoul_000")
		{
			In_App_CompleteDelegate("bw_redsoul_000");
		}
		else if(PlayerPrefs.GetString("inapp_id") == "bw_redsoul_001")
		{
			In_App_CompleteDelegate("bw_redsoul_001");
		}
		else if(PlayerPrefs.GetString("inapp_id") == "bw_redsoul_002")
		{
			In_App_CompleteDelegate("bw_redsoul_002");
		}
		else if(PlayerPrefs.GetString("inapp_id") == "bw_redsoul_003")
		{
			In_App_CompleteDelegate("bw_redsoul_003");
		}
		else if(PlayerPrefs.GetString("inapp_id") == "bw_redsoul_004")
		{
			In_App_CompleteDelegate("bw_redsoul_004");
		}
		else if(PlayerPrefs.GetString("inapp_id") == "bw_redsoul_005")
		{
			In_App_CompleteDelegate("bw_redsoul_005");
		}
		else if(PlayerPrefs.GetString("inapp_id") == "bw_sp_000")
		{
			In_App_CompleteDelegate("bw_sp_000");
		}
		else if(PlayerPrefs.GetString("inapp_id") == "bw_sp_001")
		{
			In_App_CompleteDelegate("bw_sp_001");
		}
		
		// The saved id is removed whether or not it matched, so a later completion without a new
		// purchase does nothing.
		PlayerPrefs.DeleteKey("inapp_id");
	}
	
	/// <summary>
	/// Only the message is passed on; `status` is ignored.
	/// </summary>
	public void AndroidInAppError(string status, string message)
	{
		In_App_CanceldDelegate(message);
	}
	
	/// <summary>
	/// Grants the purchased product, saves the pack flags, refreshes the UI and shows the matching
	/// success popup. It is reached from the store callback and from the iOS receipt path.
	/// </summary>
	public void In_App_CompleteDelegate(string strId)
	{
		// Defaults to the red-soul kind. Only the two pack cases change it, and the final popup is
		// chosen from it.
		_completeletType = SpecialPackType.RedSoul;
		
		string str = string.Empty;
		
		switch (strId)
		{
		// Each red-soul id grants the amount of the table slot the reverse formula came from;
		// `str` is that amount as shown in the popup.
		case "bw_redsoul_000": // 1500
			GameInformationStorage.GetSharedInstance().AddRedSoul(1500);
			str = "1500";
			break;
		case "bw_redsoul_001": // 700
			GameInformationStorage.GetSharedInstance().AddRedSoul(700);
			str = "700";
			break;
		case "bw_redsoul_002": // 390
			GameInformationStorage.GetSharedInstance().AddRedSoul(390);
			str = "390";
			break;
		case "bw_redsoul_003": // 120
			GameInformationStorage.GetSharedInstance().AddRedSoul(120);
			str = "120";
			break;
		case "bw_redsoul_004": // 55
			GameInformationStorage.GetSharedInstance().AddRedSoul(55);
			str = "55";
			break;
		case "bw_redsoul_005": // 10
			GameInformationStorage.GetSharedInstance().AddRedSoul(10);
			str = "10";
			break;
		// The starter pack rewrites four saved define strings directly: both weapon lists, the
		// angel list and the misc list, each with set slots raised.
		case "bw_sp_000": // Starter pack
			_completeletType = SpecialPackType.StarterPack;
			
			string strAmosWeaponEquipment = string.Empty;

			// Builds "a, b, c, ...," followed by the equipped index. Every level is zero-padded to
			// four digits with "{0:0000}", so 5 becomes "0005".
			for (int i = 0 ; i < GameInformationStorage.GetSharedInstance().GetWeaponList(CharacterType.AMOS).Count ; ++i)
			{
				// Only weapon slot 3 gets the +300 levels.
				if (i == 3)
				{
					int lv = GameInformationStorage.GetSharedInstance().GetWeaponList(CharacterType.AMOS)[3] + 300;

					// Sums above 1000 get one more level; for example 750 becomes 1050 and then
					// 1051, written as "1051".
					if (lv > 1000)
					{
						lv += 1;
					}

					strAmosWeaponEquipment += string.Format ("{0:0000}", lv);
				}
				else
				{
					strAmosWeaponEquipment += string.Format ("{0:0000}", GameInformationStorage.GetSharedInstance().GetWeaponList(CharacterType.AMOS)[i]);
				}
				strAmosWeaponEquipment += ", ";
			}
			
			// In the menu scene the equipped slot is written as 3, matching the
			// `SetCharacterEquipment` calls below. In other scenes the current equipment is kept.
			if (_currentScene == CurrentScene.MenuScene)
			{
				strAmosWeaponEquipment += "3";
			}
			else
			{
				strAmosWeaponEquipment += GameInformationStorage.GetSharedInstance().GetEquipmentWeapon(CharacterType.AMOS);
			}
			
			DefineManager.Instance().SetDefine(DefineType.WeaponAmos, strAmosWeaponEquipment);
			
			string strAndraWeaponEquipment = string.Empty;

			for (int i = 0 ; i < GameInformationStorage.GetSharedInstance().GetWeaponList(CharacterType.ANDRA).Count ; ++i)
			{
				if (i == 3)
				{
					int lv = GameInformationStorage.GetSharedInstance().GetWeaponList(CharacterType.ANDRA)[3] + 300;

					if (lv > 1000)
					{
						lv += 1;
					}

					strAndraWeaponEquipment += string.Format ("{0:0000}", lv);
				}
				else
				{
					strAndraWeaponEquipment += string.Format ("{0:0000}", GameInformationStorage.GetSharedInstance().GetWeaponList(CharacterType.ANDRA)[i]);
				}
				strAndraWeaponEquipment += ", ";
			}
			
			if (_currentScene == CurrentScene.MenuScene)
			{
				strAndraWeaponEquipment += "3";
			}
			else
			{
				strAndraWeaponEquipment += GameInformationStorage.GetSharedInstance().GetEquipmentWeapon(CharacterType.ANDRA);
			}
			
			DefineManager.Instance().SetDefine(DefineType.WeaponAndra, strAndraWeaponEquipment);
			
			// Angel levels are written unpadded, and slot 3 gets +300 capped at 999; for example
			// 800 becomes 1100 and is capped to 999.
			string strAngelEquipment = string.Empty;
			for (int i = 0 ; i < GameInformationStorage.GetSharedInstance().GetAngelList().Count ; ++i)
			{
				if (i == 3)
				{
					int lv = GameInformationStorage.GetSharedInstance().GetAngelList()[3] + 300;
					lv = (lv >= 999) ? 999 : lv;
					strAngelEquipment += lv.ToString();
				}
				else
				{
					strAngelEquipment += GameInformationStorage.GetSharedInstance().GetAngelList()[i].ToString();
				}
				strAngelEquipment += ", ";
			}
			
			if (_currentScene == CurrentScene.MenuScene)
			{
				strAngelEquipment += "3";
			}
			else
			{
				strAngelEquipment += GameInformationStorage.GetSharedInstance().GetEquipmentAngel();
			}

			DefineManager.Instance().SetDefine(DefineType.Angel, strAngelEquipment);
			
			string strPotionEquipment = string.Empty;
			// Misc slot 0 gets +3 and slot 1 gets +1, which match the labels potion x 3 and holy
			// grail x 1. The others are copied unchanged.
			for (int i = 0 ; i < GameInformationStorage.GetSharedInstance().GetMiscList().Count ; ++i)
			{
				if (i == 0)
				{
					strPotionEquipment += (GameInformationStorage.GetSharedInstance().GetMiscList()[i] + 3).ToString();
				}
				else if (i == 1)
				{
					strPotionEquipment += (GameInformationStorage.GetSharedInstance().GetMiscList()[i] + 1).ToString();
				}
				else
				{
					strPotionEquipment += GameInformationStorage.GetSharedInstance().GetMiscList()[i].ToString();
				}
				
				// The separator is added only for indices 0 to 8, so a ten-entry list ends without
				// a trailing ", ".
				if (i < 9)
				{
					strPotionEquipment += ", ";
				}
			}
			
			// Equips slot 3 of weapons and angels through the menu manager. This runs whatever the
			// scene.
			_menuSceneManager.SetCharacterEquipment(ItemShopType.Weapon, 3);
			_menuSceneManager.SetCharacterEquipment(ItemShopType.Angel, 3);
			
			DefineManager.Instance().SetDefine(DefineType.Potion, strPotionEquipment);
			
			str = "Starter Pack";
			// Marking the starter pack as owned makes SetShopInfo offer the upgrade pack next.
			DefineManager.Instance().SetDefine(DefineType.StarterPack, 1);
			
			break;
		case "bw_sp_001": // Upgrade Pack
			// Marking the upgrade pack as owned makes SetShopInfo show the sold-out state. The
			// amounts added below match the fixed labels set in SetLanguage.
			DefineManager.Instance().SetDefine(DefineType.UpgradePack, 1);
			
			_completeletType = SpecialPackType.UpgradePack;
			
			GameInformationStorage.GetSharedInstance().AddGold(40000);
			GameInformationStorage.GetSharedInstance().AddBlackSoul(40000);
			GameInformationStorage.GetSharedInstance().AddRedSoul(150);
			
			str = "Upgrade Pack";
			// Redraws at once, so the sold-out overlay appears behind the success popup.
			SetShopInfo();
			
			break;
		}
		
		// Runs after every product branch, so the storage reloads data after any define strings
		// were rewritten above.
		GameInformationStorage.GetSharedInstance().ReloadData();
		// In the menu scene it refreshes item and currency labels, hides the purchase progress
		// indicator, and logs the product id.
		if (_currentScene == CurrentScene.MenuScene)
		{
			_menuSceneManager._itemShopPanelManager.SetItemInfo();
			_menuSceneManager.RefreshLabel();
			_menuSceneManager._progressObject.SetActive(false);
			
			EventHitBuilder eventHitBuilder = new EventHitBuilder();
			eventHitBuilder.SetEventCategory("InAppComplete");
			eventHitBuilder.SetEventAction("BuyItem");
			eventHitBuilder.SetEventLabel(strId);
			
			_menuSceneManager._googleAnalytics.LogEvent(eventHitBuilder);
		}
		
		// The starter pack's popup leads to UnlockPopup. The upgrade pack and red souls lead to
		// PaymentOff.
		if (_completeletType == SpecialPackType.StarterPack)
		{
			_popupManager.SetPopupType(PopupManager.PopupType.SuccessBuyStarterPack, UnlockPopup, str, string.Empty, gameObject, null, null);
		}
		else if (_completeletType == SpecialPackType.UpgradePack)
		{
			_popupManager.SetPopupType(PopupManager.PopupType.SuccessBuyUpgradePack, PaymentOff, str, string.Empty, gameObject, null, null);
		}
		else if (_completeletType == SpecialPackType.RedSoul)
		{
			_popupManager.SetPopupType(PopupManager.PopupType.SuccessBuyResSoul, PaymentOff, str, string.Empty, gameObject, null, null);
		}
		
		// Set to "true" on the first completed purchase and left as is after that.
		if (!DefineManager.Instance().IsDefine(DefineType.CashWarrior))
		{
			DefineManager.Instance().SetDefine(DefineType.CashWarrior, "true");
		}
	}
	
	/// <summary>
	/// Called when the starter-pack success popup closes. It clears the payment flag and hides the
	/// progress indicator, then redraws the panel, which now offers the upgrade pack.
	/// </summary>
	void UnlockPopup (object sender)
	{
		StartCoroutine("UnlockPopupCoroutine");
		GameInformationStorage.GetSharedInstance().SetPayMent(false);
		_menuSceneManager._progressObject.SetActive(false);
		SetShopInfo();
	}
	
	/// <summary>
	/// Requests the special-item unlock popup only after the next fixed update. So the request is
	/// made after UnlockPopup has returned, not from inside the popup callback.
	/// </summary>
	IEnumerator UnlockPopupCoroutine ()
	{
		yield return new WaitForFixedUpdate();
		_popupManager.SetPopupType(PopupManager.PopupType.SpecialItemUnlock, null, string.Empty, string.Empty, null, null, null);
	}
	
	/// <summary>
	/// Shared close callback for the success and failure popups. It clears the payment flag and
	/// redraws the current tab.
	/// </summary>
	void PaymentOff (object sender)
	{
		GameInformationStorage.GetSharedInstance().SetPayMent(false);
		SetShopInfo();
	}
	
	/// <summary>
	/// Store error path, reached from AndroidInAppError. It hides the menu progress indicator and
	/// shows the failure popup.
	/// </summary>
	void In_App_CanceldDelegate(string str)
	{
		Debug.Log("In_App_CanceldDelegate : " + str);
		
		if (_currentScene == CurrentScene.MenuScene)
		{
			_menuSceneManager._progressObject.SetActive(false);
		}
		
		_popupManager.SetPopupType(PopupManager.PopupType.FailPayment, PaymentOff, string.Empty, string.Empty, null, null, null);
	}
	
	/// <summary>
	/// Same handling as In_App_CanceldDelegate, but logged under a different name.
	/// </summary>
	public void In_App_FailedDelegate(string strId)
	{
		Debug.Log("In_App_FailedDelegate : " + strId);
		
		if (_currentScene == CurrentScene.MenuScene)
		{
			_menuSceneManager._progressObject.SetActive(false);
		}

		_popupManager.SetPopupType(PopupManager.PopupType.FailPayment, PaymentOff, string.Empty, string.Empty, null, null, null);
	}
	
	public void InAppSuccess()
	{
	}
	
	public void InAppError(string message)
	{
	}
	
	/// <summary>
	/// Each tab handler switches the type and redraws. Unlike Open, it does not refresh labels or
	/// re-enable buttons.
	/// </summary>
	void ProcessSpecialShopButton (GameObject go)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		_currentGoodsType = GoodsType.Special;
		SetShopInfo();
	}
	
	void ProcessGoldShopButton (GameObject go)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		_currentGoodsType = GoodsType.Gold;
		SetShopInfo();
	}
	
	void ProcessBlackSoulShopButton (GameObject go)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		_currentGoodsType = GoodsType.BlackSoul;
		SetShopInfo();
	}
	
	void ProcessRedSoulShopButton (GameObject go)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		_currentGoodsType = GoodsType.RedSoul;
		SetShopInfo();
	}
	
	/// <summary>
	/// True from Open until the panel is closed by either close path.
	/// </summary>
	bool _isActive = false;
	public bool IsActive()
	{
		return _isActive;
	}
	
	/// <summary>
	/// Hides the panel without the sound or scene-specific steps of ProcessCloseButton.
	/// </summary>
	public void Close ()
	{
		_isActive = false;
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Kind of the last completed purchase. It picks the success popup at the end of
	/// `In_App_CompleteDelegate`.
	/// </summary>
	SpecialPackType _completeletType;
	
	/// <summary>
	/// Turns `_selectIndex` into a product id and, when online, sends it with the receipt to the
	/// server, granting the product only on code 0. In guest mode it grants the product without a
	/// server check.
	/// </summary>
	void VerifyReceiptIOS(string productReceipt)
	{
		if (DefineManager.Instance().GetDefine(DefineType.GuestMode).ToString() == "false")
		{
			WebServerManagerInstance.Instance().AsyncProcess(() => {
				WebProtocol.ToServer.PurchaseIOS pac = new WebProtocol.ToServer.PurchaseIOS();
				
				// Slots 0 to 5 map to red-soul ids in reverse order, as in BuyRedSoul.
				if (_selectIndex < 6)
				{
					pac.product_id = "bw_redsoul_00" + (5 - _selectIndex);
				}
				else
				{
					// Pack slots map by offset: `Item_6` gives `bw_sp_000` (starter) and `Item_7`
					// gives `bw_sp_001` (upgrade).
					pac.product_id = "bw_sp_00" + (_selectIndex - 6);
				}
				
				pac.receipt = productReceipt;
				
				return pac;
			}, (WebProtocol.Response res) => {
				WebProtocol.ToClient.PurchaseIOS pac = res as WebProtocol.ToClient.PurchaseIOS;
				
				Debug.Log("WebProtocol.ToClient.PurchaseIOS : " + pac.code);
				// On approval the id is rebuilt from the same `_selectIndex`, so the slot must not
				// change while the request is pending.
				if (pac.code == 0)
				{
					string strId;
					
					if (_selectIndex < 6)
					{
						strId = "bw_redsoul_00" + (5 - _selectIndex);
					}
					else
					{
						strId = "bw_sp_00" + (_selectIndex - 6);
					}
					
					In_App_CompleteDelegate(strId);
				}
				else
				{
					if (_currentScene == CurrentScene.MenuScene)
					{
						_menuSceneManager._progressObject.SetActive(false);
					}
					_popupManager.SetPopupType(PopupManager.PopupType.FailPayment, null, string.Empty, string.Empty, null, null, null);
				}
			});
		}
		else
		{
			// The guest path builds the same id and grants the product at once.
			string strId;
			
			if (_selectIndex < 6)
			{
				strId = "bw_redsoul_00" + (5 - _selectIndex);
			}
			else
			{
				strId = "bw_sp_00" + (_selectIndex - 6);
			}
			
			In_App_CompleteDelegate(strId);
		}
	}
}
