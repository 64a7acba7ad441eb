/*
 * Loading screen that shows a random tip for three seconds and fades its panel out over half a
 * second. It then hides the panel and, at the end of that frame, opens whichever scene
 * SceneManager's _nextScene names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadingSceneManager : MonoBehaviour 
{
    private bool _isLoad;
    private bool _isFade;
    private float timer;
    
    UIPanel _panelTip;
    UILabel _tipLabel;

    void Awake()
    {
        _panelTip = transform.FindChild("Panel").GetComponent<UIPanel>();
        _tipLabel = transform.FindChild("Panel/Label (Tip)").GetComponent<UILabel>();
    }

    void Start()
    {
        _tipLabel.text = ScriptManager.Instance.GetRandomTip();
        // The coroutine is started by name, so this string must match the method name.
        StartCoroutine("FadeOn");
    }

    IEnumerator FadeOn()
    {
        yield return new WaitForSeconds(3.0f);
        TweenAlpha.Begin(_panelTip.gameObject, 0.5f, 0);
        yield return new WaitForSeconds(0.5f);
        _panelTip.gameObject.SetActive(false);
        yield return new WaitForEndOfFrame();
        LoadNextScene();
    }

    private void LoadNextScene()
    {
        // Only prologue, menu and game are handled; any other _nextScene value loads nothing and
        // the screen stays up.
        if (SceneManager.Instance._nextScene == SceneManager.SceneType.SCENE_PROLOGUE)
        {
            SceneManager.Instance.LoadScene(SceneManager.SceneType.SCENE_PROLOGUE);
        }
        else if (SceneManager.Instance._nextScene == SceneManager.SceneType.SCENE_MENU)
        {
            SceneManager.Instance.LoadScene(SceneManager.SceneType.SCENE_MENU);
        }
        else if(SceneManager.Instance._nextScene == SceneManager.SceneType.SCENE_GAME)
        {
            SceneManager.Instance.LoadScene(SceneManager.SceneType.SCENE_GAME);
        }

    }
    void Update()
    {
    }
}
