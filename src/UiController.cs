/*
 * Keeps a list of windows in which the front node is the one shown. OpenWindow either shows a
 * window at once and puts it at the front, or appends it at the back to wait. CloseCurrentWindow
 * removes the front window and then either restores the next one or, when none is left, goes back
 * to idle, shows the in-game layer and runs the queued actions. Window controllers are found among
 * the children by Name in Awake. A name without a controller gets a new shared popup the first
 * time it is opened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Контроллер интерфейса
/// </summary>
public class UiController : MonoBehaviour
{
    /// <summary>
    /// Переменная присваевается при первом создании интерфейса, не удаляется.
    /// </summary>
    public static UiController Instance;
    private UiModel model;

    public Canvas Canvas;
    public CanvasScaler CanvasScaler;
    public Transform PopupsRoot;
    [SerializeField] private Transform sharedPopupControllers;

    /// <summary>
    /// Front node is the visible window; nodes added at the back wait until every window ahead of
    /// them has closed.
    /// </summary>
    public LinkedList<WindowController> WindowsQueue;

    public WindowController CurrentWindow
    {
        get
        {
            if (WindowsQueue.Count == 0)
            {
                return null;
            }
            return WindowsQueue.First.Value;
        }
    }

    /// <summary>
    /// Параметры окон внутри Canvas'a
    /// </summary>
    private Windows windows;

    /// <summary>
    /// Each read instantiates a new copy of sharedPopupGO under sharedPopupControllers; Windows
    /// reads it only once per missing name and caches the result.
    /// </summary>
    private SharedPopupController sharedPopup
    {
        get { return Instantiate(sharedPopupGO, sharedPopupControllers).GetComponent<SharedPopupController>(); }
    }

    //Дополнительные Методы, которые должны выполнится по завершении. (для увеличения счетчика после сбора бонуса и т.д.)
    private LinkedList<Action> AdditionalUIActions;

    public GameObject CrossButtonRootGO;
    public GameObject CityNameGO;
    public GameObject UpdateDebugConsoleGO;
    public CreateBlurBackground Blur;
    public GameObject CustomBackgroundGO;
    public GameObject GlobalMapScreenRootGO;
    public GameObject CurrentCityBankViewGO;
    public GameObject TutorialBoyGO;
    public GameObject ScrollGO;


    private ObjectItemController[] objectItems;


    [SerializeField]
    private GameObject sharedPopupGO;

    private void Awake()
    {
        Instance = this;
        // Instance must be set first: the first UiModel.Instance lookup calls OnInitialize, which
        // reads UiController.Instance.CanvasScaler.
        model = UiModel.Instance;
        WindowsQueue = new LinkedList<WindowController>();
        AdditionalUIActions = new LinkedList<Action>();

        cacheWindowsDict();
        TutorialBoyGO.SetActive(true);

        // PopupsScaleFactor is clamped to at most 1, so popups only shrink on screens relatively
        // wider than the reference layout.
        PopupsRoot.localScale = Vector3.one * model.PopupsScaleFactor;
    }

    private void Start()
    {
        // Done in Start, after every Awake has run, so ObjectItemController.Initialize can rely on
        // other objects being set up.
        InitializeObjectItems();
    }


    /// <summary>
    /// В случае, если активных окон нет, выполняет данное действие в ту же секунду, а в противном случае после закрытия всех окон.
    /// </summary>
    /// <param name="action"></param>
    public void AddUIAction(Action action)
    {
        // With no window open the action runs at once; otherwise it waits until the last window
        // closes.
        if (WindowsQueue.Count == 0)
        {
            action.Invoke();
            return;
        }
        AdditionalUIActions.AddLast(action);
    }

    /// <summary>
    /// Runs the queued actions in the order they were added, each taken off the queue before it runs.
    /// An action that opens a window leaves the rest queued until the windows close again.
    /// </summary>
    private void executeAllUIActions()
    {
        while (AdditionalUIActions.Count != 0 && WindowsQueue.Count == 0)
        {
            var action = AdditionalUIActions.First.Value;
            AdditionalUIActions.RemoveFirst();
            action.Invoke();
        }
    }

    /// <summary>
    /// Запоминает все доступные меню по именам
    /// </summary>
    private void cacheWindowsDict()
    {
        // Without the includeInactive flag, controllers on inactive objects are not found here,
        // and opening their name falls back to a shared popup.
        var uiRoots = GetComponentsInChildren<WindowController>();

        windows = new Windows();

        foreach (var uiRoot in uiRoots)
        {
            foreach (WindowName name in Enum.GetValues(typeof(WindowName)))
            {
                // Each controller is stored under its own Name; two controllers with the same Name
                // make Dictionary.Add throw.
                if (uiRoot.Name == name)
                {
                    windows.Add(name, uiRoot);
                }
            }
        }

    }


    public static void ShowWindow(WindowName name, params object[] args)
    {
        UiController.Instance.OpenWindow(name, args);
    }


    /// <summary>
    /// Forwards the focus change to the front window only, if any.
    /// </summary>
    public void OnProcessingFocus(bool value)
    {
        if (CurrentWindow != null)
            CurrentWindow.OnFocus(value);
    }

    public void OpenWindow(WindowName name, params object[] args)
    {
        // A name not cached in Awake creates and caches a shared popup here.
        var windowController = windows[name];
        // Parameters are set before Invoke below, so the window can read them when shown.
        windowController.InitialParameters = args;

        var setup = new DisplaySetup();

        //если нет открытых окон
        if (WindowsQueue.Count == 0)
        {
            // The first window opens at once with the custom background and no dynamic blur.
            setup.Set(mustBlurWithCustomImage: true, mustDisplayimmediately: true, mustBlurDynamically: false);
        }
        else
        {
            // Opening the window that is already in front is refused unless it allows copies.
            if (CurrentWindow.Name == name && !CurrentWindow.MayShowCopies)
            {
                UnityEngine.Debug.LogException(new Exception(string.Format("Window is alredy opened", name)));
                return;
            }
            // A subwindow of the current window opens over it at once, and the dynamic blur starts.
            if (CurrentWindow.SubWindows.Contains(windowController))
            {
                setup.Set(mustBlurWithCustomImage: true, mustDisplayimmediately: true, mustBlurDynamically: true);
            }
            else if (windowController is SharedPopupController)
            {
                // Shared popups open at once over any current window.
                setup.Set(mustBlurWithCustomImage: true, mustDisplayimmediately: true, mustBlurDynamically: false);
            }
            else
            {
                Debug.Log("This Window is Not the SubWindow of the Current Window");
                // Any other window is queued at the back unshown; CloseCurrentWindow invokes it
                // once it reaches the front.
                setup.Set(false, false, false);
            }
        }


        if (setup.MustDisplayimmediately)
        {
            if (WindowsQueue.Count != 0)
            {
                // The window being covered loses focus before the new one is shown.
                CurrentWindow.OnFocus(false);
            }

            DisplayIngameLayer(false);
            windowController.Invoke();
            StateController.CurrentState = State.ui;

            // The new window becomes CurrentWindow here, so the custom background below is
            // parented next to its root.
            WindowsQueue.AddFirst(windowController);
        }
        else
        {
            WindowsQueue.AddLast(windowController);
        }

        if (setup.MustBlurDynamically)
        {
            blurDynamicly(true);
        }
        if (setup.MustBlurWithCustomImage)
        {
            blurWithCustomImage(getBlurSpriteBy(name));
        }
    }

    /// <summary>
    /// Закрыть все меню
    /// </summary>
    public void CloseWindows()
    {
        // Each close can end with the queued UI actions running when the last window goes.
        while (WindowsQueue.Count != 0)
        {
            CloseCurrentWindow();
        }
    }


    public void CloseWindows(int count)
    {
        // Calls beyond the number of open windows return early inside CloseCurrentWindow.
        for (int i = 0; i < count; i++)
        {
            CloseCurrentWindow();
        }
    }


    public void CloseCurrentWindow()
    {
        if (CurrentWindow == null)
        {
            return;
        }
        // Kept so the next window can check whether the closed one was its subwindow or a shared
        // popup.
        var closedWindow = CurrentWindow;
        CurrentWindow.Close();
        WindowsQueue.RemoveFirst();
        if (WindowsQueue.Count != 0)
        {
            hideCustomBlurImage();
            // A subwindow or shared popup opened over the next window without hiding it, so that
            // window is only invoked again when it had been waiting in the queue.
            if (!(CurrentWindow.SubWindows.Contains(closedWindow)) && !(closedWindow is SharedPopupController))
            {
                CurrentWindow.Invoke();
            }
            CurrentWindow.OnFocus(true);
        }
        else
        {
            // With nothing left open, the state goes back to idle and the in-game layer and blur
            // are restored before the queued actions run.
            StateController.CurrentState = State.idle;
            DisplayIngameLayer(true);
            blurDynamicly(false);
            executeAllUIActions();
        }
    }


    #region Global methods

    public void DisplayCrossButton(bool value)
    {
        CrossButtonRootGO.SetActive(value);
    }

    /// <summary>
    /// Shows or hides the global map screen, the character container and the tutorial character
    /// together.
    /// </summary>
    public void DisplayForInitialization(bool value)
    {
        GlobalMapScreenRootGO.SetActive(value);
        CharSpeech.Instance.DisplayCharContainer(value);
        TutorialBoyGO.SetActive(value);
    }

    private void InitializeObjectItems()
    {
        // Passing true includes items on inactive objects in the scroll content.
        objectItems = ScrollGO.GetComponentsInChildren<ObjectItemController>(true);
        for (int i = 0; i < objectItems.Length; i++)
        {
            objectItems[i].Initialize();
        }
    }

    /// <summary>
    /// Publishes the matching event and shows or hides the in-game controller; disabling also hides
    /// the character container.
    /// </summary>
    public void DisplayIngameLayer(bool value)
    {
        if (value)
        {
            EventAggregator.IngameLayerEnabled.Publish();
        }
        else
        {
            EventAggregator.IngameLayerDisabled.Publish();
            CharSpeech.Instance.DisplayCharContainer(value);
        }
        IngameController.Instance.Display(value);
    }

    #endregion


    #region Blur Background

    /// <summary>
    /// true activates the blurred image and false hides it.
    /// </summary>
    private void blurDynamicly(bool value, bool mustBlurBackgroundUI = false)
    {
        if (value) { Blur.ActivateBluredImage(false); }
        if (!value) { Blur.HideBlurredImage(); }
    }

    private void blurWithCustomImage(Sprite sprite)
    {
        CustomBackgroundGO.SetActive(true);
        // Parented next to the window root and moved to the first sibling, so the background draws
        // behind the window.
        CustomBackgroundGO.transform.SetParent(CurrentWindow.GetWindowRootTransform().parent, false);
        var customBGTransform = CustomBackgroundGO.GetComponent<RectTransform>();
        // Dividing by the popup scale undoes PopupsRoot's scaling: with a 1080x1920 reference and
        // a factor of 0.8 the size is 1350x2400, which shows as 1080x1920.
        customBGTransform.sizeDelta = CanvasScaler.referenceResolution / model.PopupsScaleFactor;
        CustomBackgroundGO.transform.SetAsFirstSibling();
        CustomBackgroundGO.GetComponent<Image>().sprite = sprite;
    }

    private void hideCustomBlurImage()
    {
        CustomBackgroundGO.SetActive(false);
    }

    private Sprite getBlurSpriteBy(WindowName name)
    {

        // Only LockedCity and City get a background sprite; every other name gets null.
        switch (name)
        {
            case WindowName.Building:
                return null;
            case WindowName.MarketPlace:
                return null;
            case WindowName.Settings:
                return null;
            case WindowName.Global:
                return null;
            case WindowName.DailyDouble:
                return null;
            case WindowName.Dialogue:
                return null;
            case WindowName.LockedCity:
                return model.GlobalMapBlurBackGround;
            case WindowName.City:
                return model.GlobalMapBlurBackGround;
            default:
                return null;
        }
    }

    #endregion

    /// <summary>
    /// Notifies each object item whose ItemType matches the type currently selected in
    /// BuildController.
    /// </summary>
    public void DisplayBin()
    {
        for (int i = 0; i < objectItems.Length; i++)
        {
            if (BuildController.selectedItemType == objectItems[i].ItemType)
            {
                objectItems[i].OnThisTypeObjectSelected();
            }
        }
    }

    /// <summary>
    /// Name-to-controller map whose indexer creates and caches a shared popup for any missing name.
    /// </summary>
    private class Windows
    {
        private Dictionary<WindowName, WindowController> WindowByName;

        public Windows()
        {
            WindowByName = new Dictionary<WindowName, WindowController>();
        }

        public void Add(WindowName name, WindowController controller)
        {
            WindowByName.Add(name, controller);
        }

        public WindowController this[WindowName name]
        {
            get
            {
                if (!WindowByName.ContainsKey(name))
                {
                    var controller = UiController.Instance.sharedPopup;
                    controller.Name = name;
                    WindowByName.Add(name, controller);
                }

                return WindowByName[name];
            }
        }
    }
}
