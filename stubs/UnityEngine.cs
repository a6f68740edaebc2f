// Stand-in for the Unity engine (namespaces UnityEngine and UnityEngine.UI): only the members that
// src/ and example/ call, and a plain frame loop in place of the engine's. No rendering, terrain or
// physics solver: a Transform holds a plain world position, and the example plays the physics' part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

#pragma warning disable 660, 661

namespace UnityEngine {

	/// <summary>
	/// Not part of Unity's API: the engine's loop, which the example drives. Scenes are built by
	/// code, one builder a build index.
	/// </summary>
	public static class Engine {

		public static List<GameObject> objects = new List<GameObject>();
		public static string[] names;
		private static Action[] builders;
		internal static List<Routine> routines = new List<Routine>();
		internal static bool loading;
		internal static int frame;
		internal static double time;
		/// <summary>
		/// A fixed seed of 1 makes every run draw the same numbers, unlike Unity, which seeds its
		/// random generator differently at each start.
		/// </summary>
		internal static System.Random random = new System.Random(1);

		public static void Reset (string[] sceneNames, Action[] sceneBuilders) {
			names = sceneNames;
			builders = sceneBuilders;
			objects.Clear();
			routines.Clear();
			frame = 0;
			time = 0;
			Time.timeScale = 1;
			PlayerPrefs.values.Clear();
			Application.url = null;
			random = new System.Random(1);
		}

		// Every object but those kept with DontDestroyOnLoad is replaced. Awake and OnEnable wait
		// until the whole scene is built; then OnLevelWasLoaded, then Start.
		internal static void Load (int index) {
			foreach (GameObject g in objects.Where(g => !g.kept))
				g.destroyed = true;
			objects.RemoveAll(g => g.destroyed);
			Application.loadedLevel = index;
			loading = true;
			builders[index]();
			loading = false;
			foreach (MonoBehaviour b in Behaviours())
				if (!b.awoken && b.gameObject.activeInHierarchy)
					b.Enable();
			foreach (MonoBehaviour b in Behaviours())
				b.Call("OnLevelWasLoaded", index);
			StartAll(Behaviours());
		}

		static List<MonoBehaviour> Behaviours () {
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		static void StartAll (List<MonoBehaviour> list) {
			foreach (MonoBehaviour b in list)
				if (b.Live && !b.started) {
					b.started = true;
					b.Call("Start");
				}
		}

		/// <summary>
		/// Frames of 0.02 s: Start where due, Update, LateUpdate, then the Invokes and coroutines
		/// due. A key pressed counts for one frame.
		/// </summary>
		public static void Frames (int count) {
			for (int n = 0; n < count; n ++) {
				frame ++;
				// deltaTime is fixed here, unlike Unity, where it is the measured duration of the
				// last frame.
				Time.deltaTime = 0.02f * Time.timeScale;
				time += Time.deltaTime;
				List<MonoBehaviour> list = Behaviours();
				StartAll(list);
				foreach (string method in new[] { "Update", "LateUpdate" })
					foreach (MonoBehaviour b in list)
						if (b.Live)
							b.Call(method);
				foreach (Routine r in routines.ToArray())
					if (routines.Contains(r) && frame > r.frame && time + 1e-4 >= r.due) {
						routines.Remove(r);
						if (!r.owner.gameObject.destroyed)
							r.owner.Step(r);
					}
				Input.key = null;
			}
		}
	}

	internal class Routine {
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator steps;
		internal int frame;
		internal double due;
	}

	public class Object {

		public string name;

		public static T Instantiate<T> (T original) where T : Object {
			Dictionary<object, object> map = new Dictionary<object, object>();
			// Only a GameObject can be cloned here, and the clone gets no Awake or OnEnable; Unity
			// can also clone a single component, and it wakes an active clone at once.
			GameObject clone = ((GameObject)(Object)original).Clone(map);
			// Fields that point into the original's hierarchy point into the clone's.
			foreach (Component c in map.Values.OfType<Component>())
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					object value = f.GetValue(c);
					if (value is Object[] array) {
						array = (Object[])array.Clone();
						for (int i = 0; i < array.Length; i ++)
							if (array[i] != null && map.TryGetValue(array[i], out object mapped))
								array[i] = (Object)mapped;
						f.SetValue(c, array);
					} else if (value != null && map.TryGetValue(value, out object mapped))
						f.SetValue(c, mapped);
				}
			return (T)(Object)clone;
		}

		/// <summary>
		/// Destruction takes effect at once here, and a component argument fails the cast; Unity
		/// destroys after the current update loop and can destroy a single component.
		/// </summary>
		public static void Destroy (Object obj) {
			((GameObject)obj).destroyed = true;
		}

		public static void DontDestroyOnLoad (Object obj) {
			((obj as Component)?.gameObject ?? (GameObject)obj).kept = true;
		}
	}

	public class GameObject : Object {

		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true, kept, destroyed;

		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			if (value == activeSelf)
				return;
			// Deactivating calls no OnDisable here, unlike Unity.
			activeSelf = value;
			if (value && !Engine.loading && activeInHierarchy)
				foreach (GameObject g in Tree().ToList())
					if (g.activeInHierarchy)
						foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
							b.Enable();
		}

		internal IEnumerable<GameObject> Tree () {
			return new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Tree()));
		}

		internal GameObject Clone (Dictionary<object, object> map) {
			GameObject clone = new GameObject(map.Count == 0 ? name + "(Clone)" : name);
			map[this] = clone;
			clone.tag = tag;
			clone.activeSelf = activeSelf;
			clone.transform.position = transform.position;
			clone.transform.rotation = transform.rotation;
			foreach (Component c in components) {
				Component copy = c.Copy();
				copy.gameObject = clone;
				clone.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in transform.children.ToList())
				child.gameObject.Clone(map).transform.parent = clone.transform;
			return clone;
		}

		public T AddComponent<T> () where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T> () {
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Calls the method of that name, private ones too, on each behaviour of this object. A
		/// text value is converted to the method's parameter type.
		/// </summary>
		public void SendMessage (string methodName, object value = null) {
			// A method that no behaviour has is skipped silently here, while Unity's SendMessage
			// by default reports an error when no receiver is found.
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				b.Call(methodName, value);
		}

		public static GameObject Find (string name) {
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object {

		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public string tag {
			get { return gameObject.tag; }
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInParent<T> () {
			T c = GetComponent<T>();
			return c != null || transform.parent == null ? c : transform.parent.GetComponentInParent<T>();
		}

		public T GetComponentInChildren<T> () {
			// Inactive children are searched too, unlike Unity's default, which returns only
			// components on active objects.
			return gameObject.Tree().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
		}

		internal Component Copy () {
			return (Component)MemberwiseClone();
		}
	}

	public class Transform : Component {

		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 eulerAngles {
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
		}

		public Vector3 TransformDirection (Vector3 direction) {
			return rotation * direction;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {

		internal bool awoken, started;

		internal bool Live {
			get { return enabled && gameObject.activeInHierarchy; }
		}

		// The first activation gets Awake then OnEnable, later ones OnEnable.
		internal void Enable () {
			if (!awoken) {
				awoken = true;
				Call("Awake");
			}
			if (enabled)
				Call("OnEnable");
		}

		internal object Call (string methodName, params object[] args) {
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				return null;
			object[] values = m.GetParameters().Select((p, i) => args[i] is string s && p.ParameterType != typeof(string)
				? Convert.ChangeType(s, p.ParameterType, CultureInfo.InvariantCulture) : args[i]).ToArray();
			return m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, values, null);
		}

		public void Invoke (string methodName, float time) {
			Run(methodName, Delay(methodName, time));
		}

		public void CancelInvoke (string methodName) {
			StopCoroutine(methodName);
		}

		IEnumerator Delay (string methodName, float time) {
			yield return new WaitForSeconds(time);
			Call(methodName);
		}

		public void StartCoroutine (string methodName) {
			Run(methodName, (IEnumerator)Call(methodName));
		}

		public void StopCoroutine (string methodName) {
			Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);
		}

		void Run (string methodName, IEnumerator steps) {
			Step(new Routine { owner = this, name = methodName, steps = steps });
		}

		// Runs to the next yield; WaitForSeconds waits on scaled time, anything else a frame.
		internal void Step (Routine r) {
			if (r.steps.MoveNext()) {
				r.frame = Engine.frame;
				r.due = Engine.time + ((r.steps.Current as WaitForSeconds)?.seconds ?? 0);
				Engine.routines.Add(r);
			}
		}
	}

	public class WaitForSeconds {

		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class Collider : Behaviour { }
	public class SphereCollider : Collider { }
	public class CapsuleCollider : Collider { }

	public class CharacterController : Collider {

		public bool isGrounded {
			// Always true here; in Unity it depends on whether the last Move touched ground.
			get { return true; }
		}

		public void Move (Vector3 motion) {
			// Moves by the full motion with no collision, unlike Unity, where obstacles stop the
			// controller.
			transform.position += motion;
		}
	}

	public class Camera : Behaviour {

		public static Camera main {
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {

		public AudioClip clip;
		// Not part of Unity's API: how many times Play or PlayOneShot was called.
		public int plays;

		public void Play () {
			plays ++;
		}

		public void PlayOneShot (AudioClip shot) {
			plays ++;
		}
	}

	public class Animator : Behaviour {

		// Not part of Unity's API: the last trigger set and how many were set, the floats set, and
		// the behaviours of the states, which the scene gives it as the controller asset does.
		public string trigger;
		public int triggers;
		public Dictionary<string, float> floats;
		public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];

		public void SetTrigger (string name) {
			trigger = name;
			triggers ++;
		}

		public void SetFloat (string name, float value) {
			(floats ??= new Dictionary<string, float>())[name] = value;
		}
	}

	public class StateMachineBehaviour : Object {
		public virtual void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public struct AnimatorStateInfo { }

	/// <summary>
	/// Walks straight to its destination at its speed each frame.
	/// </summary>
	public class NavMeshAgent : MonoBehaviour {

		public float speed = 3.5f;
		private Vector3 destination;
		private bool stopped;

		void OnEnable () {
			destination = transform.position;
			stopped = false;
		}

		void Update () {
			Vector3 way = destination - transform.position;
			float step = speed * Time.deltaTime;
			if (!stopped)
				transform.position = way.magnitude <= step ? destination : transform.position + way.normalized * step;
		}

		public float remainingDistance {
			get { return (destination - transform.position).magnitude; }
		}

		public void SetDestination (Vector3 target) {
			destination = target;
		}

		public void Stop () {
			stopped = true;
		}
	}

	public class RectTransform : Component {
		public Vector2 anchoredPosition;
	}

	public struct Vector2 {

		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero {
			get { return new Vector2(0, 0); }
		}

		public void Normalize () {
			float m = (float)Math.Sqrt(x * x + y * y);
			this = m > 1e-5f ? new Vector2(x / m, y / m) : zero;
		}

		public static bool operator == (Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
		public static bool operator != (Vector2 a, Vector2 b) { return !(a == b); }

		public override string ToString () {
			return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
		}
	}

	public struct Vector3 {

		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public float magnitude {
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		public Vector3 normalized {
			get { return magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3(); }
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator * (float f, Vector3 a) { return a * f; }

		internal static Vector3 Cross (Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public override string ToString () {
			return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Quaternion {

		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity {
			get { return new Quaternion(0, 0, 0, 1); }
		}

		static Quaternion Turn (float degrees, Vector3 axis) {
			double half = degrees * Math.PI / 360;
			Vector3 v = axis * (float)Math.Sin(half);
			return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
		}

		// As in the engine: z first, then x, then y.
		public static Quaternion Euler (float x, float y, float z) {
			return Turn(y, Vector3.up) * Turn(x, Vector3.right) * Turn(z, Vector3.forward);
		}

		// The world's up is the only up used here.
		public static Quaternion LookRotation (Vector3 forward, Vector3 upwards = default) {
			double pitch = -Math.Atan2(forward.y, Math.Sqrt(forward.x * forward.x + forward.z * forward.z));
			return Euler((float)(pitch * 180 / Math.PI), (float)(Math.Atan2(forward.x, forward.z) * 180 / Math.PI), 0);
		}

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
			t = Mathf.Clamp(t, 0, 1);
			double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0) {
				dot = -dot;
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			}
			double angle = Math.Acos(Math.Min(dot, 1)), sin = Math.Sin(angle);
			double ka = sin < 1e-6 ? 1 - t : Math.Sin((1 - t) * angle) / sin;
			double kb = sin < 1e-6 ? t : Math.Sin(t * angle) / sin;
			return new Quaternion((float)(ka * a.x + kb * b.x), (float)(ka * a.y + kb * b.y), (float)(ka * a.z + kb * b.z), (float)(ka * a.w + kb * b.w));
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}
	}

	public static class Mathf {

		public static float Abs (float f) {
			return Math.Abs(f);
		}

		public static float Clamp (float value, float min, float max) {
			return Math.Min(Math.Max(value, min), max);
		}
	}

	public static class Random {

		public static float value {
			get { return (float)Engine.random.NextDouble(); }
		}

		public static int Range (int min, int max) {
			return Engine.random.Next(min, max);
		}

		public static float Range (float min, float max) {
			return min + value * (max - min);
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public enum KeyCode { Escape, C, K }

	public static class Input {

		// Not part of Unity's API: the key pressed in this frame, which the example sets.
		public static KeyCode? key;

		public static bool GetKeyDown (KeyCode k) {
			return key == k;
		}
	}

	public static class Application {

		public static int loadedLevel;
		// Not part of Unity's API: the last address opened.
		public static string url;

		public static void LoadLevel (int index) {
			Engine.Load(index);
		}

		public static void LoadLevel (string name) {
			Engine.Load(Array.IndexOf(Engine.names, name));
		}

		public static void OpenURL (string address) {
			url = address;
		}
	}

	public static class PlayerPrefs {

		internal static Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt (string key, int defaultValue = 0) {
			// Values live only in memory and Engine.Reset clears them, unlike Unity, which keeps
			// them between runs.
			return values.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value) {
			values[key] = value;
		}
	}

	public class RangeAttribute : Attribute {
		public RangeAttribute (float min, float max) { }
	}

	public class HeaderAttribute : Attribute {
		public HeaderAttribute (string header) { }
	}

	public class SpaceAttribute : Attribute {
		public SpaceAttribute (float height) { }
	}

	public class HideInInspectorAttribute : Attribute { }
}

namespace UnityEngine.UI {

	// As in the engine, the value stays within the slider's default minimum 0 and maximum 1.
	public class Slider : Component {
		private float current;
		public float value {
			get { return current; }
			set { current = Mathf.Clamp(value, 0, 1); }
		}
	}

	public class Text : Component {
		public string text;
	}

	public class Button : Component {
		public bool interactable = true;
	}
}
