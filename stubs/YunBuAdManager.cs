// Stand-in for the video and interstitial ad SDK (not that SDK): it prints what would show. A video
// is ready while video_ready is set, as it is by default; a video shown is watched to its end.
using System;
using UnityEngine;

public class YunBuAdManager
{
    public static YunBuAdManager Instance = new YunBuAdManager();
    public bool video_ready = true;

    public bool HasVideo(string placement)
    {
        return video_ready;
    }

    public void ShowVideo(string placement, bool rewarded, Action<int> onFinish)
    {
        Debug.Log("YunBuAdManager: video " + placement);
        onFinish(1);
    }

    public void ShowInterstitial(string placement)
    {
        Debug.Log("YunBuAdManager: interstitial " + placement);
    }

    public void HideBanner()
    {
        Debug.Log("YunBuAdManager: banner hidden");
    }
}
