/*
 * Holds one float, the length of the pause after a goal is completed.
 */
using UnityEngine;

public class GoalModel : MonoBehaviour {

    public float CompletedPauseLength;
}
