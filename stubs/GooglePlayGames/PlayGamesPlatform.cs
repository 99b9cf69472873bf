// Stand-in for the Google Play Games sign-in service: it signs in the machine's user, answering in
// the next frame as the service does after its sign-in screen, and keeps the achievements and
// leaderboard scores it is given in memory, printing them where the service would show its screens.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform {
		class LocalUser : ILocalUser {
			public bool authenticated { get; set; }
			public string userName { get; set; }
			public void Authenticate (Action<bool> callback) {
				Engine.later.Add(() => {
					authenticated = true;
					userName = Environment.UserName;
					callback(true);
				});
			}
		}

		class Score : IScore {
			public string userID { get; set; }
			public long value { get; set; }
			public string formattedValue { get { return value.ToString(); } }
			public DateTime date { get; set; }
		}

		readonly LocalUser user = new LocalUser();
		readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		readonly Dictionary<string, List<Score>> boards = new Dictionary<string, List<Score>>();

		public static PlayGamesPlatform Instance { get; private set; }

		// Once per app run, as GPGManager calls it.
		public static PlayGamesPlatform Activate () {
			Instance = new PlayGamesPlatform();
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }

		public void Authenticate (Action<bool> callback) { user.Authenticate(callback); }

		public void SignOut () { user.authenticated = false; }

		public void ReportProgress (string achievementID, double progress, Action<bool> callback) {
			achievements[achievementID] = progress;
			callback?.Invoke(true);
		}

		// Keeps the signed-in user's best score on the board.
		public void ReportScore (long score, string board, Action<bool> callback) {
			if (!user.authenticated) { callback?.Invoke(false); return; }
			if (!boards.TryGetValue(board, out List<Score> scores)) boards[board] = scores = new List<Score>();
			Score mine = scores.Find(s => s.userID == user.userName);
			if (mine == null) scores.Add(mine = new Score { userID = user.userName, value = score });
			if (score >= mine.value) { mine.value = score; mine.date = DateTime.Now; }
			callback?.Invoke(true);
		}

		public void LoadScores (string board, Action<IScore[]> callback) {
			callback(boards.TryGetValue(board, out List<Score> scores) ? scores.ToArray() : new IScore[0]);
		}

		public void ShowAchievementsUI () {
			foreach (KeyValuePair<string, double> a in achievements) Console.WriteLine("Achievement " + a.Key + " " + a.Value + "%");
		}

		public void ShowLeaderboardUI () {
			foreach (Score s in boards.Values.SelectMany(b => b)) Console.WriteLine("Leaderboard " + s.userID + " " + s.formattedValue);
		}
	}
}

// The script imports these namespaces of the service's API but calls nothing from them.
namespace GooglePlayGames.BasicApi { class Unused {} }
namespace GooglePlayGames.BasicApi.SavedGame { class Unused {} }
namespace GooglePlayGames.BasicApi.Multiplayer { class Unused {} }
