/*
 * Request bodies sent through WebServerManagerInstance, each deriving from Response. Classes with
 * no fields are requests whose type alone says what is asked.
 */
namespace WebProtocol
{
	public static class ToServer
	{
		public class RegistOldUser : Response
		{
			public AllData _data;
			public string _gameVersion;
			public PlatformType _platformType;
			public string _nickname;
			public string _externID;
		}

		public class Authorized : Response
		{
			public PlatformType _platformType;
			public string _nickname;
			public string _externID;
			public string _gameVersion;
		}

		public class GetUserInfo : Response
		{
		}

		public class UpdateGuestData : Response
		{
			public AllData _data;
			public string _gameVersion;
			public PlatformType _platformType;
			public string _nickname;
		}

		public class PurchaseAndroid : Response
		{
			public string product_id;
			public string signed_data;
			public string signature;
		}

		public class PurchaseIOS : Response
		{
			public string product_id;
			public string receipt;
		}

		public class Exchange : Response
		{
			// The goods shop's offer: 0-5 its gold offers, 6-11 its black soul offers (bought with red souls).
			public enum ExchangeType
			{
			}

			public ExchangeType type;
		}

		public class BuySkill : Response
		{
			public int character_idx;
			public int skill_idx;
		}

		public class Revival : Response
		{
		}

		public class BuySundries : Response
		{
			public int sundries_idx;
			public int upgrade;
		}

		public class BuySkin : Response
		{
			/// <summary>
			/// SkinPanelManager sends index 1 for both heroes, with progress capped at 1000.
			/// </summary>
			public int amos_index;
			public int amos_progress;
			public int andra_index;
			public int andra_progress;
		}
	}
}
