using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the example does, with a save folder of its own, and fails on any script exception.
public abstract class GameTest : IDisposable
{
	protected readonly string saves = Path.Combine(Path.GetTempPath(), "trickshot-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest() {
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saves);
		Start();
	}

	protected static void Start() {
		Host.Reset();
		GameState.levelSelectIsVisible = false;
		Program.Start();
		Run("frames 60");
	}

	protected static void Run(params string[] lines) {
		foreach (string line in lines) Program.Run(line);
	}

	protected static LevelsController Levels { get { return UnityEngine.Object.FindObjectOfType<LevelsController>(); } }
	protected static LevelController Level { get { return Levels.currentLevel; } }
	protected static T Get<T>(string name) { return Program.Find(name).GetComponent<T>(); }

	protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f) {
		Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + ", got " + actual);
	}

	protected static void GoTo(string name) {
		Levels.GoToLevel(name);
		Run("frames 60");
	}

	// Press at the pad's centre (360, 320), drag by (dx, dy) pixels, release, and let the ball fly.
	protected static void Shoot(int dx = 0, int dy = -64) {
		Run("down 360 320", "move " + (360 + dx) + " " + (320 + dy), "up " + (360 + dx) + " " + (320 + dy), "frames 5");
	}

	protected static void Finish(params string[] contacts) {
		Shoot();
		Run(contacts);
		Run("enter GoalTrigger", "frames 60");
	}

	// Saves a state for every playable level and resets the levels so that they read it.
	protected static void SaveStates(Func<LevelController, GameState.LevelStates> state) {
		foreach (LevelController level in Levels.levels.Skip(2)) {
			GameState.SaveLevel(level.sanitizedName, state(level));
			level.Reset();
		}
	}

	public void Dispose() {
		Assert.Empty(Host.exceptions);
		Directory.Delete(saves, true);
	}
}
