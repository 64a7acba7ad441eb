/*
 * Moves a fireball by a fixed step each frame and damages the player on contact. Start spawns the
 * launch effect; when there is none and the name contains HellKeeper or Sytry, it pins y to 0
 * instead. Update does nothing until bActive is set. After that it destroys the ball when it
 * leaves the stage limits, fails the raycast check or is 30 or more units from the player.
 * Otherwise it moves the ball by speed and, within fFireballHitRange, deals nDamage from
 * motherTransform's position.
 */
using UnityEngine;

public class Fireball : MonoBehaviour {
	
	public	GameObject	effectShooting;			//--발사받을 때 터지는 효과
	public	GameObject	effectExplosion;
	
	public	float		fSpeed					= 1;
	
	[HideInInspector]
	public 	bool		bActive					= false;			//--공이 활력이 있는지 아니면 동작하지 않는지 판단
	[HideInInspector]
	public	float		fFireballHitRange		= 0.3f;				//--공의 범위
	[HideInInspector]
	public 	int			nDamage					= 20;
	[HideInInspector]
	public	Transform	motherTransform			= null;
	[HideInInspector]
	public	Vector3		speed					= Vector3.right;
	
	// Use this for initialization
	void Start () 
	{
		if(null != effectShooting)
		{
			Instantiate(effectShooting, gameObject.transform.position, Quaternion.identity);
		}
		else if(null == effectShooting)
		{
			if(gameObject.name.Contains("HellKeeper") || gameObject.name.Contains("Sytry"))
			{
				gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0, gameObject.transform.position.z);
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(false == bActive)
			return;
		
		GameObject	goPlayer		= CharacterManager.GetSharedInstance().GetPlayerGameObject();
		
		// Without a player the position stays zero; the check below then destroys the ball.
		Vector2	vec2PlayerPos		= null == goPlayer ? Vector2.zero : new Vector2(goPlayer.transform.position.x, goPlayer.transform.position.z);
		Vector2	vec2CurrentPos		= new Vector2(gameObject.transform.position.x, gameObject.transform.position.z);


		// The ball survives only while x is below the max limit plus 0.1 and above the min limit
		// minus 0.1.
		bool leftBound				= (GameStageManager.GetSharedInstance().GetPositionLimitMax() + 0.1f) > gameObject.transform.position.x ? true : false;
		bool rightBound				= (GameStageManager.GetSharedInstance().GetPositionLimitMin() - 0.1f) < gameObject.transform.position.x ? true : false;

		bool raycast 				= CharacterManager.GetSharedInstance().CheckRaycast(gameObject.transform.position);
		
		// nearPlayer is true only while the player is under 30 units away, measured on x and z only,
		// ignoring height.
		bool nearPlayer				= 30 > Mathf.Abs((vec2PlayerPos - vec2CurrentPos).magnitude) ? true : false;

		
		//-- 1. 플레이어 없거나 2. 시점 Out(왼쪽) 3. 시점 Out(오른쪽) 4. 벽 닿임 5. 거리가 멀어서 Player에게 충돌하지 않을 경우
		if (	null == goPlayer 
		    || ! leftBound
		    || ! rightBound
		    || ! raycast
		    || ! nearPlayer) 
		{
			Destroy(gameObject);
			return;
		}
		
		if(Time.timeScale != 0)
		{
			if(gameObject.name.Contains("HellKeeper") || gameObject.name.Contains("Sytry"))
			{
				// These two keep y at 0 while moving, using only speed.x.
				gameObject.transform.position = new Vector3(gameObject.transform.position.x + speed.x, 0, gameObject.transform.position.z);
			}
			else
			{
				gameObject.transform.position += speed;
			}
		}
		
		// vec2CurrentPos was taken before this frame's move, so the hit test uses the previous
		// position.
		if(fFireballHitRange > (vec2PlayerPos - vec2CurrentPos).magnitude)		//--플레이어에 닿었을 때
		{
			if(null != effectExplosion)
			{
				Instantiate(effectExplosion, goPlayer.transform.position, Quaternion.identity);
			}
			
			PlayerObject	player = goPlayer.GetComponent<PlayerObject>();

			// Damage is skipped while the player's ignore-damage-at-get-up flag is set, but the
			// ball is still destroyed.
			if(false == player.GetFlagIgnoreDamageAtGetUp())
				player.SetAttackDamage(nDamage, motherTransform.position, 0, 0);
			
			Destroy(gameObject);
		}
	}
}
