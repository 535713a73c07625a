/*
 * Controller for the shared popup. It instantiates the popup once under the SharedPopups root, and
 * on Invoke it fills it from the SharedPopupModel passed as the first parameter.
 */
using UnityEngine;

public class SharedPopupController : WindowController
{
    private static Transform sharedPopupRoot;
    private static Transform SharedPopupRoot
    {
        get
        {
            // The root is looked up by name once and then cached for every instance.
            if (sharedPopupRoot == null)
            {
                sharedPopupRoot = UiController.Instance.PopupsRoot.Find("SharedPopups");
            }
            return sharedPopupRoot;
        }
    }

    [SerializeField]
    GameObject sharedPopupTemplate;

    protected override WindowView View
    {
        get
        {
            // The view is created on first access and reused on later openings.
            if (view == null)
            {
                view = Instantiate(sharedPopupTemplate, SharedPopupRoot, false).GetComponent<SharedPopupView>();
            }

            return view as SharedPopupView;
        }
    }

    public override void Invoke()
    {
        base.Invoke();
        var model = InitialParameters[0] as SharedPopupModel;
        (base.View as SharedPopupView).Initialize(model);
    }
}
