/*
 * Button handler that shows the shared not-implemented popup with its title, the main text key and
 * a default got-it button that closes the current window.
 */
using UnityEngine;
using UnityEngine.UI;


public class NotImplemented : MonoBehaviour
{
    public NotImplemented()
    {
    }

    public void onClick()
    {
        SharedPopupModel model = new SharedPopupModel
        {
            Button = new ButtonModel
            {
                Callback = UiController.Instance.CloseCurrentWindow,
                IsDefault = true,
                Text = "Common.GotIt"
            },
            TitleText = "NotImplementedScreen.Title",
            UpperContentText = "NotImplementedScreen.Main.Text"
        };
        UiController.ShowWindow(WindowName.NotImplemented, model);
    }
}
