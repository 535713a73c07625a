/*
 * Gives a collect step its required amount, from SpecItem.GetPrice for Spec with 1.
 */
using UnityEngine;

public class CollectAmountReplacer : MonoBehaviour {

    public Currency Spec;

    public long Value {
        get {
            return SpecItem.GetPrice(Spec, 1);
        }
    }
}
