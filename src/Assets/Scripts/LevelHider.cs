/*
 * Keeps only the level under the camera active, plus its neighbours while the camera is still away
 * from the current level. The index is camera height over 8, the spacing LevelsController uses,
 * e.g. y = -17.6 rounds to level 2.
 */
using UnityEngine;

public class LevelHider : MonoBehaviour {
	public GameObject levelsContainer;
	public LevelCameraSwitcher levelCameraSwitcher;
	public LevelsController levelsController;

	GameObject[] _levels;

	void Start () {
		int childCount = levelsContainer.transform.childCount;
		_levels = new GameObject[levelsContainer.transform.childCount];
		for(int i = 0; i < childCount; i++) {
			_levels[i] = levelsContainer.transform.GetChild(i).gameObject;
		}
		HideLevels();
	}

	void Update() {
		HideLevels();
	}

	void HideLevels () {
		int levelIndex = (int)Mathf.Abs(Mathf.Round(((levelCameraSwitcher.transform.position.y) / 8)));
		bool isChanging = Vector3.Distance(levelsController.currentLevel.transform.position, levelCameraSwitcher.transform.position) > 0.1f;
		for(int i = 0; i < _levels.Length; i++) {

			if (i == levelIndex || (isChanging && (i + 1 == levelIndex || i - 1 == levelIndex))) {
				_levels[i].SetActive(true);
			} else {
				_levels[i].SetActive(false);
			}
		}
	}
}
