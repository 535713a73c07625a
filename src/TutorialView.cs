/*
 * Exposes the scene's TutorialView through a static Instance set in Awake.
 */
using UnityEngine;
using Singleton;

public class TutorialView : MonoBehaviour
{
    public static TutorialView Instance;

    private void Awake()
    {
        Instance = this;
    }
}
