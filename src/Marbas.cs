using UnityEngine;

public class Marbas : EnemyObject
{
	// Use this for initialization
	void Start ()
	{
	
	}
}
