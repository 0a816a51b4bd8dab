/*
 * While the primary mouse button is held, casts a ray from the pointer through the scene camera
 * and another through the UI camera each frame. It stores the rays, hit flags and hits for other
 * scripts to read. On release it clears only the flags, so the last rays and hits stay in place;
 * readers should check gotSceneRayHit or gotUiRayHit first.
 */
using UnityEngine;

public class TouchRay : MonoBehaviour {

    public Camera sceneCamera;
    private bool _gotSceneRayHit = false;
    private Ray _sceneRay;
    private RaycastHit _sceneHit;


    public Camera uiCamera;
    private bool _gotUiRayHit = false;
    private Ray _uiRay;
    private RaycastHit _uiHit;

    public bool gotSceneRayHit
    {
        get { return _gotSceneRayHit; }
    }

    public Ray sceneRay
    {
        get { return _sceneRay; }
    }

    public RaycastHit sceneHit
    {
        get { return _sceneHit; }
    }

    public bool gotUiRayHit
    {
        get { return _gotUiRayHit; }
    }

    public Ray uiRay
    {
        get { return _uiRay; }
    }

    public RaycastHit uiHit
    {
        get { return _uiHit; }
    }

    void Update()
    {
        //Button Pressed
        if (Input.GetMouseButton(0))
        {
            _sceneRay = sceneCamera.ScreenPointToRay(Input.mousePosition);
            _uiRay = uiCamera.ScreenPointToRay(Input.mousePosition);

            // Both casts use Physics.Raycast with the default layers and unlimited distance, so
            // either ray can hit any collider on those layers.
            _gotSceneRayHit = Physics.Raycast(_sceneRay, out _sceneHit);
            _gotUiRayHit = Physics.Raycast(_uiRay, out _uiHit);

        }
        //Button up
        else
        {
            // The stored rays and hits are deliberately left as they were; only the flags say they
            // are stale.
            _gotSceneRayHit = false;
            _gotUiRayHit = false;
        }
    }
}
