/*
 * The real-time connection for multiplayer: sends the player's transform. Made on first use and
 * kept across scene loads.
 */
using UnityEngine;

public class SocketServerManager : MonoBehaviour {

	static SocketServerManager sharedInstance = null;

	public static SocketServerManager GetSharedInstance()
	{
		if(null == sharedInstance)
		{
			GameObject g = new GameObject();
			g.name = "SocketServerManager";
			sharedInstance = g.AddComponent<SocketServerManager>();
			DontDestroyOnLoad(g);
		}

		return sharedInstance;
	}

	public void SendPlayerTransform(Transform target)
	{
	}
}
