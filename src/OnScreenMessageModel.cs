/*
 * Step data: the speech text and a HasDelay flag.
 */
using UnityEngine;

public class OnScreenMessageModel : StepModel {

    public string MessageText;
    public bool HasDelay;

}
