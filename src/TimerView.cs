/*
 * Formats remaining seconds into whichever of a UI Text and a TextMesh are assigned. Initialize
 * builds a delegate chain from the fields that are present and shows the release value at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerView : MonoBehaviour {
    delegate void updateDelegate(float value);
    updateDelegate update;
    [SerializeField] Text counterField;
    [SerializeField] TextMesh meshCounterField;
	float releaseValue;

	public void Initialize(float releaseValue)
	{
		this.releaseValue = releaseValue;
		// Starting from an empty lambda keeps update callable even when neither field is assigned.
		update = (a) => { };
		if (counterField != null)
		{
			update += updateTextField;
		}
		if (meshCounterField != null)
		{
			update += updateTextMeshField;
		}
		update(releaseValue);
	}

    public void UpdateElements(float currentValue)
    {
        update(currentValue);
    }

	void updateTextField(float currentValue)
	{
			counterField.text = SecondsToString.GetShortString(currentValue);
	}
	void updateTextMeshField(float currentValue)
	{
		meshCounterField.text = SecondsToString.GetShortString(currentValue);
	}
}
