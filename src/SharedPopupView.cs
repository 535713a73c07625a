/*
 * Shared popup view. Initialize shows the title, one of two buttons and any optional texts or
 * content from the model. Close hides every optional part, releases the content transform and
 * removes the button listeners, so each showing starts empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class SharedPopupView : PopupView
{
    [SerializeField]
    private Text title;
    [SerializeField]
    private Text upperContentText;
    [SerializeField]
    private Text lowerContentText;
    [SerializeField]
    private Transform contentTransform;

    [SerializeField]
    private Button defButton;
    [SerializeField]
    private Button rewardButton;

    private Button currentButton;

    private SharedPopupModel model;

    public void Initialize(SharedPopupModel model)
    {
        this.model = model;

        title.text = Localization.GetString(model.TitleText);

        // Only one of the two buttons is activated, chosen by IsDefault.
        if (model.Button.IsDefault)
        {
            currentButton = defButton;
        }
        else
        {
            currentButton = rewardButton;
        }

        currentButton.gameObject.SetActive(true);
        currentButton.GetComponentInChildren<Text>().text = Localization.GetString(model.Button.Text);
        // A listener is added on each Initialize. Close removes all listeners from both buttons,
        // so callbacks do not pile up across showings.
        currentButton.onClick.AddListener(delegate
        {
            model.Button.Callback();
        });

        // A null text leaves its field inactive, as Close left it.
        if (model.UpperContentText != null)
        {
            upperContentText.text = Localization.GetString(model.UpperContentText);
            upperContentText.gameObject.SetActive(true);
        }

        if (model.LowerContentText != null)
        {
            lowerContentText.text = Localization.GetString(model.LowerContentText);
            lowerContentText.gameObject.SetActive(true);
        }

        if (model.ContentTransform != null)
        {

            contentTransform.gameObject.SetActive(true);
            // Reparents the caller's transform into the popup until Close takes it out.
            model.ContentTransform.SetParent(contentTransform);
        }
    }

    public override void Close()
    {
        // Every optional part is deactivated, so the next Initialize shows only what its model
        // provides.
        GameObject[] objectsToClose = new GameObject[]
        {
            defButton.gameObject,
            rewardButton.gameObject,
            upperContentText.gameObject,
            lowerContentText.gameObject,
            contentTransform.gameObject
        };

        foreach (var item in objectsToClose)
        {
            item.SetActive(false);
        }

        base.Close();

        // The caller's content leaves the popup, so a later show holds only its own content.
        if (model.ContentTransform != null)
        {
            model.ContentTransform.SetParent(null);
        }

        defButton.onClick.RemoveAllListeners();
        rewardButton.onClick.RemoveAllListeners();
    }

    public override void Show()
    {
        base.Show();

        // Becoming the last sibling draws this popup above the other shared popups.
        transform.SetAsLastSibling();
    }
}
