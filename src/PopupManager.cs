/*
 * Drives one reusable NGUI dialog. SetPopupType fills its message from ScriptManager's text for a
 * popup type, chooses a one- or two-button layout, stores the callbacks and targets, and shows it.
 * Awake wires the OK and Cancel buttons once, and each button hides the dialog, clears the active
 * flag and then invokes its stored handler with its stored target. IsActive reports whether a
 * dialog is showing, and Close hides it without firing either handler.
 */
using UnityEngine;

public class PopupManager : MonoBehaviour 
{
	#region Constant
	
	public enum PopupScene
	{
		LogoScene,
		TitleScene,
		MenuScene,
		PlayScene,
		RewardScene,
	}
	
	/// <summary>
	/// These values are the keys for ScriptManager.GetPopupTextScript and for the layout switch in
	/// SetPopupType, where MAX has no case.
	/// </summary>
	public enum PopupType
	{
		EnoughGold,
		EnoughBlackSoul,
		EnoughRedSoul,
		BuyStarterPack,
		BuyUpgradePack,
		BuyGold,
		BuyBlackSoul,
		BuyRedSoul,
		BuySkin,
		SuccessBuyStarterPack,
		SuccessBuyUpgradePack,
		SuccessBuyGold,
		SuccessBuyBlackSoul,
		SuccessBuyResSoul,
		BuyItemForRedSoul,
		BuyItemForGold,
		BuySkillForBlackSoul,
		EnchantSkillForBlackSoul,
		BuyDungeon,
		EnoughResurrection,
		SuccessResurrection,
		FailPayment,
		Quit,
		SpecialItemUnlock,
		FailedToConnect,
		PresentGold,
		PresentBlackSoul,
		PresentRedSoul,
		
		MAX
	}
	
	#endregion
	
	#region delegate
	
	public delegate void EventHandler(object obj);
	
	/// <summary>
	/// Fired by the OK button with _targetGameObject.
	/// </summary>
	public event EventHandler _eventHandler;
	/// <summary>
	/// Fired by the Cancel button with _targetGameObject2.
	/// </summary>
	public event EventHandler _eventHandler2;
	
	#endregion
	
	#region Member Variables
	
	MenuSceneManager 	_menuSceneManager;
	
	PopupScene			_currentPopupScene;
	PopupType 			_popupType;
	
	UILabel				_scriptLabel;
	
	GameObject			_unlockObject;
	
	UIButton 			_confirmButton;
	UIButton			_cancelButton;
	
	GameObject			_targetGameObject;
	
	GameObject			_targetGameObject2;

	bool 				_isActive;

	#endregion
	
    #region MonoBehavior Callback
    
    /// <summary>
    /// Finds the children by fixed names, so a prefab missing LabelMessage, SpecialUnlock, ButtonOk
    /// or ButtonCancel fails here.
    /// </summary>
    void Awake ()
	{	
		_scriptLabel = transform.FindChild("LabelMessage").GetComponent <UILabel> ();
		
		_unlockObject = transform.FindChild("SpecialUnlock").gameObject;
		
		_confirmButton = transform.FindChild("ButtonOk").GetComponent <UIButton> ();
		_cancelButton = transform.FindChild("ButtonCancel").GetComponent <UIButton> ();
		
		UIEventListener.Get(_confirmButton.gameObject).onClick += ProcessConfirmButton;
		UIEventListener.Get(_cancelButton.gameObject).onClick += ProcessCancelButton;
	
	}
    
    #endregion
	
	#region Private Methods

	/// <summary>
	/// The dialog is hidden before the handler runs, so a handler that opens another popup through
	/// SetPopupType leaves that new popup visible.
	/// </summary>
	void ProcessConfirmButton ( GameObject go )
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("Button_Confirm");
		
		_isActive = false;
		gameObject.SetActive (false);
		
		if(_eventHandler != null) 
		{
			_eventHandler (_targetGameObject);
		}
	}
	
	/// <summary>
	/// Mirrors the confirm path for the cancel handler and its own target.
	/// </summary>
	void ProcessCancelButton ( GameObject go )
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("Button_Cancel");
		
		_isActive = false;
		gameObject.SetActive (false);
		
		if(_eventHandler2 != null) 
		{
			_eventHandler2 (_targetGameObject2);
		}
	}
	
	#endregion
	
	#region Public Methods
	
	public bool IsActive()
	{
		return _isActive;
	}
	
	public void Init ( PopupScene scene )
	{
		_currentPopupScene = scene;
	}
	
	/// <summary>
	/// Refreshes both button captions from ScriptManager labels on every popup, so a language
	/// change shows the next time a dialog opens.
	/// </summary>
	public void SetLanguage()
	{
		transform.FindChild("ButtonOk/Label").GetComponent <UILabel> ().text = ScriptManager.Instance.GetLabel(104);
		transform.FindChild("ButtonCancel/Label").GetComponent <UILabel> ().text = ScriptManager.Instance.GetLabel(105);
	}
	
	// Set Popup's Type
	public void SetPopupType ( PopupType type, EventHandler hdr  = null, string messageA = "", string messageB = "", GameObject target = null, EventHandler hdr2 = null, GameObject target2 = null)
	{
		SetLanguage();
		
		// Handlers from the previous popup are dropped, so a null hdr or hdr2 means that button
		// only closes the dialog.
		_eventHandler = null;
		_eventHandler2 = null;
		
		_popupType = type;
		
		_eventHandler = hdr;
		_targetGameObject = target;
		
		_eventHandler2 = hdr2;
		_targetGameObject2 = target2;
		
		// Every call starts from the default look: label shown, unlock panel hidden and two
		// buttons. The same object is reused, so the previous type's changes would otherwise
		// remain.
		_scriptLabel.gameObject.SetActive (true);
		_unlockObject.SetActive (false);
		
		PopupSize (2);
		
		string message = (string)ScriptManager.Instance.GetPopupTextScript (_popupType);
		
		// XX and YY in the script text are replaced by messageA and messageB. Types outside the
		// switch, such as MAX, keep the previous label text.
		switch(_popupType)
		{
		case PopupType.EnoughGold:
		case PopupType.EnoughBlackSoul:
		case PopupType.EnoughRedSoul:
			_scriptLabel.text = message;
			break;
		case PopupType.BuyStarterPack:
		case PopupType.BuyUpgradePack:
			_scriptLabel.text = message.Replace ( "XX", messageA );
			break;
		case PopupType.BuyGold:
		case PopupType.BuyBlackSoul:
		case PopupType.BuyRedSoul:
		case PopupType.BuySkin:
			_scriptLabel.text = message.Replace ( "XX", messageA ).Replace ( "YY", messageB );
			break;
		case PopupType.SuccessBuyStarterPack:
		case PopupType.SuccessBuyUpgradePack:
			_scriptLabel.text = message;
			PopupSize (1);
			break;
		case PopupType.SuccessBuyGold:
		case PopupType.SuccessBuyBlackSoul:
		case PopupType.SuccessBuyResSoul:
			PopupSize (1);
			_scriptLabel.text = message.Replace ( "XX", messageA );
			break;
		case PopupType.BuyItemForRedSoul:
		case PopupType.BuyItemForGold:
		case PopupType.BuySkillForBlackSoul:
		case PopupType.EnchantSkillForBlackSoul:
		case PopupType.BuyDungeon:
			_scriptLabel.text = message.Replace ( "XX", messageA ).Replace ( "YY", messageB );
			break;
		case PopupType.EnoughResurrection:
			_scriptLabel.text = message;
			break;
		case PopupType.SuccessResurrection:
		case PopupType.FailPayment:
			PopupSize (1);
			_scriptLabel.text = message;
			break;
		case PopupType.Quit:
			_scriptLabel.text = message;
			break;
		// Shows the unlock panel instead of text, with only the OK button.
		case PopupType.SpecialItemUnlock:
			PopupSize (1);
			_scriptLabel.gameObject.SetActive (false);
			_unlockObject.SetActive (true);
			break;
		case PopupType.FailedToConnect:
			PopupSize (1);
			_scriptLabel.text = message;
			break;
		case PopupType.PresentGold:
		case PopupType.PresentBlackSoul:
		case PopupType.PresentRedSoul:
			PopupSize (1);
			_scriptLabel.text = message.Replace ( "XX", messageA );
			break;
		}
		
		// Shown only after the text and layout are set.
		_isActive = true;
		gameObject.SetActive (true);
	}
	
	/// <summary>
	/// Size 1 centres OK and hides Cancel, and size 2 places OK on the right and Cancel on the
	/// left, each 83 units from centre. Any other size leaves the buttons as they are.
	/// </summary>
	void PopupSize ( int size )
	{
		switch(size)
		{
		case 1:
			_confirmButton.transform.localPosition = new Vector3 ( 0, -80f, 0 );
			_cancelButton.gameObject.SetActive ( false );
			break;
		case 2:
			_confirmButton.transform.localPosition = new Vector3 ( 83f, -80f, 0 );
			_cancelButton.transform.localPosition = new Vector3 ( -83f, -80f, 0 );
			_cancelButton.gameObject.SetActive ( true );
			break;
		}
	}

	/// <summary>
	/// Hides the dialog without invoking either handler, and the handlers stay stored until the
	/// next SetPopupType.
	/// </summary>
	public void Close()
	{
		_isActive = false;
		gameObject.SetActive (false);
	}
	
	#endregion
}
