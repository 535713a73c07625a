/*
 * Plays music, ambience and sound effects in response to aggregated game events and direct calls.
 * Music loops as track 0 followed by a random silence. Block moves raise the moved-source's pitch
 * and lower its volume, while MoveSoundModifier, activated here, eases them back each frame. The
 * shared delta field counts recent moves: this class raises and resets it, and MoveSoundModifier
 * decays it.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class SoundController : MonoBehaviour
{
    /// <summary>
    /// Move sounds play only while delta is below this value.
    /// </summary>
    [SerializeField] private float moveSoundSpeedTsheshold;
    [SerializeField] private float popSoundVolumeTsreshold;
    /// <summary>
    /// Volume drop per block move, floored at popSoundVolumeTsreshold.
    /// </summary>
    [SerializeField] private float popSoundVolumeDelta;

    public enum MusicNames
    {
        Ingame,
        Menu
    }

    public static SoundController Instance;

    public AudioSource BlockMovedSource;
    public AudioSource BlockBuildedSource;
    public AudioSource TutorialGoalSource;
    public AudioSource PopupOpeningSource;
    public AudioSource MusicSource;
    public AudioSource EnvironmentSource;
    public AudioClip[] SoundFXClipArr;
    public AudioClip[] TracksArr;
    private GameObject moveSoundModifGO;
    float musicLength;

    float quietLength;
    public int MinQuietPercent;
    public int MaxQuietPercent;

    public enum SoundFXnames
    {
        BuildSound,
        MoveSound,
        ForbiddenSound
    }

    public SoundFXnames FXname;

    /// <summary>
    /// Recent-move counter, raised by 0.4 per move and decayed by MoveSoundModifier at 12 per
    /// second.
    /// </summary>
    public float delta = 0;

    private void Awake()
    {
        Instance = this;
        // Reads MoveSoundModifier's static instance, so that Awake must have already run.
        moveSoundModifGO = MoveSoundModifier.instance.transform.gameObject;
        BlockMovedSource.pitch = 1;
        // Only the first track's length sets both the music loop and the silence length.
        musicLength = TracksArr[0].length;
    }

    void Start()
    {
        PlayMusic();
        PlaySound(1, EnvironmentSource);
        EventAggregator.BuildingScreenOpened.   Subscribe(onBuildingScreenOpen);
        EventAggregator.MarketScreenOpened.     Subscribe(onMarketScreenOpen);
        EventAggregator.ItemBought.             Subscribe(OnItemBuy);

        EventAggregator.BuildStateEnded.        Subscribe(OnBuildModeEnded);
        EventAggregator.BlockMoved.             Subscribe(OnBlockMoved);
        EventAggregator.BlockBuilded.           Subscribe(OnBlockbuilded);
        EventAggregator.BlockForbidden.         Subscribe(OnBlockForbidden);
    }
    void OnDestroy()
    {
        EventAggregator.BuildingScreenOpened.Unsubscribe(onBuildingScreenOpen);
        EventAggregator.MarketScreenOpened.Unsubscribe(onMarketScreenOpen);
        EventAggregator.ItemBought.Unsubscribe(OnItemBuy);
        EventAggregator.BuildStateEnded.Unsubscribe(OnBuildModeEnded);
        EventAggregator.BlockMoved.Unsubscribe(OnBlockMoved);
        EventAggregator.BlockBuilded.Unsubscribe(OnBlockbuilded);
        EventAggregator.BlockForbidden.Unsubscribe(OnBlockForbidden);
    }

    /// <summary>
    /// Plays track 0, then after its length KeepSilence waits quietLength before calling this
    /// again. For example, if 30 is drawn and the track is 120 s long, the gap is 0.3 × 120 = 36 s.
    /// </summary>
    void PlayMusic()
    {
        PlaySound(0, MusicSource);
        quietLength = (Rand.Next(MinQuietPercent, MaxQuietPercent)/ 100f) * musicLength;
        Invoke("KeepSilence",musicLength);
    }

    void KeepSilence()
    {
        Invoke("PlayMusic", quietLength);
    }

    private void onBuildingScreenOpen()
    {
        PlaySound(3, PopupOpeningSource);
    }

    private void onMarketScreenOpen()
    {
        PlaySound(4, PopupOpeningSource);
    }

    public void OnTutorialStepCompleted()
    {
        PlaySound(5, TutorialGoalSource);
    }
    public void OnButtonPressed()
    {
        PlaySound(7, PopupOpeningSource);
    }
    public void OnItemBuy(params object[] parameters)
    {
        PlaySound(8, PopupOpeningSource);
    }

    /// <summary>
    /// Turning the modifier off stops the per-frame easing of pitch, volume and delta.
    /// </summary>
    public void OnBuildModeEnded()
    {
        moveSoundModifGO.SetActive(false);
        
    }

    /// <summary>
    /// Restores the moved-source to pitch 1 and volume 1 and clears delta, so the next move starts
    /// from the base sound.
    /// </summary>
    public void OnBlockbuilded()
    {
        BlockMovedSource.pitch = 1;
        BlockMovedSource.volume = 1;
        delta = 0;
        PlaySound(0, BlockBuildedSource);
    }

    /// <summary>
    /// Each move adds 0.1 to pitch and 0.4 to delta, until delta reaches about 2. For example, with
    /// a threshold of 1, the first two quick moves play a sound at delta 0.4 and 0.8, but the
    /// third, at 1.2, stays silent until the decay brings delta back under 1.
    /// </summary>
    public void OnBlockMoved()
    {
        BlockMovedSource.pitch += 0.1f;
            if (delta < 2)
                delta += 0.4f;
        BlockMovedSource.volume -= popSoundVolumeDelta;
            if (BlockMovedSource.volume < popSoundVolumeTsreshold)
                BlockMovedSource.volume = popSoundVolumeTsreshold;
        if (delta < moveSoundSpeedTsheshold)
            PlaySound(1, BlockMovedSource);
        moveSoundModifGO.SetActive(true);
    }

    /// <summary>
    /// Played when the resource is collected from a building
    /// </summary>
    public void OnResourceCollected()
    {
        PlaySound(9, BlockMovedSource);
    }

    /// <summary>
    /// Music and environment sources index TracksArr, and every other source indexes
    /// SoundFXClipArr. Every call in this class leaves oneShot false, so the source's clip is
    /// replaced and restarted.
    /// </summary>
    void PlaySound(int index, AudioSource source, bool oneShot = false)
    {
        AudioClip[] arr;
        if (source == MusicSource || source == EnvironmentSource)
            arr = TracksArr;
        else
            arr = SoundFXClipArr;
        source.clip = arr[index];
        if (oneShot)
            source.PlayOneShot(source.clip);
        else
            source.Play();
    }

    /// <summary>
    /// Resets the move audio the same way a finished build does, but plays the forbidden clip.
    /// </summary>
    public void OnBlockForbidden(params object[] parameters)
    {
        BlockMovedSource.pitch = 1;
        BlockMovedSource.volume = 1;
        delta = 0;
        PlaySound(2, BlockBuildedSource);
    }

    public void OnDialogueScreenOpen()
    {
        PlaySound(10,PopupOpeningSource);
    }
}
