/*
 * Fetches cross-promotion ads for other apps from an S3 bucket chosen by device language and hands
 * them to banner and interstitial views. InitCrossPromotionMgr runs as a coroutine: it downloads
 * the interstitial first, then the banner. Each step reads a newline-separated list of app
 * folders, picks one at random and downloads that folder's files into a model, which is kept only
 * if complete. The download helpers return results through the shared curDownloadString and
 * curDownloadSprite fields, so each result is read right after its yield and downloads must not
 * overlap. When no banner download completes, the banner falls back to bundled resources.
 */
#region UsingStatment
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
#endregion

namespace GarmeRen
{
    public class CrossPromotionManager : Singleton<CrossPromotionManager>
    {
        #region Variables
        //Modules
        public CrossBanner crossBanner;
        public CrossIntersitial crossIntersitial;

        //Downloads
        private Sprite curDownloadSprite;
        /// <summary>
        /// Result slots for DownloadString and DownloadImage. Each is reset to null when a download
        /// starts and stays null if it fails.
        /// </summary>
        private string curDownloadString;

        //Resources
        private string[] bannerResources = new string[] { "app_icon.png", "banner_bg.png", "app_link.txt" };
        /// <summary>
        /// Each file name is split on '.', and the part before the dot chooses which model field is
        /// filled. An app_link text holds the Android link on its first line and the iOS link on
        /// its second. GetDefaultBanner reads bannerResources by index, so its order must stay
        /// icon, background, link.
        /// </summary>
        private string[] intersitialRes = new string[] { "btn_close.png", "btn_play.png", "content.png", "app_link.txt" };

        //URLs
        public string bucketBaseName = "example-bucket";
        /// <summary>
        /// Feeds S3BucketNameAndCategory. For example, on a Japanese device the bucket path segment
        /// becomes example-bucket-jp-v3/general/.
        /// </summary>
        public string categoryKR = "general";
        public string categoryJP = "general";
        public string categoryUS = "general";

        //Contents
        private List<string> curCountryAdAppList = new List<string>();
        /// <summary>
        /// The last complete downloads. Each stays null while no download has completed, and a
        /// later failed run leaves an earlier success in place.
        /// </summary>
        private BannerModel downDoneBannerModel;
        private IntersitialModel downDoneIntersitialModel;
        #endregion

        #region Properties
        /// <summary>
        /// Each is set true once its download step ends, whether or not that step produced a model.
        /// WaitforShowIntersitial polls interDownloadDone.
        /// </summary>
        public bool interDownloadDone { get; private set; }
        public bool bannerDownloadDone { get; private set; }

        /// <summary>
        /// Joins the regional host, the bucket path and the ad type name. For example, an English
        /// device and the banner type give the path example-bucket-us-v2/general/banner/ after the
        /// s3-us-west-1 host.
        /// </summary>
        private string GetCurRegionBaseURL(MpAdType adType)
        {
            return "https://s3" + GetRegionEndPoint() + ".amazonaws.com/" + S3BucketNameAndCategory + adType.ToString() + "/";
        }
        private string GetRegionEndPoint()
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Korean:
                    return ".ap-northeast-2";
                case SystemLanguage.Japanese:
                    return "-ap-northeast-1";
                case SystemLanguage.English:
                    return "-us-west-1";
                default:
                    return "-us-west-1";
            }
        }
        /// <summary>
        /// Switches on the same system language as GetRegionEndPoint, so the bucket and its
        /// endpoint are chosen together. Every language other than Korean and Japanese gets the US
        /// bucket.
        /// </summary>
        private string S3BucketNameAndCategory
        {
            get
            {
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.Korean:
                        return bucketBaseName + "-kr-v3/" + categoryKR + "/";
                    case SystemLanguage.Japanese:
                        return bucketBaseName + "-jp-v3/" + categoryJP + "/";
                    case SystemLanguage.English:
                        return bucketBaseName + "-us-v2/" + categoryUS + "/";
                    default:
                        return bucketBaseName + "-us-v2/" + categoryUS + "/";
                }
            }
        }
        #endregion

        #region Awake
        /// <summary>
        /// Only the object that Singleton reports as the instance survives scene loads, so the
        /// downloaded models persist across scenes. Every other copy is destroyed.
        /// </summary>
        void Awake()
        {
            if (Singleton<CrossPromotionManager>.Instance != this)
            {
                Destroy(gameObject);
            }
            else
            {
                DontDestroyOnLoad(gameObject);
            }
        }
        #endregion

        #region InitCrossPromotion
        /// <summary>
        /// The caller must start this as a coroutine. It returns at once when both downloads have
        /// already finished, and otherwise clears both flags so waiters block until the new results
        /// arrive. With attachNow, each model is bound as soon as its step ends, and the passed
        /// view is preferred over the stored one.
        /// </summary>
        public IEnumerator InitCrossPromotionMgr(bool attachNow, CrossBanner banner = null, CrossIntersitial inter = null)
        {
            if (interDownloadDone && bannerDownloadDone)
                yield break;

            interDownloadDone = false;
            bannerDownloadDone = false;

            // Both steps reuse curCountryAdAppList and the shared result slots, so they run one
            // after the other.
            yield return DownloadIntersitial();
            interDownloadDone = true;

            if (attachNow)
            {
                if (inter != null)
                    SetNewIntersitial(inter);
                else if (crossIntersitial != null)
                    SetNewIntersitial(crossIntersitial);
            }

            yield return DownloadBanner();
            bannerDownloadDone = true;

            if (attachNow)
            {
                if (banner != null)
                    SetNewBanner(banner);
                else if (crossBanner != null)
                    SetNewBanner(crossBanner);
            }
        }

        /// <summary>
        /// The view is stored even when no model has completed. It is then left unbound, so its
        /// ShowIntersitial does nothing.
        /// </summary>
        public void SetNewIntersitial(CrossIntersitial newCrossInter)
        {
            crossIntersitial = newCrossInter;

            if (downDoneIntersitialModel != null)
                crossIntersitial.BindResources(downDoneIntersitialModel, false);
        }

        /// <summary>
        /// Unlike the interstitial, a banner is always bound. When no download completed, it gets
        /// the bundled default for the device language.
        /// </summary>
        public void SetNewBanner(CrossBanner newCrossBanner)
        {
            crossBanner = newCrossBanner;
            if (downDoneBannerModel != null)
                crossBanner.BindResources(downDoneBannerModel);
            else
                crossBanner.BindResources(GetDefaultBanner(GetCountryByCurr()));
        }

        /// <summary>
        /// Polls once per frame until the interstitial step ends, then shows whichever view is
        /// stored. That view stays hidden if it never received a complete model.
        /// </summary>
        public IEnumerator WaitforShowIntersitial()
        {
            while (!interDownloadDone)
                yield return null;

            if (crossIntersitial != null)
                crossIntersitial.ShowIntersitial();
        }

        /// <summary>
        /// The view's close handler re-enables scene touch and destroys the view's object.
        /// </summary>
        public void CancelIntersitial()
        {
            StopCoroutine(WaitforShowIntersitial());
            if (crossIntersitial != null)
                crossIntersitial.OnPressedCloseButton();
        }
        #endregion

        #region DownloadImages
        IEnumerator DownloadIntersitial()
        {
            yield return GetDownloadLink(GetAppNameTxtPath(MpAdType.interstitial));

            // An empty list means the list download failed or named only this app. No resources
            // are fetched and the stored model is left as it was.
            if (curCountryAdAppList.Count == 0)
                yield break;

            yield return DownloadIntersitialRes();
        }

        IEnumerator DownloadBanner()
        {
            yield return GetDownloadLink(GetAppNameTxtPath(MpAdType.banner));

            if (curCountryAdAppList.Count == 0)
                yield break;

            yield return DownloadBannerRes();

            yield return null;
        }

        /// <summary>
        /// Each line of the list is an app folder name. The entry equal to this app's productName
        /// is skipped, and a slash is appended for joining URLs. For example, lines A and B with
        /// product name B give the list A/ only.
        /// </summary>
        IEnumerator GetDownloadLink(string downloadLink)
        {
            curCountryAdAppList.Clear();
            yield return DownloadString(downloadLink);
            if (curDownloadString != null)
            {
                var appNames = curDownloadString.Split('\n');

                for (int i = 0; i < appNames.Length; i++)
                {
                    if (appNames[i] != Application.productName)
                        curCountryAdAppList.Add(appNames[i] + "/");
                }
            }
        }

        IEnumerator DownloadIntersitialRes()
        {
            // Random.Range with int bounds excludes the upper bound, so the index runs from 0 to
            // Count minus 1. The caller has already checked that Count is above zero.
            string randAppPath = curCountryAdAppList[UnityEngine.Random.Range(0, curCountryAdAppList.Count)];
            string curAppUrl = GetCurRegionBaseURL(MpAdType.interstitial) + randAppPath;
            IntersitialModel newInterModel = new IntersitialModel();

            for (int i = 0; i < intersitialRes.Length; i++)
            {
                string downloadLink = curAppUrl + intersitialRes[i];
                string[] interSplit = intersitialRes[i].Split('.');

                // Every listed name needs an extension. A name without a dot ends the coroutine
                // with an exception.
                if (interSplit.Length < 2)
                    throw new UnityException("Add '.' and png or txt...");

                switch (interSplit[0])
                {
                    case "btn_close":
                        // The close sprite is loaded from bundled Resources, and nothing is
                        // downloaded for it.
                        newInterModel.btn_close = GetBtnCloseSprite();
                        break;
                    case "btn_play":
                        yield return DownloadImage(downloadLink);
                        // curDownloadSprite is read right after the yield, before another download
                        // can reset it. On failure it is null, which later makes the model
                        // incomplete.
                        newInterModel.btn_play = curDownloadSprite;
                        break;
                    case "content":
                        yield return DownloadImage(downloadLink);
                        newInterModel.content = curDownloadSprite;
                        break;
                    case "app_link":
                        yield return DownloadString(downloadLink);
                        if (curDownloadString == null)
                            break;
                        var linkSplit = curDownloadString.Split('\n');
                        // A link file with fewer than two lines leaves both links null, so the
                        // model fails IsAllDownloadDone and is dropped.
                        if (linkSplit.Length >= 2)
                        {
                            newInterModel.andLink = linkSplit[0];
                            newInterModel.iosLink = linkSplit[1];
                        }
                        break;
                }
            }

            // Only a complete model replaces downDoneIntersitialModel, and a partial one is
            // discarded.
            if (newInterModel.IsAllDownloadDone())
                downDoneIntersitialModel = newInterModel;
        }

        IEnumerator DownloadBannerRes()
        {
            string randAppPath = curCountryAdAppList[UnityEngine.Random.Range(0, curCountryAdAppList.Count)];
            string curAppUrl = GetCurRegionBaseURL(MpAdType.banner) + randAppPath;
            BannerModel newBannerModel = new BannerModel();

            for (int i = 0; i < bannerResources.Length; i++)
            {
                string downloadLink = curAppUrl + bannerResources[i];
                string[] bannerSplit = bannerResources[i].Split('.');

                if (bannerSplit.Length < 2)
                    throw new UnityException("Add '.' and png or txt...");

                switch (bannerSplit[0])
                {
                    case "app_icon":
                        yield return DownloadImage(downloadLink);
                        newBannerModel.appIcon = curDownloadSprite;
                        break;
                    case "banner_bg":
                        yield return DownloadImage(downloadLink);
                        newBannerModel.bannerBG = curDownloadSprite;
                        break;
                    case "app_link":
                        yield return DownloadString(downloadLink);
                        if (curDownloadString == null)
                            break;
                        var linkSplit = curDownloadString.Split('\n');
                        if (linkSplit.Length >= 2)
                        {
                            newBannerModel.andLink = linkSplit[0];
                            newBannerModel.iosLink = linkSplit[1];
                        }
                        break;
                }
            }

            if (newBannerModel.IsAllDownloadDone())
                downDoneBannerModel = newBannerModel;
        }

        /// <summary>
        /// Failure is judged only by a zero-byte response, which leaves curDownloadString null for
        /// the caller to test.
        /// </summary>
        IEnumerator DownloadString(string downloadLink)
        {
            curDownloadString = null;
            WWW www = new WWW(downloadLink);
            yield return www;

            if (www.size == 0)
            {
                Debug.Log("Download Failed...");
                yield break;
            }
            curDownloadString = www.text;
        }
        IEnumerator DownloadImage(string downloadLink)
        {
            curDownloadSprite = null;
            WWW www = new WWW(downloadLink);
            yield return www;

            if (www.size == 0)
            {
                Debug.Log("Download Failed..., link: " + downloadLink);
                yield break;
            }

            // Decodes into a new linear RGBA32 texture without mipmaps, sized from the downloaded
            // image. The whole texture is then wrapped in a sprite with a centred pivot at 100
            // pixels per unit.
            var tex = new Texture2D(www.texture.width, www.texture.height, TextureFormat.RGBA32, false, true);
            tex.anisoLevel = 0;
            tex.filterMode = FilterMode.Bilinear;
            www.LoadImageIntoTexture(tex);
            var rec = new Rect(0, 0, tex.width, tex.height);
            curDownloadSprite = Sprite.Create(tex, rec, new Vector2(0.5f, 0.5f), 100.0f);
        }
        #endregion

        #region Resoures
        Sprite GetBtnCloseSprite()
        {
            return Resources.Load<Sprite>("GarmeRen/Modules/CrossPromotion/btn_close");
        }

        /// <summary>
        /// Builds the fallback banner from Resources under DefaultBanner plus the language folder,
        /// using the bannerResources names without their extensions. For example, on a Korean
        /// device the icon path ends in DefaultBanner/Korean/app_icon. The link text asset is
        /// expected to exist, because its text is read directly.
        /// </summary>
        BannerModel GetDefaultBanner(string country)
        {
            BannerModel newBannerModel = new BannerModel();
            string resPath = "GarmeRen/Modules/CrossPromotion/DefaultBanner/" + country;

            // Guards the three fixed indexes used below.
            if (bannerResources.Length > 2)
            {
                newBannerModel.appIcon = Resources.Load<Sprite>(resPath + bannerResources[0].Split('.')[0]);
                newBannerModel.bannerBG = Resources.Load<Sprite>(resPath + bannerResources[1].Split('.')[0]);

                string[] linkSplit = Resources.Load<TextAsset>(resPath + bannerResources[2].Split('.')[0]).text.Split('\n');
                if (linkSplit.Length >= 2)
                {
                    newBannerModel.andLink = linkSplit[0];
                    newBannerModel.iosLink = linkSplit[1];
                }
            }
            return newBannerModel;
        }
        #endregion

        #region HelperMethod
        /// <summary>
        /// Returns names with a trailing slash so they join directly with resource names.
        /// </summary>
        string GetCountryByCurr()
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Korean:
                    return "Korean/";
                case SystemLanguage.Japanese:
                    return "Japanese/";
                default:
                    return "English/";
            }
        }

        /// <summary>
        /// Each store platform has its own list file. Every platform except iPhone, including the
        /// editor, reads the Android list.
        /// </summary>
        string GetAppNameTxtPath(MpAdType adType)
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return GetCurRegionBaseURL(adType) + "app_name_and.txt";
                case RuntimePlatform.IPhonePlayer:
                    return GetCurRegionBaseURL(adType) + "app_name_ios.txt";
                default:
                    return GetCurRegionBaseURL(adType) + "app_name_and.txt";
            }
        }
        #endregion
    }
}
