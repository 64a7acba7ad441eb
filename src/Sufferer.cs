using UnityEngine;

public class Sufferer : EnemyObject
{
	// Use this for initialization
	void Start ()
	{
	
	}
}
