/*
 * The on-screen move pad of the battle HUD ("Button Move"). While it is pressed, the hero walks the
 * way the touch has been dragged from where it went down (x across, y into the screen); a single
 * long flick dashes that way. Letting go stops the hero.
 */
using UnityEngine;

public class VirtualPadManager : MonoBehaviour {

	public bool _isPressedMove = false;

	// A drag at least this long in one move is a flick.
	const float kDashDragLength = 80f;
	// Drags shorter than this from the press point do not move the hero.
	const float kDeadZone = 5f;
	private Vector2 vectorDrag;

	void Awake()
	{
		UIEventListener.Get(gameObject).onPress += ProcessPress;
		UIEventListener.Get(gameObject).onDrag += ProcessDrag;
	}

	void ProcessPress(GameObject go, bool isPressed)
	{
		_isPressedMove = isPressed;
		vectorDrag = Vector2.zero;
		if(!isPressed)
		{
			PlayerObject player = CharacterManager.GetSharedInstance().GetPlayerObject();
			player.SetPositionTarget(player.transform.position);
		}
	}

	void ProcessDrag(GameObject go, Vector2 delta)
	{
		vectorDrag += delta;
		if(kDashDragLength <= delta.magnitude)
		{
			CharacterManager.GetSharedInstance().GetPlayerObject().SetDashOn(new Vector3(delta.x, 0, delta.y) / delta.magnitude);
		}
	}

	void Update()
	{
		if(_isPressedMove && kDeadZone < vectorDrag.magnitude)
		{
			CharacterManager.GetSharedInstance().MovePlayer(new Vector3(vectorDrag.x, 0, vectorDrag.y) / vectorDrag.magnitude);
		}
	}

	public void EventPad()
	{
		UISprite sprite = GetComponent<UISprite>();
		sprite.spriteName = sprite.spriteName + "_Event";
	}
}
