// Stand-in for the Unity 4 engine: the part that Unity itself plays. It keeps the scene, runs the
// frames (Awake, OnEnable, Start, Update, Invoke, coroutines, OnGUI for a layout and a repaint event),
// delivers messages, loads levels through the host's scene builder and takes the host's input. Time is
// simulated: it moves only when the host runs a frame. The public members are the host's side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine { public MonoBehaviour owner; public IEnumerator body; public object wait; public float until; public int frame; public bool done; }
		class Pending { public MonoBehaviour owner; public string method; public float due, rate; }

		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Action> nextFrame = new List<Action>();
		internal static readonly List<string> levels = new List<string>();
		internal static string pendingLevel;
		internal static float frameLength;
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Pending> invokes = new List<Pending>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static int frameCount;

		/// <summary>Every line that Debug.Log wrote.</summary>
		public static readonly List<string> Log = new List<string>();

		/// <summary>Builds the scene of a level by its name, as Unity loads a scene file.</summary>
		public static Action<string> SceneBuilder;

		/// <summary>Empties the scene and resets time, input, PlayerPrefs and the log.</summary>
		public static void Reset()
		{
			foreach (GameObject g in scene.ToList())
				Remove(g);
			routines.Clear();
			invokes.Clear();
			nextFrame.Clear();
			levels.Clear();
			Log.Clear();
			PlayerPrefs.DeleteAll();
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			Application.loadedLevelName = pendingLevel = null;
			Input.Clear();
		}

		/// <summary>A prefab: an object that is not in the scene, to be instantiated.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject prefab = new GameObject(name);
			scene.Remove(prefab);
			return prefab;
		}

		/// <summary>Loads a level now: every object that is not kept goes, the builder makes the new ones.</summary>
		public static void Load(string level)
		{
			foreach (GameObject g in scene.Where(g => !g.kept && g.transform.parent == null).ToList())
				Remove(g);
			if (!levels.Contains(level))
				levels.Add(level);
			Application.loadedLevelName = level;
			if (SceneBuilder != null)
				SceneBuilder(level);
			Awaken(scene.ToList());
		}

		public static void Press(KeyCode key) { Input.key = key; }
		public static void Click(Vector3 screenPoint) { Input.click = screenPoint; }
		public static void Touch(params Touch[] touches) { Input.touches = touches; }

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds * 30); i++)
				Frame();
		}

		public static void Frame(float seconds = 1f / 30)
		{
			frameCount++;
			frameLength = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			List<Action> posted = nextFrame.ToList();
			nextFrame.Clear();
			posted.ForEach(a => a());

			List<MonoBehaviour> live = Behaviours();
			Awaken(live.Select(b => b.gameObject).Distinct());
			foreach (MonoBehaviour b in live.Where(b => !b.started && Running(b)))
			{
				b.started = true;
				Call(b, "Start", null, false);
			}
			foreach (MonoBehaviour b in live.Where(Running))
				Call(b, "Update", null, false);
			foreach (Pending p in invokes.ToList())
				if (Time.time >= p.due && invokes.Contains(p))
				{
					if (p.rate < 0) invokes.Remove(p);
					else p.due += p.rate;
					Call(p.owner, p.method, null, false);
				}
			foreach (Routine r in routines.ToList())
				if (!r.done && !r.owner.gameObject.destroyed && Ready(r))
					Step(r);
			foreach (EventType type in new[] { EventType.Layout, EventType.Repaint })
			{
				Event.current.type = type;
				foreach (MonoBehaviour b in Behaviours())
					Call(b, "OnGUI", null, false);
			}
			routines.RemoveAll(r => r.done || r.owner.gameObject.destroyed);
			Input.Clear();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
		}

		internal static List<GameObject> Live()
		{
			return scene.Where(g => g.active).ToList();
		}

		static List<MonoBehaviour> Behaviours()
		{
			return Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
		}

		static bool Running(MonoBehaviour b)
		{
			return b.enabled && b.gameObject.active;
		}

		static void Awaken(IEnumerable<GameObject> objects)
		{
			foreach (GameObject g in objects)
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
				{
					b.awoken = true;
					Call(b, "Awake", null, false);
					Call(b, "OnEnable", null, false);
				}
		}

		internal static void Remove(GameObject g)
		{
			if (g == null || g.destroyed)
				return;
			g.destroyed = true;
			foreach (Transform child in g.transform.children.ToList())
				Remove(child.gameObject);
			g.transform.parent = null;
			scene.Remove(g);
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => b.awoken))
				Call(b, "OnDisable", null, false);
			invokes.RemoveAll(p => p.owner.gameObject == g);
		}

		/// <summary>A copy of a prefab in the scene: its components with their public fields, where a
		/// reference to the prefab or one of its components points at the copy's.</summary>
		internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = new GameObject(original.name + "(Clone)");
			clone.tag = original.tag;
			clone.activeSelf = original.activeSelf;
			Dictionary<object, object> copies = new Dictionary<object, object> { { original, clone } };
			copies[original.transform] = clone.transform;
			foreach (Component c in original.components.Skip(1))
				copies[c] = clone.AddComponent(c.GetType());
			foreach (KeyValuePair<object, object> pair in copies.Where(p => p.Key is Component).ToList())
				foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					object value = field.GetValue(pair.Key);
					field.SetValue(pair.Value, value != null && copies.ContainsKey(value) ? copies[value] : value);
				}
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Awaken(new[] { clone });
			return clone;
		}

		/// <summary>Calls a script's method by name, public or not; one that returns IEnumerator runs
		/// as a coroutine. False when the script has no such method.</summary>
		internal static bool Call(MonoBehaviour b, string name, object value, bool hasValue)
		{
			(Type, string, bool) key = (b.GetType(), name, hasValue);
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1)
						.OrderBy(m => m.GetParameters().Length == (hasValue ? 1 : 0) ? 0 : 1).FirstOrDefault();
				methods[key] = method;
			}
			if (method == null)
				return false;
			object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
			object result = method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
			if (result is IEnumerator)
				StartCoroutine(b, (IEnumerator)result);
			return true;
		}

		internal static void Send(GameObject g, string name, object value, bool hasValue)
		{
			bool received = false;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
				received |= Call(b, name, value, hasValue);
			if (!received)
				Debug.Log("SendMessage " + name + " has no receiver!");
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine routine = new Routine { owner = owner, body = body };
			routines.Add(routine);
			Step(routine);
		}

		internal static void Invoke(MonoBehaviour owner, string method, float delay, float rate)
		{
			invokes.Add(new Pending { owner = owner, method = method, due = Time.time + delay, rate = rate });
		}

		static void Step(Routine r)
		{
			if (!r.body.MoveNext())
			{
				r.done = true;
				return;
			}
			r.wait = r.body.Current;
			r.frame = frameCount;
			if (r.wait is WaitForSeconds)
				r.until = Time.time + ((WaitForSeconds)r.wait).seconds;
		}

		static bool Ready(Routine r)
		{
			if (r.wait is WaitForSeconds)
				return Time.time >= r.until - 1e-4f;
			if (r.wait is WWW)
				return ((WWW)r.wait).isDone;
			return frameCount > r.frame;
		}
	}
}
