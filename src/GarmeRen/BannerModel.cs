/*
 * Holds one banner's assets, an icon sprite, a background sprite and two store links, and reports
 * complete only when none of the four is null.
 */
#region UsingStatment
using UnityEngine;
#endregion

namespace GarmeRen
{
    public class BannerModel
    {
        #region Variables
        public Sprite appIcon;
        public Sprite bannerBG;
        public string andLink;
        public string iosLink;
        #endregion

        public bool IsAllDownloadDone()
        {
            if (appIcon == null ||
               bannerBG == null ||
               andLink == null ||
               iosLink == null)
                return false;
            return true;
        }

    }
}
