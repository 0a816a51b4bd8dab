/*
 * Reports the Cross Portal no-portal achievement when triggered, but only if no listed teleporter
 * was passed through during the shot and the level has a recorded completion.
 */
using UnityEngine;

public class ShotEnd_CrossPortal : Triggerable {

    public LevelController levelController;
    public Teleporter[] teleporters;

    public override void DoTrigger()
    {
        base.DoTrigger();

        // A single teleporter with triggered set ends the check early, so the achievement is
        // skipped.
        foreach(Teleporter teleporter in teleporters)
        {
            if(teleporter.triggered)
                return;
        }

        if(levelController.latestCompletion != GameState.LevelStates.None)
        {
            Achievements.Report(Achievements.completeCrossPortalNoPortal);
        }

    }

}
