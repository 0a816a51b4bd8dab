/*
 * When triggered, turns on three-star mode in GameState; it does not call the base DoTrigger.
 */
using UnityEngine;

public class TriggerableNewGamePlus : Triggerable  {

    public override void DoTrigger()
    {
        GameState.SetThreeStarEnabled(true);
    }
}
