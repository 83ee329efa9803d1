/*
 * Wraps Unity IAP for the consumable and non-consumable product IDs set in the inspector.
 * InitInAppPurchaser finds an IBuyListener on buyListenerGameObj, registers every ID for both the
 * Apple and Google stores, and starts initialization. The store then calls OnInitialized, and the
 * controller and extension provider it passes are kept in static fields that gate every price, buy
 * and restore call. A finished purchase is matched against both ID lists in ProcessPurchase and
 * reported to the listener.
 */
#region UsingStatment
using UnityEngine;
using System;
using UnityEngine.Purchasing;
#endregion

namespace GarmeRen
{
    public class InAppPurchaser : Singleton<InAppPurchaser>, IStoreListener
    {
        #region Variables
        public string[] consumableProductsID;
        public string[] nonConsumableProductsID;
        /// <summary>
        /// Must carry a component that implements IBuyListener. Without one, initialization stops
        /// with an error log.
        /// </summary>
        public MonoBehaviour buyListenerGameObj;

        private IBuyListener buyListener = null;
        /// <summary>
        /// Static, so the store connection outlives this object. IsInitialized requires both this
        /// field and extensionProvider to be set.
        /// </summary>
        private static IStoreController storeController;
        private static IExtensionProvider extensionProvider;
        /// <summary>
        /// Returned by GetPriceByIdx whenever no price can be given.
        /// </summary>
        public string unloadText = "unknown";
        #endregion

        #region Awake
        void Awake()
        {
            if (Singleton<InAppPurchaser>.Instance != this)
                Destroy(this.gameObject);
            else
                DontDestroyOnLoad(gameObject);
        }
        #endregion

        #region Initialize
        public void InitInAppPurchaser()
        {
            // After OnInitialized has stored the controller and provider, further calls return
            // here.
            if (IsInitialized())
                return;

            IBuyListener tryGetBuyListener = buyListenerGameObj.GetComponent<IBuyListener>();
            if (tryGetBuyListener == null)
            {
                Debug.LogError("YOU NEED BUY LISTENER!!");
                return;
            }

            buyListener = tryGetBuyListener;

            var module = StandardPurchasingModule.Instance();
            var builder = ConfigurationBuilder.Instance(module);

            // Each ID is registered under the same string for both stores, so a product needs an
            // identical ID on both.
            InitProducts(builder, ProductType.Consumable, consumableProductsID);
            InitProducts(builder, ProductType.NonConsumable, nonConsumableProductsID);

            UnityPurchasing.Initialize(this, builder);
        }

        void InitProducts(ConfigurationBuilder builder, ProductType productType, string[] productIDs)
        {
            for (int i = 0; i < productIDs.Length; i++)
            {
                string productString = productIDs[i];
                builder.AddProduct(productString, productType, new IDs
                {
                    { productString, AppleAppStore.Name },
                    { productString, GooglePlay.Name },
                });
            }
        }

        bool IsInitialized()
        {
            return storeController != null && extensionProvider != null;
        }

        public void OnInitialized(IStoreController sc, IExtensionProvider ep)
        {
            Debug.Log("OnInitialized : PASS");
            storeController = sc;
            extensionProvider = ep;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }
        #endregion

        #region Get Price & Buy & Restore
        /// <summary>
        /// idx indexes the consumable or non-consumable ID array, chosen by productType. Any other
        /// type, an index out of range or an empty localized price yields unloadText. For example,
        /// idx 1 with Consumable looks up consumableProductsID[1].
        /// </summary>
        public string GetPriceByIdx(ProductType productType, int idx)
        {
            if (!IsInitialized())
                return unloadText;

            string[] products = GetProductByPT(productType);

            if (products == null || idx < 0 || idx >= products.Length)
                return unloadText;

            Product product = storeController.products.WithID(products[idx]);
            if (product != null && product.metadata.localizedPriceString != string.Empty)
                return product.metadata.localizedPriceString;

            return unloadText;
        }

        //IAP 외부에서 구입할때 사용;
        public void BuyItem(int idx, ProductType productType)
        {
            string[] products = GetProductByPT(productType);

            // Unknown product types, out-of-range indexes and calls made before initialization are
            // ignored without a log.
            if (products == null || !IsInitialized())
                return;

            if (idx < 0 || idx >= products.Length)
                return;

            BuyProductID(products[idx]);
        }

        /// <summary>
        /// Only starts the purchase; the outcome arrives later through ProcessPurchase or
        /// OnPurchaseFailed. Exceptions are logged and not rethrown.
        /// </summary>
        public void BuyProductID(string productId)
        {
            try
            {
                if (IsInitialized())
                {
                    Product product = storeController.products.WithID(productId);

                    if (product != null && product.availableToPurchase)
                    {
                        Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                        storeController.InitiatePurchase(product);
                    }
                    else
                    {
                        Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    }
                }
                else
                {
                    Debug.Log("BuyProductID FAIL. Not initialized.");
                }
            }
            catch (Exception e)
            {
                Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
            }
        }

        string[] GetProductByPT(ProductType pt)
        {
            switch (pt)
            {
                case ProductType.Consumable:
                    return consumableProductsID;
                case ProductType.NonConsumable:
                    return nonConsumableProductsID;
                default:
                    return null;
            }
        }

        public void RestorePurchase()
        {
            if (!IsInitialized())
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // Restore runs only on iPhone and macOS players, through the Apple extension.
            // Elsewhere it logs and returns.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");

                var apple = extensionProvider.GetExtension<IAppleExtensions>();
                apple.RestoreTransactions((result) => {
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        /// <summary>
        /// An ID found in both lists is reported twice, once per type. An ID in neither list is not
        /// reported. The single return of Complete tells the store the purchase is finished once
        /// the listener returns.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            //여기서 모든 상점 제품을 비교해준다.
            string cmpTarget = args.purchasedProduct.definition.id;

            for (int j = 0; j < consumableProductsID.Length; j++)
            {
                if (consumableProductsID[j] == cmpTarget)
                    buyListener.OnBuyed(ProductType.Consumable, cmpTarget);
            }

            for (int j = 0; j < nonConsumableProductsID.Length; j++)
            {
                if (nonConsumableProductsID[j] == cmpTarget)
                    buyListener.OnBuyed(ProductType.NonConsumable, cmpTarget);
            }

            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// Only logs, so the buy listener hears nothing about failures.
        /// </summary>
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                product.definition.storeSpecificId, failureReason));
        }

        #endregion
    }
}
