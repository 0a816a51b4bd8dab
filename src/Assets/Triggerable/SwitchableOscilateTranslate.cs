/*
 * While switchState equals animateOnSwitched, advances phase by speed each frame and places the
 * object at the start position plus oscillateVector * sin(phase). Progress is the phase, and
 * SetProgress applies it immediately.
 */
using UnityEngine;

public class SwitchableOscilateTranslate : Switchable
{
    //Math
    private Vector3 startPos;
    private float phase;

    //in editor
    public Vector3 oscillateVector = Vector3.right;
    public float frequency = 1f;
    public bool animateOnSwitched = true;
    public float speed = 0.01f;

    private void Start () 
    {
        startPos = transform.position;
    }

    private void Update()
    {
        if (switchState == animateOnSwitched)
        {
            // Frame-based: at speed 0.01 one back-and-forth cycle takes about 2π / 0.01 ≈ 628
            // frames.
            phase += speed;
            transform.position = startPos + (oscillateVector * Mathf.Sin(phase));
        }
    }

    public override void SetProgress(float progress)
    {
        phase = progress;
        transform.position = startPos + (oscillateVector * Mathf.Sin(phase));
    }

    public override float GetProgress()
    {
        return phase;
    }
}
