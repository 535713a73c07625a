/*
 * An empty component with a constructor, Start and Update that do nothing.
 */
using UnityEngine;

public class StepView : MonoBehaviour {

    public StepView() {

    }

    void Start() {

    }

    void Update() {

    }
}
