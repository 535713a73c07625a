/*
 * Plain data for a popup button: label text, click callback and default flag.
 */
using System;

public class ButtonModel {
    public string Text;
    public Action Callback;
    public bool IsDefault;
}
