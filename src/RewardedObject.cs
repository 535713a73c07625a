/*
 * Holds a private Action<bool> field and an Initialize method whose body is empty.
 */
using System;
using UnityEngine;

public class RewardedObject
{

    private Action<bool> isReady;

    public void Initialize()
    {
    }
}
