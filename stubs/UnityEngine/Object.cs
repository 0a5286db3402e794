// Stand-in for the Unity 4 engine (UnityEngine): scene objects, components and the scripts' base
// class, with the Unity 4 names that the scripts use. Only the members that the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>Removes a scene object with its children; null is ignored.</summary>
		public static void Destroy(Object obj)
		{
			// Unlike Unity, which removes a destroyed object only at the end of the frame and also
			// destroys a component passed to it, this stub removes a GameObject at once and
			// ignores any other Object.
			if (obj is GameObject)
				Engine.Remove((GameObject)obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject kept = target is Component ? ((Component)target).gameObject : (GameObject)target;
			kept.kept = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned here; Unity also instantiates a component, copying
			// its object and returning the copied component.
			return Engine.Clone((GameObject)original, position, rotation);
		}

		/// <summary>The components of active objects, in an array of the asked element type.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			Component[] found = Engine.Live().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
			Array typed = Array.CreateInstance(type, found.Length);
			found.CopyTo(typed, 0);
			return (Object[])typed;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true, kept, destroyed;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		/// <summary>Reads as active in the hierarchy; sets the object's own state (Unity 4).</summary>
		public bool active
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.active); }
			set { activeSelf = value; }
		}

		public void SetActiveRecursively(bool state)
		{
			activeSelf = state;
			foreach (Transform child in transform.children)
				child.gameObject.SetActiveRecursively(state);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			// Unity calls Awake and OnEnable inside AddComponent on an active object; this stub
			// leaves them to Engine, which calls them when it loads a level, clones a prefab or
			// runs the next frame.
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

		public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true); }

		/// <summary>An active object by name, or by a path such as "Parent/Child".</summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			GameObject found = Engine.Live().FirstOrDefault(g => g.name == path[0]);
			for (int i = 1; i < path.Length && found != null; i++)
				found = found.transform.children.Select(t => t.gameObject).FirstOrDefault(g => g.name == path[i] && g.active);
			return found;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.Live().Where(g => g.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public ConstantForce constantForce { get { return GetComponent<ConstantForce>(); } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public bool active { get { return gameObject.active; } set { gameObject.active = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Invoke(this, methodName, time, repeatRate); }
		public static void print(object message) { Debug.Log(message); }
	}
}
