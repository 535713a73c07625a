/*
 * Drives one market entry. Initialize fills the title, icons and price from an Item, and event
 * subscriptions keep the buy button's sprite matched to whether the current city's wallet covers
 * the price. Awake subscribes to the level, market and purchase events, and Initialize adds the
 * language event. Each frame the entry shrinks with its distance from the scroll view's centre and
 * tilts with the scroll speed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ItemView : MonoBehaviour
{
    public Item item;

    public Text Title;
    private string cachedString;

    private bool isVisible;

    /// <summary>
    /// Setting this also activates or deactivates the GameObject, which stops its Update and the
    /// per-frame transform.
    /// </summary>
    public bool IsVisible
    {
        set
        {
            isVisible = value;
            gameObject.SetActive(value);
        }
        get { return isVisible; }
    }

    public Image ItemIconIMG;
    public Image CurrencyIconIMG;
    public Image HeaderIMG;
    public Text PriceField;
    public Sprite AvailableBtnSprite;
    public Sprite UnavailableBtnSprite;
    public Image BtnIMG;

    private RectTransform rectTransform;
    public ScrollRect scrollRect;
    public RectTransform ScrollRectTransform;
    public ScrollWindowView ScrollWindowView;

    private float rotBase;
    private float rndRot;

    private bool isAvailable;

    public bool IsAvailable
    {
        set
        {
            isAvailable = value;
            if (value == true)
                BtnIMG.sprite = AvailableBtnSprite;
            else
                BtnIMG.sprite = UnavailableBtnSprite;
        }
        get { return isAvailable; }
    }
    

    /// <summary>
    /// The item must be stored before displayTextField, the price field and setItemState read it.
    /// cachedString keeps the name as a localization key so that a language change can render the
    /// title again.
    /// </summary>
    public virtual void Initialize(Item item, ScrollWindowView scrollView)
    {
        this.item = item;
        this.ScrollWindowView = scrollView;

        cachedString = this.item.Name;
        displayTextField();
        ItemIconIMG.sprite = this.item.IconSprite;
        CurrencyIconIMG.sprite = Specialization.SpecByCurrency[this.item.Currency].MarketItemSprite;
        HeaderIMG.sprite = item.HeaderSprite;
        PriceField.text = BigNumber.Get(this.item.Price);

        setItemState();
        EventAggregator.LanguageChanged.Subscribe(onLanguageChanged);
    }

    private void onLanguageChanged()
    {
        displayTextField();
    }

    protected virtual void displayTextField()
    {
        Title.text = Localization.GetString(cachedString);
    }

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();

        // Each entry gets a random base tilt in degrees and its own scale for how strongly scroll
        // speed adds to that tilt.
        rotBase = UnityEngine.Random.Range(-5f, 5f);
        rndRot = UnityEngine.Random.Range(.5f, 2f);

        EventAggregator.LevelCleared.Subscribe(onLevelCleared);
        EventAggregator.MarketScreenOpened.Subscribe(setItemState);
        EventAggregator.ItemBought.Subscribe(onOtherItemBought);
    }

    

    /// <summary>
    /// After a level is cleared the entry stops reacting to market, purchase and language events,
    /// but it keeps this LevelCleared subscription until OnDestroy.
    /// </summary>
    private void onLevelCleared()
    {
        EventAggregator.MarketScreenOpened.Unsubscribe(setItemState);
        EventAggregator.ItemBought.Unsubscribe(onOtherItemBought);
        EventAggregator.LanguageChanged.Unsubscribe(onLanguageChanged);
    }

    private void OnDestroy()
    {
        EventAggregator.LevelCleared.Unsubscribe(onLevelCleared);
        EventAggregator.MarketScreenOpened.Unsubscribe(setItemState);
        EventAggregator.ItemBought.Unsubscribe(onOtherItemBought);
        EventAggregator.LanguageChanged.Unsubscribe(onLanguageChanged);
    }

    void Start()
    {
        handleTransform();
    }

    public void OnItemPressed()
    {
        // The slot is stored before the purchase so that MarketScreenView.SpawnItem can put the
        // replacement entry in this place. A successful purchase then hides this entry.
        ScrollWindowView.ScrollContentIndex = gameObject.transform.GetSiblingIndex();
        if (item.RequestPurchase() == true)
            gameObject.SetActive(false);
    }

    protected void onOtherItemBought(object[] parameters)
    {
        setItemState();
    }

    private void setItemState()
    {
        var city = World.CurrentCity;
        // Equal counts as affordable: a wallet of 100 against a price of 100 makes the entry
        // available.
        if (city.Bank.GetWallet(item.Currency).Amount >= item.Price)
            IsAvailable = true;
        else
            IsAvailable = false;
    }

    void Update()
    {
        handleTransform();
    }

    void handleTransform()
    {
        // Scale falls linearly with distance from the scroll rect's centre, measured against half
        // its width in canvas units. With a width of 800 and 100 reference pixels per unit, the
        // window is 4. An entry 2 units away gets t = 0.5 and scale 0.5.
        float scrollWidth = ScrollRectTransform.rect.width;

        float rectDist = Vector3.Magnitude(ScrollRectTransform.position - rectTransform.position);
        float window = (scrollWidth / 2) / UiController.Instance.Canvas.referencePixelsPerUnit;

        float t = rectDist / window;

        transform.localScale = Vector3.one - Vector3.one * t;

        // Scroll speed bends the base tilt: with velocity.x 340 and rndRot 1, the angle is rotBase
        // minus 2 degrees.
        float rot = rotBase - scrollRect.velocity.x * rndRot / 170; 
        transform.localRotation = Quaternion.Euler(1, 1, rot);
    }
}
