/*
 * Forwards a button call to LevelsController.Next, passing true.
 */
using UnityEngine;

public class GoToNextLevel : MonoBehaviour {

	public LevelsController levels;

	public void NextLevel () {
		levels.Next(true);
	}
}
