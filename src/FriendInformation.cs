/*
 * Holds a friend's stats, equipment, skins, ID and nickname, with all three skin fields starting
 * at Constants.NO_EQUIP_SKIN. dictionarySkills is never created here, so it stays null until other
 * code assigns it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendInformation
	{
			public FriendInformation()
			{
			}
				
			public int		nType;
			public int		nAttack			= 1;			/*초기 1*/
			public int		nHP				= 10;			/*초기 10*/
			public int		nEvasion;
			public int		nCritical;
			public int		nCriticalDamage;
			public int		nWeaponType;
			public int		nWeaponLevel;
			public int		nAngelType;
			public int		nWeaponSkinType	= Constants.NO_EQUIP_SKIN;
			public int		nBodySkinType	= Constants.NO_EQUIP_SKIN;
			public int		nAngelSkinType	= Constants.NO_EQUIP_SKIN;
			//--
			public string	stringID		= string.Empty;
			public string	stringNickname	= string.Empty;
			//--
			public Dictionary<int, int>		dictionarySkills;
	}
