/*
 * Receives purchase callbacks and turns consumable coin products into coins, which are added with
 * an animation to the current scene's coin area.
 */
using UnityEngine;
using GarmeRen;
using UnityEngine.Purchasing;

public class IAPReciever : MonoBehaviour, IBuyListener
{
    /// <summary>
    /// Non-consumable purchases are ignored. The five coin IDs map in order to coinProductValue
    /// entries 0 to 4, so for example mo_coin3 adds coinProductValue[2]. An unknown ID logs an
    /// error and adds nothing.
    /// </summary>
    public void OnBuyed(ProductType pt, string pID)
    {
        bool isValidProduct = true;
        int addCoin = 0;

        if (pt == ProductType.Consumable)
        {
            // Checked before the switch so that every index from 0 to 4 below is in range. A
            // shorter array drops the purchase with only an error log.
            if (GlobalValue.constData.coinProductValue.Length < 5)
            {
                Debug.LogError("StarProduct Length is WRONG!!, " + GlobalValue.constData.coinProductValue.Length);
                return;
            }

            switch (pID)
            {
                case "mo_coin1":
                    addCoin += GlobalValue.constData.coinProductValue[0];
                    break;
                case "mo_coin2":
                    addCoin += GlobalValue.constData.coinProductValue[1];
                    break;
                case "mo_coin3":
                    addCoin += GlobalValue.constData.coinProductValue[2];
                    break;
                case "mo_coin4":
                    addCoin += GlobalValue.constData.coinProductValue[3];
                    break;
                case "mo_coin5":
                    addCoin += GlobalValue.constData.coinProductValue[4];
                    break;
                default:
                    Debug.LogError("pID is WRONG or NOT case!!, " + pID);
                    isValidProduct = false;
                    break;
            }

            if (isValidProduct)
            {
                Singleton<GameSceneManager>.Instance.GetCurrSceneCoinArea().AddCoinWithAnimation(addCoin, transform.localPosition);
            }
        }

    }
}
