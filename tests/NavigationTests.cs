using System.Linq;
using UnityEngine;
using Xunit;
using States = GameState.LevelStates;

// Moving between levels, the level select, the ending, shot-end achievements and the save data.
public class NavigationTests : GameTest
{
	// A drag on empty space from (360, 900), moved up by pixels over steps frames (a flick when steps is 1).
	static void Swipe(int pixels, int steps) {
		Run("down 360 900");
		for (int i = 1; i <= steps; i++) Run("move 360 " + (900 + pixels * i / steps));
		Run("up 360 " + (900 + pixels), "frames 60");
	}

	[Fact]
	public void SwipeGoesOnOnlyFromADoneLevelAndTheCameraFollows() {
		Swipe(640, 32);
		Assert.Equal("Demo", Level.name);
		GoTo("WarmUp");
		Swipe(640, 32);
		Assert.Equal("Warm Up", Level.name);
		Finish();
		Swipe(640, 32);
		Assert.Equal("And Or", Level.name);
		Assert.Equal(-24, Levels.CameraSwitcher.transform.position.y, 2);
		Assert.Equal(new[] { false, false, false, true, false, false }, Levels.levels.Select(l => l.gameObject.activeSelf));
		Assert.Equal(-24, Levels.LockedLevelIcon.position.y);
	}

	[Fact]
	public void SwipeThresholds() {
		GoTo("WarmUp");
		Finish();
		Swipe(300, 30);
		Assert.Equal("Warm Up", Level.name);
		Swipe(-300, 30);
		Assert.Equal("Warm Up", Level.name);
		Swipe(100, 1);
		Assert.Equal("And Or", Level.name);
		Swipe(-640, 64);
		Assert.Equal("Warm Up", Level.name);
		Swipe(-100, 1);
		Assert.Equal("Demo", Level.name);
	}

	[Fact]
	public void NavigationAndTheDemoLevelAfterTheLast() {
		GoTo("WarmUp");
		Levels.Next();
		Assert.Equal("And Or", Level.name);
		Levels.Previous();
		Assert.Equal("Warm Up", Level.name);
		Assert.Same(Levels.levels[4], Levels.GetLevel("CrossPortal"));
		Assert.Same(Levels.levels[4], Levels.GetLevel(4));
		Assert.Null(Levels.GetLevel("Nowhere"));
		Run("down 624 96", "up 624 96");
		Assert.Equal("And Or", Level.name);

		GoTo("TheEnd");
		Finish();
		Levels.GoToLevel("WarmUp");
		Assert.Equal("Demo", Level.name);
		GameState.SetThreeStarEnabled(true);
		Levels.GoToLevel("WarmUp");
		Assert.Equal("Warm Up", Level.name);
	}

	[Fact]
	public void LevelSelectLocksNumbersAndGoesToOpenLevels() {
		Run("down 96 96", "up 96 96", "frames 40", "down 264 544", "up 264 544", "frames 60");
		Assert.Equal("Warm Up", Level.name);
		Finish("hit LidL");
		Run("down 96 96", "up 96 96", "frames 40");
		LevelSelect select = Object.FindObjectOfType<LevelSelect>();
		Assert.True(GameState.levelSelectIsVisible);
		Assert.True(select.mainCameraBlocker.activeSelf && select.levelSelectHideBG.activeSelf);
		Near(Vector3.zero, select.transform.localPosition);
		LevelButton[] buttons = select.buttonContainer.GetComponentsInChildren<LevelButton>();
		Assert.Equal(new[] { "1", "2", "", "" }, buttons.Select(b => b.textMesh.text));
		Assert.Equal(new[] { false, false, true, true }, buttons.Select(b => b.lockGameObject.activeSelf));
		Assert.Equal(new[] { "Complete", "None", "None", "None" }, buttons.Select(b => b.backdrop.GetComponent<MeshRenderer>().material.name));
		Assert.Equal(new[] { true, false, false, false }, buttons.Select(b => b.highlight.activeSelf));

		Run("down 264 736", "up 264 736", "frames 10");
		Assert.Equal("Warm Up", Level.name);
		Run("down 456 544", "up 456 544", "frames 40");
		Assert.Equal("And Or", Level.name);
		Assert.False(GameState.levelSelectIsVisible || select.mainCameraBlocker.activeSelf);
		Near(Vector3.up * -14.5f, select.transform.localPosition);

		GameState.SetProgress(5);
		select.Refresh();
		Assert.Equal(new[] { "1", "2", "3", "●" }, buttons.Select(b => b.textMesh.text));
	}

	[Fact]
	public void EndingFollowsTheStatesAndNewGamePlusTurnsOnThreeStarMode() {
		GoTo("TheEnd");
		TriggerableSetEnding ending = Level.GetComponent<TriggerableSetEnding>();
		Finish();
		Assert.Equal(new[] { true, false, false }, new[] { ending.Ending_01, ending.Ending_02, ending.Ending_03 }.Select(e => e.activeSelf));
		foreach (States state in new[] { States.Perfect, States.ThreeStar }) {
			SaveStates(level => level.index == 3 ? States.ThreeStar : state);
			ending.DoTrigger();
			Assert.Equal(state == States.ThreeStar, ending.Ending_03.activeSelf);
			Assert.Equal(state == States.Perfect, ending.Ending_02.activeSelf);
		}

		Run("down 104 1088", "up 104 1088");
		Assert.True(GameState.threeStarEnabled);
		Assert.Equal(1, PlayerPrefs.GetInt("threeStarEnabled"));
	}

	[Fact]
	public void FinishingWithoutTheButtonOrAPortalReportsIt() {
		GoTo("AndOr");
		Finish("hit Button");
		Assert.DoesNotContain(Achievements.completeAndOrNoButton, Social.reported);
		Finish();
		Assert.Contains(Achievements.completeAndOrNoButton, Social.reported);

		GoTo("CrossPortal");
		Finish("enter PortalA", "exit PortalB");
		Assert.DoesNotContain(Achievements.completeCrossPortalNoPortal, Social.reported);
		Finish();
		Assert.Contains(Achievements.completeCrossPortalNoPortal, Social.reported);
	}

	[Fact]
	public void SaveDataIsKeptAndCanBeCleared() {
		GoTo("WarmUp");
		Finish();
		Level.ResetProgress();
		Assert.Equal(States.None, Level.state);
		GameState.SetThreeStarEnabled(true);
		Start();
		Assert.True(GameState.threeStarEnabled);
		Assert.Equal(States.Perfect, Level.state);
		Levels.ClearSaveData();
		Start();
		Assert.False(GameState.threeStarEnabled);
		Assert.Equal("Splash", Level.name);
		Assert.Equal(0, GameState.progress);
		Assert.Equal(States.None, Levels.levels[2].state);
		// what is won after a wipe is saved
		GoTo("WarmUp");
		Finish();
		Levels.ClearSaveData();
		Finish();
		Start();
		Assert.Equal(2, GameState.progress);
	}
}
