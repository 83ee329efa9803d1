using UnityEngine;

namespace GarmeRen
{
    public class NotificationTest : MonoBehaviour
    {
        void Awake()
        {
            NorsaDex.InitNotification("YOUR_ONESIGNAL_APP_ID", "TEEEST", Color.white, new int[] { 30, 60 });
        }

        public void OnApplicationFocus(bool focusStatus)
        {
            if (!focusStatus)
            {
                NorsaDex.StartNotification("Push11111", "Push2222");
            }else
            {
                NorsaDex.CancelAll();
            }
        }

        void OnApplicationQuit()
        {
            NorsaDex.StartNotification("Push1111Quit", "Push2222Quit");
        }
    }
}
