/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class DragNDropInputAggregator : MonoBehaviour {

    void Start() {

    }

    void Update() {

    }
}
