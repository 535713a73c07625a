/*
 * Abstract source for a tap step's target object, resolved when the step runs.
 */
using UnityEngine;

public abstract class TargetFinder : MonoBehaviour
{
    public abstract GameObject Find();
}
