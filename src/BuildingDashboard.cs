/*
 * Drives a building's on-screen dashboard: a progress fill, level and revenue labels, and a
 * currency animation. A subclass calls baseAwake from its Awake. Initialize then binds a Building
 * and subscribes to language, automation and focus events, and Dispose unsubscribes from them
 * later. Each frame the subclass's Update calls updateProgress, which either fills the bar toward
 * building.CollectTime or, while a manual payout is pending, replays the currency animation about
 * once per second. A payout happens on a tap through OnBuildingPressed or, when automated, each
 * time the bar fills; both routes go through the overridable sendCash.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BuildingDashboard : MonoBehaviour
{
    public GameObject IdleFieldGO;
    public GameObject ProgressBarImg;
    [SerializeField]
    private float currentTime;
    public float CurrentTime { get { return currentTime; } set { currentTime = value; } }
    public Building building;
    public GameObject Revenue;
    public GameObject lvl;
    public Animation CurrencyAnim;
    /// <summary>
    /// True while a manual payout waits for a tap; turnAutomation also sets it to the automation
    /// flag.
    /// </summary>
    public bool IsCollected;
    public bool IsAutomated;
    private Image ProgressImage;

    TextMesh LvlText;
    TextMesh RevenueText;

    public Image CurrencyIcon;
    public Image CurrencyBacgIcon;

    private string cachedLvlString;
    
    [SerializeField]
    private ParticleSystem collectParticles;

    /// <summary>
    /// Should be called from Awake() section of child object
    /// </summary>
    protected void baseAwake()
    {              
        // The level prefix is cached first because UpdateFields builds the level label from it.
        cacheLvlString();

        ProgressImage = ProgressBarImg.gameObject.GetComponent<Image>();
        
        LvlText = lvl.GetComponent<TextMesh>();
        RevenueText = Revenue.GetComponent<TextMesh>();
    }

    public virtual void Initialize(Building building)
    {
        this.building = building;

        // Starts in the current city's automation state so a dashboard created during automation
        // shows the automated fill color at once.
        turnAutomation(World.CurrentCity.Bank.IsAutomated);

        EventAggregator.LanguageChanged.Subscribe(onLanguageChanged);
        EventAggregator.CurrentCityAutomationStarted.Subscribe(turnAutomationOn);
        EventAggregator.CurrentCityAutomationExpired.Subscribe(turnAutomationOff);
        EventAggregator.OnApplicationFocus.Subscribe(onFocusBack);
    }

    private Color32 getFillColor(bool isAutomated)
    {
        return isAutomated ? Settings.Instance.AutomatedProgressFillColor : Settings.Instance.ProgressFillColor;
    }

    public virtual void Dispose()
    {        
        GetComponent<PoolObject>().Push();
            
        EventAggregator.LanguageChanged.Unsubscribe(onLanguageChanged);
        EventAggregator.CurrentCityAutomationStarted.Unsubscribe(turnAutomationOn);
        EventAggregator.CurrentCityAutomationExpired.Unsubscribe(turnAutomationOff);
        EventAggregator.OnApplicationFocus.Unsubscribe(onFocusBack);
    }

    private void onFocusBack(object[] parameters)
    {
        // The first event parameter is the time spent away, as a TimeSpan.
        TimeSpan offlineTime = (TimeSpan)parameters[0];

        if (IsAutomated)
        {
            // Automated buildings collect by themselves, so only the position within the current
            // cycle is kept; e.g. 25 s away with 3 s elapsed and CollectTime 10 gives (25 + 3) %
            // 10 = 8.
            currentTime = ((float)offlineTime.TotalSeconds + currentTime) % building.CollectTime;
        }
        else
        {
            float offlineSeconds = (float)offlineTime.TotalSeconds;
            // A manual building just accumulates; if a payout is already pending, waitState resets
            // this to 0 on the next frame instead.
            currentTime += offlineSeconds;
        }
    }

    private void cacheLvlString()
    {
        cachedLvlString = Localization.GetString("IngameScreen.BuildingDashboard.Lvl.Text");
    }

    private void onLanguageChanged()
    {
        cacheLvlString();

        UpdateFields();
    }


    public virtual void SetCurrency(Currency cur)
    {        
        // Both the icon and its backdrop come from the specialization registered under this
        // currency.
        CurrencyIcon.sprite = Specialization.SpecByCurrency[cur].CurrencyOnBuildingSprite;
        CurrencyBacgIcon.sprite = Specialization.SpecByCurrency[cur].CurrencyOnBuildingBackSprite;
    }

    /// <summary>
    /// Automated dashboards never idle here, because onCollect resets their timer instead of
    /// setting IsCollected.
    /// </summary>
    protected void updateProgress()
    {
        if (IsAutomated == false)
        {
            if (IsCollected == false)
            {
                collectState();                
            }
            else
            {
                waitState();
            }          
        }
        else
        {
            collectState();
        }
    }
    void waitState()
    {        
        // Here currentTime serves as an animation timer, not as collection progress; the bar fill
        // is left at its last value.
        currentTime += Time.deltaTime;
        if (currentTime > 1f)
        {
            CurrencyAnim.Play();

            currentTime = 0f;
        }
    }
    void collectState()
    {
        // Time advances only while below CollectTime; the frame that finds it reached collects
        // instead of adding.
        if (currentTime < building.CollectTime)
        {
            currentTime += Time.deltaTime;
        }
        else
        {
            onCollect();
        }

        // A manual bar stays full after collection, since its timer is reset only by the tap; an
        // automated one has just been reset to 0 and empties.
        ProgressImage.fillAmount = currentTime / building.CollectTime;
    }


    void onCollect()
    {       
        if (IsAutomated == false)
        {
            IsCollected = true;            
            CurrencyAnim.Play();
        }
        else
        {
            // Automated collection pays out at once and restarts the cycle without waiting for a
            // tap.
            sendCash();           
            currentTime = 0;
        }
    }

    void turnAutomationOn()
    {
        turnAutomation(true);
    }

    void turnAutomationOff()
    {
        turnAutomation(false);
    }

    void turnAutomation(bool value)
    {
        IsAutomated = value;

        // Turning automation off clears the pending flag, so the manual cycle resumes in
        // collectState.
        IsCollected = value;

        ProgressImage.color = getFillColor(value);
    }


    /// <summary>
    /// Overridable method for different logic for different types of buildings 
    /// </summary>
    protected virtual void sendCash()
    {
      
    }    

    public void OnBuildingPressed()
    {
        CurrencyAnim.Stop();
        CurrencyAnim.Play();
        sendCash();
        // Resetting the timer and the flag restarts the manual cycle from an empty bar on the next
        // frame.
        currentTime = 0;
        IsCollected = false;        
        building.JumpUp();
        SoundController.Instance.OnResourceCollected();
        collectParticles.Play(true);
    }

    /// <summary>
    /// Workaround
    /// </summary>
    public void UpdateFields()
    {
        // Uses the cached localized prefix, which onLanguageChanged refreshes before calling this.
        LvlText.text = cachedLvlString + building.Lvl.ToString();
        RevenueText.text = "+" + BigNumber.Get(building.CollectAmount);                     
    }

    public void Activate()
    {
        IdleFieldGO.SetActive(true);
    }

    /// <summary>
    /// Workaround
    /// </summary>
    public void Refresh()
    {
        // Hides both labels for one frame and then shows them again.
        StartCoroutine(refresh());
    }

    IEnumerator refresh()
    {                 
        displayTexts(false);

        // WaitForEndOfFrame keeps the labels off until the current frame has rendered.
        yield return new WaitForEndOfFrame();

        displayTexts(true);
    }

    void displayTexts(bool value)
    {
        LvlText.gameObject.SetActive(value);        
        RevenueText.gameObject.SetActive(value);
    }
}
