/*
 * Runs one battle stage: stage data, x limits, pause state, play time and the souls gained in it.
 * One per battle scene; GetSharedInstance returns the one stored in Awake, or makes one.
 */
using System;
using UnityEngine;

public class GameStageManager : MonoBehaviour {

	static GameStageManager sharedInstance = null;

	public static GameStageManager GetSharedInstance()
	{
		if(null == sharedInstance)
		{
			GameObject g = new GameObject();
			g.name = "GameStageManager";
			sharedInstance = g.AddComponent<GameStageManager>();
		}

		return sharedInstance;
	}

	private bool	bPause = false;
	private float	fLastTimeScale = 1.0f;

	void Awake()
	{
		sharedInstance = this;
	}

	public GameStageDataObject GetGameStageDataObject()
	{
		return null;
	}

	public void StageDataLoadingCompleted()
	{
	}

	public bool GetPauseState()
	{
		return bPause;
	}

	public void SetPauseState(bool pause)
	{
		bPause = pause;
	}

	public float GetLastTimeScale()
	{
		return fLastTimeScale;
	}

	public void SetLastTimeScale(float timeScale)
	{
		fLastTimeScale = timeScale;
	}

	public void PauseGame(bool pause)
	{
	}

	public void ContinueGame()
	{
	}

	public float GetPositionLimitMax()
	{
		return 0;
	}

	public float GetPositionLimitMin()
	{
		return 0;
	}

	public float GetPositionLimitCurrentMin()
	{
		return 0;
	}

	public void UpdateMinimumPosition()
	{
	}

	public void CheckCharacterPositionEvent()
	{
	}

	public void CheckSectorEvent(int groupNumber)
	{
	}

	public int GetAddingBlackSoulInGame()
	{
		return 0;
	}

	public void SetAddingBlackSoulInGame(int count)
	{
	}

	public DateTime GetGameStartTime()
	{
		return DateTime.MinValue;
	}

	public string GetRemainGameTimeStr()
	{
		return string.Empty;
	}

	public int GetIntegerPlayingTime()
	{
		return 0;
	}

	public double GetDoublePlayingTime()
	{
		return 0;
	}
}
