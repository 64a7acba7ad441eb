/*
 * The game's own scene switcher: remembers the scene the loading screen opens next and loads a
 * scene by its type through Application.LoadLevel.
 */
using UnityEngine;

public class SceneManager
{
	public enum SceneType
	{
		SCENE_TITLE,
		SCENE_LOAD,
		SCENE_PROLOGUE,
		SCENE_MENU,
		SCENE_GAME,
		SCENE_CLEAR_BONUS
	}

	private static readonly string[] _sceneNames = { "Title", "Loading", "Prologue", "Menu", "Game", "ClearBonus" };

	private static SceneManager _sceneManager = null;

	public SceneType _nextScene;

	public static SceneManager Instance
	{
		get
		{
			if (_sceneManager == null)
			{
				_sceneManager = new SceneManager();
			}

			return _sceneManager;
		}
	}

	public void LoadScene(SceneType type)
	{
		Application.LoadLevel(_sceneNames[(int)type]);
	}
}
