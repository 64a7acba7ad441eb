using UnityEngine;

public class Naga : EnemyObject
{
	// Use this for initialization
	void Start ()
	{
	
	}
}
