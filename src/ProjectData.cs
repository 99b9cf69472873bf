using UnityEngine;

/// <summary>
/// The game's state shared across scenes. The saved progress is read at first use; values with
/// nothing saved keep their starting values.
/// </summary>
public static class ProjectData {
	public static float playTime;
	public static int currentStatus;		//0 ready, 1 playing, 2 paused by the menu, 3 over
	public static int tankSelection = 1;	//1-based
	public static int classLevel = 1;		//1-based
	public static int highScore;
	public static int noAds;
	public static int optionVibration = 1;
	public static int currentHP;
	public static int admobRandom;
	public static int connectApp;
	public static bool appStart;
	public static string userName;

	static ProjectData () {
		// Same key as GameManager uses to store them.
		System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider ();
		byte[] pwdHashBytes = md5.ComputeHash (System.Text.Encoding.UTF8.GetBytes ("PREFS_KEY_PLACEHOLDER"));
		highScore = int.Parse (SecurityPlayerPrefs.GetString ("highScore", highScore.ToString (), pwdHashBytes));
		classLevel = int.Parse (SecurityPlayerPrefs.GetString ("classLevel", classLevel.ToString (), pwdHashBytes));
		noAds = int.Parse (SecurityPlayerPrefs.GetString ("noAds", noAds.ToString (), pwdHashBytes));
		tankSelection = PlayerPrefs.GetInt ("tankSelection", tankSelection);
		userName = PlayerPrefs.GetString ("userName", userName);
	}
}
