/*
 * Plays the first quizzes of a fresh save through GameHost: 1-1 is 사과, 1-2 바다, 2-1 학교, and 3-2 무지개
 * is the last one. The helpers read visible objects by name, so Cells and Tiles return what is on
 * screen and Scale reads a live transform that may be mid-animation. Tests check how the board
 * reacts to taps, and what clearing gives depending on whether the level is the newest one. They
 * also check which interstitials and analytics events are logged, and that the tutorial and an
 * enlarged image block or absorb input.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The level screen, solving, the result, Next, the tutorial and enlarging an image.</summary>
public class LevelTests : GameTest
{
    /// <summary>
    /// Log line counted to find how many interstitials were shown.
    /// </summary>
    private const string Interstitial = "AdNetwork: interstitial shown";

    private static PlayerDataManager Player { get { return Singleton<PlayerDataManager>.Instance; } }

    /// <summary>From the title into a stage's cell, with the tutorial done unless asked.</summary>
    private void Enter(string stage, bool tutorialDone = true)
    {
        // Marking the tutorial done lets taps act normally; pass false to see the tutorial.
        if (tutorialDone)
            Player.SetTutorialDone(true);
        ToStageSelect();
        Assert.True(Game.Tap(stage));
    }

    private void Solve(string answer)
    {
        // Each letter is tapped as a tile by its text, so it must still be on a visible tile.
        foreach (char c in answer)
            Assert.True(Game.Tap(c.ToString()));
    }

    private List<GameObject> All(string name)
    {
        return Game.Visible().Where(g => g.name == name).ToList();
    }

    private static string Letter(GameObject block)
    {
        // The letter is the first child's Text, which is empty for an empty cell.
        return block.transform.GetChild(0).GetComponent<Text>().text;
    }

    private string[] Cells() { return All("Answer").Select(Letter).ToArray(); }

    private string[] Tiles() { return All("Example").Select(Letter).ToArray(); }

    /// <summary>
    /// x scale of the first visible object with the name.
    /// </summary>
    private float Scale(string name) { return All(name)[0].transform.localScale.x; }

    /// <summary>
    /// Text of the tutorial panel's first child, the current instruction.
    /// </summary>
    private string Panel() { return All("TutorialPannel")[0].transform.GetChild(0).GetComponent<Text>().text; }

    private int Count(string line) { return Game.Log.Count(l => l == line); }

    [Fact]
    public void LevelScreenShowsQuiz()
    {
        Enter("STAGE 1");
        Assert.Equal("STAGE  1-1", Game.TextOf("Title"));
        Assert.Equal("300", Game.TextOf("CoinText"));
        // The four images come from Resources QuizNum/1 in load order.
        Sprite[] pictures = Resources.LoadAll<Sprite>("QuizNum/1");
        for (int i = 0; i < 4; i++)
            Assert.Same(pictures[i], All("QuizImage" + (i + 1))[0].GetComponent<Image>().sprite);
        Assert.Equal(new[] { "", "" }, Cells());
        Assert.Equal("무/몬/포/딸/레/수/배/귤/박/도/과/사/참/감/나/기".Split('/'), Tiles());
        List<GameObject> tiles = All("Example");
        // Tiles grow into place: the first is already full size while the sixteenth is still
        // between 1% and 99%, and all of them reach 1 within 1.2 s.
        Assert.Equal(1f, tiles[0].transform.localScale.x, 3);
        Assert.InRange(tiles[15].transform.localScale.x, 0.01f, 0.99f);
        Game.Wait(1.2f);
        Assert.All(All("Example"), t => Assert.Equal(1f, t.transform.localScale.x, 3));
        // All three item buttons are drawn larger than their normal size.
        Assert.True(Scale("EraserButton") > 1f && Scale("HintButton") > 1f && Scale("AdButton") > 1f);
    }

    [Fact]
    public void RightAnswerClearsLevel()
    {
        Enter("STAGE 1");
        // A tapped tile puts its letter in the first empty cell and leaves the tiles.
        Assert.True(Game.Tap("사"));
        Assert.Equal(new[] { "사", "" }, Cells());
        Assert.DoesNotContain("사", Tiles());
        Assert.True(Game.Tap("과"));
        Assert.Equal(new[] { "사", "과" }, Cells());
        // On a right answer the answer field moves to y 130, no tiles remain and the bottom area
        // gives way to the result area.
        Assert.Equal(130f, All("AnswerField")[0].transform.localPosition.y, 1);
        Assert.Empty(Tiles());
        Assert.False(Game.Shows("BottomArea"));
        Assert.True(Game.Shows("ResultArea"));
    }

    [Fact]
    public void WrongAnswerAndTakingLettersBack()
    {
        Enter("STAGE 1");
        // A wrong full answer shows the wrong effect and vibrates, but does not clear.
        Solve("과사");
        Assert.Equal(new[] { "과", "사" }, Cells());
        Assert.True(Game.Shows("WrongEffect"));
        Assert.Contains("Handheld.Vibrate", Game.Log);
        Assert.False(Game.Shows("ResultArea"));
        // a full answer takes no more letters
        Assert.True(Game.Tap("무"));
        Assert.Equal(new[] { "과", "사" }, Cells());
        Assert.Contains("무", Tiles());
        // a filled cell gives its letter back to its tile
        Assert.True(Game.Tap("Answer", 1));
        Assert.Equal(new[] { "", "사" }, Cells());
        Assert.Contains("과", Tiles());
        Assert.True(Game.Tap("Answer", 2));
        Assert.Equal(new[] { "", "" }, Cells());
        // With both letters back, all 16 tiles return and the answer can still be solved.
        Assert.Equal(16, Tiles().Length);
        Solve("사과");
        Assert.True(Game.Shows("ResultArea"));
    }

    [Fact]
    public void NewestLevelRewardsCoins()
    {
        // An image hint bought on the newest level is cleared once that level is cleared.
        Player.SetImageHint(true);
        Enter("STAGE 1");
        Solve("사과");
        // The first clear of the newest level rewards 10 coins and logs ClearQuizNum 1.
        Assert.Equal("10", Game.TextOf("Reward"));
        Assert.Contains("FirebaseAnalytics.LogEvent: ClearQuizNum Android=1", Game.Log);
        Assert.False(Game.Shows("Alert"));
        // Next stays off until the result animation ends
        Assert.True(Game.Tap("Next"));
        Assert.Equal("STAGE  1-1", Game.TextOf("Title"));
        // Once the animation ends the coins show 300 + 10 = 310, the banner is in place and Next
        // is enabled.
        Game.Wait(1.5f);
        Assert.Equal("310", Game.TextOf("CoinText"));
        Assert.Equal(-800f, All("CrossBanner")[0].transform.localPosition.y, 1);
        Assert.True(All("Next")[0].GetComponent<Button>().interactable);
        Assert.False(Player.GetUserInfo().imageHint);
        // Restart shows that the reward and the next level, 1-2, were saved.
        Restart();
        Assert.Equal(310, Player.GetUserInfo().coin);
        Assert.Equal(new StageLevel(0, 1), Player.GetUserInfo().lastSL);
    }

    [Fact]
    public void ReplayedLevelGivesNothing()
    {
        // With 2-1 newest, 1-1 is a replay: reward 0, coins and last stage unchanged, no analytics
        // event.
        Player.SetLastStage(new StageLevel(1, 0));
        Enter("STAGE 1");
        Assert.Equal("STAGE  1-1", Game.TextOf("Title"));
        Solve("사과");
        Game.Wait(1.5f);
        Assert.Equal("0", Game.TextOf("Reward"));
        Assert.Equal("300", Game.TextOf("CoinText"));
        Assert.Equal(300, Player.GetUserInfo().coin);
        Assert.Equal(new StageLevel(1, 0), Player.GetUserInfo().lastSL);
        Assert.DoesNotContain(Game.Log, l => l.Contains("ClearQuizNum"));
    }

    [Fact]
    public void ReviewDialogAtReviewLevel()
    {
        // With 3-1 newest, 2-1 is a replayed level, and solving it opens the review alert every
        // time.
        Player.SetLastStage(new StageLevel(2, 0));
        Enter("STAGE 2");
        // Each button with the link it opens; closing opens none.
        string[][] buttons =
        {
            new[] { "평가하기", "Application.OpenURL: market://details?id=com.example.wordquiz" },
            new[] { "의견 보내기", "Application.OpenURL: mailto:support@example.com?subject=&body=" },
            new[] { "닫기", null },
        };
        foreach (string[] b in buttons)
        {
            Assert.Equal("STAGE  2-1", Game.TextOf("Title"));
            Solve("학교");
            Assert.True(Game.Shows("Alert"));
            Assert.Equal("리뷰를 남겨 주시면 큰 힘이 됩니다!", Game.TextOf("Message"));
            int urls = Game.Log.Count(l => l.StartsWith("Application.OpenURL"));
            Assert.True(Game.Tap(b[0]));
            Assert.False(Game.Shows("Alert"));
            if (b[1] != null)
                Assert.Equal(b[1], Game.Log.Last(l => l.StartsWith("Application.OpenURL")));
            // Exactly one new OpenURL for a link button and none for closing.
            Assert.Equal(urls + (b[1] == null ? 0 : 1), Game.Log.Count(l => l.StartsWith("Application.OpenURL")));
            // Back leaves the result for stage select, where STAGE 2 opens 2-1 again.
            Game.Back();
            Assert.True(Game.Tap("STAGE 2"));
        }
    }

    [Fact]
    public void NextOpensNextLevelWithInterstitialEverySecondQuiz()
    {
        Enter("STAGE 1");
        // Counted from the current total, since earlier lines stay in the log.
        int ads = Count(Interstitial);
        Solve("사과");
        Game.Wait(1.5f);
        Assert.True(Game.Tap("Next"));
        Assert.Equal("STAGE  1-2", Game.TextOf("Title"));
        Assert.Equal(new[] { "", "" }, Cells());
        Assert.Contains("바", Tiles());
        // Going from the first quiz to the second shows no interstitial; going from the second to
        // 2-1 shows one.
        Assert.Equal(ads, Count(Interstitial));
        Solve("바다");
        Game.Wait(1.5f);
        // analytics log quiz numbers 1, 10, ... only
        Assert.Single(Game.Log, l => l.Contains("ClearQuizNum"));
        Assert.True(Game.Tap("Next"));
        Assert.Equal("STAGE  2-1", Game.TextOf("Title"));
        Assert.Equal(ads + 1, Count(Interstitial));
    }

    [Fact]
    public void NextAfterLastQuizGoesToStageSelect()
    {
        // With 3-2, the last quiz, as newest, Next leaves for stage select with Coming Soon, shows
        // an interstitial and moves the saved last stage on to (3, 0).
        Player.SetLastStage(new StageLevel(2, 1));
        Enter("STAGE 3");
        Assert.Equal("STAGE  3-2", Game.TextOf("Title"));
        int ads = Count(Interstitial);
        Solve("무지개");
        Game.Wait(1.5f);
        Assert.True(Game.Tap("Next"));
        Assert.False(Game.Shows("InGameScene"));
        Assert.True(Game.Shows("StageSelectScene"));
        Assert.True(Game.Shows("Coming Soon"));
        Assert.Equal(ads + 1, Count(Interstitial));
        Assert.Equal(new StageLevel(3, 0), Player.GetUserInfo().lastSL);
    }

    [Fact]
    public void TutorialRunsOnceOnFirstLevel()
    {
        Enter("STAGE 1", false);
        Assert.True(Game.Shows("TutorialCursor"));
        // Step one asks for a tile; step two asks for a tap on the filled cell, which ends the
        // tutorial and gives the letter back.
        Assert.Equal("글자 타일을 눌러 정답 칸을 채워 보세요.", Panel());
        Assert.True(Game.Tap("사"));
        Assert.Equal(new[] { "사", "" }, Cells());
        Assert.Equal("정답 칸을 누르면 글자가 제자리로 돌아가요.", Panel());
        Assert.True(Game.Tap("Answer"));
        Assert.False(Game.Shows("TutorialRoot"));
        Assert.Equal(new[] { "", "" }, Cells());
        // The tutorial stays done on re-entry and after a restart; the extra Back after
        // ToStageSelect closes the second visit's bonus popup.
        Game.Back();
        Assert.True(Game.Tap("STAGE 1"));
        Assert.False(Game.Shows("TutorialRoot"));
        Restart();
        ToStageSelect();
        Game.Back();
        Assert.True(Game.Tap("STAGE 1"));
        Assert.False(Game.Shows("TutorialRoot"));
    }

    [Fact]
    public void TutorialIgnoresOtherTaps()
    {
        Enter("STAGE 1", false);
        // Every tap reaches its object, but the tutorial lets none of them act: no scaling, no
        // popup, no coin change, no leaving the level.
        foreach (string other in new[] { "Answer", "Eraser", "Hint", "Free", "CoinArea", "HintCover", "QuizImage1", "Back" })
            Assert.True(Game.Tap(other));
        Assert.Equal("STAGE  1-1", Game.TextOf("Title"));
        Assert.Equal(1f, Scale("QuizImage1"), 3);
        Assert.Equal(new[] { "", "" }, Cells());
        Assert.DoesNotContain(Game.Visible(), g => g.GetComponent<BasePopup>() != null);
        Assert.Equal(300, Player.GetUserInfo().coin);
        Assert.True(Game.Tap("사"));
        // the answer-cell step takes no tile
        Assert.True(Game.Tap("과"));
        // The tutorial cursor is still showing, so the tutorial is still waiting for the
        // answer-cell tap.
        Assert.Equal(new[] { "사", "" }, Cells());
        Assert.True(Game.Shows("TutorialCursor"));
    }

    [Fact]
    public void TapEnlargesAndShrinksImage()
    {
        Enter("STAGE 1");
        // One tap doubles the image and a second tap restores it.
        Assert.True(Game.Tap("QuizImage2"));
        Assert.Equal(2f, Scale("QuizImage2"), 3);
        Assert.True(Game.Tap("QuizImage2"));
        Assert.Equal(1f, Scale("QuizImage2"), 3);
    }

    [Fact]
    public void BackShrinksEnlargedImageOnly()
    {
        Enter("STAGE 1");
        Assert.True(Game.Tap("QuizImage1"));
        // Both the Back button and the Escape key only shrink an enlarged image and stay in the
        // level; only the next Back leaves.
        Assert.True(Game.Tap("Back"));
        Assert.Equal(1f, Scale("QuizImage1"), 3);
        Assert.Equal("STAGE  1-1", Game.TextOf("Title"));
        Assert.True(Game.Tap("QuizImage1"));
        Game.Back();
        Assert.Equal(1f, Scale("QuizImage1"), 3);
        Assert.Equal("STAGE  1-1", Game.TextOf("Title"));
        Game.Back();
        Assert.True(Game.Shows("StageSelectScene"));
        Assert.False(Game.Shows("InGameScene"));
    }

    [Fact]
    public void BackDuringClearWithImageEnlargedIsIgnored()
    {
        Enter("STAGE 1");
        // The image is enlarged first, so the clear must go ahead with it enlarged.
        Assert.True(Game.Tap("QuizImage1"));
        Assert.True(Game.Tap("사"));
        Engine.Tap(All("Example").First(b => Letter(b) == "과"));
        // The board is released once the answer has waved; the answer then moves up.
        Game.Wait(0.45f);
        for (int i = 0; i < 2; i++)
        {
            // Escape presses during the clear are ignored: the level neither shrinks the image
            // away nor exits, and it still clears, making 1-2 the newest level.
            Engine.PressKey(KeyCode.Escape);
            Game.Wait(0.05f);
        }
        Game.Wait(3);
        Assert.True(Game.Shows("Next"));
        Assert.True(new StageLevel(0, 1) == Player.GetUserInfo().lastSL);
    }
}
