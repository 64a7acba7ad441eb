/*
 * The skin shop page for the current hero. The Skins*Character define holds the skin's event
 * progress below 1000, 1000 once owned and 2000 while worn. A skin whose progress reached its goal
 * unlocks free, else it is bought for its red-soul price (through the server when signed in); an
 * owned skin is worn or taken off here.
 */
using UnityEngine;

/// <summary>
/// The skin value is read again from the current hero's define on every call, and IsAmos is asked
/// each time, so prices, labels and saves follow whichever hero is current when they run, including
/// when a server reply arrives later.
/// </summary>
public class SkinPanelManager : MonoBehaviour
{
	UIButton _buyButton;

	void Awake()
	{
		_buyButton = transform.FindChild("Button (buy)").GetComponent<UIButton>();
		UIEventListener.Get(_buyButton.gameObject).onClick += ProcessBuyButton;
	}

	public void Open()
	{
		gameObject.SetActive(true);
		SetLanguage();
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	public void SetLanguage()
	{
		transform.FindChild("Label (Title)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(185);
		SetSkinInfo();
	}

	public void SwitchCharacter()
	{
		SetSkinInfo();
	}

	bool IsAmos()
	{
		return GameInformationStorage.GetSharedInstance().GetCurrentCharacterType() == CharacterType.AMOS;
	}

	int GetSkin(bool amos)
	{
		return (int)DefineManager.Instance().GetDefine(amos ? DefineType.SkinsAmosCharacter : DefineType.SkinsAndraCharacter);
	}

	int GetGoal()
	{
		return IsAmos() ? Constants.amosWeaponSkinGoalArr[0] : Constants.andraWeaponSkinGoalArr[0];
	}

	int GetPrice()
	{
		// Progress at or past the goal makes the skin free: with a goal of 30, progress 30 gives
		// price 0, while progress 12 gives the hero's listed price.
		return GetSkin(IsAmos()) >= GetGoal() ? 0 : IsAmos() ? Constants.amosWeaponSkinPriceArr[0] : Constants.andraWeaponSkinPriceArr[0];
	}

	string GetSkinName()
	{
		return ScriptManager.Instance.GetLabel(IsAmos() ? 20 : 21) + " " + ScriptManager.Instance.GetLabel(11);
	}

	void SetSkinInfo()
	{
		int skin = GetSkin(IsAmos());
		transform.FindChild("Label (ItemName)").GetComponent<UILabel>().text = GetSkinName();
		// Progress is capped at the goal for display, so an owned skin stored as 1000 shows the
		// goal over the goal.
		transform.FindChild("Label (Goal)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(84) + " " + Mathf.Min(skin, GetGoal()) + " / " + GetGoal();
		// Owned or worn skins show a dash instead of a price.
		transform.FindChild("Label (price)").GetComponent<UILabel>().text = "[f0ebdc]" + (skin >= 1000 ? "-" : GetPrice().ToString("n0"));
		// The caption follows the highest stage reached: worn, owned, goal reached, else still
		// locked.
		_buyButton.transform.FindChild("Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(skin >= 2000 ? 187 : skin >= 1000 ? 186 : skin >= GetGoal() ? 188 : 93);
	}

	void ProcessBuyButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		int skin = GetSkin(IsAmos());
		MenuSceneManager menuSceneManager = MenuSceneManager.Instance();
		// Owned skins toggle between worn (2000) and owned (1000). A free skin is bought at once
		// with no dialog. Otherwise the confirm dialog calls BuySkin only if the balance covers
		// the price; if it does not, the dialog offers AddRedSoul.
		if (skin >= 1000)
			SaveSkin(skin >= 2000 ? 1000 : 2000);
		else if (GetPrice() == 0)
			BuySkin(null);
		else if (GameInformationStorage.GetSharedInstance().IsHaveRedSoul(GetPrice()))
			menuSceneManager._popupManager.SetPopupType(PopupManager.PopupType.BuySkin, BuySkin, ScriptManager.Instance.GetLabel(IsAmos() ? 20 : 21), GetPrice().ToString("n0"));
		else
			menuSceneManager._popupManager.SetPopupType(PopupManager.PopupType.EnoughRedSoul, menuSceneManager.AddRedSoul, string.Empty, string.Empty);
	}

	void BuySkin(object obj)
	{
		// Signed-in players buy through the server; guests save locally.
		if (DefineManager.Instance().GetDefine(DefineType.GuestMode).ToString() == "false")
		{
			// The button stays disabled until the reply, so a second tap cannot send a second
			// request.
			_buyButton.isEnabled = false;
			WebServerManagerInstance.Instance().AsyncProcess(
				delegate()
				{
					WebProtocol.ToServer.BuySkin protocol = new WebProtocol.ToServer.BuySkin();
					protocol.amos_index = 1;
					// The bought hero is sent as 1000, and the other hero keeps its own value
					// capped at 1000, so a worn 2000 is sent as 1000.
					protocol.amos_progress = IsAmos() ? 1000 : Mathf.Min(1000, GetSkin(true));
					protocol.andra_index = 1;
					protocol.andra_progress = IsAmos() ? Mathf.Min(1000, GetSkin(false)) : 1000;
					return protocol;
				},
				delegate(WebProtocol.Response res)
				{
					_buyButton.isEnabled = true;
					// Only code 0 charges and saves; any other reply leaves the skin and balance
					// unchanged.
					if (res.code == 0)
						SaveSkinShopping();
					else
						MenuSceneManager.Instance()._popupManager.SetPopupType(PopupManager.PopupType.FailedToConnect, null, string.Empty, string.Empty);
				});
		}
		else
		{
			SaveSkinShopping();
		}
	}

	void SaveSkinShopping()
	{
		// The price is worked out again here; a skin unlocked by its goal costs 0, so nothing is
		// spent.
		GameInformationStorage.GetSharedInstance().UseRedSoul(GetPrice());
		SaveSkin(1000);
	}

	void SaveSkin(int skin)
	{
		DefineManager.Instance().SetDefine(IsAmos() ? DefineType.SkinsAmosCharacter : DefineType.SkinsAndraCharacter, skin);
		// Refreshes the menu's labels so the spent balance shows, then redraws this panel.
		MenuSceneManager.Instance().RefreshLabel();
		SetSkinInfo();
	}
}
