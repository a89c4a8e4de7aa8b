// Stand-in for the Prime31 Android plug-ins (plain stand-ins: device dialogs and the Google Play
// games sign-in service). Dialogs print what they show; sign-in signs a local player in.
using System;
using System.Collections.Generic;
using System.Linq;

public static class EtceteraAndroid
{
	public static void showToast(string text, bool useShortDuration) { Console.WriteLine("[toast] " + text); }

	public static void showAlert(string title, string message, string positiveButton)
	{
		Console.WriteLine("[alert] " + title + ": " + message + " [" + positiveButton + "]");
	}
}

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;
	public static event Action userSignedOutEvent;
	public static event Action<string, string> submitScoreFailedEvent;
	public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;

	internal static void SignedIn(string player) { if (authenticationSucceededEvent != null) authenticationSucceededEvent(player); }

	internal static void ScoreSubmitted(string id, Dictionary<string, object> data)
	{
		if (submitScoreSucceededEvent != null) submitScoreSucceededEvent(id, data);
	}
}

public static class PlayGameServices
{
	static bool signedIn;
	static readonly Dictionary<string, long> boards = new Dictionary<string, long>();
	static readonly List<string> achievements = new List<string>();

	internal static void Reset()
	{
		signedIn = false;
		boards.Clear();
		achievements.Clear();
	}

	public static void enableDebugLog(bool shouldEnable) { }

	/// <summary>
	/// Sign-in here always succeeds at once and never raises authenticationFailedEvent, while the
	/// Prime31 plug-in signs in through Google Play asynchronously and can fail.
	/// </summary>
	public static void authenticate()
	{
		signedIn = true;
		Console.WriteLine("[play games] signed in: local player");
		GPGManager.SignedIn("local player");
	}

	public static bool isSignedIn() { return signedIn; }

	public static void submitScore(string leaderboardId, long score)
	{
		long best;
		if (!boards.TryGetValue(leaderboardId, out best) || score > best) boards[leaderboardId] = score;
		GPGManager.ScoreSubmitted(leaderboardId, new Dictionary<string, object> { { "score", score } });
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		if (!achievements.Contains(achievementId)) achievements.Add(achievementId);
	}

	public static void showLeaderboards()
	{
		Console.WriteLine("[leaderboards] " + string.Join(", ", boards.Select(b => b.Key + " " + b.Value)));
	}

	public static void showAchievements()
	{
		Console.WriteLine("[achievements] " + string.Join(", ", achievements));
	}
}

/// <summary>Hands on to System.Text.Json.</summary>
public static class MiniJSON
{
	public static string jsonEncode(object obj) { return System.Text.Json.JsonSerializer.Serialize(obj); }
}
