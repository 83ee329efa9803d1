/*
 * Shows a coin count whose text always follows CurrCoin. Adding coins tweens the shown value to
 * the new total over changeTime after delay, and can save that total at once. The animated variant
 * also plays a sound and flies coins toward the icon. SetFront and ResetTransform swap the parent.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CoinArea : MonoBehaviour
{
    [SerializeField] Text coinText;
    [SerializeField] Transform oriRoot;
    [SerializeField] CoinAnimation coinAni;
    [SerializeField] Transform iconTrs;
    [SerializeField] Transform frontTrs;

    // INTERNALS

    int currCoin;
    Tween coinTween;

    //PROPERTIES

    public int CurrCoin
    {
        get
        {
            return currCoin;
        }
        set
        {
            currCoin = value;
            coinText.text = currCoin.ToString();
        }
    }

    //INIT

    void Awake()
    {
    }

    public void UpdateData(int coin)
    {
        CurrCoin = coin;
    }

    public void SetFront()
    {
        transform.SetParent(frontTrs);
        transform.SetAsLastSibling();
    }

    public void ResetTransform()
    {
        transform.SetParent(oriRoot);
        transform.SetAsLastSibling();
    }

    public void AddCoinValue(int addCoin, bool isSavePlayerData , float delay = 0f, float changeTime = 0.5f)
    {
        // Kill(true) completes the running tween first, so the new total builds on the last
        // target; e.g. mid-tween from 100 to 150, adding 20 targets 170.
        if(coinTween != null) coinTween.Kill(true);
        ChangeTextAndApplyData(CurrCoin + addCoin, isSavePlayerData, delay, changeTime);
    }

    public void AddCoinWithAnimation(int addCoin, Vector2 startLocalPos , int coinAniCnt = 0, bool isSave = true , float delay = 0f, float changeTime = 0.5f)
    {
        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Coin, 0f);
        StartCoroutine(coinAni.ShootCoin(startLocalPos, iconTrs.position, coinAniCnt));
        AddCoinValue(addCoin, isSave, delay, changeTime);
    }

    void ChangeTextAndApplyData(int newCoin , bool isSave , float delay, float changeTime)
    {
        // Each tween step runs the setter, so the text refreshes every frame.
        coinTween = DOTween.To(() => CurrCoin , (int x) => { CurrCoin = x; } , newCoin, changeTime).SetDelay(delay);

        if(isSave)
        {
            Singleton<PlayerDataManager>.Instance.SetCoin(newCoin);
        }
    }

    void fl (int x)
    {
        CurrCoin = x;
    }
}
