/*
 * Drives the level screen and the shop through GameHost taps and checks each paid item against the
 * saved coins: the image hint costs 40, the eraser 50 and the hint 80, from the 300 coins a fresh
 * save starts with. Tiles and Cells read the board back from visible objects, while Player reads
 * the saved user info. Most tests compare both, then Restart on the same data folder to show that
 * the change was saved. Watched videos are counted from the host log. Paid purchases are delivered
 * by calling InAppPurchaser.ProcessPurchase directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeRen;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>Image hint, eraser, hint, free coins and the video cool-down, shop, coin area.</summary>
public class ItemTests : GameTest
{
    /// <summary>
    /// Exact log line for one watched rewarded video; Videos compares whole lines, so any change in
    /// wording makes every count zero.
    /// </summary>
    private const string Video = "AdNetwork: rewarded video shown and watched to the end";

    /// <summary>
    /// Evaluated on each access, so it follows whatever instance the singleton holds after a
    /// Restart.
    /// </summary>
    private static PlayerDataManager Player { get { return Singleton<PlayerDataManager>.Instance; } }

    /// <summary>
    /// Saved coins, as opposed to CoinText, which is the on-screen value and may still be counting
    /// up.
    /// </summary>
    private static int Coin { get { return Player.GetUserInfo().coin; } }

    private void EnterLevel()
    {
        // Marking the tutorial done first keeps the tutorial from absorbing the taps that follow.
        Player.SetTutorialDone(true);
        ToStageSelect();
        // The second visit from the title opens the coin bonus popup over the grid.
        if (Game.Shows("CoinBonusPopup"))
            Game.Back();
        // On a fresh save STAGE 1 opens level 1-1, whose answer is 사과 among 16 tiles.
        Assert.True(Game.Tap("STAGE 1"));
    }

    /// <summary>The letters of the tiles on the screen.</summary>
    private List<string> Tiles()
    {
        // Tiles are named Example and carry their letter on the first child's Text; placed or
        // erased tiles are not visible, so the count drops as letters move or are erased.
        return Game.Visible().Where(g => g.name == "Example").Select(g => g.transform.GetChild(0).GetComponent<Text>().text).ToList();
    }

    /// <summary>The answer cells, "_" for an empty one.</summary>
    private string Cells()
    {
        // Concatenated in visible order, so a two-cell answer with only 과 in the second cell reads
        // "_과".
        return string.Concat(Game.Visible().Where(g => g.name == "Answer").Select(g => g.transform.GetChild(0).GetComponent<Text>().text).Select(t => t == "" ? "_" : t));
    }

    private int Videos()
    {
        // Counts over the current run's log, which starts empty on each boot, as the 0 expected
        // right after a Restart shows.
        return Game.Log.Count(l => l == Video);
    }

    private void Buy(string item)
    {
        // Opens the item's popup; Buy then charges and applies the item, or opens the shop when
        // coins are short.
        Assert.True(Game.Tap(item));
        Assert.True(Game.Tap("Buy"));
    }

    private static void Deliver(string id)
    {
        // Passes a consumable product built from the id alone to ProcessPurchase, the way a
        // completed store transaction arrives, without going through the shop screen.
        InAppPurchaser.Instance.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition(id, id, ProductType.Consumable))));
    }

    [Fact]
    public void ImageHintOpensFourthImage()
    {
        EnterLevel();
        // The first Cost text is the image hint cover's price; tapping the cover uncovers the
        // fourth image for 300 - 40 = 260 coins.
        Assert.Equal("40", Game.TextOf("Cost"));
        Assert.True(Game.Tap("HintCover"));
        Assert.False(Game.Shows("HintCover"));
        Assert.Equal("260", Game.TextOf("CoinText"));
        Assert.Equal(260, Coin);
        // After a restart on the same data the cover stays off and no second charge is made.
        Restart();
        EnterLevel();
        Assert.False(Game.Shows("HintCover"));
        Assert.Equal("260", Game.TextOf("CoinText"));

        // Kept for the newest level only: bought on a replay it stays there, and the other way round.
        Player.ResetHint();
        // Unlocking stage 2 makes 2-1 the newest level and 1-1 a replay; coins then go 260 -> 220
        // on the replay and 220 -> 180 on 2-1.
        Player.SetLastStage(new StageLevel(1, 0));
        Assert.True(Game.Tap("Back"));
        Assert.True(Game.Tap("STAGE 1"));
        Assert.True(Game.Tap("HintCover"));
        Assert.False(Game.Shows("HintCover"));
        Assert.Equal(220, Coin);
        Assert.True(Game.Tap("Back"));
        Assert.True(Game.Tap("STAGE 2"));
        Assert.True(Game.Tap("HintCover"));
        Assert.Equal(180, Coin);
        Assert.True(Game.Tap("Back"));
        Assert.True(Game.Tap("STAGE 1"));
        // The hint bought on 2-1 replaced the one bought on the replay, so 1-1 shows its cover
        // again.
        Assert.True(Game.Shows("HintCover"));
    }

    [Fact]
    public void Items_LackOfCoinsOpensLackShop()
    {
        // 30 coins is below every price (40, 50, 80), so each item leads to the shop's
        // lack-of-coins message.
        Player.SetCoin(30);
        EnterLevel();
        foreach (string item in new[] { "HintCover", "Eraser", "Hint" })
        {
            Assert.True(Game.Tap(item));
            // HintCover charges on the tap itself, while Eraser and Hint first open an ItemPopup
            // whose Buy leads to the shop, which is why those two need a second Back.
            if (item != "HintCover")
                Assert.True(Game.Tap("Buy"));
            Assert.True(Game.Shows("ShopPopup"));
            Assert.True(Game.Shows("코인이 부족해요!"));
            Game.Back();
            Assert.False(Game.Shows("ShopPopup"));
            if (item != "HintCover")
                Game.Back();
            Assert.False(Game.Shows("ItemPopup"));
        }
        // Nothing was applied or charged: the cover, the 16 tiles, the empty cells and the 30
        // coins are all unchanged.
        Assert.True(Game.Shows("HintCover"));
        Assert.Equal(16, Tiles().Count);
        Assert.Equal("__", Cells());
        Assert.Equal(30, Coin);
        Assert.Equal("30", Game.TextOf("CoinText"));
    }

    [Fact]
    public void EraserDeletesThreeWrongTiles()
    {
        EnterLevel();
        Assert.True(Game.Tap("Eraser"));
        Assert.Contains("Icon <icon_eraser>", Game.Screen());
        Assert.Equal("지우개", Game.TextOf("Notice"));
        // Index 2 reads the second Cost text, the popup's, since the first belongs to the image
        // hint cover.
        Assert.Equal("50", Game.TextOf("Cost", 2));
        Assert.True(Game.Tap("Buy"));
        Assert.False(Game.Shows("ItemPopup"));
        List<string> tiles = Tiles();
        // One eraser removes three wrong tiles, 16 -> 13, and keeps both 사 and 과.
        Assert.Equal(13, tiles.Count);
        Assert.Contains("사", tiles);
        Assert.Contains("과", tiles);
        Assert.Equal("250", Game.TextOf("CoinText"));
        Assert.Equal(250, Coin);
        Restart();
        EnterLevel();
        // Erased tiles are saved, so the same board comes back after a restart.
        Assert.Equal(tiles, Tiles());
        Buy("Eraser");
        // The second eraser removes three more for 250 - 50 = 200 coins; a third leaves 10 tiles
        // and charges nothing, so the limit is two erasers per level.
        Assert.Equal(10, Tiles().Count);
        Buy("Eraser");
        Assert.Equal(10, Tiles().Count);
        Assert.Equal(200, Coin);
    }

    [Fact]
    public void EraserSparesAnswerAndStopsAtMaxOnReplay()
    {
        // With 2-1 as the newest level, the two erasers bought on STAGE 2 are the recorded ones
        // (1000 -> 900), and every STAGE 1 round is a replay.
        Player.SetLastStage(new StageLevel(1, 0));
        Player.SetCoin(1000);
        Player.SetTutorialDone(true);
        ToStageSelect();
        Assert.True(Game.Tap("STAGE 2"));
        Buy("Eraser");
        Buy("Eraser");
        int[] deleted = Player.GetUserInfo().deleteWords;
        Assert.True(Game.Tap("Back"));
        // Each replay round starts again from a full 16-tile board, because a replay's eraser use
        // is not saved.
        for (int round = 1; round <= 4; round++)
        {
            Assert.True(Game.Tap("STAGE 1"));
            Assert.Equal("STAGE  1-1", Game.TextOf("Title"));
            Assert.Equal(16, Tiles().Count);
            // Filling the cells with the wrong letters 무 and 몬 leaves 14 tiles; the erasers must
            // still spare 사 and 과, and tiles plus filled cells must total 16 - 6 = 10.
            Assert.True(Game.Tap("무"));
            Assert.True(Game.Tap("몬"));
            for (int i = 0; i < 3; i++)
                Buy("Eraser");
            List<string> tiles = Tiles();
            Assert.Contains("사", tiles);
            Assert.Contains("과", tiles);
            Assert.Equal(10, tiles.Count + Cells().Count(c => c != '_'));
            // Of three buys per round only two are charged, so coins fall by 100 per round: 900 -
            // 4 × 100 = 500 after round 4.
            Assert.Equal(900 - round * 100, Coin);
            Assert.True(Game.Tap("Back"));
        }
        // The replays leave the newest level's saved eraser data untouched.
        Assert.Equal(deleted, Player.GetUserInfo().deleteWords);
        Assert.Equal(2, Player.GetUserInfo().deleteCount);
    }

    [Fact]
    public void HintPlacesRightLetterForGood()
    {
        EnterLevel();
        Assert.True(Game.Tap("Hint"));
        Assert.Contains("Icon <icon_hint>", Game.Screen());
        Assert.Equal("힌트", Game.TextOf("Notice"));
        // The hint popup shows 80; buying puts one correct letter in its own cell, either 사 in the
        // first cell or 과 in the second.
        Assert.Equal("80", Game.TextOf("Cost", 2));
        Assert.True(Game.Tap("Buy"));
        string cells = Cells();
        Assert.True(cells == "사_" || cells == "_과", cells);
        // The hinted letter's tile is gone, leaving 15.
        Assert.DoesNotContain(cells.Trim('_'), Tiles());
        Assert.Equal(15, Tiles().Count);
        Assert.Equal(220, Coin);
        Assert.Equal("220", Game.TextOf("CoinText"));
        // Taps the hinted cell (1 for 사, 2 for 과); unlike a letter tapped in from a tile, a hinted
        // one stays in place.
        Assert.True(Game.Tap("Answer", cells[0] == '_' ? 2 : 1));
        Assert.Equal(cells, Cells());
        Restart();
        EnterLevel();
        Assert.Equal(cells, Cells());
        Assert.Equal(15, Tiles().Count);
    }

    [Fact]
    public void HintCompletingAnswerClearsLevel()
    {
        EnterLevel();
        // With 무몬 in both cells, each hint replaces a wrong letter, so two hints complete 사과 and
        // clear the level.
        Assert.True(Game.Tap("무"));
        Assert.True(Game.Tap("몬"));
        Assert.Equal("무몬", Cells());
        Buy("Hint");
        Buy("Hint");
        Game.Wait(3);
        Assert.Equal("사과", Cells());
        Assert.True(Game.Shows("Next"));
        Assert.Equal("10", Game.TextOf("Reward"));
        Assert.True(new StageLevel(0, 1) == Player.GetUserInfo().lastSL);
        // Clearing empties the saved hint positions; coins end at 300 - 2 × 80 + 10 reward = 150.
        Assert.Empty(Player.GetUserInfo().ansHints);
        Assert.Equal(150, Coin);
        Assert.True(Game.Tap("Next"));
        Assert.Equal("STAGE  1-2", Game.TextOf("Title"));
        Assert.Equal("__", Cells());
    }

    [Fact]
    public void HintsOnRepeatedLetterTakeOneTileEach()
    {
        // Replaces 1-1 before entering, so this run plays 바나나.
        RepeatedLetterQuiz();
        EnterLevel();
        Buy("Hint");
        // The first hint fills the third cell and uses one 나 tile (16 -> 15); the other 나 stays
        // for the second cell.
        Assert.Equal("__나", Cells());
        Assert.Equal(15, Tiles().Count);
        Assert.Contains("나", Tiles());
        Buy("Hint");
        Assert.Equal("_나나", Cells());
        Assert.Equal(14, Tiles().Count);
        Restart();
        // Applied again because Restart boots a new run, before the level is entered.
        RepeatedLetterQuiz();
        EnterLevel();
        Assert.Equal("_나나", Cells());
        Assert.Equal(14, Tiles().Count);
        // Only 바 is left to place, which completes the word and clears the level.
        Assert.True(Game.Tap("바"));
        Game.Wait(3);
        Assert.True(Game.Shows("Next"));
    }

    /// <summary>Level 1-1 becomes 바나나, with two 나 tiles.</summary>
    private static void RepeatedLetterQuiz()
    {
        // The answer, a tab, then the 16 tile letters separated by '/'.
        Singleton<QuizDataManager>.Instance.GetQuizByStageLevel(new StageLevel(0, 0)).AcceptQuiz("바나나\t나/감/바/배/귤/박/도/과/참/나/사/기/수/레/딸/포");
    }

    [Fact]
    public void FreeCoinVideoAddsReward()
    {
        EnterLevel();
        // The free coin popup offers 20 coins for a video; watching adds them (300 -> 320) and
        // closes the popup.
        Assert.True(Game.Tap("Free"));
        Assert.True(Game.Shows("FreeCoinPopup"));
        Assert.Equal("광고를 보고 20 코인을 받으세요!", Game.TextOf("Desc"));
        Assert.True(Game.Tap("Watch"));
        Assert.Equal(1, Videos());
        Assert.False(Game.Shows("FreeCoinPopup"));
        Assert.Equal(320, Coin);
        Assert.Equal("320", Game.TextOf("CoinText"));
    }

    [Fact]
    public void RewardedVideoCoolDown()
    {
        EnterLevel();
        Assert.True(Game.Tap("Free"));
        Assert.True(Game.Tap("Watch"));
        // Right after one video, both the popup's Watch and the shop's Free coins cell are
        // disabled, and tapping them plays nothing and pays nothing.
        Assert.True(Game.Tap("Free"));
        Assert.Contains("Watch \"Watch\" [disabled]", Game.Screen());
        Game.Tap("Watch");
        Game.Back();
        Assert.True(Game.Tap("CoinArea"));
        Assert.Contains("AdCell \"Free coins\" [disabled]", Game.Screen());
        Game.Tap("Free coins");
        Assert.Equal(1, Videos());
        Assert.Equal(320, Coin);
        // Ending the cool-down in memory re-enables both buttons within 0.1 s.
        Player.GetAdVideoInfo().coolTimeEndTime = DateTime.Now;
        Game.Wait(0.1f);
        Assert.Contains("AdCell \"Free coins\" [tap]", Game.Screen());
        Game.Back();
        Assert.True(Game.Tap("Free"));
        Assert.Contains("Watch \"Watch\" [tap]", Game.Screen());
        Game.Back();

        Restart();
        // That in-memory change was not saved: the loaded info still ends about an hour after the
        // watch, 58 to 60 minutes from now.
        AdVideoInfo saved = Player.GetAdVideoInfo();
        Assert.False(saved.canWatchVideo);
        Assert.InRange((saved.coolTimeEndTime - DateTime.Now).TotalMinutes, 58, 60);
        EnterLevel();
        Assert.True(Game.Tap("Free"));
        Game.Tap("Watch");
        // The log starts afresh with the new run, so 0 means no video played.
        Assert.Equal(0, Videos());
        Assert.Equal(320, Coin);

        // Saved through SetAdVideoInfo with an end time in the past, so the next run allows a
        // video: 320 + 20 = 340.
        saved.coolTimeEndTime = DateTime.Now.AddMinutes(-1);
        Player.SetAdVideoInfo(saved);
        Restart();
        EnterLevel();
        Assert.True(Game.Tap("Free"));
        Assert.True(Game.Tap("Watch"));
        Assert.Equal(1, Videos());
        Assert.Equal(340, Coin);
    }

    [Fact]
    public void BonusVideoMultipliesOnce()
    {
        // A zero-hour cool-down lets a second video follow the first at once.
        Game.Get<AdManager>().adCoolTimeHour = 0;
        ToStageSelect();
        // Going back to the title and pressing Start again makes a second visit, which opens the
        // coin bonus popup.
        Game.Back();
        Assert.True(Game.Tap("Start"));
        Assert.True(Game.Shows("CoinBonusPopup"));
        Assert.True(Game.Tap("Watch"));
        // The bonus video takes coins from 300 to 360; the following free coins video adds only
        // its usual 20, 360 -> 380.
        Assert.Equal(360, Coin);
        Assert.True(Game.Tap("CoinArea"));
        Assert.True(Game.Tap("Free coins"));
        Assert.Equal(2, Videos());
        Assert.Equal(380, Coin);
        Assert.Equal("380", Game.TextOf("CoinText"));
    }

    [Fact]
    public void ShopListsCoinsAndStoreDeclines()
    {
        ToStageSelect();
        Assert.True(Game.Tap("CoinArea"));
        Assert.True(Game.Shows("상점"));
        // While the shop is open the coin area sits under FrontRoot, and it returns under
        // StageSelectScene once the shop closes.
        Assert.Equal("FrontRoot", Game.Get<StageSelectScene>().coinArea.transform.parent.name);
        int[] values = { 100, 330, 600, 1300, 3000 };
        for (int i = 0; i < values.Length; i++)
        {
            // The five coin products are read from the second Product and Price texts onward, each
            // with its price shown as unknown.
            Assert.Equal(values[i] + " 코인", Game.TextOf("Product", i + 2));
            Assert.Equal("unknown", Game.TextOf("Price", i + 2));
        }
        // Tapping a coin cell only asks the store to buy; the store declines it, so coins stay at
        // 300.
        Assert.True(Game.Tap("CoinCell3"));
        Assert.Contains("Purchasing: mo_coin3 declined by the store stand-in (unpaid)", Game.Log);
        Assert.Equal(300, Coin);
        // Free coins in the shop plays a video, closes the shop and adds 20.
        Assert.True(Game.Tap("Free coins"));
        Assert.Equal(1, Videos());
        Assert.False(Game.Shows("ShopPopup"));
        Assert.Equal("StageSelectScene", Game.Get<StageSelectScene>().coinArea.transform.parent.name);
        Assert.Equal("320", Game.TextOf("CoinText"));
        Assert.Equal(320, Coin);
    }

    [Fact]
    public void PaidPurchaseAddsProductCoins()
    {
        ToStageSelect();
        // mo_coin3 is the third product, 600 coins: 300 -> 900.
        Deliver("mo_coin3");
        Game.Wait(0.25f);
        // After 0.25 s CoinText is still counting between the old and the new value; one more
        // second shows the final 900.
        int shown = int.Parse(Game.TextOf("CoinText"));
        Assert.InRange(shown, 301, 899);
        Game.Wait(1);
        Assert.Equal("900", Game.TextOf("CoinText"));
        Assert.Equal(900, Coin);
        // An id that is not one of the coin products adds nothing.
        Deliver("mo_gem");
        Game.Wait(1);
        Assert.Equal(900, Coin);
    }

    [Fact]
    public void CoinAreaShowsSavedCoinsAndBugAdds()
    {
        // Set before Restart so that the value is read back from the save file.
        Player.SetCoin(777);
        Restart();
        EnterLevel();
        Assert.Equal("777", Game.TextOf("CoinText"));
        // Each Bug tap adds 1000 coins.
        Assert.True(Game.Tap("Bug"));
        Assert.Equal("1777", Game.TextOf("CoinText"));
        // A second change while the first still counts adds to its end value.
        GameObject bug = Game.Visible().First(g => g.name == "Bug");
        // Two taps 0.1 s apart give 1777 + 1000 + 1000 = 3777.
        Engine.Tap(bug);
        Game.Wait(0.1f);
        Engine.Tap(bug);
        Game.Wait(1);
        Assert.Equal("3777", Game.TextOf("CoinText"));
        // The total was saved, so a new run shows 3777.
        Restart();
        ToStageSelect();
        Assert.Equal("3777", Game.TextOf("CoinText"));
    }
}
