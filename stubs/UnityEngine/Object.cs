// Stand-in for the Unity engine: objects, components and transforms, only as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		// As in Unity, a destroyed object is false and equals null.
		public static implicit operator bool (Object o) => !ReferenceEquals (o, null) && !o.destroyed;
		public static bool operator == (Object a, Object b) => ReferenceEquals (a, b) || (!a && !b);
		public static bool operator != (Object a, Object b) => !(a == b);
		public override bool Equals (object o) => ReferenceEquals (this, o);
		public override int GetHashCode () => base.GetHashCode ();

		public static GameObject Instantiate (GameObject original) => Host.Clone (original, null);
		public static void Destroy (Object obj) => Host.doomed.Add (obj);
		public static void DestroyImmediate (Object obj) => Host.Kill (obj);
		public static void DontDestroyOnLoad (GameObject target) => target.persistent = true;

		public static Object[] FindObjectsOfType (Type type) {
			Component[] found = Host.InScene ().SelectMany (g => g.components).Where (type.IsInstanceOfType).ToArray ();
			Array result = Array.CreateInstance (type, found.Length);
			Array.Copy (found, result, found.Length);
			return (Object[])result;
		}

		internal Object Copy () => (Object)MemberwiseClone ();
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		internal bool persistent, prefab;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject () {
			name = "New Game Object";
			transform = AddComponent<Transform> ();
			Host.all.Add (this);
		}

		public T AddComponent<T> () where T : Component, new () {
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public void SendMessageUpwards (string methodName, object value) {
			for (Transform t = transform; t; t = t.parent) {
				Host.SendTo (t.gameObject, methodName, value);
			}
		}

		/// <summary>
		/// Matches the exact name among all objects in the scene, unlike Unity, which also takes a
		/// path with slashes and skips inactive objects.
		/// </summary>
		public static GameObject Find (string name) => Host.InScene ().FirstOrDefault (g => g.name == name);
		/// <summary>
		/// A tag that is not defined gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag) => Host.InScene ().Where (g => g.tag == tag).ToArray ();
		public static GameObject FindGameObjectWithTag (string tag) => FindGameObjectsWithTag (tag).FirstOrDefault ();
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	public class HideInInspector : Attribute {
	}

	/// <summary>
	/// Keeps a local pose under its parent; the world pose follows the parent.
	/// </summary>
	public class Transform : Component, IEnumerable {
		internal List<Transform> children = new List<Transform> ();
		private Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position {
			get => parentTransform ? parentTransform.position + parentTransform.rotation * localPosition : localPosition;
			set => localPosition = parentTransform ? Quaternion.Inverse (parentTransform.rotation) * (value - parentTransform.position) : value;
		}

		public Quaternion rotation {
			get => parentTransform ? parentTransform.rotation * localRotation : localRotation;
			set => localRotation = parentTransform ? Quaternion.Inverse (parentTransform.rotation) * value : value;
		}

		public Vector3 forward => rotation * new Vector3 (0, 0, 1);
		public Transform root => parentTransform ? parentTransform.root : this;
		public int childCount => children.Count;

		public Transform parent {
			get => parentTransform;
			set {
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Transform GetChild (int index) => children [index];
		/// <summary>
		/// Searches direct children by exact name only, unlike Unity, which also accepts a path
		/// with slashes.
		/// </summary>
		public Transform Find (string name) => children.Find (child => child.name == name);
		public IEnumerator GetEnumerator () => children.ToList ().GetEnumerator ();
	}
}
