/* Stands in for Unity's engine API: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform),
   Instantiate/Destroy, component lookup and messages. The frame loop that drives it is Host (Engine.cs). */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Objects, game objects and components for the frame loop in Host. Object gives each instance
	/// a new id and a destroyed flag that makes it compare equal to null. GameObject holds its
	/// component list, with its Transform added first. Adding components, sending messages,
	/// starting coroutines and changing activation or parents all go through Host. Transform keeps
	/// local position, rotation and scale, and derives world values by walking up parentT.
	/// </summary>
	public class Object {
		static int lastId;
		[NonSerialized] int id = ++lastId;
		[NonSerialized] internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return id; }

		// A destroyed object equals null and tests false, as in Unity.
		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			bool da = Dead(a), db = Dead(b);
			return da || db ? da && db : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Takes effect at the end of the frame, like Unity.
		public static void Destroy(Object obj) {
			if (!Dead(obj)) {
				Host.doomed.Add(obj);
			}
		}

		public static Object Instantiate(Object original) { return Host.Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Host.Clone(original, true, position, rotation);
		}

		internal Object CopyWithNewId() {
			Object copy = (Object)MemberwiseClone();
			copy.id = ++lastId;
			return copy;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;

		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name, params Type[] components) {
			this.name = name;
			transform = new Transform();
			transform.owner = this;
			this.components.Add(transform);
			Host.objects.Add(this);
			foreach (Type t in components) {
				AddComponent(t);
			}
		}

		internal bool activeInHierarchy {
			get { return activeSelf && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
		}

		// Unity 3 spelling: reads whether the object is active in the scene, sets its own flag.
		public bool active {
			get { return activeInHierarchy; }
			set { Host.ChangeActivation(this, () => activeSelf = value); }
		}

		public void SetActiveRecursively(bool state) {
			Host.ChangeActivation(this, () => SetAll(transform, state));
		}
		static void SetAll(Transform t, bool state) {
			t.gameObject.activeSelf = state;
			foreach (Transform child in t.children) {
				SetAll(child, state);
			}
		}

		public GameObject gameObject { get { return this; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}
		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T) {
					return (T)(object)c;
				}
			}
			return default(T);
		}
		// The script named, or one derived from it.
		public Component GetComponent(string type) {
			foreach (Component c in components) {
				for (Type t = c.GetType(); t != null; t = t.BaseType) {
					if (t.Name == type) {
						return c;
					}
				}
			}
			return null;
		}

		public Component AddComponent(Type componentType) { return Host.AddComponent(this, componentType); }
		public T AddComponent<T>() where T : Component { return (T)Host.AddComponent(this, typeof(T)); }

		public void BroadcastMessage(string methodName, object value = null) {
			foreach (GameObject go in Host.Tree(this)) {
				Host.SendMessage(go, methodName, value);
			}
		}

		/// <summary>
		/// Any tag string is accepted here, and an unknown one gives an empty array. Unity throws
		/// for a tag that is not defined in the project.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Host.objects) {
				if (go.tag == tag && go.activeInHierarchy) {
					found.Add(go);
				}
			}
			return found.ToArray();
		}
	}

	public class Component : Object {
		[NonSerialized] internal GameObject owner;

		// Using a destroyed component throws, as in Unity.
		GameObject Owner { get { if (destroyed) throw new MissingReferenceException(GetType().Name + " has been destroyed"); return owner; } }

		public GameObject gameObject { get { return Owner; } }
		public Transform transform { get { return Owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return Owner.tag; } }

		public Rigidbody rigidbody { get { return owner.GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return owner.GetComponent<Renderer>(); } }
		public Collider collider { get { return owner.GetComponent<Collider>(); } }
		public AudioSource audio { get { return owner.GetComponent<AudioSource>(); } }
		public Animation animation { get { return owner.GetComponent<Animation>(); } }
		public ParticleEmitter particleEmitter { get { return owner.GetComponent<ParticleEmitter>(); } }

		public Component GetComponent(Type type) { return Owner.GetComponent(type); }
		public T GetComponent<T>() { return Owner.GetComponent<T>(); }

		// Components of the type on this object and its children that are active.
		public Component[] GetComponentsInChildren(Type type) {
			List<Component> found = new List<Component>();
			foreach (GameObject go in Host.Tree(owner)) {
				if (go.activeInHierarchy) {
					foreach (Component c in go.components) {
						if (type.IsInstanceOfType(c)) {
							found.Add(c);
						}
					}
				}
			}
			return found.ToArray();
		}

		public void BroadcastMessage(string methodName, object value = null) { owner.BroadcastMessage(methodName, value); }
	}

	public class MissingReferenceException : Exception {
		public MissingReferenceException(string message) : base(message) { }
	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain flag in this stub: changing it calls no OnEnable or OnDisable, which Unity does
		/// for scripts.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, started;

		public bool useGUILayout { get; set; } = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
	}

	// A running coroutine; yielding it waits until it ends.
	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double until;
		internal Coroutine inner;
		internal bool done;
		internal int frame;
		internal List<Coroutine> waiters = new List<Coroutine>();
	}

	public class Transform : Component {
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 scale = Vector3.one;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }

		public Vector3 position {
			get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRot = (parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value).Normalized(); }
		}

		internal Vector3 lossyScale { get { return parentT == null ? scale : Vector3.Scale(parentT.lossyScale, scale); } }

		internal Vector3 TransformPoint(Vector3 p) {
			Vector3 q = localPos + localRot * Vector3.Scale(scale, p);
			return parentT == null ? q : parentT.TransformPoint(q);
		}

		internal Vector3 InverseTransformPoint(Vector3 p) {
			if (parentT != null) {
				p = parentT.InverseTransformPoint(p);
			}
			return Divide(Quaternion.Inverse(localRot) * (p - localPos), scale);
		}

		static Vector3 Divide(Vector3 a, Vector3 b) {
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		// Reparenting keeps the world position, rotation and scale, as in Unity.
		public Transform parent {
			get { return parentT; }
			set {
				Host.ChangeActivation(gameObject, () => {
					Vector3 p = position, s = lossyScale;
					Quaternion r = rotation;
					if (parentT != null) {
						parentT.children.Remove(this);
					}
					parentT = value;
					if (value != null) {
						value.children.Add(this);
					}
					position = p;
					rotation = r;
					scale = value == null ? s : Divide(s, value.lossyScale);
				});
			}
		}

		internal void SetLocal(Transform from) {
			localPos = from.localPos;
			localRot = from.localRot;
			scale = from.scale;
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		// A child by name, or a path of names separated by '/'.
		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				t = t.children.Find(c => c.name == part);
				if (t == null) {
					return null;
				}
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value, Vector3.up); }
		}

		public void Rotate(Vector3 eulerAngles) { localRot = (localRot * Quaternion.Euler(eulerAngles)).Normalized(); }
		public void Rotate(Vector3 axis, float angle) { localRot = (localRot * Quaternion.AngleAxis(angle, axis)).Normalized(); }
		// Turns about the world axis through the object's own position.
		public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle, axis) * rotation; }

		public void LookAt(Vector3 worldPosition) {
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 1e-10f) {
				rotation = Quaternion.LookRotation(dir, Vector3.up);
			}
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute {
		/// <summary>
		/// The menu path is ignored here. Unity uses it to place the script under the editor's
		/// Component menu.
		/// </summary>
		public AddComponentMenu(string menuName) { }
	}

	// AddComponent also adds the components the class requires.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		internal Type[] types;
		public RequireComponent(Type requiredComponent) { types = new[] { requiredComponent }; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { types = new[] { requiredComponent, requiredComponent2 }; }
	}
}
