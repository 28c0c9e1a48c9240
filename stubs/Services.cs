// Stand-ins for the Google Analytics and IAS cross-promotion plugins: each call prints what it would send.
using System;
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
    public static GoogleAnalytics Instance;

    void Awake() { Instance = this; }

    public void LogEvent(string category, string action, string label, long value)
    {
        Console.WriteLine("Analytics: " + category + " | " + action + " | " + label + " | " + value);
    }
}

public class IAS_Manager : MonoBehaviour
{
    public static IAS_Manager Instance;

    void Awake() { Instance = this; }

    public void ResetBackscreenBanners() { Console.WriteLine("IAS: ResetBackscreenBanners"); }
}
