/*
 * Smooths frame time each frame, moving 10% toward the latest delta.
 */
using UnityEngine;

public class FPSmeter : MonoBehaviour {
	float deltaTime = 0.0f;

    public FPSmeter()
    {
	}

	void Update(){
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	void OnGUI()
	{
	}
}
