/*
 * Pairs a status effect with one attack's timing entries; the list starts null.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterAttackInformation
{
	public int 			nStatusEffect = 0;
	public List<CharacterAttackTimeInformation> listAttackTimeObjects = null;
};
