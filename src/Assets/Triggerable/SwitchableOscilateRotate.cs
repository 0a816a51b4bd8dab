/*
 * While switchState equals animateOnSwitched, advances phase by speed each frame and sets the
 * local angles to the start rotation plus oscillateAxis * sin(phase). Progress is the phase, and
 * SetProgress applies it immediately.
 */
using UnityEngine;

public class SwitchableOscilateRotate : Switchable
{
    //Math
    private Vector3 startRot;
    private float phase;

    //in editor
    public Vector3 oscillateAxis = Vector3.right;
    public float frequency = 1f;
    public bool animateOnSwitched = true;
    public float speed = 0.01f;

    private void Start () 
    {
        startRot = transform.localEulerAngles;
    }

    private void Update()
    {
        if (switchState == animateOnSwitched)
        {
            // Frame-based: at speed 0.01 a full swing cycle takes about 2π / 0.01 ≈ 628 frames.
            phase += speed;
            transform.localEulerAngles = startRot + (oscillateAxis * Mathf.Sin(phase));
        }
    }

    public override void SetProgress(float progress)
    {
        phase = progress;
        transform.localEulerAngles = startRot + (oscillateAxis * Mathf.Sin(phase));
    }

    public override float GetProgress()
    {
        return phase;
    }
}
