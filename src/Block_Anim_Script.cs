/*
 * Whenever onBlockMoved is called, plays the "Take 001" clip on the first Animation found on this
 * object or its children.
 */
using UnityEngine;

public class Block_Anim_Script : MonoBehaviour
{
	private Animation anim;
	
	void Awake ()
    {
        anim = transform.GetComponentInChildren<Animation>();
    }

	public void onBlockMoved()
    {
        anim.Play("Take 001");
    }
}
