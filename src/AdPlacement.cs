/*
 * Names where an ad can be shown, with none for no placement.
 */
using UnityEngine;

public enum AdPlacement {
    DailyDouble,
    Automation,
    Area,
    none
}
