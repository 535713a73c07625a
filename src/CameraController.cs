using UnityEngine;

// The camera rig: this transform is the pivot on the ground and MainCamera is its child looking at it.
// It pans by BuildController.Drag, and two fingers zoom (field of view) and turn it around the vertical axis.
public class CameraController : MonoBehaviour
{
    public static CameraController Instance;

    public Camera MainCamera;

    const float MinFieldOfView = 20, MaxFieldOfView = 80;

    Quaternion initialRotation;
    float initialFieldOfView;
    bool isPinching;
    Vector2 lastTouchA, lastTouchB;

    void Awake()
    {
        Instance = this;
        MainCamera = GetComponentInChildren<Camera>();
        initialRotation = transform.rotation;
        initialFieldOfView = MainCamera.fieldOfView;
    }

    void LateUpdate()
    {
        var settings = Settings.Instance;
        if (!BuildController.NavigationEnabled)
        {
            isPinching = false;
            return;
        }
        // Drag is the world offset from where the press started to where the pointer is; moving
        // the pivot along it brings the pressed point back under the pointer, and after release
        // BuildController eases Drag out by DragReduceFactor so the camera glides on.
        var drag = BuildController.Drag;
        if (drag != Vector3.zero)
            SetPivot(transform.position + new Vector3(drag.x, 0, drag.z) * (settings.DragSensitivity * Time.deltaTime));

        if (Input.touchCount != 2)
        {
            isPinching = false;
            return;
        }
        Vector2 a = Input.GetTouch(0).position, b = Input.GetTouch(1).position;
        if (isPinching)
        {
            float gain = settings.ZoomAndRotateSensitivity;
            // Fingers moving apart zoom in (narrower view), closing them zooms out.
            float pinch = (lastTouchA - lastTouchB).magnitude - (a - b).magnitude;
            MainCamera.fieldOfView = Mathf.Clamp(MainCamera.fieldOfView + pinch * settings.PerspectiveZoomSpeed * gain, MinFieldOfView, MaxFieldOfView);
            // A counter-clockwise twist turns the rig clockwise seen from above, so the city turns with the fingers.
            float turn = Angle(b - a) - Angle(lastTouchB - lastTouchA);
            if (turn > 180) turn -= 360;
            if (turn < -180) turn += 360;
            transform.rotation = Quaternion.Euler(0, turn * settings.RotateSpeed * gain, 0) * transform.rotation;
        }
        lastTouchA = a;
        lastTouchB = b;
        isPinching = true;
    }

    static float Angle(Vector2 v) => System.MathF.Atan2(v.y, v.x) * Mathf.Rad2Deg;

    // Keeps the pivot over the city grid once the grid is known.
    void SetPivot(Vector3 pos)
    {
        if (BuildController.GridX > 0)
        {
            pos.x = Mathf.Clamp(pos.x, 0, BuildController.GridX);
            pos.z = Mathf.Clamp(pos.z, 0, BuildController.GridZ);
        }
        transform.position = pos;
    }

    // Centres the view on the target; a pan still gliding would carry the camera away, so it stops.
    public void MoveCameraToTarget(Vector3 target)
    {
        BuildController.Drag = Vector3.zero;
        SetPivot(new Vector3(target.x, transform.position.y, target.z));
    }

    // A city's starting view: its ground point (x, z), with the rig's first turn and zoom.
    public void PlaceCameraInInitialPos(Vector2 pos)
    {
        transform.rotation = initialRotation;
        MainCamera.fieldOfView = initialFieldOfView;
        isPinching = false;
        MoveCameraToTarget(new Vector3(pos.x, 0, pos.y));
    }
}
