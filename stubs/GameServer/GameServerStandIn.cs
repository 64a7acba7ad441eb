// Stand-in for the game's server: answers WebServerManagerInstance's requests in-process. It keeps
// the one user's record (progress, attendance, the day's missions) in a file beside GAME_DATA
// ("<GAME_DATA>.server"), so it lasts between runs; it takes the progress each start uploads, applies
// the shop requests to the record and refuses every purchase receipt.
using System;
using System.IO;
using System.Text.Json;
using WebProtocol;

namespace GameServer
{
	public static class GameServerStandIn
	{
		// When not 0, every request is answered with this code and nothing is applied, as by a server that is
		// down: the environment variable GAME_SERVER_ERROR sets it for a run, and a test may set it.
		public static int ForceErrorCode = ErrorFromEnvironment();
		// Test-only: this many GetUserInfo requests fail before one succeeds.
		public static int FailGetUserInfo;

		const int CodeAlreadyRegistered = 10;
		const int CodeNoPotion = 15;
		const int CodeFailed = 20;
		const int CodeReceiptRefused = 30;

		class Record
		{
			public bool registered;
			public AllData data = new AllData { lastAngel = 1 };
			public DateTime lastAttendDay, missionDay;
			public int dailyCount, easyMission, normalMission, hardMission;
		}

		static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };

		static string FilePath { get { return (Environment.GetEnvironmentVariable("GAME_DATA") ?? "PlayerPrefs.txt") + ".server"; } }

		public static void Reset()
		{
			ForceErrorCode = ErrorFromEnvironment();
			FailGetUserInfo = 0;
		}

		static int ErrorFromEnvironment()
		{
			int code;
			int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_ERROR"), out code);
			return code;
		}

		public static Response Handle(Response request)
		{
			Response reply = (Response)Activator.CreateInstance(typeof(ToClient).GetNestedType(request.GetType().Name));
			if (ForceErrorCode != 0 || (request is ToServer.GetUserInfo && FailGetUserInfo-- > 0))
			{
				reply.code = ForceErrorCode != 0 ? ForceErrorCode : CodeFailed;
				reply.message = "error forced by a test";
				return reply;
			}

			Record rec = File.Exists(FilePath) ? JsonSerializer.Deserialize<Record>(File.ReadAllText(FilePath), json) : new Record();
			AllData data = rec.data;
			switch (request)
			{
			case ToServer.RegistOldUser r:
				if (rec.registered)
				{
					// The record follows each start's upload: no request carries the shop's weapon and angel levels.
					Store(rec, r._data);
					reply.code = CodeAlreadyRegistered;
					reply.message = "user already registered";
					break;
				}
				rec.registered = true;
				rec.lastAttendDay = DateTime.Today;
				Store(rec, r._data);
				RollMissions(rec);
				ToClient.RegistOldUser regist = (ToClient.RegistOldUser)reply;
				regist.easy_mission = rec.easyMission;
				regist.normal_mission = rec.normalMission;
				regist.hard_mission = rec.hardMission;
				break;
			case ToServer.Authorized:
				ToClient.Authorized auth = (ToClient.Authorized)reply;
				auth.isNewAttend = rec.lastAttendDay != DateTime.Today;
				if (auth.isNewAttend)
				{
					rec.lastAttendDay = DateTime.Today;
					rec.dailyCount = rec.dailyCount % 10 + 1;
				}
				auth.dailyCount = rec.dailyCount;
				RollMissions(rec);
				auth.easy_mission = rec.easyMission;
				auth.normal_mission = rec.normalMission;
				auth.hard_mission = rec.hardMission;
				break;
			case ToServer.GetUserInfo:
				ToClient.GetUserInfo info = (ToClient.GetUserInfo)reply;
				info._data = data;
				info._characters = data.characters;
				break;
			case ToServer.UpdateGuestData u:
				rec.registered = true;
				Store(rec, u._data);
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
				else
				{
					reply.code = CodeNoPotion;
					reply.message = "no potion";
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
			File.WriteAllText(FilePath, JsonSerializer.Serialize(rec, json));
			return reply;
		}

		// lastAngel is the equipped angel, 1-based: RegistOldUser sends the equipped angel (0-based) as angel 11; else the record keeps its own.
		static void Store(Record rec, AllData upload)
		{
			upload.lastAngel = upload.angel.ContainsKey(11) ? upload.angel[11] + 1 : rec.data.lastAngel;
			rec.data = upload;
		}

		// The day's missions: one of the mission table's easy (1000-1041), normal (2000-2029) and hard (3000) rows.
		static void RollMissions(Record rec)
		{
			if (rec.missionDay == DateTime.Today)
			{
				return;
			}
			rec.missionDay = DateTime.Today;
			rec.easyMission = UnityEngine.Random.Range(1000, 1042);
			rec.normalMission = UnityEngine.Random.Range(2000, 2030);
			rec.hardMission = 3000;
		}
	}
}
