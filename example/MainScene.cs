/*
 * Register hands Host one builder per scene name, and Build creates the Main scene from the top
 * down. It makes the camera rig, the shared audio and effect objects, and six levels stamped out
 * by Level. It then adds extra pieces to levels picked by child index, and finally the level
 * select and corner buttons under a UI root beside the UI camera. Obj, Collide, Renderer and
 * Button are the small helpers every step goes through. Later sections read objects made by
 * earlier ones, so the order of Build's sections carries weight.
 */
using UnityEngine;

// The game's two scenes, built in code the way the Unity editor left them: objects, components and their fields.
// Nothing here stands in for a script's logic.
public static class MainScene
{
	/// <summary>
	/// The Loading scene is a single root object at the origin that carries a LoadingController.
	/// </summary>
	public static void Register() {
		Host.Register("Loading", () => Obj<LoadingController>("Loading", null, 0, 0));
		Host.Register("Main", Build);
	}

	/// <summary>
	/// The parent is set before the position, so (x, y, 0) is an offset from that parent; a null
	/// parent leaves the object at the root.
	/// </summary>
	static GameObject Obj(string name, Transform parent, float x, float y) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// Returns the component rather than the object, so callers can set its fields at once and
	/// still reach the object through gameObject.
	/// </summary>
	static T Obj<T>(string name, Transform parent, float x, float y) where T : Component {
		return Obj(name, parent, x, y).AddComponent<T>();
	}

	/// <summary>
	/// Returns its argument so it can wrap an Obj call inline; the box goes on the component's own
	/// object.
	/// </summary>
	static T Collide<T>(T component, float width, float height) where T : Component {
		component.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		return component;
	}

	/// <summary>
	/// A null material gives each call its own new Material, while a material passed in, such as
	/// ballMaterial or portalMaterial, is shared by every renderer given it.
	/// </summary>
	static MeshRenderer Renderer(GameObject go, Material material) {
		MeshRenderer renderer = go.AddComponent<MeshRenderer>();
		renderer.material = material ?? new Material();
		return renderer;
	}

	/// <summary>
	/// Keys (0,0) and (1,1) with slope 1, so Evaluate returns t itself inside 0..1 (0.25 gives
	/// 0.25) and holds 0 before and 1 after.
	/// </summary>
	static AnimationCurve Ramp() { return AnimationCurve.Linear(0, 0, 1, 1); }

	/// <summary>
	/// The levels must exist before the GetChild calls below, and Populate and the per-level Setup
	/// calls come only after every level piece has been added.
	/// </summary>
	public static void Build() {
		// cameras: the rig that LevelCameraSwitcher moves, the main camera 10 units in front, a UI camera far above the levels
		GameObject rig = Obj("CameraRig", null, 0, 0);
		TouchRay touchRay = rig.AddComponent<TouchRay>();
		LevelCameraSwitcher switcher = rig.AddComponent<LevelCameraSwitcher>();
		switcher.touchRay = touchRay;
		switcher.AnimCurve = Ramp();
		Camera camera = Obj<Camera>("MainCamera", rig.transform, 0, 0);
		camera.gameObject.tag = "MainCamera";
		// Overrides Obj's placement: the camera sits at local (0, 0, -10) under the rig.
		camera.transform.localPosition = Vector3.back * 10;
		camera.gameObject.AddComponent<ScreenCapture>();
		camera.gameObject.AddComponent<RanderCameraImage>();
		Camera uiCamera = Obj<Camera>("UICamera", null, 0, 500);
		// Obj put it at (0, 500, 0); this moves it to z = -10, the same distance in front of the
		// UI root at y = 500 as the main camera is in front of the rig.
		uiCamera.transform.localPosition = new Vector3(0, 500, -10);
		touchRay.sceneCamera = camera;
		touchRay.uiCamera = uiCamera;
		// A 20 by 20 box held 5 units ahead of the main camera and left inactive; LevelSelect
		// receives it as mainCameraBlocker below.
		BoxCollider blocker = Obj<BoxCollider>("Blocker", camera.transform, 0, 0);
		blocker.size = new Vector3(20, 20, 1);
		blocker.transform.localPosition = Vector3.forward * 5;
		blocker.gameObject.SetActive(false);

		// shared
		AudioPlayer audio = Obj<AudioPlayer>("AudioPlayer", null, 0, 0);
		audio.doorsClose = Obj<AudioSource>("DoorsClose", audio.transform, 0, 0);
		audio.complete = Obj<AudioSource>("Complete", audio.transform, 0, 0);
		audio.perfect = Obj<AudioSource>("Perfect", audio.transform, 0, 0);
		audio.threeStar = Obj<AudioSource>("ThreeStar", audio.transform, 0, 0);
		audio.portal = Obj<AudioSource>("Portal", audio.transform, 0, 0);
		audio.collect = Obj<AudioSource>("Collect", audio.transform, 0, 0);
		audio.lidBounces = new[] { Obj<AudioSource>("LidBounce1", audio.transform, 0, 0), Obj<AudioSource>("LidBounce2", audio.transform, 0, 0) };
		Obj<EveryplayController>("EveryplayController", null, 0, 0);
		CompletionIndicators indicators = Obj<CompletionIndicators>("CompletionIndicators", null, 0, 0);
		// Each indicator is a separate child; CompletionIndicators moves one onto a goal's offset
		// when it shows it.
		indicators.complete = Obj("CompleteIndicator", indicators.transform, 0, 0);
		indicators.perfect = Obj("PerfectIndicator", indicators.transform, 0, 0);
		indicators.threeStar = Obj("ThreeStarIndicator", indicators.transform, 0, 0);
		Ghost ghost = Obj<Ghost>("Ghost", null, 0, 0);
		ghost.ballGhost = Obj("BallGhost", ghost.transform, 0, 0).transform;
		ghost.lineRenderer = ghost.gameObject.AddComponent<LineRenderer>();
		ghost.lineEnd = Obj("LineEnd", ghost.transform, 0, 0).transform;
		ghost.ghostMaterial = new Material();
		ghost.ghostTrailMaterial = new Material();
		ghost.startColor = Color.white;
		// The same white as startColor but with alpha 0.
		ghost.endColor = new Color(1, 1, 1, 0);
		ghost.fadeCurve = Ramp();
		ThrowTrajectory trajectory = Obj<ThrowTrajectory>("ThrowTrajectory", null, 0, 0);
		trajectory.liveLine = Obj<LineRenderer>("LiveLine", trajectory.transform, 0, 0);
		trajectory.ghostLine = Obj<LineRenderer>("GhostLine", trajectory.transform, 0, 0);
		// Shared by every level's ball through Level and by BallTextureSwapper, so one Randomise
		// call retextures all six balls at once.
		Material ballMaterial = new Material();
		BallTextureSwapper swapper = Obj<BallTextureSwapper>("BallTextureSwapper", null, 0, 0);
		swapper.ballMaterial = ballMaterial;
		// Three textures, so Randomise's Range(0, 3) picks index 0, 1 or 2.
		swapper.textures = new[] { new Texture { name = "BallRed" }, new Texture { name = "BallBlue" }, new Texture { name = "BallGreen" } };
		// Used by both portals' renderers below and by the MaterialAnimator made here.
		Material portalMaterial = new Material();
		Obj<MaterialAnimator>("MaterialAnimator", null, 0, 0).materials = new[] { portalMaterial };

		// levels, 8 units apart once LevelsController.Populate lays them out
		LevelsController levels = Obj<LevelsController>("LevelsController", null, 0, 0);
		levels.CameraSwitcher = switcher;
		switcher.levelsController = levels;
		levels.LockedLevelIcon = Obj("LockedLevelIcon", null, 0, 0).transform;
		// This order fixes each level's child index: Splash 0, Demo 1, Warm Up 2, And Or 3, Cross
		// Portal 4, The End 5. The GetChild calls below depend on it.
		foreach (string name in new[] { "Splash", "Demo", "Warm Up", "And Or", "Cross Portal", "The End" }) {
			Level(name, levels.transform, ballMaterial, audio);
		}

		// Warm Up: a spline bouncer (its mesh is made by the editor's call to Generate)
		GameObject bouncer = Obj("Bouncer", levels.transform.GetChild(2), -1.5f, 0.5f);
		bouncer.AddComponent<SplineBouncer>();
		bouncer.AddComponent<EdgeCollider2D>();
		Renderer(bouncer, null);
		// No BezierSpline is added here, so this line needs one on the object once SplineBouncer
		// is there. Four points make one cubic segment, since (4 - 1) / 3 = 1. GetPoint(0.5)
		// weighs the points 0.125, 0.375, 0.375 and 0.125, which gives local (0.5, 0.45), the top
		// of the arch.
		bouncer.GetComponent<BezierSpline>().points = new[] { new Vector3(0, 0, 0), new Vector3(0.3f, 0.6f, 0), new Vector3(0.7f, 0.6f, 0), new Vector3(1, 0, 0) };

		// And Or: a button switching a gate (which also follows the button) and a spinner
		Transform andOr = levels.transform.GetChild(3);
		// Collisions with this 0.6 by 0.2 box reach ButtonController.OnCollisionEnter2D, which
		// flips the button and each switchable listed below.
		ButtonController button = Collide(Obj<ButtonController>("Button", andOr, -1.5f, 1), 0.6f, 0.2f);
		button.switchState = false;
		SwitchableRotate gate = Collide(Obj<SwitchableRotate>("Gate", andOr, 0, 0.5f), 1.5f, 0.1f);
		gate.switchState = false;
		gate.buttons = new[] { button };
		gate.animCurve = Ramp();
		Spinner spinner = Collide(Obj<Spinner>("Spinner", andOr, 1.5f, 0), 1, 0.1f);
		spinner.switchState = false;
		spinner.rotateAmmount = Vector3.forward * 5;
		// ButtonController.Awake sizes its saved arrays from this list, and Reset puts back the
		// state and progress saved for each entry.
		button.switchables = new Switchable[] { spinner, gate };
		ShotEnd_AndOr noButton = andOr.gameObject.AddComponent<ShotEnd_AndOr>();
		noButton.levelController = andOr.GetComponent<LevelController>();
		noButton.buttonController = button;
		// This replaces the level's whole shotEndTriggerables list with this one entry; Cross
		// Portal and The End get the same treatment below.
		noButton.levelController.shotEndTriggerables = new Triggerable[] { noButton };

		// Cross Portal: a pair of portals and a pit
		Transform crossPortal = levels.transform.GetChild(4);
		Teleporter portalA = Collide(Obj<Teleporter>("PortalA", crossPortal, -1.5f, 0.5f), 0.6f, 0.6f);
		Teleporter portalB = Collide(Obj<Teleporter>("PortalB", crossPortal, 0.5f, 1), 0.6f, 0.6f);
		portalB.transform.localEulerAngles = new Vector3(0, 0, 90);
		foreach (Teleporter portal in new[] { portalA, portalB }) {
			portal.twin = portal == portalA ? portalB : portalA;
			// The Ball child that Level made for this level, so both portals hold the same
			// Rigidbody2D.
			portal.ball = crossPortal.FindChild("Ball").GetComponent<Rigidbody2D>();
			portal.particles = Obj<ParticleSystem>("Particles", portal.transform, 0, 0);
			portal.audioPlayer = audio;
			Renderer(portal.gameObject, portalMaterial);
		}
		// A 4 by 0.4 box at (0, -3.8) under Cross Portal.
		Collide(Obj<PitBallZapper>("Pit", crossPortal, 0, -3.8f), 4, 0.4f);
		ShotEnd_CrossPortal noPortal = crossPortal.gameObject.AddComponent<ShotEnd_CrossPortal>();
		noPortal.levelController = crossPortal.GetComponent<LevelController>();
		noPortal.teleporters = new[] { portalA, portalB };
		noPortal.levelController.shotEndTriggerables = new Triggerable[] { noPortal };

		// The End: the ending chosen at shot end, and a New Game+ button in the level
		Transform end = levels.transform.GetChild(5);
		TriggerableSetEnding ending = end.gameObject.AddComponent<TriggerableSetEnding>();
		ending.levels = levels;
		// All three endings share (0, 3) and start inactive.
		ending.Ending_01 = Obj("Ending_01", end, 0, 3);
		ending.Ending_02 = Obj("Ending_02", end, 0, 3);
		ending.Ending_03 = Obj("Ending_03", end, 0, 3);
		foreach (GameObject e in new[] { ending.Ending_01, ending.Ending_02, ending.Ending_03 }) e.SetActive(false);
		end.GetComponent<LevelController>().shotEndTriggerables = new Triggerable[] { ending };
		ButtonPress newGamePlus = Button("NewGamePlus", end, -2, 3.5f, touchRay);
		// The listener lives on the button's own object, so a press that starts and ends on its
		// box calls DoTrigger.
		newGamePlus.onPress.AddListener(newGamePlus.gameObject.AddComponent<TriggerableNewGamePlus>().DoTrigger);

		// as the editor did before saving
		levels.Populate();
		// Iterates levels.levels as it stands after Populate, setting up each level and then its
		// touchController.
		foreach (LevelController level in levels.levels) {
			level.Setup();
			level.touchController.Setup();
		}
		// StartUp gets the levels only after their setup has run.
		Obj<StartUp>("StartUp", null, 0, 0).levels = levels;

		// UI, seen by the UI camera
		Transform ui = Obj("UI", null, 0, 500).transform;
		LevelSelect select = Obj<LevelSelect>("LevelSelect", ui, 0, 0);
		select.mainCameraBlocker = blocker.gameObject;
		select.levelSelectHideBG = Obj("LevelSelectHideBG", ui, 0, 0);
		select.levelSelectHideBG.SetActive(false);
		select.buttonContainer = Obj("Buttons", select.transform, 0, 0).transform;
		select.backdrop = Obj("Backdrop", select.transform, 0, 0).transform;
		select.levelsContainer = levels.transform;
		select.uiCam = uiCamera;
		select.levelsController = levels;
		select.numColumns = 2;
		select.iconSpacing = new Vector2(1.5f, 1.5f);
		select.animationSpeed = 0.2f;
		// A template button, left inactive and stored as levelButtonMaster.
		LevelButton master = Obj<LevelButton>("LevelButton", select.transform, 0, 0);
		master.gameObject.AddComponent<BoxCollider>();
		master.UICam = uiCamera;
		master.levels = levels;
		master.textMesh = Obj<TextMesh>("Text", master.transform, 0, 0);
		master.backdrop = Obj("Backdrop", master.transform, 0, 0);
		Renderer(master.backdrop, null);
		// The BoxCollider added above, read back as the button's hit area.
		master.hitArea = master.GetComponent<Collider>();
		master.highlight = Obj("Highlight", master.transform, 0, 0);
		master.lockGameObject = Obj("Lock", master.transform, 0, 0);
		master.touchRay = touchRay;
		master.noneMaterial = new Material { name = "None" };
		master.completeMaterial = new Material { name = "Complete" };
		master.perfectMaterial = new Material { name = "Perfect" };
		master.threeStarMaterial = new Material { name = "ThreeStar" };
		select.levelButtonMaster = master.gameObject;
		master.gameObject.SetActive(false);

		// Menu and Next mirror each other at x = ±2.0625, y = -4.25; ScreenAligned below pins them
		// left and right with a 0.75 margin.
		ButtonPress menu = Button("MenuButton", ui, -2.0625f, -4.25f, touchRay);
		menu.onPress.AddListener(select.Toggle);
		ButtonPress next = Button("NextButton", ui, 2.0625f, -4.25f, touchRay);
		GoToNextLevel goToNext = next.gameObject.AddComponent<GoToNextLevel>();
		goToNext.levels = levels;
		next.onPress.AddListener(goToNext.NextLevel);
		levels.buttonNext = next;
		foreach (ButtonPress corner in new[] { menu, next }) {
			ScreenAligned aligned = corner.gameObject.AddComponent<ScreenAligned>();
			aligned.UICam = uiCamera;
			aligned.Margin = 0.75f;
			aligned.side = corner == menu ? ScreenAligned.Sides.left : ScreenAligned.Sides.right;
		}
		ButtonPress screenshot = Button("ScreenshotButton", ui, 0, 4.25f, touchRay);
		// Pressing calls TakeScreenshot on a ScreenshotController added to the button itself.
		screenshot.onPress.AddListener(screenshot.gameObject.AddComponent<ScreenshotController>().TakeScreenshot);

		LevelHider hider = Obj<LevelHider>("LevelHider", null, 0, 0);
		hider.levelsContainer = levels.gameObject;
		hider.levelCameraSwitcher = switcher;
		hider.levelsController = levels;
	}

	/// <summary>
	/// Each button's hitArea is a BoxCollider on its own object, and all buttons share the one
	/// TouchRay. ButtonPress invokes onPress only when a press starts and ends on that box.
	/// </summary>
	static ButtonPress Button(string name, Transform parent, float x, float y, TouchRay touchRay) {
		ButtonPress button = Obj<ButtonPress>(name, parent, x, y);
		button.hitArea = button.gameObject.AddComponent<BoxCollider>();
		button.touchRay = touchRay;
		return button;
	}

	// Every level: its ball, goal, launch pad and a collectable.
	static void Level(string name, Transform parent, Material ballMaterial, AudioPlayer audio) {
		GameObject level = Obj(name, parent, 0, 0);
		level.AddComponent<LevelController>();
		level.AddComponent<ShotRecorder>().pullBackAnimationCurve = Ramp();

		GameObject ball = Obj("Ball", level.transform, 0, 0);
		ball.AddComponent<Rigidbody2D>();
		ball.AddComponent<CircleCollider2D>().radius = 0.15f;
		ball.AddComponent<BallBounceTrigger>();
		Renderer(ball, ballMaterial);

		GoalController goal = Obj<GoalController>("Goal", level.transform, 1.5f, 2);
		goal.audioPlayer = audio;
		goal.lidOpen = Ramp();
		goal.lidClose = Ramp();
		goal.lLid = Obj("LidL", goal.transform, -0.5f, 0.4f).transform;
		// The left lid is the right one turned 180 degrees about y, which mirrors its -40 degree
		// tilt.
		goal.lLid.localEulerAngles = new Vector3(0, 180, -40);
		goal.rLid = Obj("LidR", goal.transform, 0.5f, 0.4f).transform;
		goal.rLid.localEulerAngles = new Vector3(0, 0, -40);
		foreach (Transform lid in new[] { goal.lLid, goal.rLid }) {
			ImperfectTrigger trigger = Collide(lid.gameObject.AddComponent<ImperfectTrigger>(), 0.5f, 0.1f);
			trigger.Goal = goal;
			trigger._goalLidMaterialController = lid.gameObject.AddComponent<GoalLidMaterialController>();
			// Each lid's renderer gets its own fresh Material, so the controller on one lid
			// changes only that lid.
			trigger._goalLidMaterialController.material = Renderer(lid.gameObject, null).material;
		}
		GoalTrigger goalTrigger = Collide(Obj<GoalTrigger>("GoalTrigger", goal.transform, 0, 0), 0.8f, 0.3f);
		goalTrigger.Goal = goal;
		// The goal's hit area is the GoalTrigger's 0.8 by 0.3 box.
		goal.hitArea = goalTrigger.GetComponent<BoxCollider2D>();
		goal.completeAnimation = Obj<Animator>("CompleteFlag", goal.transform, 0, 1);
		goal.perfectAnimation = Obj<Animator>("PerfectFlag", goal.transform, 0, 1);
		goal.threeStarAnimation = Obj<Animator>("ThreeStarFlag", goal.transform, 0, 1);
		// CompletionIndicators places the complete indicator here, and both the perfect and
		// three-star indicators at perfectOffset.
		goal.completeOffset = Obj("CompleteOffset", goal.transform, 0, 1.5f).transform;
		goal.perfectOffset = Obj("PerfectOffset", goal.transform, 0, 1.5f).transform;
		goal.countOffset = Obj("CountOffset", goal.transform, 0, -0.5f).transform;
		goal.particles = Obj<GeometricParticleEmitter>("Particles", goal.transform, 0, 0);
		goal.indicatorRenderer = Renderer(Obj("Indicator", goal.transform, 0, -0.3f), null);
		goal.textMesh = Obj<TextMesh>("Text", goal.transform, 0, -0.5f);

		GameObject pad = Obj("LaunchPad", level.transform, 0, -2.5f);
		TouchController touch = pad.AddComponent<TouchController>();
		LaunchPadGeo geo = pad.AddComponent<LaunchPadGeo>();
		geo.width = 3;
		// A 3 by 2 pad, 2.5 units below the level's origin.
		geo.height = 2;
		pad.AddComponent<MeshFilter>();
		pad.AddComponent<MeshCollider>();
		pad.AddComponent<LineRenderer>();
		touch.lineEnd = Obj("LineEnd", pad.transform, 0, 0).transform;
		// Falls from 1 to 0.5: Evaluate(0.5) gives 0.75, and the value holds at 1 before 0 and at
		// 0.5 after 1.
		touch.LineStretch = AnimationCurve.Linear(0, 1, 1, 0.5f);

		Collectable collectable = Obj<Collectable>("Collectable", level.transform, 0, 1);
		collectable.gameObject.AddComponent<CircleCollider2D>();
		Renderer(collectable.gameObject, null);
	}
}
