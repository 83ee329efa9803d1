/*
 * A coroutine bursts pooled coins around a start point and flies each one to a target point. Each
 * coin goes back to the pool when its Y tween finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CoinAnimation : MonoBehaviour
{
    [SerializeField]
    private Transform coinPrefab;
    private ObjectPool<Transform> coinPool;
   
    public YieldInstruction waitSecond;
    public int coinCntByOneShot;

    private void Awake()
    {
        coinPool = new ObjectPool<Transform>(coinPrefab, "Coin", transform, 20, 10);
    }

    /// <summary>
    /// 코인 샷건!~
    /// </summary>
    /// <param name="fromLocalPos"></param>
    /// <returns></returns>
    public IEnumerator ShootCoin(Vector2 fromLocalPos, Vector2 endPos, int coinCnt = 0)
    {
        // Zero means the per-shot count set in the inspector is used instead.
        if (coinCnt == 0)
            coinCnt = coinCntByOneShot;

        // 대기 정책
        if (coinCnt < 10)
        {
            waitSecond = new WaitForSeconds(0.08f);
        }
        else
        {
            waitSecond = null;
        }

        for (int i=0; i < coinCnt;i++)
        {
            Transform coin = coinPool.Pop(true);
            coin.localPosition = new Vector2(Random.Range(fromLocalPos.x - 100f, fromLocalPos.x + 100f), 
                Random.Range(fromLocalPos.y - 100f, fromLocalPos.y + 100f));

            coin.DOMoveX(endPos.x, 0.5f).SetEase(Ease.OutSine);
            coin.DOMoveY(endPos.y, 0.5f).SetEase(Ease.OutSine).OnComplete(()=> { coinPool.Push(coin); });
           yield return waitSecond;
        }
        yield return null;
    }
}
