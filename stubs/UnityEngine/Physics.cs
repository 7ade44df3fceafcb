// Stand-in for the Unity engine: vectors and a plain 2D physics of boxes (gravity, velocity, solid boxes that
// push bodies out, contact messages, OverlapCircle). Not the engine itself.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public struct Vector2 {

		public float x;
		public float y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector2 (Vector3 v) {
			return new Vector2 (v.x, v.y);
		}
	}

	public struct Vector3 {

		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}
	}

	// Rotation is not simulated.
	public struct Quaternion {
	}

	public struct LayerMask {

		public int value;

		public static implicit operator LayerMask (int value) {
			return new LayerMask { value = value };
		}
	}

	public class Rigidbody2D : Component {

		public Vector2 velocity;
		public float gravityScale = 1f;
	}

	public class Collider2D : Component {

		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D {

		public Vector2 size = new Vector2 (1f, 1f);
		public Vector2 offset;

		internal Vector2 centre {
			get { return new Vector2 (transform.position.x + offset.x, transform.position.y + offset.y); }
		}
	}

	public class Collision2D {

		public GameObject gameObject;
	}

	public static class Physics2D {

		/// <summary>
		/// Gravity is a fixed constant along y here, where Unity's Physics2D.gravity is a settable
		/// vector with this same default.
		/// </summary>
		private const float gravity = -9.81f;
		private static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)> ();

		public static Collider2D OverlapCircle (Vector2 point, float radius, LayerMask layerMask) {
			foreach (BoxCollider2D box in Engine.Live<BoxCollider2D> ()) {
				Vector2 centre = box.centre;
				float dx = Math.Max (Math.Abs (point.x - centre.x) - box.size.x / 2f, 0f);
				float dy = Math.Max (Math.Abs (point.y - centre.y) - box.size.y / 2f, 0f);
				if ((layerMask.value & 1 << box.gameObject.layer) != 0 && dx * dx + dy * dy <= radius * radius) {
					return box;
				}
			}
			return null;
		}

		// Gravity and velocity move each body; a body is pushed out of the solid boxes that have no body;
		// a contact that begins sends OnCollisionEnter2D, or OnTriggerEnter2D where either is a trigger, to both.
		internal static void Simulate (float deltaTime) {
			foreach (Rigidbody2D body in Engine.Live<Rigidbody2D> ()) {
				body.velocity.y += gravity * body.gravityScale * deltaTime;
				Vector3 p = body.transform.position;
				body.transform.position = new Vector3 (p.x + body.velocity.x * deltaTime, p.y + body.velocity.y * deltaTime, p.z);
			}
			List<BoxCollider2D> boxes = Engine.Live<BoxCollider2D> ();
			HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)> ();
			foreach (BoxCollider2D a in boxes) {
				Rigidbody2D body = a.GetComponent<Rigidbody2D> ();
				if (body == null) {
					continue;
				}
				foreach (BoxCollider2D b in boxes) {
					Rigidbody2D other = b.GetComponent<Rigidbody2D> ();
					// Two bodies that overlap get contact messages but are never pushed apart,
					// unlike Unity, where solid colliders on two dynamic bodies collide.
					if (a == b || other != null && touching.Contains ((b, a)) || !Overlap (a, b, out float ox, out float oy)) {
						continue;
					}
					touching.Add ((a, b));
					if (other == null && !a.isTrigger && !b.isTrigger) {
						PushOut (body, a.centre, b.centre, ox, oy);
					}
				}
			}
			List<(BoxCollider2D, BoxCollider2D)> begun = new List<(BoxCollider2D, BoxCollider2D)> ();
			foreach ((BoxCollider2D, BoxCollider2D) pair in touching) {
				if (!contacts.Contains (pair)) {
					begun.Add (pair);
				}
			}
			contacts = touching;
			// Only entering is reported; Unity also sends the Stay and Exit messages, which this
			// never does.
			foreach ((BoxCollider2D a, BoxCollider2D b) in begun) {
				if (a.isTrigger || b.isTrigger) {
					Engine.SendToAll (a.gameObject, "OnTriggerEnter2D", b);
					Engine.SendToAll (b.gameObject, "OnTriggerEnter2D", a);
				} else {
					Engine.SendToAll (a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
					Engine.SendToAll (b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
				}
			}
		}

		static bool Overlap (BoxCollider2D a, BoxCollider2D b, out float ox, out float oy) {
			Vector2 pa = a.centre;
			Vector2 pb = b.centre;
			ox = (a.size.x + b.size.x) / 2f - Math.Abs (pa.x - pb.x);
			oy = (a.size.y + b.size.y) / 2f - Math.Abs (pa.y - pb.y);
			return ox > 0f && oy > 0f;
		}

		// Out along the shallower overlap; the body's speed into the box is stopped.
		static void PushOut (Rigidbody2D body, Vector2 from, Vector2 box, float ox, float oy) {
			Vector3 p = body.transform.position;
			if (ox < oy) {
				float side = from.x < box.x ? -1f : 1f;
				body.transform.position = new Vector3 (p.x + side * ox, p.y, p.z);
				if (body.velocity.x * side < 0f) {
					body.velocity.x = 0f;
				}
			} else {
				float side = from.y < box.y ? -1f : 1f;
				body.transform.position = new Vector3 (p.x, p.y + side * oy, p.z);
				if (body.velocity.y * side < 0f) {
					body.velocity.y = 0f;
				}
			}
		}
	}
}
