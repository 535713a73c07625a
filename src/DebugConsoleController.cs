/*
 * Copies each Unity log message into an on-screen text field while this object is enabled, one per
 * new line; stack traces and log types are dropped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DebugConsoleController : Singleton.Singleton<DebugConsoleController>
{
    [SerializeField]
    private Text TextField;

    private void WriteToConsole(object obj)
    {
        TextField.text += Environment.NewLine + obj.ToString();
    }

    void OnEnable()
    {
        Application.logMessageReceived += HandleLog;
    }

    void OnDisable()
    {
        Application.logMessageReceived -= HandleLog;
    }
    void HandleLog(string logString, string stackTrace, LogType type)
    {
        WriteToConsole(logString);
    }
}
