// Stand-in for Razorpay's Android checkout (a billing service that can't be had here): it answers unpaid
// (the user cancelled) unless a test's own call to PayNext made the next checkout paid.
using System.Collections.Generic;

namespace Com.Razorpay
{
    public interface IPaymentResultListener
    {
        void OnPaymentSuccess(string razorpayPaymentID);
        void OnPaymentError(int code, string response);
    }

    public class Checkout
    {
        static string nextPayment;

        /// <summary>For tests only: the next checkout is paid, with this payment id.</summary>
        public static void PayNext(string paymentId) => nextPayment = paymentId;

        /// <summary>The options of every checkout opened, in order.</summary>
        public static List<IDictionary<string, object>> Opened { get; } = new List<IDictionary<string, object>>();

        public string KeyID { get; private set; }

        public void SetKeyID(string keyId) => KeyID = keyId;

        public void Open(Android.App.Activity activity, IDictionary<string, object> options)
        {
            lock (Opened) Opened.Add(options);
            var listener = (IPaymentResultListener)activity;
            string paid = nextPayment;
            nextPayment = null;
            System.Console.WriteLine("[checkout] " + (paid == null ? "cancelled" : "paid " + paid));
            if (paid == null)
                listener.OnPaymentError(0, "Payment cancelled by user");
            else
                listener.OnPaymentSuccess(paid);
        }
    }
}
