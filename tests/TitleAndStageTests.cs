/*
 * Drives the game through its title screen, credit popup, stage select grid, first level and coin
 * bonus popup, checking what each tap or Back press leaves visible and logged. Each test begins at
 * boot on the title screen and reaches other screens by the same taps a player would make. Player
 * data is seeded through the shared data manager before a Restart or before navigation, so the
 * screen built next reads it. Restart reboots the game over the saved data, which lets the tests
 * check that toggles and coin counts persist.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Title, credits, play button, Back key, stage grid, entering stages, coin bonus popup.</summary>
public class TitleAndStageTests : GameTest
{
    private static PlayerDataManager Player
    {
        // Reads the shared data manager each time, so values set before a Restart are the ones the
        // rebooted game loads.
        get { return Singleton<PlayerDataManager>.Instance; }
    }

    private float ScaleOf(string name)
    {
        // Only the x scale is read, from the first visible object with that name; First throws if
        // none is visible, which fails the test.
        return Game.Visible().First(g => g.name == name).transform.localScale.x;
    }

    /// <summary>A stage cell as the screen shows it: tappable or not, and its mark.</summary>
    private string CellOf(string text)
    {
        // Picks the cell by any child Text that matches exactly, so "STAGE 1" does not also match
        // a cell labelled "STAGE 10".
        GameObject cell = Game.Visible().First(g => g.name == "StageCell(Clone)" && g.GetComponentsInChildren<Text>().Any(t => t.text == text));
        Image mark = cell.GetComponentsInChildren<Image>().FirstOrDefault(i => i.name == "Mark");
        // For example, a cell with an enabled Button and a Mark sprite named mark_lock gives "tap
        // mark_lock", and a disabled cell with no Mark gives "disabled".
        return (cell.GetComponent<Button>().interactable ? "tap" : "disabled") + (mark == null ? "" : " " + mark.sprite.name);
    }

    private bool HasLog(string line)
    {
        // Matches a whole logged line, not a substring of one.
        return Game.Log.Contains(line);
    }

    [Fact]
    public void BootShowsTitleWithBgmAndNotifications()
    {
        Assert.True(Game.Shows("Start"));
        Assert.False(Game.Shows("StageSelectScene"));
        Assert.Contains("BGM playing", Game.Screen());
        Assert.True(HasLog("OneSignal.StartInit: YOUR_NOTIFICATION_APP_ID"));
        Assert.True(HasLog("AndroidJavaClass com.hippogames.simpleandroidnotifications.Controller.CancelAllNotifications()"));
        // No remote data is set up for this boot, so the failed download line is expected.
        Assert.True(HasLog("Download Failed..."));

        Player.SetCoin(123);
        // The coin count set before Restart has to survive the reboot and show on the stage select
        // screen.
        Restart();
        ToStageSelect();
        Assert.Equal("123", Game.TextOf("CoinText"));
    }

    [Fact]
    public void SoundToggleSavesAndSwitchesBgm()
    {
        Assert.True(Game.Tap("SoundToggle"));
        Assert.Contains("BGM off", Game.Screen());
        Restart();
        // The toggle's saved state is read back at boot, and it also decides whether BGM plays.
        Assert.Contains("SoundToggle \"Sound\" [off]", Game.Screen());
        Assert.Contains("BGM off", Game.Screen());
        Assert.True(Game.Tap("SoundToggle"));
        Assert.Contains("BGM playing", Game.Screen());
        Restart();
        Assert.Contains("SoundToggle \"Sound\" [on]", Game.Screen());
    }

    [Fact]
    public void CreditPopupSwitchesAndCloses()
    {
        Assert.True(Game.Tap("Credit"));
        Assert.True(Game.Shows("CreditPopup"));
        Game.Wait(2);
        string screen = Game.Screen();
        // While the popup is open a tap on Start does nothing: Tap returns false and the screen
        // text stays the same.
        Assert.False(Game.Tap("Start"));
        Assert.Equal(screen, Game.Screen());
        Assert.True(Game.Shows("Menu"));
        Assert.True(Game.Tap("Switch"));
        Assert.True(Game.Shows("Panel"));
        Assert.False(Game.Shows("Menu"));
        Assert.True(Game.Tap("Switch"));
        Assert.True(Game.Shows("Menu"));
        Assert.False(Game.Shows("Panel"));

        Assert.True(Game.Tap("Close"));
        Assert.False(Game.Shows("CreditPopup"));
        Assert.False(Game.Shows("dimming"));

        Assert.True(Game.Tap("Credit"));
        // Tapping the dimmed backdrop closes the popup too, like Close and the Back key below.
        Assert.True(Game.Tap("dimming"));
        Assert.False(Game.Shows("CreditPopup"));

        Assert.True(Game.Tap("Credit"));
        Game.Back();
        Assert.False(Game.Shows("CreditPopup"));
        // With a popup open, Back only closes it; the game keeps running on the title screen.
        Assert.False(Game.Quitted);
        Assert.True(Game.Shows("TitleScene"));
    }

    [Fact]
    public void StartOpensStageSelectOnlyOnceIdle()
    {
        // The Start button begins at scale 0 and grows in, and taps made during that time are
        // ignored.
        Assert.Equal(0f, ScaleOf("Start"));
        Assert.True(Game.Tap("Start"));
        Game.Wait(0.55f);
        // At 0.55 seconds Start has reached scale 1, yet this second tap is still ignored; only
        // the tap after another 0.2 seconds changes scene.
        Assert.True(Game.Tap("Start"));
        Assert.True(Game.Shows("TitleScene"));
        Assert.False(Game.Shows("StageSelectScene"));
        Assert.Equal(1f, ScaleOf("Start"));
        float a = ScaleOf("View");
        Game.Wait(0.2f);
        // A changed View scale over 0.2 seconds shows that the idle animation is running.
        Assert.NotEqual(a, ScaleOf("View"));

        Assert.True(Game.Tap("Start"));
        Assert.True(Game.Shows("StageSelectScene"));
        Assert.False(Game.Shows("TitleScene"));
    }

    [Fact]
    public void BackClosesPopupThenGoesBackThenQuits()
    {
        ToStageSelect();
        Assert.True(Game.Tap("Coming Soon"));
        Assert.True(Game.Shows("ComingSoonPopup"));
        Game.Back();
        Assert.False(Game.Shows("ComingSoonPopup"));
        Assert.True(Game.Shows("StageSelectScene"));
        Game.Back();
        Assert.True(Game.Shows("TitleScene"));
        Assert.False(Game.Quitted);
        Game.Back();
        // Back on the title screen, with no popup open, quits the game.
        Assert.True(Game.Quitted);
    }

    [Fact]
    public void BackOnNextLevelAfterClearingWithImageEnlarged()
    {
        Player.SetTutorialDone(true);
        ToStageSelect();
        Assert.True(Game.Tap("STAGE 1"));
        Assert.True(Game.Tap("QuizImage1"));
        // These two letter taps have to clear the level, since Next is tapped after the 3-second
        // wait.
        Assert.True(Game.Tap("사"));
        Assert.True(Game.Tap("과"));
        Game.Wait(3);
        Assert.True(Game.Tap("Next"));
        Assert.True(Game.Tap("QuizImage1"));
        // A tap on the quiz image doubles its scale, and the on-screen Back button returns it to 1
        // without leaving the level.
        Assert.Equal(2f, ScaleOf("QuizImage1"));
        Assert.True(Game.Tap("Back"));
        Assert.Equal(1f, ScaleOf("QuizImage1"));
        Assert.Equal("STAGE  1-2", Game.TextOf("Title"));
        // The Back key then leaves the level for stage select, even though the level was reached
        // through Next.
        Game.Back();
        Assert.True(Game.Shows("StageSelectScene"));
        Assert.False(Game.Shows("InGameScene"));
    }

    [Fact]
    public void BackIgnoredWhileInterstitialShows()
    {
        string remote = Path.Combine(Data, "remote");
        byte[] png = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "QuizNum", "1", "1.png"));
        // Each of the three remote roots gets the same interstitial: the app name file points at
        // the Other folder, which holds the two images and a link file with one link per line.
        foreach (string bucket in new[] { "s3.ap-northeast-2.amazonaws.com/example-bucket-kr-v3", "s3-ap-northeast-1.amazonaws.com/example-bucket-jp-v3", "s3-us-west-1.amazonaws.com/example-bucket-us-v2" })
        {
            string dir = Path.Combine(remote, bucket, "general", "interstitial");
            Directory.CreateDirectory(Path.Combine(dir, "Other"));
            File.WriteAllText(Path.Combine(dir, "app_name_and.txt"), "Other");
            File.WriteAllBytes(Path.Combine(dir, "Other", "btn_play.png"), png);
            File.WriteAllBytes(Path.Combine(dir, "Other", "content.png"), png);
            File.WriteAllText(Path.Combine(dir, "Other", "app_link.txt"), "market://other\nitms-apps://other");
        }
        Restart(remote);
        Assert.False(Game.Shows("CrossIntersitial"));
        Game.Wait(2);
        // The interstitial does not appear at boot; it is up after a 2-second wait.
        Assert.True(Game.Shows("CrossIntersitial"));

        // While the interstitial shows, Back neither quits nor closes it; only CloseAd does.
        Game.Back();
        Assert.False(Game.Quitted);
        Assert.True(Game.Shows("CrossIntersitial"));
        Assert.True(Game.Tap("CloseAd"));
        Assert.False(Game.Shows("CrossIntersitial"));
        Game.Back();
        Assert.True(Game.Quitted);
    }

    [Fact]
    public void StageGridShowsClearDoingLockAndBanner()
    {
        // A last stage of 1-1 marks STAGE 1 as cleared, leaves STAGE 2 open and locks STAGE 3.
        Player.SetLastStage(new StageLevel(1, 1));
        Restart();
        // Reading NewLog here clears the earlier lines, so the next read holds only what stage
        // select logged.
        Game.NewLog();
        ToStageSelect();
        Assert.Contains("AdNetwork: banner shown", Game.NewLog());
        Assert.Equal(4, Game.Visible().Count(g => g.name == "StageCell(Clone)"));
        Assert.Equal("tap mark_clear", CellOf("STAGE 1"));
        Assert.Equal("tap", CellOf("STAGE 2"));
        Assert.Equal("disabled mark_lock", CellOf("STAGE 3"));
        Assert.Equal("tap", CellOf("Coming Soon"));

        // Tap returns true on the locked cell, but its Button is not interactable, so the scene
        // stays the same.
        Assert.True(Game.Tap("STAGE 3"));
        Assert.True(Game.Shows("StageSelectScene"));
        Assert.False(Game.Shows("InGameScene"));

        Game.Back();
        Assert.Contains("AdNetwork: banner hidden", Game.NewLog());
    }

    [Fact]
    public void StageCellsOpenTheirLevelsAndComingSoon()
    {
        Player.SetLastStage(new StageLevel(1, 1));
        Player.SetTutorialDone(true);
        ToStageSelect();
        Assert.True(Game.Tap("STAGE 1"));
        Assert.Equal("STAGE  1-1", Game.TextOf("Title"));
        Game.Back();
        Assert.True(Game.Tap("STAGE 2"));
        // With last stage 1-1, STAGE 2 opens level 2-2 and not 2-1.
        Assert.Equal("STAGE  2-2", Game.TextOf("Title"));
        Game.Back();

        Assert.True(Game.Tap("Coming Soon"));
        Assert.True(Game.Shows("ComingSoonPopup"));
        Assert.True(Game.Tap("Review"));
        Assert.Equal("Application.OpenURL: market://details?id=com.example.wordquiz", Game.Log.Last());
        // The Review link follows Application.platform, so setting it to iPhone switches to the
        // App Store style link.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.True(Game.Tap("Review"));
        Assert.Equal("Application.OpenURL: itms-apps://itunes.apple.com/app/id0000000000", Game.Log.Last());
    }

    [Fact]
    public void SecondVisitShowsBonusPopupAndWatchTriples()
    {
        ToStageSelect();
        Assert.False(Game.Shows("CoinBonusPopup"));
        Game.Back();
        Assert.True(Game.Tap("Start"));
        // On the first visit to stage select no popup appears; on the second visit it does.
        Assert.True(Game.Shows("CoinBonusPopup"));

        Assert.True(Game.Tap("Watch"));
        Assert.True(HasLog("AdNetwork: rewarded video shown and watched to the end"));
        Assert.False(Game.Shows("CoinBonusPopup"));
        // After the rewarded video finishes, the coin count is 360 both on screen and in saved
        // player data.
        Assert.Equal("360", Game.TextOf("CoinText"));
        Assert.Equal(360, Player.GetUserInfo().coin);
    }

    [Fact]
    public void BonusPopupReturnsOnlyAfterDelayHours()
    {
        Player.SetVisitedCnt(2);
        // After 11 hours the popup stays hidden and after 13 hours it shows, so the delay is more
        // than 11 hours and no more than 13.
        Player.SetCoinAdDateTime(DateTime.Now.AddHours(-11));
        ToStageSelect();
        Assert.False(Game.Shows("CoinBonusPopup"));
        Game.Back();

        Player.SetCoinAdDateTime(DateTime.Now.AddHours(-13));
        Assert.True(Game.Tap("Start"));
        Assert.True(Game.Shows("CoinBonusPopup"));
        // Closing the popup without watching restarts the wait, so the next visit right after
        // shows no popup.
        Assert.True(Game.Tap("Close"));
        Game.Back();
        Assert.True(Game.Tap("Start"));
        Assert.False(Game.Shows("CoinBonusPopup"));

        Player.SetTutorialDone(true);
        Player.SetCoinAdDateTime(DateTime.Now.AddHours(-13));
        Assert.True(Game.Tap("STAGE 1"));
        // Coming back from a level does not show the popup, even with 13 hours passed since the
        // last one.
        Game.Back();
        Assert.True(Game.Shows("StageSelectScene"));
        Assert.False(Game.Shows("CoinBonusPopup"));
    }
}
