using UnityEngine;

public class FallenBishop : EnemyObject
{
	// Use this for initialization
	void Start ()
	{
	
	}
}
