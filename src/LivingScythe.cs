using UnityEngine;

public class LivingScythe : EnemyObject
{
	// Use this for initialization
	void Start ()
	{
	
	}
}
