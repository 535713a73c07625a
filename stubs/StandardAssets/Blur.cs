// Stand-in for Unity Standard Assets' Blur image effect: a camera component the scripts switch on and off.
namespace UnityStandardAssets.ImageEffects
{
    public class Blur : UnityEngine.MonoBehaviour { }
}
