using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base class that implemetns interfaces for every interface
/// </summary>
public class WindowView : MonoBehaviour
{
    public GameObject RootGO;
    public GameObject[] FocusingItems;

    public virtual void Show()
    {
        RootGO.SetActive(true);
    }

    public virtual void Close()
    {
        RootGO.SetActive(false);
    }

    /// <summary>
    /// Focus only toggles FocusingItems. RootGO stays as it is.
    /// </summary>
    public virtual void OnFocus(bool value)
    {
        for (int i = 0; i < FocusingItems.Length; i++)
        {
            FocusingItems[i].SetActive(value);
        }
    }
}

// Открывается поверх всех окон (Например: Popup с подтверждением действия) Такие меню открываются с дополнительным Фоном по умолчанию.
public class PopupView : WindowView
{
    /// <summary>
    /// Popups own the cross button: it is hidden on close and shown on show and on focus.
    /// </summary>
    public override void Close()
    {
        base.Close();
        UiController.Instance.DisplayCrossButton(false);
    }

    public override void Show()
    {
        base.Show();
        UiController.Instance.DisplayCrossButton(true);
    }

    public override void OnFocus(bool value)
    {
        UiController.Instance.DisplayCrossButton(value);
        base.OnFocus(value);
    }
}

// Окно открывается в весь экран, снизу остается только фон (Например: Окно с расходниками или наградой)
public class FullScreenView : WindowView
{
}
