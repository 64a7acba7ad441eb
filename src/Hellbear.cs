using UnityEngine;

public class Hellbear : EnemyObject
{
	// Use this for initialization
	void Start ()
	{
	
	}
}
