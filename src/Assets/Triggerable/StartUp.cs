/*
 * Runs game startup in Awake. It caps the frame rate at 60, then initialises in order: level
 * population, GameState, level setup and achievements. It then logs an error for each repeated
 * level sanitizedName.
 */
using UnityEngine;
using System.Collections.Generic;

public class StartUp : MonoBehaviour {

    public LevelsController levels;

	// Use this for initialization
	void Awake () {

        Application.targetFrameRate = 60;
        levels.Populate();
        GameState.Init();
        levels.Init();
        Achievements.Init();


        //debug
        CheckForDuplicateLevels();
	
	}

    private void CheckForDuplicateLevels()
    {
        // Each repeat after the first occurrence logs once, so three levels sharing a name produce
        // two errors.
        List<string> namesFoundOnLevels = new List<string>();
        foreach(LevelController level in levels.levels)
        {
            if (namesFoundOnLevels.Contains(level.sanitizedName))
            {
                Debug.LogError("Duplicate level name found: "+level.sanitizedName);
            }
            namesFoundOnLevels.Add(level.sanitizedName);
        }
    }

    // Update is called once per frame
    void Update () {
	
	}

    
}
