/*
 * Keeps the attacks in a list that starts empty rather than null.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterAttackInformationList
{
	public List<CharacterAttackInformation> _attacklist = new List<CharacterAttackInformation>();
};
