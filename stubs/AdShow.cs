// Stand-in for the ad network: it shows no ads, it only keeps which banners would show.
using System.Collections.Generic;
using UnityEngine;

public static class AdShow
{
    public static readonly HashSet<string> Shown = new HashSet<string>();
    public static bool Removed { get; private set; }

    public static void ShowContent(string name)
    {
        if (!Removed)
        {
            Shown.Add(name);
        }
    }

    public static void HideContent(string name)
    {
        Shown.Remove(name);
    }

    // Once ads are removed no banner shows again.
    public static void RemoveAds()
    {
        Removed = true;
        Shown.Clear();
    }

    public static void OpenStore(string id)
    {
        Application.OpenURL("market://details?id=" + id);
    }

    internal static void Reset()
    {
        Removed = false;
        Shown.Clear();
    }
}
