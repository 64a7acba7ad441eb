using UnityEngine;

/// <summary>
/// The dungeon list of the selected difficulty: five dungeons of nine floors each, numbered 1 to
/// 45 as ResultPanelManager counts them (dungeon × 9 + floor + 1). Floors up to the one after the
/// last cleared take a click; the chosen one becomes the selection the battle reads, marked by
/// Eff_Stage, and the menu's start button then starts it.
/// </summary>
public class DungeonSelectPanelManager : MonoBehaviour
{
	const int kDungeonCount = 5;
	const int kFloorCount = 9;

	UIButton[] _floorButtons = new UIButton[kFloorCount];
	UIButton _prevButton;
	UIButton _nextButton;
	int _dungeon;
	int _reachable;

	void Awake()
	{
		for (int i = 0; i < kFloorCount; i++)
		{
			_floorButtons[i] = transform.FindChild("Button (Floor" + i + ")").GetComponent<UIButton>();
			UIEventListener.Get(_floorButtons[i].gameObject).onClick += ProcessFloorButton;
		}
		_prevButton = transform.FindChild("Button (PrevDungeon)").GetComponent<UIButton>();
		_nextButton = transform.FindChild("Button (NextDungeon)").GetComponent<UIButton>();
		UIEventListener.Get(_prevButton.gameObject).onClick += ProcessPrevButton;
		UIEventListener.Get(_nextButton.gameObject).onClick += ProcessNextButton;
	}

	/// <summary>
	/// Opens on the newest reachable floor and selects it, so start plays the next stage to clear.
	/// </summary>
	public void Open()
	{
		GameInformationStorage gis = GameInformationStorage.GetSharedInstance();
		_reachable = Mathf.Min(gis.GetClearDungeonStageIndex((int)gis.GetSelectedDungeonType()) + 1, kDungeonCount * kFloorCount);
		gameObject.SetActive(true);
		transform.FindChild("Eff_Stage").gameObject.SetActive(true);
		Select((_reachable - 1) / kFloorCount, (_reachable - 1) % kFloorCount);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	public void SetLanguage()
	{
		transform.FindChild("Label (Title)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(173);
		transform.FindChild("Label (Dungeon)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(127 + _dungeon);
		for (int i = 0; i < kFloorCount; i++)
			_floorButtons[i].transform.FindChild("Label").GetComponent<UILabel>().text = (i + 1) + " F";
	}

	void ShowDungeon(int dungeon)
	{
		_dungeon = dungeon;
		SetLanguage();
		for (int i = 0; i < kFloorCount; i++)
			_floorButtons[i].isEnabled = _dungeon * kFloorCount + i < _reachable;
		_prevButton.isEnabled = _dungeon > 0;
		_nextButton.isEnabled = (_dungeon + 1) * kFloorCount < _reachable;
	}

	void Select(int dungeon, int floor)
	{
		GameInformationStorage gis = GameInformationStorage.GetSharedInstance();
		ShowDungeon(dungeon);
		gis.SetGameType(Constants.GAME_TYPE.STAGEGAME);
		gis.SetSelectedDungeonStage(dungeon);
		gis.SetSelectedDungeonIndex(floor);
		gis.SetCurrentDungeonForDifficulty((int)gis.GetSelectedDungeonType(), dungeon);
		gis.SetCurrentStageForDifficulty((int)gis.GetSelectedDungeonType(), dungeon * kFloorCount + floor + 1);
		transform.FindChild("Eff_Stage").localPosition = _floorButtons[floor].transform.localPosition;
		UIEffect.GetSharedInstance().SetSelectDungeonEffect((int)gis.GetSelectedDungeonType(), dungeon, floor);
	}

	void ProcessFloorButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		Select(_dungeon, System.Array.IndexOf(_floorButtons, sender.GetComponent<UIButton>()));
	}

	void ProcessPrevButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		ShowDungeon(_dungeon - 1);
	}

	void ProcessNextButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		ShowDungeon(_dungeon + 1);
	}
}
