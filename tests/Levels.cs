using System;
using System.IO;
using UnityEngine;
using Xunit;

//the scripts and the stand-ins keep static state
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Stands for the engine between tests: each test starts from a fresh level.
/// </summary>
static class Levels
{
	public static void Load (string name)
	{
		Time.timeScale = 1;
		AudioListener.volume = 1;
		toggleAudio.isMuted = false;
		smallInVolume.numberOfCrates = 0;
		smallInVolume.canReset = false;
		Application.LoadLevel (name);
	}

	public static void Steps (int frames, float seconds)
	{
		for (int i = 0; i < frames; i++) {
			EngineLoop.Step (seconds);
		}
	}

	public static Collider Crate (string tag)
	{
		GameObject crate = new GameObject (tag);
		crate.tag = tag;
		return crate.AddComponent<Collider> ();
	}

	//what the stand-ins write while the action runs
	public static string Output (Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		try {
			action ();
		} finally {
			Console.SetOut (console);
		}
		return output.ToString ();
	}
}
