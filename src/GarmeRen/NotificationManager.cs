/*
 * Schedules local notifications after starting OneSignal. InitNotification must run first: it
 * starts OneSignal with the app ID, stores the title, the small-icon colour and the day offsets in
 * static fields, sets isInit, and clears pending notifications. StartNotification then clears
 * again and queues one notification per entry of localPush_Days, alternating between two message
 * texts. On Android each notification goes to the plugin's Java controller class through static
 * JNI calls. On iPhone the day offsets are first turned into seconds.
 */
#region UsingStatment
using UnityEngine;
using System;
using Assets.SimpleAndroidNotifications;
#endregion

namespace GarmeRen
{
    public static class NotificationManager
    {
        #region local Push Variables
        //APP_ID
        public static string oneSignalAppID = null;

        //LocalPush
        public static string localpush_AppName;
        public static Color localpush_AndSmallIconColor;
        /// <summary>
        /// Day offsets counted from the moment StartNotification runs; entry i becomes notification
        /// id i+1. It must be set before StartNotification, because both send loops read its
        /// Length.
        /// </summary>
        public static int[] localPush_Days;

        #endregion

        #region Private Variables
        /// <summary>
        /// Set only by InitNotification; StartNotification returns without scheduling while it is
        /// false.
        /// </summary>
        private static bool isInit = false;
        #endregion

        #region SAN SHIT
        private const string FullClassName = "com.hippogames.simpleandroidnotifications.Controller";
        private const string MainActivityClassName = "com.unity3d.player.UnityPlayerNativeActivity";
        #endregion

        #region Initialize
        public static void InitNotification(string signalAppID, string pushTitle, Color andSmallIconColor, int[] pushDayInterval)
        {
            OneSignal.StartInit(signalAppID, null).EndInit();

            localpush_AppName = pushTitle;
            localpush_AndSmallIconColor = andSmallIconColor;
            localPush_Days = pushDayInterval;
            isInit = true;

            CancelAll();
        }

        public static void CancelAll()
        {
            // Only Android has a native cancel call here; on other platforms nothing is cancelled.
            if (Application.platform != RuntimePlatform.Android)
                return;

            var sanController = new AndroidJavaClass(FullClassName);
            sanController.CallStatic("CancelAllNotifications");
        }
        #endregion

        #region StartNotification

        #region Android Send
        static void AndroidSetLocalPushs(string push1, string push2)
        {
            for (int i = 0; i < localPush_Days.Length; i++)
            {
                // Odd ids get push1 and even ids get push2: with days {1,3,7}, ids 1, 2 and 3
                // carry push1, push2 and push1.
                string addMessage = (i + 1) % 2 == 0 ? push2 : push1;
                // Each delay counts from now, not from the previous notification, so days {1,3,7}
                // fire after 1, 3 and 7 days.
                SendWithAppIcon_AND(i + 1, TimeSpan.FromDays(localPush_Days[i]),
                    localpush_AppName, addMessage, localpush_AndSmallIconColor, NotificationIcon.notify_icon_small);
            }
        }
        #endregion
        #region IOS Send
        static void IOSSetLocalPushs(string push1, string push2)
        {
            for (int i = 0; i < localPush_Days.Length; i++)
            {
                string addMessage = (i + 1) % 2 == 0 ? push2 : push1;
                // Days become seconds: 3 days gives 3 * 86400 = 259200.
                SendWithAppIcon_IOS(i + 1, localpush_AppName, addMessage, localPush_Days[i] * 86400);
            }
        }
        #endregion

        #region Send Android Local Push NOTI
        private static int SendWithAppIcon_AND(int id, TimeSpan delay,
          string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            return SendCustom(new NotificationParams
            {
                Id = id,
                Delay = delay,
                Title = title,
                Message = message,
                Ticker = message,
                Sound = true,
                Vibrate = true,
                Light = true,
                SmallIcon = smallIcon,
                SmallIconColor = smallIconColor,
                LargeIcon = "app_icon"
            });
        }

        private static int SendCustom(NotificationParams notificationParams)
        {
            var native = new AndroidJavaClass(FullClassName);
            var param = notificationParams;

            // The Java side takes the delay as a long count of milliseconds; one day is
            // 86,400,000.
            var timeDelay = (long)param.Delay.TotalMilliseconds;

            // The booleans go over as 1 or 0 and the small icon as its lowercased enum name. These
            // arguments are positional, so their order must match the controller's SetNotification
            // parameters.
            native.CallStatic("SetNotification", param.Id,
            timeDelay, param.Title, param.Message, param.Ticker,
            param.Sound ? 1 : 0,
            param.Vibrate ? 1 : 0,
            param.Light ? 1 : 0,
            param.LargeIcon,
            GetSmallIconName(param.SmallIcon),
            ColotToInt(param.SmallIconColor),
            MainActivityClassName);

            // Returns the id it was given rather than one from the plugin.
            return notificationParams.Id;
        }
        #endregion
        #region Send IOS Local Push NOTI
        static void SendWithAppIcon_IOS(int id, string title, string body, int second)
        {

        }
        #endregion
        public static void StartNotification(string push1, string push2)
        {
            if (!isInit)
                return;

            // On Android this cancel runs before scheduling, so a second StartNotification call
            // replaces the whole schedule instead of adding to it.
            CancelAll();

            if (Application.platform == RuntimePlatform.Android)
                AndroidSetLocalPushs(push1, push2);
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                IOSSetLocalPushs(push1, push2);
        }
        #endregion

        #region Helper Methods
        private static int ColotToInt(Color color)
        {
            var c = (Color32)color;
            // Packs the 0–255 channels into a 24-bit RGB int and drops alpha: pure red (255,0,0)
            // gives 16711680, which is 0xFF0000.
            return (c.r * 65536) + (c.g * 256) + (c.b);
        }

        private static string GetSmallIconName(NotificationIcon icon)
        {
            // notify_icon_small gives "notify_icon_small" and Bell gives "bell".
            return icon.ToString().ToLower();
        }

        static void ResetAppBadgeIcon()
        {
        }
        #endregion
    }
}
