using UnityEngine;

public class Sworder : EnemyObject
{
	// Use this for initialization
	void Start ()
	{
	
	}
}
