// Stand-in for the Unity engine: the frame loop, plain sphere physics, input and what a renderer would show.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	/// <summary>
	/// The host's handle, found only in this stand-in: scenes, prefabs, input and the frame loop.
	/// </summary>
	public static class Host {
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		public static bool quitRequested;
		public static Rect drawnRect;
		public static Texture drawnTexture;
		internal static List<GameObject> all = new List<GameObject> ();
		internal static List<Object> doomed = new List<Object> ();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode> (), keysDown = new HashSet<KeyCode> ();
		internal static Dictionary<string, float> axes = new Dictionary<string, float> ();
		internal static string loading;
		internal static Scene active;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		public static void Reset () {
			scenes.Clear ();
			all.Clear ();
			doomed.Clear ();
			keys.Clear ();
			keysDown.Clear ();
			axes.Clear ();
			touching.Clear ();
			loading = null;
			active = new Scene ();
			quitRequested = false;
			drawnTexture = null;
			Time.timeScale = 1;
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
			Random.generator = new System.Random (0);
		}

		/// <summary>
		/// An object kept out of the scene: never found, sent no message, kept across loads.
		/// </summary>
		public static GameObject Prefab (string name) => new GameObject { name = name, prefab = true };

		public static void SetKey (KeyCode key, bool down) {
			if (!down) {
				keys.Remove (key);
			} else if (keys.Add (key)) {
				keysDown.Add (key);
			}
		}

		public static void SetAxis (string axisName, float value) => axes [axisName] = value;

		public static void Frame () {
			if (loading != null) {
				foreach (GameObject g in InScene ().Where (g => !g.transform.parent && !g.persistent).ToList ()) {
					Kill (g);
				}
				active = new Scene { name = loading, isLoaded = true };
				loading = null;
				scenes [active.name] ();
			}
			List<MonoBehaviour> fresh;
			while ((fresh = Behaviours (false)).Count > 0) {
				foreach (MonoBehaviour b in fresh) {
					b.started = true;
					Send (b, "Start", null);
				}
			}
			if (Time.timeScale > 0) {
				// FixedUpdate and the physics step run exactly once per frame, and not at all
				// while timeScale is 0, unlike Unity, which runs them as many times as the elapsed
				// fixed time calls for.
				SendAll ("FixedUpdate");
				Physics ();
			}
			SendAll ("Update");
			drawnTexture = null;
			SendAll ("OnGUI");
			foreach (Object o in doomed.ToList ()) {
				Kill (o);
			}
			doomed.Clear ();
			keysDown.Clear ();
		}

		internal static IEnumerable<GameObject> InScene () => all.Where (g => !g.transform.root.gameObject.prefab);

		static List<MonoBehaviour> Behaviours (bool started) =>
			InScene ().SelectMany (g => g.components.OfType<MonoBehaviour> ()).Where (b => b.started == started).ToList ();

		static void SendAll (string message) {
			// Behaviours whose enabled is false still get FixedUpdate, Update and OnGUI here,
			// unlike Unity, which sends these only to enabled behaviours.
			foreach (MonoBehaviour b in Behaviours (true)) {
				Send (b, message, null);
			}
		}

		internal static void SendTo (GameObject target, string message, object value) {
			foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour> ().ToList ()) {
				Send (b, message, value);
			}
		}

		static void Send (MonoBehaviour b, string message, object value) {
			MethodInfo method = b.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (b && method != null) {
				object[] arguments = method.GetParameters ().Length == 0 ? null : new [] { value };
				method.Invoke (b, BindingFlags.DoNotWrapExceptions, null, arguments, null);
			}
		}

		/// <summary>
		/// Moves each Rigidbody, then sends OnCollisionEnter when a collider under it starts to touch another.
		/// </summary>
		static void Physics () {
			List<Rigidbody> bodies = InScene ().SelectMany (g => g.components.OfType<Rigidbody> ()).ToList ();
			List<Collider> colliders = InScene ().SelectMany (g => g.components.OfType<Collider> ()).ToList ();
			foreach (Rigidbody body in bodies.Where (b => (b.constraints & RigidbodyConstraints.FreezePosition) == 0)) {
				body.velocity += new Vector3 (0, -9.81f, 0) * Time.fixedDeltaTime;
				body.transform.position += body.velocity * Time.fixedDeltaTime;
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			foreach (Rigidbody body in bodies) {
				ILookup<bool, Collider> under = colliders.ToLookup (c => Within (c.transform, body.transform));
				foreach (Collider mine in under [true]) {
					foreach (Collider other in under [false]) {
						float gap = (mine.transform.position - other.transform.position).magnitude;
						// Colliders are spheres that only report contact and never push apart, and
						// OnCollisionEnter goes only to the object holding the Rigidbody, unlike
						// Unity, which stops bodies at contact and also tells the other collider's
						// object.
						if (gap < mine.radius + other.radius && now.Add ((mine, other)) && !touching.Contains ((mine, other))) {
							ContactPoint contact = new ContactPoint { thisCollider = mine, otherCollider = other };
							SendTo (body.gameObject, "OnCollisionEnter", new Collision { gameObject = other.gameObject, contacts = new [] { contact } });
						}
					}
				}
			}
			touching = now;
		}

		static bool Within (Transform t, Transform top) => t == top || (t.parent && Within (t.parent, top));

		internal static GameObject Clone (GameObject original, Transform parent) {
			GameObject copy = new GameObject { name = original.name, tag = original.tag };
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			foreach (Component component in original.components.Where (c => !(c is Transform))) {
				Component clone = (Component)component.Copy ();
				clone.gameObject = copy;
				if (clone is MonoBehaviour b) {
					b.started = false;
				}
				copy.components.Add (clone);
			}
			foreach (Transform child in original.transform) {
				Clone (child.gameObject, copy.transform);
			}
			return copy;
		}

		internal static void Kill (Object o) {
			if (!o) {
				return;
			}
			if (o is GameObject g) {
				foreach (Transform child in g.transform) {
					Kill (child.gameObject);
				}
				SendTo (g, "OnDestroy", null);
				g.components.ForEach (c => c.destroyed = true);
				g.transform.parent?.children.Remove (g.transform);
				all.Remove (g);
			} else if (o is Component c) {
				if (c is MonoBehaviour b) {
					Send (b, "OnDestroy", null);
				}
				c.gameObject.components.Remove (c);
			}
			o.destroyed = true;
		}
	}

	public static class Input {
		public static bool GetKey (KeyCode key) => Host.keys.Contains (key);
		public static bool GetKeyDown (KeyCode key) => Host.keysDown.Contains (key);
		public static float GetAxis (string axisName) => Host.axes.TryGetValue (axisName, out float value) ? value : 0;
		/// <summary>
		/// GetAxisRaw equals GetAxis, and both give the stored value with no smoothing, unlike
		/// Unity, which smooths GetAxis for keys.
		/// </summary>
		public static float GetAxisRaw (string axisName) => GetAxis (axisName);
	}

	public enum KeyCode {
		Escape = 27
	}

	public enum CursorLockMode {
		None,
		Locked
	}

	public static class Cursor {
		public static CursorLockMode lockState;
		public static bool visible = true;
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine (message);
	}

	public static class Screen {
		public static int width = 1920, height = 1080;
	}

	public static class Application {
		public static void Quit () => Host.quitRequested = true;
	}

	public static class GUI {
		public static void DrawTexture (Rect position, Texture image) {
			Host.drawnRect = position;
			Host.drawnTexture = image;
		}
	}

	public class Texture : Object {
	}

	public class Canvas : Behaviour {
	}

	public class MeshRenderer : Behaviour {
	}

	/// <summary>
	/// A sphere of the given radius around its object.
	/// </summary>
	public class Collider : Component {
		public float radius = 0.5f;
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public RigidbodyConstraints constraints;

		public void AddForce (Vector3 force) => velocity += force * Time.fixedDeltaTime;
	}

	[Flags]
	public enum RigidbodyConstraints {
		FreezePosition = 14,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64
	}

	public class Collision {
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public struct ContactPoint {
		public Collider thisCollider, otherCollider;
	}
}
