/*
 * Checks what a Restart on the same data folder keeps, how a damaged save is read, and the
 * platform-facing parts: notification scheduling, cross promotion and restoring purchases, mostly
 * through the host log. For cross promotion, App first lays out the downloadable files under a
 * remote folder inside the data folder, and Boot then starts an English run that reads from that
 * folder. Because the files live in the data folder, Dispose deletes them with it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GarmeRen;
using UnityEngine;
using Xunit;

/// <summary>Saved data across runs, local pushes, cross promotion, restore purchases.</summary>
public class KeepingTests : GameTest
{
    /// <summary>
    /// Base64 bytes written as every .png file that App creates.
    /// </summary>
    private const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==";
    /// <summary>
    /// Log line expected when the banner falls back to its built-in English link.
    /// </summary>
    private const string DefaultLink = "Application.OpenURL: market://details?id=com.example.otherquiz.en";
    private readonly string remote;

    public KeepingTests()
    {
        // Kept inside Data so Dispose removes it with the rest.
        remote = Path.Combine(Data, "remote");
    }

    [Fact]
    public void RestartKeepsProgressSettingsHintsAndAdInfo()
    {
        // Sound is switched off on the title.
        Game.Tap("SoundToggle");
        ToStageSelect();
        Game.Tap("STAGE 1");
        // The tutorial is not marked done, so tapping 무 and then its filled cell goes through both
        // tutorial steps and leaves the cells empty again.
        Game.Tap("무");
        Game.Tap("Answer");
        Game.Tap("사");
        Game.Tap("과");
        Game.Wait(3);
        Game.Tap("Next");
        Game.Tap("HintCover");
        Game.Tap("EraserButton");
        Game.Tap("Buy");
        Game.Tap("HintButton");
        Game.Tap("Buy");
        Game.Tap("Free");
        Game.Tap("Watch");
        // 300 + 10 for clearing 1-1 - 40 image hint - 50 eraser - 80 hint + 20 video = 160.
        Assert.Equal("160", Game.TextOf("CoinText"));
        // The 1-2 board with one eraser and one hint applied, to compare after the restart.
        string board = Board();
        Restart();
        Assert.Contains("SoundToggle \"Sound\" [off]", Game.Screen());
        Assert.Contains("BGM off", Game.Screen());
        Assert.True(Singleton<PlayerDataManager>.Instance.GetUserInfo().isDoneTutorial);
        ToStageSelect();
        Assert.Equal("160", Game.TextOf("CoinText"));
        // This second visit opens the coin bonus popup, which Back closes.
        Game.Back();
        Game.Tap("STAGE 1");
        Assert.Equal("STAGE  1-2", Game.TextOf("Title"));
        Assert.False(Game.Shows("HintCover"));
        Assert.Equal(board, Board());
        // Only the first of these erasers is charged (160 -> 110): with the one bought before the
        // restart, the two-eraser limit is reached.
        for (int i = 0; i < 2; i++)
        {
            Game.Tap("EraserButton");
            Game.Tap("Buy");
        }
        Assert.Equal("110", Game.TextOf("CoinText"));
        Game.Tap("Free");
        // The video cool-down was saved as well.
        Assert.Contains("Watch \"Watch\" [disabled]", Game.Screen());
    }

    [Fact]
    public void VisitCountAndBonusTimeKeptUnlessGameReset()
    {
        // The first visit shows no bonus popup; the visit count is saved, so the next run's visit
        // shows it.
        ToStageSelect();
        Assert.False(Game.Shows("CoinBonusPopup"));
        Restart();
        ToStageSelect();
        Assert.True(Game.Shows("CoinBonusPopup"));
        Singleton<PlayerDataManager>.Instance.SetCoinAdDateTime(DateTime.Now.AddHours(-13));
        Restart();
        ToStageSelect();
        Assert.True(Game.Shows("CoinBonusPopup"));
        Singleton<PlayerDataManager>.Instance.SetCoinAdDateTime(DateTime.Now.AddHours(-13));
        Singleton<PlayerDataManager>.Instance.SetCoin(777);
        Restart();
        // With gameReset set, re-initialising the player data makes the next visit show no bonus
        // popup, while the 777 coins remain.
        GlobalValue.constData.gameReset = true;
        Singleton<PlayerDataManager>.Instance.InitPlayerDataManager();
        ToStageSelect();
        Assert.False(Game.Shows("CoinBonusPopup"));
        Assert.Equal("777", Game.TextOf("CoinText"));
    }

    [Fact]
    public void UnreadableSavedValueFallsBackToDefault()
    {
        Singleton<PlayerDataManager>.Instance.SetCoin(50);
        Singleton<PlayerDataManager>.Instance.SetLastStage(new StageLevel(1, 0));
        Singleton<PlayerDataManager>.Instance.SetDeleteWord(new[] { 0, 1 });
        string file = Path.Combine(Data, "UserInfo.txt");
        // Replaces the saved coin value and the deleted-word array with strings that cannot be
        // read as their types.
        File.WriteAllText(file, File.ReadAllText(file).Replace("\"Coin\":50", "\"Coin\":\"x\"").Replace("[0,1]", "\"x\""));
        Restart();
        ToStageSelect();
        // Each unreadable value falls back on its own: coins return to 300 and the board to all 16
        // tiles, while the untouched last stage still opens 2-1, and the failure is logged.
        Assert.Equal("300", Game.TextOf("CoinText"));
        Game.Tap("STAGE 2");
        Assert.Equal("STAGE  2-1", Game.TextOf("Title"));
        Assert.Equal(16, Game.Visible().Count(g => g.name == "Example"));
        Assert.Contains("Load Fail!!, UserInfo.txt?tag=DeleteWord", Game.Log);
    }

    [Fact]
    public void PushesScheduledOnPauseAndQuitCancelledOnResume()
    {
        // Called first to drop earlier lines, so each later NewLog returns only what the step in
        // between logged.
        Game.NewLog();
        Game.Focus(false);
        // Losing focus schedules three notifications 1, 3 and 7 days ahead, in milliseconds: 24 ×
        // 3600 × 1000 = 86400000.
        Assert.Equal(new[] { 86400000L, 259200000L, 604800000L }, Pushes(Game.NewLog()));
        Game.Focus(true);
        List<string> resumed = Game.NewLog().ToList();
        Assert.Contains("AndroidJavaClass com.hippogames.simpleandroidnotifications.Controller.CancelAllNotifications()", resumed);
        // Regaining focus cancels them all and schedules none; quitting schedules the three again.
        Assert.Empty(Pushes(resumed));
        Game.Quit();
        Assert.Equal(3, Pushes(Game.NewLog()).Length);

        // The Android plug-in is not called on an iPhone.
        Restart();
        Application.platform = RuntimePlatform.IPhonePlayer;
        Game.NewLog();
        Game.Focus(false);
        Game.Focus(true);
        Assert.DoesNotContain(Game.NewLog(), l => l.StartsWith("AndroidJavaClass"));
    }

    [Fact]
    public void DownloadedIntersitialAndBannerShowAndOpenLinks()
    {
        // Interstitial and banner files for an app named Other, each with its link file.
        App("interstitial", "Other", "btn_play.png", "content.png", "app_link.txt");
        App("banner", "Other", "app_icon.png", "banner_bg.png", "app_link.txt");
        Boot(remote);
        // The interstitial is not up after one second but is up after two.
        Game.Wait(1);
        Assert.False(Game.Shows("CrossIntersitial"));
        Game.Wait(1);
        Assert.True(Game.Shows("CrossIntersitial"));
        Game.Tap("Content");
        Assert.Equal("Application.OpenURL: market://interstitial", Game.Log.Last());
        Game.Tap("CloseAd");
        Assert.False(Game.Shows("CrossIntersitial"));
        ToResult();
        // On the result screen the banner sits at y -800.
        Assert.Equal(-800f, Game.Get<CrossBanner>().transform.localPosition.y);
        Game.Tap("CrossBanner");
        Assert.Equal("Application.OpenURL: market://banner", Game.Log.Last());
    }

    [Fact]
    public void WithoutDownloadDefaultBannerShowsAndNoIntersitial()
    {
        // No remote folder, so nothing is downloaded; the banner uses its bundled banner_bg image
        // and the default link.
        Boot(null);
        ToResult();
        Assert.False(Game.Shows("CrossIntersitial"));
        Assert.Contains("CrossBanner <banner_bg>", Game.Screen());
        Assert.Equal(-800f, Game.Get<CrossBanner>().transform.localPosition.y);
        Game.Tap("CrossBanner");
        Assert.Equal(DefaultLink, Game.Log.Last());
    }

    [Fact]
    public void SelfOnlyListOrMissingFileLeavesModelUnused()
    {
        // The interstitial list names only WordQuiz, and the banner folder has no app_link.txt;
        // neither is used, so no interstitial shows and the banner opens the default link.
        App("interstitial", "WordQuiz", "btn_play.png", "content.png", "app_link.txt");
        App("banner", "Other", "app_icon.png", "banner_bg.png"); // no app_link.txt
        Boot(remote);
        ToResult();
        Assert.False(Game.Shows("CrossIntersitial"));
        Game.Tap("CrossBanner");
        Assert.Equal(DefaultLink, Game.Log.Last());
    }

    [Fact]
    public void CancelIntersitialClosesIt()
    {
        App("interstitial", "Other", "btn_play.png", "content.png", "app_link.txt");
        Boot(remote);
        // Cancelling 0.5 s after boot, before it appears, keeps it from showing later.
        Game.Wait(0.5f);
        CrossPromotionManager.Instance.CancelIntersitial();
        Game.Wait(2);
        Assert.False(Game.Shows("CrossIntersitial"));
        Restart(remote);
        // A new run shows it again; cancelling then closes it at once, and with nothing else open
        // Back quits the game.
        Game.Wait(2);
        Assert.True(Game.Shows("CrossIntersitial"));
        CrossPromotionManager.Instance.CancelIntersitial();
        Assert.False(Game.Shows("CrossIntersitial"));
        Game.Back();
        Assert.True(Game.Quitted);
    }

    [Fact]
    public void RestorePurchasesAsksAppleOnlyOnIPhone()
    {
        // Restoring is refused on the default Android platform, and a restore request is only sent
        // once the platform is set to iPhone.
        InAppPurchaser.Instance.RestorePurchase();
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", Game.Log);
        Assert.DoesNotContain(Game.Log, l => l.StartsWith("Purchasing: restore"));
        UnityEngine.Application.platform = RuntimePlatform.IPhonePlayer;
        InAppPurchaser.Instance.RestorePurchase();
        Assert.Contains("Purchasing: restore transactions: nothing to restore (stand-in)", Game.Log);
    }

    /// <summary>The answer cells and tiles as the screen shows them.</summary>
    private string Board()
    {
        // Cuts the screen dump from SolvingArea up to, but not including, BottomArea.
        string screen = Game.Screen();
        int from = screen.IndexOf("SolvingArea");
        return screen.Substring(from, screen.IndexOf("BottomArea") - from);
    }

    private void ToResult()
    {
        // Clears 1-1 with 사과; the 3 s wait lets the result screen show.
        Singleton<PlayerDataManager>.Instance.SetTutorialDone(true);
        ToStageSelect();
        Game.Tap("STAGE 1");
        Game.Tap("사");
        Game.Tap("과");
        Game.Wait(3);
    }

    /// <summary>A new run in English, so the cross promotion uses the us bucket and the English default banner.</summary>
    private void Boot(string remoteFolder)
    {
        // Set before Restart so that the new run reads it.
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        Restart(remoteFolder);
    }

    /// <summary>Puts an app list naming only app, and the app's files, where the game downloads them.</summary>
    private void App(string type, string app, params string[] files)
    {
        // Mirrors the download's host and bucket path under the remote folder; the app's folder is
        // created even when no files are given.
        string dir = Path.Combine(remote, "s3-us-west-1.amazonaws.com", "example-bucket-us-v2", "general", type);
        Directory.CreateDirectory(Path.Combine(dir, app));
        // The list names only app and overwrites any earlier list of this type.
        File.WriteAllText(Path.Combine(dir, "app_name_and.txt"), app);
        foreach (string file in files)
        {
            if (file.EndsWith(".png"))
                File.WriteAllBytes(Path.Combine(dir, app, file), Convert.FromBase64String(Png));
            else
                File.WriteAllText(Path.Combine(dir, app, file), "market://" + type + "\nitms-apps://" + type);
        }
    }

    private static long[] Pushes(IEnumerable<string> log)
    {
        // Takes the second ", "-separated field of each SetNotification call as its delay.
        return log.Where(l => l.Contains(".SetNotification(")).Select(l => long.Parse(l.Split(", ")[1])).ToArray();
    }
}
