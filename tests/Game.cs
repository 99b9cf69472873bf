using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the scenes that play/ builds, with the commands the start program takes.
/// </summary>
static class Game {
	public static readonly byte[] Key = System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes("PREFS_KEY_PLACEHOLDER"));

	static Game () {
		Scenes.Register();
		Engine.prefsPath = Path.Combine(Path.GetTempPath(), "tank-tests-" + Environment.ProcessId + ".json");
	}

	public static void Begin (int tank = 1, int level = 1, string scene = "2_inGame") {
		ProjectData.tankSelection = tank;
		ProjectData.classLevel = level;
		ProjectData.highScore = 0;
		ProjectData.noAds = 0;
		ProjectData.appStart = false;
		ProjectData.optionVibration = 1;
		Time.timeScale = 1;
		UnityEngine.Random.InitState(5);
		Engine.LoadScene(scene);
		if (scene == "2_inGame") Engine.Step();
	}

	public static void Do (params string[] lines) {
		foreach (string line in lines) Program.Command(line);
	}

	public static string Output (params string[] lines) {
		TextWriter old = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { Do(lines); } finally { Console.SetOut(old); }
		return output.ToString();
	}

	public static T Get<T> (string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	public static string Text (string label) { return Get<UILabel>(label).text; }
	public static bool Shown (string name) { return GameObject.Find(name) != null; }
	public static Transform Player { get { return GameObject.FindGameObjectWithTag("Player").transform; } }
	public static int HP { get { return Enumerable.Range(1, 3).Count(i => Shown("markHP" + i)); } }
	public static T[] All<T> () where T : Component { return UnityEngine.Object.FindObjectsOfType<T>(); }

	// Places a copy of one of EnemyCreator's prefabs (index 6 is the supply) at an offset from the player.
	public static GameObject Spawn (int type, float x, float z, float speed = -1) {
		EnemyCreator creator = Get<EnemyCreator>("EnemyCreator");
		GameObject prefab = type < 6 ? creator.enemyType[type] : creator.supplyLife;
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, Player.position + new Vector3(x, 0, z), Quaternion.identity);
		if (speed >= 0) go.GetComponent<EnemyTank>().speed = speed;
		return go;
	}

	// An enemy missile fired from the offset, along the rotation.
	public static GameObject Missile (Vector3 offset, Quaternion rotation) {
		GameObject missile = Get<EnemyCreator>("EnemyCreator").enemyType[0].GetComponent<EnemyTank>().missile;
		return (GameObject)UnityEngine.Object.Instantiate(missile, Player.position + offset, rotation);
	}

	// An enemy missile at the player's hull, and the frames that it takes to hit.
	public static string Hit () {
		Missile(new Vector3(0, 0.5f, 0), Quaternion.identity);
		return Output("wait 0.1");
	}

	// A standing enemy tank in the hull guns' line of fire, shot until it explodes.
	public static void Kill () {
		Spawn(0, 0, 0, 0).transform.position = Player.position + Player.forward * 8;
		Do("wait 0.5");
		Assert.NotEmpty(All<PlayerBullet>());
		for (int i = 0; i < 30 && All<EnemyTank>().Length > 0; i++) Do("wait 0.1");
	}

	// The start program in a process of its own, in dir.
	public static string Run (string dir, string input) {
		ProcessStartInfo start = new ProcessStartInfo("dotnet", typeof(Program).Assembly.Location) {
			WorkingDirectory = dir, RedirectStandardInput = true, RedirectStandardOutput = true };
		using (Process p = Process.Start(start)) {
			p.StandardInput.Write(input);
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}
}
