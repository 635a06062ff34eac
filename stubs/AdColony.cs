// Stand-in for the AdColony ad network plugin: no network and no video. Only the members that
// AdColonyImplement uses. A zone is available once Configure was given an app id and named it;
// showing one logs a line and reports the ad as watched to the end.
using System.Collections.Generic;
using UnityEngine;

public class AdColony
{
    public delegate void VideoFinishedDelegate(bool ad_was_shown);
    public delegate void V4VCResultDelegate(bool success, string name, int amount);

    public static VideoFinishedDelegate OnVideoFinished;
    public static V4VCResultDelegate OnV4VCResult;

    private static readonly List<string> zones = new List<string>();

    public static void Configure(string version, string appId, params string[] zoneIds)
    {
        zones.Clear();
        if (!string.IsNullOrEmpty(appId))
        {
            zones.AddRange(zoneIds);
        }
    }

    public static bool IsVideoAvailable(string zoneId)
    {
        return !string.IsNullOrEmpty(zoneId) && zones.Contains(zoneId);
    }

    public static bool IsV4VCAvailable(string zoneId)
    {
        return IsVideoAvailable(zoneId);
    }

    public static string StatusForZone(string zoneId)
    {
        return IsVideoAvailable(zoneId) ? "active" : "off";
    }

    public static bool ShowVideoAd(string zoneId)
    {
        if (!IsVideoAvailable(zoneId))
        {
            return false;
        }
        Debug.Log("AdColony: video ad shown in zone " + zoneId);
        if (OnVideoFinished != null) OnVideoFinished(true);
        return true;
    }

    public static bool ShowV4VC(bool popup, string zoneId)
    {
        if (!IsV4VCAvailable(zoneId))
        {
            return false;
        }
        Debug.Log("AdColony: rewarded video shown in zone " + zoneId);
        if (OnV4VCResult != null) OnV4VCResult(true, zoneId, 1);
        if (OnVideoFinished != null) OnVideoFinished(true);
        return true;
    }
}
