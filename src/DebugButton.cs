/*
 * Toggles a debug button panel and a console object. The global state is set to ui while the
 * console is shown and back to idle when it is hidden.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DebugButton : MonoBehaviour {
    public bool State;
    public bool CansoleState;
    public GameObject DebugBtnsRoot;
    public GameObject CansoleGO;
    public Text CansoleBtnText;

    public void ShowBtns()
    {
        // State is read before it is flipped, so the panel's active value matches the new State.
        DebugBtnsRoot.SetActive(!State);
        State = !State;
    }

    public void DisplayConsole()
    {
        if (CansoleState)
        {
            CansoleBtnText.text = "Show Console";
            // The global:: qualifier is needed because the bool field State hides the State type.
            StateController.CurrentState = global::State.idle;
        }
        else
        {
            StateController.CurrentState = global::State.ui;
			CansoleBtnText.text = "Hide Console";
        }

        CansoleGO.SetActive(!CansoleState);
        CansoleState = !CansoleState;
    }

}
