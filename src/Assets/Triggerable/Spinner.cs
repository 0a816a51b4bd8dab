/*
 * Spins the object by rotateAmmount each frame, scaled by a speed between 0 and 1. The speed ramps
 * up while switchState equals spinShwnSwitched and ramps down otherwise. _progress sums the scale
 * actually applied, so SetProgress can rebuild the angle as rotateAmmount * progress.
 */
using UnityEngine;

public class Spinner : Switchable
{
    //Math
    private float _speed = 0f;
    private float _progress = 0f;

    //in editor
    public Vector3 rotateAmmount = Vector3.up;
    public bool spinShwnSwitched = true;
    public bool accelarate = true;
    private float _accelaration = 0.05f;

    private void Start () 
    {
    }

    private void Update()
    {
        if (switchState == spinShwnSwitched)
        {
            // Changes by 0.05 per frame rather than per second, so from rest the spinner reaches
            // full speed after 20 frames.
            _speed = Mathf.Clamp01(_speed + _accelaration);
        }
        else
        {
            _speed = Mathf.Clamp01(_speed - _accelaration);
        }
        if (accelarate)
        {
            transform.localEulerAngles += rotateAmmount * _speed;
            _progress += _speed;
        }
        else if (switchState == spinShwnSwitched)
        {
            // Without acceleration the spin is all-or-nothing: a full step per frame while
            // matching, none otherwise.
            transform.localEulerAngles += rotateAmmount;
            _progress += 1f;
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
        transform.localEulerAngles = rotateAmmount*progress;
    }
}
