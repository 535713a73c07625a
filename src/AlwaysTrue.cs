/*
 * A condition that confirms on every call and ignores any parameters.
 */
using UnityEngine;

public class AlwaysTrue : ConditionContainer {

    public override bool Confirm(params object[] parameters) {
        return true;
    }
}
