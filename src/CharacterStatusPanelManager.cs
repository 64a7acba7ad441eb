using UnityEngine;

/// <summary>
/// Overlay with the shown hero's stats as GameInformationStorage last computed them (ReloadData
/// after any purchase or equip), read again on every Open.
/// </summary>
public class CharacterStatusPanelManager : MonoBehaviour
{
	bool _isActive;

	void Awake()
	{
		UIEventListener.Get(transform.FindChild("Button (close)").gameObject).onClick += ProcessCloseButton;
	}

	public void Open()
	{
		CharacterType type = GameInformationStorage.GetSharedInstance().GetCurrentCharacterType();
		CharacterInformation info = GameInformationStorage.GetSharedInstance().GetCharacterInfo(type);

		transform.FindChild("Label (Status)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(16);
		transform.FindChild("Label (Name)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(type == CharacterType.AMOS ? 20 : 21);
		SetStat("Attack", 71, info.nAttack.ToString());
		SetStat("HP", 72, info.nHP.ToString());
		SetStat("Critical", 73, info.nCritical + "%");
		SetStat("CriticalDamage", 74, info.nCriticalDamage + "%");
		SetStat("Evasion", 75, info.nEvasion + "%");

		_isActive = true;
		gameObject.SetActive(true);
	}

	void SetStat(string name, int label, string value)
	{
		transform.FindChild(name + "/Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(label);
		transform.FindChild(name + "/Label (Value)").GetComponent<UILabel>().text = value;
	}

	public bool IsActive()
	{
		return _isActive;
	}

	public void Close()
	{
		_isActive = false;
		gameObject.SetActive(false);
	}

	void ProcessCloseButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		Close();
	}
}
