/*
 * Boots the game from a single Awake call. It starts the cross-promotion coroutine, turns off
 * multitouch, caps the frame rate at 60, initialises DOTween and hides the system navigation UI.
 * It then brings up the singleton managers in a fixed order. GlobalValue must run first, because
 * later steps read GlobalValue.constData.
 */
using UnityEngine;
using GarmeRen;

public class Main : MonoBehaviour
{
    private DisableSystemUI systemUI;
    void Awake()
    {
        StartCoroutine(GarmeRen.Singleton<CrossPromotionManager>.Instance.InitCrossPromotionMgr(true));

        Input.multiTouchEnabled = false;
        Application.targetFrameRate = 60;

        DG.Tweening.DOTween.Init();
        systemUI = new DisableSystemUI();
        systemUI.DisableNavUI();

        Singleton<GlobalValue>.Instance.InitGlobalValue();
        Singleton<QuizDataManager>.Instance.InitQuizDataManager();
        Singleton<PlayerDataManager>.Instance.InitPlayerDataManager();
        Singleton<CountryManager>.Instance.InitCountryManager();
        GarmeRen.Singleton<InAppPurchaser>.Instance.InitInAppPurchaser();
        // This must follow PlayerDataManager, because AdManager receives the ad video info that
        // PlayerDataManager loaded from storage.
        GarmeRen.Singleton<AdManager>.Instance.InitAdManager(Singleton<PlayerDataManager>.Instance.GetAdVideoInfo());
        NotificationManager.InitNotification("YOUR_NOTIFICATION_APP_ID", "모모퀴즈", new Color(0f, 0.71f, 255f, 1f), GlobalValue.constData.localPushIntervalDay);
        Singleton<PopupManager>.Instance.InitPopupManager();
        Singleton<GameSceneManager>.Instance.InitGameSceneManager();
        Singleton<SoundManager>.Instance.InitSoundManager(true);
        // This runs last, after the popup and scene managers exist, so the cooldown buttons are
        // refreshed on screens that are already set up.
        GarmeRen.Singleton<AdManager>.Instance.UpdateAdCoolTimeButtons();
    }
}
