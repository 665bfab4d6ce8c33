// Stand-in of the Google Analytics plugin: Analytics.gua.sendEventHit logs and keeps the hits.
using System.Collections.Generic;
using UnityEngine;

public class Analytics
{
    public static readonly Analytics gua = new Analytics();

    /// <summary>The hits sent so far, oldest first.</summary>
    public readonly List<(string Category, string Action, string Label, int Value)> Hits =
        new List<(string Category, string Action, string Label, int Value)>();

    public void sendEventHit(string category, string action, string label, int value)
    {
        Debug.Log("Analytics: event " + category + " / " + action + " / " + label + " / " + value);
        Hits.Add((category, action, label, value));
    }

    internal static void Reset()
    {
        gua.Hits.Clear();
    }
}
