/*
 * Drives the game's scripts through the engine classes directly: each test loads a scene, sets
 * keys, touches, velocities or positions by hand, steps frames and asserts on components found by
 * object name. The object list, input, sound log and active scene are static, so parallel runs are
 * turned off and each test loads a scene, which clears them, before stepping. Some tests call game
 * methods such as Jump or RestartGame directly to check one rule without waiting on timers.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test lays out a fresh scene through the example's own Scenes and runs it frame by frame.
public class GameTests : IDisposable {

	public GameTests () {
		// xUnit builds a new instance per test, so each gets its own empty PlayerPrefs file and a
		// saved best score cannot leak between tests.
		PlayerPrefs.path = Path.GetTempFileName ();
		UnityEngine.Random.InitState (1);
	}

	public void Dispose () {
		File.Delete (PlayerPrefs.path);
	}

	static void Run (int frames) {
		for (int i = 0; i < frames; i++) {
			Engine.Step ();
		}
	}

	static T Get<T> (string name) where T : Component {
		return GameObject.Find (name).GetComponent<T> ();
	}

	/// <summary>
	/// Scenes.Load clears the sound log, so this covers plays since loading or since the test last
	/// cleared it.
	/// </summary>
	static bool Played (string name) {
		return AudioSource.played.Exists (s => s.gameObject.name == name);
	}

	static int Alerts () {
		int shown = 0;
		for (int lane = 0; lane < 6; lane++) {
			shown += GameObject.Find ("Alert" + lane) != null ? 1 : 0;
		}
		return shown;
	}

	/// <summary>
	/// Lets a test place a killbox snowball at once instead of waiting 300 frames for a drop.
	/// </summary>
	static GameObject Snowball (float x, float y) {
		return UnityEngine.Object.Instantiate (Get<Snowballs> ("Snowballs").snowball, new Vector3 (x, y, 0f), new Quaternion ());
	}

	[Fact]
	public void SplashSetsTheAdAndLoadsTheMenuAfterFiveSeconds () {
		MyAds.showAd = false;
		Scenes.Load ("Splash", false);
		// At 60 frames a second, 290 and 310 frames are about 4.83 and 5.17 seconds, so the scene
		// switch is expected between them.
		Run (290);
		Assert.True (MyAds.showAd);
		Assert.Equal ("Splash", SceneManager.activeScene);
		Run (20);
		Assert.Equal ("MainMenu", SceneManager.activeScene);

		Scenes.Load ("Splash", false);
		// Calling StartGame is expected to switch at once, without the wait.
		Get<SplashScreen> ("SplashScreen").StartGame ();
		Assert.Equal ("MainMenu", SceneManager.activeScene);
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void ArrowKeysWalkAndFaceThatWay (bool muted) {
		Scenes.Load ("Game", muted);
		Run (5);
		Animator animator = Get<Animator> ("Player");
		Rigidbody2D body = Get<Rigidbody2D> ("Player");
		Assert.Equal (0f, animator.GetFloat ("Speed"));
		Assert.True (animator.GetBool ("Grounded"));

		Input.keys.Add (KeyCode.RightArrow);
		Run (10);
		Assert.Equal (3f, body.velocity.x);
		Assert.Equal (1f, body.transform.localScale.x);
		Assert.Equal (1f, animator.GetFloat ("Speed"));
		Assert.Equal (!muted, Get<AudioSource> ("WalkSound").isPlaying);
		// One play over ten frames: the walk sound is expected to start once and keep going, not
		// restart each frame.
		Assert.Equal (muted ? 0 : 1, AudioSource.played.FindAll (s => s.gameObject.name == "WalkSound").Count);

		Input.keys.Clear ();
		Input.keys.Add (KeyCode.LeftArrow);
		Run (10);
		Assert.Equal (-3f, body.velocity.x);
		Assert.Equal (-1f, body.transform.localScale.x);

		Input.keys.Clear ();
		// Input.GetKeyUp reads a released key as up only for the frame after release, so two
		// frames are run.
		Run (2);
		Assert.Equal (0f, body.velocity.x);
		Assert.False (Get<AudioSource> ("WalkSound").isPlaying);
	}

	[Fact]
	public void DriftWithinTheDeadZoneDoesNotTurnTheSprite () {
		Scenes.Load ("Game", false);
		Run (5);
		Rigidbody2D body = Get<Rigidbody2D> ("Player");
		// A drift of -0.05 set by hand is expected neither to flip the sprite nor to last past the
		// next frame.
		body.velocity = new Vector2 (-0.05f, 0f);
		Run (1);
		Assert.Equal (1f, body.transform.localScale.x);
		Assert.Equal (1f, Get<Animator> ("Player").GetFloat ("Speed"));
		Assert.Equal (0f, body.velocity.x);
	}

	[Fact]
	public void TouchHalvesWalkAndLiftingStops () {
		Scenes.Load ("Game", false);
		Rigidbody2D body = Get<Rigidbody2D> ("Player");
		// Screen.width is 1080, so 540 is the centre, expected to walk neither way; 100 walks left
		// and 1000 right.
		Input.touches.Add (new Touch { position = new Vector2 (540f, 0f), phase = TouchPhase.Began });
		Run (10);
		Assert.Equal (0f, body.velocity.x);
		Assert.False (Get<PlayerController> ("Player").touch);

		Input.touches [0] = new Touch { position = new Vector2 (100f, 0f), phase = TouchPhase.Began };
		Run (10);
		Assert.Equal (-3f, body.velocity.x);
		Input.touches [0] = new Touch { position = new Vector2 (1000f, 0f), phase = TouchPhase.Stationary };
		Run (10);
		Assert.Equal (3f, body.velocity.x);
		Assert.True (Get<AudioSource> ("WalkSound").isPlaying);

		Input.touches [0] = new Touch { position = new Vector2 (1000f, 0f), phase = TouchPhase.Ended };
		Run (2);
		Assert.Equal (0f, body.velocity.x);
		Assert.False (Get<AudioSource> ("WalkSound").isPlaying);
	}

	[Fact]
	public void JumpNeedsGroundAndAMove () {
		Scenes.Load ("Game", false);
		Run (5);
		PlayerController player = Get<PlayerController> ("Player");
		Rigidbody2D body = Get<Rigidbody2D> ("Player");
		player.Jump ();
		Assert.Equal (0f, body.velocity.y);

		Input.keys.Add (KeyCode.RightArrow);
		Run (5);
		player.Jump ();
		Assert.Equal (player.jumpForce, body.velocity.y);
		Assert.True (Played ("JumpSound"));

		// After five frames the vertical speed is about 6 - 9.81 × 5 / 60 = 5.18 and the player
		// some 0.46 up, off the ground, so another Jump is expected to change nothing.
		Run (5);
		AudioSource.played.Clear ();
		float rising = body.velocity.y;
		player.Jump ();
		Assert.Equal (rising, body.velocity.y);
		Assert.False (Played ("JumpSound"));
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void KillboxRestartsTheRound (bool muted) {
		Scenes.Load ("Game", muted);
		Run (5);
		Transform player = GameObject.Find ("Player").transform;
		player.position = new Vector3 (1f, -3f, 0f);
		// The clone overlaps the player and neither is a trigger, so the next frame sends
		// OnCollisionEnter2D to both.
		Snowball (1f, -3f);
		Run (2);
		Assert.Equal (0f, player.position.x);
		// The range allows for the frame of gravity and push-out that follows the reset to (0,
		// 0.75).
		Assert.InRange (player.position.y, 0.7f, 0.8f);
		Assert.Equal (!muted, Played ("Death1"));
	}

	[Fact]
	public void ScoreCountsDropsOfMoreThanTwoAndKeepsTheBest () {
		Scenes.Load ("Game", false);
		Run (1);
		ScoreManager score = Get<ScoreManager> ("ScoreManager");
		Rigidbody2D body = Get<Rigidbody2D> ("Player");
		body.gravityScale = 0f;
		// With gravity off the player stays where set: a drop of exactly 2, from 100 to 98, is
		// expected to score nothing, and 2.5 one yard.
		score.lastPosition = 100f;
		body.transform.position = new Vector3 (0f, 98f, 0f);
		Run (1);
		Assert.Equal (0f, score.scoreCount);
		body.transform.position = new Vector3 (0f, 97.5f, 0f);
		Run (1);
		Assert.Equal (1f, score.scoreCount);
		Assert.Equal (97.5f, score.lastPosition);
		Assert.Equal ("Yards: 1", Get<UnityEngine.UI.Text> ("ScoreText").text);
		Assert.Equal ("Yards: 1", Get<UnityEngine.UI.Text> ("ScoreText2").text);
		Assert.Equal (1f, PlayerPrefs.GetFloat ("HighScore"));

		score.AddScore (5);
		Assert.Equal (5f, score.moneyCount);

		// Reloading reads the saved best back from the file, while the yards start from 0.
		Scenes.Load ("Game", false);
		Run (1);
		Assert.Equal ("Best: 1 yd", Get<UnityEngine.UI.Text> ("HighScoreText").text);
		Assert.Equal ("Yards: 0", Get<UnityEngine.UI.Text> ("ScoreText").text);
	}

	[Fact]
	public void AvalancheSpeedsUpAtMilestonesAndCatchingResetsIt () {
		Scenes.Load ("Game", false);
		Run (1);
		SnowballController avalanche = Get<SnowballController> ("Avalanche");
		// The test expects milestones at depths 10, 20 and 35, each multiplying the speed by 1.5;
		// 19.5 and 34.5 fall just short.
		float[] depths = { 10.5f, 19.5f, 20.5f, 34.5f, 35.5f };
		float[] speeds = { 1.5f, 1.5f, 2.25f, 2.25f, 3.375f };
		for (int i = 0; i < depths.Length; i++) {
			avalanche.transform.position = new Vector3 (0f, -depths [i], 0f);
			Run (1);
			Assert.Equal (speeds [i], avalanche.fallSpeed, 3);
		}

		Transform player = GameObject.Find ("Player").transform;
		player.position = new Vector3 (1f, 0.75f, 0f);
		// Overlapping the trigger catches the player: it is expected back at x 0, the avalanche
		// near y 8 (a frame at speed 1 moves it under 0.02) and the speed back to 1.
		avalanche.transform.position = player.position;
		Run (1);
		Assert.Equal (0f, player.position.x);
		Assert.InRange (avalanche.transform.position.y, 7.9f, 8f);
		Assert.Equal (1f, avalanche.fallSpeed);
		Assert.True (Played ("Death1") || Played ("Death2") || Played ("Death3"));

		// Milestones count afresh after the catch, so 10.5 deep again gives 1.5.
		avalanche.transform.position = new Vector3 (0f, -10.5f, 0f);
		Run (1);
		Assert.Equal (1.5f, avalanche.fallSpeed);
	}

	[Fact]
	public void SnowballsDropInAlertedLanesEveryThreeHundredFrames () {
		Scenes.Load ("Game", false);
		// Frame 300 after loading is the first expected to show alerts, in one or two lanes.
		Run (299);
		Assert.Equal (0, Alerts ());
		Run (1);
		int alerts = Alerts ();
		Assert.InRange (alerts, 1, 2);
		// 120 frames, two seconds, later the alerted lanes drop snowballs and the alerts hide.
		Run (119);
		Assert.Empty (Engine.objects.FindAll (o => o.name == "Snowball(Clone)"));
		Run (1);
		Assert.Equal (0, Alerts ());
		Assert.InRange (Engine.objects.FindAll (o => o.name == "Snowball(Clone)").Count, alerts, 2);

		Scenes.Load ("Game", false);
		Get<PauseMenu> ("PauseMenu").counting = false;
		Run (5);
		Assert.Equal (0, Alerts ());

		Scenes.Load ("Game", false);
		Run (150);
		// Cleared halfway through the first wait, counting off is expected to stop that pending
		// drop too.
		Get<PauseMenu> ("PauseMenu").counting = false;
		Run (450);
		Assert.Equal (0, Alerts ());
		Assert.Empty (Engine.objects.FindAll (o => o.name == "Snowball(Clone)"));
	}

	[Fact]
	public void SnowballBelowTheEndIsDestroyed () {
		Scenes.Load ("Game", false);
		Run (1);
		// SnowballEnd sits near y -20 while the player stands at the start, so the clone at -30 is
		// destroyed within a frame and the one at 5 is kept.
		GameObject low = Snowball (-2f, -30f);
		GameObject high = Snowball (-2f, 5f);
		Run (1);
		Assert.DoesNotContain (low, Engine.objects);
		Assert.Contains (high, Engine.objects);
	}

	[Theory]
	[InlineData (100f)]
	[InlineData (0f)]
	public void PlatformsStepDownWithinTheirRangesAndStumpsByThreshold (float threshold) {
		Scenes.Load ("Game", false);
		PlatformGenerator generator = Get<PlatformGenerator> ("Generator");
		generator.randomStumpThreshold = threshold;
		// With the generation point at -40 the generator is expected to fill down to it within 30
		// frames; threshold 100 adds a stump per platform, 0 none.
		generator.generationPoint.position = new Vector3 (0f, -40f, 0f);
		Run (30);
		float[] rightBounds = { 1.78f, -0.8f, -2.8f, -2.3f };
		float last = 0f;
		int platforms = 0;
		foreach (GameObject platform in Engine.objects.FindAll (o => o.name.EndsWith ("(Clone)") && o.name.StartsWith ("Platform"))) {
			Vector3 at = platform.transform.position;
			// The list keeps creation order, and each new platform is expected 2 to 4 below the
			// one before, the first below 0.
			Assert.InRange (last - at.y, 1.999f, 4.001f);
			// name[8] is the digit after Platform, so Platform3(Clone) is checked against -2.8.
			Assert.InRange (at.x, -2.8f, rightBounds [platform.name [8] - '1'] + 0.001f);
			last = at.y;
			platforms++;
		}
		Assert.True (platforms >= 10);
		Assert.Equal (threshold == 100f ? platforms : 0, Engine.objects.FindAll (o => o.name.StartsWith ("Stump")).Count);
	}

	[Fact]
	public void StartScoresAndRestartPutsTheRoundBack () {
		Scenes.Load ("Game", false);
		Run (1);
		ScoreManager score = Get<ScoreManager> ("ScoreManager");
		Assert.True (score.scoreIncreasing);
		Rigidbody2D player = Get<Rigidbody2D> ("Player");
		Transform avalanche = GameObject.Find ("Avalanche").transform;
		player.transform.position = new Vector3 (2f, -6f, 0f);
		player.velocity = new Vector2 (3f, -5f);
		avalanche.position = new Vector3 (0f, 1f, 0f);
		score.scoreCount = 4;
		score.highScoreCount = 9;

		// RestartGame is expected to restore both start points and zero the score, but keep the
		// best of 9.
		Get<GameManager> ("GameManager").RestartGame ();
		Assert.Equal (0f, player.transform.position.x);
		Assert.Equal (0.75f, player.transform.position.y);
		Assert.Equal (0f, player.velocity.y);
		Assert.Equal (8f, avalanche.position.y);
		Assert.Equal (0f, score.scoreCount);
		Assert.Equal (0.75f, score.lastPosition);
		Assert.Equal (9f, score.highScoreCount);
		Assert.True (score.scoreIncreasing);
	}
}
