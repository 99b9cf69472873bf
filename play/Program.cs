using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. It builds the scenes, steps the frames and turns the typed
/// commands into button presses, stick moves and key presses.
/// </summary>
public static class Program {

	public static void Main () {
		Scenes.Register();
		Engine.prefsPath = "PlayerPrefs.json";
		Engine.LoadScene("1_title");
		string line;
		// The loop stops when Application.Quit sets Engine.quit, or when ReadLine returns null at
		// end of input.
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			try {
				Command(line);
			} catch (Exception e) {
				Console.WriteLine("Error: " + e.Message);
			}
		}
		// Closing the app saves PlayerPrefs, as Unity does.
		if (!Engine.quit) Application.Quit();
	}

	public static void Command (string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		switch (w[0]) {
		case "wait":
			// Run makes round(seconds × 60) frames: "wait 0.1" steps 6 frames.
			Engine.Run(Number(w[1]));
			break;
		case "tap":
			Tap(w[1], w[2], w.Length > 3 ? int.Parse(w[3]) : (int?)null);
			break;
		case "stick":
			// Any word other than "L" picks the right stick.
			Stick(w[1] == "L", Number(w[2]), Number(w[3]));
			break;
		case "key":
			// Any second word is ignored. Step clears held keys at its end, so Input.GetKey sees
			// Escape for exactly this one frame.
			Engine.HoldKey(KeyCode.Escape);
			Engine.Step();
			break;
		case "show":
			Show();
			break;
		default:
			Console.WriteLine("Commands: wait S | tap OBJECT METHOD [N] | stick L|R X Y | key escape | show");
			break;
		}
	}

	static float Number (string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// As an NGUI button's wiring: a public method of a script on an active object, then a frame.
	static void Tap (string objectName, string method, int? value) {
		GameObject target = GameObject.Find(objectName);
		if (target == null || !target.GetComponents<MonoBehaviour>().Any(b => b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance) != null)) {
			Console.WriteLine("No button " + objectName + " " + method);
			return;
		}
		// With N, the method gets N as its one argument; without it, no argument.
		if (value.HasValue) target.SendMessage(method, value.Value);
		else target.SendMessage(method);
		Engine.Step();
	}

	// Touching the left stick sends MoveStart to the player, and letting it go MoveStop.
	static void Stick (bool left, float x, float y) {
		UIJoystick stick = GameObject.Find(left ? "joystickL" : "joystickR").GetComponent<UIJoystick>();
		// A stick counts as held while its position is nonzero. Only a change between held and
		// released sends a message, so "stick L 1 0" then "stick L 0 1" sends MoveStart once.
		bool wasHeld = stick.position.x != 0 || stick.position.y != 0, held = x != 0 || y != 0;
		stick.position = new Vector2(x, y);
		if (left && held != wasHeld) GameObject.FindGameObjectWithTag("Player").SendMessage(held ? "MoveStart" : "MoveStop");
	}

	// What the screen would show.
	static void Show () {
		// Objects made since the last frame run Start here, so their first state is what is
		// printed.
		Engine.StartScripts();
		GameObject ui = GameObject.Find("UI");
		if (ui == null) {
			Console.WriteLine("title screen");
			World(null);
			return;
		}
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			Console.WriteLine(label.gameObject.name + ": " + label.text.Replace("\n", " | "));
		Console.WriteLine("shown: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Transform>()
			.Where(t => t.gameObject.GetComponent<UILabel>() == null && Under(t, g => g == ui) && t.gameObject != ui && t.parent.gameObject.name != "Radar")
			.Select(t => t.gameObject.GetComponent<TweenPosition>() == null ? t.gameObject.name : t.gameObject.name + " at y " + t.localPosition.y)));
		Transform player = GameObject.FindGameObjectWithTag("Player").transform;
		Transform turret = GameObject.Find("topMain").transform;
		Console.WriteLine("player at " + player.position + " heading " + Heading(player) + ", turret heading " + Heading(turret));
		foreach (GameObject e in GameObject.FindGameObjectsWithTag("Enemy").Concat(GameObject.FindGameObjectsWithTag("Reload")))
			Console.WriteLine(e.name + " at " + e.transform.position + ", distance " + (e.transform.position - player.position).magnitude.ToString("F1"));
		foreach (Transform mark in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent != null && t.parent.gameObject.name == "Radar"))
			Console.WriteLine("radar " + mark.gameObject.name + " at " + mark.localPosition);
		World(ui);
	}

	// The drawn objects outside the UI, counted by name; enemies and supplies are listed by place
	// already. The ground is given as the area that its tiles cover.
	static void World (GameObject ui) {
		InfiniteTerrain ground = UnityEngine.Object.FindObjectsOfType<InfiniteTerrain>().FirstOrDefault();
		GameObject[] tiles = ground == null ? new GameObject[0] : ground.groundGrid.Append(ground.gameObject).ToArray();
		Console.WriteLine("world: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Transform>()
			.Where(t => Drawn(t.gameObject) && !tiles.Contains(t.gameObject) && !Under(t, g => g == ui || g.CompareTag("Enemy") || g.CompareTag("Reload")))
			.GroupBy(t => t.gameObject.name).Select(g => g.Key + " x" + g.Count())));
		if (ground == null) return;
		float x0 = tiles.Min(g => g.transform.position.x), z0 = tiles.Min(g => g.transform.position.z);
		// The far edge adds one tile size to the largest tile position: tiles at x 0 and 10 with
		// size 10 give x from 0 to 20.
		float x1 = tiles.Max(g => g.transform.position.x) + ground.defaultSize, z1 = tiles.Max(g => g.transform.position.z) + ground.defaultSize;
		Console.WriteLine("ground from (" + x0 + ", " + z0 + ") to (" + x1 + ", " + z1 + ")");
	}

	static bool Drawn (GameObject go) {
		ParticleSystem particles = go.GetComponent<ParticleSystem>();
		// && binds tighter than ||, so a particle system counts only when its start size is above
		// zero.
		return go.GetComponent<Renderer>() != null || particles != null && particles.startSize > 0;
	}

	static bool Under (Transform t, Func<GameObject, bool> match) {
		// The walk starts at t itself, so an object matching the test counts as under it.
		for (; t != null; t = t.parent) if (match(t.gameObject)) return true;
		return false;
	}

	static string Heading (Transform t) {
		Vector3 f = t.forward;
		// Atan2(x, z) measures from +z toward +x; adding 360 and taking the remainder maps it into
		// 0–360. A forward of (−1, 0, 0) gives −90, printed as 270.
		return ((Math.Atan2(f.x, f.z) * 180 / Math.PI + 360) % 360).ToString("F0");
	}
}
