/*
 * Serializable records of saved player state (last city, last play and install times, app version,
 * tutorial progress, learned hints) and the in-game preferences stored alongside them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlayerData
{
	public string LastOpenedCityName;
	public long LastPlayDate;
	public TutorialData Tutorial;

	public string AppVersion;
	public long InstallDate;

	public List<HintType> LearnedHints;

	public PlayerPreferences Prefs;
}

[Serializable]
public class PlayerPreferences
{
	public SystemLanguage SelectedLanguage;
	public float Sensitivity;
	public int QualityLevel;
	public bool CloudsEnabled;
	public bool BlockAnimationEnabled;
	public bool RoadsUpdateEnabled;
}
