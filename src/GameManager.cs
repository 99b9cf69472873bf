/*
 * Runs one round of play. Start shows the ready menu with the current class level. GameStart, or
 * TempGameStart, which skips the unlock check, turns on the enemy creator, and GetPoint adds score
 * while the round is live. GameOver slows time, shows the result, saves a new high score and class
 * level through SecurityPlayerPrefs, and reports to the other managers by SendMessage. Shared
 * state lives in static ProjectData: currentStatus is 0 on the ready screen, 1 while playing and 3
 * once the round ends or restarts. beforeLevel is captured in Start so that CheckLevel can spot a
 * level-up within the round.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	GameObject player;
	int score;
	public UILabel scoreLabel;
	public UILabel labelHighScore;
	int countKill;
	public GameObject gpgManager;
	public GameObject admobManager;
	public GameObject iapManager;
	public GameObject enemyCreator;
	public GameObject menuManager;
	public GameObject menuReady;
	public GameObject menuResult;
	public UILabel labelScoreResult;
	public GameObject effectStart;
	public GameObject unlockMark;
	public UILabel labelLevel;				//class level
	/// <summary>
	/// Indexed by classLevel minus one in Start, so classLevel must be 1 to 9 or Start throws
	/// IndexOutOfRangeException.
	/// </summary>
	public GameObject[] levelMark = new GameObject[9];
	/// <summary>
	/// CheckLevel reads only indexes 0 to 6, mapping each threshold met to classes 2 through 8.
	/// </summary>
	public int[] levelUpScore = new int[9];
	public GameObject leverUp;
	public UILabel labelBeforeLv;
	public UILabel labelLeverUpLv;
	/// <summary>
	/// Class level as it was when the scene started, compared after CheckLevel to decide whether to
	/// show the level-up panel.
	/// </summary>
	int beforeLevel;
	public GameObject effNewRecord;

	void Awake(){
		Application.targetFrameRate = 60;
		Time.timeScale = 1.0f;
		//Destroy AdmobManager, IAPManager.
		if (ProjectData.noAds == 1) {		
			Destroy (admobManager);
			Destroy (iapManager);
		}
	}

	void Start () {
		ProjectData.currentStatus = 0;
		enemyCreator.SetActive (false);
		menuReady.SetActive (true);
		menuResult.SetActive (false);

		player = GameObject.FindGameObjectWithTag ("Player");
		scoreLabel.text = score.ToString ();
		labelHighScore.text = "HIGH SCORE : " + ProjectData.highScore.ToString ();

		effectStart.SetActive (false);
		unlockMark.SetActive (false);

		for (int i = 0; i < levelMark.Length; i++) {		//class select screen
			levelMark [i].SetActive (false);
		}
		levelMark [ProjectData.classLevel - 1].SetActive (true);
		labelLevel.text = ProjectData.classLevel.ToString ();
		beforeLevel = ProjectData.classLevel;

		leverUp.SetActive (false);
		effNewRecord.SetActive (false);
	}
	
	void GetPoint(int i){
		// Score stops changing once currentStatus reaches 3, so kills during the slowed game-over
		// do not alter the shown result.
		if (ProjectData.currentStatus < 3) {
			score += i;
			scoreLabel.text = score.ToString ();
			countKill++;
		}
	}

	public void GameStart(){
		// A tank selection above the class level does not start play; the unlock mark is shown and
		// currentStatus stays 0.
		if (ProjectData.tankSelection <= ProjectData.classLevel) {
			ProjectData.currentStatus = 1;
			menuReady.SetActive (false);
			menuManager.SendMessage ("CloseMenu");
			enemyCreator.SetActive (true);
			effectStart.SetActive (true);
		} else {
			unlockMark.SetActive (true);
		}
	}

	public void TempGameStart(){
		ProjectData.currentStatus = 1;
		menuReady.SetActive (false);
		menuManager.SendMessage ("CloseMenu");
		enemyCreator.SetActive (true);
		effectStart.SetActive (true);
	}

	public void GameRestart(){
		ProjectData.currentStatus = 3;
		// Integer Random.Range excludes its upper bound, so admobRandom is 1 to 4.
		ProjectData.admobRandom = Random.Range (1, 5);
		Application.LoadLevel("3_refresh");
		Application.LoadLevel("2_inGame");
	}

	public void GameOver(){
		ProjectData.currentStatus = 3;
		// Only a beaten high score runs CheckLevel. Invoke counts scaled time, so with timeScale
		// set to 0.2 below, the record effect appears after about 5.5 real seconds.
		if (score > ProjectData.highScore) {
			ProjectData.highScore = score;

			CheckLevel (score);

			//Store data as encrypted string by MD5.
			System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider ();
			byte[] pwdHashBytes = md5.ComputeHash (System.Text.Encoding.UTF8.GetBytes ("PREFS_KEY_PLACEHOLDER"));
			SecurityPlayerPrefs.SetString ("highScore", score.ToString(), pwdHashBytes);
			Invoke ("OnNewRecord", 1.1f);
		}
		gpgManager.SendMessage ("ReportScore", score);

		player.SendMessage ("DestoryPlayer");
		// Slow motion behind the result menu; Awake restores 1.0 when the scene loads again.
		Time.timeScale = 0.2f;
		labelScoreResult.text = score.ToString ();
		menuResult.SetActive (true);

		//analytics
		SendUnityAnalytics ();
	}

	void OnNewRecord(){
		effNewRecord.SetActive (true);
	}

	void CheckLevel(int sc){
		// The checks have no else, so the last threshold met wins. For thresholds 100, 300 and 600
		// and a score of 350, the level becomes 2, then 3, and stays 3. A score below the first
		// threshold leaves classLevel unchanged.
		if (sc >= levelUpScore [0]) {
			ProjectData.classLevel = 2;
		}
		if (sc >= levelUpScore [1]) {
			ProjectData.classLevel = 3;
		}
		if (sc >= levelUpScore [2]) {
			ProjectData.classLevel = 4;
		}
		if (sc >= levelUpScore [3]) {
			ProjectData.classLevel = 5;
		}
		if (sc >= levelUpScore [4]) {
			ProjectData.classLevel = 6;
		}
		if (sc >= levelUpScore [5]) {
			ProjectData.classLevel = 7;
		}
		if (sc >= levelUpScore [6]) {
			ProjectData.classLevel = 8;
		}

		gpgManager.SendMessage ("UnlockAchievement", ProjectData.classLevel);

		//save ProjectData.classLevel;
		System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] pwdHashBytes = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("PREFS_KEY_PLACEHOLDER"));
		SecurityPlayerPrefs.SetString("classLevel", ProjectData.classLevel.ToString(), pwdHashBytes);

		// The level-up panel shows only when the level rose above the value captured in Start.
		if (beforeLevel < ProjectData.classLevel) {
			leverUp.SetActive (true);
			labelBeforeLv.text = beforeLevel.ToString();
			labelLeverUpLv.text = ProjectData.classLevel.ToString ();
		}
	}

	public void LoadScoreFromGP(){
		//save to local
		CheckLevel (ProjectData.highScore);
		System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] pwdHashBytes = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("PREFS_KEY_PLACEHOLDER"));
		SecurityPlayerPrefs.SetString("highScore", ProjectData.highScore.ToString(), pwdHashBytes);
	}

	public void ExitApp(){
		Application.Quit ();
	}

	//Purchaisng NoAds and destroy adMobBanner
	void CompletePurchasingNoAds(){
		// The guard skips the save and the Destroy when ads were already removed.
		if (ProjectData.noAds != 1) {
			//update ProjectData.noAds, saving ProjectData as encrypted string by MD5
			System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
			byte[] pwdHashBytes = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("PREFS_KEY_PLACEHOLDER"));
			ProjectData.noAds = 1;
			SecurityPlayerPrefs.SetString ("noAds", "1", pwdHashBytes);
			Destroy (admobManager);
		}
	}

	void SendUnityAnalytics(){					//Send play result with Unity analytics
		// For example, a playTime of 125.6 gives minute 2 and second 5, sent as "02:05".
		float minute = Mathf.Floor (ProjectData.playTime / 60);
		float second = Mathf.Floor (ProjectData.playTime % 60);
		string timeText = string.Format ("{0:00}", minute) + ":" + string.Format ("{0:00}", second);
		string eventName = "gameOver";
		// Every value is packed into one "result" string instead of separate parameters.
		var param = new System.Collections.Generic.Dictionary<string, object>(){
			{ "result", ProjectData.userName + ", connect: " + ProjectData.connectApp + ", " + System.DateTime.Now + ", hscore: " + (ProjectData.highScore) + ", score: " + score + ", lv: " + ProjectData.classLevel + ", ptime: " + timeText  }};
		UnityEngine.Analytics.Analytics.CustomEvent(eventName, param);
	}
}
