using UnityEngine;

public class Nivas : EnemyObject
{
	// Use this for initialization
	void Start ()
	{
	
	}
}
