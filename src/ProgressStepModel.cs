/*
 * Step data with a serialized target value that controllers can overwrite through RequiredValue.
 */
using UnityEngine;

public class ProgressStepModel : StepModel {

    [SerializeField]
    long requiredValue;
    public virtual long RequiredValue {
        get {
            return requiredValue;
        }
        set {
            requiredValue = value;
        }
    }

}
