/*
 * Runs one level's goal. GoalTrigger calls Complete when the ball enters, and ImperfectTrigger
 * calls SetImperfect when the ball hits a lid; together these decide which rating is recorded and
 * which flag and sound play. Update eases two indicator blends on the indicator material and
 * drives the lid state machine, rotating both lids along curves between their scene angles and 0.
 * Complete starts the lids closing, and OpenDoors opens them again. Reset clears the shot state
 * and applies the flags once more in LateUpdate.
 */
using UnityEngine;

public class GoalController : MonoBehaviour
{
	public LevelsController levels;

	public LevelController level; // which level is this attached to?
	public BoxCollider2D hitArea;

	public Transform lLid;
	public Transform rLid;
	public Transform ball;
	
	public Animator completeAnimation;
	public Animator perfectAnimation;
	public Animator threeStarAnimation;
	
	public Transform completeOffset;
	public Transform perfectOffset;
	public Transform countOffset;
	
	public GeometricParticleEmitter particles;

	public MeshRenderer indicatorRenderer;

	/// <summary>
	/// The lids' current position. Update moves it toward _targetDoorState through Opening or
	/// Closing.
	/// </summary>
	private DoorStates _doorState = DoorStates.Open;
	
	enum DoorStates
	{
		Open,
		Closed,
		Opening,
		Closing
	}
	
	/// <summary>
	/// Any lid hit during a shot clears this, and Complete and Reset set it back to true.
	/// </summary>
	private bool _isPerfectShot = true;

	private Rigidbody2D _ballRigidBody;
	private Collider2D _ballCollider;
	
	public AnimationCurve lidOpen;
	public AnimationCurve lidClose;

	public float doorAnimationSpeed = 1.0f;
	private DoorStates _targetDoorState = DoorStates.Open;
	/// <summary>
	/// Time.time when the current lid animation began. Progress is elapsed time divided by
	/// doorAnimationSpeed.
	/// </summary>
	private float _doorAnimationChunkStart = 0;

	private float _lLidAngle = 0;
	private float _rLidAngle = 0;

	private float _flagAngle = 0;

	private bool _nextTimerOn = false;
	private float _nextTimer = 0;
	
	public TextMesh textMesh;

	public AudioPlayer audioPlayer;

	private Material _indicatorMaterial;
	private float _indicatorCompleteValue = 0;
	private float _indicatorCompleteTargetValue = 0;
	
	private float _indicatorThreeStarValue = 0;
	private float _indicatorThreeStarTargetValue = 0;

	public Color greyText;
	public Color blueText;
	
	void Start ()
	{
		_ballRigidBody = ball.GetComponent<Rigidbody2D>();
		_ballCollider = ball.GetComponent<Collider2D>();
		
		_lLidAngle = lLid.localEulerAngles.z;
		_rLidAngle = rLid.localEulerAngles.z;
		
		_indicatorMaterial = indicatorRenderer.material;
		
		// localEulerAngles reports 0 to 360, so a lid set to 330 is stored as -30. The animation
		// then turns the short way to 0 instead of nearly a full turn.
		if (_lLidAngle > 0) {
			_lLidAngle -= 360;
		}

		if (_rLidAngle > 0) {
			_rLidAngle -= 360;
		}
		
		perfectAnimation.SetBool("flag up", false);
		completeAnimation.SetBool("flag up", false);
		
		// Reset already ran in Awake. Running it again here, after the ball and material are
		// cached, re-applies the flags.
		Reset ();
	}

	void Awake () {
		Reset (true);
	}
	
	void Update () {

		// Closes 30 percent of the remaining gap each frame, so how fast it settles depends on
		// frame rate, not time.
		_indicatorCompleteValue = Mathf.Lerp(_indicatorCompleteValue, _indicatorCompleteTargetValue,0.3f);
		_indicatorMaterial.SetFloat("_CompleteBlend", _indicatorCompleteValue);


 		// Only the goal of the current level follows its collectable state; other goals keep their
 		// last target.
 		if (level == levels.currentLevel) {
			if (level.gotAllCollectables) {
				_indicatorThreeStarTargetValue = 1f;
			} else {
				_indicatorThreeStarTargetValue = 0f;
			}
		}
		_indicatorThreeStarValue = Mathf.Lerp(_indicatorThreeStarValue, _indicatorThreeStarTargetValue,0.2f);
		_indicatorMaterial.SetFloat("_ThreeStarBlend", _indicatorThreeStarValue);
		

		if (_nextTimerOn) {
			_nextTimer -= Time.deltaTime;
			if (_nextTimer < 0) {
				level.ShotEnd();
				_nextTimerOn = false;
				return;
			}
		}

		// A new target only starts an animation from a resting state. A request made mid-animation
		// is picked up once that animation ends.
		if (_doorState == DoorStates.Closed) {
			if (_targetDoorState == DoorStates.Open) {
				_doorAnimationChunkStart = Time.time;
				_doorState = DoorStates.Opening;
			}
		} else if (_doorState == DoorStates.Open) {
			if (_targetDoorState == DoorStates.Closed) {
				audioPlayer.doorsClose.Play();
				
				_doorAnimationChunkStart = Time.time;
				_doorState = DoorStates.Closing;
			}
		}

		float lLidAngle = _lLidAngle;
		float rLidAngle = _rLidAngle;
		
		// Closing maps the elapsed fraction through lidOpen and moves each lid from its open angle
		// to 0. When time runs out, the lids snap to 0, the state becomes Closed and the particle
		// fan fires.
		if (_doorState == DoorStates.Closing) {
			if (Time.time < _doorAnimationChunkStart + doorAnimationSpeed) {
				float t = lidOpen.Evaluate((Time.time - _doorAnimationChunkStart) / doorAnimationSpeed);
				lLidAngle = LerpOutOfRange(_lLidAngle, 0, t);
				rLidAngle = LerpOutOfRange(_rLidAngle, 0, t);
				
				lLid.transform.localEulerAngles = new Vector3(0, 180.0f, lLidAngle);
				rLid.transform.localEulerAngles = new Vector3(0, 0, rLidAngle);
				
			} else {
				lLid.transform.localEulerAngles = new Vector3(0, 180.0f, 0);
				rLid.transform.localEulerAngles = new Vector3(0, 0, 0);
				
				_doorState = DoorStates.Closed;
				
				particles.Emit();
			}
		}
		
		// Opening runs the reverse with lidClose, from 0 back to the stored angles, then snaps to
		// those angles exactly.
		if (_doorState == DoorStates.Opening) {
			if (Time.time < _doorAnimationChunkStart + doorAnimationSpeed) {
				float t = lidClose.Evaluate((Time.time - _doorAnimationChunkStart) / doorAnimationSpeed);
				lLidAngle = LerpOutOfRange(0, _lLidAngle, t);
				rLidAngle = LerpOutOfRange(0, _rLidAngle, t);
				
				lLid.transform.localEulerAngles = new Vector3(0, 180.0f, lLidAngle);
				rLid.transform.localEulerAngles = new Vector3(0, 0, rLidAngle);
				
			} else {
				lLid.transform.localEulerAngles = new Vector3(0, 180.0f, _lLidAngle);
				rLid.transform.localEulerAngles = new Vector3(0, 0, _rLidAngle);
				
				_doorState = DoorStates.Open;
			}
		}
	}
		
	/// <summary>
	/// A perfect shot with all collectables rates ThreeStar, a perfect shot alone rates Perfect,
	/// and anything else rates Completed.
	/// </summary>
	public void Complete () {

		if (_isPerfectShot && level.gotAllCollectables) {
			level.ThreeStar ();
		} else if (_isPerfectShot) {
			level.Perfect();
		} else {
			level.Completed();
		}
		
		SetFlags (true);
		
		// The lids start closing on the next Update.
		_targetDoorState = DoorStates.Closed;
		
		_isPerfectShot = true;
		_lidBounces = 0;
		
		// Freezes the ball, turns off its collider and moves it 1000 units to the right, so it
		// leaves the goal and cannot enter the trigger again.
		_ballRigidBody.isKinematic = true;	
		
	    _ballRigidBody.velocity = Vector3.zero;	

		_ballCollider.enabled = false;
		
		ball.position = Vector3.right * 1000;
	}

	/// <summary>
	/// Raises at most one of the three flags, chosen by level.state, and lowers all of them when
	/// latestCompletion is None. The sound follows latestCompletion and is skipped for None.
	/// </summary>
	public void SetFlags (bool playAudio = true) {

		if (level.latestCompletion == GameState.LevelStates.None) {
			completeAnimation.SetBool("flag up",false);
			perfectAnimation.SetBool("flag up",false);
			threeStarAnimation.SetBool("flag up", false);

		} else if (level.state == GameState.LevelStates.Complete) {
// get the level complete flag animation going, 				

			completeAnimation.SetBool("flag up",true);
			perfectAnimation.SetBool("flag up",false);
			threeStarAnimation.SetBool("flag up", false);
			
		} else if (level.state == GameState.LevelStates.Perfect) {

			completeAnimation.SetBool("flag up",false);
			perfectAnimation.SetBool("flag up",true);
			threeStarAnimation.SetBool("flag up", false);
			
		} else if (level.state == GameState.LevelStates.ThreeStar) {

			completeAnimation.SetBool("flag up",false);
			perfectAnimation.SetBool("flag up",false);
			threeStarAnimation.SetBool("flag up", true);
			
		}
				
		if (playAudio) {
			switch (level.latestCompletion) {
			case GameState.LevelStates.Complete:
				audioPlayer.complete.Play();
				break;
			case GameState.LevelStates.Perfect:
				audioPlayer.perfect.Play();
				break;
			case GameState.LevelStates.ThreeStar:
				audioPlayer.threeStar.Play();
				break;
			}
		}
	}

	/// <summary>
	/// Starts a new shot. The shot is perfect again, lid bounce sounds restart from the first one,
	/// and the ball is put to sleep.
	/// </summary>
	public void Reset (bool indicator = true) {
				
		_isPerfectShot = true;
		
		_lidBounces = 0;

		ball.GetComponent<Rigidbody2D>().Sleep();

		// LateUpdate runs after every Update, so flags applied there reflect any level state
		// changed during this frame's updates.
		_resetFlags = true;
		
		// If the complete indicator was on, the three-star indicator drops to 0 at once instead of
		// easing down.
		if (_indicatorCompleteTargetValue == 1) {
			_indicatorThreeStarTargetValue = 0f;
			_indicatorThreeStarValue = 0f;
		}

		if (indicator) {
				_indicatorCompleteTargetValue = 0f;
		}

		SetFlags(false);
	}
	
	bool _resetFlags = false;
	
	void LateUpdate () {
		
		if (_resetFlags) {
			SetFlags (false);
			_resetFlags = false;
		}
	}
	
	public void OpenDoors () {
		_targetDoorState = DoorStates.Open;
	}
		
		
	/// <summary>
	/// Each lid hit marks the shot imperfect, turns on the complete indicator and plays the next
	/// bounce sound in order. Once every sound in audioPlayer.lidBounces has played, later hits are
	/// silent until Reset or Complete.
	/// </summary>
	public void SetImperfect () {
		_isPerfectShot = false;
		
		_indicatorCompleteTargetValue = 1f;
		
		if (_lidBounces < audioPlayer.lidBounces.Length) {
			audioPlayer.lidBounces[_lidBounces].Play ();
			
			_lidBounces ++;	
		}
	}
	
	/// <summary>
	/// Unclamped interpolation, so curve values outside 0 to 1 overshoot the end angles. For
	/// example, Low -30, High 0 and T 1.1 give -30 + 1.1 × 30 = 3.
	/// </summary>
	public float LerpOutOfRange(float Low, float High, float T)
	{
	    float range = High - Low;
	    return Low + T * range;
	}
	
	int _lidBounces = 0;

	public void SetUp () {
		// Shows the level's index minus 1 as its number.
		textMesh.text = string.Empty + (level.index-1);
	}
}
