/*
 * Plays an animation each time the object is enabled. Awake picks the player once: a legacy
 * Animation, which always plays "ShowUp", takes precedence over an Animator. The Animator plays
 * the state named by input, or Play(0) when input is empty.
 */
using System;
using UnityEngine;

public class OnEnablePlayer : MonoBehaviour 
{
    private Animator animator;
    private Animation thisAnimation;
    public string input;
    private Action Play;

    void Awake()
    {
        if (GetComponent<Animation>() != null)
        {
            thisAnimation = GetComponent<Animation>();
            Play = AnimationPlay;
        }
        else if (GetComponent<Animator>() != null)
        {
            animator = GetComponent<Animator>();
            Play = AnimatorPlay;
        }
    }

    void AnimatorPlay()
    {
        if (!string.IsNullOrEmpty(input))
        {
            animator.Play(input);
        }
        else
        {
            animator.Play(0);
        }
    }

    void AnimationPlay()
    {
        thisAnimation.Play("ShowUp");
    }

    void OnEnable()
    {
        // input must be non-null even on the Animation path. With neither component present, Play
        // stays null and enabling does nothing.
        if (input != null && Play != null)
        {
            Play();
        }
    }
}
