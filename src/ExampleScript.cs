/*
 * At Start, enables or disables RemoteLogger from the inspector flag, then writes one log, one
 * warning and one error message.
 */
using UnityEngine;

public class ExampleScript : MonoBehaviour
{
    public bool remoteLogger = true;

	void Start()
	{
	    if (remoteLogger)
	    {
            RemoteLogger.Enable();
        }
        else
        {
            RemoteLogger.Disable();
        }

        Debug.Log("Test - Log");
        Debug.LogWarning("Test - Warning");
        Debug.LogError("Test - Error");
	}
}
