/*
 * A serializable holder for the player's progress, coins, tutorial and sound flags, and per-level
 * hint state. PlayerDataManager keeps it as its in-memory cache, and InitUserInfo assigns every
 * field in one call.
 */
using UnityEngine;

[System.Serializable]
public class UserInfo
{
    public StageLevel lastSL;
    public int coin;
    public bool imageHint;
    /// <summary>
    /// The ansHints and deleteWords arrays are replaced with new arrays by PlayerDataManager rather
    /// than edited in place.
    /// </summary>
    public int[] ansHints;
    public int[] deleteWords;
    public int deleteCount;
    public bool isDoneTutorial;
    public bool isSoundOn;

    public void InitUserInfo(StageLevel lastSL, int coin, bool imageHint, int[] ansHints, int[] deleteWords, int deleteCount, bool isDoneTutorial, bool isSoundOn){
        this.lastSL = lastSL;
        this.coin = coin;
        this.imageHint = imageHint;
        this.ansHints = ansHints;
        this.deleteWords = deleteWords;
        this.deleteCount = deleteCount;
        this.isDoneTutorial = isDoneTutorial;
        this.isSoundOn = isSoundOn;
    }
}
