// Stand-in for the Google Play Games plugin's PlayGamesPlatform: Activate makes it Social.Active; it signs the local player in
// as the engine stand-in's Local platform does.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		public static bool DebugLogEnabled;

		static PlayGamesPlatform instance;

		public static PlayGamesPlatform Activate()
		{
			if (instance == null) instance = new PlayGamesPlatform();
			Social.Active = instance;
			return instance;
		}
	}
}
