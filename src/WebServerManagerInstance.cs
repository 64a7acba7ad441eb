/*
 * Sends one request at a time to the game server and hands its reply to the caller on a later
 * frame. The server here is the in-process GameServer.GameServerStandIn.
 */
using UnityEngine;
using System.Collections;

public class WebServerManagerInstance : MonoBehaviour
{
	public delegate WebProtocol.Response RequestDelegate();
	public delegate void ResponseDelegate(WebProtocol.Response res);

	private static WebServerManagerInstance sharedInstance = null;

	public static WebServerManagerInstance Instance()
	{
		if (null == sharedInstance)
		{
			GameObject go = new GameObject();
			go.name = "WebServerManagerInstance";
			sharedInstance = go.AddComponent<WebServerManagerInstance>();
			DontDestroyOnLoad(go);
		}

		return sharedInstance;
	}

	public void AsyncProcess(RequestDelegate request, ResponseDelegate response)
	{
		StartCoroutine(Process(request(), response));
	}

	IEnumerator Process(WebProtocol.Response request, ResponseDelegate response)
	{
		yield return null;
		response(GameServer.GameServerStandIn.Handle(request));
	}
}
