/*
 * Slides the object between the position captured in Start and that position plus offset, shaped
 * by animationCurve. _progress rises while switchState is on and falls while it is off, clamped to
 * 0..1. With oscillate, reaching either end flips switchState, so the object ping-pongs.
 */
using UnityEngine;

public class SwitchableTranslate : Switchable
{
    //Math
    private Vector3 _startPosition;
    private Vector3 _endPosition;
    private float _progress;

    //in editor
    public float speed = 0.05f;
    public Vector3 offset;
    public bool localOffset;
    public AnimationCurve animationCurve = AnimationCurve.Linear(0, 0, 1, 1);
    public bool oscillate;
    public bool localPosition;


    private void Start () 
    {
        // localPosition chooses whether start and end are parent-relative or world coordinates;
        // Update writes the same kind back.
        if (localPosition)
        {
            _startPosition = transform.localPosition;
        }
        else
        {
            _startPosition = transform.position;
        }
        // With localOffset, offset is turned by the object's rotation at Start, so it follows the
        // object's facing.
        if(localOffset)
        {
            _endPosition = _startPosition + (transform.rotation * offset);

        }
        else
        {
            _endPosition = _startPosition + offset;
        }
    }

    private void Update()
    {
        if (switchState)
        {
            // Scaled by deltaTime * 60, so speed means per frame at 60 fps. A speed of 0.05 moves
            // 3 units of progress per second, so a full slide takes one third of a second.
            _progress += speed * Time.deltaTime * 60;
        }
        else
        {
            _progress -= speed * Time.deltaTime * 60;
        }
        if(oscillate)
        {
            // The overshoot is tested before clamping; after the clamp, progress could never be
            // seen outside 0..1 and the direction would never flip.
            if(_progress > 1 || _progress < 0)
            {
                switchState = !switchState;
            }
        }
        _progress = Mathf.Clamp01(_progress);
        if (localPosition)
        {
            transform.localPosition = Vector3.Lerp(_startPosition,_endPosition,animationCurve.Evaluate(_progress));
        }
        else
        {
            transform.position = Vector3.Lerp(_startPosition, _endPosition, animationCurve.Evaluate(_progress));
        }
    }

    public override void SetProgress(float progress)
    {
        // Only stores the value; the position catches up on the next Update.
        _progress = progress;
    }

    public override float GetProgress()
    {
        return _progress;
    }
}
