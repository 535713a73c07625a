/*
 * Logs mouse presses and hovers over this object's collider.
 */
using UnityEngine;

public class MouseEventHandler : MonoBehaviour {

	void OnMouseDown()
	{
		Debug.Log("OnMouseDown");
	}
	
	void OnMouseOver()
	{
		Debug.Log("OnMouseOver");
	}
		
}
