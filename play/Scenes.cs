/*
 * Builds each scene by creating GameObjects and setting the game scripts' fields by hand, and
 * registers one builder per scene name in Engine.scenes. Obj creates and places an object under a
 * parent. Art, Particles, Label and Tweened each add one kind of component on top of Obj. Effect,
 * WheelMark and Shot finish by handing the object to Engine.MakePrefab, which takes it and its
 * children out of the scene so that it only serves as a template for copies. A builder runs while
 * Engine is loading, so no Awake or OnEnable runs until it returns and the root objects are woken.
 */
using UnityEngine;

/// <summary>
/// Builds the scenes from the game's classes, with their fields set as the scenes set them. Art is
/// blank: a Renderer with a plain colour. Prefabs are objects taken out of the scene.
/// </summary>
public static class Scenes {

	/// <summary>
	/// Must run before any scene is loaded. Loading "3_refresh" builds nothing, so it only clears
	/// the current scene's objects, invokes and pending destroys.
	/// </summary>
	public static void Register () {
		Engine.scenes["1_title"] = Title;
		Engine.scenes["2_inGame"] = InGame;
		Engine.scenes["3_refresh"] = () => {};
	}

	/// <summary>
	/// The parent is set before the position, so x, y and z are local to the parent. Without a
	/// parent they are world coordinates.
	/// </summary>
	static GameObject Obj (string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		go.SetActive(active);
		return go;
	}

	static GameObject Art (string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = Obj(name, parent, x, y, z);
		// Every Art object gets this same colour, so such objects differ only by name, position
		// and components.
		go.AddComponent<Renderer>().material.color = new Color(0.4f, 0.5f, 0.3f);
		return go;
	}

	static GameObject Particles (string name, GameObject parent) {
		GameObject go = Obj(name, parent);
		go.AddComponent<ParticleSystem>();
		return go;
	}

	static UILabel Label (string name, GameObject parent) {
		return Obj(name, parent).AddComponent<UILabel>();
	}

	// A panel that MenuManager slides in and out.
	static GameObject Tweened (string name, GameObject parent) {
		// TweenPosition.to stays at its default of zero, so playing the tween forward moves the
		// panel from y -600 up to its parent's origin in 0.3 s. For example, halfway through,
		// Sample(0.5) gives (0, -300, 0).
		GameObject go = Obj(name, parent);
		go.AddComponent<TweenControl>();
		TweenPosition tween = go.AddComponent<TweenPosition>();
		tween.from = new Vector3(0, -600, 0);
		tween.duration = 0.3f;
		// Placing the panel at the tween's start means it begins off screen before any ReplayTween
		// message.
		go.transform.localPosition = tween.from;
		return go;
	}

	static GameObject Effect (string name, float life) {
		GameObject go = Art(name);
		// Sets SelfDestroy's destoryTime: 1 for the explosion and supply effect, and 0.5 for
		// effColl.
		go.AddComponent<SelfDestroy>().destoryTime = life;
		return Engine.MakePrefab(go);
	}

	/// <summary>
	/// Each call builds a separate prefab, so Title and InGame each have their own wheel mark.
	/// </summary>
	static GameObject WheelMark () {
		GameObject mark = Art("wheelMark");
		mark.AddComponent<WheelMarkControl>();
		return Engine.MakePrefab(mark);
	}

	/// <summary>
	/// The rotation is set in world space, but none of the parents built here are rotated, so it
	/// acts as the local rotation. With a pitch of 90, Euler(90, 0, 0) turns the forward axis (0,
	/// 0, 1) into (0, -1, 0). That is why the hull and turret muzzles sit at negative y.
	/// </summary>
	static Transform Muzzle (GameObject parent, float x, float y, float z, float pitch = 0) {
		Transform muzzle = Obj("muzzle", parent, x, y, z).transform;
		muzzle.rotation = Quaternion.Euler(pitch, 0, 0);
		return muzzle;
	}

	/// <summary>
	/// PlayerBullet moves speed units per FixedUpdate, and Engine runs one every 0.02 s, so 0.6
	/// gives 30 units per second. The bullet does 2 damage and the missile 4.
	/// </summary>
	static GameObject Shot (string name, int damage, GameObject explosion) {
		GameObject shot = Art(name);
		PlayerBullet bullet = shot.AddComponent<PlayerBullet>();
		bullet.speed = 0.6f;
		bullet.damage = damage;
		bullet.explosion = explosion;
		shot.AddComponent<SphereCollider>().radius = 0.3f;
		return Engine.MakePrefab(shot);
	}

	/// <summary>
	/// A radius of 0 adds no collider. Engine.Triggers only tests SphereColliders, so such an enemy
	/// never receives or raises OnTriggerEnter. The "Enemy" tag is what PlayerBullet checks before
	/// it applies damage.
	/// </summary>
	static GameObject Enemy (string name, float radius) {
		GameObject enemy = Art(name);
		enemy.tag = "Enemy";
		if (radius > 0) enemy.AddComponent<SphereCollider>().radius = radius;
		return enemy;
	}

	static void Title () {
		Obj("TitleManager").AddComponent<TitleManager>().mainScene = "2_inGame";
		IntroManager intro = Obj("IntroManager").AddComponent<IntroManager>();
		intro.wheelMark = WheelMark();
		intro.wheelMarkPosL = Obj("wheelMarkPosL", null, -0.8f, 0, 0).transform;
		intro.wheelMarkPosR = Obj("wheelMarkPosR", null, 0.8f, 0, 0).transform;
	}

	static void InGame () {
		// One explosion prefab is shared by the enemy missile, both player shots and every enemy
		// built below.
		GameObject explosion = Effect("explosion", 1);
		GameObject enemyMissile = Art("enemyMissile");
		EnemyMissile em = enemyMissile.AddComponent<EnemyMissile>();
		em.speed = 0.3f;
		em.explosion = explosion;
		enemyMissile.AddComponent<SphereCollider>().radius = 0.3f;
		// The return value is dropped, but enemyMissile already refers to the prefab, which the
		// enemy fire scripts below receive.
		Engine.MakePrefab(enemyMissile);

		GameObject ui = Obj("UI");
		GameObject hud = Obj("HUD", ui);
		GameObject menuReady = Obj("menuReady", ui);
		GameObject gc = Obj("GameController");
		gc.tag = "GameController";
		GameManager gm = gc.AddComponent<GameManager>();
		gm.scoreLabel = Label("scoreLabel", hud);
		gm.labelHighScore = Label("labelHighScore", menuReady);
		gm.labelLevel = Label("labelLevel", menuReady);
		gm.menuReady = menuReady;
		gm.menuResult = Obj("menuResult", ui);
		gm.labelScoreResult = Label("labelScoreResult", gm.menuResult);
		gm.effectStart = Obj("effectStart", ui);
		gm.unlockMark = Obj("unlockMark", menuReady);
		gm.leverUp = Obj("leverUp", ui);
		gm.labelBeforeLv = Label("labelBeforeLv", gm.leverUp);
		gm.labelLeverUpLv = Label("labelLeverUpLv", gm.leverUp);
		gm.effNewRecord = Obj("effNewRecord", ui);
		// Nine thresholds in all. The tank count further down is derived from this length.
		gm.levelUpScore = new int[] { 10, 30, 60, 100, 150, 210, 280, 360, 450 };
		// Relies on GameManager's levelMark array already having its length. The objects are named
		// levelMark1 upwards.
		for (int i = 0; i < gm.levelMark.Length; i++) gm.levelMark[i] = Obj("levelMark" + (i + 1), menuReady);
		// Plain objects with no scripts attached.
		gm.admobManager = Obj("AdmobManager");
		gm.iapManager = Obj("IAPManager");

		GameObject gpg = Obj("GPGManager");
		GPGManager gpgManager = gpg.AddComponent<GPGManager>();
		gpgManager.ShowLog = Label("ShowLog", hud);
		gpgManager.gameManager = gc;
		gpgManager.popupShutdown = Obj("popupShutdown", ui);
		// GPGManager and GameManager now refer to each other, through gameManager and gpgManager.
		gm.gpgManager = gpg;

		GameObject menu = Obj("MenuManager");
		MenuManager mm = menu.AddComponent<MenuManager>();
		mm.popupMenu = Tweened("popupMenu", ui);
		mm.menuReady = menuReady;
		mm.menuInGame = Obj("menuInGame", ui);
		mm.subMenuConfirm = Tweened("subMenuConfirm", ui);
		mm.menuHelp = Obj("menuHelp", ui);
		mm.buttonExit = Obj("buttonExit", mm.popupMenu);
		mm.buttonReplay = Obj("buttonReplay", mm.popupMenu);
		mm.buttonNoAds = Obj("buttonNoAds", mm.popupMenu);
		mm.buttonReview = Obj("buttonReview", mm.popupMenu);
		mm.popupExit = Tweened("popupExit", ui);
		mm.setupSubMenu = Tweened("setupSubMenu", ui);
		mm.forEsc = Obj("ForEsc");
		mm.forEsc.AddComponent<ForEsc>().messageReceiver = menu;
		gm.menuManager = menu;

		GameObject player = Obj("Player");
		player.tag = "Player";
		PlayerControl pc = player.AddComponent<PlayerControl>();
		player.AddComponent<AudioSource>();
		// Triggers fire when centres come closer than the sum of the radii, so an enemy missile
		// (0.3) hits the player at under 1.3 units.
		player.AddComponent<SphereCollider>().radius = 1;
		Obj("targetFront", player, 0, 0, 5);
		pc.wheelMark = WheelMark();
		pc.wheelMarkPosL = Obj("wheelMarkPosL", player, -0.8f, 0, -1).transform;
		pc.wheelMarkPosR = Obj("wheelMarkPosR", player, 0.8f, 0, -1).transform;
		// A root object, not a child of the player, so it does not follow the player's transform.
		pc.topMain = Obj("topMain").transform;
		pc.rotSpeedTop = 3;
		pc.tankBase = Obj("tankBase", menuReady);
		// Unlike Tweened, the base is left at its parent's origin rather than at the tween's start
		// of y -100. Its tween runs for 0.5 s.
		TweenPosition baseTween = pc.tankBase.AddComponent<TweenPosition>();
		baseTween.from = new Vector3(0, -100, 0);
		baseTween.duration = 0.5f;
		pc.labelTankNum = Label("labelTankNum", menuReady);
		pc.unlockMark = gm.unlockMark;
		pc.joystickL = Obj("joystickL", hud).AddComponent<UIJoystick>();
		pc.joystickR = Obj("joystickR", hud).AddComponent<UIJoystick>();
		pc.caterpillar = Art("caterpillar", player);
		pc.effectSmoke = Particles("effectSmoke", player);
		pc.effectDamage = Particles("effectDamage", player);
		pc.effectSupplyHP = Particles("effectSupplyHP", player);
		// Relies on PlayerControl's markHP array already having its length. The marks start
		// inactive.
		for (int i = 0; i < pc.markHP.Length; i++) pc.markHP[i] = Obj("markHP" + (i + 1), hud, active: false);
		// A hull and a turret for each class level, the models lying as the tank's imported art
		// does (the start turns them by -90 about x).
		GameObject bullet = Shot("bullet", 2, explosion);
		GameObject missile = Shot("missile", 4, explosion);
		// 9 thresholds minus 1 gives 8 tank classes, and so 8 hulls, turrets and page marks.
		int tanks = gm.levelUpScore.Length - 1;
		pc.tankBottom = new GameObject[tanks];
		pc.tankTop = new GameObject[tanks];
		pc.pageMark = new GameObject[tanks];
		// Each class gets its own hull and turret prefab, but all of them fire the same bullet and
		// missile prefabs.
		for (int i = 0; i < tanks; i++) {
			GameObject hull = Art("hull" + (i + 1));
			FireBullet fb = hull.AddComponent<FireBullet>();
			fb.bullet = bullet;
			fb.bulletPosition = new Transform[] { Muzzle(hull, -0.4f, -1.5f, 0.5f, 90), Muzzle(hull, 0.4f, -1.5f, 0.5f, 90) };
			pc.tankBottom[i] = Engine.MakePrefab(hull);
			GameObject turret = Art("turret" + (i + 1));
			FireMissile fm = turret.AddComponent<FireMissile>();
			fm.missile = missile;
			fm.fireIntervalMissile = 1.5f;
			fm.missilePosition = new Transform[] { Muzzle(turret, 0, -2, 0.6f, 90) };
			pc.tankTop[i] = Engine.MakePrefab(turret);
			pc.pageMark[i] = Obj("pageMark" + (i + 1), menuReady);
		}

		// Built inactive. Engine.Wake skips objects that are not active in the hierarchy, so
		// EnemyCreator gets no Awake or updates until the object is activated.
		GameObject creator = Obj("EnemyCreator", active: false);
		EnemyCreator ec = creator.AddComponent<EnemyCreator>();
		ec.player = player;
		ec.createRadius = 20;
		ec.supplyTime = 20;
		ec.LabelenemyCount = Label("LabelenemyCount", hud);
		// Each of these four arrays has six entries, the same count as the enemyType slots filled
		// below.
		ec.createStartSec = new float[] { 2, 8, 14, 20, 26, 32 };
		ec.createRatioSec = new float[] { 6, 8, 10, 12, 12, 14 };
		ec.createMinTimeSec = new float[] { 2, 3, 4, 5, 5, 6 };
		ec.subtractRatioSec = new float[] { 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f };
		ec.enemyType = new GameObject[6];
		gm.enemyCreator = creator;

		GameObject tank = Enemy("enemyTank", 1);
		EnemyTank et = tank.AddComponent<EnemyTank>();
		et.hp = 6;
		et.explosion = explosion;
		et.missile = enemyMissile;
		et.missilePosition = new Transform[] { Muzzle(tank, 0, 0.5f, 1.2f) };
		// Enemy types fill slots 0 to 5 in order. An unfilled slot would stay null.
		ec.enemyType[0] = Engine.MakePrefab(tank);

		GameObject tankB = Enemy("enemyTankB", 1);
		EnemyTankB etb = tankB.AddComponent<EnemyTankB>();
		etb.hp = 8;
		etb.explosion = explosion;
		etb.missile = enemyMissile;
		etb.missilePosition1 = Muzzle(tankB, -0.3f, 0.5f, 1.2f);
		etb.missilePosition2 = Muzzle(tankB, 0.3f, 0.5f, 1.2f);
		ec.enemyType[1] = Engine.MakePrefab(tankB);

		// Flies above the ground (its model and muzzle are 3 high), out of the bullets' reach.
		GameObject heli = Enemy("enemyHelicopter", 0);
		heli.AddComponent<EnemyHelicopter>();
		// Only a visible part: it has a Renderer and no collider.
		Art("rotor", heli, 0, 3, 0);
		FireMissile heliFire = heli.AddComponent<FireMissile>();
		heliFire.missile = enemyMissile;
		heliFire.fireIntervalMissile = 2;
		// A pitch of 30 points the muzzle's forward at (0, -0.5, 0.866), so shots from 3 up head
		// down and forward.
		heliFire.missilePosition = new Transform[] { Muzzle(heli, 0, 3, 0.5f, 30) };
		ec.enemyType[2] = Engine.MakePrefab(heli);

		GameObject dozer = Enemy("enemyBulldozer", 1.2f);
		EnemyBulldozer eb = dozer.AddComponent<EnemyBulldozer>();
		eb.hp = 12;
		eb.explosion = explosion;
		ec.enemyType[3] = Engine.MakePrefab(dozer);

		GameObject excavator = Enemy("enemyExcavator", 1.2f);
		EnemyExcavator ex = excavator.AddComponent<EnemyExcavator>();
		ex.hp = 8;
		ex.explosion = explosion;
		ex.effColl = Effect("effColl", 0.5f);
		ex.topObject = Art("top", excavator, 0, 1, 0);
		ec.enemyType[4] = Engine.MakePrefab(excavator);

		GameObject bigTank = Enemy("enemyBigTank", 1.4f);
		// Reuses the EnemyTank script with larger numbers: radius 1.4, hp 14, speed 0.9 and
		// getPoint 6.
		EnemyTank ebt = bigTank.AddComponent<EnemyTank>();
		ebt.speed = 0.9f;
		ebt.hp = 14;
		ebt.getPoint = 6;
		ebt.explosion = explosion;
		ebt.missile = enemyMissile;
		ebt.missilePosition = new Transform[] { Muzzle(bigTank, -0.4f, 0.6f, 1.5f), Muzzle(bigTank, 0.4f, 0.6f, 1.5f) };
		ec.enemyType[5] = Engine.MakePrefab(bigTank);

		GameObject supply = Art("supplyLife");
		// The "Reload" tag sets the supply apart from enemies. PlayerBullet ignores it, since it
		// only reacts to "Enemy".
		supply.tag = "Reload";
		supply.AddComponent<SphereCollider>().radius = 1;
		supply.AddComponent<SupplyLife>().effectSupplyHp = Effect("effectSupplyHp", 1);
		ec.supplyLife = Engine.MakePrefab(supply);

		RadarControl radar = Obj("Radar", hud).AddComponent<RadarControl>();
		radar.gameManager = gc;
		radar.playerTransform = player.transform;
		// The radar marks are prefabs, so they are not in the scene themselves.
		radar.enemyAMark = Engine.MakePrefab(Art("enemyAMark"));
		radar.reloadMark = Engine.MakePrefab(Art("reloadMark"));

		// Tiles are placed by their lowest x/z corner: the player starts in the centre one.
		InfiniteTerrain ground = Art("ground", null, -75, 0, -75).AddComponent<InfiniteTerrain>();
		// 75 is half of defaultSize 150, so the first tile spans -75 to 75 on x and z.
		ground.PlayerObject = player;
		ground.defaultSize = 150;
		// groundGrid must already have at least eight slots. Together with this tile, that makes
		// nine tiles.
		for (int i = 0; i < 8; i++) ground.groundGrid[i] = Art("ground" + (i + 1));
	}
}
