using UnityEngine;

public class FireDemon : EnemyObject
{
	// Use this for initialization
	void Start ()
	{
	
	}
}
