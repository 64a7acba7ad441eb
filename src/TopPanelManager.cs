using UnityEngine;

/// <summary>
/// The menu's top bar: the gold, black-soul and red-soul balances, and a button beside each that
/// opens the goods shop on that tab.
/// </summary>
public class TopPanelManager : MonoBehaviour
{
	UILabel _goldLabel;
	UILabel _blackSoulLabel;
	UILabel _redSoulLabel;

	void Awake()
	{
		_goldLabel = transform.FindChild("Label (Gold)").GetComponent<UILabel>();
		_blackSoulLabel = transform.FindChild("Label (BlackSoul)").GetComponent<UILabel>();
		_redSoulLabel = transform.FindChild("Label (RedSoul)").GetComponent<UILabel>();

		UIEventListener.Get(transform.FindChild("Button (Gold)").gameObject).onClick += ProcessGoldButton;
		UIEventListener.Get(transform.FindChild("Button (BlackSoul)").gameObject).onClick += ProcessBlackSoulButton;
		UIEventListener.Get(transform.FindChild("Button (RedSoul)").gameObject).onClick += ProcessRedSoulButton;
	}

	void Start()
	{
		RefreshGoodsLabel();
	}

	/// <summary>
	/// The stored balances are kept XORed with Constants.davinci.
	/// </summary>
	public void RefreshGoodsLabel()
	{
		_goldLabel.text = (GameInformationStorage.GetSharedInstance().GetGold() ^ Constants.davinci).ToString("n0");
		_blackSoulLabel.text = (GameInformationStorage.GetSharedInstance().GetBlackSoul() ^ Constants.davinci).ToString("n0");
		_redSoulLabel.text = (GameInformationStorage.GetSharedInstance().GetRedSoul() ^ Constants.davinci).ToString("n0");
	}

	void ProcessGoldButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		MenuSceneManager.Instance().AddGoldButton();
	}

	void ProcessBlackSoulButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		MenuSceneManager.Instance().AddBlackSoulButton();
	}

	void ProcessRedSoulButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		MenuSceneManager.Instance().AddRedSoulButton();
	}
}
