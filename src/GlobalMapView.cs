/*
 * Shows the global map screen with the current city bank panel enabled. It hides the arrow images
 * and the exchange and transfer buttons found by name, then calls a static ShowMsg method on an
 * Android Java activity class with "map".
 */
using UnityEngine;
using UnityEngine.UI;

public class GlobalMapView : FullScreenView
{   
    public override void Show()
    {
        UiController.Instance.CurrentCityBankViewGO.SetActive(true);
        base.Show();

        foreach (Image image in GetComponentsInChildren<Image>())
        {
            if (image.name.Equals("ArrowDn"))
            {
                image.gameObject.SetActive(false);
            }

            if (image.name.Equals("ArrowUp"))
            {
                image.gameObject.SetActive(false);
            }                
        }

        foreach (Button button in GetComponentsInChildren<Button>())
        {
            if (button.name.Equals("ExchangeButton"))
            {
                button.gameObject.SetActive(false);
            }

            if (button.name.Equals("TransferButton"))
            {
                button.gameObject.SetActive(false);
            }

        }

        // The using block disposes the AndroidJavaClass handle after the static call.
        using (AndroidJavaClass javaClass = new AndroidJavaClass("com.zalnerio.pro.MainActivity"))
        {
            javaClass.CallStatic("ShowMsg", "map");
        }
    }

    public override void Close()
    {
        base.Close();
    }
}
