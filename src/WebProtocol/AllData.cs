/*
 * Progress record exchanged with the server: balances, clears per difficulty, mission reward
 * flags, paid packages and per-hero, angel and sundries levels. The constructor fills two
 * Character entries and empty angel and sundries maps, so a fresh record has no null collections.
 */
using System.Collections.Generic;

namespace WebProtocol
{
	// The user's whole progress as uploaded and downloaded; dictionaries are keyed by 1-based item index.
	public class AllData
	{
		public enum Package
		{
			Starter,
			Upgrade,
		}

		public class Character
		{
			public Dictionary<int, int> weapon = new Dictionary<int, int>();
			public Dictionary<int, int> skill = new Dictionary<int, int>();
			public Dictionary<int, int> skin = new Dictionary<int, int>();
		}

		public List<Package> paidPackage = new List<Package>();
		public int gold;
		public int blackSoul;
		public int redSoul;
		public int easyClear;
		public int normalClear;
		public int hardClear;
		public int lastAngel;
		public bool easyMission;
		public bool normalMission;
		public bool hardMission;
		public Character[] characters;
		public Dictionary<int, int> angel;
		public Dictionary<int, int> sundries;

		public AllData()
		{
			characters = new Character[] { new Character(), new Character() };
			angel = new Dictionary<int, int>();
			sundries = new Dictionary<int, int>();
		}
	}
}
