// Stand-in for the Google Play games services plug-in: a plain sign-in. Activate starts the app's session signed out;
// SignIn signs a local player in and answers true at once; ReportProgress records an achievement's progress (percent)
// while signed in, kept across sessions; ShowAchievements shows nothing. Nothing is sent anywhere.
using System;
using System.Collections.Generic;

namespace PlayGames
{
	public static class PlayGamesService
	{
		public static bool Activated { get; private set; }
		public static bool SignedIn { get; private set; }
		/// <summary>The achievements' progress reported while signed in, by achievement id.</summary>
		public static readonly Dictionary<string, float> Achievements = new Dictionary<string, float>();

		public static void Activate()
		{
			Activated = true;
			SignedIn = false;
		}

		public static void SignIn(Action<bool> callback)
		{
			SignedIn = Activated;
			if (callback != null)
			{
				callback(SignedIn);
			}
		}

		public static void SignOut()
		{
			SignedIn = false;
		}

		public static void ReportProgress(string id, float percent, Action<bool> callback)
		{
			if (SignedIn)
			{
				Achievements[id] = Math.Max(percent, Achievements.TryGetValue(id, out float was) ? was : 0f);
			}
			if (callback != null)
			{
				callback(SignedIn);
			}
		}

		public static void ShowAchievements()
		{
		}
	}
}
