/*
 * Holds a character's stats, equipped weapon and angel, and skins; both skin fields start at
 * Constants.NO_EQUIP_SKIN rather than 0.
 */
using UnityEngine;

	public class CharacterInformation
	{
			//----------------Stat----------------//
			public CharacterType _type;
			public int nAttack			= 1;
			public int nHP				= 10;
			public int nEvasion			= 0;
			public int nCritical		= 0;
			public int nCriticalDamage	= 0;
			public int nWeaponType		= 0;	
			public int _currentWeapon	= 0;
			public int _currentAngel	= 0;
			//----------------Skin----------------//
			public int nWeaponSkinType	= Constants.NO_EQUIP_SKIN;
			public int nBodySkinType	= Constants.NO_EQUIP_SKIN;
};
