// Stand-in for the Unity engine's player: its frame loop, time, audio listener, level loading and
// the hosting web page. The scene files are not here: whoever stands for a scene makes its objects.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The engine's frame loop over the objects of the current scene.
	/// </summary>
	public static class EngineLoop
	{
		public static readonly List<GameObject> objects = new List<GameObject> ();

		/// <summary>
		/// One frame: Start on each script not yet started, then Update on each script, of every
		/// active object, with Time.deltaTime the frame's seconds scaled by Time.timeScale.
		/// </summary>
		public static void Step (float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			foreach (string method in new string[]{"Start", "Update"}) {
				foreach (GameObject gameObject in objects.ToArray ()) {
					foreach (Component component in gameObject.components.ToArray ()) {
						MonoBehaviour behaviour = component as MonoBehaviour;
						if (behaviour == null || gameObject.ended || !gameObject.activeSelf) {
							continue;
						}
						if (method == "Update" || !behaviour.started) {
							behaviour.started = true;
							Call (behaviour, method);
						}
					}
				}
			}
		}

		internal static void Call (Component component, string method, object value = null)
		{
			MethodInfo info = component.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info != null) {
				info.Invoke (component, info.GetParameters ().Length == 0 ? null : new object[]{value});
			}
		}

		/// <summary>
		/// Ends every object of the current scene.
		/// </summary>
		internal static void EndScene ()
		{
			foreach (GameObject gameObject in objects) {
				gameObject.ended = true;
			}
			objects.Clear ();
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class Application
	{
		public static string loadedLevelName = "";

		public static void LoadLevel (string name)
		{
			EngineLoop.EndScene ();
			loadedLevelName = name;
			Console.WriteLine ("Loaded level " + name);
		}

		/// <summary>
		/// The hosting web page isn't here: the script it would run is written out instead.
		/// </summary>
		public static void ExternalEval (string script)
		{
			Console.WriteLine ("ExternalEval: " + script);
		}
	}

	[AttributeUsage (AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu (string menuName)
		{
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}
}
