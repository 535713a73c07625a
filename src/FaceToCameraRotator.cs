/*
 * Turns its object each frame to share the main camera's forward and up axes; the camera transform
 * is cached once, statically, for all instances.
 */
using UnityEngine;

public class FaceToCameraRotator : MonoBehaviour {
    Transform cachedTransform;
    static Transform CameraTransform;

    void Start () {
        if (CameraTransform == null) {
            CameraTransform = Camera.main.transform;
        }

        cachedTransform = transform;

        turnToCamera ();
    }

    void Update () {
        turnToCamera ();
    }

    void turnToCamera () {
        cachedTransform.LookAt (cachedTransform.position + CameraTransform.rotation * Vector3.forward, CameraTransform.rotation * Vector3.up);
    }
}
