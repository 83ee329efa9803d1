/*
 * Initializes notifications in Awake, calls StartNotification whenever the app loses focus or
 * quits, and calls CancelAll when focus returns.
 */
using UnityEngine;

namespace GarmeRen
{
    public class NotificationTest : MonoBehaviour
    {
        void Awake()
        {
            NotificationManager.InitNotification("YOUR_ONESIGNAL_APP_ID", "TEEEST", Color.white, new int[] { 30, 60 });
        }

        public void OnApplicationFocus(bool focusStatus)
        {
            if (!focusStatus)
            {
                NotificationManager.StartNotification("Push11111", "Push2222");
            }else
            {
                NotificationManager.CancelAll();
            }
        }

        void OnApplicationQuit()
        {
            NotificationManager.StartNotification("Push1111Quit", "Push2222Quit");
        }
    }
}
