// Stand-in of the house-ads plugin's settings: vg_interstitial (push sender id, bundle id, server link).
using System;

public static class vg_interstitial
{
    public static string GAndroidPushNotId = "000000000000";
    public static string GBundleId = "com.example.airrace";

    /// <summary>
    /// The house-ads server: the environment variable AIRRACE_HOUSEADS, else a local one.
    /// </summary>
    public static string houseadslink = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("AIRRACE_HOUSEADS"))
        ? "http://localhost:8080"
        : Environment.GetEnvironmentVariable("AIRRACE_HOUSEADS");
}
