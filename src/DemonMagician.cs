using UnityEngine;

public class DemonMagician : EnemyObject
{
	// Use this for initialization
	void Start ()
	{
	
	}
}
