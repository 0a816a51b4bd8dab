/*
 * Reports the And/Or no-button achievement when triggered, but only if the level's button was
 * never switched and the level has a recorded completion.
 */
using UnityEngine;

public class ShotEnd_AndOr : Triggerable {

    public LevelController levelController;
    public ButtonController buttonController;

    public override void DoTrigger()
    {
        base.DoTrigger();
         
        if(!buttonController.hasBeenSwitched && levelController.latestCompletion != GameState.LevelStates.None)
        {
            Achievements.Report(Achievements.completeAndOrNoButton);
        }
        
    }

}
