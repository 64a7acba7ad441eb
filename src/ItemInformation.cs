/*
 * Holds one item's name, star count and potion, option and effect numbers; all start at zero
 * except nStar at 1 and stringName empty.
 */
using UnityEngine;

	public class ItemInformation
	{
		//----------------Resource------------//
		public string 	stringName	= string.Empty;
		
		//----------------Stat----------------//
		public int		nStar		= 1;
		public int      nRed       = 0;                                                 // -- 빨강 포션 갯수
        public int      nBlack     = 0;                                                 // -- 검정 포션 갯수
        public int      nGold      = 0;                                                 // -- 골드 포션 갯수
        public int      nOption    = 0;
        public int      nEffect    = 0;
};
