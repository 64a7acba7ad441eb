using UnityEngine;

public class LivingSword : EnemyObject
{
	// Use this for initialization
	void Start ()
	{
	
	}
}
