// Stand-in for UnityEngine's Social API and UnityEngine.SocialPlatforms: no online service; the
// default platform (Local) signs a local player in, unless GAME_SIGN_IN_REFUSED is 1, and takes the
// signed-in player's reports.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;

		public static ISocialPlatform Active
		{
			get { return active ?? (active = new Local()); }
			set { active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
	}

	public class Local : ISocialPlatform
	{
		readonly LocalUser user = new LocalUser();

		public ILocalUser localUser { get { return user; } }
		public void ReportScore(long score, string board, Action<bool> callback) { callback(user.authenticated); }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(user.authenticated); }
		public void ShowAchievementsUI() { }
	}

	public class LocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }
		public string id { get { return "local-player"; } }
		public string userName { get { return "Player"; } }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = Environment.GetEnvironmentVariable("GAME_SIGN_IN_REFUSED") != "1";
			callback(authenticated);
		}
	}
}
