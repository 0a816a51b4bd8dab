/*
 * Main runs Start once, then passes each line from standard input to Run until input ends. Run
 * turns a verb and its words into pointer, frame, print or contact calls. Find and Print read the
 * current level through the LevelsController, which is looked up afresh on each use.
 */
using System;
using System.Linq;
using UnityEngine;

// Does the engine's part: loads "Loading" (which loads "Main"), then plays the host events read from standard input.
public static class Program
{
	public static void Main() {
		Start();
		string line;
		while ((line = Console.ReadLine()) != null) Run(line);
	}

	public static void Start() {
		MainScene.Register();
		Host.Load("Loading");
		Host.Frame();
	}

	static LevelsController Levels { get { return UnityEngine.Object.FindObjectOfType<LevelsController>(); } }

	// The named object, looked up in the current level first.
	public static GameObject Find(string name) {
		// Searches inactive children too and takes the first exact name match; only if none is
		// found does it fall back to GameObject.Find.
		Transform found = Levels.currentLevel.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == name);
		return found != null ? found.gameObject : GameObject.Find(name);
	}

	public static void Run(string line) {
		// A null separator array splits on whitespace, and RemoveEmptyEntries drops the gaps left
		// by repeated spaces.
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		// These are the words after the verb. For send, the last word is the message, so "send
		// Gate Reset" gives the name "Gate" and the message "Reset".
		string name = string.Join(" ", w.Skip(1).Take(w[0] == "send" ? w.Length - 2 : w.Length));
		try {
			switch (w[0]) {
				case "down": case "move": case "up":
					Host.Pointer(w[0], float.Parse(w[1]), float.Parse(w[2]));
					return;
				case "frames":
					Host.Frames(int.Parse(w[1]));
					return;
				case "print":
					Print();
					return;
				case "enter": case "exit": case "hit": case "send":
					if (w.Length < (w[0] == "send" ? 3 : 2)) break;
					GameObject target = Find(name);
					if (target == null) {
						Console.WriteLine("no object named " + name);
					} else if (w[0] == "send") {
						target.SendMessage(w[w.Length - 1]);
					} else {
						GameObject ball = Levels.currentLevel.ball;
						// The ball is moved onto the target before the message is sent, so it sits
						// where the contact happens.
						ball.transform.position = target.transform.position;
						string message = w[0] == "hit" ? "OnCollisionEnter2D" : w[0] == "enter" ? "OnTriggerEnter2D" : "OnTriggerExit2D";
						if (!Host.Contact(message, target, ball)) Console.WriteLine(name + ": no contact, a collider is off");
					}
					return;
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { }
		Console.WriteLine("not understood: " + line);
	}

	static void Print() {
		LevelController current = Levels.currentLevel;
		Console.WriteLine("level: " + current.name + " (index " + current.index + ", last shot " + current.latestCompletion + "), progress: " + GameState.progress
			+ ", throws: " + GameState.throwCount + ", three-star mode: " + (GameState.threeStarEnabled ? "on" : "off"));
		Console.WriteLine("states: " + string.Join(", ", Levels.levels.Select(l => l.sanitizedName + " " + l.state)));
		Console.WriteLine("achievements: " + string.Join(", ", Social.reported));
		Console.WriteLine("everyplay: " + (Everyplay.IsRecording() ? "recording" : "not recording") + "; "
			+ string.Join(", ", Everyplay.metadata.Select(m => m.Key + "=" + m.Value)));
	}
}
