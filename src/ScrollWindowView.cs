/*
 * Full-screen view that turns multitouch off while shown and back on after closing.
 */
using UnityEngine;

public class ScrollWindowView : FullScreenView
{
    /// <summary>
    /// Slot at which MarketScreenView inserts newly spawned entries.
    /// </summary>
    public int ScrollContentIndex;

    public override void Show()
    {
        Input.multiTouchEnabled = false;
        base.Show();
    }

    public override void Close()
    {
        Input.multiTouchEnabled = true;
        base.Close();
    }
}
