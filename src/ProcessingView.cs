/*
 * Shows or hides the processing overlay by toggling its root.
 */
using UnityEngine;

public class ProcessingView : MonoBehaviour
{
    [SerializeField]
    private GameObject ProcessingRootGO;

    public void Display(bool value)
    {
        ProcessingRootGO.SetActive(value);
    }
}
