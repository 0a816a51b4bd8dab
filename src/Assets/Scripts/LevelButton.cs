/*
 * A level-select button. Update tracks a press that began on hitArea, using the hit touchRay has
 * already computed, and on release over the button opens the level and hides the level select if
 * the level is unlocked. Refresh sets the backdrop material by the level's saved rating, shows
 * either a lock or the level number, and highlights the current level.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {
	public Camera UICam;
	
	public LevelsController levels;
	
	public TextMesh textMesh;
	public GameObject backdrop;
	
	public Collider hitArea;
	
	public GameObject highlight;

	public LevelSelect levelSelect; // drag and drop

	public GameObject lockGameObject;
	
	public TouchRay touchRay;
	public LevelController level;

	public Material noneMaterial;
	public Material completeMaterial;
	public Material perfectMaterial;
	public Material threeStarMaterial;
	
	bool buttonHitStarted = false; // flag to say it began on the button
	bool buttonDown = false; // flag to say it's still hovering on the button
	
	void Start () {
		Refresh();
	}
	
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			bool didHit = touchRay.gotUiRayHit;
			RaycastHit hit = touchRay.uiHit;
						
			if (didHit && hit.collider == hitArea) {
				buttonHitStarted = true;
				buttonDown = true;
			}
		}	
		
		// While the press is held, buttonDown follows whether the pointer is still over the
		// button, so dragging off before release opens nothing.
		if (buttonHitStarted && Input.GetMouseButton(0)) {
			
			bool didHit = touchRay.gotUiRayHit;
			RaycastHit hit = touchRay.uiHit;
						
			if (didHit && hit.collider == hitArea) {
				buttonDown = true;
			} else {
				buttonDown = false;
			}
		}
		
		
		if (Input.GetMouseButtonUp(0)) {
			
			bool fresh = level.index == levels.firstLevelIndex;
			
			if (buttonDown) {
				// The level opens if it has any rating, if the level before it has one, or if it
				// is the first level.
				if ((level.state > GameState.LevelStates.None) || (level.previous.state > GameState.LevelStates.None) || fresh) {
					levels.GoToLevel(level, true);
					
					levelSelect.Hide();
				}
			}
			
		}
	}
	
	public void Refresh () {
		MeshRenderer mr = backdrop.GetComponent<MeshRenderer>();
	    mr.material = noneMaterial;
		if (level.state == GameState.LevelStates.Complete) {
			mr.material = completeMaterial;
		} else if (level.state == GameState.LevelStates.Perfect) {
			mr.material = perfectMaterial;
		} else if (level.state == GameState.LevelStates.ThreeStar) {
			mr.material = threeStarMaterial;
		} else {
			mr.material = noneMaterial;
		}
		
		// Locked when it is not the first level and its index is more than one past saved
		// progress. With progress 3, index 5 is locked and index 4 is open.
		if ((level.index != levels.firstLevelIndex) && (level.index > GameState.progress+1)) {
			textMesh.text = string.Empty;
			
			lockGameObject.SetActive(true);
		}else{
			lockGameObject.SetActive(false);
			
			// The last level shows a dot instead of a number.
			if (level.isLastLevel) {
				textMesh.text = "●";
			}else {
				// Numbers count from 1 at the first level: with firstLevelIndex 2, index 2 shows
				// 1.
				textMesh.text = string.Empty + (level.index-levels.firstLevelIndex + 1);
			}
		}
		
		
		if (level == levels.currentLevel) {
			highlight.SetActive(true);
		} else {
			highlight.SetActive(false);
		}
	}

}
