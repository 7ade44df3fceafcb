// Stand-in for the Unity engine: the objects, components and behaviours that the game's scripts call,
// and a plain frame loop (Engine.Step) that the host runs in Unity's place. Not the engine itself.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	// The running scene and its frames, at 60 a second.
	public static class Engine {

		public static List<GameObject> objects = new List<GameObject> ();
		public static int frame;
		internal static double time;

		public static void Step () {
			frame++;
			time = frame / 60.0;
			foreach (MonoBehaviour behaviour in Live<MonoBehaviour> ()) {
				if (!behaviour.started && Runs (behaviour)) {
					behaviour.started = true;
					Send (behaviour, "Start", null);
				}
			}
			Physics2D.Simulate (1f / 60f);
			foreach (MonoBehaviour behaviour in Live<MonoBehaviour> ()) {
				if (Runs (behaviour)) {
					Send (behaviour, "Update", null);
				}
			}
			foreach (MonoBehaviour behaviour in Live<MonoBehaviour> ()) {
				if (Runs (behaviour)) {
					behaviour.ResumeCoroutines ();
				}
			}
			Input.lastKeys = new HashSet<KeyCode> (Input.keys);
		}

		// The components of type T on the active objects of the scene, as they stand now.
		internal static List<T> Live<T> () where T : Component {
			List<T> found = new List<T> ();
			foreach (GameObject gameObject in objects) {
				if (gameObject.activeSelf) {
					foreach (Component component in gameObject.components) {
						if (component is T wanted) {
							found.Add (wanted);
						}
					}
				}
			}
			return found;
		}

		static bool Runs (Component component) {
			return component.gameObject.inScene && component.gameObject.activeSelf;
		}

		// Calls the message on each behaviour of the object that has a method of that name, private or public.
		internal static void SendToAll (GameObject gameObject, string message, object argument) {
			foreach (MonoBehaviour behaviour in gameObject.components.FindAll (c => c is MonoBehaviour)) {
				Send (behaviour, message, argument);
			}
		}

		static void Send (MonoBehaviour behaviour, string message, object argument) {
			MethodInfo method = behaviour.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) {
				method.Invoke (behaviour, method.GetParameters ().Length == 0 ? null : new object[] { argument });
			}
		}
	}

	public class Object {

		public string name;

		public static implicit operator bool (Object obj) {
			return obj != null;
		}

		// Clones the object with its components, field values kept, into the running scene.
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			GameObject clone = new GameObject (original.name + "(Clone)");
			clone.tag = original.tag;
			clone.layer = original.layer;
			clone.activeSelf = original.activeSelf;
			clone.transform.localScale = original.transform.localScale;
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (Component component in original.components) {
				clone.components.Add (component.CloneFor (clone));
			}
			return clone;
		}

		public static void Destroy (Object obj) {
			GameObject gameObject = obj as GameObject;
			gameObject.inScene = false;
			Engine.objects.Remove (gameObject);
		}
	}

	public class GameObject : Object {

		public string tag = "Untagged";
		public int layer;
		public bool activeSelf = true;
		public Transform transform;
		internal bool inScene;
		internal List<Component> components = new List<Component> ();

		// A prefab stays out of the scene: it neither runs nor collides, and is only cloned.
		public GameObject (string name, bool prefab = false) {
			this.name = name;
			transform = new Transform ();
			transform.gameObject = this;
			if (!prefab) {
				inScene = true;
				Engine.objects.Add (this);
			}
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () where T : Component {
			foreach (Component component in components) {
				if (component is T wanted) {
					return wanted;
				}
			}
			return null;
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public static GameObject Find (string name) {
			return Engine.objects.Find (o => o.activeSelf && o.name == name);
		}
	}

	public class Component : Object {

		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T> ();
		}

		internal virtual Component CloneFor (GameObject owner) {
			Component clone = (Component)MemberwiseClone ();
			clone.gameObject = owner;
			return clone;
		}
	}

	// A child keeps its offset from its parent, so it moves with it.
	public class Transform : Component {

		private Vector3 localPosition;
		private Transform parentTransform;
		public Vector3 localScale = new Vector3 (1f, 1f, 1f);
		public Quaternion rotation;

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set {
				Vector3 origin = parentTransform == null ? new Vector3 (0f, 0f, 0f) : parentTransform.position;
				localPosition = new Vector3 (value.x - origin.x, value.y - origin.y, value.z - origin.z);
			}
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 keep = position;
				parentTransform = value;
				position = keep;
			}
		}
	}

	public class MonoBehaviour : Component {

		internal bool started;
		private List<KeyValuePair<IEnumerator, double>> waiting = new List<KeyValuePair<IEnumerator, double>> ();

		// Runs the routine to its first yield at once; a WaitForSeconds holds it until that time has passed.
		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext ()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				waiting.Add (new KeyValuePair<IEnumerator, double> (routine, Engine.time + (wait == null ? 0f : wait.seconds)));
			}
		}

		internal void ResumeCoroutines () {
			System.Predicate<KeyValuePair<IEnumerator, double>> isDue = w => w.Value <= Engine.time + 1e-9;
			List<KeyValuePair<IEnumerator, double>> due = waiting.FindAll (isDue);
			waiting.RemoveAll (isDue);
			foreach (KeyValuePair<IEnumerator, double> routine in due) {
				StartCoroutine (routine.Key);
			}
		}

		internal override Component CloneFor (GameObject owner) {
			MonoBehaviour clone = (MonoBehaviour)base.CloneFor (owner);
			clone.started = false;
			clone.waiting = new List<KeyValuePair<IEnumerator, double>> ();
			return clone;
		}
	}

	public class WaitForSeconds {

		public float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}
}
