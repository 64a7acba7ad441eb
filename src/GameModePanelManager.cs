using UnityEngine;

/// <summary>
/// The game-mode choice, added at run time to the scene's GameModeSelect object. A mode button
/// sets the game type and hands over to the menu's matching view (dungeon list, or the difficulty
/// list for wave mode and time attack), from which the menu's start button starts the game.
/// </summary>
public class GameModePanelManager : MonoBehaviour
{
	void Awake()
	{
		UIEventListener.Get(transform.FindChild("Button (Dungeon)").gameObject).onClick += ProcessDungeonButton;
		UIEventListener.Get(transform.FindChild("Button (Wave)").gameObject).onClick += ProcessWaveButton;
		UIEventListener.Get(transform.FindChild("Button (TimeAttack)").gameObject).onClick += ProcessTimeAttackButton;
	}

	public void Open()
	{
		transform.FindChild("Label (Title)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(175);
		transform.FindChild("Button (Dungeon)/Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(126);
		transform.FindChild("Button (Wave)/Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(133);
		transform.FindChild("Button (Wave)/Label (Info)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(217);
		transform.FindChild("Button (TimeAttack)/Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(134);
		transform.FindChild("Button (TimeAttack)/Label (Info)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(218);
		gameObject.SetActive(true);
	}

	void ProcessDungeonButton(GameObject sender)
	{
		Choose(Constants.GAME_TYPE.STAGEGAME);
		MenuSceneManager.Instance().OpenDungeonType();
	}

	void ProcessWaveButton(GameObject sender)
	{
		Choose(Constants.GAME_TYPE.WAVEGAME);
		MenuSceneManager.Instance().OpenGameWaveSelecte();
	}

	void ProcessTimeAttackButton(GameObject sender)
	{
		Choose(Constants.GAME_TYPE.TIMEATTACK);
		MenuSceneManager.Instance().OpenTimeAttackSelecte();
	}

	void Choose(Constants.GAME_TYPE type)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		GameInformationStorage.GetSharedInstance().SetGameType(type);
		gameObject.SetActive(false);
	}
}
