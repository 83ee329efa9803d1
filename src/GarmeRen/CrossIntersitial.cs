/*
 * Shows a cross-promotion interstitial on a UI object. BindResources takes a complete
 * IntersitialModel, puts its three sprites on the images at native size and marks the view
 * showable, and can show it at once. ShowIntersitial blocks scene touch through GameSceneManager,
 * activates the object and plays the DOTween animation. The close button restores touch and
 * destroys the object, and OnDestroy then unloads unused assets. Pressing the ad opens the store
 * link that matches the running platform.
 */
#region UsingStatment
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
#endregion

namespace GarmeRen
{
    public class CrossIntersitial : MonoBehaviour
    {
        #region Variables

        [SerializeField] private Image closeImg;
        [SerializeField] private Image contentImg;
        [SerializeField] private Image playImg;
        [SerializeField] private DOTweenAnimation playAni;

        private IntersitialModel curInterModel = null;

        /// <summary>
        /// Stays false until a complete model is bound, so ShowIntersitial does nothing before
        /// BindResources succeeds.
        /// </summary>
        protected bool canShow = false;

        #endregion

        #region AttachIntersitials
        public void BindResources(IntersitialModel newInterModel, bool showImmediately)
        {
            // An incomplete model is rejected whole, which leaves any earlier binding and canShow
            // unchanged.
            if (newInterModel != null && newInterModel.IsAllDownloadDone())
            {
                curInterModel = newInterModel;

                AttachAndSetNative(closeImg, curInterModel.btn_close);
                AttachAndSetNative(contentImg, curInterModel.content);
                AttachAndSetNative(playImg, curInterModel.btn_play);

                canShow = true;

                if (showImmediately)
                    ShowIntersitial();
            }
            else
            {
                Debug.Log("[YC] INTER MODEL CAN'T BIND!!");
            }
        }

        private void AttachAndSetNative(Image img, Sprite spr)
        {
            img.sprite = spr;
            img.SetNativeSize();
        }
        #endregion

        #region Show/OnDestroy
        public virtual void ShowIntersitial()
        {
            if (!canShow)
                return;

            Singleton<GameSceneManager>.Instance.disableTouch = true;
            gameObject.SetActive(true);
            playAni.DOPlay();
        }

        void OnDestroy()
        {
            curInterModel = null;
            Resources.UnloadUnusedAssets();
        }
        #endregion

        #region ButtonClicked
        public void OnPressedCloseButton()
        {
            Singleton<GameSceneManager>.Instance.disableTouch = false;
            DestroyImmediate(gameObject);
        }

        public void OnPressedIntersitial()
        {
            if (curInterModel != null)
            {
                // On any platform other than Android and iPhone, for example the editor, no URL is
                // opened.
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        Application.OpenURL(curInterModel.andLink);
                        break;
                    case RuntimePlatform.IPhonePlayer:
                        Application.OpenURL(curInterModel.iosLink);
                        break;
                }
            }
        }
        #endregion
    }
}
