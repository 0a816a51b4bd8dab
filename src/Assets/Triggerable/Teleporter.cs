/*
 * Links a pair of portals. When a collider enters this trigger and waitForExit is false, it plays
 * particles and the portal sound, then moves the assigned ball to the mirrored spot at twin and
 * turns its velocity into twin's frame. The twin's waitForExit flag stops the twin from sending
 * the ball straight back. Leaving either trigger clears both flags and sets triggered, which
 * ShotEnd_CrossPortal reads; Reset clears triggered.
 */
using UnityEngine;

public class Teleporter : MonoBehaviour {

    public Teleporter twin;
    public Rigidbody2D ball;
    public bool waitForExit = false;
    public ParticleSystem particles;
    public AudioPlayer audioPlayer;

    private bool _triggered = false;

    public bool triggered
    {
        get { return _triggered; }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {

        // It always moves the assigned ball, whatever collider actually entered.
        if(!waitForExit)
        {
            //Do Particles fire
            particles.transform.position = ball.transform.position - (particles.transform.forward * 0.3f);
            particles.Emit(100);
            // The pitch is randomised between 0.8 and 1.2 so repeated trips do not sound
            // identical.
            audioPlayer.portal.pitch = 1f + UnityEngine.Random.Range(-0.2f, 0.2f);
            audioPlayer.portal.Play();

            // Set before the ball is moved, so the twin ignores the ball arriving inside its
            // trigger.
            twin.waitForExit = true;
            //Ball transofrmtion
            Vector3 pos = transform.InverseTransformPoint(ball.transform.position);
            // Mirrors the offset across the portal's local x axis. A ball at local y 0.2 here
            // comes out at local y -0.2 in twin.
            pos.y = -pos.y;
            pos = twin.transform.TransformPoint(pos);
            ball.transform.position = pos;

            //twin particles
            twin.particles.transform.position = ball.transform.position - (twin.particles.transform.forward * 0.3f);
            twin.particles.Emit(100);

            //velocity
            Vector3 vel = new Vector3(ball.velocity.x, ball.velocity.y, 0) * -1;
            vel = twin.transform.TransformVector(transform.InverseTransformVector(vel));
            ball.velocity = new Vector2(vel.x, vel.y);
        }
    }

    public void Reset()
    {
        _triggered = false;
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        waitForExit = false;
        twin.waitForExit = false;
        // Only set on exit, so triggered means the ball has fully passed through a portal since
        // the last Reset.
        _triggered = true;
    }

    void OnDrawGizmos()
    {
            Gizmos.color = Color.blue;
            Gizmos.DrawLine(transform.position, transform.position + transform.right);
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, transform.position - transform.right);
    }
}
