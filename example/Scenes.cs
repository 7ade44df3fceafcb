// The host's part: lays out each scene as the Unity scene would, with the game's own classes and public field values.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes {

	/// <summary>
	/// Layer number for platforms and stumps; the player's ground mask is 1 &lt;&lt; 8, that is
	/// 256, tested against each box's layer.
	/// </summary>
	public const int Ground = 8;

	// Loads the named scene afresh, with no key held, no touch and no sound played yet.
	public static void Load (string scene, bool muted) {
		// The input and sound lists are static and outlive LoadScene, which only empties the
		// object list, hence the clears that follow.
		SceneManager.LoadScene (scene);
		Input.keys.Clear ();
		Input.touches.Clear ();
		AudioSource.played.Clear ();
		// Any other name leaves an empty scene that still reports that name as active.
		if (scene == "Splash") {
			Make ("SplashScreen", 0f, 0f).AddComponent<SplashScreen> ().MainMenuScene = "MainMenu";
		} else if (scene == "Game") {
			Game (muted);
		}
	}

	static void Game (bool muted) {
		// Platform0 is the only platform built into the scene: width 5 from x -2.8 spans -2.8 to
		// 2.2, its top at 0.25, where the player's 1-tall box centred at 0.75 rests.
		Platform ("Platform0", 5f, 0.5f, false).transform.position = new Vector3 (-2.8f, 0f, 0f);
		// Prefabs for the generator; the same array serves as both platform sets.
		GameObject[] platforms = { Platform ("Platform1", 1.5f, 0.5f, true), Platform ("Platform2", 4.5f, 0.5f, true), Platform ("Platform3", 5f, 0.5f, true), Platform ("Platform4", 5.5f, 0.5f, true) };
		GameObject[] stumps = { Platform ("Stump1", 0.4f, 0.3f, true), Platform ("Stump2", 0.5f, 0.5f, true), Platform ("Stump3", 0.6f, 0.7f, true) };
		// The screen's sides, from -3 to 3.5 across, as tall walls off the ground layer.
		Make ("LeftWall", -3.5f, 0f).AddComponent<BoxCollider2D> ().size = new Vector2 (1f, 100000f);
		Make ("RightWall", 4f, 0f).AddComponent<BoxCollider2D> ().size = new Vector2 (1f, 100000f);

		GameObject player = Make ("Player", 0f, 0.75f);
		player.tag = "Player";
		player.AddComponent<Rigidbody2D> ();
		player.AddComponent<BoxCollider2D> ().size = new Vector2 (0.5f, 1f);
		player.AddComponent<Animator> ();
		PlayerController controller = player.AddComponent<PlayerController> ();
		controller.moveSpeed = 3f;
		controller.jumpForce = 6f;
		// Placed at world y 0.25 before parenting, GroundCheck stays 0.5 below the player's
		// centre, at its feet on Platform0's top.
		controller.groundCheck = Make ("GroundCheck", 0f, 0.25f, player).transform;
		controller.groundCheckRadius = 0.1f;
		controller.whatIsGround = 1 << Ground;
		controller.jumpSound = Sound ("JumpSound");
		controller.walkSound = Sound ("WalkSound");
		controller.deathSound1 = Sound ("Death1");
		controller.deathSound2 = Sound ("Death2");
		controller.deathSound3 = Sound ("Death3");
		controller.avalancheSound = Sound ("AvalancheSound");

		GameObject avalanche = Make ("Avalanche", 0f, 8f);
		SnowballController snowballController = avalanche.AddComponent<SnowballController> ();
		snowballController.avalancheRigidbody = avalanche.AddComponent<Rigidbody2D> ();
		// A gravity scale of zero keeps gravity off the avalanche, so only its own velocity moves
		// it.
		snowballController.avalancheRigidbody.gravityScale = 0f;
		BoxCollider2D front = avalanche.AddComponent<BoxCollider2D> ();
		front.size = new Vector2 (12f, 2f);
		// As a trigger, the 12-wide box sends OnTriggerEnter2D on overlap instead of pushing the
		// player out.
		front.isTrigger = true;
		snowballController.fallSpeed = 1f;
		snowballController.speedMilestone = 10f;
		// The tests expect fallSpeed 1 to grow by this multiplier past depths 10, 20 and 35,
		// giving 1.5, 2.25 and 3.375.
		snowballController.speedMultiplier = 1.5f;

		ScoreManager scoreManager = Make ("ScoreManager", 0f, 0f).AddComponent<ScoreManager> ();
		scoreManager.thePlayer = controller;
		scoreManager.scoreText = Make ("ScoreText", 0f, 0f).AddComponent<Text> ();
		scoreManager.highScoreText = Make ("HighScoreText", 0f, 0f).AddComponent<Text> ();
		scoreManager.scoreText2 = Make ("ScoreText2", 0f, 0f).AddComponent<Text> ();

		GameManager gameManager = Make ("GameManager", 0f, 0f).AddComponent<GameManager> ();
		gameManager.muted = muted ? 1 : 0;
		gameManager.thePlayer = controller;
		gameManager.theScoreManager = scoreManager;
		gameManager.theAvalanche = snowballController;
		controller.theGameManager = gameManager;

		PlatformGenerator generator = Make ("Generator", 0f, 0f).AddComponent<PlatformGenerator> ();
		// Made at world y -9.25 while the player stands at 0.75, so the generation point keeps 10
		// below the player and moves with it.
		generator.generationPoint = Make ("GenerationPoint", 0f, -9.25f, player).transform;
		generator.thePlatforms = platforms;
		generator.thePlatforms2 = platforms;
		generator.stump = stumps;
		generator.randomStumpThreshold = 25f;
		generator.distanceBetweenMin = 2f;
		generator.distanceBetweenMax = 4f;

		PauseMenu pauseMenu = Make ("PauseMenu", 0f, 0f).AddComponent<PauseMenu> ();
		pauseMenu.counting = true;

		// A prefab, so it stays out of the scene until cloned; each clone keeps the killbox tag.
		GameObject snowball = new GameObject ("Snowball", true);
		snowball.tag = "killbox";
		snowball.AddComponent<Rigidbody2D> ();
		snowball.AddComponent<BoxCollider2D> ().size = new Vector2 (0.5f, 0.5f);
		snowball.AddComponent<SnowballDestruction> ();
		Snowballs snowballs = Make ("Snowballs", 0f, 0f).AddComponent<Snowballs> ();
		snowballs.player = player;
		snowballs.snowball = snowball;
		// The tests expect no alerts once this menu's counting flag is cleared.
		snowballs.SnowballStart = pauseMenu;
		snowballs.rockEnd = Make ("SnowballEnd", 0f, -20f, player);
		snowballs.spawns = new GameObject[6];
		snowballs.alerts = new GameObject[6];
		for (int lane = 0; lane < 6; lane++) {
			// Lanes sit one apart from x -2.5 to 2.5, spawns 7 and alerts 4 above the player;
			// SnowballEnd likewise keeps 20.75 below it.
			snowballs.spawns [lane] = Make ("Lane" + lane, lane - 2.5f, 7.75f, player);
			snowballs.alerts [lane] = Make ("Alert" + lane, lane - 2.5f, 4.75f, player);
			// Inactive alerts are invisible to GameObject.Find, which is how Program and the tests
			// count shown alerts.
			snowballs.alerts [lane].SetActive (false);
		}
	}

	// An object at (x, y); with a parent, it moves with it, as a camera's child would.
	static GameObject Make (string name, float x, float y, GameObject parent = null) {
		// Position is set before parenting and the parent setter keeps world position, so x and y
		// are world coordinates at setup.
		GameObject gameObject = new GameObject (name);
		gameObject.transform.position = new Vector3 (x, y, 0f);
		if (parent != null) {
			gameObject.transform.parent = parent.transform;
		}
		return gameObject;
	}

	// A solid box on the ground layer, reaching right from its origin: a platform or a stump, in the scene or as a prefab.
	static GameObject Platform (string name, float width, float height, bool prefab) {
		GameObject platform = new GameObject (name, prefab);
		platform.layer = Ground;
		BoxCollider2D box = platform.AddComponent<BoxCollider2D> ();
		box.size = new Vector2 (width, height);
		// Offset by half the width: a 1.5-wide box at x 0 spans 0 to 1.5, centred at 0.75.
		box.offset = new Vector2 (width / 2f, 0f);
		return platform;
	}

	static AudioSource Sound (string name) {
		// Each sound gets its own named object, so the played log can tell which sound ran.
		return Make (name, 0f, 0f).AddComponent<AudioSource> ();
	}
}
