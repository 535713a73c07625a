/*
 * Plays the first ParticleSystem found in its children, after delayTime each time the object is
 * enabled, if PlayOnEnable is set.
 */
using UnityEngine;


public class VFXPlayer : MonoBehaviour {

    ParticleSystem Psystem;
    public bool PlayOnEnable;
    public float delayTime;

	void Awake(){
        Psystem = GetComponentInChildren<ParticleSystem>();
	}

    void OnEnable(){
        if (PlayOnEnable)
        {
            // Invoke finds the method by its string name, so renaming PlayEffect stops it from
            // being called.
            Invoke("PlayEffect", delayTime);
        }
    }


    public void PlayEffect(){
        Psystem.Play();
	}
}
