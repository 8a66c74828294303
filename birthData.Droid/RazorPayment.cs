using System.Collections.Generic;
using birthData.Droid;
using birthData_Lordenex.Interfaces;
using birthData_Lordenex.Models;
using Com.Razorpay;
using Plugin.CurrentActivity;
using Xamarin.Forms;

[assembly: Dependency(typeof(RazorPayment))]
namespace birthData.Droid
{
    /// <summary>
    /// Pays for a question through Razorpay's checkout. The question is handed to MainActivity first, whose
    /// payment callbacks then send it (MainActivity.askQuestion).
    /// </summary>
    class RazorPayment : IPayment
    {
        public void payemntviaRazorPay(clsAskQuestion qustion, clsPayment payment)
        {
            var activity = (MainActivity)CrossCurrentActivity.Current.Activity;
            activity.question = qustion;
            var checkout = new Checkout();
            checkout.SetKeyID("YOUR_RAZORPAY_KEY");
            checkout.Open(activity, new Dictionary<string, object>
            {
                { "name", "birthData" },
                { "description", "Ask a Question" },
                { "currency", "INR" },
                { "amount", (int)(payment.Amount * 100) },
                { "prefill.email", qustion.email },
                { "prefill.contact", qustion.phone },
            });
        }
    }
}
