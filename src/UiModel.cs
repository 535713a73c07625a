/*
 * Singleton that caches screen measurements for placing UI. OnInitialize runs when Instance first
 * finds the scene object. It records the screen size, the height-to-width aspect ratio and Ratio,
 * which converts screen pixels to canvas units, all read from UiController.Instance's
 * CanvasScaler. GetScreenPosition uses Ratio and the cached centre to map world points into canvas
 * space.
 */
using System;
using UnityEngine;


/// <summary>
/// Кэширует размеры экрана, которые подразумеваются при создании UI
/// </summary>
public class UiModel : Singleton.Singleton<UiModel>
{
    public Sprite GlobalMapBlurBackGround;

    public float Ratio;

    public float GreaterAspectRatio;
    public float CurrentAspectRatio;
    public float MatchedHeight;
    public float ReferenceResolutionWigth;
    public Vector3 ScreenCenterPoint;
    private float height;
    private float width;

    /// <summary>
    /// Aspect Ratio, with which mock-ups have been composed
    /// </summary>
    public float FlagmanAspectRatio
    {
        get
        {
            var size = UiController.Instance.CanvasScaler.referenceResolution;
            // Height over width of the reference resolution, so 1080x1920 gives about 1.778.
            return size.y / size.x;
        }
    }

    /// <summary>
    /// Popups shuld be scaled to this value
    /// </summary>
    public float PopupsScaleFactor
    {
        get
        {
            // Example: a 1080x2340 screen gives 2.167 / 1.778 ≈ 1.22, which is clamped to 1. A
            // 1536x2048 screen gives 1.333 / 1.778 = 0.75.
            float AspectRatioRatio = CurrentAspectRatio / FlagmanAspectRatio;
            AspectRatioRatio = Mathf.Clamp01(AspectRatioRatio);
            return AspectRatioRatio;
        }
    }

    public override void OnInitialize()
    {
        height = Screen.height;
        width = Screen.width;
        CurrentAspectRatio = height / width;
        // Canvas height when the canvas width matches the reference width; a 1080x2340 screen with
        // a reference width of 1080 gives 2340.
        MatchedHeight = CurrentAspectRatio * UiController.Instance.CanvasScaler.referenceResolution.x;
        ReferenceResolutionWigth = UiController.Instance.CanvasScaler.referenceResolution.x;
        ScreenCenterPoint = new Vector3(width / 2.0f, height / 2.0f, 0.0f);
        // Canvas units per screen pixel: a 540-pixel-wide screen with a reference width of 1080
        // gives 2.
        Ratio = MatchedHeight / height;
    }

    public Vector3 GetScreenPosition(Vector3 worldPos, bool isAnchoredToCenter = true)
    {
        var pivotPoint = isAnchoredToCenter ? ScreenCenterPoint : Vector3.zero;
        // Offset from the screen centre (or the origin) scaled into canvas units; the camera depth
        // in z is scaled too.
        return (CameraController.Instance.MainCamera.WorldToScreenPoint(worldPos) - pivotPoint) * Ratio;
    }

    public double actualScreenDiagonal
    {
        get
        {
            double x = Math.Pow(Screen.height, 2) + Math.Pow(Screen.width, 2);
            double diagonal = Math.Sqrt(x);
            // Screen diagonal in pixels divided by dots per inch, giving the size in inches.
            return diagonal / Screen.dpi;
        }
    }
}
