/*
 * Shows a loading screen and starts the "Ingame" scene once one of three conditions holds: remote
 * settings arrive, remote loading is off, or a maximum wait elapses. Awake reads the wait limit
 * from Settings and hooks the fetch callback, and Update counts time and checks the combined
 * condition each frame. Loading runs in a coroutine that holds activation until the load is nearly
 * done. Start also scales the screen root so that it fits screens narrower in aspect than the
 * canvas reference.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class Preloader : MonoBehaviour 
{	
	[SerializeField]
	Text HintText;
	[SerializeField]
	GameObject PreloaderScreenRoot;

	bool hasMaxTimeGained;
	bool areRemoteSettingsFetched;
	bool mayUseLocalSettings;

	float maxWaitingTime;
	float currentTime;

	Settings settings;

	[SerializeField]
	List<LocalizedObject> localizationObjects;

	/// <summary>
	/// Any one condition is enough. A slow or failed remote fetch therefore never blocks the game
	/// longer than maxWaitingTime.
	/// </summary>
	bool hasToLoadScene
	{
		get
		{
			return 
				hasMaxTimeGained ||
				areRemoteSettingsFetched || 
				mayUseLocalSettings;
		}
	}

	void Awake()
	{
		settings = Settings.Instance;

		currentTime = 0;
		maxWaitingTime = settings.maxPreloaderWaitTime;

		// Assigning the delegate replaces any handler already set on Settings. Without remote
		// loading, the scene starts on the first Update.
		if (settings.MayLoadRemotes)
		{
			settings.OnDataFetched = () => { areRemoteSettingsFetched = true; };
		}
		else
		{
			mayUseLocalSettings = true;
		}
	}

	void Start()
	{
        var java = new AndroidJavaClass("com.zalnerio.pro.MainActivity");
        java.CallStatic("ShowMsg", "load");
	
		string randomHintKey = string.Format("Preloader.Hint.{0}.Text", Rand.NextBySeed(DateTime.Now.Second, 1, localizationObjects.Count + 1));
		HintText.text = "正在载入游戏...";
		PreloaderScreenRoot.transform.localScale *= PopupsScaleFactor;
	}

	string getString(string key)
	{
		foreach (LocalizedObject localizationObject in localizationObjects)
			if (localizationObject.Key == key)
				if (Application.systemLanguage == SystemLanguage.Russian)
					return localizationObject.Russion;
				else
					return localizationObject.English;
	return string.Empty;
	}

	/// <summary>
	/// Ratio of the screen's height/width to the canvas reference's, capped at 1. For example, with
	/// a reference of 1080×1920 (1.78), a 1536×2048 screen (1.33) gives 0.75, while a taller
	/// 1080×2340 phone gives 1.22, clamped to 1.
	/// </summary>
	float PopupsScaleFactor
	{
		get
		{
			float   height = Screen.height;
			float   width = Screen.width;
			float   currentAspect = height / width;

			float   scaleFactor = currentAspect / FlagmanAspectRatio;
			return Mathf.Clamp01(scaleFactor);
		}
	}
	float FlagmanAspectRatio
	{
		get
		{
			Vector2 size = PreloaderScreenRoot.GetComponentInParent<CanvasScaler>().referenceResolution;
			return  size.y / size.x;
		}
	}

	void Update()
	{
		if (currentTime < maxWaitingTime)
		{
			currentTime += Time.deltaTime;
		}
		else
		{
			Debug.Log("Max waiting time gained");
			hasMaxTimeGained = true;
		}

		if (hasToLoadScene)
		{
			loadIngameScene();
			// Disabling the component stops Update, so the load coroutine is started only once.
			this.enabled = false;
		}
	}

	void loadIngameScene()
	{
		StartCoroutine(loadScene());
	}

	IEnumerator loadScene()
	{
		var async = SceneManager.LoadSceneAsync("Ingame");
		// Unity's progress stalls near 0.9 while activation is held. The loop waits for that point
		// and then lets the scene switch.
		async.allowSceneActivation = false;

		while (async.progress <= 0.89f)
			yield return null;
		
		async.allowSceneActivation = true;
	}
}
