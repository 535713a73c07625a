/*
 * Base window controller that forwards show, close and focus to its WindowView. UiController reads
 * Name, SubWindows and MayShowCopies, and sets InitialParameters before calling Invoke.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class WindowController : MonoBehaviour
{
    public WindowName Name;
    public object[] InitialParameters;
    public List<WindowController> SubWindows;


    [SerializeField]
    protected WindowView view;

    /// <summary>
    /// Virtual so subclasses can supply a different view than the serialized one.
    /// </summary>
    protected virtual WindowView View
    {
        get { return view; }
    }

    /// <summary>
    /// When false, UiController refuses to open this window while it is already in front.
    /// </summary>
    public bool MayShowCopies = false;

    public Transform GetWindowRootTransform()
    {
        return View.RootGO.transform;
    }

    public virtual void Invoke()
    {
        View.Show();
    }

    public virtual void Close()
    {
        Debug.Log(View);
        View.Close();
    }

    public virtual void OnFocus(bool value)
    {
        View.OnFocus(value);
    }
}
