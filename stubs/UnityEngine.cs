// Stand-in for the Unity engine, which can't be had here: only the types and members that the
// game's scripts use, doing the plain work they rely on. Engine is the host's side (what the Unity
// player does with a scene) and is not part of Unity's API.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Has no effect in this stub, whereas Unity adds the required component when the script is
	/// added.
	/// </summary>
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	public class ExecuteInEditMode : Attribute { }

	public enum KeyCode { Escape }
	public enum ForceMode { Impulse, VelocityChange }
	public enum TouchPhase { Began }
	public struct Touch { public TouchPhase phase; }

	public class GameObject
	{
		public string name, tag = "Untagged";
		public Transform transform;
		List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}
		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}
		internal List<MonoBehaviour> behaviours { get { return components.OfType<MonoBehaviour>().ToList(); } }

		// Awake (once) and OnEnable reach every object that this call makes active in the hierarchy,
		// OnDisable every one that it makes inactive.
		public void SetActive(bool value)
		{
			List<GameObject> was = Engine.objects.FindAll(o => o.activeInHierarchy);
			active = value;
			if (Engine.loaded)
				foreach (GameObject o in Engine.objects.ToList())
					if (o.activeInHierarchy && !was.Contains(o))
						o.Enable();
					else if (!o.activeInHierarchy && was.Contains(o))
						o.SendMessage("OnDisable");
		}
		internal void Enable()
		{
			foreach (MonoBehaviour b in behaviours) {
				if (!b.awake) {
					b.awake = true;
					b.Send("Awake");
				}
				b.Send("OnEnable");
			}
		}
		public void SendMessage(string method, object value = null)
		{
			foreach (MonoBehaviour b in behaviours)
				b.Send(method, value);
		}
	}

	public class Component
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
		public ConstantForce constantForce { get { return gameObject.GetComponent<ConstantForce>(); } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
		public Animation animation { get { return gameObject.GetComponent<Animation>(); } }
		public Camera camera { get { return gameObject.GetComponent<Camera>(); } }
	}

	public class MonoBehaviour : Component
	{
		internal bool awake, started;

		// A message reaches a method of that name, private ones too; what it throws is logged.
		internal void Send(string method, object value = null)
		{
			// A message with no receiver is dropped silently here, whereas Unity's SendMessage
			// logs an error by default.
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				return;
			try {
				m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
			} catch (TargetInvocationException e) {
				Debug.Log(e.InnerException);
			}
		}
		public void Invoke(string method, float time) { Engine.invokes.Add(Tuple.Create(this, method, Time.time + time)); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(c => c.Item1 == this); }
		public void CancelInvoke(string method) { Engine.invokes.RemoveAll(c => c.Item1 == this && c.Item2 == method); }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		public Transform parent;

		public Vector3 localPosition {
			// Only the parent's position counts here; Unity also applies the parent's rotation and
			// scale.
			get { return parent == null ? position : position - parent.position; }
			set { position = parent == null ? value : parent.position + value; }
		}
		/// <summary>
		/// Adds angle times the axis to the Euler angles, whereas Unity turns the object about the
		/// axis in its local space.
		/// </summary>
		public void Rotate(Vector3 axis, float angle) { rotation = Quaternion.Euler(rotation.eulerAngles + axis * angle); }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1;
		public bool isKinematic, freezeRotation;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (!isKinematic)
				velocity = velocity + (mode == ForceMode.Impulse ? force / mass : force);
		}
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
	}
	public class ConstantForce : Component { public Vector3 force; }
	public class SphereCollider : Component { public float radius = 0.5f; }
	public class Collision
	{
		public GameObject gameObject;
		public Rigidbody rigidbody;
	}

	public class AudioSource : Component
	{
		public float pitch = 1;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AnimationState
	{
		public float speed = 1, time, length;
		internal string endEvent;
		internal bool playing;
	}

	// Clips are blank: a length and, if the scene gives one, a method sent when the clip ends.
	public class Animation : Component
	{
		Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] { get { return clips[name]; } }
		public void AddClip(string name, float length, string endEvent = null)
		{
			clips[name] = new AnimationState { length = length, endEvent = endEvent };
		}
		public void Play(string name)
		{
			foreach (AnimationState s in clips.Values)
				s.playing = false;
			clips[name].playing = true;
		}
		public bool IsPlaying(string name) { return clips[name].playing; }
		internal void Advance(float dt)
		{
			foreach (AnimationState s in clips.Values.Where(c => c.playing).ToList()) {
				s.time += s.speed * dt;
				if (s.speed >= 0 ? s.time >= s.length : s.time <= 0) {
					s.playing = false;
					s.time = 0;
					if (s.speed >= 0 && s.endEvent != null)
						gameObject.SendMessage(s.endEvent);
				}
			}
		}
	}

	public class Camera : Component
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;

		public static Camera main {
			get { return Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}
		// A plain orthographic projection: the camera's position is the screen's centre and
		// orthographicSize half the screen's height.
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			// Ignores the camera's rotation, unlike Unity, which projects through the camera's own
			// view.
			float scale = Screen.height / (2 * orthographicSize);
			Vector3 d = p - transform.position;
			return new Vector3(Screen.width / 2f + d.x * scale, Screen.height / 2f + d.y * scale, d.z);
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	// Keeps the Euler angles, each in 0..360: all that the scripts read or write.
	public struct Quaternion
	{
		Vector3 euler;
		public Vector3 eulerAngles { get { return euler; } }
		public static Quaternion Euler(Vector3 e)
		{
			Quaternion q;
			q.euler = new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z));
			return q;
		}
		static float Wrap(float angle)
		{
			angle %= 360;
			return angle < 0 ? angle + 360 : angle;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }
		public override bool Equals(object o) { return o is Rect && this == (Rect)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ width.GetHashCode() ^ height.GetHashCode(); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
		public static Color black { get { return new Color(0, 0, 0); } }
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Screen
	{
		public static int width = 800, height = 600;
	}

	// Set by the host: the device's tilt, this frame's touches and the keys pressed this frame.
	public static class Input
	{
		public static Vector3 acceleration;
		public static Touch[] touches = new Touch[0];
		public static List<KeyCode> keysDown = new List<KeyCode>();
		public static int touchCount { get { return touches.Length; } }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}

	// Kept in a plain file, named by the PLAYER_PREFS setting (PlayerPrefs.txt by default).
	public static class PlayerPrefs
	{
		/// <summary>
		/// Unity keeps preferences in a platform store and writes them on PlayerPrefs.Save or on
		/// quit; this stub rewrites its file on every Set or DeleteKey.
		/// </summary>
		static string path = Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? "PlayerPrefs.txt";
		static Dictionary<string, object> data;

		public static string file { get { return path; } set { path = value; data = null; } }

		static Dictionary<string, object> Data()
		{
			if (data == null) {
				data = new Dictionary<string, object>();
				if (File.Exists(path))
					foreach (string[] p in File.ReadAllLines(path).Select(l => l.Split('\t')))
						data[p[0]] = p[1] == "i" ? int.Parse(p[2]) : p[1] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
			}
			return data;
		}
		static void Save()
		{
			File.WriteAllLines(path, data.Select(kv => kv.Key + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
		}
		static T Get<T>(string key, T defaultValue)
		{
			object value;
			return Data().TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}
		static void Set(string key, object value)
		{
			Data()[key] = value;
			Save();
		}
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void DeleteKey(string key)
		{
			Data().Remove(key);
			Save();
		}
	}

	// The host's side: loads the scene built so far, runs its frames and pauses the app.
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
		internal static bool loaded;
		static HashSet<Tuple<Rigidbody, Rigidbody>> touching = new HashSet<Tuple<Rigidbody, Rigidbody>>();

		// Starts a new scene: no objects, game time back at 0.
		public static void New()
		{
			objects.Clear();
			invokes.Clear();
			touching.Clear();
			loaded = false;
			Time.time = 0;
			Time.timeScale = 1;
			Input.acceleration = Vector3.zero;
		}

		// The scene's fields are all set: Awake and OnEnable for every active object.
		public static void Load()
		{
			loaded = true;
			foreach (GameObject o in objects.ToList())
				if (o.activeInHierarchy)
					o.Enable();
		}

		public static void Frame(float dt)
		{
			// FixedUpdate runs exactly once per frame with the frame's scaled time, unlike Unity's
			// fixed timestep, which may run it several times or not at all in a frame.
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Active())
				if (!b.started) {
					b.started = true;
					b.Send("Start");
				}
			Each("FixedUpdate");
			Physics(Time.deltaTime);
			Each("Update");
			foreach (Tuple<MonoBehaviour, string, float> call in invokes.Where(c => c.Item3 <= Time.time).OrderBy(c => c.Item3).ToList())
				if (invokes.Remove(call))
					call.Item1.Send(call.Item2);
			foreach (GameObject o in objects.Where(o => o.activeInHierarchy && o.GetComponent<Animation>() != null))
				o.GetComponent<Animation>().Advance(Time.deltaTime);
			Each("LateUpdate");
			Input.keysDown.Clear();
			Input.touches = new Touch[0];
		}

		/// <summary>
		/// Only ever sends true, whereas Unity also sends OnApplicationPause(false) when the app
		/// comes back.
		/// </summary>
		public static void Pause() { Each("OnApplicationPause", true); }

		static List<MonoBehaviour> Active() { return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.behaviours).ToList(); }

		static void Each(string method, object value = null)
		{
			foreach (MonoBehaviour b in Active())
				if (b.gameObject.activeInHierarchy)
					b.Send(method, value);
		}

		// Bodies move by their velocity, pushed by their ConstantForce; spheres that first touch bounce
		// off each other elastically and each gets OnCollisionEnter once.
		static void Physics(float dt)
		{
			// There is no gravity, floor or rotation here, unlike Unity, whose rigidbodies use
			// gravity by default.
			List<Rigidbody> bodies = objects.Where(o => o.activeInHierarchy && o.GetComponent<Rigidbody>() != null).Select(o => o.GetComponent<Rigidbody>()).ToList();
			foreach (Rigidbody b in bodies.Where(b => !b.isKinematic)) {
				if (b.constantForce != null)
					b.velocity = b.velocity + b.constantForce.force * (dt / b.mass);
				b.transform.position = b.transform.position + b.velocity * dt;
			}
			HashSet<Tuple<Rigidbody, Rigidbody>> now = new HashSet<Tuple<Rigidbody, Rigidbody>>();
			for (int i = 0; i < bodies.Count; i++)
				for (int j = i + 1; j < bodies.Count; j++) {
					Rigidbody a = bodies[i], b = bodies[j];
					SphereCollider ca = a.gameObject.GetComponent<SphereCollider>(), cb = b.gameObject.GetComponent<SphereCollider>();
					Vector3 d = b.transform.position - a.transform.position;
					if (ca == null || cb == null || d.magnitude >= ca.radius + cb.radius)
						continue;
					Tuple<Rigidbody, Rigidbody> pair = Tuple.Create(a, b);
					now.Add(pair);
					if (touching.Contains(pair))
						continue;
					Vector3 n = d / d.magnitude;
					Vector3 v = a.velocity - b.velocity;
					float u = v.x * n.x + v.y * n.y + v.z * n.z;
					// A kinematic body still gets the message but pushes nothing here, whereas in
					// Unity a kinematic body pushes the dynamic body it hits.
					if (u > 0 && !a.isKinematic && !b.isKinematic) {
						a.velocity = a.velocity - n * (2 * u * b.mass / (a.mass + b.mass));
						b.velocity = b.velocity + n * (2 * u * a.mass / (a.mass + b.mass));
					}
					a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject, rigidbody = b });
					b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject, rigidbody = a });
				}
			touching = now;
		}
	}
}
