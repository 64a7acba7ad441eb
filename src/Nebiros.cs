using UnityEngine;

public class Nebiros : EnemyObject
{
	// Use this for initialization
	void Start ()
	{
	
	}
}
