/*
 * Tests that drive the game through the static helpers of Game: they start a scene, run scripted
 * taps and waits, and check what is shown or stored in ProjectData against the rules of the play
 * loop.
 */
using UnityEngine;
using Xunit;
using static Game;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests {

	[Fact]
	public void TitleNeverLoadsOnACountDownUnderHalfASecond_TheButtonLoadsLater () {
		Begin(scene: "1_title");
		// A countdown of 0.3 seconds is under the half-second bound, so the one-second wait must
		// not bring up GameController; only the tap does.
		Get<TitleManager>("TitleManager").countDown = 0.3f;
		Do("wait 1");
		Assert.False(Shown("GameController"));
		Do("tap TitleManager GotoMainScene", "wait 0.1");
		Assert.True(Shown("GameController"));
	}

	[Fact]
	public void ALockedTankDoesNotStart_TempGameStartSkipsTheCheck () {
		Begin(2, 1);
		Do("tap GameController GameStart");
		Assert.Equal(0, ProjectData.currentStatus);
		Assert.True(Shown("unlockMark") && Shown("menuReady") && !Shown("EnemyCreator"));
		Do("tap GameController TempGameStart");
		Assert.Equal(1, ProjectData.currentStatus);
		Assert.True(Shown("EnemyCreator"));
	}

	[Fact]
	public void ClassLevelFollowsTheThresholdsAndNeverDrops () {
		Begin();
		// The pairs run in order on the same ProjectData, so the last pair (score 9 after 1000)
		// checks that the level stays at 8 rather than falling to 1.
		foreach ((int score, int level) in new[] { (9, 1), (10, 2), (59, 3), (60, 4), (1000, 8), (9, 8) }) {
			ProjectData.highScore = score;
			Do("tap GameController LoadScoreFromGP");
			Assert.Equal(level, ProjectData.classLevel);
		}
	}

	[Fact]
	public void AScoreThatIsNoRecordChangesNothing () {
		Begin();
		Do("tap GameController GameStart", "tap GameController GameOver", "wait 6");
		Assert.False(Shown("effNewRecord") || Shown("leverUp"));
		Assert.Equal(1, ProjectData.classLevel);
		ProjectData.highScore = 600;
		// The reported 500 is below the stored 600, so highScore must stay at 600.
		Do("tap GPGManager ReportScore 500", "tap GPGManager GetScore", "wait 1.1");
		Assert.Equal(600, ProjectData.highScore);
		Assert.False(Shown("popupShutdown"));
	}

	[Fact]
	public void EnemiesSpawnOnlyWhileTheRoundIsPlayed () {
		Begin();
		// The 50-second wait after GameOver gives the spawner time to act; no Enemy-tagged objects
		// and a zero count on the label show that it did not.
		Do("tap GameController GameStart", "tap GameController GameOver", "wait 50");
		Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
		Assert.StartsWith("E1 :0", Text("LabelenemyCount"));
	}
}
