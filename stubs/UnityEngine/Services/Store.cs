// Stand-in for the engine's in-app purchase service (UnityEngine.Purchasing): no billing. It answers
// unpaid, so every purchase fails, unless a test sets Store.Pays.
namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public interface IStoreListener
    {
        void OnPurchased(string productId);

        void OnPurchaseFailed(string productId, PurchaseFailureReason reason);
    }

    public static class Store
    {
        private static IStoreListener mListener;

        /// <summary>Test hook: while true, purchases are paid and succeed. False by default.</summary>
        public static bool Pays;

        public static void Initialize(IStoreListener listener)
        {
            mListener = listener;
        }

        public static void Purchase(string productId)
        {
            Debug.Log("Store stand-in: " + productId + (Pays ? " paid" : " not paid"));
            if (Pays)
            {
                mListener.OnPurchased(productId);
            }
            else
            {
                mListener.OnPurchaseFailed(productId, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
