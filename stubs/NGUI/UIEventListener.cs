// Stand-in for NGUI's UIEventListener: the per-object delegates that NGUI's UICamera fires on a touch (here the host fires them).
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;

	public static UIEventListener Get(GameObject go)
	{
		return go.GetComponent<UIEventListener>();
	}
}
