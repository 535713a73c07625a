/*
 * Plays the smile or sad enter animation on its animator; Awake registers it as the static
 * instance.
 */
using UnityEngine;

public class CharFace : MonoBehaviour {
    public static CharFace Instance;
    public Animator Anim;

    void Awake () {
        Instance = this;
    }
    public void SetHappy () {
        Anim.Play ("SmileEnter");
    }
    public void SetSad () {
        Anim.Play ("SadEnter");
    }
}
