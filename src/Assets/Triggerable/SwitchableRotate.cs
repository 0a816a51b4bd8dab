/*
 * Eases the local rotation between the angles captured in Start and those angles plus
 * rotateAmmount, shaped by animCurve. _progress moves by speed each frame toward 1 while
 * switchState or any listed button is on, and back toward 0 otherwise.
 */
using UnityEngine;

public class SwitchableRotate : Switchable
{
    public ButtonController[] buttons;

    //Math
    private Vector3 _startAngles;
    private Vector3 _endAngles;
    private float _progress;

    //in editor
    public Vector3 rotateAmmount = Vector3.back * 360;
    public bool switchStateFromButtons = true;
    public AnimationCurve animCurve;
    public float speed = 0.05f;

    private void Start () 
    {
        _startAngles = transform.localEulerAngles;
        _endAngles = _startAngles + rotateAmmount;
    }

    private void Update()
    {
        // One switched-on button is enough; the loop stops at the first one found.
        bool buttonState = false;
        foreach(ButtonController button in buttons)
        {
            if(button.switchState)
            {
                buttonState = true;
                break;
            }
        }
        if (switchState || buttonState)
        {
            _progress += speed;
        }
        else
        {
            _progress -= speed;
        }
        // Clamped to 0..1 every frame. At speed 0.05 a full turn-in or turn-back takes 20 frames.
        _progress = Mathf.Clamp01(_progress);
        transform.localEulerAngles = Vector3.Lerp(_startAngles,_endAngles,animCurve.Evaluate(_progress));
    }

    /// <summary>
    /// Only stores the value; the rotation catches up on the next Update.
    /// </summary>
    public override void SetProgress(float progress)
    {
        _progress = progress;
    }

    public override float GetProgress()
    {
        return _progress;
    }
}
