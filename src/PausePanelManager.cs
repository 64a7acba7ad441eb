/*
 * Shows the in-stage pause menu. Open marks the panel active, syncs the BGM and SE toggle sprites
 * with AudioManager's current settings, and fills the localized labels. The four button handlers
 * toggle audio, resume play or leave for the menu. Resume restores the time scale kept by
 * GameStageManager and closes the panel. Exit unpauses and goes through the load scene to the
 * menu. IsActive reports the flag that Open and Close set.
 */
using UnityEngine;

public class PausePanelManager : MonoBehaviour
{
    private UILabel _titleLabel;           
    private UILabel _BGMLabel;
    private UILabel _SELabel;

    // 버튼
	UIButton _BGMButton;
	UIButton _SEButton;
	UIButton _resumeButton;
    UILabel _resumeLabel;
	UIButton _playExitButton;
    UILabel _playExitLabel;

	/// <summary>
	/// Set only by Open and Close, and IsActive returns it. It does not follow activation changes
	/// made any other way.
	/// </summary>
	private bool _isActive;

    void Awake()
    {
        _titleLabel = transform.FindChild("Label (Pause)").GetComponent<UILabel>();
        _BGMLabel = transform.FindChild("Label (BGM)").GetComponent<UILabel>();
        _SELabel = transform.FindChild("Label (SE)").GetComponent<UILabel>();

		_BGMButton = transform.FindChild("Button (bgm)").GetComponent<UIButton>();
		_SEButton = transform.FindChild("Button (se)").GetComponent<UIButton>();
		_resumeButton = transform.FindChild("Button (resume)").GetComponent<UIButton>();
        _resumeLabel = transform.FindChild("Button (resume)/Label").GetComponent<UILabel>();
		_playExitButton = transform.FindChild("Button (exit)").GetComponent<UIButton>();
        _playExitLabel = transform.FindChild("Button (exit)/Label").GetComponent<UILabel>();

		UIEventListener.Get(_BGMButton.gameObject).onClick += ProcessSetBGMOnOff;
		UIEventListener.Get(_SEButton.gameObject).onClick += ProcessSEOnButton;
		UIEventListener.Get(_resumeButton.gameObject).onClick += ProcessResumeButton;
		UIEventListener.Get(_playExitButton.gameObject).onClick += ProcessPlayExitButton;
    }

    public void Open()
    {
        _isActive = true;
        gameObject.SetActive(true);

		// The sprites reflect the settings at open time. The toggle handlers keep them in step
		// after that.
		if (AudioManager.GetSharedInstance().IsBGMOn())
		{
			_BGMButton.normalSprite = "Btn_On";
		}
		else
		{
			_BGMButton.normalSprite = "Btn_Off";
		}

		if (AudioManager.GetSharedInstance().IsSEOn())
		{
			_SEButton.normalSprite = "Btn_On";
		}
		else
		{
			_SEButton.normalSprite = "Btn_Off";
		}

        // Labels are refetched from ScriptManager by id on every Open, not once in Awake.
        _titleLabel.text = ScriptManager.Instance.GetLabel(153);
        _BGMLabel.text = ScriptManager.Instance.GetLabel(14);
        _SELabel.text = ScriptManager.Instance.GetLabel(15);
        _resumeLabel.text = ScriptManager.Instance.GetLabel(154);
        _playExitLabel.text = ScriptManager.Instance.GetLabel(155);
    }   

    public void Close()
    {
		_isActive = false;
        gameObject.SetActive(false);
    }

	private void ProcessSetBGMOnOff(GameObject go)
    {
        AudioManager.GetSharedInstance().PlaySoundWithName("button");

		// Turning BGM off stops every track at once. Turning it on restarts the in-game track by
		// name, whatever was playing before.
		if (AudioManager.GetSharedInstance().IsBGMOn())
		{
			AudioManager.GetSharedInstance().SetBGMOn(false);
			AudioManager.GetSharedInstance().StopAllBGM();
			_BGMButton.normalSprite = "Btn_Off";
		}
		else
		{
			AudioManager.GetSharedInstance().SetBGMOn(true);
			AudioManager.GetSharedInstance().PlayBGM("FW_InGame_Mastered");
			_BGMButton.normalSprite = "Btn_On";
		}
    }

	private void ProcessSEOnButton(GameObject go)
    {
        AudioManager.GetSharedInstance().PlaySoundWithName("button");

		// This toggle only changes the flag and the sprite. No sound is stopped or started here.
		if (AudioManager.GetSharedInstance().IsSEOn())
		{
			AudioManager.GetSharedInstance().SetSEOn(false);
			_SEButton.normalSprite = "Btn_Off";
		}
		else
		{
			AudioManager.GetSharedInstance().SetSEOn(true);
			_SEButton.normalSprite = "Btn_On";
		}
    }

	private void ProcessResumeButton(GameObject go)
    {
		AudioManager.GetSharedInstance().PlaySoundWithName("button");

        // When no CharacterManager instance exists, resume does nothing: the panel stays open and
        // the game stays paused.
        if (null != CharacterManager.GetSharedInstance())
        {
            // The time scale is restored from GameStageManager's saved value before the pause
            // state is cleared, so play resumes at its earlier speed rather than a fixed 1.
            Time.timeScale = GameStageManager.GetSharedInstance().GetLastTimeScale();
            GameStageManager.GetSharedInstance().SetPauseState(false);
            GameStageManager.GetSharedInstance().PauseGame(false);
            Close();
        }
    }

	private void ProcessPlayExitButton(GameObject go)
    {
		AudioManager.GetSharedInstance().PlaySoundWithName("button");

        // Music stops and the game is unpaused before the scene change. The menu is stored as the
        // next scene before the load scene is requested.
        AudioManager.GetSharedInstance().StopAllBGM();
        GameStageManager.GetSharedInstance().PauseGame(false);
        SceneManager.Instance._nextScene = SceneManager.SceneType.SCENE_MENU;
        SceneManager.Instance.LoadScene(SceneManager.SceneType.SCENE_LOAD);
    }

	public bool IsActive()
	{
		return _isActive;
	}
}
