using birthData_Lordenex.Models;

namespace birthData_Lordenex.Interfaces
{
    /// <summary>
    /// This interface is used to asking question and payment for asking question.
    /// </summary>
    public interface IPayment
    {
        /// <summary>
        /// Both the question and the payment details go in one call, so the question travels with
        /// its payment.
        /// </summary>
        void payemntviaRazorPay(clsAskQuestion qustion, clsPayment payment);
    }
}
