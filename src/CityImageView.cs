/*
 * One city marker on the global map, with the unlocked image as child 0 and the locked image as
 * child 1, each carrying a button. Start positions City0 to City2 by name, hides City3 to City8
 * and wires both buttons. An unlocked marker opens its city window; a locked one opens the
 * locked-city window, or a not-implemented popup once CityIdex reaches the implemented count.
 * ShowUp reveals the marker after a staggered delay, and SetState and unhide act only for City0 to
 * City2.
 */
using UnityEngine;
using UnityEngine.UI;

public class CityImageView : MonoBehaviour
{
    public int CityIdex;
    private GameObject ActiveImageGO;
    private GameObject LockedImageGO;

    private Button ActiveButton;
    private Button LockedButton;
    void Awake()
    {
        // Child order in the hierarchy matters: index 0 must be the unlocked image and index 1 the
        // locked one.
        ActiveImageGO = transform.GetChild(0).gameObject;
        LockedImageGO = transform.GetChild(1).gameObject;
    }

    void Start()
    {
        ActiveButton = ActiveImageGO.GetComponent<Button>();
        LockedButton = LockedImageGO.GetComponent<Button>();
        
        // The position is chosen by the object's name, not by CityIdex.
        if (name.Equals("City0"))
        {
            transform.localPosition = new Vector3(119.6f, -35.8f, 0);
        }

        if (name.Equals("City1"))
        {
            transform.localPosition = new Vector3(151.9f, 278.1f, 0);
        }

        if (name.Equals("City2"))
        {
            transform.localPosition = new Vector3(-268.4f, 133.4f, 0);
        }

        // Markers City3 to City8 are disabled here, and unhide never re-enables them because it
        // acts only for the first three names.
        if (name.Equals("City3"))
        {
            gameObject.SetActive(false);
        }
        if (name.Equals("City4"))
        {
            gameObject.SetActive(false);
        }
        if (name.Equals("City5"))
        {
            gameObject.SetActive(false);
        }
        if (name.Equals("City6"))
        {
            gameObject.SetActive(false);
        }
        if (name.Equals("City7"))
        {
            gameObject.SetActive(false);
        }
        if (name.Equals("City8"))
        {
            gameObject.SetActive(false);
        }

        ActiveButton.onClick.AddListener(OnActiveButtonPress);
        LockedButton.onClick.AddListener(OnLockedButtonPress);

    }

    public void OnActiveButtonPress()
    {
        Debug.Log("OnActiveButtonPress");
        City pickedCity = Singleton.Singleton<World>.Instance.AllCities[CityIdex];
        UiController.ShowWindow(WindowName.City, pickedCity);
    }

    public void OnLockedButtonPress()
    {

        // Indices at or past the implemented count show a not-implemented popup instead of the
        // purchase window.
        if(CityIdex >= Settings.Instance.ImplementedCitiesCount)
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
                UpperContentText = "NotImplementedScreen.City.Text"
            };
            UiController.ShowWindow(WindowName.NotImplemented, model);
        }
        else
        {
            City pickedCity = Singleton.Singleton<World>.Instance.AllCities[CityIdex];
            UiController.ShowWindow(WindowName.LockedCity, pickedCity);
        }
    }

    public void SetState(bool isUnlocked)
    {
        if (name.Equals("City0") || name.Equals("City1") || name.Equals("City2"))
        {
            ActiveImageGO.SetActive(isUnlocked);
            LockedImageGO.SetActive(!isUnlocked);
        }
    }

    public void ShowUp()
    {
        float minInterval = 0.0f;
        float maxInterval = 0.1f;
        // Adds a random part, drawn with bounds 0 and 10 and divided by 100, to CityIdex/12
        // seconds; e.g. index 3 waits 0.25 s plus that random part.
        float time = Rand.NextInSequence((int)(minInterval * 100.0f), (int)(maxInterval * 100.0f)) / 100.0f + (float)CityIdex / 12.0f;
        Invoke("unhide", time);
    }

    void unhide()
    {
        if (name.Equals("City0") || name.Equals("City1") || name.Equals("City2"))
        {
            gameObject.SetActive(true);
        }
    }
}
