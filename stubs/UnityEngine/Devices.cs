// Stand-in for the Unity engine: the devices and services that the game's scripts call, kept plain. The host
// sets the keys, touches and screen; sounds are recorded, not heard; PlayerPrefs keeps its keys in a file.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {

	public enum KeyCode { LeftArrow, RightArrow }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {

		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {

		public static HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		// The keys held at the end of the last frame: one let go since then reads as up for a frame.
		internal static HashSet<KeyCode> lastKeys = new HashSet<KeyCode> ();
		public static List<Touch> touches = new List<Touch> ();

		public static int touchCount {
			get { return touches.Count; }
		}

		public static bool GetKey (KeyCode key) {
			return keys.Contains (key);
		}

		public static bool GetKeyUp (KeyCode key) {
			return lastKeys.Contains (key) && !keys.Contains (key);
		}

		public static Touch GetTouch (int index) {
			return touches [index];
		}
	}

	public static class Screen {

		public static int width = 1080;
	}

	public class AudioSource : Component {

		// Every Play, in order, for the host to show.
		public static List<AudioSource> played = new List<AudioSource> ();
		public bool isPlaying;

		public void Play () {
			isPlaying = true;
			played.Add (this);
		}

		public void Stop () {
			isPlaying = false;
		}
	}

	public class Animator : Component {

		private Dictionary<string, float> floats = new Dictionary<string, float> ();
		private Dictionary<string, bool> bools = new Dictionary<string, bool> ();

		public void SetFloat (string name, float value) {
			floats [name] = value;
		}

		public float GetFloat (string name) {
			return floats.GetValueOrDefault (name);
		}

		public void SetBool (string name, bool value) {
			bools [name] = value;
		}

		public bool GetBool (string name) {
			return bools.GetValueOrDefault (name);
		}
	}

	// One "key=value" line a key, in the file at path.
	public static class PlayerPrefs {

		public static string path = "PlayerPrefs.txt";

		static Dictionary<string, string> Read () {
			Dictionary<string, string> keys = new Dictionary<string, string> ();
			if (File.Exists (path)) {
				foreach (string line in File.ReadAllLines (path)) {
					int split = line.IndexOf ('=');
					keys [line.Substring (0, split)] = line.Substring (split + 1);
				}
			}
			return keys;
		}

		public static bool HasKey (string key) {
			return Read ().ContainsKey (key);
		}

		public static float GetFloat (string key) {
			return Read ().TryGetValue (key, out string value) ? float.Parse (value, CultureInfo.InvariantCulture) : 0f;
		}

		public static void SetFloat (string key, float value) {
			Dictionary<string, string> keys = Read ();
			keys [key] = value.ToString (CultureInfo.InvariantCulture);
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, string> pair in keys) {
				lines.Add (pair.Key + "=" + pair.Value);
			}
			File.WriteAllLines (path, lines);
		}
	}

	public static class Random {

		private static System.Random generator = new System.Random ();

		public static void InitState (int seed) {
			generator = new System.Random (seed);
		}

		// The maximum is excluded.
		public static int Range (int min, int max) {
			return generator.Next (min, max);
		}

		// Both ends are included, and they may come in either order.
		public static float Range (float min, float max) {
			const int steps = 1 << 24;
			return min + (max - min) * generator.Next (0, steps + 1) / steps;
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Component {

		public string text;
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {

		// The name of the active scene, for the host to read back.
		public static string activeScene;

		// The running scene's objects go; the host lays out the named scene's own.
		public static void LoadScene (string sceneName) {
			foreach (GameObject gameObject in Engine.objects) {
				gameObject.inScene = false;
			}
			Engine.objects.Clear ();
			activeScene = sceneName;
		}
	}
}
