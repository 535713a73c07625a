/*
 * Popup contents; content fields left null stay hidden.
 */
using UnityEngine;

public class SharedPopupModel
{
    public string TitleText;
    public string UpperContentText;
    public string LowerContentText;
    public ButtonModel Button;
    public Transform ContentTransform;
}
