/*
 * Popup controller whose automate button calls a static ShowMsg method on an Android Java class;
 * AutomationFinish starts an automation timer for the current city and closes the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutomationScreenController : WindowController {
    public static AutomationScreenController Instance;

    void Awake () {
        Instance = this;
    }

    public void OnAutomateButtonClick () {
        AndroidJavaClass cls = new AndroidJavaClass ("com.zalnerio.pro.MainActivity");
        cls.CallStatic ("ShowMsg", "Automation");
    }
    void onVideoFinish () {
        Singleton.Singleton<AutomationController>.Instance.CreateTimer (World.CurrentCity);
        UiController.Instance.CloseCurrentWindow ();
    }
    public void AutomationFinish(string str){
        onVideoFinish();
    }
}
