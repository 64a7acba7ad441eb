/*
 * Pulls a dropped soul toward the player across the ground plane at a height of 0.5, speeding up
 * each frame. On arrival it shows the pickup effect at the player and destroys itself.
 */
using UnityEngine;

public class BlackSoul : MonoBehaviour
{
	const float kSpeedMax = 1.0f;
	const float kSpeedIncrement = 0.01f;
	const float kDistance = 0.2f;
	
	float fSpeed = 0.05f;
	
	public int nMonsterType;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		GameObject pl = CharacterManager.GetSharedInstance ().GetPlayerGameObject ();
		
		Vector3 differ = pl.transform.position - this.gameObject.transform.position;
		
		// The second test ends the pull once the next step would be at least as long as the
		// remaining distance.
		if(kDistance > differ.magnitude || fSpeed > differ.magnitude)
		{
			EffectManager.GetSharedInstance().ShowGetBlackSoulEffect(CharacterManager.GetSharedInstance().GetPlayerGameObject().transform);
			GameObject.Destroy(this.gameObject);
			return;
		}
		
		// Steps are fSpeed units per frame, not scaled by deltaTime. They start at 0.05 and grow
		// by 0.01 each frame.
		Vector3 direction = differ / differ.magnitude * fSpeed;
		
		this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x + direction.x, 0.5f,
															this.gameObject.transform.position.z + direction.z);
		
		// Once fSpeed passes 1.0 it is set back to 1.0 and stops growing.
		if(kSpeedMax < fSpeed)
		{
			fSpeed = kSpeedMax;
			return;
		}
		
		fSpeed += kSpeedIncrement;
	}
}
