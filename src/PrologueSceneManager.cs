/*
 * The prologue scene: a touch or a key marks the prologue as seen and goes on to the menu through
 * the loading screen.
 */
using UnityEngine;

public class PrologueSceneManager : MonoBehaviour
{
	void Awake()
	{
		UIEventListener.Get(gameObject).onClick += ProcessTouch;
	}

	void Update()
	{
		if (Input.anyKeyDown)
		{
			ProcessTouch(gameObject);
		}
	}

	void ProcessTouch(GameObject go)
	{
		DefineManager.Instance().SetDefine(DefineType.Prologue, "clear");
		SceneManager.Instance._nextScene = SceneManager.SceneType.SCENE_MENU;
		SceneManager.Instance.LoadScene(SceneManager.SceneType.SCENE_LOAD);
	}
}
