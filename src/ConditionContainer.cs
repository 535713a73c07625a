/*
 * Base for components that answer whether a step's condition holds, given optional parameters.
 */
using UnityEngine;

public abstract class ConditionContainer : MonoBehaviour {

    public abstract bool Confirm(params object[] parameters);
}
