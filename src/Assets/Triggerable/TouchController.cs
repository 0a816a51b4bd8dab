/*
 * Handles aiming and firing with mouse or touch, and does nothing while level select is shown. A
 * press on a non-wall face of meshCollider sets the start point. Dragging draws the pull-back line
 * and live trajectory. Release starts a short retract animation, then launches the ball with a
 * force opposite the drag. Each shot is recorded into level.shotRecorder for replay. _readyForShot
 * spans the drag, _hasHit turns into _force on the first frame the button is no longer held, and
 * _isAnimating spans the retract.
 */
using UnityEngine;

public class TouchController : MonoBehaviour {

    /// <summary>
    /// A plane with a -z normal through the origin, i.e. the z = 0 plane, used to find where the
    /// pointer is.
    /// </summary>
    private Plane _touchPlane = new Plane(Vector3.back, Vector3.zero);
    public Transform ball;
    public float VelocitySquishiness = 0.1f;
    public float VelocityScaleFactor = 20;
    /// <summary>
    /// The drag is clamped to 2 units, which caps both the drawn line and the launch force.
    /// </summary>
    private float maxPullBack = 2;
    private float _speed = 0.49f;
    public GoalController goal;
    public AnimationCurve LineStretch;
    public LevelController level;
    private float _startPointQuantizationValue = 0.1f;

    public Transform lineEnd;

    public ThrowTrajectory throwTrajectory;

    public LineRenderer lineRenderer;
    public Rigidbody2D ballRigidBody;
    public BallTextureSwapper ballTextureSwapper;

    public Ghost ghost;

    public Collider meshCollider;

    void Update()
    {
        if(!GameState.levelSelectIsVisible)
        {
            // _progress rises by 0.49 per frame from 0. The line is drawn at full length, then 51
            // %, then 2 %; when progress reaches 1.47 the ball is launched, on the fourth
            // animating frame.
            if(_isAnimating)
            {
                Vector3 end = _endPoint - _startPoint;
                end = Vector3.ClampMagnitude(end, maxPullBack);
                
                if(_progress < 1)
                {
                    Drawline(_startPoint, end * (1 - _progress), false);
                }
                else //COMPLETE
                {
                    lineRenderer.SetWidth(0, 0);
                    lineEnd.position = Vector3.right*1000f;
                    ballRigidBody.isKinematic = false;
                    ballRigidBody.velocity = _force;
                    // Spin is -50 times the force's x component, so a shot to the right gets
                    // negative angular velocity.
                    ballRigidBody.angularVelocity = Vector2.Dot(Vector3.right, _force)*-50f;

                    GameState.IncrementThrowCount();

                    //FireBall
                    level.shotRecorder.shotOrigin = ballRigidBody.transform.position;
                    level.shotRecorder.shotVelocity = _force;
                    level.shotRecorder.shotAngularVelocity = ballRigidBody.angularVelocity;
                    level.shotRecorder.endPoint = _startPoint + end;

                    _isAnimating = false;
                
                    float lineWidth = LineWidth(_endPoint - _startPoint);
                    ghost.Set(_startPoint, _startPoint + end, lineWidth);
                    throwTrajectory.SetGhostLine(_startPoint, end, lineWidth);
                    throwTrajectory.SetLiveLine(Vector3.right*1000f,Vector3.zero,0f);
                }
                _progress += _speed;
                 
                // Returning here ignores all input until the launch has happened.
                return;
            }

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            // Tests only this object's own collider, not the whole scene.
            bool hittingObject = meshCollider.Raycast(ray, out hit, 1000f);

            if(_readyForShot)
            {
                // While dragging off the collider or onto a wall, a hit is recovered. A ray is
                // cast from just in front of the start point toward where the pointer meets the z
                // = 0 plane, so the drag keeps a point on the surface.
                if(!hittingObject || (hittingObject && HitIsWall(hit)))
                {
                    float distance;
                    if(_touchPlane.Raycast(ray, out distance))
                    {
                        Vector3 mousePos = ray.GetPoint(distance);
                        Vector3 origin = _startPoint;
                        Vector3 dir = mousePos - _startPoint;
                        Vector3 extrusion = Vector3.back*_startPointQuantizationValue;
                        ray = new Ray(origin+extrusion, dir+extrusion);
                        if(meshCollider.Raycast(ray, out hit, 1000f))
                        {
                            hittingObject = true;
                        }
                    }
                }
            }

            //start
            if(Input.GetMouseButtonDown(0) && hittingObject && !HitIsWall(hit))
            {
                _readyForShot = true;
                level.ShotStart();
            }

            //end
            if(Input.GetMouseButtonUp(0) && _readyForShot)
            {
                _readyForShot = false;
                _isAnimating = true;
            }

            //drag
            if(Input.GetMouseButton(0) && hittingObject && _readyForShot)
            {

                Vector3 newPoint = hit.point;
                newPoint.z = 0;

                // On the press frame the start point snaps to a 0.1 grid, so 0.237 becomes 0.2.
                if(Input.GetMouseButtonDown(0))
                {   
                    newPoint.x = RoundToNearest(newPoint.x, _startPointQuantizationValue);
                    newPoint.y = RoundToNearest(newPoint.y, _startPointQuantizationValue);

                    ballTextureSwapper.Randomise();


                    _startPoint = newPoint;
                    _endPoint = newPoint;
                    goal.Reset(true);
                    goal.OpenDoors();
                    _hasHit = true;

                    // The ball is held kinematic at the start point for the whole drag.
                    ball.GetComponent<Rigidbody2D>().isKinematic = true;
                    ball.GetComponent<Collider2D>().enabled = true;
                    ballRigidBody.rotation = UnityEngine.Random.Range(0f,360f);

                    // Resets the level's buttons at the start of every new shot.
                    Reset();
                }
                else
                {
                    _endPoint = newPoint;
                }

                Vector3 endPointRestricted = _endPoint - _startPoint;
                endPointRestricted = Vector3.ClampMagnitude(endPointRestricted, maxPullBack);
                Drawline(_startPoint, endPointRestricted);
                throwTrajectory.SetLiveLine(_startPoint, endPointRestricted, LineWidth(endPointRestricted));
                ballRigidBody.position = XYZToXY(_startPoint);
                ballRigidBody.velocity = Vector2.zero;

            }

            else if(_hasHit)
            {
                _progress = 0f;
                _force = XYZToXY(Vector3.ClampMagnitude(_startPoint - _endPoint, maxPullBack) * VelocityScaleFactor);
                _numShots++;
                _hasHit = false;
            }
        }
    }

    float RoundToNearest(float n, float step)
    {
        return Mathf.Round(n / step) * step;
    }

    /// <summary>
    /// A hit counts as a wall when its normal's dot product with -z is below 0.5, i.e. the face is
    /// turned more than 60 degrees away from -z.
    /// </summary>
    bool HitIsWall(RaycastHit hit)
    {
        return Vector3.Dot(hit.normal, Vector3.back) < 0.5f;
    }

    public void Drawline(Vector3 origin, Vector3 vec, bool setWidth = true)
    {

        // The line is nudged 0.01 toward -z. During the retract, setWidth is false, so the width
        // stays at the full drag's width.
        Vector3 extrusion = new Vector3(0,0,-0.01f);

        lineRenderer.SetPosition(0, origin+extrusion);
        lineRenderer.SetPosition(1, origin + vec+extrusion);
        lineEnd.position = origin + vec+extrusion;
        if(setWidth)
        {
            float width = LineWidth(vec);
            lineEnd.localScale = Vector3.one*width;
            lineRenderer.SetWidth(width, width);
        }
         
    }

    /// <summary>
    /// Width is LineStretch evaluated at half the length, times 0.2. A 2-unit drag gives
    /// LineStretch(1) * 0.2.
    /// </summary>
    public float LineWidth(Vector3 vec)
    {
        return LineStretch.Evaluate(vec.magnitude * 0.5f) * 0.2f;
    }

    public int numShots
    {
        get { return _numShots; }
    }

    private bool _hasHit = false;
    private bool _readyForShot = false;
    private Vector3 _startPoint;
    private Vector3 _endPoint;
    private int _numShots = 0;
    private bool _isAnimating = false;
    private Vector2 _force;
    private float _progress;

    public void Reset()
    {
        foreach(ButtonController button in level.buttons)
        {
            button.Reset();
        }
    }
    private Vector2 XYZToXY(Vector3 vec)
    {
        return new Vector2(vec.x, vec.y);
    }

    /// <summary>
    /// Fetches the renderer, rigidbody, collider, texture swapper and ghost that Update and
    /// Drawline use.
    /// </summary>
    public void Setup()
    {
        lineRenderer = GetComponent<LineRenderer>();
        ballRigidBody = ball.GetComponent<Rigidbody2D>();
        ballTextureSwapper = FindObjectOfType<BallTextureSwapper>();
        ghost = FindObjectOfType<Ghost>();

        meshCollider = GetComponent<Collider>();
    }
}
