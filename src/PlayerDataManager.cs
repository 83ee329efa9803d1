/*
 * At init, loads each UserInfo field from its own Easy Save 2 tag into a cached object, using a
 * default when the tag is missing. Ad video info is loaded from a separate file. Each setter
 * updates the cache and saves that one field at once, so memory and storage stay in step field by
 * field. The visit count and coin-ad time live in PlayerPrefs instead. The getters throw until
 * InitPlayerDataManager has run.
 */
using UnityEngine;
using GarmeRen;

public class PlayerDataManager : Singleton<PlayerDataManager>{

    private UserInfo userInfoCache;
    private AdVideoInfo adInfoCache;

    private string userInfoIdentifier = "UserInfo.txt";
    private string adVideoInfoIdentifier = "AdVideo.txt";
    
    public void InitPlayerDataManager()
    {
        // When the Const asset's gameReset flag is set, PlayerPrefs is cleared before loading,
        // which drops the visit count and coin-ad time.
        if(GlobalValue.constData.gameReset){
            PlayerPrefs.DeleteAll();
        }
        
        userInfoCache = new UserInfo();
        userInfoCache.lastSL = GameUtil.ES2Load<StageLevel>(GetUserIdentifierTag(UserInfoType.LastSL), new StageLevel(0, 0));
        // A player with no saved coin value starts with 300.
        userInfoCache.coin = GameUtil.ES2Load<int>(GetUserIdentifierTag(UserInfoType.Coin), 300);
        userInfoCache.imageHint = GameUtil.ES2Load<bool>(GetUserIdentifierTag(UserInfoType.ImageHint), false);
        userInfoCache.deleteWords = GameUtil.ES2LoadArray<int>(GetUserIdentifierTag(UserInfoType.DeleteWord), new int[]{});
        userInfoCache.ansHints = GameUtil.ES2LoadArray<int>(GetUserIdentifierTag(UserInfoType.AnsHint), new int[]{});
        userInfoCache.deleteCount = GameUtil.ES2Load<int>(GetUserIdentifierTag(UserInfoType.DeleteCount), 0);
        userInfoCache.isDoneTutorial = GameUtil.ES2Load<bool>(GetUserIdentifierTag(UserInfoType.IsDoneTutorial), false);
        userInfoCache.isSoundOn = GameUtil.ES2Load<bool>(GetUserIdentifierTag(UserInfoType.IsSoundOn), true);

        // The default argument is built on every call, even when saved data exists, and building
        // it reads adCoolTimeHour from the AdManager instance.
        adInfoCache = GameUtil.ES2Load<AdVideoInfo>(adVideoInfoIdentifier, InitAdInfoCache());
    }

    private UserInfo ResetUserInfo(){
        UserInfo userinfo = new UserInfo();

        userinfo.InitUserInfo
        (
            new StageLevel(0, 0),
            200,
            false,
            new int[0],
            new int[0],
            0,
            false,
            true
        );

        return userinfo;
    }

    private AdVideoInfo InitAdInfoCache(){
        AdVideoInfo adInfoCache = new AdVideoInfo();
        // Stamps a time adCoolTimeHour hours after the current local time.
        adInfoCache.InitAdVidoeInfo(true, 0, System.DateTime.Now.AddHours(GarmeRen.Singleton<AdManager>.Instance.adCoolTimeHour));
        
        return adInfoCache;
    }

    /// <summary>
    /// Clears only the per-level hint state, in both the cache and each storage tag; progress,
    /// coins and settings are left untouched.
    /// </summary>
    public void ResetHint(){
        UserInfo userinfo = GetUserInfo();

        userinfo.imageHint = false;
        userinfo.deleteWords = new int[]{};
        userinfo.ansHints = new int[]{};
        userinfo.deleteCount = 0;

        ES2.Save(userinfo.imageHint, GetUserIdentifierTag(UserInfoType.ImageHint));
        ES2.Save(userinfo.deleteWords, GetUserIdentifierTag(UserInfoType.DeleteWord));
        ES2.Save(userinfo.ansHints, GetUserIdentifierTag(UserInfoType.AnsHint));
        ES2.Save(userinfo.deleteCount, GetUserIdentifierTag(UserInfoType.DeleteCount));
    }


    public UserInfo GetUserInfo(){
        if(userInfoCache == null){
            // Guards every accessor and setter against use before InitPlayerDataManager.
            throw new UnityException("PlayerDataManager is Not Init!!");
        }

        return userInfoCache;
    }

    public AdVideoInfo GetAdVideoInfo(){
        if(adInfoCache == null){
            throw new UnityException("PlayerDataManager is Not Init!");
        }

        return adInfoCache;
    }

    public int GetVisitedCnt(){
        return PlayerPrefs.GetInt("Visited", 0);
    }

    public System.DateTime GetCoinAdDateTime(){
        // The value is written with DateTime.ToString and read back with DateTime.Parse, both
        // using the current culture. If nothing is stored, the current time is returned.
        return System.DateTime.Parse(PlayerPrefs.GetString("CoinAdTime", System.DateTime.Now.ToString()));
    }

    public void SetCoin(int newCoin){        
        GetUserInfo().coin = newCoin;
        
        ES2.Save(newCoin, GetUserIdentifierTag(UserInfoType.Coin));
    }

    public void SetLastStage(StageLevel newLastSL){        
        GetUserInfo().lastSL = newLastSL;
        ES2.Save(newLastSL, GetUserIdentifierTag(UserInfoType.LastSL));
    }

    public void SetImageHint(bool newImageHint){
        GetUserInfo().imageHint = newImageHint;
        ES2.Save(newImageHint, GetUserIdentifierTag(UserInfoType.ImageHint));
    }

    public void SetAnsHint(int[] newAnsHint){
        GetUserInfo().ansHints = newAnsHint;        
        ES2.Save(newAnsHint, GetUserIdentifierTag(UserInfoType.AnsHint));
    }
    /// <summary>
    /// Copies the array and appends the new index. For example, [2,5] plus 7 gives [2,5,7]; the new
    /// array is saved before the cache points to it.
    /// </summary>
    public void AddAnsHint(int newIdx){
        int[] cachedAnsHints = GetUserInfo().ansHints;
        int[] newAnsHints = new int[cachedAnsHints.Length + 1];

        for(int i = 0 ; i < cachedAnsHints.Length ; i++){
            newAnsHints[i] = cachedAnsHints[i];
        }
        newAnsHints[newAnsHints.Length - 1] = newIdx;
        
        ES2.Save(newAnsHints, GetUserIdentifierTag(UserInfoType.AnsHint));
        GetUserInfo().ansHints = newAnsHints;
    }

    public void SetDeleteWord(int[] newDeleteWords){
        GetUserInfo().deleteWords = newDeleteWords;
        ES2.Save(newDeleteWords, GetUserIdentifierTag(UserInfoType.DeleteWord));
    }

    public void AddDeleteWords(int[] addDeleteWordIdxs){
        int[] cachedDeleteWords = GetUserInfo().deleteWords;
        int[] newDeleteWords = new int[cachedDeleteWords.Length + addDeleteWordIdxs.Length];

        // Indices below the old length copy old entries, and the rest read from addDeleteWordIdxs
        // shifted by that length. For example, old [1] plus [3,4] gives [1,3,4].
        for(int i = 0 ; i < newDeleteWords.Length ; i++){
            if(i < cachedDeleteWords.Length){
                newDeleteWords[i] = cachedDeleteWords[i];
            }
            else {
                newDeleteWords[i] = addDeleteWordIdxs[i - cachedDeleteWords.Length];
            }
        }
        
        ES2.Save(newDeleteWords, GetUserIdentifierTag(UserInfoType.DeleteWord));
        GetUserInfo().deleteWords = newDeleteWords;
    }


    /// <summary>
    /// Adds to the cached count and saves the resulting total; a negative add lowers it.
    /// </summary>
    public void AddDeleteCount(int add){
        GetUserInfo().deleteCount += add;
        ES2.Save(GetUserInfo().deleteCount, GetUserIdentifierTag(UserInfoType.DeleteCount));
    }

    public void SetTutorialDone(bool newValue){
        GetUserInfo().isDoneTutorial = newValue;

        ES2.Save(GetUserInfo().isDoneTutorial, GetUserIdentifierTag(UserInfoType.IsDoneTutorial));
    }

    /// <summary>
    /// This only writes to storage; the cached object is not replaced, so GetAdVideoInfo keeps
    /// returning the object loaded at init.
    /// </summary>
    public void SetAdVideoInfo(AdVideoInfo advideoInfo){
        ES2.Save(advideoInfo, adVideoInfoIdentifier);
    }

    public void SetSoundSetting(bool isOn){
        GetUserInfo().isSoundOn = isOn;

        ES2.Save(GetUserInfo().isSoundOn, GetUserIdentifierTag(UserInfoType.IsSoundOn));
    }

    public void SetVisitedCnt(int newValue){
        PlayerPrefs.SetInt("Visited", newValue);
    }

    public void SetCoinAdDateTime(System.DateTime dateTime){
        PlayerPrefs.SetString("CoinAdTime", dateTime.ToString());
    }

    /// <summary>
    /// Builds an Easy Save 2 file-and-tag path so every field shares one file. For example, Coin
    /// becomes "UserInfo.txt?tag=Coin".
    /// </summary>
    private string GetUserIdentifierTag(UserInfoType userInfo){
        return userInfoIdentifier + "?tag=" + userInfo.ToString();
    }
  
}
