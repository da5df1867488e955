// The host's part: each scene of the game built in code, with just the objects, tags and references
// that the scripts look up. Unity would load these from the game's scene files.
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Register hands each builder to Host.RegisterScene under a scene name; a builder runs only when
/// Host calls it, so Program calls Register before the first Host.Load.
/// </summary>
public static class Scenes
{
	/// <summary>Every tag Player handles on a tile, in the order they lie along +x.</summary>
	public static readonly string[] TileTags = {
		"Back Accel", "Forward Accel", "Right Accel", "Left Accel", "D Back Accel", "D Forward Accel",
		"D Right Accel", "D Left Accel", "Random Accel", "Random", "Bigger", "Smaller", "Darker", "Faster",
		"Slower", "Shield", "Freeze", "High Jump", "Low Jump", "Bomb", "Rocket", "Glass", "Health", "Death",
		"Time Up", "Time Down" };

	public static void Register()
	{
		Host.RegisterScene("Main Menu", MainMenu);
		Host.RegisterScene("Section Select Menu", () => Add<SectionSelectMenu>(Make("Section Select Menu")));
		for (int page = 1; page <= 3; page++)
			Host.RegisterScene("Level Select Menu " + page, () => Add<LevelSelectMenu>(Make("Level Select Menu")));
		Host.RegisterScene("Story Scene", Story);
		Host.RegisterScene("Loading Scene", () => Add<LoadingScene>(Make("Loading Scene")));
		for (int level = 1; level <= 50; level++)
			Host.RegisterScene("Level " + level, Level);
		Host.RegisterScene("Endless", Endless);
	}

	static GameObject Make(string name, float x = 0, float y = 0, float z = 0, string tag = null, Transform parent = null)
	{
		GameObject g = new GameObject(name);
		// Tag and parent are applied only when given, and the position is set after parenting.
		if (tag != null) g.tag = tag;
		if (parent != null) g.transform.parent = parent;
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	static T Add<T>(GameObject g) where T : Component, new() { return g.AddComponent<T>(); }

	/// <summary>A drawn box with a collider.</summary>
	static GameObject Box(string name, Vector3 at, Vector3 size, string tag = null, Transform parent = null, bool trigger = false)
	{
		GameObject g = Make(name, at.x, at.y, at.z, tag, parent);
		// The scale is also the collider's extent, since a Collider box spans position ± scale /
		// 2: a (2, 1, 4) tile at y 0 has its top at y 0.5.
		g.transform.localScale = size;
		Add<Renderer>(g);
		// A trigger box does not stop a CharacterController; Move only sends OnTriggerEnter and
		// OnTriggerExit for it.
		Add<Collider>(g).isTrigger = trigger;
		return g;
	}

	/// <summary>
	/// Returns g, so a builder can hand an object to Host.ToPrefab and store it in one expression.
	/// </summary>
	static GameObject Prefab(GameObject g) { Host.ToPrefab(g); return g; }

	/// <summary>An effect prefab that goes after a second.</summary>
	static Transform Effect(string name)
	{
		GameObject g = Make(name);
		Add<TimedObjectDestructor>(g);
		return Prefab(g).transform;
	}

	static void MainMenu()
	{
		GameObject menu = Make("Main Menu");
		MainMenuScene scene = Add<MainMenuScene>(menu);
		scene.backSound = Add<AudioSource>(menu);
		Box("Ground", Vector3.zero, new Vector3(4, 1, 4));
		GameObject character = Make("Menu Player", 0, 2, 0);
		Add<CharacterController>(character);
		Add<Animation>(character);
		// Add returns the new component, so its field is set in the same statement.
		Add<MenuPlayer>(character).jumpSound = Add<AudioSource>(character);
	}

	static void Story()
	{
		StoryScene story = Add<StoryScene>(Make("Story Scene"));
		story.storyImage1 = Add<GUITexture>(Make("Story Image 1"));
		story.storyImage2 = Add<GUITexture>(Make("Story Image 2"));
		story.storyImage3 = Add<GUITexture>(Make("Story Image 3"));
	}

	/// <summary>A screen button; its script sets its place.</summary>
	static GUITexture Button(string name, string tag = null) { return Add<GUITexture>(Make(name, tag: tag)); }

	/// <summary>What every playing scene has beside its joystick and camera-mode button.</summary>
	static void PauseAndCamera()
	{
		Add<Pause>(Button("Pause Image", "Pause Image").gameObject);
		// The camera starts 10 units behind the start point along -x and 5 units up, since the
		// track runs along +x.
		Add<PlayerCamera>(Make("Main Camera", -10, 5, 0));
	}

	static void Level()
	{
		// The ball starts at y 1.5; with a unit scale its bottom is at 1.0, half a unit above the
		// tile tops at 0.5, so a downward Move lands it on the first Floor tile.
		GameObject ball = Make("Player", 0, 1.5f, 0, "Player");
		// A yaw of 90 degrees turns the forward axis from +z to +x, along the track.
		ball.transform.rotation = Quaternion.Euler(0, 90, 0);
		Add<Renderer>(ball);
		Add<TrailRenderer>(ball).enabled = false;
		Add<CharacterController>(ball);
		Add<Animation>(ball);
		Player player = Add<Player>(ball);
		player.gameTime = 100;
		player.backSound = Add<AudioSource>(ball);
		player.jumpSound = Add<AudioSource>(ball);
		player.jump2Sound = Add<AudioSource>(ball);
		player.timeSound = Add<AudioSource>(ball);
		Make("character below point", 0, 1.1f, 0, parent: ball.transform);
		GameObject shield = Make("Shield Mesh", 0, 1.5f, 0, parent: ball.transform);
		Add<Renderer>(shield).enabled = false;
		player.shieldObject = shield.transform;
		player.shield2 = Make("Shield 2", 0, 1.5f, 0, parent: ball.transform);
		// Shield 2 starts inactive, and the shield mesh above it starts with its renderer off.
		player.shield2.SetActive(false);
		player.freezeEffect = Effect("Freeze Effect");
		player.biggerSmallerEffect = Effect("Bigger Smaller Effect");
		player.healthEffect = Effect("Health Effect");
		player.teleportPreEffect = Effect("Teleport Pre Effect");
		player.teleportPostEffect = Effect("Teleport Post Effect");
		player.glassDestroyEffect = Effect("Glass Destroy Effect");
		GameObject bomb = Make("Bomb Effect");
		Add<TimedObjectDestructor>(bomb).detachChildren = true;
		Make("Bomb Smoke", parent: bomb.transform);
		player.bombEffect = Prefab(bomb).transform;
		player.endEff = Effect("End Effect");
		GameObject death = Make("Death Effect");
		Add<AudioSource>(death);
		Add<ParticleDestroy>(death);
		player.deathEffect = Prefab(death).transform;
		GameObject rocket = Make("Rocket Floor");
		Add<Renderer>(rocket);
		Add<Rocket>(rocket);
		player.rocketFloor = Prefab(rocket).transform;
		player.hudPlus = Hud("Hud Plus", "+");
		player.hudMinus = Hud("Hud Minus", "-");

		GameObject sun = Make("Directional Light", 0, 20, 0, "Directional Light");
		player.directionalLight = Add<Light>(sun);
		Add<GameManager>(sun);
		GameObject lamp = Make("Player Light", 0, 6, 0);
		player.playerLight = Add<Light>(lamp);
		// The player light starts switched off.
		player.playerLight.enabled = false;
		Add<PlayerLight>(lamp);

		float x = MainFloor();
		// MainFloor returns 156 with the track ending at x 155, so this trigger, 2 wide, spans x
		// 158 to 160, three units past the last tile, and reaches y -10 to 10 and z -5 to 5.
		Box("Finish", new Vector3(x + 3, 0, 0), new Vector3(2, 20, 10), "Finish", trigger: true);

		PauseAndCamera();
		player.moveJoystick = Add<MyJoystick>(Button("Joystick", "Joystick").gameObject);
		// The thumb is a separate button object that the joystick holds through touchPosGui.
		player.moveJoystick.touchPosGui = Button("Joystick Thumb");
		Add<CamModeScript>(Button("CamMode", "CamMode").gameObject);
		GameObject shadow = Make("Rocket Shadow", 0, 10, 0);
		Add<Projector>(shadow);
		Add<OnRocketShadow>(shadow).obj = ball.transform;
		GameObject title = Make("Level Name", 10, 8, 0);
		Add<TextMesh>(title);
		Add<LevelNameScript>(title);

		// The four enemies stand 20 apart at x 40 to 100 and alternate z 6 and -6, beside the
		// track, whose tiles span z -2 to 2.
		Soldier soldier = Add<Soldier>(Enemy("Soldier", 40, 6, "Soldier"));
		// The shoot point is a child one unit behind the soldier along -x and one unit above it,
		// since enemies stand at y 1.
		soldier.soldierShootEff = Make("Soldier Shoot Point", 39, 2, 6, parent: soldier.transform).transform;
		soldier.soldierBullet = Effect("Soldier Bullet");
		GameObject bot = Enemy("SpidBot", 60, -6, "SpidBot");
		SpidBotScript spider = Add<SpidBotScript>(bot);
		// audio1 is the AudioSource that Enemy already added; audio2 is a second one on the same
		// object.
		spider.audio1 = bot.GetComponent<AudioSource>();
		spider.audio2 = Add<AudioSource>(bot);
		spider.spidBotShootEff = Make("SpidBot Shoot Point", 59, 2, -6, parent: bot.transform).transform;
		spider.spidBotBullet = Effect("SpidBot Bullet");
		Add<TurretScript>(Enemy("Turret", 80, 6, "Turret"));
		Add<SpaceShipScript>(Enemy("Space Ship", 100, -6, "Space Ship"));

		Add<ParticleEff>(Make("Particles", 130, 15, 0));
		FollowTransform follower = Add<FollowTransform>(Make("Follower"));
		follower.targetTransform = ball.transform;
		follower.faceForward = true;
		GameObject group = Make("Bonus Group", 50, 3, 0);
		Make("Bonus 1", 50, 3, 1, parent: group.transform);
		Make("Bonus 2", 50, 3, -1, parent: group.transform);
		Add<PrefabChildControl>(group);
		Add<HideBonusBox>(Make("Bonus Box", 30, 2, 0));
		Add<MyJoystick2>(Button("Touch Area").gameObject);

		TweenParms end = new TweenParms().Prop("position", new Vector3(0, 3, 0), true).Id("EndLevel").AutoPlay(false);
		// AutoPlay(false) keeps this tween waiting until HOTween.Play("EndLevel") is called; from
		// then it raises the ball 3 units above wherever it is at that call, over one second, and
		// then calls player.EndLevelCompleted.
		HOTween.To(ball.transform, 1, end.OnComplete(player.EndLevelCompleted));
	}

	static GameObject Hud(string name, string text)
	{
		GameObject g = Make(name);
		Add<TextMesh>(g).text = text;
		Add<HudScript>(g);
		return Prefab(g);
	}

	static GameObject Enemy(string name, float x, float z, string tag)
	{
		GameObject g = Make(name, x, 1, z, tag);
		Add<Animation>(g);
		Add<AudioSource>(g);
		return g;
	}

	/// <summary>
	/// Twenty Floor tiles, then each tile tag with a Floor after it, the "Teleport Main" pair and
	/// three more Floors, 2 apart along +x; gives the x after the last tile.
	/// </summary>
	static float MainFloor()
	{
		Transform floor = Make("Main Floor", tag: "Main Floor").transform;
		float x = 0;
		// Twenty Floor tiles at x 0 to 38 leave x at 40.
		for (int i = 0; i < 20; i++, x += 2) Tile("Floor", x, floor);
		foreach (string tag in TileTags)
		{
			Tile(tag, x, floor);
			Tile("Floor", x + 2, floor);
			// Each tag tile and the Floor after it take 4 units, so the 26 tags of TileTags move x
			// from 40 to 144.
			x += 4;
		}
		// The pair object sits at x 144 under Main Floor and holds both teleports, Up at 144 and
		// Down at 148; the plain Floor at 146 between them stays under Main Floor.
		Transform pair = Make("Teleport Main", x, 0, 0, "Teleport Main", floor).transform;
		// Renaming leaves the tag "Teleport" on both tiles.
		Tile("Teleport", x, pair).name = "Teleport Up";
		Tile("Floor", x + 2, floor);
		Tile("Teleport", x + 4, pair).name = "Teleport Down";
		x += 6;
		// The last three Floors, at 150, 152 and 154, leave x at 156, which is returned.
		for (int i = 0; i < 3; i++, x += 2) Tile("Floor", x, floor);
		return x;
	}

	static GameObject Tile(string tag, float x, Transform parent)
	{
		GameObject tile = Box(tag, new Vector3(x, 0, 0), new Vector3(2, 1, 4), tag, parent);
		// Two materials: one named "normal" and one named after the tag.
		tile.GetComponent<Renderer>().materials = new[] { new Material { name = "normal" }, new Material { name = tag } };
		return tile;
	}

	static void Endless()
	{
		GameObject ball = Make("Player", 0, 1.5f, 0, "Player");
		ball.transform.rotation = Quaternion.Euler(0, 90, 0);
		Add<Renderer>(ball);
		Add<CharacterController>(ball);
		PlayerEndless player = Add<PlayerEndless>(ball);
		player.jumpSound = Add<AudioSource>(ball);

		GameObject soldierGroup = Make("Soldier Group", 0, 1, 0, "Soldier");
		// The soldier itself is untagged; the group holding it carries the "Soldier" tag and is
		// the prefab that PlayerEndless pools.
		GameObject soldier = Enemy("Soldier", 0, 0, "Untagged");
		soldier.transform.parent = soldierGroup.transform;
		SoldierEndless shooter = Add<SoldierEndless>(soldier);
		shooter.soldierShootEff = Make("Soldier Shoot Point", -1, 2, 0, parent: soldier.transform).transform;
		shooter.soldierBullet = Effect("Soldier Bullet");
		// These three prefabs fill the pools that PlayerEndless builds at start.
		player.soldierPrefab = Prefab(soldierGroup);
		GameObject turret = Enemy("Turret", 0, 0, "Turret");
		Make("Turret Head", 0, 2, 0, parent: turret.transform);
		Add<TurretScriptEndless>(turret);
		player.turretPrefab = Prefab(turret);
		GameObject ship = Enemy("Space Ship", 0, 0, "Space Ship");
		// The ship floats at y 6, and PlaceEnemy keeps each prefab's height when it places copies.
		ship.transform.position = new Vector3(0, 6, 0);
		Add<SpaceShipScriptEndless>(ship);
		player.spacePrefab = Prefab(ship);
		GameObject pickup = Make("Coin Effect");
		Add<AudioSource>(pickup);
		Add<ParticleDestroyEndless>(pickup);
		player.coinEffect = Prefab(pickup).transform;

		// One floor 10000 long, centred at 5000, spans x 0 to 10000 and z -10 to 10, with its top
		// at y 0.5.
		Box("Floor", new Vector3(5000, 0, 0), new Vector3(10000, 1, 20), "Floor");
		// Coin groups start at x 20 and repeat every 30 up to 500, seventeen groups in all.
		for (int x = 20; x <= 500; x += 30)
		{
			GameObject coins = Make("Coins " + x, x, 3, 0, "Coin Prefabs");
			for (int i = 0; i < 5; i++)
				Box("Coin", new Vector3(x + 2 * i, 3, 0), new Vector3(1, 6, 1), "Coin", coins.transform, true);
			Add<PrefabChildControl>(coins);
		}
		// PlayerEndless.Start looks up the "Pause Image" tag, which PauseAndCamera creates.
		PauseAndCamera();
		player.moveJoystick = Add<MyJoystickEndless>(Button("Joystick", "Joystick").gameObject);
		player.moveJoystick.touchPosGui = Button("Joystick Thumb");
		Add<CamModeScriptEndless>(Button("CamMode", "CamMode").gameObject);
	}
}
