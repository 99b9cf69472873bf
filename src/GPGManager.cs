/*
 * Connects the game to Google Play Games. It activates the platform and signs in once per app run,
 * reports achievements by class level, and submits and loads leaderboard scores. It also opens the
 * platform's achievement and leaderboard screens. State is shared through the static ProjectData
 * fields appStart, userName, classLevel and highScore, and results are written to the ShowLog
 * label. When a loaded leaderboard score beats the local high score, the game manager is told to
 * reload it, and one second later a shutdown popup appears.
 */
using UnityEngine;
using GooglePlayGames;
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine.SocialPlatforms;

public class GPGManager : MonoBehaviour
{
	private const string GPG_STARTER = "YOUR_ACHIEVEMENT_ID_STARTER";
	private const string GPG_LITTLE_NEWBIE = "YOUR_ACHIEVEMENT_ID_LITTLE_NEWBIE";
	private const string GPG_NEWBIE = "YOUR_ACHIEVEMENT_ID_NEWBIE";
	private const string GPG_EXPERT = "YOUR_ACHIEVEMENT_ID_EXPERT";
	private const string GPG_PRO = "YOUR_ACHIEVEMENT_ID_PRO";
	private const string GPG_JUNIORGOD = "YOUR_ACHIEVEMENT_ID_JUNIORGOD";
	private const string GPG_SENIORGOD = "YOUR_ACHIEVEMENT_ID_SENIORGOD";
	private const string GPG_OK_Boarder_ALL = "YOUR_LEADERBOARD_ID";

	public UILabel ShowLog;
	public GameObject gameManager;
	public GameObject popupShutdown;

	void Start() {
		// ProjectData.appStart is static, so activation and sign-in run only on the first Start
		// after launch, while the shutdown popup is hidden on every Start.
		if(!ProjectData.appStart) {
			ProjectData.appStart = true;
			PlayGamesPlatform.Activate();

			if (Social.localUser.authenticated) {
				ShowLog.text = "You are Logined";
			}
			else {
				SignIn();
				ShowLog.text = "Try Login..";
			}
		}
		popupShutdown.SetActive (false);
	}

	public void SignIn()
	{
		//   로그인 처리
		PlayGamesPlatform.Instance.Authenticate((bool success) =>
		{
			if (success)
			{
				ProjectData.userName = Social.localUser.userName;
				// The name is stored in PlayerPrefs so it survives restarts, and Save writes it
				// out at once.
				PlayerPrefs.SetString("userName",ProjectData.userName);
				PlayerPrefs.Save();
				ShowLog.text = "Succes Log in : Google Play";
			}
			else
			{
				Debug.Log("Failed Login!");
			}

		});
	}

	public void SignOut() {
		// 로그아웃 처리
		if (Social.localUser.authenticated) {
			((PlayGamesPlatform)Social.Active).SignOut();
			ShowLog.text = "Sign OUT!!!\n";
		}else
			ShowLog.text = "your not authenticated";
	}

	public void UnlockAchievement(int numAchievement)
	{
		// Levels are cumulative: a level above 1 unlocks every lower achievement at 100 percent
		// progress. For example, 4 reports STARTER, LITTLE_NEWBIE and NEWBIE, and 1 or less
		// reports nothing.
		if (numAchievement>1) {
			if (numAchievement>1) {
				PlayGamesPlatform.Instance.ReportProgress (GPG_STARTER, 100, null);
			}
			if (numAchievement>2) {
				PlayGamesPlatform.Instance.ReportProgress (GPG_LITTLE_NEWBIE, 100, null);
			}
			if (numAchievement>3) {
				PlayGamesPlatform.Instance.ReportProgress (GPG_NEWBIE, 100, null);
			}
			if (numAchievement>4) {
				PlayGamesPlatform.Instance.ReportProgress (GPG_EXPERT, 100, null);
			}
			if (numAchievement>5) {
				PlayGamesPlatform.Instance.ReportProgress (GPG_PRO, 100, null);
			}
			if (numAchievement>6) {
				PlayGamesPlatform.Instance.ReportProgress (GPG_JUNIORGOD, 100, null);
			}
			if (numAchievement>7) {
				PlayGamesPlatform.Instance.ReportProgress (GPG_SENIORGOD, 100, null);
			}
		}
	} //========================================UnlockAchievement

	public void ShowAchievementUI() {//업적 화면으로 이동하기
		// Achievements for the current class level are reported before the screen is opened.
		UnlockAchievement(ProjectData.classLevel);
		if(!Social.localUser.authenticated) {
			// When not signed in, authentication runs first and the screen opens only on success,
			// so a failed sign-in shows nothing.
			Social.localUser.Authenticate ((bool success) => {

				if (success) {
					Social.ShowAchievementsUI ();
				}
			});
		}
		else
			Social.ShowAchievementsUI ();
	} //=======================ShowAchievementUI

	public void ReportScore (int score)
	{
		// All scores go to the single leaderboard id, and the success flag is not acted on.
		PlayGamesPlatform.Instance.ReportScore (score, GPG_OK_Boarder_ALL, (success) => {
			if (success) {
			}

		});
	} //========================ReportScore

	public void GetScore()
	{

		PlayGamesPlatform.Instance.LoadScores (
			GPG_OK_Boarder_ALL,
		(IScore[] scores) =>
			{
			      
			if (scores.Length > 0){   
				string s = null;
				foreach (IScore myScore in scores) {
					// Each pass writes a line to ShowLog and then sets s to that entry's formatted
					// value, so after the loop s holds the last entry's formatted value.
					s += "\t" + myScore.userID + " " + myScore.formattedValue + " " + myScore.date + " " + myScore.value+"\n";
					ShowLog.text = s;
					s = myScore.formattedValue;
				}
				  
				// Convert.ToInt32 throws a FormatException if the formatted value is not a plain
				// integer.
				int intHighScore = System.Convert.ToInt32(s);
				if(intHighScore > ProjectData.highScore) {
					ProjectData.highScore = intHighScore;
					gameManager.SendMessage ("LoadScoreFromGP");
					// ShutdownApp is invoked by name one second later to show the shutdown popup.
					Invoke("ShutdownApp",1f);
				}
				UnityEngine.Debug.Log(s);
			}else{
				UnityEngine.Debug.Log("No scores loaded");
			}
		});
	}//=========================GetScore

	void ShutdownApp() {
		popupShutdown.SetActive (true);
	}//================================

	public void ShowLeaderboardUI() {
		if(!Social.localUser.authenticated) {
			// Users who are not signed in authenticate first and get the screen through Social on
			// success, while signed-in users go straight through the Play Games instance.
			Social.localUser.Authenticate ((bool success) => {

				if (success) {
					Social.ShowLeaderboardUI ();

				}
			});
		}
		else
			PlayGamesPlatform.Instance.ShowLeaderboardUI();
	}//===========================ShowLeaderboardUI
}
