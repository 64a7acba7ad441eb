/*
 * Drives the stage result screen. Open sets the difficulty text and icons and starts
 * CounterCoroutine. After a delay, that coroutine reads the run's statistics, counts each one up
 * on its label in turn, then picks and animates a clear rank from the number of hits taken, and
 * finally shows the next button. The next button credits the black souls earned in the stage,
 * records dungeon progress through DefineManager in SaveClearDungeon, loads the clear bonus scene
 * and updates missions.
 */
using UnityEngine;
using System;
using System.Collections;

public class ResultPanelManager : MonoBehaviour
{
    public enum DungeonMode
    {
        Stage,
        Wave,
        TimeAttack,
    }

    private UISprite _clearRankSprite;
    private UILabel _difficultyLabel;
    private UISprite _difficultyIconSprite1;
    private UISprite _difficultyIconSprite2;
    private UILabel _playTimeLabel;
    private UILabel _damageCountLabel;
    private UILabel _maxComboCountLabel;
    private UILabel _maxDamageLabel;
    private UILabel _takeBlackSoulLabel;
    private UIButton _nextButton;

    string[] _dungeonName = { "림보", "분노지옥", "이단지옥", "얼음지옥", "검수지옥" };

    // Use this for initialization

    void Awake()
    {   
        _clearRankSprite = transform.FindChild("Sprite (Ui_Grade)").GetComponent<UISprite>();
        _difficultyLabel = transform.FindChild("Label (difficulty)").GetComponent<UILabel>();

        _difficultyIconSprite1 = transform.FindChild("Sprite (Ui_LevelIconLeft)").GetComponent<UISprite>();
        _difficultyIconSprite2 = transform.FindChild("Sprite (Ui_LevelIconRight)").GetComponent<UISprite>();

        _playTimeLabel = transform.FindChild("Label (PlayTime)").GetComponent<UILabel>();

        _damageCountLabel = transform.FindChild("Label (DamagedCount)").GetComponent<UILabel>();

        _maxComboCountLabel = transform.FindChild("Label (BestCombo)").GetComponent<UILabel>();

        _maxDamageLabel = transform.FindChild("Label (BestDamage)").GetComponent<UILabel>();

        _takeBlackSoulLabel = transform.FindChild("Label (GetBlackSoulCount)").GetComponent<UILabel>();

		_nextButton = transform.FindChild("ButtonNext").GetComponent<UIButton>();
		UIEventListener.Get(_nextButton.gameObject).onClick += ProcessStageNextButton;
    }

    public void Open()
    {
        gameObject.SetActive(true);

        // Only Easy, Normal and Hard set the text and icons. Any other difficulty leaves whatever
        // they held before.
        if (GameInformationStorage.GetSharedInstance().GetStageDifficulty() == DungeonType.Easy)
        {
            _difficultyLabel.text = ScriptManager.Instance.GetLabel(109);
            _difficultyIconSprite1.spriteName = "Ui_IconEasy";
            _difficultyIconSprite2.spriteName = "Ui_IconEasy";
        }
        else if (GameInformationStorage.GetSharedInstance().GetStageDifficulty() == DungeonType.Normal)
        {
            _difficultyLabel.text = ScriptManager.Instance.GetLabel(110);
            _difficultyIconSprite1.spriteName = "Ui_IconNormal";
            _difficultyIconSprite2.spriteName = "Ui_IconNormal";
        }
        else if (GameInformationStorage.GetSharedInstance().GetStageDifficulty() == DungeonType.Hard)
        {
            _difficultyLabel.text = ScriptManager.Instance.GetLabel(111);
            _difficultyIconSprite1.spriteName = "Ui_IconHard";
            _difficultyIconSprite2.spriteName = "Ui_IconHard";
        }

        // MakePixelPerfect runs after the sprite name change so each icon takes the new sprite's
        // native size.
        _difficultyIconSprite1.MakePixelPerfect();
        _difficultyIconSprite2.MakePixelPerfect();

        transform.FindChild("Label_PlayTime").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(139);
        transform.FindChild("Label_DamageNum").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(140);
        transform.FindChild("Label_ComboNum").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(141);
        transform.FindChild("Label_MaxDamage").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(142);
        transform.FindChild("Label_GetBlackSoul").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(143);

        _nextButton.transform.FindChild("Label_Next").GetComponent<UILabel>().text = ScriptManager.Instance.GetLabel(144);

        // Started by name, so it can be stopped with StopCoroutine("CounterCoroutine").
        StartCoroutine("CounterCoroutine");
    }


    /// <summary>
    /// The statistics are read once, after the first wait. Each yield return StartCoroutine
    /// finishes one label's count before the next label is shown, so the figures appear strictly
    /// one after another.
    /// </summary>
    IEnumerator CounterCoroutine()
    {
        yield return new WaitForSeconds(2.0f);

        double playTime = GameStageManager.GetSharedInstance().GetDoublePlayingTime();
        int damagedCnt = GameInformationStorage.GetSharedInstance().GetDamagedCnt();
        int bestCombo = GameInformationStorage.GetSharedInstance().GetBestComboCnt();
        int bestDamage = GameInformationStorage.GetSharedInstance().GetBestDamage();
        int getBlackSoulCnt = GameStageManager.GetSharedInstance().GetAddingBlackSoulInGame();
        yield return new WaitForSeconds(0.5f);
        _playTimeLabel.gameObject.SetActive(true);
        yield return StartCoroutine(CountTime(playTime, _playTimeLabel, "[f0ebdc]"));
        _damageCountLabel.gameObject.SetActive(true);
        yield return StartCoroutine(CountScore(damagedCnt, _damageCountLabel, "[eb3213]"));
        _maxComboCountLabel.gameObject.SetActive(true);
        yield return StartCoroutine(CountScore(bestCombo, _maxComboCountLabel, "[f0ebdc]"));
        _maxDamageLabel.gameObject.SetActive(true);
        yield return StartCoroutine(CountScore(bestDamage, _maxDamageLabel, "[f0ebdc]"));

        _takeBlackSoulLabel.gameObject.SetActive(true);
        yield return StartCoroutine(CountScore(getBlackSoulCnt, _takeBlackSoulLabel, "[f0ebdc]"));

        // Rank comes only from hits taken: 0 gives SSS, 1–2 gives SS, 3–4 gives S, 5–6 gives A,
        // 7–8 gives B, and 9 or more gives C.
        if (damagedCnt == 0)
        {
            _clearRankSprite.spriteName = "Ui_GradeSSS";
        }
        else if (damagedCnt < 3)
        {
            _clearRankSprite.spriteName = "Ui_GradeSS";
        }
        else if (damagedCnt < 5)
        {
            _clearRankSprite.spriteName = "Ui_GradeS";
        }
        else if (damagedCnt < 7)
        {
            _clearRankSprite.spriteName = "Ui_GradeA";
        }
        else if (damagedCnt < 9)
        {
            _clearRankSprite.spriteName = "Ui_GradeB";
        }
        else
        {
            _clearRankSprite.spriteName = "Ui_GradeC";
        }

        _clearRankSprite.MakePixelPerfect();
        // The native size is doubled here, and the tween below targets half of that doubled scale.
        // The rank therefore shrinks back to native size with an elastic ease over 0.8 seconds,
        // for example 100 to 200 and back to 100.
        _clearRankSprite.transform.localScale = new Vector3(_clearRankSprite.transform.localScale.x * 2, _clearRankSprite.transform.localScale.y * 2, 1.0f);

        _clearRankSprite.gameObject.SetActive(true);

        transform.FindChild("Eff_ResultGradeHalo").gameObject.SetActive(true);

        AudioManager.GetSharedInstance().PlaySoundWithName(Constants.SOUND_RANK);

 
        TweenManager.GetSharedInstance().ScaleEase(_clearRankSprite.gameObject, TweenManager.EaseType.EaseOutElastic,
              new Vector3(_clearRankSprite.transform.localScale.x * 0.5f, _clearRankSprite.transform.localScale.y * 0.5f, 1.0f), 0.8f);

        // This wait matches the tween length, so the difficulty line appears once the rank
        // animation ends.
        yield return new WaitForSeconds(0.8f);

        transform.FindChild("Eff_ResultGradeHalo").gameObject.SetActive(true);

        _difficultyLabel.gameObject.SetActive(true);
        _difficultyIconSprite1.gameObject.SetActive(true);
        _difficultyIconSprite2.gameObject.SetActive(true);

        // The next button appears last, so it cannot be pressed while the counters are running.
        yield return new WaitForSeconds(0.8f);
        AudioManager.GetSharedInstance().PlaySoundWithName(Constants.SOUND_RANK_BUTTON);
		_nextButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Counts a label up in about 100 frames. The step is score / 100, or 1 when score is below
    /// 100: 250 steps by 2 over 125 frames, and 50 steps by 1 over 50 frames. A score of 0 or less
    /// skips the loop.
    /// </summary>
    private IEnumerator CountScore(int score, UILabel scoreLabel, string fontColorAndScoreSign)
    {
        int count = 0;

        int deltaScorePerFrame = score / 100 == 0 ? 1 : score / 100;


        while (count < score)
        {
            AudioManager.GetSharedInstance().PlayIncreaseNumberSound();
            // A key press ends the count early and jumps straight to the final value below.
            if (Input.anyKeyDown == true)
            {
                break;
            }

            count += deltaScorePerFrame;
            scoreLabel.text = fontColorAndScoreSign + count.ToString("n0");
            yield return null;

        }

        AudioManager.GetSharedInstance().StopSoundWithName("Increase_Number");

        // The exact score is always written last, which covers an early break and any overshoot
        // from the last step. For example, 255 with step 2 briefly shows 256.
        scoreLabel.text = fontColorAndScoreSign + score.ToString("n0");
        yield return new WaitForSeconds(0.5f);
    }

    private IEnumerator CountTime(double time, UILabel timeLabel, string fontColor)
    {
        double count = 0;

        // The step is time / 100, so the count also runs in about 100 frames. The fallback of 1
        // applies only when time is exactly 0, and then the loop does not run.
        double deltaTimePerFrame = time / 100 == 0 ? 1 : time / 100;

        while (count < time)
        {
            AudioManager.GetSharedInstance().PlayIncreaseNumberSound();
            if (Input.anyKeyDown == true)
            {
                break;
            }

            // Adding count seconds to the start time and subtracting the start again turns count
            // into a TimeSpan.
            TimeSpan playTime = GameStageManager.GetSharedInstance().GetGameStartTime().AddSeconds(count) - GameStageManager.GetSharedInstance().GetGameStartTime();

            // The three-digit milliseconds are cut to their first two digits, which gives
            // hundredths by truncation: 456 ms shows as 45.
            string millSeconds = playTime.Milliseconds.ToString("000").Remove(2);

		    // A single-digit seconds value gets a leading zero, so 75.456 seconds shows as 1:15.45
		    // and 65.456 seconds as 1:05.45.
		    string colon = playTime.Seconds.ToString().Length == 1 ? ":0" : ":";
		
		    // The label shows the value from before this step, so the first frame reads 0:00.00.
		    count += deltaTimePerFrame; 
            timeLabel.text = fontColor + playTime.Minutes + colon + playTime.Seconds + "." + millSeconds;
            yield return null;
        }

        AudioManager.GetSharedInstance().StopSoundWithName("Increase_Number");

        // The exact final time is always written after the loop, as in CountScore.
        TimeSpan gamePlayTime = GameStageManager.GetSharedInstance().GetGameStartTime().AddSeconds(time) - GameStageManager.GetSharedInstance().GetGameStartTime();
        string gamePlayColon = gamePlayTime.Seconds.ToString().Length == 1 ? ":0" : ":";
        string gamePlayMillSeconds = gamePlayTime.Milliseconds.ToString("000").Remove(2);
        timeLabel.text = fontColor + gamePlayTime.Minutes + gamePlayColon + gamePlayTime.Seconds + "." + gamePlayMillSeconds;

        yield return new WaitForSeconds(0.5f);
    }

    private void ProcessStageNextButton(GameObject sender)
    {
        AudioManager.GetSharedInstance().PlaySoundWithName("button");

        // The earned black souls move into storage, and the in-game counter is then zeroed, so a
        // second press adds nothing.
        GameInformationStorage.GetSharedInstance().AddBlackSoul(GameStageManager.GetSharedInstance().GetAddingBlackSoulInGame());
        GameStageManager.GetSharedInstance().SetAddingBlackSoulInGame(0);

		// Progress is saved before the scene load is requested, and the mission updates follow the
		// request.
		SaveClearDungeon();
        SceneManager.Instance.LoadScene(SceneManager.SceneType.SCENE_CLEAR_BONUS);

        MissionManager.Instance().ClearStage();
        MissionManager.Instance().Combo(GameInformationStorage.GetSharedInstance().GetBestComboCnt());
    }

    /// <summary>
    /// Advances the progress of the selected difficulty only when the dungeon just cleared is the
    /// one recorded as next to clear.
    /// </summary>
    private void SaveClearDungeon()
    {
        Debug.Log("SaveClearDungeon");

        // The stage and index give a 1-based dungeon number with nine per stage: stage 2, index 3
        // gives 2 * 9 + 3 + 1 = 22, and 45 is stage 4, index 8.
        int currentDungeon = GameInformationStorage.GetSharedInstance().GetSelectedDungeonStage() * 9
                           + GameInformationStorage.GetSharedInstance().GetSelectedDungeonIndex() + 1;

        int openDungeonCount = (int)DefineManager.Instance().GetDefine(DefineType.DungeonOpen);

        DungeonType type = GameInformationStorage.GetSharedInstance().GetSelectedDungeonType();

        // These defaults stay in place for a type other than Easy, Normal or Hard. clearDungeon
        // then stays 0, never equals a number of 1 or more, and the method returns below.
        DefineType difficultyMaxClear = DefineType.Dungeon_Normal;

        int clearDungeon = 0;

        if (type == DungeonType.Easy)
        {
            difficultyMaxClear = DefineType.Dungeon_Easy;
            // The progress value is stored as a string, so int.Parse throws if it is missing or
            // not numeric.
            clearDungeon = int.Parse(DefineManager.Instance().GetDefine(DefineType.Dungeon_Easy) as string);
        }
        else if (type == DungeonType.Normal)
        {
            difficultyMaxClear = DefineType.Dungeon_Normal;
            clearDungeon = int.Parse(DefineManager.Instance().GetDefine(DefineType.Dungeon_Normal) as string);
        }
        else if (type == DungeonType.Hard)
        {
            difficultyMaxClear = DefineType.Dungeon_Hard;
            clearDungeon = int.Parse(DefineManager.Instance().GetDefine(DefineType.Dungeon_Hard) as string);
        }

        // This report is made on any clear of dungeon 9 or later while signed in, before the
        // progress check, so it repeats on replays.
        if (currentDungeon >= 9 
            && Social.localUser.authenticated)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", 100, HandleAutherticated);
        }

        Debug.Log("clearDungeon " + clearDungeon);
        Debug.Log("currentDungeon " + currentDungeon);

        // Replaying an earlier dungeon changes nothing.
        if (clearDungeon != currentDungeon) return;

        if (currentDungeon == 45)
        {
            // The last dungeon unlocks the next difficulty only while fewer difficulties are open
            // than this one's position needs. It never does when the open count is 2.
            if (openDungeonCount == 2 || openDungeonCount > (int)type) return;

            DefineManager.Instance().SetDefine(difficultyMaxClear, currentDungeon.ToString());
            // The next difficulty is found by adding 1 to the enum value, which depends on
            // Dungeon_Easy, Dungeon_Normal and Dungeon_Hard being consecutive in DefineType.
            difficultyMaxClear = (DefineType)((int)difficultyMaxClear + 1);
            openDungeonCount++;
            DefineManager.Instance().SetDefine(DefineType.DungeonOpen, openDungeonCount);
            // The newly opened difficulty starts at dungeon 1.
            DefineManager.Instance().SetDefine(difficultyMaxClear, "1");
        }
        else
        {
        

            // Otherwise the frontier moves one dungeon on: clearing 22 stores "23".
            currentDungeon++;

            DefineManager.Instance().SetDefine(difficultyMaxClear, currentDungeon.ToString());
        }
    }

    private void HandleAutherticated(bool success)
    {
        Debug.Log("ResultPanelManager HandleAutherticated " + success);
    }
}
