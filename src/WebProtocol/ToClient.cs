namespace WebProtocol
{
	public static class ToClient
	{
		public class RegistOldUser : Response
		{
			/// <summary>
			/// Mission rows picked for the day, one per difficulty.
			/// </summary>
			public int easy_mission;
			public int normal_mission;
			public int hard_mission;
		}

		public class Authorized : Response
		{
			public bool isNewAttend;
			public int dailyCount;
			public int easy_mission;
			public int normal_mission;
			public int hard_mission;
		}

		public class GetUserInfo : Response
		{
			public AllData _data;
			public AllData.Character[] _characters;
		}

		public class UpdateGuestData : Response
		{
		}

		public class PurchaseAndroid : Response
		{
		}

		public class PurchaseIOS : Response
		{
		}

		public class Exchange : Response
		{
		}

		public class BuySkill : Response
		{
		}

		public class Revival : Response
		{
		}

		public class BuySundries : Response
		{
		}

		public class BuySkin : Response
		{
		}
	}
}
