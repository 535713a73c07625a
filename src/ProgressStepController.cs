/*
 * An empty component with a constructor, Start and Update that do nothing.
 */
using UnityEngine;

public class ProgressStepController : MonoBehaviour {

    public ProgressStepController() {

    }

    void Start() {

    }

    void Update() {

    }
}
