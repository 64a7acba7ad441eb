using UnityEngine;

public class Imp : EnemyObject
{
	// Use this for initialization
	void Start ()
	{
	
	}
}
