/*
 * Shows the current build price as a negative amount and tints a tape image red when that price
 * exceeds the current city's soft balance, and green otherwise. The fields refresh each time the
 * object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class Block_DashBoard : MonoBehaviour {
    public GameObject BuildModeFieldGO;
    public GameObject PriceToBuildGO;
    public   TextMesh priceToBuildText;
    public GameObject tapeGO;
    public Image tapeImage;
    static Color32 GreenTransp = new Color32 (38, 144, 34, 255);
    static Color32 RedTransp = new Color32 (189, 00, 00, 255);

    void Awake () {
        tapeImage=tapeGO.GetComponent<Image>();
        priceToBuildText=PriceToBuildGO.GetComponent<TextMesh>();
    }
    void OnEnable()
    {
        UpdateFields();
    }
    public void UpdateFields(){
        priceToBuildText.text="-"+BigNumber.Get (Singleton.Singleton<EconomyController>.Instance.PriceToBuild);
        // A price equal to the balance counts as affordable and stays green.
        if (Singleton.Singleton<EconomyController>.Instance.PriceToBuild > World.CurrentCity.Bank.SoftAmount)
            tapeImage.color = RedTransp;
        else
            tapeImage.color = GreenTransp;
    }
}
