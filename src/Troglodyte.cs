using UnityEngine;

public class Troglodyte : EnemyObject
{
	// Use this for initialization
	void Start ()
	{
	
	}
}
