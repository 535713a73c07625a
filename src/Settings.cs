/*
 * Holds graphics, economy, input and debug tuning values in one persistent singleton object,
 * resolved lazily through Instance. On first resolution it finds or instantiates the object, then
 * initialize does the following: it caches a keyed value, keeps the object across scene loads,
 * applies the frame rate, encryption and logging switches, and subscribes to remote-settings
 * updates and to player-data loading. Remote updates can overwrite some economy and input fields.
 * Editor menu commands save the serialized fields to, or load them from, numbered JSON text files.
 */
using Kilosoft.Tools;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[System.Serializable]
public class Settings : MonoBehaviour
{
	public const int SecondsPerHour = 3600;

	public const string T_Ground = "Ground";
	public const string T_Block = "Block";
	public const string T_Roof = "Roof";

	/// <summary>
	/// This dictionary and its flag are static, so the value is captured once per process from
	/// whichever instance initializes first. It stores a boxed copy, so later changes to the field
	/// are not seen here.
	/// </summary>
	static Dictionary<string,object> objectByKey = new Dictionary<string, object>();
	static bool isDictCached;
	/// <summary>
	/// Set on quit so that Instance stops creating new objects during shutdown.
	/// </summary>
	static bool isQuitingProcess;


	#region<><><><> Data <><><><>

	[Header("Graphics")]

	public int StackSpawnWeight;

	public int TargetFrameRate;

	public Color32 ProgressFillColor;
	public Color32 AutomatedProgressFillColor;

	[Header("Game")]

	public bool MayDebugRemotely;
	public bool MayLoadRemotes;
	public bool IsCryptographyEnabled;

	[Tooltip("The Time rate in seconds after Data automaticly saves")]
	public float SaveDataTime;

	public float maxPreloaderWaitTime;

	public float MaxVideoWaitTime;

	public bool ArePeopleAllowed;

	public int ImplementedCitiesCount;



	[Header("Hints")]
	public int SkipsToWarn;

	public int MinBlocksToWarn;

	[Tooltip("Offset of the grid borders")]
	public int GridBordersOffset;



	[Header("Economy")]

	public float BuildingsCountWeight;
	public float BuildingPower;
	public float BlocksCountWeight;
	public float BlockPower;



	[Tooltip("base time for building to collect resourse in Seconds")]
	public float MinResourceCollectTime;
	public float ResourceCollectMultiplier;
	public float ResourceCollectRootNumber;


	public float MarketBoosterWeight;

	public float AwayFactor;

	[Tooltip("Duration of the automation bonus in hours")]
	public float AutomationDuration;


	[Header("Input")]

	[Tooltip("Factor of camera speed while draging")]
	[Range(5,20)]
	public float DragSensitivity;

	[Tooltip("Factor of camera speed decreasing after releasing the drag")]
	[Range(0.93f, 1.00f)]
	public float DragReduceFactor;

	[Tooltip("Delay-time before LongTap starts")]
	public float HoldDelayTime;

	[Tooltip("Long Tap Duration in seconds")]
	public float HoldTime;

	[Tooltip("Radius in pixels for the noice reduction while taping")]
	public float TapRadiusThreshold;


	public float ZoomAndRotateSensitivity;

	public float PerspectiveZoomSpeed;

	public float RotateSpeed;

	[Header("Debug")]
	public bool CanSaveProgress;

	public bool canDebugRayCast;
	public int DebugTutorialStepID;
	#endregion


	#region Main
	/// <summary>
	/// Only "AutomationDuration" is ever added, so any other key makes the dictionary indexer throw
	/// KeyNotFoundException.
	/// </summary>
	public static object GetObjectByKey(string key)
	{
		return objectByKey[key];
	}
	#endregion

	//Singleton
	#region>>>>>>>>> Main <<<<<<<<<
	static Settings instance;
	/// <summary>
	/// Lazy singleton: prefers a scene instance, else instantiates the prefab from Resources. After
	/// OnApplicationQuit sets isQuitingProcess, this returns the stale or null field instead of recreating
	/// an object during shutdown.
	/// </summary>
	public static Settings Instance
	{
		get
		{
			if (instance == null && !isQuitingProcess)
			{
				instance = FindObjectOfType<Settings>();
				if (instance == null)
				{
					instance = Instantiate((GameObject)Resources.Load("Prefabs/Settings/Settings")).GetComponent<Settings>();
				}
				// initialize is guarded by isInitialized, so resolving again after the field
				// became null does not re-subscribe.
				instance.initialize();
			}
			return instance;
		}
	}


	void cacheDict()
	{
		if (isDictCached)
		{
			return;
		}
		objectByKey.Add("AutomationDuration", AutomationDuration);
		isDictCached = true;
	}


	/// <summary>
	/// Scene loads can bring another Settings object alongside the persisted one; every copy other
	/// than the instance (resolved first if no one has read it yet) is destroyed.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		var settingsArr = FindObjectsOfType(typeof(Settings));
		if (settingsArr.Length > 1)
		{
			for (int i = 0; i < settingsArr.Length; i++)
			{
				var settingsInstance = settingsArr[i] as MonoBehaviour;
				if (settingsInstance != Instance)
				{
					Destroy(settingsInstance.gameObject);
				}
			}
		}
	}

	bool isInitialized = false;
	void initialize()
	{
		if (isInitialized)
		{
			return;
		}
		isInitialized = true;

		cacheDict();

		// Persisting across scenes is why OnLevelWasLoaded has to destroy the extra copies a new
		// scene brings.
		DontDestroyOnLoad(this.gameObject);

		// When remote settings update, InitializeRemotely runs and may overwrite the inspector
		// values.
		RemoteSettings.Updated += InitializeRemotely;

		Application.targetFrameRate = TargetFrameRate;

		// Passthrough is on exactly when cryptography is disabled in the inspector.
		CryptographyService.SetPassthrough(!IsCryptographyEnabled);
		EventAggregator.PlayerDataLoaded.Subscribe(onPlayerDataLoaded);
		SetDebuging();
	}

	/// <summary>
	/// Expects a PlayerData as the first argument. The player's saved sensitivity replaces the
	/// inspector value.
	/// </summary>
	void onPlayerDataLoaded(params object[] p)
	{
		var data = p[0] as PlayerData;
		var prefs = data.Prefs;
		ZoomAndRotateSensitivity = prefs.Sensitivity;
	}

	void SetDebuging()
	{
		// Turns all Unity logging on or off according to MayDebugRemotely.
		Debug.logger.logEnabled = MayDebugRemotely;
	}

	public System.Action OnDataFetched;
	/// <summary>
	/// Does nothing unless MayLoadRemotes is set. Fields are overwritten only in debug builds, but
	/// OnDataFetched fires in any build that allows remotes.
	/// </summary>
	public void InitializeRemotely()
	{
		if (!MayLoadRemotes)
		{
			return;
		}
		if (Debug.isDebugBuild)
		{
			BuildingsCountWeight = RemoteSettings.GetFloat("BuildingsCountWeight");
			BuildingPower = RemoteSettings.GetFloat("BuildingPower");
			BlocksCountWeight = RemoteSettings.GetFloat("BlocksCountWeight");
			BlockPower = RemoteSettings.GetFloat("BlockPower");
			MinResourceCollectTime = RemoteSettings.GetFloat("MinResourceCollectTime");
			CanSaveProgress = RemoteSettings.GetBool("CanSaveProgress");
			TapRadiusThreshold = RemoteSettings.GetFloat("TapRadiusThreshold");

			Debug.Log("Remote Settings are fetched at " + Time.time);
		}
		if (OnDataFetched != null)
		{
			OnDataFetched();
		}
	}

	void OnApplicationQuit()
	{
		isQuitingProcess = true;
	}
	#endregion

#pragma warning disable 0414
	[SerializeField]int SettingsVersion;
	#region Temporary
	[ContextMenu("Save To File"), EditorButton("Save To File")]
	public void SaveToFile()
	{
		// Splits each file name on '_' and '.' and keeps the largest integer part. For example,
		// "Settigns_v_3.txt" yields 3, so the new file becomes "Settigns_v_4.txt". With no files,
		// the first save is version 1.
		var files = Directory.GetFiles(@"Assets/Resources/PermanentData/Settings/","*.txt");
		int maxIndex = 0;
		Debug.Log(files.Length);
		foreach (var file in files)
		{
			var splited = file.Split('_', '.');
			foreach (var part in splited)
			{
				Debug.Log("part is " + part);
				int num;
				if (int.TryParse(part, out num))
				{
					Debug.Log("current index is  " + num);
					if (num > maxIndex)
					{
						maxIndex = num;
						Debug.Log("maxIndex is " + maxIndex);
					}
				}
			}
		}
		var newIndex = maxIndex + 1;

		var json = JsonUtility.ToJson(this);
		var path = "Assets/Resources/PermanentData/Settings/Settigns_v_" + newIndex + ".txt";
		File.WriteAllText(path, contents: json);
	}

	[ContextMenu("Load From File"), EditorButton("Load From File")]
	public void Load()
	{
		// Overwrites every serialized field of this object with the contents of the chosen
		// version's JSON.
		var path = "Assets/Resources/PermanentData/Settings/Settigns_v_" + SettingsVersion + ".txt";
		var json = File.ReadAllText(path);
		JsonUtility.FromJsonOverwrite(json, this);
	}
	#endregion
}
