/*
 * Shows the event mode result. Open stores the two progress values and starts a coroutine that
 * counts up the current kill label and then the accrued kill label. After both counts it reveals
 * the OK button, which loads the clear bonus scene. Awake finds the labels, empties them and wires
 * the button.
 */
using System.Collections;
using UnityEngine;

public class EventModeResultManager : MonoBehaviour 
{
	private UIButton _resultNextButton;
	
	private UILabel _currentKillLabel;
	private UILabel _accrueKillLabel;
	
	private int _currentCount;
	private int _accrueCount;	
    private int _amosProgress;
    private int _andraProgress;
	
	private void Awake()
	{
		this._resultNextButton = this.transform.FindChild("ButtonNext").GetComponent<UIButton>();
		this._currentKillLabel = this.transform.FindChild("Label (CurrentCount)").GetComponent<UILabel>();
		this._accrueKillLabel  = this.transform.FindChild("Label (AccrueCount)").GetComponent<UILabel>();
		
		this._currentKillLabel.text = string.Empty;
		this._accrueKillLabel.text  = string.Empty;
		
		UIEventListener.Get(this._resultNextButton.gameObject).onClick += this.LoadMenuSceneButton;
	}
	
	public void Open(bool isDead,  int amosProgress, int andraProgress)
	{
        _amosProgress = amosProgress;
        _andraProgress = andraProgress;

		this.gameObject.SetActive(true);

        SetLanguage();

		this._resultNextButton.gameObject.SetActive(false);
		StartCoroutine(this.ShowModeScoreLabels(!isDead));
	}
	
	private void SetLanguage()
	{
		this.transform.FindChild("Label (CurrentTxt)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(246); // Current
		this.transform.FindChild("Label (AccrueTxt)").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(247); // Accrue
		
		this._resultNextButton.transform.FindChild("Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(144); // Ok
	}

	private IEnumerator ShowModeScoreLabels(bool isClear)
	{
		// The current count is total stage monsters minus those still alive, plus one: with 40
		// monsters and 12 alive it shows 29. The accrued count is the larger of the two progress
		// values passed to Open.
		this._currentCount = GameStageManager.GetSharedInstance().GetGameStageDataObject().dictionaryMonsterObjects.Count - CharacterManager.GetSharedInstance().GetLiveMonsterCounter() + 1;		
        this._accrueCount = (_amosProgress > _andraProgress) ? _amosProgress : _andraProgress;

		yield return new WaitForSeconds(0.5f);
		
		yield return StartCoroutine(this.CountScore(this._currentKillLabel, this._currentCount, string.Empty));
		yield return StartCoroutine(this.CountScore(this._accrueKillLabel, this._accrueCount, string.Empty));
		
		this._resultNextButton.gameObject.SetActive(true);
	}
	
	private IEnumerator CountScore(UILabel scoreLabel, int score, string fontColorAndScoreSign)
	{
		int count = 0;
		// Counts up by a hundredth of the score per frame, at least 1: 250 climbs by 2 over 125
		// frames, and 50 climbs by 1 over 50 frames. A score of zero or less skips the loop. Any
		// key press ends the count early. The final line always writes the exact score, which also
		// corrects an overshoot such as 255 reaching 256.
		int deltaScorePerFrame = 0 == score / 100 ? 1 : score / 100;

		while(count < score)
		{
			AudioManager.GetSharedInstance().PlayIncreaseNumberSound();

			if (Input.anyKeyDown) 
			{
				break;
			}
			
			count += deltaScorePerFrame;
			
			scoreLabel.text = fontColorAndScoreSign + count.ToString("n0");
			
			yield return null;
		}
		
		AudioManager.GetSharedInstance().StopSoundWithName("Increase_Number");
		
		scoreLabel.text = fontColorAndScoreSign + score.ToString("n0");
		
		yield return new WaitForSeconds(0.5f);
	}
	
	private void LoadMenuSceneButton(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		SceneManager.Instance.LoadScene(SceneManager.SceneType.SCENE_CLEAR_BONUS);
	}
}
