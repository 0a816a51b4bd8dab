using System.Linq;
using UnityEngine;
using Xunit;
using States = GameState.LevelStates;

// Loading, start-up, and playing a level: aim, shoot, goal, lids, collectables, switches, portals, pit, bounces, replay.
public class PlayTests : GameTest
{
	static Rigidbody2D Ball { get { return Level.ball.GetComponent<Rigidbody2D>(); } }
	static AudioPlayer Audio { get { return Object.FindObjectOfType<AudioPlayer>(); } }

	[Fact]
	public void LoadingLoadsMainOnce() {
		Host.Reset();
		Program.Start();
		LevelsController main = Levels;
		Assert.NotNull(main);
		Assert.Null(Object.FindObjectOfType<LoadingController>());
		Run("frames 3");
		Assert.Same(main, Levels);
	}

	[Fact]
	public void StartUpLaysOutTheLevelsAndASecondStartResumes() {
		LevelController[] levels = Levels.levels;
		Assert.Equal(6, levels.Length);
		for (int i = 0; i < levels.Length; i++) {
			Assert.Equal(i, levels[i].index);
			Assert.Equal(-8f * i, levels[i].transform.position.y);
			Assert.Equal(i == 0, levels[i].isSplash);
			Assert.Equal(i == 5, levels[i].isLastLevel);
			Assert.Same(i > 0 ? levels[i - 1] : null, levels[i].previous);
			Assert.Same(levels[i < 5 ? i + 1 : 1], levels[i].next);
		}
		Assert.Same(levels[0], Level);
		Assert.True(Social.localUser.authenticated);

		GoTo("WarmUp");
		Finish();
		Start();
		Assert.Equal("Warm Up", Level.name);
		Assert.Equal(States.Perfect, Level.state);
		Assert.True(Level.goal.perfectAnimation.GetBool("flag up"));
		Assert.Equal(2, GameState.progress);
		Assert.Equal(1, GameState.throwCount);

		var log = new System.IO.StringWriter();
		System.Console.SetOut(log);
		Host.Reset();
		MainScene.Register();
		Host.Register("Main", () => { MainScene.Build(); Levels.levels[4].name = "Warm-Up"; });
		Host.Load("Loading");
		Host.Frame();
		System.Console.SetOut(new System.IO.StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
		Assert.Contains("Duplicate level name found: WarmUp", log.ToString());
	}

	[Fact]
	public void DragAimsAndReleaseFiresTheBall() {
		GoTo("WarmUp");
		Run("down 360 320", "move 360 256");
		Vector3 start = new Vector3(0, -18.5f, 0);
		LineRenderer line = Level.touchController.lineRenderer;
		Near(start + Vector3.back * 0.01f, line.GetPosition(0));
		Near(start + new Vector3(0, -0.5f, -0.01f), line.GetPosition(1));
		Near(start, Object.FindObjectOfType<ThrowTrajectory>().liveLine.GetPosition(0));
		Assert.True(Everyplay.IsRecording());
		Assert.NotNull(Object.FindObjectOfType<BallTextureSwapper>().ballMaterial.mainTexture);
		Assert.True(Ball.isKinematic);

		Run("up 360 256", "frames 2");
		Assert.True(Ball.isKinematic);
		Run("frames 2");
		Assert.False(Ball.isKinematic);
		Near(new Vector2(0, 10), Ball.velocity);
		Assert.Equal(1, GameState.throwCount);
		Assert.Equal(1, PlayerPrefs.GetInt("throwCount"));
		Near(start, Level.shotRecorder.shotOrigin);
		Near(new Vector2(0, 10), Level.shotRecorder.shotVelocity);
		Near(start + Vector3.forward * 0.1f, Object.FindObjectOfType<Ghost>().ballGhost.position);

		GameState.throwCount = 998;
		Shoot();
		Assert.DoesNotContain(Achievements.fired1K, Social.reported);
		Shoot();
		Assert.Contains(Achievements.fired1K, Social.reported);
	}

	[Fact]
	public void PullIsClampedStartQuantisedAndADragOutsideEndsOnTheRim() {
		GoTo("WarmUp");
		Run("down 206 218", "move 514 422", "up 514 422", "frames 5");
		Near(new Vector3(-2.4f, -1.6f, 0).normalized * 40, Ball.velocity, 0.1f);
		Near(new Vector3(-1.2f, -19.3f, 0), Level.shotRecorder.shotOrigin);

		Run("down 362 322", "move 0 320");
		Near(new Vector3(-1.5f, -18.5f, -0.01f), Level.touchController.lineRenderer.GetPosition(1));
		Run("up 0 320");
	}

	[Fact]
	public void BallInTheGoalCompletesTheLevel() {
		GoTo("WarmUp");
		Shoot();
		Run("enter GoalTrigger", "frames 1");
		GoalController goal = Level.goal;
		Assert.Equal(States.Perfect, Level.state);
		Assert.Equal((int)States.Perfect, PlayerPrefs.GetInt("WarmUp"));
		Assert.Equal(2, GameState.progress);
		Assert.True(goal.perfectAnimation.GetBool("flag up"));
		Assert.False(goal.completeAnimation.GetBool("flag up"));
		Assert.True(Audio.perfect.isPlaying);
		Near(Vector3.right * 1000, Level.ball.transform.position);

		CompletionIndicators indicators = Object.FindObjectOfType<CompletionIndicators>();
		Run("frames 40");
		Assert.False(indicators.perfect.activeSelf);
		Run("frames 5");
		Assert.True(indicators.perfect.activeSelf);
		Assert.Contains(Achievements.completeLevelOne, Social.reported);
		Assert.Contains(Achievements.holeInOne, Social.reported);
	}

	[Fact]
	public void CompletionIsChosenByLidsAndCollectablesAndTheBestIsKept() {
		GoTo("AndOr");
		Finish("hit LidL");
		Assert.Equal(States.Complete, Level.state);
		Finish();
		Assert.Equal(States.Perfect, Level.state);
		Finish("hit LidR");
		Assert.Equal(States.Complete, Level.latestCompletion);
		Assert.Equal(States.Perfect, Level.state);
		Assert.Equal((int)States.Perfect, PlayerPrefs.GetInt("AndOr"));

		GoTo("WarmUp");
		Finish();
		Assert.Equal(3, GameState.progress);
	}

	[Fact]
	public void ShotEndReportsTheBestAchievementOfAllLevels() {
		string[] reported = { Achievements.completeAll, Achievements.perfectAll, Achievements.getAmazingOnAll };
		foreach (States state in new[] { States.None, States.Complete, States.Perfect, States.ThreeStar }) {
			Social.reported.Clear();
			SaveStates(level => state);
			GoTo("CrossPortal");
			Finish("hit LidL");
			Assert.Equal(new[] { state == States.Complete, state == States.Perfect, state == States.ThreeStar }, reported.Select(Social.reported.Contains));
			Assert.Equal(state == States.Perfect, Social.reported.Contains(Achievements.unlockAmazing));
		}
	}

	[Fact]
	public void LidBounceMakesTheShotImperfect() {
		GoTo("WarmUp");
		Shoot();
		Run("hit LidL", "frames 1");
		Material lid = Get<GoalLidMaterialController>("LidL").material;
		Assert.Equal(Color.red, lid.GetColor("_Multiplier"));
		Assert.True(Audio.lidBounces[0].isPlaying);
		Assert.False(Audio.lidBounces[1].isPlaying);
		Assert.True(Level.goal.indicatorRenderer.material.GetFloat("_CompleteBlend") > 0.2f);
		Run("hit LidR", "frames 20");
		Assert.True(Audio.lidBounces[1].isPlaying);
		Assert.Equal(Color.white, lid.GetColor("_Multiplier"));
		Run("enter GoalTrigger", "frames 1");
		Assert.Equal(States.Complete, Level.state);
		Assert.True(Level.goal.completeAnimation.GetBool("flag up"));
	}

	[Fact]
	public void CollectablesShowAndCountOnlyInThreeStarMode() {
		GoTo("WarmUp");
		Collectable collectable = Get<Collectable>("Collectable");
		Assert.False(collectable.gameObject.activeSelf);
		GameState.SetThreeStarEnabled(true);
		GoTo("WarmUp");
		Assert.True(collectable.gameObject.activeSelf);
		Shoot();
		Run("enter Collectable", "frames 10");
		Assert.True(collectable.triggered);
		Assert.False(collectable.GetComponent<MeshRenderer>().enabled);
		Assert.True(Audio.collect.isPlaying);
		Assert.True(Level.goal.indicatorRenderer.material.GetFloat("_ThreeStarBlend") > 0.5f);
		Run("enter GoalTrigger", "frames 1");
		Assert.Equal(States.ThreeStar, Level.state);
		Assert.True(Audio.threeStar.isPlaying);
		Assert.True(Level.goal.threeStarAnimation.GetBool("flag up"));
	}

	[Fact]
	public void ButtonSwitchesItsPartsAndANewAimResetsThem() {
		GoTo("AndOr");
		Shoot();
		ButtonController button = Get<ButtonController>("Button");
		Spinner spinner = Get<Spinner>("Spinner");
		SwitchableRotate gate = Get<SwitchableRotate>("Gate");
		Run("hit Button", "frames 10");
		Assert.True(button.switchState && button.hasBeenSwitched && spinner.switchState);
		Assert.Equal(0.5f, gate.GetProgress(), 3);
		Assert.Equal(180, gate.transform.localEulerAngles.z, 1);
		Assert.True(spinner.GetProgress() > 2);
		Run("send And Or TakeShot", "frames 61");
		Assert.False(button.switchState || button.hasBeenSwitched || spinner.switchState);
		Run("hit Button", "frames 10", "down 360 320");
		Assert.False(button.switchState || button.hasBeenSwitched || spinner.switchState);
		Assert.Equal(0, gate.GetProgress());
		Run("up 360 320");
	}

	[Fact]
	public void OscillatingTranslateTurnsBackAtEachEnd() {
		SwitchableTranslate part = new GameObject("Part").AddComponent<SwitchableTranslate>();
		part.offset = Vector3.right;
		part.oscillate = true;
		part.speed = 0.3f;
		Run("frames 4");
		Assert.False(part.switchState);
		Near(Vector3.right, part.transform.position);
		Run("frames 4");
		Assert.True(part.switchState);
		Near(Vector3.zero, part.transform.position);
	}

	[Fact]
	public void PartsGoToTheProgressTheyAreGiven() {
		SteppedSpinner stepper = new GameObject("Stepper").AddComponent<SteppedSpinner>();
		stepper.stepCurve = AnimationCurve.Linear(0, 0, 1, 1);
		SwitchableOscilateRotate rocker = new GameObject("Rocker").AddComponent<SwitchableOscilateRotate>();
		SwitchableOscilateTranslate slider = new GameObject("Slider").AddComponent<SwitchableOscilateTranslate>();
		rocker.speed = slider.speed = 0.1f;
		Run("frames 68");
		// the stepper is in its second step; the others stop away from their start
		rocker.SetState(false);
		slider.SetState(false);
		stepper.SetProgress(0);
		rocker.SetProgress(0);
		slider.SetProgress(0);
		Run("frames 1");
		Assert.Equal(45, stepper.transform.localEulerAngles.z, 1);
		Near(Vector3.zero, rocker.transform.localEulerAngles);
		Near(Vector3.zero, slider.transform.position);
	}

	[Fact]
	public void PortalMirrorsTheBallThroughItsTwin() {
		GoTo("CrossPortal");
		Shoot();
		Teleporter a = Get<Teleporter>("PortalA"), b = Get<Teleporter>("PortalB");
		Ball.transform.position = a.transform.TransformPoint(new Vector3(0.1f, 0.2f, 0));
		Ball.velocity = new Vector2(1, 2);
		Host.Contact("OnTriggerEnter2D", a.gameObject, Ball.gameObject);
		Near(new Vector3(0.7f, -30.9f, 0), Ball.transform.position);
		Near(new Vector2(2, -1), Ball.velocity);
		Assert.Equal(100, a.particles.particleCount);
		Assert.Equal(100, b.particles.particleCount);
		Assert.True(Audio.portal.isPlaying);
		Assert.InRange(Audio.portal.pitch, 0.8f, 1.2f);

		Run("enter PortalB");
		Near(b.transform.position, Ball.transform.position);
		Run("exit PortalB");
		Assert.True(b.triggered);
		Assert.False(a.waitForExit || b.waitForExit);
		Run("down 360 320", "up 360 320");
		Assert.False(b.triggered);
	}

	[Fact]
	public void PitParksTheBall() {
		GoTo("CrossPortal");
		Shoot();
		Run("enter Pit");
		Near(Vector3.right * 1000, Level.ball.transform.position);
		Assert.True(Ball.IsSleeping());
	}

	[Fact]
	public void FiftyBouncesInOneShotReportTheAchievement() {
		GoTo("WarmUp");
		Finish(Enumerable.Repeat("hit LaunchPad", 49).ToArray());
		Assert.DoesNotContain(Achievements.bounced50, Social.reported);
		Finish(Enumerable.Repeat("hit LaunchPad", 50).ToArray());
		Assert.Contains(Achievements.bounced50, Social.reported);
	}

	[Fact]
	public void ReplayPullsBackAndFiresTheStoredShot() {
		GoTo("WarmUp");
		// from corner to corner of the pad: a pull longer than 2 units
		Run("down 180 200", "move 540 440", "up 540 440", "frames 5");
		Ghost ghost = Object.FindObjectOfType<Ghost>();
		Vector3 lineEnd = ghost.lineEnd.position;
		Vector2 velocity = Ball.velocity;
		Run("send Warm Up TakeShot", "frames 30");
		Near(new Vector3(-1.4f, -19.4f, 0), Level.ball.transform.position);
		Assert.True(Ball.isKinematic);
		Run("frames 31");
		Assert.False(Ball.isKinematic);
		Near(velocity, Ball.velocity);
		Assert.Equal(40, Ball.velocity.magnitude, 3);
		Near(new Vector3(-1.4f, -19.4f, 0.1f), ghost.ballGhost.position);
		Near(lineEnd, ghost.lineEnd.position);
		Assert.True(Everyplay.IsRecording());
	}

	[Fact]
	public void EveryplayRecordsEachShotWithItsMetadata() {
		GoTo("AndOr");
		Run("down 360 320");
		Assert.True(Everyplay.IsRecording());
		Run("up 360 320", "frames 5", "hit LidL", "enter GoalTrigger", "frames 60");
		Assert.False(Everyplay.IsRecording());
		Assert.Equal(" Completed", Everyplay.metadata["completion"]);
		Assert.Equal(2, Everyplay.metadata["level"]);
	}
}
