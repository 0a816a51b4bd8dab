/*
 * Base for objects that act when triggered: DoTrigger does nothing here, and subclasses override
 * it.
 */
using UnityEngine;

public class Triggerable : MonoBehaviour {


    public virtual void DoTrigger()
    {

    }
}
