// Stand-in for the i-mobile ad SDK's Unity plug-in: it shows no real ad. It keeps which spots are
// registered and started, and prints each ad that it shows or hides.
using System;
using System.Collections.Generic;

public class IMobileSdkAdsUnityPlugin
{
    public enum AdType { Banner, SmartPhoneBanner }
    public enum AdAlignPosition { Center }
    public enum AdValignPosition { Top, Bottom }

    static readonly HashSet<string> registeredSpots = new HashSet<string>();
    static readonly HashSet<string> startedSpots = new HashSet<string>();
    static readonly List<string> views = new List<string>();
    static string observer = "nobody";

    public static void registerInline(string publisherId, string mediaId, string spotId)
    {
        registeredSpots.Add(spotId);
    }

    public static void registerFullScreen(string publisherId, string mediaId, string spotId)
    {
        registeredSpots.Add(spotId);
    }

    public static void addObserver(string gameObjectName)
    {
        observer = gameObjectName;
    }

    public static void start(string spotId)
    {
        if (registeredSpots.Contains(spotId)) startedSpots.Add(spotId);
    }

    // Shows the interstitial of a started spot.
    public static void show(string spotId)
    {
        if (startedSpots.Contains(spotId)) Console.WriteLine("[ad] interstitial " + spotId + " shown, reporting to " + observer);
        else Console.WriteLine("[ad] spot " + spotId + " is not started: no interstitial");
    }

    // Shows a banner of a started spot and returns its new view id.
    public static int show(string spotId, AdType adType, AdAlignPosition alignPosition, AdValignPosition valignPosition)
    {
        if (!startedSpots.Contains(spotId))
        {
            Console.WriteLine("[ad] spot " + spotId + " is not started: no banner");
            return -1;
        }
        views.Add(spotId);
        Console.WriteLine("[ad] banner view " + views.Count + " shown: " + adType + " " + spotId + " at " + valignPosition);
        return views.Count;
    }

    public static void setVisibility(int viewId, bool visible)
    {
        if (viewId < 1 || viewId > views.Count) Console.WriteLine("[ad] no banner view " + viewId);
        else Console.WriteLine("[ad] banner view " + viewId + (visible ? " shown: " : " hidden: ") + views[viewId - 1]);
    }
}
