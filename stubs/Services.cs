// Stand-ins for Firebase Analytics, OneSignal, Simple Android Notifications and the ad network: they log what they are given.
using System;
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            Debug.Log("FirebaseAnalytics.LogEvent: " + name + " " + parameterName + "=" + parameterValue);
        }
    }
}

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell, notify_icon_small }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title, Message, Ticker, LargeIcon;
        public bool Sound, Vibrate, Light;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
    }
}

public static class OneSignal
{
    public delegate void NotificationOpened(string message);

    public static Builder StartInit(string appId, NotificationOpened handler)
    {
        Debug.Log("OneSignal.StartInit: " + appId);
        return new Builder();
    }

    public class Builder
    {
        public void EndInit()
        {
            Debug.Log("OneSignal.EndInit");
        }
    }
}

/// <summary>The ad network behind AdManager: a rewarded video is always watched to the end.</summary>
public static class AdNetwork
{
    public static void ShowBanner()
    {
        Debug.Log("AdNetwork: banner shown");
    }

    public static void HideBanner()
    {
        Debug.Log("AdNetwork: banner hidden");
    }

    public static void ShowInterstitial()
    {
        Debug.Log("AdNetwork: interstitial shown");
    }

    public static void ShowRewardedVideo(Action<bool> onFinished)
    {
        Debug.Log("AdNetwork: rewarded video shown and watched to the end");
        if (onFinished != null)
        {
            onFinished(true);
        }
    }
}
