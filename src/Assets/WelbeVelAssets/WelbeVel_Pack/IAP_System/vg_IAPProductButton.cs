namespace WelbeVel.IAP
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    /// <summary>
    /// IAP system is very loose and not bound to any system. With this script you can fully control the IAP behaivour and forget you ever touched it.
    /// Drag it in the scene and that object will represent a IAP product and when you click on it it will buy it.
    /// Use IAPProductIndex to set what product to use
    /// displayText will set the displayed name of the IAP Item
    /// priceText will display the price
    /// </summary>
    public class vg_IAPProductButton : MonoBehaviour, IPointerClickHandler
    {
        #region Variables
        // Index of product in the IAP manager's product list
        public int IAPProductIndex;

        // IAPS system text labels
        [Space]
        public Text readableNameText;
        public Text priceText;

        /// <summary>
        /// Marks a purchase started by this button. It blocks repeat clicks until a result arrives
        /// and filters manager events down to this button's purchases.
        /// </summary>
        private bool onClick;
        #endregion

        #region UnityEvent variables
        /// <summary>
        /// Unity Events for a purchased or failed product of this button
        /// </summary> 
        [Space]
        public OnProductPurchaseEvent onPurchase = new OnProductPurchaseEvent();
        public OnFailPurchaseProductEvent onFailPurchase = new OnFailPurchaseProductEvent();
        #endregion

        /// <summary>
        /// Product of this button, or null when it is not available
        /// </summary>
        public vg_IAPManagers.IAPProduct IAPProduct
        {
            get
            {
                if (Singleton<vg_IAPManagers>.instance == null)
                {
                    return null;
                }

                // Only the upper bound is checked, so IAPProductIndex must be non-negative.
                if (Singleton<vg_IAPManagers>.instance.products.Count <= IAPProductIndex)
                {
                    return null;
                }

                return Singleton<vg_IAPManagers>.instance.products[IAPProductIndex];
            }
        }

        /// <summary>
        /// Registers the IAP listeners and shows the product name and price.
        /// </summary>
        protected virtual void Awake()
        {
            var IAPManager = Singleton<vg_IAPManagers>.instance;

            // Without a manager or a valid product, no listeners are registered and the button
            // never receives results.
            if (IAPManager == null || IAPProduct == null)
            {
                return;
            }

            // Set IAP listeners for UnityEvent
            IAPManager.onPurchase.AddListener(OnProductPurchase);
            IAPManager.onFailPurchase.AddListener(OnFailPurchaseProduct);
            // An unrecognized purchase has no product to match, so it resets every listening
            // button.
            IAPManager.onUnrecognizedPurchase.AddListener((string errorMessage, string productID) => onClick = false);

            // Store Billing UI
            if (readableNameText != null)
            {
                readableNameText.text = IAPProduct.readableName;
            }
            if (priceText != null)
            {
                // Shows the configured float in the current culture, not a price from the store.
                priceText.text = IAPProduct.price.ToString();
            }
        }

        /// <summary>
        /// IPointerClickHandler - buys the product if it is available
        /// </summary>
        /// <param name="eventData">PointerEventData</param>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IAPProduct != null && !onClick)
            {
                // Set before BuyProduct, because a failure can call back synchronously and must
                // find onClick true.
                onClick = true;

                // Purchase product
                Singleton<vg_IAPManagers>.instance.BuyProduct(IAPProduct);
            }
        }

        #region Product callbacks  
        /// <summary>
        /// Do in the child class what ever you want when product has been purchased
        /// </summary>
        /// <param name="product">Product</param>
        protected void OnProductPurchase(vg_IAPManagers.IAPProduct product)
        {
            // Compared by reference to the manager's list entry. The ProductPurchase hook also
            // runs for grants this button did not start, such as restores. The onPurchase event
            // fires only for its own clicks.
            if (IAPProduct == product)
            {
                if (onPurchase != null && onClick)
                {
                    onPurchase.Invoke(product);
                }

                ProductPurchase(product);
                onClick = false;
            }
        }

        /// <summary>
        ///  Do in the child class what ever you want when product has failed
        /// </summary>
        /// <param name="errorMessage">Error message</param>
        protected void OnFailPurchaseProduct(string errorMessage, vg_IAPManagers.IAPProduct product)
        {
            // Failures are forwarded only for purchases this button started.
            if (IAPProduct == product && onClick)
            {
                if (onFailPurchase != null)
                {
                    onFailPurchase.Invoke(errorMessage, product);
                }

                FailPurchaseProduct(errorMessage, product);
                onClick = false;
            }
        }

        /// <summary>
        /// Empty hooks for subclasses. They run after the matching UnityEvent.
        /// </summary>
        protected virtual void ProductPurchase(vg_IAPManagers.IAPProduct product) {}
        protected virtual void FailPurchaseProduct(string errorMessage, vg_IAPManagers.IAPProduct product) {}
        #endregion
    }
}
