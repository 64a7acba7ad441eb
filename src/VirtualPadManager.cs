/*
 * The on-screen move pad of the battle HUD ("Button Move").
 */
using UnityEngine;

public class VirtualPadManager : MonoBehaviour {

	public bool _isPressedMove = false;

	public void EventPad()
	{
	}
}
