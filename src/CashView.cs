/*
 * Displays one currency: an icon taken from the currency's Specialization sprites and a text field
 * holding the amount formatted by BigNumber.Get. Initialize sets the icon. UpdateField writes the
 * text and plays CurrencyAnim when one is assigned. Display shows or hides the whole GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class CashView : MonoBehaviour
{

    [SerializeField]
    private RectTransform backTransform;
    [SerializeField]
    private float wideSize;
    [SerializeField]
    private float thinSize;

    private bool isInitialized;

	public GameObject CurrencyIconGO;
	private Image currencyIconIMG;
    public bool DisplayBigIcon = false;

    public Animation CurrencyAnim;

    public bool HasFieldAnimation = false;

    public GameObject TextFiledGO;
    protected Text textFiled;

    void Awake()
    {
        baseInit();
    }

    /// <summary>
    /// Initialize can run before Awake, because Awake waits until the object is first active. Both
    /// therefore call this setup, and the flag makes it run only once.
    /// </summary>
    void baseInit()
    {
        if (!isInitialized)
        {
            textFiled = TextFiledGO.GetComponent<Text>();
            currencyIconIMG = CurrencyIconGO.GetComponent<Image>();
            isInitialized = true;
        }
    }

	public virtual void Initialize (Currency currency)
	{
        baseInit();
		// DisplayBigIcon switches to MarketItemSprite with its aspect preserved; otherwise
		// CurrencyDashBoardSprite is used.
		if (DisplayBigIcon)
		{
			Debug.Log (currencyIconIMG);
			currencyIconIMG.sprite = Specialization.SpecByCurrency [currency].MarketItemSprite;
			currencyIconIMG.preserveAspect = true;
		}
		else
		{			
			currencyIconIMG.sprite = Specialization.SpecByCurrency [currency].CurrencyDashBoardSprite;
		}		
	}






    public void Display (bool value)
    {
        gameObject.SetActive(value);

    }

    public void UpdateField(long input)
    {
        if (CurrencyAnim != null)
        {
            CurrencyAnim.Play();

        }

        if (HasFieldAnimation)
        {
            textFiled.text =  BigNumber.Get(input);
        }else{
            textFiled.text =  BigNumber.Get(input);

        }
    }



}
