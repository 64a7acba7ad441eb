/*
 * Start-up scene: sets the frame rate, creates the shared managers, picks the system language from
 * a define, loads language data and fills in the back-key popup texts. GoogleLogoFade shows one
 * logo sprite on a white background for two seconds, then swaps the sprite and turns the
 * background black for two more. It then sets _isRalladorLogoFade so that Update fades the logo
 * panel out and loads the title scene. Escape toggles a quit popup, and while that popup is open
 * the scene change waits.
 */
using UnityEngine;
using System.Collections;

public class LogoSceneManager : MonoBehaviour {

    Camera _mainCamera;
    UIPanel _panelLogo;

    bool _isRalladorLogoFade;
    bool _isGoogleLogoFade;

    UISprite _logoSprite;

    bool _isBackbutton;
    GameObject _popupObject;
    UILabel _popupLabel;
    UIButton _yesButton;
    UIButton _noButton;

    void Awake()
    {
        Application.targetFrameRate = 60;
        
        DefineManager.Instance();
        GameInformationStorage.GetSharedInstance();
        // Each branch reads the define again; a code matching none of the eight leaves
        // Constants.SystemLanguage unchanged, and the language is always set before
        // LoadLanguageData is called.
        if (DefineManager.Instance().GetDefine(DefineType.Language) as string == "bra")
        {
        	Constants.SystemLanguage = Constants.Language.Brazil;
        }
        else if (DefineManager.Instance().GetDefine(DefineType.Language) as string == "chn")
        {
        	Constants.SystemLanguage = Constants.Language.Chinese;
        }
        else if (DefineManager.Instance().GetDefine(DefineType.Language) as string == "eng")
        {
        	Constants.SystemLanguage = Constants.Language.English;
        }
        else if (DefineManager.Instance().GetDefine(DefineType.Language) as string == "esp")
        {
        	Constants.SystemLanguage = Constants.Language.Spain;
        }
        else if (DefineManager.Instance().GetDefine(DefineType.Language) as string == "jpn")
        {
        	Constants.SystemLanguage = Constants.Language.Japanese;
        }
        else if (DefineManager.Instance().GetDefine(DefineType.Language) as string == "kor")
        {
        	Constants.SystemLanguage = Constants.Language.Korean;
        }
        else if (DefineManager.Instance().GetDefine(DefineType.Language) as string == "rus")
        {
        	Constants.SystemLanguage = Constants.Language.Russia;
        }
        else if (DefineManager.Instance().GetDefine(DefineType.Language) as string == "tpe")
        {
        	Constants.SystemLanguage = Constants.Language.Taiwan;
        }
        ScriptManager.Instance.LoadLanguageData();
        AudioManager.GetSharedInstance();
        AdManager.GetSharedInstance();
        
        Application.targetFrameRate = 60;
        _mainCamera = transform.parent.GetComponent<Camera>();
        _panelLogo = transform.FindChild("Panel (ralladorLogo)").GetComponent<UIPanel>();
        _logoSprite = transform.FindChild("Panel (ralladorLogo)/Sprite (ralladorLogo)").GetComponent<UISprite>();

        // The popup texts below are fetched from ScriptManager after LoadLanguageData has run.
        _popupObject = transform.FindChild("Panel (backbutton)").gameObject;
        _popupLabel = transform.FindChild("Panel (backbutton)/Popup/UILabel (Title)").GetComponent<UILabel>();
        _yesButton = transform.FindChild("Panel (backbutton)/Popup/Button (yes)").GetComponent<UIButton>();
        _noButton = transform.FindChild("Panel (backbutton)/Popup/Button (no)").GetComponent<UIButton>();

        // 타이틀 팝업 설정
        _popupLabel.text = ScriptManager.Instance.GetLabel(214);
        _yesButton.transform.FindChild("Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(104);
        _noButton.transform.FindChild("Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(105);

        _logoSprite.spriteName = "Logo_GooglePlay";
        _logoSprite.MakePixelPerfect();
        
        _mainCamera.backgroundColor = Color.white;

        UIEventListener.Get(_yesButton.gameObject).onClick += new UIEventListener.VoidDelegate(ProcessYesButton);
        UIEventListener.Get(_noButton.gameObject).onClick += new UIEventListener.VoidDelegate(ProcessNoButton);
    }
    void Start()
    {
        StartCoroutine("GoogleLogoFade");
    }

    IEnumerator RalladorLogoFade()
    {
        yield return new WaitForSeconds(1.5f);
        _isRalladorLogoFade = true;
    }

    IEnumerator GoogleLogoFade()
    {
        yield return new WaitForSeconds(2.0f);

        _logoSprite.spriteName = "Logo_Drarolio";
        _logoSprite.MakePixelPerfect();
        // A Color32 with all channels zero converts to black with zero alpha.
        _mainCamera.backgroundColor = new Color32(0, 0, 0, 0);

        yield return new WaitForSeconds(2.0f);

        _isRalladorLogoFade = true;
  
    }
    void Update()
    {
        if (_isRalladorLogoFade)
        {
            // Alpha drops by Time.deltaTime each frame, so a panel at alpha 1 reaches 0 after
            // about one second, for example 60 frames of about 0.0167 each at 60 fps.
            if (_panelLogo.alpha <= 0)
            {
                // While the back-key popup is open, the flag stays set and this check repeats
                // every frame, so once the fade has ended the title loads on the first frame after
                // the popup closes. Clearing the flag makes LoadScene run only once.
                if (!_isBackbutton)
                {
                    _isRalladorLogoFade = false;
                    SceneManager.Instance.LoadScene(SceneManager.SceneType.SCENE_TITLE);
                }
            }
            else
            {
                _panelLogo.alpha -= Time.deltaTime;
            }
        }

        // Escape toggles the popup: the first press opens it and holds back the scene change, and
        // a second press closes it, just as the no button does.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!_isBackbutton)
            {
                _isBackbutton = true;
                _popupObject.SetActive(true);
            }
            else
            {
                _isBackbutton = false;
                _popupObject.SetActive(false);
            }
        }
    }
    private void ProcessYesButton(GameObject sender)
    {
        _isBackbutton = false;
        _popupObject.SetActive(false);
        Application.Quit();
    }

    /// <summary>
    /// Closing the popup with no lets a finished fade continue into the title scene on the next
    /// Update.
    /// </summary>
    private void ProcessNoButton(GameObject sender)
    {
        _isBackbutton = false;
        _popupObject.SetActive(false);
    }
    
}
