/*
 * Runtime handlers that set shadow options directly on QualitySettings, converting integer
 * arguments to Unity's shadow enums.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestingQuality : MonoBehaviour
{

    public Text ShadowDistField;


    // Use this for initialization
    void Start()
    {


    }

    public void SetShadowQuality(int shadowQuality)
    {
        // Enum.ToObject does not check the value, so an integer outside the enum's defined members
        // is passed through as is.
        QualitySettings.shadows = (ShadowQuality)System.Enum.ToObject(typeof(ShadowQuality), shadowQuality);
    }

    public void SetShadowResolution(int shadowResolution)
    {
        QualitySettings.shadowResolution = (ShadowResolution)System.Enum.ToObject(typeof(ShadowResolution), shadowResolution);

    }

    public void SetFit(int fit)
    {
        QualitySettings.shadowProjection = (ShadowProjection)System.Enum.ToObject(typeof(ShadowProjection), fit);

    }

    public void IncreaseShadowDistance(int value)
    {
        // A negative value lowers the distance.
        QualitySettings.shadowDistance += value;
    }

    public void ResetShadowDistance()
    {
        QualitySettings.shadowDistance = 0;
    }

}
