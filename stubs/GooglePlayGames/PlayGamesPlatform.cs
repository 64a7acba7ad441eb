// Stand-in for the Google Play Games plugin's PlayGamesPlatform: Activate makes it Social.Active; it signs the local player in
// as the engine stand-in's Local platform does.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		public static bool DebugLogEnabled;

		public static PlayGamesPlatform Instance { get; private set; }

		public static PlayGamesPlatform Activate()
		{
			if (Instance == null) Instance = new PlayGamesPlatform();
			Social.Active = Instance;
			return Instance;
		}
	}
}
