/*
 * Fills the city info popup with the title and building count, and hides the edit and reset
 * buttons found by name among its children.
 */
using UnityEngine;
using UnityEngine.UI;

public class CityScreenView : PopupView
{
    [SerializeField]
    private Text cityTitle;
    [SerializeField]
    private Text buildingsCountField;

    [SerializeField]
    private GameObject AdditionalWalletsRoot;

    public void Initialize(string cityName, int buildingsCount)
    {
        foreach (Button button in GetComponentsInChildren<Button>())
        {
            if (button.name.Equals("EditButton"))
            {
                button.gameObject.SetActive(false);
            }

            if (button.name.Equals("ResetButton"))
            {
                button.gameObject.SetActive(false);
            }
        }

        cityTitle.text = cityName;
        cityTitle.gameObject.AddComponent<Localizator>();
        buildingsCountField.text = buildingsCount.ToString();

        int additionalWalletsCounter = 0;

        // Counts active wallet children; the whole wallet group is hidden when none are active,
        // and Close re-enables it so the next Initialize counts under a visible root.
        foreach (Transform t in AdditionalWalletsRoot.transform)
        {
            if (t.gameObject.activeSelf)
            {
                additionalWalletsCounter++;
            }
        }

        AdditionalWalletsRoot.SetActive(additionalWalletsCounter > 0);
    }

    public override void Close()
    {
        AdditionalWalletsRoot.SetActive(true);
        base.Close();
    }

     public override void Show()
    {
          base.Show();
    }
}
