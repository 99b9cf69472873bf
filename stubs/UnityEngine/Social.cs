// Stand-in for the Unity engine's social API (Social, UnityEngine.SocialPlatforms) and Unity
// Analytics. Social hands each call on to the active platform; Analytics prints the event.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	public static class Social {
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ShowAchievementsUI () { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI () { Active.ShowLeaderboardUI(); }
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ShowAchievementsUI ();
		void ShowLeaderboardUI ();
	}

	public interface ILocalUser {
		bool authenticated { get; }
		string userName { get; }
		void Authenticate (Action<bool> callback);
	}

	public interface IScore {
		string userID { get; }
		long value { get; }
		string formattedValue { get; }
		DateTime date { get; }
	}
}

namespace UnityEngine.Analytics {
	public static class Analytics {
		public static void CustomEvent (string customEventName, IDictionary<string, object> eventData) {
			Console.WriteLine("Analytics " + customEventName + ": " + string.Join(", ", eventData.Select(p => p.Key + " = " + p.Value)));
		}
	}
}
