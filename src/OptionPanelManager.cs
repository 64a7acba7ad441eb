/*
 * Drives the options panel. Awake looks up the child widgets by their hierarchy paths and wires
 * their clicks. Open must run before any click handler that uses the menu manager: it fetches that
 * manager from the parent, relabels everything, and syncs the on/off sprites and the flag marker
 * with the current audio and language state. The BGM and SE handlers flip the shared AudioManager
 * settings and swap the button sprite to match. A language click stores the new language globally,
 * reloads the text, asks the menu to relabel itself and persists the choice through DefineManager.
 */
using UnityEngine;

public class OptionPanelManager : MonoBehaviour
{
	/// <summary>
	/// Filled lazily by Open from the parent transform; the language and close handlers dereference
	/// it, so they rely on Open having run first.
	/// </summary>
	MenuSceneManager _menuSceneManager;
	
	UILabel _userIdLabel;
	UIButton _prologueButton;
	UIButton _BGMButton;
	UIButton _SEButton;
	UISprite _selectedLanguage;
	UIButton _languageBra;
	UIButton _languageChn;
	UIButton _languageEng;
	UIButton _languageEsp;
	UIButton _languageJpn;
	UIButton _languageKor;
	UIButton _languageRus;
	UIButton _languageTpe;
	UIButton _closeButton;
	
	/// <summary>
	/// Mirrors whether the panel was shown through Open and not yet hidden by Close or the close
	/// button; read back through IsActive.
	/// </summary>
	bool _isActive;
	
	// Use this for initialization
	void Awake () 
	{
		// Each lookup walks a fixed child path. A renamed or moved child makes FindChild return
		// null and the GetComponent call then throws, so these strings must match the panel's
		// hierarchy.
		_userIdLabel = transform.FindChild("Label (User_Id)").GetComponent<UILabel>();
		_prologueButton = transform.FindChild("Button (prologe)").GetComponent<UIButton>();
		_BGMButton = transform.FindChild("Button (BGM)").GetComponent<UIButton>();
		_SEButton = transform.FindChild("Button (SE)").GetComponent<UIButton>();
		_selectedLanguage = transform.FindChild("LanguageObjects/Sprite (Flag Select)").GetComponent<UISprite>();
		_languageBra = transform.FindChild("LanguageObjects/Button (bra)").GetComponent<UIButton>();
		_languageChn = transform.FindChild("LanguageObjects/Button (chn)").GetComponent<UIButton>();
		_languageEng = transform.FindChild("LanguageObjects/Button (eng)").GetComponent<UIButton>();
		_languageEsp = transform.FindChild("LanguageObjects/Button (esp)").GetComponent<UIButton>();
		_languageJpn = transform.FindChild("LanguageObjects/Button (jpn)").GetComponent<UIButton>();
		_languageKor = transform.FindChild("LanguageObjects/Button (kor)").GetComponent<UIButton>();
		_languageRus = transform.FindChild("LanguageObjects/Button (rus)").GetComponent<UIButton>();
		_languageTpe = transform.FindChild("LanguageObjects/Button (tpe)").GetComponent<UIButton>();
		_closeButton = transform.FindChild("Button (close)").GetComponent<UIButton>();
		
		// All eight flag buttons share one handler, which tells them apart by the name of the
		// clicked object.
		UIEventListener.Get(_prologueButton.gameObject).onClick += ProcessPrologueButton;
		UIEventListener.Get(_BGMButton.gameObject).onClick += ProcessBGMButton;
		UIEventListener.Get(_SEButton.gameObject).onClick += ProcessSEButton;
		UIEventListener.Get(_languageBra.gameObject).onClick += ProcessLanguageButton;
		UIEventListener.Get(_languageChn.gameObject).onClick += ProcessLanguageButton;
		UIEventListener.Get(_languageEng.gameObject).onClick += ProcessLanguageButton;
		UIEventListener.Get(_languageEsp.gameObject).onClick += ProcessLanguageButton;
		UIEventListener.Get(_languageJpn.gameObject).onClick += ProcessLanguageButton;
		UIEventListener.Get(_languageKor.gameObject).onClick += ProcessLanguageButton;
		UIEventListener.Get(_languageRus.gameObject).onClick += ProcessLanguageButton;
		UIEventListener.Get(_languageTpe.gameObject).onClick += ProcessLanguageButton;
		UIEventListener.Get(_closeButton.gameObject).onClick += ProcessCloseButton;
	}
	
	public void Open()
	{
		// Looked up here rather than in Awake, and only once; later opens reuse the cached
		// reference.
		if (_menuSceneManager == null)
			_menuSceneManager = transform.parent.GetComponent<MenuSceneManager>();
		
		// Text is refreshed on every open so the labels and the user ID follow any language or
		// sign-in change made while the panel was hidden.
		SetLanguage();
		_isActive = true;
		this.gameObject.SetActive(true);
		
		// BGM Button
		if (AudioManager.GetSharedInstance().IsBGMOn())
		{
			// The sprites are rebuilt from AudioManager on each open rather than kept from the
			// last toggle, so they match settings changed anywhere else.
			_BGMButton.normalSprite = "Btn_On";
		}
		else 
		{
			_BGMButton.normalSprite = "Btn_Off";
		}
		
		// SE Button
		if (AudioManager.GetSharedInstance().IsSEOn())
		{
			_SEButton.normalSprite = "Btn_On";
		}
		else 
		{
			_SEButton.normalSprite = "Btn_Off";
		}
		
		// Language
		if (Constants.SystemLanguage == Constants.Language.Brazil)
		{
			// The flag marker is moved onto the button of the current language; if SystemLanguage
			// matches none of the eight, the marker keeps its last position.
			_selectedLanguage.transform.localPosition = _languageBra.transform.localPosition;
		}
		else if (Constants.SystemLanguage == Constants.Language.Chinese)
		{
			_selectedLanguage.transform.localPosition = _languageChn.transform.localPosition;
		}
		else if (Constants.SystemLanguage == Constants.Language.English)
		{
			_selectedLanguage.transform.localPosition = _languageEng.transform.localPosition;
		}
		else if (Constants.SystemLanguage == Constants.Language.Spain)
		{
			_selectedLanguage.transform.localPosition = _languageEsp.transform.localPosition;
		}
		else if (Constants.SystemLanguage == Constants.Language.Japanese)
		{
			_selectedLanguage.transform.localPosition = _languageJpn.transform.localPosition;
		}
		else if (Constants.SystemLanguage == Constants.Language.Korean)
		{
			_selectedLanguage.transform.localPosition = _languageKor.transform.localPosition;
		}
		else if (Constants.SystemLanguage == Constants.Language.Russia)
		{
			_selectedLanguage.transform.localPosition = _languageRus.transform.localPosition;
		}
		else if (Constants.SystemLanguage == Constants.Language.Taiwan)
		{
			_selectedLanguage.transform.localPosition = _languageTpe.transform.localPosition;
		}
	}
	
	/// <summary>
	/// Rewrites every static label from ScriptManager's current language table, so it must run
	/// after LoadLanguageData whenever the language changes.
	/// </summary>
	void SetLanguage()
	{
		transform.FindChild("Label (Id)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(242);
		// The ID label shows the platform's local user ID only once that user is authenticated;
		// otherwise it falls back to label 243 of the loaded table.
		if (Social.localUser.authenticated == true)
		{
			_userIdLabel.text = Social.localUser.id;
		}
		else 
		{
			_userIdLabel.text = ScriptManager.Instance.GetLabel(243);
		}
		transform.FindChild("Label (Option)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(13);
		transform.FindChild("Label (Prologue)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(101);
		transform.FindChild("Label (BGM)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(14);
		transform.FindChild("Label (SE)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(15);
		transform.FindChild("Label (Language)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(103);
		transform.FindChild("Button (prologe)/Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(102);
	}
	
	/////////////////////////////////////////////////////////////////////////////
	/// Put process button here...
	/////////////////////////////////////////////////////////////////////////////
	void ProcessPrologueButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		SceneManager.Instance.LoadScene(SceneManager.SceneType.SCENE_PROLOGUE);
	}
	
	void ProcessBGMButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		// The branch follows the stored setting, not the sprite, so a sprite that is out of sync
		// is corrected by the next click.
		if (AudioManager.GetSharedInstance().IsBGMOn())
		{
			// Turning off clears the setting and stops every BGM track; turning on restarts one
			// fixed track rather than resuming whatever was stopped.
			AudioManager.GetSharedInstance().SetBGMOn(false);
			AudioManager.GetSharedInstance().StopAllBGM();
			_BGMButton.normalSprite = "Btn_Off";
		}
		else 
		{
			AudioManager.GetSharedInstance().SetBGMOn(true);
			AudioManager.GetSharedInstance().PlayBGM("FW_PreGame_Extended_Version");
			_BGMButton.normalSprite = "Btn_On";
		}
	}
	
	void ProcessSEButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		// Unlike BGM, only the SE flag and the sprite change here; no sound is stopped or started.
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
	
	void ProcessLanguageButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		
		// Names are matched by substring in the order bra, chn, eng, esp, jpn, kor, rus, tpe, and
		// the first match wins; for example, a child named "Button (eng)" takes the eng branch.
		if (sender.name.Contains("bra"))
		{
			// Clicking the language already in use does nothing, so the tables are not reloaded
			// and the menu is not relabelled when nothing changes.
			if (Constants.SystemLanguage != Constants.Language.Brazil)
			{
				// Order matters. The global language is set first so that LoadLanguageData reads
				// the new table. Then this panel and the menu are relabelled from it, the marker
				// moves, and last the short code is saved through DefineManager under
				// DefineType.Language.
				Constants.SystemLanguage = Constants.Language.Brazil;
				ScriptManager.Instance.LoadLanguageData();
				SetLanguage();
				_menuSceneManager.ReloadLanguage();
				_selectedLanguage.transform.localPosition = _languageBra.transform.localPosition;
				DefineManager.Instance().SetDefine(DefineType.Language, "bra");
			}
		}
		else if (sender.name.Contains("chn"))
		{
			if (Constants.SystemLanguage != Constants.Language.Chinese)
			{
				Constants.SystemLanguage = Constants.Language.Chinese;
				ScriptManager.Instance.LoadLanguageData();
				SetLanguage();
				_menuSceneManager.ReloadLanguage();
				_selectedLanguage.transform.localPosition = _languageChn.transform.localPosition;
				DefineManager.Instance().SetDefine(DefineType.Language, "chn");
			}
		}
		else if (sender.name.Contains("eng"))
		{
			if (Constants.SystemLanguage != Constants.Language.English)
			{
				Constants.SystemLanguage = Constants.Language.English;
				ScriptManager.Instance.LoadLanguageData();
				SetLanguage();
				_menuSceneManager.ReloadLanguage();
				_selectedLanguage.transform.localPosition = _languageEng.transform.localPosition;
				DefineManager.Instance().SetDefine(DefineType.Language, "eng");
			}
		}
		else if (sender.name.Contains("esp"))
		{
			if (Constants.SystemLanguage != Constants.Language.Spain)
			{
				Constants.SystemLanguage = Constants.Language.Spain;
				ScriptManager.Instance.LoadLanguageData();
				SetLanguage();
				_menuSceneManager.ReloadLanguage();
				_selectedLanguage.transform.localPosition = _languageEsp.transform.localPosition;
				DefineManager.Instance().SetDefine(DefineType.Language, "esp");
			}
		}
		else if (sender.name.Contains("jpn"))
		{
			if (Constants.SystemLanguage != Constants.Language.Japanese)
			{
				Constants.SystemLanguage = Constants.Language.Japanese;
				ScriptManager.Instance.LoadLanguageData();
				SetLanguage();
				_menuSceneManager.ReloadLanguage();
				_selectedLanguage.transform.localPosition = _languageJpn.transform.localPosition;
				DefineManager.Instance().SetDefine(DefineType.Language, "jpn");
			}
		}
		else if (sender.name.Contains("kor"))
		{
			if (Constants.SystemLanguage != Constants.Language.Korean)
			{
				Constants.SystemLanguage = Constants.Language.Korean;
				ScriptManager.Instance.LoadLanguageData();
				SetLanguage();
				_menuSceneManager.ReloadLanguage();
				_selectedLanguage.transform.localPosition = _languageKor.transform.localPosition;
				DefineManager.Instance().SetDefine(DefineType.Language, "kor");
			}
		}
		else if (sender.name.Contains("rus"))
		{
			if (Constants.SystemLanguage != Constants.Language.Russia)
			{
				Constants.SystemLanguage = Constants.Language.Russia;
				ScriptManager.Instance.LoadLanguageData();
				SetLanguage();
				_menuSceneManager.ReloadLanguage();
				_selectedLanguage.transform.localPosition = _languageRus.transform.localPosition;
				DefineManager.Instance().SetDefine(DefineType.Language, "rus");
			}
		}
		else if (sender.name.Contains("tpe"))
		{
			if (Constants.SystemLanguage != Constants.Language.Taiwan)
			{
				Constants.SystemLanguage = Constants.Language.Taiwan;
				ScriptManager.Instance.LoadLanguageData();
				SetLanguage();
				_menuSceneManager.ReloadLanguage();
				_selectedLanguage.transform.localPosition = _languageTpe.transform.localPosition;
				DefineManager.Instance().SetDefine(DefineType.Language, "tpe");
			}
		}
	}
	
	void ProcessCloseButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		// Unlike Close, the close button also turns the menu's effect camera back on.
		_menuSceneManager._effectCamera.gameObject.SetActive(true);
		_isActive = false;
		this.gameObject.SetActive(false);
	}
	
	public bool IsActive()
	{
		return _isActive;
	}
		
	/// <summary>
	/// Hides the panel and clears the active flag, without the click sound and without re-enabling
	/// the effect camera that the close button turns on.
	/// </summary>
	public void Close()
	{
		_isActive = false;
		this.gameObject.SetActive(false);
	}
}
