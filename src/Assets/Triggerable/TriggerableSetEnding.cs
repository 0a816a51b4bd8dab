/*
 * When triggered, checks the levels from firstLevelIndex up to but not including the last one, and
 * activates exactly one of three ending objects. The third is shown if every checked level is
 * ThreeStar, the second if each is Perfect or ThreeStar, and the first otherwise.
 */
using UnityEngine;

public class TriggerableSetEnding : Triggerable  {

    public LevelsController levels;

    public GameObject Ending_01;
    public GameObject Ending_02;
    public GameObject Ending_03;

    public override void DoTrigger()
    {
        bool allPerfect = true;
        bool allThreeStar = true;
        // The loop stops before the final entry: with 20 levels and firstLevelIndex 2, it checks
        // levels 2 to 18. If no level is checked, both flags stay true and Ending_03 is shown.
        for(int levelIndex = levels.firstLevelIndex; levelIndex < levels.levels.Length - 1; levelIndex++)
        {
            if(allPerfect)
            {
                // ThreeStar counts as perfect too, so a mix of Perfect and ThreeStar levels still
                // qualifies.
                if(!(levels.levels[levelIndex].state == GameState.LevelStates.Perfect) && !(levels.levels[levelIndex].state == GameState.LevelStates.ThreeStar))
                {
                    allPerfect = false;
                }
            }
            if (allThreeStar)
            {
                if (!(levels.levels[levelIndex].state == GameState.LevelStates.ThreeStar))
                {
                    allThreeStar = false;
                }
            }
        }

        // All three-star implies all perfect, so this test must come before the perfect one.
        if (allThreeStar)
        {
            Ending_01.SetActive(false);
            Ending_02.SetActive(false);
            Ending_03.SetActive(true);
        }
        else if (allPerfect)
        {
            Ending_01.SetActive(false);
            Ending_02.SetActive(true);
            Ending_03.SetActive(false);
        }
        else
        {
            Ending_01.SetActive(true);
            Ending_02.SetActive(false);
            Ending_03.SetActive(false);
        }
    }
}
