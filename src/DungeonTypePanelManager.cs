using UnityEngine;

/// <summary>
/// The difficulty list shown under the dungeon anchor for every game type. Only the difficulties
/// that DungeonOpen has opened (0 = Easy, 1 = Normal too, 2 = all) take a click. A click selects
/// the difficulty; in the stage game it moves on to the dungeon list, while wave and time attack
/// start from the menu's start button.
/// </summary>
public class DungeonTypePanelManager : MonoBehaviour
{
	static readonly string[] _typeNames = { "Easy", "Normal", "Hard" };
	UIButton[] _typeButtons = new UIButton[3];

	void Awake()
	{
		for (int i = 0; i < _typeButtons.Length; i++)
		{
			_typeButtons[i] = transform.FindChild("Button (" + _typeNames[i] + ")").GetComponent<UIButton>();
			UIEventListener.Get(_typeButtons[i].gameObject).onClick += ProcessTypeButton;
		}
	}

	public void Open()
	{
		GameInformationStorage gis = GameInformationStorage.GetSharedInstance();
		int openCount = (int)DefineManager.Instance().GetDefine(DefineType.DungeonOpen);
		// The saved progress (the next dungeon to clear, 1 to 45) is handed into the storage's
		// per-difficulty clear count, which the dungeon list and UIEffect's dungeon markers read.
		for (int i = 0; i < _typeButtons.Length; i++)
		{
			gis.SetClearDungeonStageIndex(i, int.Parse(DefineManager.Instance().GetDefine(DefineType.Dungeon_Easy + i) as string) - 1);
			_typeButtons[i].isEnabled = i <= openCount;
		}
		if ((int)gis.GetSelectedDungeonType() > openCount)
			gis.SetSelectedDungeonType(DungeonType.Easy);

		SetLanguage();
		ShowSelection();
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	public void SetLanguage()
	{
		transform.FindChild("Label (Title)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(112);
		for (int i = 0; i < _typeButtons.Length; i++)
			_typeButtons[i].transform.FindChild("Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(109 + i);
	}

	void ShowSelection()
	{
		transform.FindChild("Sprite (Select)").localPosition = _typeButtons[(int)GameInformationStorage.GetSharedInstance().GetSelectedDungeonType()].transform.localPosition;
	}

	void ProcessTypeButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		GameInformationStorage.GetSharedInstance().SetSelectedDungeonType((DungeonType)System.Array.IndexOf(_typeButtons, sender.GetComponent<UIButton>()));
		ShowSelection();
		if (GameInformationStorage.GetSharedInstance().GetGameType() == Constants.GAME_TYPE.STAGEGAME)
			MenuSceneManager.Instance().ProcessOpenDungeonButton(sender);
	}
}
