/*
 * Scene MonoBehaviour whose Awake publishes itself as the shared coroutine host.
 */
using UnityEngine;

public class Coroutiner : MonoBehaviour
{
    public static Coroutiner Instance;

    #region Unity Methds
    private void Awake()
    {
        Instance = this;
    }
    #endregion
}
