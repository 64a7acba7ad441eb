/*
 * Shows the end-of-stage score breakdown for wave and time-attack games. Open starts a coroutine
 * that reads five scores from GameInformationStorage, records the best score and reports it to the
 * platform leaderboard when the local user is signed in. It then reveals and counts up each label
 * in turn. The OK button appears only after the last count finishes; pressing it banks the in-game
 * black souls and loads the clear bonus scene. A time formatter renders a seconds value as
 * minutes, seconds and two millisecond digits.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public class GameModeResultManager : MonoBehaviour 
{
	private GameUIManager		GUIM;

	private UIButton _stageNextButton;
	
	private int baseScore;
	private int monsterScore;
	private int stageScore;
	private int timeScore;
	private int finalScore;
	
	private void Awake()
	{
		GUIM = transform.parent.parent.parent.GetComponent<GameUIManager>();
		
		this._stageNextButton = this.transform.FindChild("ButtonModeNext").GetComponent<UIButton>();
		UIEventListener.Get(this._stageNextButton.gameObject).onClick += this.ButtonStageNextPressed;
		
		// Score labels are cleared so no stale value shows before its count-up.
		this.transform.FindChild("Label (BaseScore)").GetComponent<UILabel>().text	    = string.Empty;
		this.transform.FindChild("Label (MonsterScore)").GetComponent<UILabel>().text = string.Empty;
		this.transform.FindChild("Label (StageScore)").GetComponent<UILabel>().text	    = string.Empty;
		this.transform.FindChild("Label (TimeScore)").GetComponent<UILabel>().text	    = string.Empty;
		this.transform.FindChild("Label (Score)").GetComponent<UILabel>().text		    = string.Empty;
	}
	
	public void Open(bool isDead)
	{
		GameInformationStorage.GetSharedInstance().SetGameTime(GameStageManager.GetSharedInstance().GetIntegerPlayingTime());
		this.gameObject.SetActive(true);
		
		this.SetLanguage();
		
		// The flag is inverted: a run that did not end in death counts as a clear, which adds the
		// stage clear points.
		StartCoroutine(this.ShowModeScoreLabels(!isDead));
	}
	
	private void SetLanguage()
	{
		this._stageNextButton.transform.FindChild("Label").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(144); // Ok
		
		this.transform.FindChild("Label (MonsterTxt)").GetComponent<UILabel>().text	= ScriptManager.Instance.GetLabel(230); // 유령 처치 수
		this.transform.FindChild("Label (TimeTxt)").GetComponent<UILabel>().text		= ScriptManager.Instance.GetLabel(232); // 게임 진행 시간
		this.transform.FindChild("Label (StageTxt)").GetComponent<UILabel>().text	    = ScriptManager.Instance.GetLabel(231); // 스테이지 클리어
		this.transform.FindChild("Label (BaseTxt)").GetComponent<UILabel>().text		= ScriptManager.Instance.GetLabel(229); // 게임 플레이
		this.transform.FindChild("Label (ScoreTxt)").GetComponent<UILabel>().text	    = ScriptManager.Instance.GetLabel(228); // 총점
	}
	
	////////////////////////////// Event
	private void ButtonStageNextPressed(GameObject sender)
	{
		AudioManager.GetSharedInstance().PlaySoundWithName("button");
		
		// The black souls earned during play are added to storage and the in-game counter is
		// zeroed, so the same amount cannot be added twice.
		GameInformationStorage.GetSharedInstance().AddBlackSoul(GameStageManager.GetSharedInstance().GetAddingBlackSoulInGame());
		GameStageManager.GetSharedInstance().SetAddingBlackSoulInGame(0);
		SceneManager.Instance.LoadScene(SceneManager.SceneType.SCENE_CLEAR_BONUS);
	}

    /// <summary>
    /// Callback for Social.ReportScore; it only logs whether the report succeeded.
    /// </summary>
    void HandleAutherticated (bool success)
    {
        Debug.Log("GameModeResultManager HandleAutherticated " + success);
    }
	
	private IEnumerator ShowModeScoreLabels(bool isClear)
	{
		GameObject baseScoreObj  = this.transform.FindChild("Label (BaseScore)").gameObject;
		GameObject monsterScoreObj = this.transform.FindChild("Label (MonsterScore)").gameObject;
		GameObject stageScoreObj = this.transform.FindChild("Label (StageScore)").gameObject;
		GameObject timeScoreObj  = this.transform.FindChild("Label (TimeScore)").gameObject;
		GameObject finalScoreObj = this.transform.FindChild("Label (Score)").gameObject;
		
		// Both game types show the user ID in the nickname label.
		this.transform.FindChild("Label (Nickname)").GetComponent<UILabel>().text= GameInformationStorage.GetSharedInstance().GetUserID();
		
		if (Constants.GAME_TYPE.WAVEGAME == GameInformationStorage.GetSharedInstance().GetGameType())
		{
			this.transform.FindChild("WaveScoreTitle").gameObject.SetActive(true);
			this.transform.FindChild("TimeAttackScoreTitle").gameObject.SetActive(false);
			
			baseScore 		= Constants.MinimumScore;
			monsterScore	= GameInformationStorage.GetSharedInstance().GetMonsterScore();
			stageScore 		= isClear ? Constants.StageClearPoint : 0;
			timeScore 		= GameInformationStorage.GetSharedInstance().GetTimeScore();
			finalScore 		= GameInformationStorage.GetSharedInstance().GetStageScore(isClear);

            // Only a higher result replaces the stored wave best, and the stored best is reported
            // rather than this run's score. With a best of 5,000 and a run of 4,200, 5,000 is
            // reported again.
            if(finalScore > GameInformationStorage.GetSharedInstance().GetWaveScore())
                GameInformationStorage.GetSharedInstance().SetWaveScore(finalScore);

            if (Social.localUser.authenticated)
            {
                Social.ReportScore(GameInformationStorage.GetSharedInstance().GetWaveScore(), "LEADERBOARD_ID_WAVE", HandleAutherticated);
            }

            // Each label is activated and then counted up. Every CountScore is awaited, so the
            // labels fill one at a time, each followed by a 0.5-second pause.
            yield return new WaitForSeconds(0.5f);
            
            baseScoreObj.gameObject.SetActive(true);
            yield return StartCoroutine(this.CountScore(this.baseScore, baseScoreObj.GetComponent<UILabel>(), string.Empty));
            
            monsterScoreObj.gameObject.SetActive(true);
            yield return StartCoroutine(this.CountScore(this.monsterScore, monsterScoreObj.GetComponent<UILabel>(), string.Empty));
            
            stageScoreObj.gameObject.SetActive(true);
            yield return StartCoroutine(this.CountScore(this.stageScore, stageScoreObj.GetComponent<UILabel>(), string.Empty));
            
            timeScoreObj.gameObject.SetActive(true);
            // A negative time score gets the NGUI color tag [ff0000] so it shows red. CountScore
            // skips its loop for values at or below zero, so the negative value appears at once.
            yield return StartCoroutine(this.CountScore(this.timeScore, timeScoreObj.GetComponent<UILabel>(), 0 > this.timeScore ? "[ff0000]" : string.Empty));
            
            finalScoreObj.gameObject.SetActive(true);
            yield return StartCoroutine(this.CountScore(this.finalScore, finalScoreObj.GetComponent<UILabel>(), string.Empty));
		}
		else if (Constants.GAME_TYPE.TIMEATTACK == GameInformationStorage.GetSharedInstance().GetGameType())
		{
			this.transform.FindChild("WaveScoreTitle").gameObject.SetActive(false);
			this.transform.FindChild("TimeAttackScoreTitle").gameObject.SetActive(true);
			
			baseScore 		= Constants.MinimumScore;
			monsterScore	= GameInformationStorage.GetSharedInstance().GetMonsterScore();
			stageScore 		= isClear ? Constants.StageClearPoint : 0;
			timeScore 		= GameInformationStorage.GetSharedInstance().GetTimeScore();
			finalScore 		= GameInformationStorage.GetSharedInstance().GetStageScore(isClear);

			if(finalScore > GameInformationStorage.GetSharedInstance().GetTimeAttackKillScore())
				GameInformationStorage.GetSharedInstance().SetTimeAttackKillScore(finalScore);

            if (Social.localUser.authenticated)
            {
                // When signed in, the time-attack score held in storage is reported to its
                // leaderboard.
                Social.ReportScore(GameInformationStorage.GetSharedInstance().GetTimeAttackKillScore(), "LEADERBOARD_ID_TIME_ATTACK", HandleAutherticated);
            }

            yield return new WaitForSeconds(0.5f);
            
            baseScoreObj.gameObject.SetActive(true);
            yield return StartCoroutine(this.CountScore(this.baseScore, baseScoreObj.GetComponent<UILabel>(), string.Empty));
            
            monsterScoreObj.gameObject.SetActive(true);
            yield return StartCoroutine(this.CountScore(this.monsterScore, monsterScoreObj.GetComponent<UILabel>(), string.Empty));
            
            stageScoreObj.gameObject.SetActive(true);
            yield return StartCoroutine(this.CountScore(this.stageScore, stageScoreObj.GetComponent<UILabel>(), string.Empty));
            
            timeScoreObj.gameObject.SetActive(true);
            yield return StartCoroutine(this.CountScore(this.timeScore, timeScoreObj.GetComponent<UILabel>(), 0 > this.timeScore ? "[ff0000]" : string.Empty));
            
            finalScoreObj.gameObject.SetActive(true);
            yield return StartCoroutine(this.CountScore(this.finalScore, finalScoreObj.GetComponent<UILabel>(), string.Empty));
		}
		
		// If the game type is neither wave nor time attack, no scores are shown and the button
		// appears at once.
		this._stageNextButton.gameObject.SetActive(true);
	}
	
	private IEnumerator CountScore(int score, UILabel scoreLabel, string fontColorAndScoreSign)
	{
		int count 				= 0;
		// Steps by score / 100 per frame, at least 1, so 1,200 climbs by 12 over 100 frames. A key
		// press or reaching the score ends the loop, and the exact score is then written.
		int deltaScorePerFrame 	= 0 == score / 100 ? 1 : score / 100;
		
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

	private IEnumerator CountTime(double time, UILabel timeLabel, string fontColor)
	{
		double count 			   = 0f;
		// Advances a hundredth of the total time per frame.
		double deltaTimePerFrame 	= 0f == time / 100f ? 1f : time / 100f;
		
		TimeSpan playTime		 = TimeSpan.Zero;
		
		string millSeconds	= string.Empty;
		string colon    		= string.Empty;
		
		while(count < time)
		{
			AudioManager.GetSharedInstance().PlayIncreaseNumberSound();

			if (Input.anyKeyDown) 
			{
				break;
			}
			
			// Adding count seconds to the start time and subtracting the start again yields a
			// TimeSpan of count seconds. The milliseconds, padded to three digits, keep their first
			// two, and single-digit seconds get a leading zero, so 75.5 seconds reads 1:15:50 and
			// 65.05 seconds 1:05:05.
			playTime	= GameStageManager.GetSharedInstance().GetGameStartTime().AddSeconds(count) - GameStageManager.GetSharedInstance().GetGameStartTime();
			millSeconds = playTime.Milliseconds.ToString("000").Remove(2);
			colon		= playTime.Seconds.ToString().Length == 1 ? ":0" : ":";
			
			count += deltaTimePerFrame;
			
			timeLabel.text = fontColor + playTime.Minutes + colon +  playTime.Seconds + ":" + millSeconds;
			
			yield return null;
		}
		
		AudioManager.GetSharedInstance().StopSoundWithName("Increase_Number");
		
		// After the loop ends or a key is pressed, the exact time is formatted the same way.
		playTime    = GameStageManager.GetSharedInstance().GetGameStartTime().AddSeconds(time) - GameStageManager.GetSharedInstance().GetGameStartTime();
		colon       = playTime.Seconds.ToString().Length == 1 ? ":0" : ":";
		millSeconds = playTime.Milliseconds.ToString("000").Remove(2);
		
		timeLabel.text = fontColor + playTime.Minutes + colon + playTime.Seconds + ":" + millSeconds;
		
		yield return new WaitForSeconds(0.5f);
	}
}
