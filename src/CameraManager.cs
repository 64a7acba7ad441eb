/*
 * Moves the main camera toward a target position that follows the player and eases it there each
 * frame. Zooming and shaking change that target for a limited time.
 * UpdateCameraPositionWithPlayerPosition and ZoomInToPosition set the target, and ShakeCamera
 * starts a countdown. Update then adds the shake offset, ends the zoom once its time has run out,
 * and moves the camera. Other code reaches the single instance that was stored in Awake.
 */
using System;
using UnityEngine;

public class CameraManager : MonoBehaviour
{
	private void Awake()
	{
		// The camera's starting position becomes the offset from the player, so the camera has to
		// be placed in the scene relative to the world origin.
		this.cameraMain = GameObject.FindWithTag("MainCamera").camera;
		this.positionCameraOffset = this.cameraMain.transform.position;
		CameraManager.sharedInstance = this;
		this.quaternionCamerarotations = this.cameraMain.transform.rotation;
	}

	private void Start()
	{
	}

	private void Update()
	{
		Vector3 positionCameraCurrent = this.positionCameraCurrent;
		// Zoom ends only here, once more than fZoomDuration seconds have passed since
		// ZoomInToPosition was called.
		if (this.bZoomIn && Time.time - this.fZoomBeginTime > this.fZoomDuration)
		{
			this.bZoomIn = false;
		}
		if (0f < this.fShakeCount)
		{
			// The countdown keeps running while the game is paused, so a shake can run out during
			// a pause without ever moving the camera.
			this.fShakeCount -= Time.deltaTime;
			if (!GameStageManager.GetSharedInstance().GetPauseState())
			{
				if (this.nShakeDirection == 2)
				{
					// Type 2 picks the x axis or the z axis at random each frame. The z jolt is
					// skipped while zoomed, so the zoom framing is kept.
					if (UnityEngine.Random.Range(0, 2) == 0)
					{
						positionCameraCurrent += new Vector3(UnityEngine.Random.Range(0f, this.fShakeRange) * 0.1f, 0f, 0f);
					}
					else if (!this.bZoomIn)
					{
						positionCameraCurrent += new Vector3(0f, 0f, UnityEngine.Random.Range(0f, this.fShakeRange) * 0.1f);
					}
				}
				else
				{
					// Types 0 and 1 flip their sign every frame. The first frame of a shake uses
					// half the amplitude, for example at most 0.1 units instead of 0.2 when the
					// range is 2.
					if (this.bPrevShakeToPlusDirection)
					{
						this.bPrevShakeToPlusDirection = false;
						if (this.nShakeDirection == 0)
						{
							positionCameraCurrent = ((!this.bFirstStart) ? (positionCameraCurrent - new Vector3(UnityEngine.Random.Range(0f, this.fShakeRange) * 0.1f, 0f, 0f)) : (positionCameraCurrent - new Vector3(UnityEngine.Random.Range(0f, this.fShakeRange) * 0.05f, 0f, 0f)));
						}
						else if (this.nShakeDirection == 1)
						{
							positionCameraCurrent = ((!this.bFirstStart) ? (positionCameraCurrent - new Vector3(0f, UnityEngine.Random.Range(0f, this.fShakeRange) * 0.1f, 0f)) : (positionCameraCurrent - new Vector3(0f, UnityEngine.Random.Range(0f, this.fShakeRange) * 0.05f, 0f)));
						}
					}
					else
					{
						this.bPrevShakeToPlusDirection = true;
						if (this.nShakeDirection == 0)
						{
							positionCameraCurrent = ((!this.bFirstStart) ? (positionCameraCurrent + new Vector3(UnityEngine.Random.Range(0f, this.fShakeRange) * 0.1f, 0f, 0f)) : (positionCameraCurrent + new Vector3(UnityEngine.Random.Range(0f, this.fShakeRange) * 0.05f, 0f, 0f)));
						}
						else if (this.nShakeDirection == 1)
						{
							positionCameraCurrent = ((!this.bFirstStart) ? (positionCameraCurrent + new Vector3(0f, UnityEngine.Random.Range(0f, this.fShakeRange) * 0.1f, 0f)) : (positionCameraCurrent + new Vector3(0f, UnityEngine.Random.Range(0f, this.fShakeRange) * 0.05f, 0f)));
						}
					}
					this.bFirstStart = false;
				}
			}
		}
		else
		{
			this.bFirstStart = true;
		}
		this.cameraMain.transform.rotation = this.quaternionCamerarotations;
		if (0f < this.fShakeCount)
		{
			this.cameraMain.transform.position = positionCameraCurrent;
		}
		else
		{
			// Without a shake, the camera moves 5% of the remaining distance each frame. While
			// shaking, it snaps straight to the shaken target.
			this.cameraMain.transform.position = Vector3.Lerp(this.cameraMain.transform.position, positionCameraCurrent, 0.05f);
		}
		if (this.bHit)
		{
			// The background loses 0.1 of red per frame, so a full red background clears in ten
			// frames.
			Color colorBackground = this.cameraMain.backgroundColor - new Color(0.1f, 0f, 0f, 0f);
			this.cameraMain.backgroundColor = colorBackground;
			if (0f >= colorBackground.r)
			{
				this.bHit = false;
			}
		}
	}

	public void UpdateCameraPositionWithPlayerPosition(Vector3 pos)
	{
		int nStage = GameInformationStorage.GetSharedInstance().GetCurrentStageForDifficulty((int)GameInformationStorage.GetSharedInstance().GetStageDifficulty());
		nStage = ((nStage != 0) ? (nStage % 9) : 9);
		nStage = ((nStage == -1) ? 0 : nStage);
		Vector3 position;
		if (this.bZoomIn)
		{
			if (!this.bMoveCameraWhileZoom)
			{
				return;
			}
			// The zoomed position is two thirds of pos plus the offset. For example, (3,6,-9)
			// becomes (2,4,-6).
			Vector3 vectorZoomShift = pos + this.positionCameraOffset;
			vectorZoomShift /= this.fZoomInFactor;
			position = pos + this.positionCameraOffset - vectorZoomShift;
		}
		else
		{
			RaycastHit raycastHitDown;
			RaycastHit raycastHitUp;
			// When a CollMeshDown surface lies within 3.5 units behind a point 5 units above the
			// player, and no CollMeshUp lies ahead of a point 20 units up, the camera z is held
			// 2.2 units in front of the hit point.
			if (Physics.Raycast(new Vector3(pos.x, pos.y + 5f, pos.z), Vector3.back, out raycastHitDown, 3.5f) && raycastHitDown.collider.gameObject.name == "CollMeshDown"
				&& !(Physics.Raycast(new Vector3(pos.x, pos.y + 20f, pos.z), Vector3.forward, out raycastHitUp, 3.5f) && raycastHitUp.collider.gameObject.name == "CollMeshUp"))
			{
				this.fMinCameraZ = raycastHitDown.point.z - 2.2f;
				position = new Vector3(pos.x + this.positionCameraOffset.x, pos.y + this.positionCameraOffset.y, this.fMinCameraZ);
			}
			else
			{
				position = new Vector3(pos.x + this.positionCameraOffset.x, pos.y + this.positionCameraOffset.y, pos.z + this.positionCameraOffset.z);
			}
		}
		if (!CharacterManager.GetSharedInstance().NoMonsterShowing())
		{
			float fLimitMarginX = 4.1f;
			// While a monster is showing, x is held 4.1 units inside the stage limits. The maximum
			// is checked first, so it wins when the limits are closer than 8.2 units.
			if (GameStageManager.GetSharedInstance().GetPositionLimitMax() - fLimitMarginX < position.x)
			{
				position = new Vector3(GameStageManager.GetSharedInstance().GetPositionLimitMax() - fLimitMarginX, position.y, position.z);
			}
			else if (GameStageManager.GetSharedInstance().GetPositionLimitCurrentMin() + fLimitMarginX > position.x)
			{
				position = new Vector3(GameStageManager.GetSharedInstance().GetPositionLimitCurrentMin() + fLimitMarginX, position.y, position.z);
			}
		}
		this.positionCameraCurrent = position;
	}

	public void ShakeCamera(float duration, float range, int directionType)
	{
		// A negative duration falls back to fShakeMax, which is 0.1 seconds.
		this.fShakeCount = ((0f <= duration) ? duration : this.fShakeMax);
		this.fShakeRange = range;
		this.nShakeDirection = directionType;
	}

	public void ZoomInToPosition(Vector3 targetPosition, float duration, bool moveCameraWhileZoom)
	{
		this.fZoomDuration = duration;
		this.fZoomBeginTime = Time.time;
		this.bMoveCameraWhileZoom = moveCameraWhileZoom;
		// Without camera movement during the zoom, the target is fixed here, because
		// UpdateCameraPositionWithPlayerPosition returns early until the zoom ends.
		if (!moveCameraWhileZoom)
		{
			Vector3 vectorZoomShift = targetPosition + this.positionCameraOffset;
			vectorZoomShift /= this.fZoomInFactor;
			this.positionCameraCurrent = targetPosition + this.positionCameraOffset - vectorZoomShift;
		}
		this.bZoomIn = true;
	}

	private static CameraManager sharedInstance = null;

	public static CameraManager GetSharedInstance()
	{
		// This is null until some instance has run Awake.
		return CameraManager.sharedInstance;
	}

	private Camera cameraMain;

	public Vector3 positionCameraOffset;

	private Vector3 positionCameraCurrent;

	private float fMinCameraZ;

	private float fShakeMax = 0.1f;

	private float fShakeCount;

	private float fShakeRange;

	private int nShakeDirection;

	private bool bPrevShakeToPlusDirection;

	private bool bFirstStart = true;

	private bool bHit;

	private bool bZoomIn;

	private bool bMoveCameraWhileZoom;

	private float fZoomBeginTime;

	private float fZoomDuration;

	private Vector3 positionZoom;

	/// <summary>
	/// A value of 3 places the zoomed target at two thirds of the unzoomed position.
	/// </summary>
	private float fZoomInFactor = 3f;

	public Quaternion quaternionCamerarotations;
}
