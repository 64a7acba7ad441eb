/*
 * Declares Skeleton as an EnemyObject that adds nothing of its own.
 */
using UnityEngine;

public class Skeleton : EnemyObject
{

}
