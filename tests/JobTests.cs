/*
 * Plays each job of the game through Game's helpers. Begin resets ProjectData and loads a scene,
 * then Do feeds start-program commands that step the engine, and the asserts read labels, active
 * objects and ProjectData. Shown and Find see only active objects, so a hidden menu counts as
 * gone. Destroyed objects are checked with the engine's == null, which a plain reference check
 * would miss. The tests share static state, so the assembly runs them one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// One test for each job of the game, as a player does it.
/// </summary>
public class JobTests {

	[Fact]
	public void TitleLoadsTheGameAfterCountDown_WheelMarksFadeAndGo () {
		Begin(scene: "1_title");
		// With countDown at 4, GameController is absent after 3.3 s of waits and present after 4.1
		// s, so the game scene loads between the two.
		Get<TitleManager>("TitleManager").countDown = 4;
		Do("wait 0.2");
		WheelMarkControl[] marks = All<WheelMarkControl>();
		Assert.Equal(2, marks.Length);
		// The marks fade: alpha is below half at 1.2 s, they are inactive by 1.7 s and destroyed
		// by 3.3 s.
		Do("wait 1");
		Assert.True(marks[0].GetComponent<Renderer>().material.color.a < 0.5f);
		Do("wait 0.5");
		Assert.False(marks[0].gameObject.activeSelf);
		Do("wait 1.6");
		// A destroyed object equals null only through the engine's == operator, so Assert.Null
		// would fail here.
		Assert.True(marks[0] == null);
		Assert.False(Shown("GameController"));
		Do("wait 0.8");
		Assert.True(Shown("GameController"));
	}

	[Fact]
	public void TankChoiceChangesLabelPageAndModelAndIsSaved () {
		Begin();
		// Tank 2 is above class 1, so the unlock mark shows, and its hull model is a copy parented
		// under the player.
		Do("tap Player changeTankRight");
		Assert.Equal("2", Text("labelTankNum"));
		Assert.True(Shown("pageMark2") && !Shown("pageMark1"));
		Assert.True(Shown("unlockMark"));
		Assert.NotNull(Player.Find("hull2(Clone)"));
		Assert.Null(Player.Find("hull1(Clone)"));
		Assert.Equal(2, PlayerPrefs.GetInt("tankSelection"));
		// Two lefts from tank 2 end on 1, so the choice stops at the first tank instead of
		// wrapping.
		Do("tap Player ChangeTankLeft", "tap Player ChangeTankLeft");
		Assert.Equal("1", Text("labelTankNum"));
		Assert.False(Shown("unlockMark"));
		// At tank 8 and class 8 a right tap keeps 8, so the top end does not wrap either.
		Begin(8, 8);
		Do("tap Player changeTankRight");
		Assert.Equal(8, ProjectData.tankSelection);
	}

	[Fact]
	public void GameStartClosesTheReadyMenuAndStartsTheEnemies () {
		Begin();
		Assert.False(Shown("EnemyCreator"));
		Do("tap GameController GameStart");
		Assert.Equal(1, ProjectData.currentStatus);
		Assert.False(Shown("menuReady"));
		Assert.True(Shown("EnemyCreator"));
	}

	[Fact]
	public void HullFollowsTheLeftStickAndCoasts_TurretFollowsTheRightStick () {
		Begin();
		// The left stick at (1, 0) turns the hull to within 2 degrees of +x and drives it over 2
		// units in 2 s.
		Do("tap GameController GameStart", "stick L 1 0", "wait 2");
		Assert.True(Vector3.Angle(Player.forward, new Vector3(1, 0, 0)) < 2);
		Assert.True(Player.position.x > 2);
		ParticleSystem smoke = Get<ParticleSystem>("effectSmoke");
		Assert.True(smoke.startSize > 0);
		float x = Player.position.x;
		// After release the hull coasts more than 0.2 units in 0.5 s and stands still, to two
		// decimals, from 1.1 s.
		Do("stick L 0 0", "wait 0.5");
		Assert.True(Player.position.x > x + 0.2f);
		Assert.Equal(0, smoke.startSize);
		Do("wait 0.6");
		x = Player.position.x;
		Do("wait 0.5");
		Assert.Equal(x, Player.position.x, 2);
		Do("stick R 0 1", "wait 2");
		Transform turret = GameObject.Find("topMain").transform;
		Assert.True(Vector3.Angle(turret.forward, Vector3.forward) < 2);
		Assert.Equal(Player.position, turret.position);
		Assert.NotEmpty(All<WheelMarkControl>());
	}

	[Fact]
	public void ShotsKillAnEnemyAndItsPointsReachTheScore () {
		Begin();
		Do("tap GameController GameStart");
		Kill();
		Assert.NotEmpty(All<SelfDestroy>());
		Assert.Empty(All<EnemyTank>());
		// One kill of the first enemy type is worth 3 points.
		Assert.Equal("3", Text("scoreLabel"));
	}

	[Fact]
	public void EnemiesSpawnOnTheRadiusFasterAndFaster_SuppliesAppear () {
		Begin();
		// TempInvincible keeps the player alive through the long wait, and the first enemy appears
		// 20 units out, within 0.2.
		Do("tap GameController GameStart", "tap Player TempInvincible", "wait 2.1");
		Assert.InRange((All<EnemyTank>()[0].transform.position - Player.position).magnitude, 19.8f, 20.2f);
		Do("wait 19");
		EnemyCreator creator = Get<EnemyCreator>("EnemyCreator");
		Assert.True(creator.createRatioSec[0] < 6);
		Assert.StartsWith("E1 :4", Text("LabelenemyCount"));
		Assert.Equal(22, ProjectData.playTime);
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Reload"));
	}

	[Fact]
	public void EnemyTankChasesThePlayerAndFiresInRange () {
		Begin();
		Do("tap GameController GameStart", "tap Player TempInvincible");
		Transform front = Player.Find("targetFront");
		// A standing tank beside the player, out of its guns' line, near enough to fire.
		Vector3 f = Player.forward;
		// The offset is 2 units along forward plus 3 across it: for forward (0, 0, 1) it is (3, 0,
		// 2), about 3.6 units away.
		Spawn(0, f.x * 2 + f.z * 3, f.z * 2 - f.x * 3, 0);
		GameObject chaser = Spawn(0, 12, 0);
		float far = (chaser.transform.position - front.position).magnitude;
		bool fired = false;
		// Missiles are sampled after each 0.1 s step for 10 s, so one that comes and goes between
		// samples is missed.
		for (int i = 0; i < 100; i++) {
			Do("wait 0.1");
			fired |= All<EnemyMissile>().Length > 0;
		}
		Assert.True((chaser.transform.position - front.position).magnitude < far - 3);
		Assert.True(fired);
	}

	[Fact]
	public void BulldozerStopsThePlayerBacksOffAndLetsItGo () {
		Begin();
		Do("tap GameController GameStart", "tap Player TempInvincible", "stick L 1 0");
		GameObject dozer = Spawn(3, 2, 0);
		// The high hp keeps the player's shots from destroying the bulldozer during the test.
		dozer.GetComponent<EnemyBulldozer>().hp = 1000;
		Do("wait 1");
		Vector3 stopped = dozer.transform.position;
		Do("wait 1");
		// Despite the stick, the player stays within 0.1 of the origin, and the bulldozer holds
		// its spot.
		Assert.True(Player.position.magnitude < 0.1f);
		Assert.Equal(stopped, dozer.transform.position);
		Do("wait 2.5");
		Assert.True(Player.position.x > 1);
		Assert.True(dozer.transform.position.magnitude > stopped.magnitude + 0.5f);
	}

	[Fact]
	public void ExcavatorPushesThePlayer_HelicopterClosesInAndPasses () {
		Begin();
		Do("tap GameController GameStart", "tap Player TempInvincible");
		Spawn(4, 2, 0);
		Do("wait 0.5");
		// Pushed away from the excavator in the world, whatever the hull's heading.
		Assert.True(Player.position.x < -0.5f);
		GameObject heli = Spawn(2, 15, 0);
		float nearest = 99;
		// The loop stops early once the helicopter is gone, and nearest keeps the smallest
		// distance seen at one-second samples.
		for (int i = 0; i < 30 && heli; i++) {
			Do("wait 1");
			if (heli) nearest = Math.Min(nearest, (heli.transform.position - Player.position).magnitude);
		}
		Assert.True(nearest < 7);
		Assert.True(heli == null);
	}

	[Fact]
	public void MissilesBurstOnTheGround_FarEnemiesRemoveThemselves () {
		Begin();
		Do("tap GameController GameStart", "tap Player TempInvincible");
		GameObject far = Spawn(0, 40, 0, 0);
		// Euler(90, 0, 0) turns the missile's forward straight down, so it strikes the ground 5
		// units ahead and must burst without costing HP.
		GameObject missile = Missile(new Vector3(0, 2, 5), Quaternion.Euler(90, 0, 0));
		Do("wait 0.2");
		Assert.True(missile == null);
		Assert.NotEmpty(All<SelfDestroy>());
		Assert.Equal(3, HP);
		Do("wait 10");
		Assert.True(far == null);
	}

	[Fact]
	public void DamageDropsHPWithAGrace_InvincibilityKeepsIt_ZeroEndsTheRound () {
		Begin();
		Do("tap GameController GameStart");
		// The first hit costs one HP, and a second hit 0.1 s later falls in the grace period and
		// costs nothing.
		Assert.Contains("Vibrate", Hit());
		Assert.Equal(2, HP);
		Hit();
		Assert.Equal(2, HP);
		Do("wait 2", "tap Player TempInvincible");
		Hit();
		Assert.Equal(2, HP);
		// After this second tap the hit counts again, and with vibration off nothing is printed.
		Do("wait 2", "tap Player TempInvincible");
		ProjectData.optionVibration = 0;
		Assert.DoesNotContain("Vibrate", Hit());
		Assert.Equal(1, HP);
		Do("wait 2");
		Hit();
		Assert.Equal(0, HP);
		Assert.Equal(3, ProjectData.currentStatus);
		Assert.True(Shown("menuResult"));
	}

	[Fact]
	public void SupplyGivesBackOneHPUpToThree () {
		Begin();
		Do("tap GameController GameStart");
		Hit();
		Do("wait 2");
		// A supply on the player gives back one HP, up to 3, and a second supply at full HP adds
		// nothing.
		Spawn(6, 0, 0);
		Do("wait 0.1");
		Assert.Equal(3, HP);
		Assert.True(Shown("effectSupplyHP"));
		Spawn(6, 0, 0);
		Do("wait 0.1");
		Assert.Equal(3, HP);
		Do("wait 2.1");
		Assert.False(Shown("effectSupplyHP"));
	}

	[Fact]
	public void GameOverShowsTheResultSavesTheRecordRaisesTheClassAndRestarts () {
		Begin();
		// Lowering the first level-up threshold to 3 lets the single kill raise the class from 1
		// to 2.
		Get<GameManager>("GameController").levelUpScore[0] = 3;
		Do("tap GameController GameStart");
		Kill();
		string output = Output("tap GameController GameOver");
		Assert.Contains("Analytics gameOver", output);
		Assert.True(Shown("menuResult"));
		Assert.Equal("3", Text("labelScoreResult"));
		Assert.Equal(0.2f, Time.timeScale);
		// The high score reads back as 3 only through SecurityPlayerPrefs with Key, while the
		// plain PlayerPrefs string under that name differs.
		Assert.Equal("3", SecurityPlayerPrefs.GetString("highScore", "", Key));
		Assert.NotEqual("3", PlayerPrefs.GetString("highScore"));
		Assert.Equal(2, ProjectData.classLevel);
		Assert.Equal("2", Text("labelLeverUpLv"));
		Assert.Contains(" 3", Output("tap GPGManager ShowLeaderboardUI"));
		Do("wait 1");
		Assert.False(Shown("effNewRecord"));
		Do("wait 11");
		Assert.True(Shown("effNewRecord"));
		Assert.Empty(All<PlayerBullet>());
		GameObject old = GameObject.Find("GameController");
		Do("tap GameController GameRestart", "wait 0.1");
		Assert.True(old == null && Shown("GameController") && Shown("menuReady"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void MenusPauseAndResume_EscapeOpensTheExitPopupOrClosesTheMenu () {
		Begin();
		Do("key escape");
		Assert.True(Shown("popupExit") && !Shown("menuReady"));
		// SetupMenu toggles the setup submenu: the first tap slides it to y 0, and a second tap
		// plus game start leave it at -600.
		Do("tap MenuManager ClosePopupExit", "tap MenuManager SetupMenu", "wait 0.5");
		Assert.Equal(0, GameObject.Find("setupSubMenu").transform.localPosition.y);
		Do("tap MenuManager SetupMenu", "tap GameController GameStart", "wait 0.5");
		Assert.Equal(-600, GameObject.Find("setupSubMenu").transform.localPosition.y);
		Assert.Equal(-600, GameObject.Find("popupMenu").transform.localPosition.y);
		// The open menu pauses the round: time scale is 0 and play time stays frozen over the 2 s
		// wait.
		Do("tap MenuManager OpenMenu");
		float played = ProjectData.playTime;
		Do("wait 2");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(played, ProjectData.playTime);
		Assert.Equal(0, GameObject.Find("popupMenu").transform.localPosition.y);
		Assert.True(Shown("buttonReplay") && !Shown("buttonExit"));
		// Escape during the round closes the menu and resumes instead of opening the exit popup.
		Do("key escape");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, ProjectData.currentStatus);
		Do("tap MenuManager ShowHelp");
		Assert.True(Shown("menuHelp") && Time.timeScale == 0);
		Do("tap MenuManager CloseHelp", "tap MenuManager ReplayConfirm");
		Assert.True(Shown("subMenuConfirm") && Time.timeScale == 1);
		Assert.Contains("OpenURL", Output("tap MenuManager GotoReview"));
		Do("tap GameController ExitApp");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void RadarMarksNearEnemiesAndPinsFarSuppliesAtTheEdge () {
		Begin();
		Do("tap GameController GameStart");
		// Of tanks at 10 and 25 units and a supply at 40, only the near tank and the supply get
		// marks.
		Spawn(0, 10, 0, 0);
		Spawn(0, 0, 25, 0);
		Spawn(6, 0, -40);
		Do("wait 1.1");
		Transform radar = GameObject.Find("Radar").transform;
		Transform[] marks = All<Transform>().Where(t => t.parent == radar).ToArray();
		Assert.Equal(2, marks.Length);
		Vector3 enemy = marks.Single(m => m.gameObject.name == "enemyAMark(Clone)").localPosition;
		// The tank 10 units east lands near x 60, about 6 radar units per world unit, and the far
		// supply is pinned 140 below the centre.
		Assert.InRange(enemy.x, 59, 61);
		Assert.Equal(new Vector3(0, -140, 0).ToString(), marks.Single(m => m.gameObject.name == "reloadMark(Clone)").localPosition.ToString());
		Do("wait 1");
		// A second later the old marks are destroyed and two new ones take their place.
		Assert.True(marks[0] == null && marks[1] == null);
		Assert.Equal(2, All<Transform>().Count(t => t.parent == radar));
	}

	[Fact]
	public void GroundTilesMoveSoThePlayersTileIsTheCentre () {
		Begin();
		// Tiles sit 150 apart, so with the player at x 100 the centre column moves to x 75 and the
		// grid spans x -75 to 225.
		Player.position = new Vector3(100, 0, 0);
		Do("wait 3.1");
		Assert.Equal(new Vector3(75, 0, -75), GameObject.Find("ground7").transform.position);
		var tiles = All<Transform>().Where(t => t.gameObject.name.StartsWith("ground")).Select(t => (t.position.x, t.position.z)).ToList();
		foreach (float x in new[] { -75f, 75, 225 })
			foreach (float z in new[] { -225f, -75, 75 }) Assert.Contains((x, z), tiles);
	}

	[Fact]
	public void SignInSavesTheName_AHigherLoadedScoreBecomesTheHighScore () {
		PlayerPrefs.SetString("userName", "");
		Begin();
		// The service answers in a later frame.
		Assert.Equal("Try Login..", Text("ShowLog"));
		Do("wait 0.1");
		Assert.Equal("Succes Log in : Google Play", Text("ShowLog"));
		Assert.Equal(Environment.UserName, PlayerPrefs.GetString("userName"));
		// A loaded 500 beats the stored 0, becomes the high score and raises the class to 8.
		Do("tap GPGManager ReportScore 500", "tap GPGManager GetScore");
		Assert.Equal(500, ProjectData.highScore);
		Assert.Equal(8, ProjectData.classLevel);
		Do("wait 1.1");
		Assert.True(Shown("popupShutdown"));
		Assert.Equal(7, Output("tap GPGManager ShowAchievementUI").Split("Achievement ").Length - 1);
		Do("tap GPGManager SignOut");
		// After sign-out the log changes, yet the platform still reports the user authenticated
		// and lists the 500.
		Assert.Equal("Sign OUT!!!\n", Text("ShowLog"));
		Assert.Contains("Leaderboard " + Environment.UserName + " 500", Output("tap GPGManager ShowLeaderboardUI"));
		Assert.True(Social.localUser.authenticated);
	}

	[Fact]
	public void NoAdsPurchaseRemovesTheAdsNowAndInTheNextScene () {
		Begin();
		GameObject.Find("GameController").SendMessage("CompletePurchasingNoAds");
		Engine.Step();
		Assert.Equal(1, ProjectData.noAds);
		Assert.Equal("1", SecurityPlayerPrefs.GetString("noAds", "0", Key));
		Assert.False(Shown("AdmobManager"));
		Assert.True(Shown("IAPManager") && Shown("buttonNoAds"));
		// After a reload the saved purchase removes the ad and store objects, and the review
		// button shows.
		Engine.LoadScene("2_inGame");
		Engine.Step();
		Assert.False(Shown("IAPManager") || Shown("AdmobManager") || Shown("buttonNoAds"));
		Assert.True(Shown("buttonReview"));
	}

	[Fact]
	public void ProgressOfOneRunIsReadInTheNext () {
		// Each Run is its own process in this folder, so progress passes between runs only through
		// the prefs file written there.
		string dir = Directory.CreateTempSubdirectory().FullName;
		Run(dir, "wait 3.5\ntap Player changeTankRight\ntap GPGManager ReportScore 500\ntap GPGManager GetScore\n");
		// The file holds no plain 500, yet the second run reads back high score 500, class 8 and
		// tank 2.
		Assert.DoesNotContain("500", File.ReadAllText(Path.Combine(dir, "PlayerPrefs.json")));
		string second = Run(dir, "wait 3.5\nshow\n");
		Assert.Contains("labelHighScore: HIGH SCORE : 500", second);
		Assert.Contains("labelLevel: 8", second);
		Assert.Contains("labelTankNum: 2", second);
	}
}
