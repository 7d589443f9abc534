// Stand-in of Unity's Social API with Google Play Games behind it: a local player signs in, and the
// achievement and score reports are kept in memory for the run.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static PlayGamesLocalUser user = new PlayGamesLocalUser();
		public static readonly List<KeyValuePair<string, double>> achievements = new List<KeyValuePair<string, double>>();
		public static readonly List<KeyValuePair<string, long>> scores = new List<KeyValuePair<string, long>>();

		public static ILocalUser localUser { get { return user; } }

		// Recorded and answered true while the player is signed in; answered false before.
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (user.authenticated) achievements.Add(new KeyValuePair<string, double>(achievementID, progress));
			callback(user.authenticated);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated) scores.Add(new KeyValuePair<string, long>(board, score));
			callback(user.authenticated);
		}

		public static void ShowAchievementsUI()
		{
			foreach (var a in achievements) Console.WriteLine("Achievement " + a.Key + ": " + a.Value);
		}

		public static void ShowLeaderboardUI()
		{
			foreach (var s in scores) Console.WriteLine("Leaderboard " + s.Key + ": " + s.Value);
		}

		internal static void reset()
		{
			user = new PlayGamesLocalUser();
			achievements.Clear();
			scores.Clear();
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string userName { get; }
		string id { get; }
		bool underage { get; }
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		public bool IsAuthenticated() { return UnityEngine.Social.localUser.authenticated; }
	}
}

namespace GooglePlayGames.BasicApi
{
	// The local player of the stand-in sign-in.
	public class PlayGamesLocalUser : ILocalUser
	{
		public string userName { get { return authenticated ? "Local player" : ""; } }
		public string id { get { return authenticated ? "local" : ""; } }
		public bool underage { get { return false; } }
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}
	}
}
