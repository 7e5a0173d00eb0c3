// What the Unity scene and its Resources folder would hold, built in code with blank placeholder
// art, sounds and clips. Board cells are one unit with their pivot at the bottom left; the screen
// is 650 by 1250 pixels, 50 pixels a cell, pixel (0, 0) at world (0, 0).
using System.Collections.Generic;
using System.Linq;
using Completed;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scene
{
	public static GameManager gameManager;

	static Transform prefabs;
	static Transform canvas;

	/// <summary>Builds the scene once per process, as Unity loads it, and finishes loading it.</summary>
	public static GameManager Build()
	{
		if (gameManager) return gameManager;
		Screen.SetResolution(650, 1250, false);
		GameObject camera = Make("Main Camera", null, 6.5f, 12.5f);
		camera.transform.position += new Vector3(0, 0, -10f);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>().orthographicSize = 12.5f;

		// The board's edges: side walls, the top wall the ball leaves by, the player's wall.
		Box(Make("LeftWall", "Wall", -1, 0, 1, 25), false, 0.5f);
		Box(Make("RightWall", "Wall", 13, 0, 1, 25), false, 0.5f);
		Box(Make("TopWall", "TopWall", 0, 23, 13, 1), true, 0.5f);
		Box(Make("PlayerWall", "PlayerWall", 0, 4.9f, 13, 0.1f), false, 0.5f);

		prefabs = new GameObject("Prefabs").transform;
		prefabs.gameObject.SetActive(false);

		GameObject ball = Make("Ball", "Shot", 0, 0, 0.5f, 0.5f, prefabs);
		ball.AddComponent<ShootManager>().speed = 8;
		ball.AddComponent<Rigidbody2D>();
		Box(ball, false, 0);
		Art(ball);
		ball.AddComponent<ParticleSystem>();

		GameObject cannon = Make("Cannon", null, 6.5f, 5f);
		Art(cannon);
		CanonManager canon = cannon.AddComponent<CanonManager>();
		canon.shotSpawn = Make("shotSpawn", null, 0, 1.5f, parent: cannon.transform).transform;
		canon.shotSpawn.gameObject.AddComponent<ParticleSystem>();
		canon.shotSpawnLeft = Make("shotSpawnLeft", null, -0.6f, 1.5f, parent: cannon.transform).transform;
		canon.shotSpawnRight = Make("shotSpawnRight", null, 0.6f, 1.5f, parent: cannon.transform).transform;
		foreach (Transform spawn in new[] { canon.shotSpawn, canon.shotSpawnLeft, canon.shotSpawnRight })
			spawn.localRotation = Quaternion.Euler(-90, 0, 0);
		canon.shot = ball.GetComponent<Rigidbody2D>();
		Art(Make("cannonLeftLimit", null, 2, 4));
		Art(Make("cannonRightLimit", null, 10, 4));

		canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
		canvas.position = new Vector3(6.5f, 12.5f, 0);
		Ui("PlayerUIText", canvas).GetComponent<RectTransform>().sizeDelta = new Vector2(650, 1250);
		BuildCanvas();
		BuildResources();

		// Last, so that the panels' own Awake comes before GameManager's.
		GameObject holder = new GameObject("GameManager");
		BoardManager board = holder.AddComponent<BoardManager>();
		GameManager gm = gameManager = holder.AddComponent<GameManager>();
		gm.cannon = cannon;
		gm.enemiesRemainingText = Text("EnemiesRemainingText");
		gm.healthText = Text("HealthText");
		gm.goldText = Text("GoldText");
		gm.scoreText = Text("ScoreText");
		gm.levelText = Text("LevelText");
		board.enemiesDefeatedText = Text("EnemiesDefeatedText");
		board.objectsDestroyedText = Text("ObjectsDestroyedText");
		GameObject sounds = new GameObject("Sounds");
		foreach (var field in typeof(GameManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
		{
			AudioSource source = sounds.AddComponent<AudioSource>();
			source.clip = new AudioClip();
			field.SetValue(gm, source);
		}
		foreach (string theme in new[] { "Castle", "Desert", "Ice", "Jungle" })
		{
			string t = theme.ToLower();
			Set(board, "floorTiles" + theme, Art(Make(theme + "Floor", null, 0, 0, parent: prefabs)));
			Set(board, "destroyableTiles" + theme, Wall(theme + "Wall", 1, 1, 20, 5, 0));
			Set(board, "verticalWall" + theme, Wall(theme + "VerticalWall", 1, 3, 40, 10, 0));
			Set(board, "horizontalWall" + theme, Wall(theme + "HorizontalWall", 3, 1, 40, 10, 0));
			Set(board, t + "normalEnemies", Monster(theme + "Normal", 20, 1, 1, 10));
			Set(board, t + "fastEnemies", Monster(theme + "Fast", 10, 2, 1, 10));
			Set(board, t + "SlowEnemies", Monster(theme + "Slow", 40, 1, 2, 15));
			Set(board, t + "specialEnemies", Monster(theme + "Special", 30, 1, 3, 25));
		}
		board.bonusObjects = new[] { Wall("BonusGold", 1, 1, 10, 20, 0), Wall("BonusLife", 1, 1, 10, 0, 2) };
		board.enemies = board.castlenormalEnemies;
		board.initialEnemyNumber = 5;

		Host.FinishLoading();
		return gm;
	}

	/// <summary>The HUD and the eight panels, each button wired to what it does.</summary>
	static void BuildCanvas()
	{
		foreach (string name in new[] { "EnemiesRemainingText", "HealthText", "GoldText", "ScoreText" })
			Label(name, canvas);
		for (int i = 0; i <= 10; i++)
		{
			int skill = i;
			Button("SkillButton" + i, canvas, () => gameManager.SelectSkill(skill));
		}
		Transform menu = Ui("GameMenuPanel", canvas), info = Ui("LevelInfoPanel", canvas), completed = Ui("LevelCompletedPanel", canvas),
			over = Ui("GameOverPanel", canvas), levelUp = Ui("LevelUpPanel", canvas), store = Ui("GoldStorePanel", canvas),
			paused = Ui("GamePausedPanel", canvas), tutorial = Ui("TutorialPanel", canvas);
		Button("PauseButton", canvas, () => gameManager.ShowPanel(paused.gameObject));
		Button("PlayButton", menu, () => gameManager.StartGame());
		Button("TutorialButton", menu, () => gameManager.ShowPanel(tutorial.gameObject));
		Label("LevelText", info);
		Label("EnemiesDefeatedText", completed);
		Label("ObjectsDestroyedText", completed);
		Button("NextLevelButton", completed, () => gameManager.NextLevel());
		Button("StoreButton", completed, () => gameManager.ShowPanel(store.gameObject));
		Button("RetryButton", over, () => gameManager.StartGame());
		for (int i = 1; i <= 3; i++)
		{
			Transform upgrade = Button("Upgrade" + i, levelUp, null).transform;
			Label("Upgrade" + i + "Text", upgrade);
			Label("Upgrade" + i + "ExtendedText", upgrade);
			Ui("Upgrade" + i + "Image", upgrade).gameObject.AddComponent<SpriteRenderer>();
			Label("Skill" + i + "Text", Button("Skill" + i, store, null).transform);
		}
		Button("StoreNextLevelButton", store, () => gameManager.NextLevel());
		Button("ResumeButton", paused, () => gameManager.ResumeGame());
		TutorialManager steps = tutorial.gameObject.AddComponent<TutorialManager>();
		steps.steps = new List<Sprite> { new Sprite(), new Sprite(), new Sprite() };
		Ui("CurrentStep", tutorial).gameObject.AddComponent<Image>();
		Button("PreviousButtonTutorial", tutorial, steps.PreviousStep);
		Button("NextButtonTutorial", tutorial, steps.NextStep);
		Button("TutorialBackButton", tutorial, () => gameManager.ShowPanel(menu.gameObject));
	}

	/// <summary>The Resources folder: popups, effects, trails, images, materials, animators.</summary>
	static void BuildResources()
	{
		Transform popup = Ui("PopupTextParent", prefabs);
		Ui("Image", popup).gameObject.AddComponent<Image>();
		Transform text = Ui("PopupText", popup);
		text.gameObject.AddComponent<Text>();
		popup.gameObject.AddComponent<FloatingText>().animator = text.gameObject.AddComponent<Animator>();
		Resources.Register("PopupTextParent", popup.gameObject);
		foreach (string name in new[] { "BloodExplosion", "MiniExplosion", "BigExplosion", "VoidExplosion" })
			Resources.Register(name, Make(name, null, 0, 0, parent: prefabs).AddComponent<ParticleSystem>().gameObject);
		foreach (string name in new[] { "Lava", "Ice", "Poison" })
			Resources.Register(name + "Circle", Box(Art(Make(name + "Circle", name, 0, 0, 0.5f, 0.5f, prefabs)), true, 0));
		foreach (string name in new[] { "AttackImage", "GoldImage", "ExperienceImage", "LifeImage", "ReboundsImage", "SpaceImage", "ball_base", "ball_fire", "ball_ice",
			"ball_poison", "ball_knockback", "ball_void", "ball_miniexplosion", "ball_bigexplosion", "ball_wall", "ball_big" })
			Resources.Register(name, Art(Make(name, null, 0, 0, parent: prefabs)));
		Resources.Register("ParticleIce", new Material());
		Resources.Register("ParticlePoison", new Material());
		foreach (string name in new[] { "PopupTextRed", "PopupTextYellow", "PopupTextGreen" })
			Resources.Register(name, new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { length = 1f } } });
	}

	static GameObject Wall(string name, float width, float height, int health, int gold, int life)
	{
		GameObject wall = Make(name, "DestroyableObject", 0, 0, width, height, prefabs);
		Art(wall);
		Box(wall, false, 0.5f);
		DestroyableObject destroyable = wall.AddComponent<DestroyableObject>();
		destroyable.baseHealth = health;
		destroyable.objectGold = gold;
		destroyable.objectLife = life;
		HealthBar(wall);
		return wall;
	}

	static GameObject Monster(string name, int health, int moves, int attack, int experience)
	{
		GameObject monster = Make(name, "Monster", 0, 0, parent: prefabs);
		Art(monster);
		monster.AddComponent<Animator>();
		Box(monster, true, 0.5f).GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
		monster.AddComponent<Rigidbody2D>().isKinematic = true;
		monster.AddComponent<ParticleSystem>();
		Enemy enemy = monster.AddComponent<Enemy>();
		enemy.baseHealth = health;
		enemy.numberOfMoves = moves;
		enemy.enemyAttack = attack;
		enemy.enemyExperience = experience;
		HealthBar(monster);
		return monster;
	}

	static void HealthBar(GameObject owner) => Ui("Life", Ui("Health", owner.transform));

	static GameObject Make(string name, string tag, float x, float y, float width = 1, float height = 1, Transform parent = null)
	{
		var go = new GameObject(name);
		if (tag != null) go.tag = tag;
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		go.transform.localScale = new Vector3(width, height, 1);
		return go;
	}

	static GameObject Art(GameObject go)
	{
		go.AddComponent<SpriteRenderer>().sprite = new Sprite();
		return go;
	}

	/// <summary>A box collider over the object's cell; an offset of 0.5 puts it on a bottom-left pivot.</summary>
	static GameObject Box(GameObject go, bool trigger, float offset)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.isTrigger = trigger;
		box.offset = new Vector2(offset, offset);
		return go;
	}

	static Transform Ui(string name, Transform parent)
	{
		var go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		return go.transform;
	}

	static Text Label(string name, Transform parent) => Ui(name, parent).gameObject.AddComponent<Text>();

	static Button Button(string name, Transform parent, UnityEngine.Events.UnityAction click)
	{
		Button button = Ui(name, parent).gameObject.AddComponent<Button>();
		if (click != null) button.onClick.AddListener(click);
		return button;
	}

	static Text Text(string name) => GameObject.Find(name).GetComponent<Text>();

	/// <summary>Sets a prefab array of the board by its field's name, as the inspector does.</summary>
	static void Set(BoardManager board, string field, params GameObject[] value) => typeof(BoardManager).GetField(field).SetValue(board, value);
}
