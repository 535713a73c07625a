/*
 * Button handler that applies remote settings again on click, and calls
 * RemoteSettings.CallOnUpdate every frame while the component is active.
 */
using UnityEngine;
using UnityEngine.UI;


public class UpdateRemotesButton: MonoBehaviour {
	Button button;
	void Start () {
        button = this.GetComponent<Button>();
        button.onClick.AddListener(onClick);
	}

    private void onClick()
    {
        Settings.Instance.InitializeRemotely();
    }

    void Update ()
    {
        RemoteSettings.CallOnUpdate();
	}
}
