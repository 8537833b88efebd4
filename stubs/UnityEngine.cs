// Stand-in for the Unity engine (UnityEngine), which no registry serves: the members that the game's scripts
// call, plus the host's side (Engine: the frame loop and levels; Screen; Input presses; WorldToScreenPoint).
// Physics and renderers are plain 2D boxes on x and y, the object's localScale times the collider's size.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SocialPlatforms { }

namespace UnityEngine {

	public class Object {

		public virtual string name { get; set; }

		/// <summary>
		/// Unlike Unity, which copies the whole hierarchy, this copies only the object's own
		/// components, each as a shallow copy, so children are not cloned and a non-GameObject
		/// argument fails the cast.
		/// </summary>
		public static Object Instantiate (Object original) {

			GameObject source = (GameObject)original;
			GameObject copy = new GameObject (source.name + "(Clone)") { tag = source.tag };
			copy.components = source.components.Select (c => c.Clone (copy)).ToList ();
			copy.transform = copy.GetComponent<Transform> ();
			return copy;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {

			GameObject copy = (GameObject)Instantiate (original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy (Object obj, float t = 0f) {

			Engine.destroys.Add ((obj, Time.time + t));
		}

		public static T[] FindObjectsOfType<T> () where T : Component {

			return Engine.Components<T> ().ToArray ();
		}
	}

	public class GameObject : Object {

		internal List<Component> components = new List<Component> ();
		internal bool destroyed;
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name) {

			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Only the flag changes here, whereas Unity's SetActive also sends OnEnable or OnDisable
		/// to the scripts.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }

		public static GameObject Find (string name) {

			return Engine.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
		}

		public T GetComponent<T> () where T : Component => components.OfType<T> ().FirstOrDefault ();

		public T AddComponent<T> () where T : Component, new() {

			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public void SendMessage (string methodName, object value = null) {

			// A message that no script handles is silently ignored here, while Unity's default
			// SendMessage logs an error.
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour> ().ToList ()) script.Run (methodName, value);
		}
	}

	public class Component : Object {

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Collider collider => GetComponent<Collider> ();
		public Rigidbody rigidbody => GetComponent<Rigidbody> ();
		public AudioSource audio => GetComponent<AudioSource> ();

		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();

		internal virtual Component Clone (GameObject owner) {

			Component copy = (Component)MemberwiseClone ();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Transform : Component {

		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position {
			// The world position here is the parent's position plus the local offset, ignoring the
			// parent's rotation and scale, both of which Unity applies.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public void Translate (float x, float y, float z) { localPosition += new Vector3 (x, y, z); }
	}

	public class MonoBehaviour : Component {

		internal bool started;

		public void Invoke (string methodName, float time) { InvokeRepeating (methodName, time, 0f); }

		public void InvokeRepeating (string methodName, float time, float repeatRate) {

			Engine.invokes.Add (new Engine.Call { script = this, method = methodName, due = Time.time + time, repeat = repeatRate });
		}

		public static void print (object message) { Debug.Log (message); }

		// Calls the script's method of that name, private ones too, where it has one, the value converted to its parameter.
		internal void Run (string methodName, object value = null) {

			MethodInfo method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) return;
			ParameterInfo[] parameters = method.GetParameters ();
			object argument = value is IConvertible && parameters.Length > 0 && parameters [0].ParameterType.IsPrimitive
				? Convert.ChangeType (value, parameters [0].ParameterType) : value;
			method.Invoke (this, parameters.Length == 0 ? null : new[] { argument });
		}
	}

	public class Texture : Object { }

	public class AudioClip : Object { }

	public struct Color {

		public float r, g, b, a;
	}

	public class Material {

		public Texture mainTexture;
		public Color color = new Color { r = 1, g = 1, b = 1, a = 1 };

		internal Material Copy () => (Material)MemberwiseClone ();
	}

	public class Renderer : Component {

		public Material material = new Material ();
		public bool enabled = true;
		public bool isVisible { get; internal set; }

		internal override Component Clone (GameObject owner) {

			Renderer copy = (Renderer)base.Clone (owner);
			copy.material = material.Copy ();
			return copy;
		}
	}

	public class TextMesh : Component {

		public string text = "";
	}

	public class AudioSource : Component {

		public float volume = 1f;

		public void PlayOneShot (AudioClip clip) { Debug.Log ("sound: " + clip.name); }

		/// <summary>
		/// Stop here only sets the volume to zero; Unity's Stop halts playback and leaves the
		/// volume as it is.
		/// </summary>
		public void Stop () { volume = 0f; }
	}

	public class Collider : Component {

		public bool isTrigger;
		public Vector3 size = new Vector3 (1, 1, 1);
	}

	public class Collision {

		public Collider collider;
	}

	public class Rigidbody : Component {

		public Vector3 velocity;

		// A force acts for one physics step of 0.02 s on a mass of 1.
		public void AddForce (Vector3 force) { velocity += force * 0.02f; }
	}

	public class Camera : Component {

		public float orthographicSize = 5f;

		public float aspect => (float)Screen.width / Screen.height;

		public static Camera main => Engine.objects.Where (o => o.tag == "MainCamera" && o.activeInHierarchy).Select (o => o.GetComponent<Camera> ()).FirstOrDefault ();

		public Ray ScreenPointToRay (Vector3 position) {

			return new Ray { origin = transform.position + new Vector3 ((position.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
				(position.y / Screen.height - 0.5f) * 2 * orthographicSize, 0) };
		}

		public Vector3 WorldToScreenPoint (Vector3 position) {

			Vector3 offset = position - transform.position;
			// The mapping here is orthographic and ignores rotation, whereas a Unity camera made
			// by AddComponent starts in perspective.
			return new Vector3 ((offset.x / (2 * orthographicSize * aspect) + 0.5f) * Screen.width, (offset.y / (2 * orthographicSize) + 0.5f) * Screen.height, offset.z);
		}
	}

	public struct Ray {

		public Vector3 origin;
	}

	public struct RaycastHit {

		public Collider collider;
	}

	public static class Physics {

		// Hits the nearest active collider (the lowest z) whose box holds the ray's point.
		public static bool Raycast (Ray ray, out RaycastHit hitInfo) {

			Engine.Box point = new Engine.Box (ray.origin, new Vector3 ());
			hitInfo = new RaycastHit { collider = Engine.Components<Collider> ().Where (c => Engine.Touch (Engine.BoxOf (c), point, 0f))
				.OrderBy (c => c.transform.position.z).FirstOrDefault () };
			return hitInfo.collider != null;
		}
	}

	public struct Vector3 {

		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 up => new Vector3 (0, 1, 0);

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion {

		public static Quaternion identity => new Quaternion ();
	}

	public enum KeyCode { Space, B, N, Escape, Mouse0 }

	public static class Input {

		static HashSet<KeyCode> down = new HashSet<KeyCode> (), up = new HashSet<KeyCode> ();

		public static Vector3 mousePosition;

		public static bool GetKeyDown (KeyCode key) => down.Contains (key);
		public static bool GetKeyUp (KeyCode key) => up.Contains (key);

		// The host's side: a key goes down, or up, for the next frame.
		public static void Press (KeyCode key) { down.Add (key); }
		public static void Release (KeyCode key) { up.Add (key); }

		internal static void EndFrame () { down.Clear (); up.Clear (); }
	}

	public static class Time {

		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Random {

		static System.Random random = new System.Random ();

		public static int Range (int min, int max) => random.Next (min, max);
		public static float Range (float min, float max) => min + (float)random.NextDouble () * (max - min);
	}

	public static class Mathf {

		public static int RoundToInt (float f) => (int)Math.Round (f);
		public static float Lerp (float a, float b, float t) => a + (b - a) * Math.Clamp (t, 0f, 1f);
	}

	public static class Debug {

		public static void Log (object message) { Console.WriteLine (message); }
	}

	public static class PlayerPrefs {

		static Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue) => ints.TryGetValue (key, out int value) ? value : defaultValue;
		/// <summary>
		/// Values live only in memory and are lost on exit, unlike Unity's PlayerPrefs, which
		/// persist them.
		/// </summary>
		public static void SetInt (string key, int value) { ints [key] = value; }
	}

	public static class Screen {

		public static int width = 1280, height = 720;
	}

	public static class Application {

		public static string loadedLevelName;
		internal static string pendingLevel;

		public static void LoadLevel (string name) { pendingLevel = name; }
		public static void LoadLevelAsync (string name) { pendingLevel = name; }
	}

	// The host's side of the engine: the scene, the levels that the host registers, and the frame loop.
	public static class Engine {

		internal class Call {

			public MonoBehaviour script;
			public string method;
			public float due, repeat;
		}

		internal struct Box {

			public float left, bottom, right, top;

			public Box (Vector3 center, Vector3 size) {

				left = center.x - size.x / 2; right = center.x + size.x / 2;
				bottom = center.y - size.y / 2; top = center.y + size.y / 2;
			}
		}

		public static Dictionary<string, Action> levels = new Dictionary<string, Action> ();
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<(Object obj, float due)> destroys = new List<(Object, float)> ();
		internal static List<Call> invokes = new List<Call> ();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)> ();
		const float gravity = 9.81f;

		// Takes an object out of the scene, to be instantiated as a prefab.
		public static GameObject Prefab (GameObject obj) {

			objects.Remove (obj);
			return obj;
		}

		// Ends every object of the scene and runs the level's builder, where the host registered one.
		public static void Load (string level) {

			objects.ForEach (o => o.destroyed = true);
			objects.Clear (); destroys.Clear (); invokes.Clear (); contacts.Clear ();
			Application.loadedLevelName = level;
			Application.pendingLevel = null;
			if (levels.TryGetValue (level, out Action build)) build ();
		}

		internal static List<T> Components<T> () where T : Component {

			return objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<T> ()).ToList ();
		}

		internal static Box BoxOf (Collider c) => new Box (c.transform.position, Scale (c.transform.localScale, c.size));

		static Vector3 Scale (Vector3 a, Vector3 b) => new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);

		internal static bool Touch (Box a, Box b, float margin) {

			return a.left <= b.right + margin && b.left <= a.right + margin && a.bottom <= b.top + margin && b.bottom <= a.top + margin;
		}

		// One frame of 1/60 s real time.
		public static void Frame () {

			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;

			foreach (MonoBehaviour script in Components<MonoBehaviour> ().Where (s => !s.started)) {

				script.started = true;
				script.Run ("Start");
			}

			Physics2D ();

			foreach (MonoBehaviour script in Components<MonoBehaviour> ().Where (s => s.started))
				if (script.gameObject.activeInHierarchy) script.Run ("Update");

			foreach (Call call in invokes.Where (c => c.due <= Time.time).ToList ()) {

				if (call.repeat > 0f) call.due += call.repeat; else invokes.Remove (call);
				call.script.Run (call.method);
			}

			foreach (var destroy in destroys.Where (d => d.due <= Time.time).ToList ()) {

				destroys.Remove (destroy);
				if (destroy.obj is Component component) component.gameObject.components.Remove (component);
				else if (destroy.obj is GameObject obj) {

					obj.destroyed = true;
					objects.Remove (obj);
					invokes.RemoveAll (c => c.script.gameObject == obj);
				}
			}

			Camera camera = Camera.main;
			Box view = camera == null ? new Box () : new Box (camera.transform.position, new Vector3 (2 * camera.orthographicSize * camera.aspect, 2 * camera.orthographicSize, 0));
			foreach (Renderer renderer in Components<Renderer> ()) {

				bool wasVisible = renderer.isVisible;
				renderer.isVisible = camera != null && Touch (new Box (renderer.transform.position, renderer.transform.localScale), view, 0f);
				// Only OnBecameInvisible is sent here; Unity also sends OnBecameVisible.
				if (wasVisible && !renderer.isVisible) renderer.gameObject.SendMessage ("OnBecameInvisible");
			}

			Input.EndFrame ();
			if (Application.pendingLevel != null) Load (Application.pendingLevel);
		}

		// Gravity, rigidbodies resting on non-trigger colliders, and the events of the pairs that start to touch.
		static void Physics2D () {

			List<Collider> colliders = Components<Collider> ();

			foreach (Rigidbody body in Components<Rigidbody> ()) {

				body.velocity.y -= gravity * Time.deltaTime;
				body.transform.position += body.velocity * Time.deltaTime;
				Collider own = body.collider;
				if (own == null) continue;

				foreach (Collider other in colliders.Where (c => c != own && !c.isTrigger)) {

					Box a = BoxOf (own), b = BoxOf (other);
					if (body.velocity.y <= 0f && body.transform.position.y > b.top && Touch (a, b, -0.001f)) {

						body.transform.position += new Vector3 (0, b.top - a.bottom, 0);
						body.velocity.y = 0f;
					}
				}
			}

			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {

					Collider a = colliders [i], b = colliders [j];
					if (a.gameObject == b.gameObject || !Touch (BoxOf (a), BoxOf (b), 0.001f)) continue;
					touching.Add ((a, b));
					if (contacts.Contains ((a, b))) continue;

					// Only enter events are raised here; Unity also sends the matching Exit and
					// Stay messages, which never reach the scripts.
					if (a.isTrigger || b.isTrigger) {

						a.gameObject.SendMessage ("OnTriggerEnter", b);
						b.gameObject.SendMessage ("OnTriggerEnter", a);

					} else {

						a.gameObject.SendMessage ("OnCollisionEnter", new Collision { collider = b });
						b.gameObject.SendMessage ("OnCollisionEnter", new Collision { collider = a });
					}
				}

			contacts = touching;
		}
	}
}
