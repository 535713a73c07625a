// The Ingame scene's UI as its scene file holds it: the canvas (HUD, tray, windows, popups, goal, character, overlays)
// and the tutorial objects, with the fields the scripts read set as the inspector would; SceneBuilder.Wake wakes them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Everything is made by the one public Build call; the helpers above it return the component the
/// caller wires next, so most wiring reads as one expression. Build's order counts: the tray items
/// exist before IngameController and the market step read them, the map button before the upgrade
/// step names it, the goal views before GoalController, and the world before the map counts its
/// cities.
/// </summary>
static class IngameUi
{
    // The HUD's automation timer, for AutomationController.view.
    public static AutomationTimerView AutomationTimer;

    /// <summary>
    /// Every UI object gets a RectTransform first, even with no other components, as for the plain
    /// holders "Windows", "Popups" and "Content".
    /// </summary>
    static GameObject U(string name, GameObject parent, params Type[] comps) => SceneBuilder.Go(name, parent, comps.Prepend(typeof(RectTransform)).ToArray());
    /// <summary>
    /// T goes ahead of the extra types and is the component handed back, so C&lt;Button&gt;("X", p,
    /// typeof(Image)) makes an object with RectTransform, Button and Image and returns the Button.
    /// </summary>
    static T C<T>(string name, GameObject parent, params Type[] more) where T : Component => U(name, parent, more.Prepend(typeof(T)).ToArray()).GetComponent<T>();
    /// <summary>
    /// Returning the object lets hiding sit inside an assignment or a SceneBuilder.Set call; the
    /// generic overload hides the component's object but returns the component.
    /// </summary>
    static GameObject Off(GameObject g) { g.SetActive(false); return g; }
    static T Off<T>(T c) where T : Component { c.gameObject.SetActive(false); return c; }
    static Text Txt(string name, GameObject parent) => C<Text>(name, parent);
    /// <summary>
    /// A sprite that carries only its name, with nothing else set.
    /// </summary>
    static Sprite Spr(string name) => new Sprite { name = name };

    static Button Btn(string name, GameObject parent, UnityAction click = null, bool label = false)
    {
        // An Image goes on the same object as the Button.
        var b = C<Button>(name, parent, typeof(Image));
        // The scene's listener on every button: the button sound.
        b.onClick.AddPersistentListener(() => SoundController.Instance.OnButtonPressed());
        // Added after the sound listener, so a click plays the button sound before the caller's
        // action.
        if (click != null) b.onClick.AddPersistentListener(click);
        // The label is a child named "Text"; the console button's label is later found through it.
        if (label) Txt("Text", b.gameObject);
        return b;
    }

    // The controller's states, one clip each; a trigger leads to the first state.
    static Animator Anim(GameObject g, string trigger, params string[] states)
    {
        // Every state becomes a clip of length 1 under the state's name.
        var a = g.AddComponent<Animator>();
        foreach (var s in states) a.states.Add(new AnimationClip { name = s, length = 1 });
        // The trigger leads to states[0] only, so a trigger needs at least one state. For example,
        // the speech container's "Enter" leads to SpeechBubbleEnter, and with a null trigger no
        // transition is added.
        if (trigger != null) a.triggerTransitions[trigger] = states[0];
        return a;
    }

    // A window: the controller, which UiController finds among its children at Awake, and under it the window root
    // holding the view, closed until shown.
    static V Win<T, V>(WindowName name, GameObject parent, out T c, bool open = false) where T : WindowController where V : WindowView
    {
        // The enum member's name makes the object names, e.g. WindowName.Building gives
        // "BuildingWindow" with "BuildingScreen" under it.
        c = C<T>(name + "Window", parent);
        c.Name = name;
        // Starts empty; the map's list gets the city and locked-city controllers later in Build.
        c.SubWindows = new List<WindowController>();
        var v = C<V>(name + "Screen", c.gameObject);
        // Only the map passes open as true; every other window starts inactive.
        v.gameObject.SetActive(open);
        // The root is the view's own object, the one just activated or deactivated; Build hangs
        // each window's contents under it.
        v.RootGO = v.gameObject;
        // An empty array, not null, when a window focuses nothing.
        v.FocusingItems = new GameObject[0];
        // The controller reaches its view through the "view" field; the view is returned, and the
        // controller comes back through c, which callers discard with out _ when they wire only
        // the view.
        SceneBuilder.Set(c, "view", v);
        return v;
    }

    static T Cash<T>(string name, GameObject parent) where T : CashView
    {
        var v = C<T>(name, parent);
        // The icon and amount live on two children, "Icon" and "Amount", and the view holds those
        // objects, not their components.
        v.CurrencyIconGO = U("Icon", v.gameObject, typeof(Image));
        v.TextFiledGO = U("Amount", v.gameObject, typeof(Text));
        return v;
    }

    // A wallet list on a view: pinned views for some currencies, and a hidden sample copied for the others.
    static CashListView Cashes(GameObject view, GameObject parent, bool progress, params Currency[] pinned)
    {
        // The list component sits on VIEW, while the pinned views, the grid and the sample go
        // under PARENT; PARENT is the view itself for the locked-city and city popups, or a holder
        // such as the HUD's "Wallets".
        var l = view.AddComponent<CashListView>();
        l.List = new List<CashView>();
        // One PinnedCashView per pinned currency, named after it and with its Currency set; with
        // none pinned, as in the daily double, the list is empty.
        SceneBuilder.Set(l, "pinnedCashViewList", pinned.Select(c => { var p = Cash<PinnedCashView>(c.ToString(), parent); p.Currency = c; return p; }).ToList());
        var extra = U("AdditionalWallets", parent, typeof(GridLayoutGroup));
        // The sample sits hidden inside the grid it is copied into.
        var sample = Off(Cash<CashView>("CashSample", extra).gameObject);
        if (progress)
        {
            // Only the locked-city popup asks for this: the sample gets a layered bar, a "Bar"
            // image inside a "Back" image, with a border of 4.
            var bar = sample.AddComponent<ProgressBarLayeredView>();
            bar.BackGroundTransform = (RectTransform)U("Back", sample, typeof(Image)).transform;
            bar.ProgressBarTransform = (RectTransform)U("Bar", bar.BackGroundTransform.gameObject, typeof(Image)).transform;
            bar.BorderSize = 4;
        }
        SceneBuilder.Set(l, "sampleCashGO", sample);
        SceneBuilder.Set(l, "additionalWalletsRootTransform", extra.transform);
        return l;
    }

    static ScrollRect Scroll(GameObject root, out GameObject content)
    {
        // The content object is made under the ScrollRect's object and handed back through
        // content.
        var s = C<ScrollRect>("Scroll", root);
        content = U("Content", s.gameObject);
        return s;
    }

    // A market or building screen item template, kept hidden in the content.
    static T Item<T>(string name, GameObject content, ScrollRect scroll) where T : ItemView
    {
        // The template is hidden as it is made. It is built with C, not Btn, so its Button's only
        // persistent listener is the item's own OnItemPressed, with no button sound.
        var v = Off(C<T>(name, content, typeof(Image), typeof(Button)));
        v.GetComponent<Button>().onClick.AddPersistentListener(v.OnItemPressed);
        v.BtnIMG = v.GetComponent<Image>();
        v.Title = Txt("Title", v.gameObject);
        v.PriceField = Txt("Price", v.gameObject);
        v.ItemIconIMG = C<Image>("Icon", v.gameObject);
        v.CurrencyIconIMG = C<Image>("CurrencyIcon", v.gameObject);
        v.HeaderIMG = C<Image>("Header", v.gameObject);
        // Two name-only sprites for the button: one for an item that can be taken, one for one
        // that cannot.
        v.AvailableBtnSprite = Spr("AvailableButton");
        v.UnavailableBtnSprite = Spr("UnavailableButton");
        // The item keeps both the scroll rect and its transform.
        v.scrollRect = scroll;
        v.ScrollRectTransform = (RectTransform)scroll.transform;
        return v;
    }

    // A tray item (named after its ObjectTypes member) at a screen pixel; pressing it starts dragging a new object out.
    // Leaving its area, a sphere in front of the camera on the ray through that pixel, places the object; while the
    // pointer is over it the sphere takes BuildController's ray (Default layer), so no preview stands there.
    static ObjectItemController TrayItem(ObjectTypes type, GameObject tray, Vector2 px, Camera cam)
    {
        // The object is named after the enum member, e.g. "HouseBlock", and has the trigger,
        // controller and view on the one object.
        var g = U(type.ToString(), tray, typeof(Image), typeof(EventTrigger), typeof(ObjectItemController), typeof(ObjectItemView));
        // Set directly as the world position; the canvas is centred at scale 1, so this is the
        // item's pixel.
        g.transform.position = px;
        // Two clips and no trigger.
        Anim(g, null, "ShowUp", "Exit");
        var c = g.GetComponent<ObjectItemController>();
        var v = g.GetComponent<ObjectItemView>();
        // The icon is no raycast target: a press hits the item's own image, the touch trigger that SetItemState turns off.
        var icon = C<Image>("Icon", g);
        icon.raycastTarget = false;
        SceneBuilder.Set(v, "image", icon);
        SceneBuilder.Set(v, "touchTriggerImage", g.GetComponent<Image>());
        var press = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
        // The press goes to the controller through an EventTrigger entry, not a Button, so there
        // is no click sound.
        press.callback.AddPersistentListener(c.OnPointerDown);
        g.GetComponent<EventTrigger>().triggers.Add(press);
        // The area hangs under the camera's transform, so it keeps its place in front of the
        // camera as the view moves.
        var area = SceneBuilder.Go(type + "Area", cam.transform, typeof(SphereCollider), typeof(ObjectItemAggregator));
        // One ray through the item's pixel and one through the pixel 100 to its right.
        Ray a = cam.ScreenPointToRay(px), b = cam.ScreenPointToRay(px + new Vector2(100, 0));
        area.transform.position = a.GetPoint(1);
        // The radius is the world gap between the two rays one unit out, divided by the area's
        // world x scale, so the sphere spans 100 pixels at that depth. Example: points 0.1 apart
        // and a lossy scale of 2 give a local radius of 0.05, which is 0.1 in the world.
        area.GetComponent<SphereCollider>().radius = (b.GetPoint(1) - a.GetPoint(1)).magnitude / area.transform.lossyScale.x;
        area.GetComponent<ObjectItemAggregator>().View = v;
        // Controller and area point at each other's side: the area at the view, the controller at
        // the area's object.
        c.AggregatorGO = area;
        return c;
    }

    static T ProgressGoal<T>(string name, GameObject parent) where T : ProgressTypeGoalView
    {
        // The bar image and its text; Build adds a third field, "Progress", only on the staged
        // variant.
        var v = C<T>(name, parent);
        v.ProgressBarIMG = C<Image>("Bar", v.gameObject);
        v.Text = Txt("Text", v.gameObject);
        return v;
    }

    // Prefabs the scripts copy; registered so that they stay out of the scene.
    static GameObject Prefab(string path, Type comp) => Prefabs.Prefab(path, typeof(RectTransform), comp);

    static GameObject SharedPopup()
    {
        // The template is a registered prefab kept inactive, with its view's root set to itself.
        var g = Prefab("Prefabs/UI/SharedPopup", typeof(SharedPopupView));
        g.SetActive(false);
        var v = g.GetComponent<SharedPopupView>();
        v.RootGO = g;
        v.FocusingItems = new GameObject[0];
        SceneBuilder.Set(v, "title", Txt("Title", g));
        // Every optional part starts hidden, so only the title shows until a popup's content turns
        // on what it uses.
        SceneBuilder.Set(v, "upperContentText", Off(Txt("UpperText", g)));
        SceneBuilder.Set(v, "lowerContentText", Off(Txt("LowerText", g)));
        SceneBuilder.Set(v, "contentTransform", Off(U("Content", g)).transform);
        // Labelled buttons with no action of their own, only the sound.
        SceneBuilder.Set(v, "defButton", Off(Btn("DefaultButton", g, null, true)));
        SceneBuilder.Set(v, "rewardButton", Off(Btn("RewardButton", g, null, true)));
        // The controller is a prefab of its own, holding the template; its object is what
        // UiController's sharedPopupGO receives.
        var c = Prefab("Prefabs/UI/SharedPopupController", typeof(SharedPopupController)).GetComponent<SharedPopupController>();
        c.SubWindows = new List<WindowController>();
        SceneBuilder.Set(c, "sharedPopupTemplate", g);
        return c.gameObject;
    }

    public static void Build(Camera mainCamera, World world)
    {
        // One root object carries the canvas, its scaler, UiModel and UiController.
        var canvas = SceneBuilder.Root("UiController", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler), typeof(UiModel), typeof(UiController));
        // Centring the canvas at scale 1 makes a child's world x and y equal its pixel, which the
        // tray items' positions rely on.
        canvas.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f);
        var ui = canvas.GetComponent<UiController>();
        ui.Canvas = canvas.GetComponent<Canvas>();
        ui.CanvasScaler = canvas.GetComponent<CanvasScaler>();
        // A portrait reference of 1080 by 1920.
        ui.CanvasScaler.referenceResolution = new Vector2(1080, 1920);
        canvas.GetComponent<UiModel>().GlobalMapBlurBackGround = Spr("GlobalMapBlurBackground");

        // The blur is both a local and ui.Blur; its blurred image starts hidden.
        var blur = ui.Blur = C<CreateBlurBackground>("Blur", canvas);
        SceneBuilder.Set(blur, "background", Off(C<Image>("BlurredImage", blur.gameObject)));
        SceneBuilder.Set(blur, "mainCamera", mainCamera);

        // The HUD: wallets, tray, automation, settings, map and debug buttons.
        var ingame = U("IngameView", canvas, typeof(IngameView));
        // The HUD's wallets pin Soft and Hard, with no progress bars.
        Cashes(ingame, U("Wallets", ingame), false, Currency.Soft, Currency.Hard);
        // The tray's holder is also UiController's ScrollGO.
        var tray = ui.ScrollGO = U("Scroll", ingame);
        // Two items on one row, 150 pixels up, 230 pixels apart; the market item, items[1], also
        // marks where the tutorial's drag starts.
        var items = new List<ObjectItemController>
        {
            TrayItem(ObjectTypes.HouseBlock, tray, new Vector2(150, 150), mainCamera),
            TrayItem(ObjectTypes.MarketBlock, tray, new Vector2(380, 150), mainCamera),
        };
        var automate = Btn("AutomationButton", ingame);
        // The view goes onto the button's own object, and its field points back at that button.
        SceneBuilder.Set(automate.gameObject.AddComponent<AutomationButtonView>(), "automateButtonGO", automate);
        AutomationTimer = Off(C<AutomationTimerView>("AutomationTimer", ingame));
        SceneBuilder.Set(AutomationTimer, "automationButtonGO", automate.gameObject);
        SceneBuilder.Set(AutomationTimer, "counterField", Txt("Time", AutomationTimer.gameObject));
        // Built with C, not Btn, so a press only calls ShowBtns, without the button sound.
        var debug = C<DebugButton>("DebugButton", ingame, typeof(Image), typeof(Button));
        debug.GetComponent<Button>().onClick.AddPersistentListener(debug.ShowBtns);
        debug.DebugBtnsRoot = Off(U("DebugButtons", debug.gameObject));
        // The buttons' root was just deactivated, so the label is looked up with includeInactive
        // set to true.
        debug.CansoleBtnText = Btn("ConsoleButton", debug.DebugBtnsRoot, debug.DisplayConsole, true).GetComponentInChildren<Text>(true);
        debug.CansoleBtnText.text = "Show Console";
        Btn("CheatButton", debug.DebugBtnsRoot, () => BuildController.Instance.CheatAlotMoney());
        // The component goes onto the button's own object; the button has only the sound listener.
        Btn("UpdateRemotesButton", debug.DebugBtnsRoot).gameObject.AddComponent<UpdateRemotesButton>();
        // The shadow test panel: each button calls TestingQuality with the value wired in the inspector.
        var shadows = C<TestingQuality>("TestingQuality", debug.DebugBtnsRoot);
        // Each pair becomes a button under the panel, named by its first item, whose click calls
        // the bound method with its fixed value.
        foreach (var (name, call) in new (string, UnityAction)[] { ("ShadowsOff", () => shadows.SetShadowQuality(0)), ("ShadowsAll", () => shadows.SetShadowQuality(2)),
            ("ShadowResolutionHigh", () => shadows.SetShadowResolution(2)), ("CloseFit", () => shadows.SetFit(0)),
            ("ShadowDistanceUp", () => shadows.IncreaseShadowDistance(10)), ("ShadowDistanceReset", shadows.ResetShadowDistance) })
            Btn(name, shadows.gameObject, call);
        SceneBuilder.Set(ingame.GetComponent<IngameView>(), "debugButton", debug.gameObject);

        var goal = C<GoalView>("GoalView", canvas);
        // Five states and no trigger; "Idle" comes first.
        goal.Animator = Anim(goal.gameObject, null, "Idle", "TextTypeGoalShowUp", "ProgressTypeGoalShowUp", "TextTypeGoalExit", "ProgressTypeGoalExit");
        var textGoal = C<TextTypeGoalView>("TextTypeGoalView", goal.gameObject);
        textGoal.Check = Off(U("Check", textGoal.gameObject, typeof(Image)));
        textGoal.Text = Txt("Text", textGoal.gameObject);
        var progressGoal = ProgressGoal<ProgressTypeGoalView>("ProgressTypeGoalView", goal.gameObject);
        var stagedGoal = ProgressGoal<ProgressTypeGoalStagedView>("ProgressTypeGoalStagedView", goal.gameObject);
        stagedGoal.ProgressTextField = Txt("Progress", stagedGoal.gameObject);
        // All three kinds start hidden, held in this order: text, progress, staged.
        goal.GoalsGOs = new[] { Off(textGoal.gameObject), Off(progressGoal.gameObject), Off(stagedGoal.gameObject) };

        var speech = C<CharSpeech>("CharSpeech", canvas);
        var box = speech.CharacterContainerGO = U("CharacterContainer", speech.gameObject);
        // "Enter" leads to SpeechBubbleEnter.
        speech.CharacterContainerAnimator = Anim(box, "Enter", "SpeechBubbleEnter", "SpeechBubbleExit");
        speech.Face = C<CharFace>("Character", box, typeof(Image));
        // "happy" leads to SmileEnter, the face's first state.
        Anim(speech.Face.gameObject, "happy", "SmileEnter", "SadEnter");
        // The bubble mask starts hidden, with the speech text inside it.
        speech.BubbleMaskGO = Off(U("BubbleMask", box, typeof(Image)));
        speech.TextGO = U("Speech", speech.BubbleMaskGO, typeof(Text));
        ui.TutorialBoyGO = U("TutorialBoy", canvas, typeof(Image));

        C<LongTapView>("LongTap", canvas, typeof(Image));
        C<LongTapController>("LongTapController", canvas);
        var ingameController = C<IngameController>("IngameController", canvas);
        // The controller gets the HUD view and the two tray items, in tray order.
        SceneBuilder.Set(ingameController, "ingameView", ingame.GetComponent<IngameView>());
        SceneBuilder.Set(ingameController, "objectItems", items);

        // Full-screen windows.
        var windows = U("Windows", canvas);
        var building = Win<BuildingScreenController, BuildingScreenView>(WindowName.Building, windows, out _);
        // The building screen's title, level and block count are plain Text objects under the
        // window root.
        building.SpecializationTitleGO = U("Title", building.RootGO, typeof(Text));
        building.LvlGO = U("Lvl", building.RootGO, typeof(Text));
        building.BLockCountGO = U("BlocksCount", building.RootGO, typeof(Text));
        var scroll = Scroll(building.RootGO, out var content);
        building.ScrollGO = scroll.gameObject;
        building.ContentGO = content;
        building.TemplateItemGO = Item<ItemView>("Item_template", content, scroll).gameObject;
        // Hidden until there is nothing to list.
        SceneBuilder.Set(building, "NoContentMessageGO", Off(U("NoContentMessage", building.RootGO, typeof(Text))));
        // Closing goes through UiController, after the button sound.
        Btn("CloseButton", building.RootGO, ui.CloseCurrentWindow);

        var market = Win<MarketScreenController, MarketScreenView>(WindowName.MarketPlace, windows, out _);
        market.CloseBtnGO = Btn("CloseButton", market.RootGO, ui.CloseCurrentWindow).gameObject;
        scroll = Scroll(market.RootGO, out content);
        market.ScrollGO = scroll.gameObject;
        market.ContentGO = content;
        market.TemplateItemGO = Item<ItemView>("Item_template", content, scroll).gameObject;
        // A second template for upgradable items, with an extra "Bonus" text.
        var upgradable = Item<UpgradableItemView>("UpgradableItem_template", content, scroll);
        upgradable.BonusTitle = Txt("Bonus", upgradable.gameObject);
        market.TemplateUpgrItemGO = upgradable.gameObject;
        // A single CashView for the market's wallet, outside any CashListView.
        market.WalletView = Cash<CashView>("Wallet", market.RootGO);

        var settings = Win<SettingsScreenController, SettingsScreenView>(WindowName.Settings, windows, out var settingsController);
        // The view holds its controller, the one Win handed back.
        settings.controller = settingsController;
        // The controls start at the default preferences' values (a phone of this screen's size: quality 0, roads updated, blocks
        // animated, no clouds; the settings file's sensitivity 1), so a first opening changes none of them.
        Slider Slide(string name, float max, float value, UnityAction changed)
        {
            // maxValue is assigned before value, since a slider keeps its value within its range;
            // the listener is added only after the start value, so setting it calls nothing.
            var s = C<Slider>(name, settings.RootGO, typeof(Image));
            (s.maxValue, s.value) = (max, value);
            s.onValueChanged.AddPersistentListener(changed);
            return s;
        }
        Toggle Tog(string name, bool on, UnityAction changed)
        {
            var t = C<Toggle>(name, settings.RootGO, typeof(Image));
            // The listener is added after isOn is set, so the starting state does not fire it.
            t.isOn = on;
            t.onValueChanged.AddPersistentListener(changed);
            return t;
        }
        settings.QualitySlider = Slide("QualitySlider", 5, 0, settings.OnQualityChanged);
        // Quality runs over whole steps from 0 to 5.
        settings.QualitySlider.wholeNumbers = true;
        settings.SensitivitySlider = Slide("SensitivitySlider", 2, 1, settings.OnSensitivityChange);
        // The minimum is set after the start value of 1, giving a range of 0.2 to 2.
        settings.SensitivitySlider.minValue = 0.2f;
        settings.RoadsUpdatesToggle = Tog("RoadsUpdatesToggle", true, settings.OnRoadsUpdatesToggleChanged);
        settings.BlocksAnimatesToggle = Tog("BlocksAnimatesToggle", true, settings.OnBlocksAnimatesToggleChanged);
        settings.CloudsToggle = Tog("CloudsToggle", false, settings.OnCloudsToggleChanged);
        Btn("CloseButton", settings.RootGO, ui.CloseCurrentWindow);

        // The map is open while the scene starts (its cities are collected at Start); Launch closes it.
        var map = Win<GlobalMapController, GlobalMapView>(WindowName.Global, windows, out var mapController, true);
        ui.GlobalMapScreenRootGO = map.RootGO;
        ui.CurrentCityBankViewGO = U("CurrentCityBank", map.RootGO);
        Cashes(map.RootGO, ui.CurrentCityBankViewGO, false, Currency.Soft, Currency.Hard);
        mapController.CitiesRootGO = U("Cities", map.RootGO);
        // One city image per city of all countries, numbered across them in order: countries of 3
        // and 2 cities give City0 to City4, with CityIdex 0 to 4.
        for (int i = 0, n = world.Countries.Sum(c => c.Cities.Count); i < n; i++)
        {
            var image = C<CityImageView>("City" + i, mapController.CitiesRootGO);
            image.CityIdex = i;
            // Both state buttons only carry the sound listener.
            Btn("Active", image.gameObject);
            Btn("Locked", image.gameObject);
        }
        Btn("CloseButton", map.RootGO, ui.CloseCurrentWindow);

        var dialogue = Win<DialogueScreenController, MessageView>(WindowName.Dialogue, windows, out var dialogueController);
        // The tap collector sits on the dialogue's root and knows its controller; the view holds
        // it through "aggregator".
        var taps = dialogue.RootGO.AddComponent<MessageViewInputAggregator>();
        taps.DialogueScreenController = dialogueController;
        SceneBuilder.Set(dialogue, "aggregator", taps);
        dialogue.BoyIMG = C<Image>("Boy", dialogue.RootGO);
        // The boy and the bubble each get a one-state "ShowUp" animator with no trigger.
        dialogue.BoyAnimator = Anim(dialogue.BoyIMG.gameObject, null, "ShowUp");
        var bubble = U("Bubble", dialogue.RootGO, typeof(Image));
        dialogue.BubbleAnimator = Anim(bubble, null, "ShowUp");
        dialogue.Message = Txt("Message", bubble);

        // Popups, scaled by UiController to the screen's aspect.
        var popups = U("Popups", canvas);
        ui.PopupsRoot = popups.transform;
        var daily = Win<DailyDoubleController, DailyDoubleView>(WindowName.DailyDouble, popups, out _);
        SceneBuilder.Set(daily, "ContentUpperText", Txt("Text", daily.RootGO));
        SceneBuilder.Set(daily, "DailyDoubleButtonGO", Btn("DailyDoubleButton", daily.RootGO).gameObject);
        SceneBuilder.Set(daily, "ConfirmButtonGO", Btn("ConfirmButton", daily.RootGO).gameObject);
        // A wallet list with no pinned currencies, so every wallet shown comes from the copied
        // sample.
        Cashes(daily.RootGO, U("Cashes", daily.RootGO), false);

        var locked = Win<LockedCityScreenController, LockedCityView>(WindowName.LockedCity, popups, out var lockedController);
        SceneBuilder.Set(locked, "cityTitle", Txt("Title", locked.RootGO));
        // Buying goes to the locked-city controller; the inactive button has no action.
        SceneBuilder.Set(locked, "BuyCityButtonGO", Btn("BuyCityButton", locked.RootGO, lockedController.BuyCity).gameObject);
        SceneBuilder.Set(locked, "UnactiveButtonGO", Btn("UnactiveButton", locked.RootGO).gameObject);
        // The only wallet list with progress bars, built straight under the popup's root.
        Cashes(locked.RootGO, locked.RootGO, true);

        var city = Win<CityScreenController, CityScreenView>(WindowName.City, popups, out var cityController);
        SceneBuilder.Set(city, "cityTitle", Txt("Title", city.RootGO));
        SceneBuilder.Set(city, "buildingsCountField", Txt("BuildingsCount", city.RootGO));
        // The city popup pins Soft and Hard and takes the list's Layout object as its
        // AdditionalWalletsRoot.
        SceneBuilder.Set(city, "AdditionalWalletsRoot", Cashes(city.RootGO, city.RootGO, false, Currency.Soft, Currency.Hard).Layout.gameObject);
        Btn("EnterButton", city.RootGO, cityController.EnterCity);
        // The map owns the city and locked-city popups as its sub-windows.
        mapController.SubWindows.AddRange(new WindowController[] { cityController, lockedController });

        var area = Win<AreaScreenController, AreaScreenView>(WindowName.Area, popups, out _);
        SceneBuilder.Set(area, "TitleField", Txt("Title", area.RootGO));
        SceneBuilder.Set(area, "PriceField", Txt("Price", area.RootGO));
        // Buy and rewarded buttons get only the sound; the area view wires their actions.
        SceneBuilder.Set(area, "buyButton", Btn("BuyButton", area.RootGO));
        SceneBuilder.Set(area, "RewardedButton", Btn("RewardedButton", area.RootGO));

        var automation = Win<AutomationScreenController, AutomationScreenView>(WindowName.Automation, popups, out _);
        SceneBuilder.Set(automation, "actionButton", Btn("AutomateButton", automation.RootGO));

        U("SharedPopups", popups);
        // An empty holder for shared popup controllers, beside the "SharedPopups" holder under the
        // popups.
        SceneBuilder.Set(ui, "sharedPopupControllers", U("SharedPopupControllers", canvas).transform);
        SceneBuilder.Set(ui, "sharedPopupGO", SharedPopup());

        Btn("SettingsButton", ingame, settings.OnSettingsButtonPressed);
        // Hidden until the tutorial shows it (a UiElement unlock).
        var mapButton = Off(Btn("GlobalMapButton", ingame, mapController.OnGlobalMapButtonPressed).gameObject);
        // The cross button, the custom background and the console all start hidden.
        ui.CrossButtonRootGO = Off(Btn("CrossButton", canvas, ui.CloseCurrentWindow).gameObject);
        ui.CustomBackgroundGO = Off(U("CustomBackground", canvas, typeof(Image)));
        debug.CansoleGO = Off(U("Console", canvas, typeof(Text), typeof(DebugConsoleController)));
        // The console writes into the Text on its own object.
        SceneBuilder.Set(debug.CansoleGO.GetComponent<DebugConsoleController>(), "TextField", debug.CansoleGO.GetComponent<Text>());

        var processing = C<ProcessingView>("Processing", canvas, typeof(ProcessingController));
        // The processing root starts hidden; view and controller point at each other through their
        // fields.
        SceneBuilder.Set(processing, "ProcessingRootGO", Off(U("ProcessingRoot", processing.gameObject, typeof(Image))));
        SceneBuilder.Set(processing.GetComponent<ProcessingController>(), "view", processing);

        // Covers the screen until the init state ends and it fades out.
        var overlap = U("OverlapLayer", canvas, typeof(OverlapLayerController), typeof(Animation));
        U("Fill", overlap, typeof(Image));
        // Two clips of 0.7 seconds, each stored under its own name.
        foreach (var clip in new[] { "FadeIn", "FadeOut" }) overlap.GetComponent<Animation>().AddClip(new AnimationClip { name = clip, length = 0.7f }, clip);

        // The tutorial's views: the arrow on a UI target, the hand on a building to collect, the hand dragging from the tray, the
        // arrows to a 3D target (they cast on a screen-sized box, kept out of the game's rays). Hidden until a step shows them.
        var arrow = C<TapOnTargetView>("TapOnTargetView", canvas);
        // A hidden arrow the view copies for each target.
        SceneBuilder.Set(arrow, "ArrowTemplate", Off(U("Arrow", arrow.gameObject, typeof(Image))));
        var hand = C<CollectCurrencyView>("CollectCurrencyView", canvas);
        // The hand, the drag and the 3D arrows views start disabled as components.
        hand.enabled = false;
        SceneBuilder.Set(hand, "animator", Anim(hand.gameObject, null, "ShowUp", "Exit"));
        SceneBuilder.Set(hand, "handContainerGO", Off(U("Hand", hand.gameObject, typeof(Image))));
        var drag = C<DragNDropView>("DragNDropView", canvas);
        drag.enabled = false;
        drag.HandAnimator = Anim(drag.gameObject, null, "Idle", "ShowUp", "Drag");
        // The drag hand's animator carries a DragNDropBehaviour.
        drag.HandAnimator.behaviours.Add(new DragNDropBehaviour());
        drag.HandContainerGO = Off(U("Hand", drag.gameObject, typeof(Image)));
        SceneBuilder.Set(drag, "itemContainer", U("Item", drag.gameObject, typeof(Image)));
        var arrows = C<TapOn3DTargetView>("TapOn3DTargetView", canvas, typeof(BoxCollider));
        arrows.enabled = false;
        // The box is on the Ignore Raycast layer.
        arrows.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        arrows.Collider = arrows.GetComponent<BoxCollider>();
        arrows.TargetTransform = U("Target", arrows.gameObject).transform;
        arrows.OriginTransform = U("Origin", arrows.gameObject).transform;
        arrows.Arrow2DRectTransform = (RectTransform)Off(U("Arrow2D", arrows.gameObject, typeof(Image))).transform;
        arrows.Arrow3DRectTransform = (RectTransform)Off(U("Arrow3D", arrows.gameObject, typeof(Image))).transform;
        C<OnScreenMessageView>("OnScreenMessageView", canvas);

        // The tutorial: its steps under TutorialModel (ids in child order), each step kind once, then the step controllers. The
        // features start locked (TutorialModel's flags off, the map button hidden); a step's Features unlock some when it is done,
        // its FeatureMuteData mutes some while it runs. After the upgrade all is open; the last step only says so.
        var controller = SceneBuilder.Root("Controller");
        // The model hangs under a second root, "Controller", outside the canvas.
        var model = SceneBuilder.Go("TutorialModel", controller, typeof(TutorialModel)).GetComponent<TutorialModel>();
        T Step<T>(string name, string goal, params FeatureType[] unlocks) where T : StepModel
        {
            // Each step is made as the model's next child, so the order of the Step calls below is
            // the step order.
            var s = SceneBuilder.Go(name, model.gameObject, typeof(T)).GetComponent<T>();
            (s.Features, s.UIElementsGOs, s.Goaltext) = (unlocks.ToList(), new GameObject[0], goal);
            // A shown goal comes and goes with its animation; the next step starts once it has gone.
            s.isGoalVisiable = s.hasShowUpAnimation = s.hasCompleteAnimation = goal != null;
            // A null goal turns off the goal display and both of its animations, as for the
            // welcome and the last step.
            return s;
        }
        // Welcome shows a message with the tutorial boy's sprite and no goal.
        var welcome = Step<MessageModel>("Welcome", null);
        (welcome.Text, welcome.Sprite) = ("Tutorial.Welcome", Spr("TutorialBoy"));
        // Read by the market dashboards a load builds before Initialize sets the saved step.
        model.CurrentStepModel = welcome;
        // This step waits for the BlockBuilded event, then a delay of 1; done, it unlocks
        // FirstFloor and Editing.
        var buildUp = Step<WaitForEventModel>("BuildUp", "Tutorial.Goal.BuildUp", FeatureType.FirstFloor, FeatureType.Editing);
        (buildUp.EventName, buildUp.PostEventDelayTime) = (nameof(EventAggregator.BlockBuilded), 1);
        // The goal is 3200 Soft, shown with a progress bar and its text.
        var collect = Step<CollectCurrencyModel>("CollectCoins", "Tutorial.Goal.Collect", FeatureType.CameraScroll);
        (collect.Currency, collect.RequiredValue, collect.IsVisible, collect.isProgressBarTextVisible) = (Currency.Soft, 3200, true, true);
        // The hand drags from the tray's market item to the screen's centre, where PathModifier brings a free place.
        var marketStep = Step<DragNDropModel>("BuildMarket", "Tutorial.Goal.BuildMarket", FeatureType.MarketScreen);
        // The drop must be a market block, checked by the IsAMarketBlock component on the step.
        marketStep.ConditionContainer = marketStep.gameObject.AddComponent<IsAMarketBlock>();
        marketStep.gameObject.AddComponent<PathModifier>();
        marketStep.Path = SceneBuilder.Go("Path", marketStep.gameObject).transform;
        // Start is placed on the tray's market item, items[1]; End keeps its default place.
        SceneBuilder.Go("Start", marketStep.Path).transform.position = items[1].transform.position;
        SceneBuilder.Go("End", marketStep.Path);
        marketStep.ItemSprite = Spr("MarketBlock");
        // The Area feature is muted while the market is placed.
        marketStep.Mute(FeatureType.Area);
        var open = Step<TapOn3DTargetModel>("OpenMarket", "Tutorial.Goal.OpenMarket");
        open.ObjectType = TapOn3DTargetModel.ObjectTypes.MarketDashboardButton;
        // While the player must tap the market's dashboard button, building is muted.
        open.Mute(FeatureType.Build);
        var buy = Step<TapOnTargetModel>("BuyButcher", "Tutorial.Goal.Buy", FeatureType.BuildingScreen);
        // The finder on the step looks for the market item of the Meat specialization.
        SceneBuilder.Set(buy.gameObject.AddComponent<MarketItemFinder>(), "ItemSpecialization", Currency.Meat);
        // The arrow sits 80 above its target.
        buy.ArrowPos = new Vector3(0, 80);
        Step<SetSpecializationModel>("SetButcher", "Tutorial.Goal.Set", FeatureType.Hints).Specialization = Currency.Meat;
        var upgrade = Step<UpgradeSpecializationModel>("UpgradeButcher", "Tutorial.Goal.Upgrade", FeatureType.UiElement);
        (upgrade.Specialization, upgrade.RequiredValue, upgrade.isProgressBarTextVisible, upgrade.UIElementsGOs) = (Currency.Meat, 2, true, new[] { mapButton });
        // The last step's message has no goal.
        Step<OnScreenMessageModel>("Done", null).MessageText = "Tutorial.Done";

        SceneBuilder.Go("TutorialController", controller, typeof(TutorialController)).GetComponent<TutorialController>().model = model;
        // One object per step kind, named after its controller type.
        foreach (var t in new[] { typeof(MessageController), typeof(WaitForEventController), typeof(CollectCurrencyController), typeof(DragNDropController),
            typeof(TapOn3DTargetController), typeof(TapOnTargetController), typeof(SetSpecializationController), typeof(UpgradeSpecializationController), typeof(OnScreenMessageController) })
            SceneBuilder.Go(t.Name, controller, t);
        // Set returns its target, so the calls chain: the collect controller, looked up including
        // inactive children, gets the hand view and then a collect delay of 1.
        SceneBuilder.Set(SceneBuilder.Set(controller.GetComponentInChildren<CollectCurrencyController>(true), "view", hand), "collectDelayTime", 1f);
        var goals = SceneBuilder.Go("GoalController", controller, typeof(GoalController)).GetComponent<GoalController>();
        goals.textTypeGoalView = textGoal;
        goals.progressTypeGoalView = progressGoal;
        goals.progressTypeGoalStagedView = stagedGoal;
        // The goal view and GoalController point at each other, closing the goal wiring.
        SceneBuilder.Set(goal, "controller", goals);
    }
}
