/*
 * Declares Leraje as an EnemyObject that adds nothing of its own.
 */
using UnityEngine;

public class Leraje : EnemyObject
{

}
