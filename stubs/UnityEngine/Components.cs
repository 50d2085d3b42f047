/* Stands in for Unity's engine API: the built-in components and assets (renderers, materials, meshes, animation, audio,
   particles, rigidbodies, colliders, camera). No art is drawn: a renderer is a box the size of its transform's scale. */
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Renderer : Component {
		Material[] shared = { new Material() };
		[NonSerialized] bool ownMaterials;
		[NonSerialized] internal bool visible;

		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;

		// Like Unity, the first use gives the renderer its own copies of the materials it shares with its prefab.
		public Material[] materials {
			get {
				if (!ownMaterials) {
					ownMaterials = true;
					shared = Array.ConvertAll(shared, m => m == null ? null : (Material)m.CopyWithNewId());
				}
				return shared;
			}
			set { shared = value; }
		}
		public Material material { get { return materials[0]; } set { materials[0] = value; } }

		// A unit cube scaled, turned and placed by the transform.
		public Bounds bounds { get { return Bounds.Around(transform, Vector3.zero, Vector3.one * 0.5f); } }
	}

	public class MeshRenderer : Renderer {
	}

	public class SkinnedMeshRenderer : Renderer {
		public Transform[] bones { get; set; }
		public Mesh sharedMesh { get; set; }
	}

	public class Material : Object {
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }

		internal Material() { }
	}

	public class Texture : Object {
	}

	public enum TextureFormat { RGB24 = 3 }

	public class Texture2D : Texture {
		internal int width, height;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			this.width = width;
			this.height = height;
		}
	}

	public class Mesh : Object {
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public int[] triangles { get; set; } = new int[0];
		public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
		public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
	}

	public class MeshFilter : Component {
		public Mesh mesh { get; set; } = new Mesh();
	}

	public struct BoneWeight {
		public int boneIndex0;
		public float weight0;
	}

	public enum PlayMode { StopSameLayer, StopAll }
	public enum AnimationPlayMode { Stop, Queue, Mix }

	// A named clip of the Animation; it plays once through its length in game time.
	[Serializable]
	public class AnimationState {
		internal string name;
		[NonSerialized] internal float time;
		[NonSerialized] internal bool playing;

		public float length { get; internal set; }
		public float normalizedTime {
			get { return length > 0 ? time / length : 0; }
			set { time = value * length; }
		}

		internal void Stop() {
			playing = false;
			time = 0;
		}
	}

	public class Animation : Behaviour {
		List<AnimationState> states = new List<AnimationState>();

		// Host side: a clip of this name and length (the first one added is the default clip).
		public void AddClip(string name, float length) { states.Add(new AnimationState { name = name, length = length }); }

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		public bool isPlaying { get { return states.Exists(s => s.playing); } }
		public bool IsPlaying(string name) {
			AnimationState s = this[name];
			return s != null && s.playing;
		}

		public bool Play() { return states.Count > 0 && Play(states[0].name); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		// All clips share one layer here, so both modes stop the other clips; a clip already playing goes on.
		public bool Play(string animation, PlayMode mode) {
			AnimationState state = this[animation];
			if (state == null) {
				return false;
			}
			foreach (AnimationState s in states) {
				if (s != state) {
					s.Stop();
				}
			}
			state.playing = true;
			return true;
		}
		public bool Play(string animation, AnimationPlayMode mode) { return Play(animation, PlayMode.StopAll); }

		public void Stop() {
			foreach (AnimationState s in states) {
				s.Stop();
			}
		}

		internal void Advance(float dt) {
			foreach (AnimationState s in states) {
				if (s.playing) {
					s.time += dt;
					if (s.time >= s.length) {
						s.Stop();
					}
				}
			}
		}
	}

	public class AudioClip : Object {
		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }
	}

	// Sound runs in real time (a time scale of 0 does not pause it); a source of an inactive object is stopped.
	public class AudioSource : Behaviour {
		[NonSerialized] bool playing;
		[NonSerialized] List<float> oneShots = new List<float>();

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public float time { get; set; }
		public bool isPlaying { get { return playing || oneShots.Count > 0; } }

		public void Play() {
			if (clip != null) {
				time = 0;
				playing = true;
			}
		}

		public void PlayOneShot(AudioClip clip, float volumeScale) { oneShots.Add(clip.length); }

		public void Stop() {
			playing = false;
			time = 0;
			oneShots.Clear();
		}

		internal void Advance(float dt) {
			if (!enabled || !gameObject.activeInHierarchy) {
				Stop();
				return;
			}
			if (playing) {
				time += dt;
				if (time >= clip.length) {
					playing = false;
					time = 0;
				}
			}
			for (int i = oneShots.Count - 1; i >= 0; i--) {
				oneShots[i] -= dt;
				if (oneShots[i] <= 0) {
					oneShots.RemoveAt(i);
				}
			}
		}
	}

	// Particles are counted, not drawn: each lives a random energy (seconds) between minEnergy and maxEnergy. While emit is
	// on the emitter makes between minEmission and maxEmission a second; Emit() makes that many at once.
	public class ParticleEmitter : Component {
		[NonSerialized] List<float> particles = new List<float>();
		[NonSerialized] float owed;

		public bool emit { get; set; } = true;
		public float minEnergy { get; set; } = 3;
		public float maxEnergy { get; set; } = 3;
		public float minEmission { get; set; } = 50;
		public float maxEmission { get; set; } = 50;
		public int particleCount { get { return particles.Count; } }

		public void Emit() {
			for (int n = (int)Math.Round(Between(minEmission, maxEmission)); n > 0; n--) {
				particles.Add(Between(minEnergy, maxEnergy));
			}
		}

		static float Between(float min, float max) { return min + (max - min) * (float)Host.particleRandom.NextDouble(); }

		internal void Advance(float dt) {
			for (int i = particles.Count - 1; i >= 0; i--) {
				particles[i] -= dt;
				if (particles[i] <= 0) {
					particles.RemoveAt(i);
				}
			}
			if (emit) {
				for (owed += Between(minEmission, maxEmission) * dt; owed >= 1; owed--) {
					particles.Add(Between(minEnergy, maxEnergy));
				}
			}
		}
	}

	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	// Plain motion each fixed step: gravity, drag, and the ground plane y = 0, which stops the fall and rubs the slide down.
	public class Rigidbody : Component {
		const float Gravity = 9.81f, GroundFriction = 0.6f;
		Vector3 v;
		bool sleeping;

		public Vector3 velocity { get { return v; } set { v = value; sleeping = false; } }
		public float drag { get; set; }
		public float mass { get; set; } = 1;
		public bool isKinematic { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }

		public void Sleep() {
			v = Vector3.zero;
			sleeping = true;
		}
		public void WakeUp() { sleeping = false; }

		public void AddForceAtPosition(Vector3 force, Vector3 position) { velocity = v + force / mass * Time.fixedDeltaTime; }

		internal void Simulate(float dt) {
			if (isKinematic || sleeping) {
				return;
			}
			v.y -= Gravity * dt;
			v = v / (1 + drag * dt);
			Vector3 p = transform.position + v * dt;
			if (p.y <= 0) {
				p.y = 0;
				v.y = Math.Max(0, v.y);
				float slide = (float)Math.Sqrt(v.x * v.x + v.z * v.z);
				float rubbed = Math.Max(0, slide - GroundFriction * Gravity * dt);
				if (slide > 0) {
					v.x *= rubbed / slide;
					v.z *= rubbed / slide;
				}
			}
			transform.position = p;
		}
	}

	// A collider is a box: the unit cube of the transform unless a BoxCollider or SphereCollider says otherwise.
	public class Collider : Component {
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		public virtual Bounds bounds { get { return Bounds.Around(transform, Vector3.zero, Vector3.one * 0.5f); } }

		// The rigidbody on this object or the nearest parent.
		internal Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parentT) {
					Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
					if (r != null) {
						return r;
					}
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds { get { return Bounds.Around(transform, center, size * 0.5f); } }
	}

	public class SphereCollider : Collider {
		public float radius { get; set; } = 0.5f;

		public override Bounds bounds {
			get {
				Vector3 s = transform.lossyScale.Abs();
				float r = radius * Math.Max(s.x, Math.Max(s.y, s.z));
				return new Bounds(transform.position, Vector3.one * (2 * r));
			}
		}
	}

	public class Collision {
		internal Collision(GameObject other) { gameObject = other; }

		public GameObject gameObject { get; private set; }
	}

	// Orthographic: orthographicSize is half the view's height in world units, aspect its width over height; screen pixels
	// run from (0, 0) at the bottom left to (pixelWidth, pixelHeight), z is the distance along the camera's forward.
	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public float aspect = 1.5f;
		public int pixelWidth = 960;
		public int pixelHeight = 640;

		// The enabled camera of the active object tagged MainCamera.
		public static Camera main {
			get {
				foreach (GameObject go in Host.objects) {
					if (go.tag == "MainCamera" && go.activeInHierarchy) {
						Camera cam = go.GetComponent<Camera>();
						if (cam != null && cam.enabled) {
							return cam;
						}
					}
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Quaternion r = transform.rotation;
			float x = (position.x / pixelWidth - 0.5f) * 2 * orthographicSize * aspect;
			float y = (position.y / pixelHeight - 0.5f) * 2 * orthographicSize;
			return transform.position + r * new Vector3(x, y, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position) {
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), transform.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((local.x / (2 * orthographicSize * aspect) + 0.5f) * pixelWidth,
				(local.y / (2 * orthographicSize) + 0.5f) * pixelHeight, local.z);
		}

		// Whether a box in front of the camera overlaps the view.
		internal bool Sees(Bounds b) {
			Quaternion r = transform.rotation;
			Vector3 right = r * Vector3.right, up = r * Vector3.up, fwd = r * Vector3.forward, d = b.center - transform.position;
			return Math.Abs(Vector3.Dot(d, right)) <= orthographicSize * aspect + Vector3.Dot(b.extents, right.Abs())
				&& Math.Abs(Vector3.Dot(d, up)) <= orthographicSize + Vector3.Dot(b.extents, up.Abs())
				&& Vector3.Dot(d, fwd) + Vector3.Dot(b.extents, fwd.Abs()) >= 0;
		}
	}
}
