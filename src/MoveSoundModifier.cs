/*
 * Each frame, this eases the block-move audio source back toward pitch 1 and full volume, and
 * decays SoundController's move counter. SoundController turns this object on when a block moves
 * and off when build mode ends.
 */
using UnityEngine;

public class MoveSoundModifier : MonoBehaviour
{
    public static MoveSoundModifier instance;
    private AudioSource BlockMovedSource;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        BlockMovedSource = SoundController.Instance.BlockMovedSource;
    }

    void Update()
    {
        ModifyPopSounds();
    }

    void ModifyPopSounds()
    {
        if (BlockMovedSource.pitch > 1)
            BlockMovedSource.pitch -= Time.deltaTime;
        if (BlockMovedSource.volume < 1)
            BlockMovedSource.volume += Time.deltaTime;

        // Any pitch still above 1.1 after the decrement is re-rolled to a random value between 1
        // and 2.6.
        if (BlockMovedSource.pitch > 1.1)
            BlockMovedSource.pitch = Random.Range(1f, 2.6f);
        if (BlockMovedSource.pitch < 1)
            BlockMovedSource.pitch = 1;

        if (SoundController.Instance.delta > 0)
            SoundController.Instance.delta -= Time.deltaTime * 12;

        // Volume rises a second time each frame, whatever the earlier check found.
        BlockMovedSource.volume += Time.deltaTime;
    }


}
