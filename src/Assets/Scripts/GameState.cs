/*
 * Static store of player progress mirrored into PlayerPrefs. Init loads the current level name,
 * the highest progress index, the throw count and the three-star flag into static fields, and each
 * setter updates its field and writes the matching key. Per-level results are kept under the
 * level's own name as the integer value of a LevelStates member. Init must run before the fields
 * are read, or they hold their defaults.
 */
using UnityEngine;

public class GameState {
	
	public static string currentLevel;
	public static int progress;
	
	public static bool levelSelectIsVisible = false;

	public static bool threeStarEnabled;
	
	public static int throwCount;
	
	/// <summary>
	/// Saved as ints 0 to 3 by SaveLevel, and a key that was never written reads back as 0, which
	/// is None.
	/// </summary>
	public enum LevelStates {
		None,
		Complete,
		Perfect,
		ThreeStar
	}
	
	public static void Init () {
		currentLevel = PlayerPrefs.GetString("CurrentLevel",null);
		
		progress = PlayerPrefs.GetInt("Progress",0);
		
		throwCount = PlayerPrefs.GetInt("throwCount",0);
		
		threeStarEnabled = ThreeStarEnabled();
	}

	public static void SetCurrentLevel (string name) {
		currentLevel = name;
		
		PlayerPrefs.SetString("CurrentLevel", name);
	}
	
	/// <summary>
	/// Progress only rises: with progress 4, SetProgress(3) changes nothing, while SetProgress(6)
	/// stores 6 in both the field and PlayerPrefs.
	/// </summary>
	public static void SetProgress (int index) {
		if (index > progress) {
			progress = index;
			
			PlayerPrefs.SetInt("Progress", index);
		}
	}


	
	public static LevelStates GetLevelState (string name) {
		return (LevelStates)PlayerPrefs.GetInt(name,0);
	}

	
	public static void SaveLevel (string name, LevelStates levelState) {
		PlayerPrefs.SetInt(name, (int)levelState);
	}

	/// <summary>
	/// Any stored value other than 0 counts as enabled.
	/// </summary>
	public static bool ThreeStarEnabled() {
		int enableCheck = PlayerPrefs.GetInt("threeStarEnabled", 0);
		if (enableCheck == 0){
			return false;
		}
		return true;
	}

	public static void SetThreeStarEnabled(bool value) {
		int newValue = 0;
		if (value) {
			newValue = 1;
		}
		PlayerPrefs.SetInt ("threeStarEnabled", newValue);
		threeStarEnabled = value;
	}

	/// <summary>
	/// Saves after every throw. An achievement is reported only on the throw that makes the count
	/// exactly 1000 or exactly 10000.
	/// </summary>
	public static void IncrementThrowCount () {
		throwCount ++;
		PlayerPrefs.SetInt ("throwCount", throwCount);
		if (throwCount == 1000) {
			// report achievement!
			Achievements.Report(Achievements.fired1K);
		} else if (throwCount == 10000) {
			// report achievement!
			Achievements.Report(Achievements.fired10K);
		}
	}
}
