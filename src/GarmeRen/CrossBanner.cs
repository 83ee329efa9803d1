/*
 * Shows a banner built from a BannerModel. BindResources accepts only a model whose downloads are
 * all done: it puts the model's icon and background sprites on two Images at their native size and
 * keeps the model as the current one. SetPrePosition parks the banner at hidePosY, and ShowBanner,
 * run as a coroutine, slides it to showPosY over half a second. A tap opens the model's andLink on
 * Android or its iosLink on iPhone. Until a model is bound, ShowBanner and OnPressedBanner do
 * nothing.
 */
#region UsingStatment
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using MELMEMEX.Extensions;
#endregion

namespace GarmeRen
{
    public class CrossBanner : MonoBehaviour
    {
        #region Variables

        [SerializeField] private Image iconImg;
        [SerializeField] private Image bgImg;
        [SerializeField] private float hidePosY;
        [SerializeField] private float showPosY;

        private BannerModel curBannerModel = null;

        #endregion

        #region AttachBanner
        public void BindResources(BannerModel newBannerModel)
        {
            // A model that fails this check leaves any model and sprites bound earlier in place.
            if (newBannerModel != null && newBannerModel.IsAllDownloadDone())
            {
                curBannerModel = newBannerModel;

                AttachAndSetNative(iconImg, curBannerModel.appIcon);
                AttachAndSetNative(bgImg, curBannerModel.bannerBG);
            }
            else
            {
                Debug.Log("[YC] BANNER MODEL CAN'T BIND!!");
            }
        }

        private void AttachAndSetNative(Image img, Sprite spr)
        {
            img.sprite = spr;
            img.SetNativeSize();
        }
        #endregion

        #region Show
        public void SetPrePosition()
        {
            transform.SetLocalY(hidePosY);
        }

        public IEnumerator ShowBanner()
        {
            if (curBannerModel == null)
                yield break;

            // WaitForCompletion holds the coroutine until the tween ends, so a caller yielding on
            // ShowBanner resumes only once the slide is done.
            yield return transform.DOLocalMoveY(showPosY, 0.5f).WaitForCompletion();
        }
        #endregion

        #region ButtonClicked
        public void OnPressedBanner()
        {
            if (curBannerModel != null)
            {
                // Other platforms, such as the editor, open nothing.
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        Application.OpenURL(curBannerModel.andLink);
                        break;
                    case RuntimePlatform.IPhonePlayer:
                        Application.OpenURL(curBannerModel.iosLink);
                        break;
                }
            }
        }
        #endregion
    }
}
