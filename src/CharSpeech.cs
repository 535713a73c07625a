/*
 * Makes the on-screen character speak. Each message restarts the character container with its
 * Enter trigger and starts a coroutine that shows the bubble for three real-time seconds, plays
 * the exit clip, then hides the container. Build denials published on BlockForbidden pick a
 * localized line by reason and set a sad face, while hints set a happy one. Denials and high
 * points show nothing while the state is ui or initial; hints and tutorial messages skip that
 * check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharSpeech : MonoBehaviour {
    public static CharSpeech Instance;
    const int AccessableTutorialStepsCount = 10;
    int lastRndIndex;

    public GameObject TextGO;
    public GameObject SpeechBubbleGO;

    Text SpeechBText;
    public GameObject BubbleMaskGO;
    public GameObject CharacterContainerGO;
    public Animator CharacterContainerAnimator;

    public CharFace Face;

    void Awake () {
        Instance = this;
        SpeechBText = TextGO.GetComponent<Text> ();
        CharacterContainerAnimator.enabled = true;
    }

    void Start () {
        CharFace.Instance.Anim =CharFace.Instance.GetComponent<Animator> ();

        EventAggregator.BlockForbidden.Subscribe (onBlockForbidden);
    }
    public void DisplayCharContainer (bool value) {
        CharacterContainerGO.SetActive (value);
        if(CharFace.Instance.Anim==null)
        {
            CharFace.Instance.Anim=CharFace.Instance.GetComponent<Animator>();
        }
    }

    bool mayShowFirst;

    void onNewHighPointReached () {
        if (isAccessable ()) {
            InterruptAndPlay ();
            // Integer Range excludes its upper bound, so this picks 1 to 3 and the default case is
            // not reached.
            switch (getUniqueRandomInt (1, 4)) {
                case 1:{
                    SpeechBText.text = Localization.GetString ("Character.Speach.NewHighPoint.1.Text");
                    }
                    break;
                case 2:{
                    SpeechBText.text = Localization.GetString ("Character.Speach.NewHighPoint.2.Text");
                    }
                    break;
                case 3:{
                    SpeechBText.text = Localization.GetString ("Character.Speach.NewHighPoint.3.Text");
                    }
                    break;
                default:
                    break;
            }

        }
    }
    void InterruptAndPlay () {
        // StopCoroutine by name only stops coroutines started by name, which is why ShowBubble is
        // started with a string.
        StopCoroutine ("ShowBubble");
        // Turning an active container off and on again restarts its animator before the Enter
        // trigger.
        if(CharacterContainerGO.activeSelf)
        {
         CharacterContainerGO.SetActive(false);
        }
        CharacterContainerGO.SetActive (true);
        CharacterContainerAnimator.SetTrigger ("Enter");
        StartCoroutine ("ShowBubble");
    }

    /// <summary>
    /// Rerolls until the result differs from the previous pick, e.g. after 2 from range 1 to 3 only
    /// 1 or 3 can follow; the range needs at least two values.
    /// </summary>
    int getUniqueRandomInt (int a, int b) {
        int rndIndex = UnityEngine.Random.Range (a, b);
        if (rndIndex == lastRndIndex) {
            while (rndIndex == lastRndIndex) {
                rndIndex = UnityEngine.Random.Range (a, b);
            }
        }
        lastRndIndex = rndIndex;
        return rndIndex;
    }

    void onBlockForbidden (params object[] parameters) {
        if(!isAccessable()){
            return;}

        // The first event parameter must be a DenyReasons value.
        Build.DenyReasons reason = (Build.DenyReasons) parameters[0];
        string resultKey;
        bool mustDisplayText = true;
        switch (reason) {
            case Build.DenyReasons.RunOutOfMoney:
                {

                    var num = getUniqueRandomInt (1, 4);
                    resultKey = $"Character.Speach.NotEnoughMoney.{num}.Text";
                }
                break;
            case Build.DenyReasons.TooClosetoAnotherBuilding:{
                    resultKey = "Character.Speach.CannotBuild.MarketPlace.Text";
                }
                break;
            case Build.DenyReasons.TutorialStepSecondFloor:{
                    var num = mayShowFirst ? 1 : 2;
                    mayShowFirst = !mayShowFirst;
                    resultKey = $"Character.Speach.CannotBuild.FirstFloorDenied.{num}.Text";
                }
                break;

            // No reason, or an unlisted one, shows nothing.
            case Build.DenyReasons.none:
            default:{
                    mustDisplayText = false;
                    resultKey= "...";
                }
                break;
        }
        if (mustDisplayText) {
            InterruptAndPlay ();
            SpeechBText.text = Localization.GetString (resultKey);
            Face.SetSad();
        }
    }
    public void DisplayHint(string hintText){
        InterruptAndPlay ();
        SpeechBText.text = Localization.GetString (hintText);
        Face.SetHappy();

    }
    /// <summary>
    /// Ends the tutorial step right away instead of waiting for the bubble to hide.
    /// </summary>
    public void OnTutorialScreenMessageStarted(string text,OnScreenMessageController instance){
        InterruptAndPlay ();
        SpeechBText.text = Localization.GetString (text);
            CharFace.Instance.Anim.SetTrigger("happy");
            instance.EndStep();
    }

    void OnDestroy () {
        EventAggregator.BlockForbidden.Unsubscribe (onBlockForbidden);
    }
    IEnumerator ShowBubble () {

        CharacterContainerGO.SetActive (true);
        BubbleMaskGO.SetActive (true);
        // Real-time waits keep running when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime (3);
        CharacterContainerAnimator.Play ("SpeechBubbleExit");
        // Waits as many seconds as there are entries in layer 0's current clip info, e.g. one clip
        // gives one second.
        yield return new WaitForSecondsRealtime (CharacterContainerAnimator.GetCurrentAnimatorClipInfo (0).Length);
        CharacterContainerGO.SetActive (false);
    }

    bool isAccessable () {
        if (StateController.CurrentState == State.ui||StateController.CurrentState==State.initial)
            return false;
        else
            return true;
    }
}
