/*
 * Publishes the most recently awakened instance through a static field. Plays this object's
 * "CameraShake" clip each time BlockBuilded is published, and unsubscribes when destroyed.
 */
using UnityEngine;

public class CameraAnimController : MonoBehaviour
{
    public static CameraAnimController CameraAnimCtrl;
    private Animation anim;

    void Awake()
    {
        CameraAnimCtrl = this;
    }

    void Start()
    {
        anim = GetComponent<Animation>();
        EventAggregator.BlockBuilded.Subscribe(OnBlockBuilded);
    }

    public void OnBlockBuilded()
    {
        anim.Play("CameraShake");
    }

    private void OnDestroy()
    {
        EventAggregator.BlockBuilded.Unsubscribe(OnBlockBuilded);
    }
}
