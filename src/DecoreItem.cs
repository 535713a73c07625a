/*
 * A plain market item that adds nothing to the base Item.
 */
using System;
using UnityEngine;

[Serializable]
public class DecoreItem : Item
{
    public DecoreItem()
    {
    }
}
