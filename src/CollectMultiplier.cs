/*
 * Turns a wallet amount into a goal: the value rounded to one significant digit, times Multiplier.
 */
using UnityEngine;
using System;

public class CollectMultiplier : MonoBehaviour {

    public int Multiplier;
    public int ID;
    CollectCurrencyModel collectCurrencyModel;

    public CollectMultiplier() {

    }

    public long MultiplyValue(long value) {
        int baseValue = 0;
        long tmpValue = value;

        while (tmpValue >= 10) {
            tmpValue /= 10;
            baseValue++;
        }

        // For 4,700 and Multiplier 3 this gives 5 × 1,000 × 3 = 15,000; halves round to even, so
        // 2,500 becomes 2,000 before scaling.
        return (long)(Math.Round(value / Math.Pow(10, baseValue)) * Math.Pow(10, baseValue) * Multiplier);
    }
}
