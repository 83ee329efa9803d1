/*
 * Holds one interstitial's assets: close, play and content sprites plus two store links.
 * IsAllDownloadDone is true only when all five are set, and callers use it to discard partial
 * downloads.
 */
#region UsingStatment
using UnityEngine;
#endregion

namespace GarmeRen
{
    public class IntersitialModel
    {
        public Sprite btn_close;
        public Sprite content;
        public Sprite btn_play;
        public string andLink;
        public string iosLink;

        #region CheckDownload
        public bool IsAllDownloadDone()
        {
            if (btn_play == null ||
               btn_close == null ||
               content == null ||
               andLink == null ||
               iosLink == null)
                return false;
            return true;
        }
        #endregion
    }
}
