/*
 * Shoots the monsters' fireballs. One per battle scene, stored in Awake (null until then). A ball is
 * made from the shooter's fireball prefab (named after the monster, so Fireball can tell the
 * HellKeeper and Sytry balls) and set moving toward the target by speed units a frame.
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
		Vector3 position = shooter.position + Vector3.up;
		GameObject ball = Instantiate(Resources.Load("Effects/Fireball/" + shooter.name.Replace("(Clone)", "") + "_Fireball" + fireballType), position, Quaternion.identity) as GameObject;
		Fireball fireball = ball.GetComponent<Fireball>();

		Vector3 heading = new Vector3(positionTarget.x - position.x, 0, positionTarget.z - position.z);
		fireball.motherTransform = shooter;
		fireball.nDamage = damage;
		fireball.fFireballHitRange = radius;
		fireball.speed = heading.normalized * speed;
		fireball.bActive = true;
	}
}
