/*
 * Shoots the monsters' fireballs. One per battle scene, stored in Awake (null until then).
 */
using UnityEngine;

public class FireballManager : MonoBehaviour {

	static FireballManager sharedInstance = null;

	public static FireballManager GetSharedInstance()
	{
		return sharedInstance;
	}

	void Awake()
	{
		sharedInstance = this;
	}

	public void ShootFireball(int fireballType, Transform shooter, Vector3 positionTarget, int damage, float radius, float speed)
	{
	}
}
