// Stand-ins for services the game calls: Unity's Social (the platform's sign-in and achievements service),
// UnityEvent, and the Everyplay game-video recording SDK. None records, signs in or reports anywhere:
// each keeps what it is told, so that a run can read it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Social
	{
		public class LocalUser
		{
			public bool authenticated;
			public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }
		}

		public static LocalUser localUser = new LocalUser();
		public static List<string> reported = new List<string>();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			if (localUser.authenticated && progress >= 100 && !reported.Contains(achievementID)) reported.Add(achievementID);
			callback(localUser.authenticated);
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		event UnityAction _listeners;
		public void AddListener(UnityAction call) { _listeners += call; }
		public void Invoke() { if (_listeners != null) _listeners(); }
	}
}

public static class Everyplay
{
	static bool _recording;
	public static Dictionary<string, object> metadata = new Dictionary<string, object>();
	public static bool IsRecording() { return _recording; }
	public static void StartRecording() { _recording = true; }
	public static void StopRecording() { _recording = false; }
	public static void SetMetadata(string key, object value) { metadata[key] = value; }
	internal static void Clear() { _recording = false; metadata.Clear(); }
}
