/*
 * Three seconds after Start, turns off the renderers under this object.
 */
using System.Collections;
using UnityEngine;

public class MaterialReplacer : MonoBehaviour {

	[SerializeField]
	private Material refMaterial;
	
	void Start () {
		StartCoroutine (changeMatcoroutine ());
		
	}
	
	private IEnumerator changeMatcoroutine()
	{

		yield return new WaitForSeconds (3f);

		GameObject root = gameObject;

		Transform[] childs = root.GetComponentsInChildren<Transform> (true);

		// The list includes the root and inactive children; only objects named Clouds keep their
		// renderer, while their children do not.
		foreach (Transform child in childs) 
		{
			if(child.name == "Clouds") continue;
			Renderer render = child.gameObject.GetComponent<Renderer>();
			if(render != null)
				render.enabled = false;
			
		}

	}
	
}
