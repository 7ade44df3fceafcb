// The host's part: runs the frames of a scene through the Unity stand-in, feeds it the keys, touches and jump
// button read from standard input, and prints a line of what the screen would show after each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program {

	const string Usage = "commands: run N | key right|left|none | touch X began|moved|stationary|ended|canceled | touch none | jump";

	public static void Main (string[] args) {
		List<string> options = new List<string> (args);
		int seed = options.IndexOf ("--seed");
		if (seed >= 0) {
			// Seeding UnityEngine.Random makes every later draw repeat across runs that use the
			// same seed.
			UnityEngine.Random.InitState (int.Parse (options [seed + 1]));
		}
		// The word Splash anywhere in the arguments picks the splash scene, otherwise Game;
		// --muted only matters to Game.
		Scenes.Load (options.Contains ("Splash") ? "Splash" : "Game", options.Contains ("--muted"));
		string line;
		while ((line = Console.ReadLine ()) != null) {
			// Empty entries are dropped, so extra spaces are harmless; a blank line gives no words
			// and gets the usage line.
			if (Command (line.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries))) {
				Console.WriteLine (Shown ());
			} else {
				Console.WriteLine (Usage);
			}
		}
	}

	static bool Command (string[] words) {
		// A count of zero or less steps no frames but still counts as a command, so the state is
		// printed.
		if (words.Length == 2 && words [0] == "run" && int.TryParse (words [1], out int frames)) {
			for (int i = 0; i < frames; i++) {
				Engine.Step ();
			}
		} else if (words.Length == 2 && words [0] == "key" && (words [1] == "right" || words [1] == "left" || words [1] == "none")) {
			// The held set is replaced, not added to, so at most one arrow is ever held.
			Input.keys.Clear ();
			if (words [1] != "none") {
				Input.keys.Add (words [1] == "right" ? KeyCode.RightArrow : KeyCode.LeftArrow);
			}
		} else if (words.Length == 2 && words [0] == "touch" && words [1] == "none") {
			Input.touches.Clear ();
		} else if (words.Length == 3 && words [0] == "touch" && float.TryParse (words [1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
			&& Enum.TryParse (words [2], true, out TouchPhase phase) && !int.TryParse (words [2], out _)) {
			// Enum.TryParse ignores case here but would also take a number such as 2, which the
			// int check turns away; this touch replaces any other, at height 0.
			Input.touches.Clear ();
			Input.touches.Add (new Touch { position = new Vector2 (x, 0f), phase = phase });
		} else if (words.Length == 1 && words [0] == "jump" && GameObject.Find ("Player") != null) {
			// Calls Jump directly, bypassing input; with no active Player, as in the splash scene,
			// the command falls through to the usage line.
			GameObject.Find ("Player").GetComponent<PlayerController> ().Jump ();
		} else {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Without an active Player only showAd is shown; the sounds part lists each sound object
	/// played since the last print once, in first-play order.
	/// </summary>
	static string Shown () {
		string shown = "frame " + Engine.frame + " | " + SceneManager.activeScene;
		GameObject player = GameObject.Find ("Player");
		if (player == null) {
			shown += " | showAd " + MyAds.showAd;
		} else {
			Rigidbody2D body = player.GetComponent<Rigidbody2D> ();
			GameObject avalanche = GameObject.Find ("Avalanche");
			shown += " | player " + Pair (player.transform.position) + " v " + Pair (body.velocity) + " facing " + player.transform.localScale.x
				+ " grounded " + player.GetComponent<PlayerController> ().grounded + " Speed " + player.GetComponent<Animator> ().GetFloat ("Speed")
				+ " | " + Text ("ScoreText") + " | " + Text ("HighScoreText") + " | " + Text ("ScoreText2")
				+ " | avalanche y " + Number (avalanche.transform.position.y) + " fallSpeed " + Number (avalanche.GetComponent<SnowballController> ().fallSpeed)
				+ " | platforms " + Count ("Platform") + " stumps " + Count ("Stump") + " snowballs " + Count ("Snowball(Clone)") + " | alerts";
			// GameObject.Find skips inactive objects, so only lanes whose alert is showing are
			// listed.
			for (int lane = 0; lane < 6; lane++) {
				shown += GameObject.Find ("Alert" + lane) != null ? " " + lane : "";
			}
		}
		List<string> sounds = new List<string> ();
		foreach (AudioSource sound in AudioSource.played) {
			if (!sounds.Contains (sound.gameObject.name)) {
				sounds.Add (sound.gameObject.name);
			}
		}
		// Clearing the log makes the next print report only new plays.
		AudioSource.played.Clear ();
		return shown + " | sounds " + string.Join (" ", sounds);
	}

	static string Text (string name) {
		return GameObject.Find (name).GetComponent<UnityEngine.UI.Text> ().text;
	}

	/// <summary>
	/// Counts scene objects by name prefix, active or not; prefabs are never in the list, so
	/// Platform counts Platform0 and clones such as Platform2(Clone).
	/// </summary>
	static int Count (string name) {
		return Engine.objects.FindAll (o => o.name.StartsWith (name)).Count;
	}

	static string Pair (Vector2 v) {
		return "(" + Number (v.x) + ", " + Number (v.y) + ")";
	}

	/// <summary>
	/// Two decimals with a dot in any locale: 3 prints as 3.00.
	/// </summary>
	static string Number (float value) {
		return value.ToString ("0.00", CultureInfo.InvariantCulture);
	}
}
