// Stand-in for UnityEngine.Purchasing (Unity IAP), the billing service. There is no store here:
// every purchase answers unpaid (OnPurchaseFailed, PaymentDeclined). Only a test's own call to
// UnityPurchasing.PayNext makes the next purchase paid; nothing in the program calls it.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { PaymentDeclined, ProductUnavailable }

    public class Product
    {
        public string id;       // the store's product id
        public string payload;  // what the buyer handed to InitiatePurchase
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller);
        PurchaseProcessingResult ProcessPurchase(Product product);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId, string payload);
    }

    public class ConfigurationBuilder
    {
        internal List<string> m_listProduct = new List<string>();

        public void AddProduct(string id, ProductType type)
        {
            m_listProduct.Add(id);
        }
    }

    public static class UnityPurchasing
    {
        private static bool m_bPayNext = false;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            listener.OnInitialized(new Store(listener, builder.m_listProduct));
        }

        // For tests only: the next purchase is paid.
        public static void PayNext()
        {
            m_bPayNext = true;
        }

        private class Store : IStoreController
        {
            private IStoreListener m_pListener;
            private List<string> m_listProduct;

            public Store(IStoreListener listener, List<string> products)
            {
                m_pListener = listener;
                m_listProduct = products;
            }

            public void InitiatePurchase(string productId, string payload)
            {
                Product product = new Product();
                product.id = productId;
                product.payload = payload;

                if (!m_listProduct.Contains(productId))
                {
                    Debug.Log("store: no product " + productId);
                    m_pListener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    return;
                }

                bool bPaid = m_bPayNext;
                m_bPayNext = false;
                Debug.Log("store: purchase " + productId + (bPaid ? " paid" : " unpaid"));
                if (bPaid)
                    m_pListener.ProcessPurchase(product);
                else
                    m_pListener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
