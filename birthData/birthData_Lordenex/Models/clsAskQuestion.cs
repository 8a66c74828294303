using System;
using System.Collections.Generic;

namespace birthData_Lordenex.Models
{
    /// <summary>A question asked by the user, with the birth details and events it rests on and its payment.</summary>
    public class clsAskQuestion
    {
        public string name { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public int gender { get; set; }
        public DateTime dob { get; set; } = DateTime.Today;
        public TimeSpan tob { get; set; }
        public string place { get; set; }
        public string country { get; set; }
        public string msg { get; set; }
        public string token { get; set; }
        public string uid { get; set; }
        public List<string> lstEvents { get; set; } = new List<string>();
        public List<DateTime> lstEventsdt { get; set; } = new List<DateTime>();
        public double PaidAmount { get; set; }
        public bool PaymentStatus { get; set; }
        public string paymentrefid { get; set; }
        public string orderid { get; set; }
    }

    /// <summary>The payment for a question.</summary>
    public class clsPayment
    {
        public double Amount { get; set; }
    }
}
