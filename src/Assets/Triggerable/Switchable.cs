/*
 * Base for objects driven by an on/off switchState. Subclasses override GetProgress and
 * SetProgress to report and restore their animation position; here they return 0 and do nothing.
 */
using UnityEngine;

public class Switchable : MonoBehaviour
{
    public bool switchState = true;

    public void SetState(bool state)
    {
        switchState = state;
    }

    public virtual void SetProgress(float progress)
    {

    }

    public virtual float GetProgress()
    {
        return 0;
    }

}
