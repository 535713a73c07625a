/*
 * In Awake, gives the required DevToDev SDK component the dev credentials in debug builds and the
 * production credentials otherwise.
 */
using UnityEngine;
using DevToDev;

[RequireComponent(typeof(DTDEditor.DevToDevSDK))]
public class DevtodevTarget : MonoBehaviour
{
    public DTDEditor.DTDCredentials[] Credentials;
    public DTDEditor.DTDCredentials[] DevCredentials;
    DTDEditor.DevToDevSDK devToDev;

    void Awake()
    {
        devToDev = GetComponent<DTDEditor.DevToDevSDK>();

        devToDev.Credentials = !Debug.isDebugBuild ? Credentials : DevCredentials;
    }
}
