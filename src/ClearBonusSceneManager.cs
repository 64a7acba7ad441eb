/*
 * The clear-bonus scene after a cleared stage: it leads back to the menu through the loading scene.
 */
using UnityEngine;

public class ClearBonusSceneManager : MonoBehaviour
{
	void Start()
	{
		SceneManager.Instance._nextScene = SceneManager.SceneType.SCENE_MENU;
		SceneManager.Instance.LoadScene(SceneManager.SceneType.SCENE_LOAD);
	}
}
