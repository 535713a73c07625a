/*
 * Controls a fill layer, this object's first child, which is shown from Awake. When InitStateEnded
 * is published, FadeOut waits 0.7 seconds and then plays "FadeOut". FadeIn re-enables the fill and
 * plays "FadeIn" at once.
 */
using System.Collections;
using Singleton;
using UnityEngine;

public class OverlapLayerController : Singleton<OverlapLayerController>
{
    private Animation animation;
    private GameObject fillGO;

    public void Awake()
    {
        fillGO = transform.GetChild(0).gameObject;
        Enable();
        animation = GetComponent<Animation>();
        EventAggregator.InitStateEnded.Subscribe(FadeOut);
    }

    public void FadeOut()
    {
        StartCoroutine(waitAndPlay("FadeOut"));
    }

    public void FadeIn()
    {
        Enable();
        animation.Play("FadeIn");
    }

    public void Disable()
    {
        fillGO.SetActive(false);
    }

    public void Enable()
    {
        fillGO.SetActive(true);
    }

    private IEnumerator waitAndPlay(string animName)
    {
        // WaitForSeconds counts scaled time, so with Time.timeScale at 0 the clip never starts.
        yield return new WaitForSeconds(0.7f);
        animation.Play(animName);
    }

    private void OnDestroy()
    {
        EventAggregator.InitStateEnded.Unsubscribe(FadeOut);
    }
}
