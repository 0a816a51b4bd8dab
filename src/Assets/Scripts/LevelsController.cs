/*
 * Owns the ordered level list and the current level. Populate indexes the children, stacks them 8
 * units apart downward and links previous and next. Init resets every level and restores the saved
 * current level. GoToLevel, Next and Previous persist the new level's name, reset it and make it
 * current, and LevelCameraSwitcher follows currentLevel.
 */
using UnityEngine;

public class LevelsController : MonoBehaviour {

	public LevelController[] levels;
	public LevelCameraSwitcher CameraSwitcher;
	public ButtonPress buttonNext;
	public ButtonPress buttonPrevious;
	public Transform LockedLevelIcon;


	LevelController _currentLevel;
	public LevelController currentLevel { get { return _currentLevel; } }


	float _levelHeight = 8;
	/// <summary>
	/// Entries below this index are left out of level select and the achievement scan.
	/// </summary>
	private int _firstLevelIndex = 2;
	public int firstLevelIndex { get { return _firstLevelIndex; } }

	private int _demoLevelIndex = 1;

	public LevelController firstLevel {
		get{
			return levels[_firstLevelIndex];
		}
	}

	public LevelController lastLevel {
		get {
			return levels[levels.Length - 1];
		}
	}
		
	public void GoToLevel(string name, bool animate = true) {
		GoToLevel(GetLevel(name), animate);
	}

	public void GoToLevel(LevelController level, bool animate = true) {

		// Once the last level has any saved state and three-star mode is off, every jump goes to
		// the demo level instead.
		if(lastLevel.state != GameState.LevelStates.None && !GameState.threeStarEnabled) {
			level = levels[_demoLevelIndex];
		}

		GameState.SetCurrentLevel(level.sanitizedName);

		SetLockedLevelIndicatorPos();

		_currentLevel = level;

		_currentLevel.Reset();
		_currentLevel.SetCurrent();
		_currentLevel.isActive = true;
	}

	public void SetLockedLevelIndicatorPos() {
		// Places the lock icon at the level just past progress, e.g. progress 5 gives y = -48,
		// level 6's position. Below firstLevelIndex it sits at -16.
		if (GameState.progress < _firstLevelIndex) {
			LockedLevelIcon.position = Vector3.down * _levelHeight * _firstLevelIndex;
		} else {
			LockedLevelIcon.position = Vector3.down * _levelHeight * (GameState.progress + 1);
		}
	}

	public void Next(bool animate = true) {
		if(currentLevel.next != null) {
			GoToLevel(currentLevel.next, animate);
		}
	}

	public void Previous(bool animate = true) {
		if(currentLevel.previous != null) {
			GoToLevel(currentLevel.previous, animate);
		}
	}

	/// <summary>
	/// Linear search returning null when no name matches, so callers of GoToLevel(string) must pass
	/// an existing name.
	/// </summary>
	public LevelController GetLevel(string name) {
		foreach(LevelController child in levels) {
			if (child.sanitizedName == name) {
				return child;
			}
		}
		return null;
	}

	public LevelController GetLevel(int index) {
		foreach(LevelController child in levels) {
			if (child.index == index) {
				return child;
			}
		}
		return null;
	}


	public void Populate() {
		levels = new LevelController[transform.childCount];
		for(int i = 0; i < transform.childCount; i++) {
			levels[i] = transform.GetChild(i).GetComponent<LevelController>();
			// Stops at the first child without a LevelController, leaving the later array slots
			// null.
			if (levels[i] == null) {
				Debug.LogWarning("No LevelController attached");
				return;
			}
			levels[i].index = i;
			levels[i].transform.position = new Vector3(0, -_levelHeight * i, 0);
			if(i == 0) {
				levels[i].isSplash = true;
			} else {
				levels[i].isSplash = false;
				levels[i].previous = levels[i - 1];
			}

			if (i < transform.childCount - 1) {
				levels[i].next = transform.GetChild(i + 1).GetComponent<LevelController>();
				levels[i].isLastLevel = false;
			} else {
				// The last level wraps to index 1, skipping the splash at 0.
				levels[i].next = levels[1];
				levels[i].isLastLevel = true;
			}
		}
	}

	public void Init() {

		foreach(LevelController lvlCtrl in FindObjectsOfType<LevelController>() ) {
			lvlCtrl.Reset();
			lvlCtrl.goal.SetFlags(false);
		}

		// Falls back to the splash level when the saved name matches no level.
		_currentLevel = GetLevel(GameState.currentLevel);
		if (_currentLevel == null) {
			_currentLevel = levels[0];
		}
		GoToLevel(_currentLevel, false);
	}

	public void ClearSaveData() {
		PlayerPrefs.DeleteAll();
		GameState.Init();
	}

	void Update () {
	
	}
}
