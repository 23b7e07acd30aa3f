// Stand-in for the Unity engine's scene objects: game objects, their components and the scripts'
// base class. Only the members that src/ calls, plus the message sending through which the host
// delivers OnClick (NGUI) and OnTriggerEnter/OnTriggerExit (physics). Plain state otherwise.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject
	{
		public string name;
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		internal bool ended;
		private bool active = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			EngineLoop.objects.Add (this);
		}

		public bool activeSelf { get { return active; } }

		public void SetActive (bool value)
		{
			active = value;
		}

		/// <summary>
		/// Adds the component and, for a script, calls its Awake at once.
		/// </summary>
		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			if (component is MonoBehaviour) {
				EngineLoop.Call (component, "Awake");
			}
			return component;
		}

		public T GetComponent<T> () where T : Component
		{
			foreach (Component component in components) {
				if (component is T) {
					return (T)component;
				}
			}
			return null;
		}

		/// <summary>
		/// Calls the named method on every script of this object that has one.
		/// </summary>
		public void SendMessage (string methodName, object value = null)
		{
			foreach (Component component in components.ToArray ()) {
				if (component is MonoBehaviour) {
					EngineLoop.Call (component, methodName, value);
				}
			}
		}
	}

	public class Component
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public string tag {
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = new Quaternion (0, 0, 0, 1);

		/// <summary>
		/// Turns the forward (z) axis towards the target, keeping the y axis towards world up.
		/// </summary>
		public void LookAt (Transform target)
		{
			rotation = Quaternion.LookRotation (target.position - position);
		}
	}

	public class Collider : Component
	{
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Renderer : Component
	{
		public Material[] materials = new Material[0];
	}

	public class Material
	{
		public int renderQueue;
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody> (); } }

		public Renderer renderer { get { return gameObject.GetComponent<Renderer> (); } }

		public static void print (object message)
		{
			Console.WriteLine (message);
		}
	}
}
