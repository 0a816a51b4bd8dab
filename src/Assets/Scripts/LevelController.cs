/*
 * Holds one level's links to its ball, goal, touch input, recorder and collectables, plus its
 * saved and latest results. Setup wires the children together, and LevelsController calls Reset
 * and SetCurrent when the level becomes current. A shot goes through ShotStart and then one of
 * Completed, Perfect or ThreeStar. Each of these raises and saves the best state and starts a
 * short timer. When the timer runs out, Update calls ShotEnd to show the indicator, report
 * achievements, fire triggerables and stop recording.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class LevelController : MonoBehaviour {

	public int index;
	public GoalController goal;
	public LevelsController levels;
	public TouchController touchController;
	public EveryplayController everyplayController;
	public GameObject ball;

	public bool isSplash;
	public bool isLastLevel;
	public bool isActive;

	public CompletionIndicators completionIndicators;

	public LevelController previous;
	public LevelController next;

	public ShotRecorder shotRecorder;

	public Collectable[] collectables;
	public ButtonController[] buttons;
	public Teleporter[] portals;

	public Triggerable[] shotEndTriggerables;
	public Triggerable[] resetTriggerables;

	/// <summary>
	/// Best result so far, loaded from GameState in Reset. The completion methods only raise it,
	/// relying on the enum order their &lt; tests use, and ResetProgress clears it.
	/// </summary>
	private GameState.LevelStates _state;
	public GameState.LevelStates state { get {  return _state;  } }

	private bool _shotInProgress;
	public bool shotInProgress { get {  return _shotInProgress;  } }

	private Vector3 _ballStartPos;

	/// <summary>
	/// Result of the most recent completion, which can be lower than _state; ShotEnd picks this
	/// shot's indicator from it.
	/// </summary>
	private GameState.LevelStates _latestCompletion = GameState.LevelStates.Complete;
	public GameState.LevelStates latestCompletion { get {  return _latestCompletion;  } }

	private string _sanitizedName;

	private int _runningBounceCount;
	public int runningBounceCount { get { return _runningBounceCount;  } }

	private bool _shotEndTimerActive;
	private float _shotEndTimer;

	private int _throwCountAtLevelBegin;

	/// <summary>
	/// True when no collectable is untriggered, so an empty array counts as all collected.
	/// </summary>
	public bool gotAllCollectables {
		get {
			foreach(Collectable col in collectables) {
				if (!col.triggered) {
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Computed once and cached, e.g. "Level 3-A" becomes "Level3A"; this string is the key for
	/// GameState saves and for GetLevel(string).
	/// </summary>
	public string sanitizedName {
		get {
			if (_sanitizedName == null) {
				_sanitizedName = CleanString(this.name);
			}
			return _sanitizedName;
		}
	}

	public void Completed() {
		// A plain completion after a Perfect keeps Perfect saved, while _latestCompletion still
		// records this shot as Complete.
		if (_state < GameState.LevelStates.Complete) {
			_state = GameState.LevelStates.Complete;
		}
		GameState.SetProgress(index);
		Everyplay.SetMetadata("completion", " Completed");
		GameState.SaveLevel(sanitizedName, _state);
		_latestCompletion = GameState.LevelStates.Complete;
		StartShotEndTimer();
	}

	public void Perfect() {
		if (_state < GameState.LevelStates.Perfect) {
			_state = GameState.LevelStates.Perfect;
		}
		GameState.SetProgress(index);
		Everyplay.SetMetadata("completion", ", Perfect");
		GameState.SaveLevel(sanitizedName, _state);
		_latestCompletion = GameState.LevelStates.Perfect;
		StartShotEndTimer();
	}

	public void ThreeStar() {
		if (_state < GameState.LevelStates.ThreeStar) {
			_state = GameState.LevelStates.ThreeStar;
		}
		GameState.SetProgress(index);
		Everyplay.SetMetadata("completion", ", ★Amazing★");
		GameState.SaveLevel(sanitizedName, _state);
		_latestCompletion = GameState.LevelStates.ThreeStar;
		StartShotEndTimer();
	}

	/// <summary>
	/// The scan stops before the last entry of levels. Only the highest tier met by every scanned
	/// level is reported, so all ThreeStar gives getAmazingOnAll but not completeAll.
	/// </summary>
	private void ProcessAchievements() {
		if (index == levels.firstLevelIndex) {
			Achievements.Report(Achievements.completeLevelOne);
		}
		if (index == levels.firstLevelIndex + 45) {
			Achievements.Report(Achievements.halfWay);
		}

		bool allComplete = true;
		bool allPerfect = true;
		bool got3Star = true;
		for(int i = levels.firstLevelIndex; i < levels.levels.Length - 1; i++) {
			if (allComplete && 
			    levels.levels[i].state != GameState.LevelStates.Perfect &&
			    levels.levels[i].state != GameState.LevelStates.ThreeStar &&
			    levels.levels[i].state != GameState.LevelStates.Complete
			    ) {
				allComplete = false;
			}
			
			if (allPerfect &&
			    levels.levels[i].state != GameState.LevelStates.Perfect &&
			    levels.levels[i].state != GameState.LevelStates.ThreeStar
			    ) {
				allPerfect = false;	
			}

			if (got3Star && levels.levels[i].state != GameState.LevelStates.ThreeStar) {
				got3Star = false;
			}
		}
		
		if (got3Star) {
			Achievements.Report(Achievements.getAmazingOnAll);
		} else if (allPerfect) {
			Achievements.Report(Achievements.unlockAmazing);
			Achievements.Report(Achievements.perfectAll);
		} else if (allComplete) {
			Achievements.Report(Achievements.completeAll);
		}

		// Exactly one throw since SetCurrent counts as a hole in one; a zero count is excluded.
		if (!(GameState.throwCount == 0) && (GameState.throwCount == _throwCountAtLevelBegin + 1)) {
			Achievements.Report(Achievements.holeInOne);
		}
		if (_runningBounceCount >= 50) {
			Achievements.Report(Achievements.bounced50);
		}
	}

	public void IncrementBounceCount() {
		_runningBounceCount++;
	}

	public void SetCurrent() {
		_throwCountAtLevelBegin = GameState.throwCount;
	}

	/// <summary>
	/// Calling this again before it expires restarts the countdown, so ShotEnd runs once, timed
	/// from the latest completion.
	/// </summary>
	private void StartShotEndTimer() {
		//if shot isn't over on first trigger wait 
		_shotEndTimer = 0.72f;
		_shotEndTimerActive = true;	
	}

	private void Update() {
		if (_shotEndTimerActive) {
			_shotEndTimer -= Time.deltaTime;
			if (_shotEndTimer <= 0) {
				_shotEndTimerActive = false;
				ShotEnd();
			}
		}
	}

	/// <summary>
	/// Must run before Reset, ShotStart or ShotEnd, which use the references it fills. It needs a
	/// child named Ball with a BallBounceTrigger, plus GoalController and TouchController
	/// components among the children.
	/// </summary>
	public void Setup() {

		everyplayController = FindObjectOfType<EveryplayController>();
		shotRecorder = GetComponent<ShotRecorder>();
		shotRecorder.levelController = this;
		shotRecorder.ghost = FindObjectOfType<Ghost>();
		shotRecorder.throwTrajectory = FindObjectOfType<ThrowTrajectory>();

		ball = transform.FindChild("Ball").gameObject;
		ball.GetComponent<BallBounceTrigger>().levelController = this;


		goal = GetComponentInChildren<GoalController>();
		levels = FindObjectOfType<LevelsController>();
		goal.levels = levels;
		goal.level = this;
		goal.ball = ball.transform;

		touchController = GetComponentInChildren<TouchController>();
		touchController.goal = goal;
		touchController.ball = ball.transform;
		touchController.level = this;
		touchController.throwTrajectory = FindObjectOfType<ThrowTrajectory>();

		buttons = this.GetComponentsInChildren<ButtonController>();

		portals = this.GetComponentsInChildren<Teleporter>();

		completionIndicators = FindObjectOfType<CompletionIndicators>();
		collectables = GetComponentsInChildren<Collectable>();
		foreach(Collectable collectable in collectables) {
			collectable.audioPlayer = FindObjectOfType<AudioPlayer>();
		}
		goal.SetUp();

	}

	public void ResetProgress() {
		_state = GameState.LevelStates.None;
	}

	/// <summary>
	/// Reloads the saved state and parks the ball 1000 units to the right before resetting the goal
	/// and the triggerables. Collectables are shown and reset only when threeStarEnabled is set,
	/// and hidden otherwise.
	/// </summary>
	public void Reset() {
		_state = GameState.GetLevelState(sanitizedName);
		ball.transform.position = Vector3.right * 1000;
		completionIndicators.Hide();
		goal.Reset(false);
		completionIndicators.Hide();

		foreach(Triggerable t in resetTriggerables) {
			t.DoTrigger();
		}

		foreach(Collectable collectable in collectables) {
			if(GameState.threeStarEnabled) {
				collectable.gameObject.SetActive(true);
				collectable.Reset();
			} else {
				collectable.gameObject.SetActive(false);
			}
		}

	}

	private void Awake() {
		_ballStartPos = Vector3.left * 1000;
	}

	/// <summary>
	/// Awake has already set _ballStartPos, so each enable puts the ball at that local position and
	/// sleeps its Rigidbody2D.
	/// </summary>
	void OnEnable() {
		ball.transform.localPosition = _ballStartPos;
		ball.GetComponent<Rigidbody2D>().Sleep();
	}

	public void ShotStart() {

		_runningBounceCount = 0;
		// An unfinished shot is cancelled first, so its recording stops before a new one starts.
		if (_shotInProgress) {
			ShotCancel();
		}
		foreach(Collectable col in collectables) {
			col.Reset();
		}
		foreach(Teleporter portal in portals) {
			portal.Reset();
		}
		_shotInProgress = true;
		completionIndicators.Hide();
		everyplayController.StartRecording();
	}

	private void ShotCancel() {
		_shotInProgress = false;
		everyplayController.StopRecording();
	}

	public void ShotEnd() {

		_shotInProgress = false;

		if (_latestCompletion == GameState.LevelStates.Complete) {
			completionIndicators.ShowComplete(this);
		} else if(_latestCompletion == GameState.LevelStates.Perfect) {
			completionIndicators.ShowPerfect(this);
		} else if(_latestCompletion == GameState.LevelStates.ThreeStar) {
			completionIndicators.ShowThreeStar(this);
		}

		ProcessAchievements();

		for(int i = 0; i < shotEndTriggerables.Length; i++) {
			shotEndTriggerables[i].DoTrigger();
		}

		everyplayController.StopRecording();
		// The level number is one-based from the first playable level: index 5 with
		// firstLevelIndex 2 gives 4.
		Everyplay.SetMetadata("level", (index - levels.firstLevelIndex + 1));

	}

	/// <summary>
	/// Drops every character in the set and keeps the rest in order; a null argument throws at
	/// dirtyString.Length.
	/// </summary>
	public static string CleanString(string dirtyString) {
	    HashSet<char> removeChars = new HashSet<char>(" ?&^$#@!()+-,:;<>’'-_*");
	    StringBuilder result = new StringBuilder(dirtyString.Length);
	    foreach (char c in dirtyString)
	        if (!removeChars.Contains(c)) // prevent dirty chars
	            result.Append(c);
	    return result.ToString();
	}

}
