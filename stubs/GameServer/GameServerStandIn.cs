// Stand-in for the game's server: answers WebServerManagerInstance's requests in-process. It keeps
// the one user's record (progress and account) for the program's run, counts attendance days, picks
// the day's missions, applies the shop requests to the record and refuses every purchase receipt.
using System;
using WebProtocol;

namespace GameServer
{
	public static class GameServerStandIn
	{
		// Test-only: when not 0, every request is answered with this code and nothing is applied.
		public static int ForceErrorCode;

		const int CodeAlreadyRegistered = 10;
		const int CodeReceiptRefused = 30;

		static bool registered;
		static AllData data;
		static string nickname;
		static string externID;
		static PlatformType platform;
		static DateTime lastAttendDay;
		static int dailyCount;
		static DateTime missionDay;
		static int easyMission, normalMission, hardMission;

		static GameServerStandIn()
		{
			Reset();
		}

		public static void Reset()
		{
			ForceErrorCode = 0;
			registered = false;
			data = new AllData();
			data.lastAngel = 1;
			nickname = externID = null;
			platform = PlatformType.GuestPlay;
			lastAttendDay = missionDay = DateTime.MinValue;
			dailyCount = 0;
		}

		public static string Nickname { get { return nickname; } }
		public static string ExternID { get { return externID; } }
		public static PlatformType Platform { get { return platform; } }
		public static AllData Data { get { return data; } }

		public static Response Handle(Response request)
		{
			Response reply = (Response)Activator.CreateInstance(typeof(ToClient).GetNestedType(request.GetType().Name));
			if (ForceErrorCode != 0)
			{
				reply.code = ForceErrorCode;
				reply.message = "error forced by a test";
				return reply;
			}

			switch (request)
			{
			case ToServer.RegistOldUser r:
				if (registered)
				{
					reply.code = CodeAlreadyRegistered;
					reply.message = "user already registered";
					break;
				}
				registered = true;
				Store(r._data);
				nickname = r._nickname;
				externID = r._externID;
				platform = r._platformType;
				RollMissions();
				ToClient.RegistOldUser regist = (ToClient.RegistOldUser)reply;
				regist.easy_mission = easyMission;
				regist.normal_mission = normalMission;
				regist.hard_mission = hardMission;
				break;
			case ToServer.Authorized:
				ToClient.Authorized auth = (ToClient.Authorized)reply;
				auth.isNewAttend = lastAttendDay != DateTime.Today;
				if (auth.isNewAttend)
				{
					lastAttendDay = DateTime.Today;
					dailyCount = dailyCount % 10 + 1;
				}
				auth.dailyCount = dailyCount;
				RollMissions();
				auth.easy_mission = easyMission;
				auth.normal_mission = normalMission;
				auth.hard_mission = hardMission;
				break;
			case ToServer.GetUserInfo:
				ToClient.GetUserInfo info = (ToClient.GetUserInfo)reply;
				info._data = data;
				info._characters = data.characters;
				break;
			case ToServer.UpdateGuestData u:
				registered = true;
				Store(u._data);
				nickname = u._nickname;
				platform = u._platformType;
				break;
			case ToServer.PurchaseAndroid:
			case ToServer.PurchaseIOS:
				reply.code = CodeReceiptRefused;
				reply.message = "receipt not verified";
				break;
			case ToServer.BuySkill s:
				int level;
				data.characters[s.character_idx - 1].skill.TryGetValue(s.skill_idx, out level);
				data.characters[s.character_idx - 1].skill[s.skill_idx] = level + 1;
				break;
			case ToServer.Revival:
				if (data.sundries.ContainsKey(2) && data.sundries[2] > 0)
				{
					data.sundries[2]--;
				}
				break;
			case ToServer.BuySundries b:
				data.sundries[b.sundries_idx] = b.upgrade;
				break;
			case ToServer.BuySkin k:
				data.characters[0].skin[k.amos_index] = k.amos_progress;
				data.characters[1].skin[k.andra_index] = k.andra_progress;
				break;
			}
			return reply;
		}

		// The client never sends lastAngel (the equipped angel, 1-based): the record keeps its own, the first angel for a new user.
		static void Store(AllData upload)
		{
			upload.lastAngel = data.lastAngel;
			data = upload;
		}

		// The day's missions: one of the mission table's easy (1000-1041), normal (2000-2029) and hard (3000) rows.
		static void RollMissions()
		{
			if (missionDay == DateTime.Today)
			{
				return;
			}
			missionDay = DateTime.Today;
			easyMission = UnityEngine.Random.Range(1000, 1042);
			normalMission = UnityEngine.Random.Range(2000, 2030);
			hardMission = 3000;
		}
	}
}
