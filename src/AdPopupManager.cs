/*
 * Ad popup for the title, menu and play screens: OpenAdPopup binds it to the scene manager above
 * it, relabels the quit button and shows a banner ad. Cancel hides the popup and clears that
 * manager's _isBackbutton, and during play it also unpauses the game. Quit exits the application,
 * or during play returns to the menu through the loading scene. OpenAdPopup must run first,
 * because the button handlers use the reference it sets.
 */
using UnityEngine;

public class AdPopupManager : MonoBehaviour {

    public enum ADPopupType
    {
        Title,
        Menu,
        Play
    }
    
    UIButton _cancelButton;
    UIButton _quitButton;

    bool _isActive;

    TitleSceneManager _titleSceneManager;
    MenuSceneManager _menuSceneManager;
    GameUIManager _gameUIManager;

    ADPopupType _type;


    /// <summary>
    /// Looks up the two buttons by child name and hooks their clicks; this runs before Start hides
    /// the object, so the hooks stay in place while the popup is hidden.
    /// </summary>
    void Awake ()
    {
        _cancelButton = transform.FindChild("Button (cancel)").GetComponent<UIButton>();
        _quitButton = transform.FindChild("Button (quit)").GetComponent<UIButton>();
        UIEventListener.Get(_cancelButton.gameObject).onClick += new UIEventListener.VoidDelegate(ProcessCancelButton);
        UIEventListener.Get(_quitButton.gameObject).onClick += new UIEventListener.VoidDelegate(ProcessQuitButton);
    }

    void Start ()
    {
        gameObject.SetActive(false);
        transform.localPosition = Vector3.zero;
        _isActive = false;
    }

    public void OpenAdPopup(ADPopupType type)
    {
        Debug.Log("OpenAdPopup "+type);
        _type = type;
        // A manager is looked up only when the reference for this type is null, and the other two
        // references are cleared, so at most one stays set; reopening with the same type skips
        // both the lookup and the relabel.
        if (_type == ADPopupType.Title && _titleSceneManager == null)
        {
            _menuSceneManager = null;
            _gameUIManager = null;
            _titleSceneManager = transform.parent.GetComponent<TitleSceneManager>();
            _quitButton.transform.FindChild("Label").GetComponent<UILabel>().text = "QUIT";
        }
        else if (_type == ADPopupType.Menu && _menuSceneManager == null)
        {
            _titleSceneManager = null;
            _gameUIManager = null;
            _menuSceneManager = transform.parent.GetComponent<MenuSceneManager>();
            _quitButton.transform.FindChild("Label").GetComponent<UILabel>().text = "QUIT";
        }
        else if (_type == ADPopupType.Play && _gameUIManager == null)
        {
            _menuSceneManager = null;
            _titleSceneManager = null;
            // The play-screen manager sits three levels up, unlike the title and menu managers,
            // which are on the direct parent.
            _gameUIManager = transform.parent.parent.parent.GetComponent<GameUIManager>();
            _quitButton.transform.FindChild("Label").GetComponent<UILabel>().text = "MENU";
        }
        gameObject.SetActive(true);
        _isActive = true;
        AdManager.GetSharedInstance().ShowAd(AdManager.AdType.Banner);
    }

    /// <summary>
    /// Unlike the cancel button, this leaves _isBackbutton and the time scale untouched and, during
    /// play, asks CharacterManager to continue the game.
    /// </summary>
    public void Close()
    {
        AdManager.GetSharedInstance().CloseAd(AdManager.AdType.Banner);
        _isActive = false;
        gameObject.SetActive(false);
        if (_type == ADPopupType.Play)
            CharacterManager.GetSharedInstance().ContinueGame();
    }

    public bool IsActive()
    {
        return _isActive;
    }

    void ProcessCancelButton(GameObject sender)
    {
        AudioManager.GetSharedInstance().PlaySoundWithName("button");
        AdManager.GetSharedInstance().CloseAd(AdManager.AdType.Banner);
        _isActive = false;
        gameObject.SetActive(false);
        if (_type == ADPopupType.Title)
        {
            _titleSceneManager._isBackbutton = false;
        }
        else if (_type == ADPopupType.Menu)
        {
            _menuSceneManager._isBackbutton = false;
        }
        else if (_type == ADPopupType.Play)
        {
            _gameUIManager._isBackbutton = false;
            // Takes the time scale back from GameStageManager's GetLastTimeScale before clearing
            // the pause.
            Time.timeScale = GameStageManager.GetSharedInstance().GetLastTimeScale();
            GameStageManager.GetSharedInstance().SetPauseState(false);
            GameStageManager.GetSharedInstance().PauseGame(false);
        }
    }

    void ProcessQuitButton(GameObject sender)
    {
        AudioManager.GetSharedInstance().PlaySoundWithName("button");
        if (_type == ADPopupType.Title)
        {
            Application.Quit();
        }
        else if (_type == ADPopupType.Menu)
        {
            Application.Quit();
        }
        else if (_type == ADPopupType.Play)
        {
            AudioManager.GetSharedInstance().StopAllBGM();
            AdManager.GetSharedInstance().CloseAd(AdManager.AdType.Banner);
            GameStageManager.GetSharedInstance().PauseGame(false);
            // _nextScene must be set before the loading scene opens, because LoadingSceneManager
            // reads it to pick the scene it loads after its tip.
            SceneManager.Instance._nextScene = SceneManager.SceneType.SCENE_MENU;
            SceneManager.Instance.LoadScene(SceneManager.SceneType.SCENE_LOAD);
        }
    }
}
