using UnityEngine;

public class Sytry : EnemyObject
{
	// Use this for initialization
	void Start ()
	{
	
	}
}
