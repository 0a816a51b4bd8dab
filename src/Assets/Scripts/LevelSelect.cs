/*
 * Builds a grid of level buttons and slides the panel between a hidden offset and its rest
 * position. Populate clones a template button for each level from firstLevelIndex on, centres the
 * buttons in numColumns columns and sizes the backdrop. Show and Hide set a destination and switch
 * the blockers, and Update eases currentAnimationProgress toward 0 (shown) or 1 (hidden).
 */
using UnityEngine;

public class LevelSelect : MonoBehaviour {


	public GameObject mainCameraBlocker;
	public GameObject levelSelectHideBG;
	public GameObject levelButtonMaster;
	public Transform buttonContainer;
	public Transform backdrop;
	public Transform levelsContainer;

	public Camera uiCam;
	public LevelsController levelsController;

	public Vector2 iconSpacing = Vector2.one;
	public float numColumns = 10;
	public Vector2 backdropBorderWidths = new Vector2(0.5f, 0.4f);

	GameObject[] buttonObjects;
	LevelButton[]  buttonComponents;

	/// <summary>
	/// hidden is the state reached and hideStateDest the target. They differ only during the slide,
	/// and Show and Hide ignore calls made then.
	/// </summary>
	public bool hidden = true;
	bool hideStateDest = true;
	float currentAnimationProgress = 1;
	Vector3 hiddenPosition = Vector3.up * -14.5f;
	public float animationSpeed = 0.01f;

	void Start () {
		transform.localPosition = hiddenPosition;
		Populate();
	}

	void Update () {


		if (hidden != hideStateDest) {
			if (!hideStateDest) {
				// Each frame removes animationSpeed of the remaining progress, e.g. 1, 0.99,
				// 0.9801, and snaps to 0 once it falls to 0.001.
				currentAnimationProgress -= animationSpeed * currentAnimationProgress;
				if (currentAnimationProgress <= 0.001) {
					currentAnimationProgress = 0;
					hidden = hideStateDest;
				}
			} else {
				// Hiding closes the gap to 1 by the same fraction each frame and snaps at 0.98.
				currentAnimationProgress += animationSpeed * (1f - currentAnimationProgress);
				if (currentAnimationProgress >= 0.98) {
					currentAnimationProgress = 1;
					hidden = hideStateDest;
				}
			}
			transform.localPosition = hiddenPosition * currentAnimationProgress;
		}
	}

	public void Populate() {

		// DestroyImmediate drops childCount at once; a deferred Destroy would leave it unchanged
		// and keep this loop running.
		while(buttonContainer.childCount > 0) {
			DestroyImmediate(buttonContainer.GetChild(0).gameObject);
		}
		int levelCount = levelsContainer.childCount - levelsController.firstLevelIndex;


		int column = 0;
		int row = 0;

		// numColumns is a float, so 23 levels give 2.3 and round up to 3 rows, where integer
		// division would give 2.
		int rowCount = Mathf.CeilToInt(levelCount / numColumns);

		buttonObjects = new GameObject[levelCount];
		buttonComponents = new LevelButton[levelCount];

		backdrop.localScale = new Vector3((numColumns + 1) * iconSpacing[0] + backdropBorderWidths[0] * 2, rowCount * iconSpacing[1] + backdropBorderWidths[1] * 2, 1);

		LevelsController foundLevelsController = FindObjectOfType<LevelsController>();

		levelButtonMaster.SetActive(true);
		for(int i = 0; i < levelCount; i++) {

			GameObject newButton = Instantiate(levelButtonMaster, Vector3.zero, Quaternion.identity) as GameObject;
			LevelButton buttonScript = newButton.GetComponentInChildren<LevelButton>();

			buttonObjects[i]  = newButton;
			buttonComponents[i] = buttonScript;

			buttonScript.level = foundLevelsController.GetLevel(i + levelsController.firstLevelIndex);
			newButton.name = "Button_" + (i + levelsController.firstLevelIndex);
			newButton.transform.parent = buttonContainer;
			newButton.GetComponent<LevelButton>().levelSelect = this;
			// Centres the grid on the container: with 10 columns at spacing 1, column 0 sits at
			// -4.5 and column 9 at 4.5.
			newButton.transform.localPosition = new Vector3(column * iconSpacing[0] - (numColumns - 1) * iconSpacing[0] / 2, row * iconSpacing[1] - (rowCount - 1) * iconSpacing[1] / 2, 0);
			column++;
			if (column == numColumns) {
				column = 0;
				row++;
			}
		}
		levelButtonMaster.SetActive(false);
		GameState.Init();
		Refresh();
	}

	public void Refresh() {
		for (int i = 0; i < buttonComponents.Length; i++) {
			buttonComponents[i].Refresh();
		}
	}

	public void Show() {
		if (hidden == hideStateDest) {
			Refresh();
			hideStateDest = false;
			GameState.levelSelectIsVisible = true;
			mainCameraBlocker.SetActive(true);
			levelSelectHideBG.SetActive(true);
		}
	}

	public void Hide() {
		if (hidden == hideStateDest) {
			hideStateDest = true;
			GameState.levelSelectIsVisible = false;
			mainCameraBlocker.SetActive(false);
			levelSelectHideBG.SetActive(false);
		}
	}

	public void Toggle() {
		if (hideStateDest) {
			Show();
		} else {
			Hide();
		}
	}
}
