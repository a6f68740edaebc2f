using UnityEngine;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example on a new profile and types its commands; returns what the last show shows.
/// </summary>
static class Play {

	public static string Start (params string[] commands) {
		Scenes.Start();
		return Run(commands);
	}

	public static string Run (params string[] commands) {
		string shown = null;
		foreach (string command in commands)
			shown = Program.Run(command) ?? shown;
		return shown;
	}

	// The key pressed once a frame, that many times.
	public static void Press (string key, int times) {
		for (int i = 0; i < times; i ++)
			Run("key " + key, "frames 1");
	}

	public static T Get<T> (string name) {
		return GameObject.Find(name).GetComponent<T>();
	}
}
