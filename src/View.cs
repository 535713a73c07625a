/*
 * Base for views. Display shows or hides the view and does nothing unless overridden.
 */
using UnityEngine;

public class View : MonoBehaviour
{
    public virtual void Display(bool value)
    {
        
    }
}
