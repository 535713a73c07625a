/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class OnScreenMessageView : MonoBehaviour {

    void Start() {

    }

    void Update() {

    }
}
