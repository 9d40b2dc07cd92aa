namespace WelbeVel.IAP
{
    using System;
    using UnityEngine;
    using System.Collections.Generic;
    using UnityEngine.Purchasing;
    using UnityEngine.Events;
    using WelbeVel.iCloud;

    /// <summary>
    /// All products, functions and managers. Extends the Singleton class, so you can call `Singleton<vg_IAPManagers>.instance` from all scripts to use its functions.
    /// </summary>
    public class vg_IAPManagers : Singleton<vg_IAPManagers>, IStoreListener
    {
        // Main comopnents
        private static IStoreController m_StoreController;
        /// <summary>
        /// Static, so the store connection outlives any one manager instance. Start only
        /// initializes while it is still null.
        /// </summary>
        private static IExtensionProvider m_StoreExtensionProvider;

        // Actions
        private System.Action canRestorePurchases;
        private System.Action tempRestorePurchases;

        // List of IAP
        [SerializeField] public List<IAPProduct> products = new List<IAPProduct>();

        // Should show log on console. It's better to disable when release
        public bool showDebugLog = true;

        // Main API events
        public OnProductPurchaseEvent onPurchase = new OnProductPurchaseEvent();
        public OnFailPurchaseProductEvent onFailPurchase = new OnFailPurchaseProductEvent();
        public onUnrecognizedPurchaseEvent onUnrecognizedPurchase = new onUnrecognizedPurchaseEvent();
        public onInitializeFailEvent onInitializeFail = new onInitializeFailEvent();

        // Main API events
        public UnityEvent onRestorePurchases = new UnityEvent();

        /// <summary>
        /// Saved IAP in cloud
        /// </summary>
        private IAPCloudSaving IAPCloud = new IAPCloudSaving();

        protected virtual void Start()
        {
            if (m_StoreController == null)
            {
                InitializePurchasing();
            }
        }

        /// <summary>
        /// Is the IAP system initialized
        /// </summary>
        private bool IsInitialized()
        {
            // Both are set together in OnInitialized. Until then, purchases fail and the Apple
            // restore step is skipped.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        /// <summary>
        /// Initialize the purchasing system.
        /// Sets products based on IAPProduct classes.
        /// </summary>
        private void InitializePurchasing()
        {
            //  initialized?
            if (IsInitialized())
            {
                return;
            }

            // Initialize builder
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            // Add All products
            foreach (IAPProduct product in products)
            {
                // Each product is registered under the same ID for both the App Store and Google
                // Play, so the two stores must use identical IDs.
                IDs id = new IDs();
                id.Add(product.productID, new string[] { AppleAppStore.Name });
                id.Add(product.productID, new string[] { GooglePlay.Name });
                builder.AddProduct(product.productID, product.productType, id);
            }

            // Initialization is asynchronous. The result arrives in OnInitialized or
            // OnInitializeFailed, not on return.
            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// Buy the given product
        /// </summary>
        /// <param name="productID">Product identifier</param>
        public void BuyProduct(string productID)
        {
            // Define products by id
            BuyProduct(products.FindIndex(p => p.productID == productID));
        }

        /// <summary>
        /// Buy the given product
        /// </summary>
        /// <param name="index">Product index on list</param>
        public void BuyProduct(int index)
        {
            // An ID missing from the list gives -1 from FindIndex, which throws here instead of
            // raising onFailPurchase.
            BuyProduct(products[index]);
        }

        /// <summary>
        /// Buy the given product
        /// </summary>
        /// <param name="iapProduct">IAP product</param>
        public void BuyProduct(IAPProduct iapProduct)
        {
            Product product = IsInitialized() ? m_StoreController.products.WithID(iapProduct.productID) : null;
            try
            {
                if (IsInitialized())
                {
                    if (product != null && product.availableToPurchase)
                    {
                        m_StoreController.InitiatePurchase(product);
                    }
                    else
                    {
                        FailPurchaseProduct("FAIL. Not purchasing product, either is not found or is not available for purchase", iapProduct);
                    }
                }
                else
                {
                    FailPurchaseProduct("FAIL. To initialize.", iapProduct);
                }
            }
            catch (Exception e)
            {
                FailPurchaseProduct("FAIL. Exception during purchase" + e, iapProduct);
            }
        }

        /// <summary>
        /// Complete product. Sets PlayerPrefs, calls log ifs not null and calls API onPurchase event.
        /// </summary>
        /// <param name="product">Product</param>
        protected virtual void ProductPurchase(IAPProduct product)
        {
            // Records the purchase in the cloud pending counts before the local counter moves.
            IAPCloud.PurchasesProduct(product.productID);

            // The PlayerPrefs key is the product ID itself and holds how many times it was
            // granted. For example, a third purchase stores 3. RestorePurchases compares this
            // value against the cloud count.
            PlayerPrefs.SetInt(product.productID, PlayerPrefs.GetInt(product.productID, 0)+1);
            PlayerPrefs.Save();

            // Show purchase log
            if (showDebugLog)
            {
                Debug.Log("-------- Purchasing product: " + product.productID + " --------");
            }

            if (onPurchase != null)
            {
                onPurchase.Invoke(product);
            }
        }

        /// <summary>
        /// Fail the product. Calls log ifs not null and calls API onFailPurchase event.
        /// </summary>
        /// <param name="errorMessage">Error message</param>
        /// <param name="product">Product</param>
        protected virtual void FailPurchaseProduct(string errorMessage, IAPProduct product)
        {
            // Show log fail purchase
            if (showDebugLog)
            {
                Debug.Log("--- FailPurchaseProduct:" + errorMessage + " product: " + product.productID + " --------");
            }

            if (onFailPurchase != null)
            {
                onFailPurchase.Invoke(errorMessage, product);
            }
        }

        /// <summary>
        /// Fail the unrecognized product. Calls log ifs not null and calls API onUnrecognizedPurchase event.
        /// </summary>
        /// <param name="errorMessage">Error message</param>
        /// <param name="productID">Product identifier</param>
        protected virtual void UnrecognizedPurchaseProduct(string errorMessage, string productID)
        {
            // Show log fail purchase
            if (showDebugLog)
            {
                Debug.Log("--- UnrecognizedPurchaseProduct:" + errorMessage + " product: " + productID + " --------");
            }

            if (onUnrecognizedPurchase != null)
            {
                onUnrecognizedPurchase.Invoke(errorMessage, productID);
            }
        }

        /// <summary>
        /// Fail IAP SYSTEM to initialize
        /// </summary>
        /// <param name="errorMessage">Error message</param>
        public virtual void InitializeFail(string errorMessage)
        {
            if (showDebugLog)
            {
                Debug.Log("Initialize Failed, FailureReason:" + errorMessage);
            }

            if (onInitializeFail != null)
            {
                onInitializeFail.Invoke(errorMessage);
            }
        }

        // UNITY API PRODUCTS ----------------------------------------------- 
        /// <summary>
        /// Unity API. This is triggered when a product can be fully purchased.
        /// </summary>
        /// <returns>PurchaseProcessingResult</returns>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // Matches by ID, so if IDs are duplicated in the list, the first entry wins.
            IAPProduct product = products.Find(p => p.productID == args.purchasedProduct.definition.id);

            if (product != null)
            {
                ProductPurchase(product);
            }
            else
            {
                UnrecognizedPurchaseProduct("ProcessPurchase: FAIL. Unrecognized product:", args.purchasedProduct.definition.id);
            }

            // Always Complete, so the store finishes every transaction here, recognized or not.
            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// Unity API. This is called from a Purchase failure (i.e. A declined transaction)
        /// </summary>
        /// <param name="product">Product</param>
        /// <param name="failureReason">Failure reason</param>
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            IAPProduct iapProduct = products.Find(p => p.productID == product.definition.id);

            FailPurchaseProduct("Fail to purchase product. PurchaseFailureReason:" + failureReason, iapProduct);
        }
        // UNITY API PRODUCTS ------------------------------------------------

        #region Restore Purchases

        /// <summary>
        /// Checks if can be restored
        /// </summary>
        /// <param name="callback">Callback who's called when finished.</param>
        public void CanRestorePurchases(Action callback)
        {
            // Callbacks accumulate across calls. They all run once and are cleared only when some
            // product's cloud count exceeds its local count. Otherwise they stay queued.
            canRestorePurchases += callback;

            IAPCloud.GetPurchasesProducts(IAPS =>
            {
                foreach (KeyValuePair<string, int> IAP in IAPS)
                {
                    int localVersion = PlayerPrefs.GetInt(IAP.Key, 0);
                    // For example, a cloud count of 3 against a local count of 1 makes restoring
                    // possible. A cloud count of 0 never does.
                    if (IAP.Value - localVersion > 0 && IAP.Value != 0)
                    {
                        if (canRestorePurchases != null)
                        {
                            canRestorePurchases();
                        }
                        canRestorePurchases = null;
                        return;
                    }
                }
            });
        }

        /// <summary>
        /// Restore purchases. If user reinstall app has to restore purchases.
        /// Restore Purchases button should be present on the menu
        /// </summary>
        public void RestorePurchases()
        {     
            // onRestorePurchases is queued here. It fires once, either when the cloud pass below
            // grants something or when the Apple restore callback runs, and the queue is then
            // cleared.
            tempRestorePurchases += onRestorePurchases.Invoke;
            bool RestorePurchases = false;

            // The cloud pass is registered before the initialization and platform checks, so it
            // runs even when those return early.
            IAPCloud.GetPurchasesProducts(IAPS => 
            {
                foreach (KeyValuePair<string, int> IAP in IAPS)
                {
                    IAPProduct product = products.Find(p => p.productID == IAP.Key);
                    int localVersion = PlayerPrefs.GetInt(IAP.Key, 0);
                    int loadedVersion = IAP.Value;
                    int versionDiff = loadedVersion - localVersion;

                    // Grants one purchase per missing count. For example, cloud 3 and local 1 call
                    // ProductPurchase twice. A zero or negative difference grants nothing.
                    for (int i = 0; i < versionDiff; i++)
                    {
                        RestorePurchases = true;
                        ProductPurchase(product);
                    }               
                    // Overwrites the local count with the cloud count, including any increments
                    // ProductPurchase made in the loop above.
                    PlayerPrefs.SetInt(IAP.Key, loadedVersion);
                }

                if (RestorePurchases && tempRestorePurchases != null)
                {
                    tempRestorePurchases();
                    tempRestorePurchases = null;
                }
                PlayerPrefs.Save();
            });

            if (!IsInitialized())
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // Store-side restore runs only on iOS and macOS players. Elsewhere only the cloud pass
            // applies.
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");

                // Fetch the Apple store-specific subsystem.
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

                // Whichever finishes first, this callback or the cloud pass, consumes
                // tempRestorePurchases, so each queued listener runs once.
                apple.RestoreTransactions((result) =>
                {
                    Debug.Log("RestorePurchases continuing: " + result +
                              ". If no further messages, no purchases available to restore.");

                    if (tempRestorePurchases != null)
                    {
                        tempRestorePurchases();
                        tempRestorePurchases = null;
                    }
                });
            }
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }
        #endregion

        #region class
        /// <summary>
        /// Serializable so it can be edited in the Inspector. Only productID and productType are
        /// passed to the store builder.
        /// </summary>
        [System.Serializable]
        public class IAPProduct
        {
            [SerializeField]
            public ProductType productType;

            [SerializeField]
            public string productID;

            [SerializeField]
            public string readableName = "Money pack";

            [SerializeField]
            public float price;
        }
        #endregion

        /// <summary>
        /// Store callback. From here on, IsInitialized returns true.
        /// </summary>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            if (showDebugLog)
            {
                Debug.Log("OnInitialized: PASS");
            }

            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // The failure reason is turned into text so onInitializeFail can carry a plain string.
            InitializeFail(error.ToString());
        }
    }

    #region Unity Events     
    [System.Serializable]
    public class OnProductPurchaseEvent : UnityEvent<vg_IAPManagers.IAPProduct> { }

    [System.Serializable]
    public class OnFailPurchaseProductEvent : UnityEvent<string, vg_IAPManagers.IAPProduct> { }

    [System.Serializable]
    public class onUnrecognizedPurchaseEvent : UnityEvent<string, string> { }

    [System.Serializable]
    public class onInitializeFailEvent : UnityEvent<string> { }
    #endregion
}
