/*
 * Rotates in discrete steps, ignoring switchState. Each step eases stepAngle degrees about
 * rotateAxis over stepTime seconds along stepCurve, then waits gapTime seconds. _stepTimer counts
 * down during a step and _gapTimer during a pause. When a pause ends, the current angles are
 * captured as the base for the next step.
 */
using UnityEngine;

public class SteppedSpinner : Switchable
{
    private float _gapTimer = 0f;
    private float _stepTimer = 0f;
    private Vector3 _startAngles;

    private float _progress;

    //in editor
    public float stepAngle = 45f;
    public float stepTime = 0.25f;
    public float gapTime = 1f;
    public Vector3 rotateAxis = Vector3.forward;
    public AnimationCurve stepCurve;


    private void Start () 
    {
    }

    private void Update()
    {
        // A positive _gapTimer means the object is pausing; otherwise a step is in progress.
        if(_gapTimer > 0f)
        {
            _gapTimer -= Time.deltaTime;
            if(_gapTimer <= 0)
            {
                _gapTimer = 0;
                _stepTimer = stepTime;
                _startAngles = transform.localEulerAngles;
            }
        }
        else
        {
            _stepTimer -= Time.deltaTime;
            if(_stepTimer <= 0)
            {
                _stepTimer = 0;
                _gapTimer = gapTime;
            }
            // The curve input runs from 0 to 1 as the step elapses. With stepTime 0.25 and 0.1
            // seconds left, it is 0.6.
            float s = stepCurve.Evaluate(1f - (_stepTimer / stepTime));
            
            // Progress is the time left in the current step, which SetProgress writes straight
            // back into _stepTimer.
            _progress = _stepTimer;
            transform.localEulerAngles = _startAngles +(rotateAxis * stepAngle * s);
        }
    }

    public override float GetProgress()
    {
        return _progress;
    }

    public override void SetProgress(float progress)
    {
        transform.rotation = Quaternion.identity;
        _progress = progress;
        _stepTimer = progress;
        _startAngles = transform.localEulerAngles;
    }
}
