using UnityEngine;

public class LivingSpear : EnemyObject
{
	// Use this for initialization
	void Start ()
	{
	
	}
}
