/*
 * Replays a stored shot. TakeShot freezes the ball at shotOrigin, hides the ghost line and ghost
 * marker, and starts a timed pull-back. Update then animates the drag line and live trajectory
 * from the origin toward the recorded endPoint. When pullBackTime runs out, Update parks the live
 * lines, places the ghost at the recorded shot, and calls FireBall. FireBall resets the level and
 * relaunches the ball with the stored velocity and spin. TouchController fills shotOrigin,
 * shotVelocity, shotAngularVelocity and endPoint each time the player fires.
 */
using UnityEngine;

public class ShotRecorder : MonoBehaviour {

    public LevelController levelController;

    public Ghost ghost;
    public ThrowTrajectory throwTrajectory;

    public Vector3 shotOrigin;
    public Vector3 endPoint;
    public Vector2 shotVelocity;
    public float shotAngularVelocity;

    public AnimationCurve pullBackAnimationCurve;

    /// <summary>
    /// True from TakeShot until the pull-back finishes; Update does nothing while it is false.
    /// </summary>
    private bool _pullBackInProgress = false;
    private float _pullBackProgress = 0f;
    public float pullBackTime = 1f;

    void Update()
    {
        if (_pullBackInProgress)
        {
            // Normalised time of the pull-back, 0 at the start; pullBackTime is the length in
            // seconds.
            float pullBackT = _pullBackProgress / pullBackTime;

            Vector3 newUnDampedPoint = endPoint - shotOrigin;
            newUnDampedPoint = Vector3.Lerp(Vector3.zero, newUnDampedPoint, pullBackAnimationCurve.Evaluate(pullBackT));
            // Twists the line about z by (1 - curve value) * 20 degrees, so it unwinds as the
            // curve rises. A curve value of 0 gives 20 degrees, 0.5 gives 10, and 1 lines up
            // exactly with endPoint.
            newUnDampedPoint = Quaternion.AngleAxis((1-pullBackAnimationCurve.Evaluate(pullBackT))*20, Vector3.forward) * newUnDampedPoint;

            levelController.touchController.Drawline(shotOrigin, newUnDampedPoint, true);
            throwTrajectory.SetLiveLine(shotOrigin, newUnDampedPoint, levelController.touchController.LineWidth(newUnDampedPoint));


            _pullBackProgress += Time.deltaTime;
            if (_pullBackProgress >= pullBackTime)
            {
                Vector3 newRegularPoint = endPoint - shotOrigin;
                _pullBackInProgress = false;
                // A zero-length line placed at x = 1000, with zero width for the live trajectory,
                // is how these lines are put away once the animation ends.
                levelController.touchController.Drawline(Vector3.right * 1000f, Vector3.zero, true);
                throwTrajectory.SetLiveLine(Vector3.right * 1000f, Vector3.zero, 0);
                throwTrajectory.SetGhostLine(shotOrigin, newRegularPoint, levelController.touchController.LineWidth(newRegularPoint));
                ghost.Set(shotOrigin, endPoint, levelController.touchController.LineWidth(newRegularPoint));

                FireBall();
            }

        }

    }

    private void FireBall()
    {
        // The level is reset and the shot started first. Placing the ball and setting its velocity
        // come last, so the launch state is what remains after the resets.
        levelController.Reset();
        levelController.touchController.Reset();
        levelController.goal.OpenDoors(); //Open the closed doors
        levelController.ShotStart();

        Rigidbody2D rb = levelController.ball.GetComponent<Rigidbody2D>();
        // Undoes the kinematic hold from TakeShot and enables the collider so physics moves the
        // ball again.
        rb.isKinematic = false;
        rb.GetComponent<Collider2D>().enabled = true;
        rb.transform.position = shotOrigin;
        rb.velocity = shotVelocity;
        rb.angularVelocity = shotAngularVelocity;
    }

    //Only use the instigate the shot on ShotRecorder if you are referncing a ShotRecorder from another script.
    public void TakeShot()
    {
        // Restarts the timer from zero. Calling this again during a pull-back simply restarts the
        // animation.
        _pullBackInProgress = true;
        _pullBackProgress = 0;
        levelController.ball.transform.position = shotOrigin; //Update the ball manually if it will not not be hit in the update cycle
        Rigidbody2D rb = levelController.ball.GetComponent<Rigidbody2D>();
        // Kinematic keeps the ball still at shotOrigin for the whole pull-back.
        rb.isKinematic = true;
        throwTrajectory.SetGhostLine(Vector3.right * 1000f, Vector3.zero, 0f);
        ghost.Set(Vector3.right * 1000f, Vector3.right * 1000f, 0f);
    }

}
