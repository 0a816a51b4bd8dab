/*
 * A switch that, on each 2D collision, flips its own state and every listed switchable's state.
 * Awake records the starting state and progress of each so that Reset can restore them.
 */
using UnityEngine;

public class ButtonController : Switchable
{
    public Switchable[] switchables;

    private bool _hasBeenSwitched = false;
    public bool hasBeenSwitched
    {
        get { return _hasBeenSwitched; }
    }

    //as they were before the shot
    private bool _startState;
    private bool[] _startStates;
    private float[] _startProgress;

    /// <summary>
    /// Needs switchables set before it runs; the two saved arrays are indexed in step with that
    /// list.
    /// </summary>
    private void Awake()
    {
        _startState = switchState;
        _startStates = new bool[switchables.Length];
        _startProgress = new float[switchables.Length];
        for (int i = 0; i < switchables.Length; i++)
        {
            _startStates[i] = switchables[i].switchState;
            _startProgress[i] = switchables[i].GetProgress();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        switchState = !switchState;
        _hasBeenSwitched = true;
        foreach (Switchable switchable in switchables)
        {
            // Each switchable is set to the opposite of its current state, so a second hit
            // restores the first.
            switchable.SetState(!switchable.switchState);
        }
    }

    public void Reset()
    {
        switchState = _startState;
        _hasBeenSwitched = false;
        for (int i = 0; i < switchables.Length; i++)
        {
            // State is restored before progress for each switchable.
            switchables[i].SetState(_startStates[i]);
            switchables[i].SetProgress(_startProgress[i]);
        }
    }
}
