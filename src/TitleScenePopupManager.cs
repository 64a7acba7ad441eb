/*
 * The title scene's dialog. SetPopupMessage fills its message from ScriptManager's popup text for
 * the type, stores the callbacks and targets, and shows it; OK (and Cancel, shown only when a
 * second handler is given) hides the dialog and then invokes its stored handler with its target.
 */
using UnityEngine;

public class TitleScenePopupManager : MonoBehaviour
{
	public enum TitlePopupType
	{
		Failed_Connect,
	}

	public delegate void EventHandler(object obj);

	public event EventHandler _eventHandler;
	public event EventHandler _eventHandler2;

	UILabel				_scriptLabel;

	UIButton			_confirmButton;
	UIButton			_cancelButton;

	GameObject			_targetGameObject;
	GameObject			_targetGameObject2;

	void Awake ()
	{
		_scriptLabel = transform.FindChild("LabelMessage").GetComponent <UILabel> ();

		_confirmButton = transform.FindChild("ButtonOk").GetComponent <UIButton> ();
		_cancelButton = transform.FindChild("ButtonCancel").GetComponent <UIButton> ();

		UIEventListener.Get(_confirmButton.gameObject).onClick += ProcessConfirmButton;
		UIEventListener.Get(_cancelButton.gameObject).onClick += ProcessCancelButton;
	}

	void ProcessConfirmButton ( GameObject go )
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("Button_Confirm");

		gameObject.SetActive (false);

		if(_eventHandler != null)
		{
			_eventHandler (_targetGameObject);
		}
	}

	void ProcessCancelButton ( GameObject go )
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("Button_Cancel");

		gameObject.SetActive (false);

		if(_eventHandler2 != null)
		{
			_eventHandler2 (_targetGameObject2);
		}
	}

	public void SetPopupMessage ( TitlePopupType type, EventHandler hdr, GameObject target, EventHandler hdr2, GameObject target2 )
	{
		transform.FindChild("ButtonOk/Label").GetComponent <UILabel> ().text = ScriptManager.Instance.GetLabel(104);
		transform.FindChild("ButtonCancel/Label").GetComponent <UILabel> ().text = ScriptManager.Instance.GetLabel(105);

		_eventHandler = hdr;
		_targetGameObject = target;

		_eventHandler2 = hdr2;
		_targetGameObject2 = target2;

		switch(type)
		{
		case TitlePopupType.Failed_Connect:
			_scriptLabel.text = (string)ScriptManager.Instance.GetPopupTextScript (PopupManager.PopupType.FailedToConnect);
			break;
		}

		_cancelButton.gameObject.SetActive ( hdr2 != null );

		gameObject.SetActive (true);
	}
}
