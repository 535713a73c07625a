/*
 * Menu item visuals: bin show and exit animations, and a greyed, non-pressable look when the item
 * is unavailable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class ObjectItemView : MonoBehaviour {
    Animator animator;

    [SerializeField]
    Image image;

    [SerializeField]
    Image touchTriggerImage;

    ObjectItemController controller;

    Color activeColor = Color.white;
    Color inactiveColor = new Color(.65f, .65f, .65f, 1);

    void Awake()
    {
        controller = GetComponent<ObjectItemController>();
        animator = GetComponent<Animator>();
    }

    public void DisplayBin(bool value)
    {
        // The animator is fetched again so the call works even before Awake has run.
        animator = GetComponent<Animator>();

        string stateName = value ? "ShowUp" : "Exit";

        animator.Play(stateName);
    }

    public void SetItemState(bool value)
    {
        // Inactive items are greyed to 65% and their touch image is disabled, so they take no
        // presses.
        image.color = value == false ? inactiveColor : activeColor;
        touchTriggerImage.enabled = value;
    }
}
