// Small replacement for the in-game log viewer asset, written for this project: it keeps every
// message logged through Debug.Log, and each OnGUIDraw pass draws the newest of them on its
// screen, a text that the host prints.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public int linesShown = 5;
    public string screen = "";
    List<string> logs = new List<string>();

    void Awake() { Application.logMessageReceived += keep; }

    void keep(string condition, string stackTrace, LogType type) { logs.Add(condition); }

    public void OnGUIDraw()
    {
        int first = Mathf.Clamp(logs.Count - linesShown, 0, logs.Count);
        screen = string.Join("\n", logs.GetRange(first, logs.Count - first));
    }
}
