/*
 * Holds what a payment gateway works with: its settings, the order, callback URLs and exchanged
 * values. PaymentInfo starts as an empty dictionary, so gateways can add entries without creating
 * it.
 */
using Core.Models.ApplicationModels;
using System.Collections.Generic;

namespace Core.Business.PaymentGateway.ComplexModels
{
    public class PaymentMethodComplexModel
    {
        public Dictionary<string, string> PaymentSettings { get; set; }
        public SortedList<string, object> PostValues { get; set; }
        public string FailUrl { get; set; }
        public string SuccessUrl { get; set; }
        public string WebHook { get; set; }
        public string Host { get; set; }
        public string PaymentUrl { get; set; }
        public Order Order { get; set; }
        public Dictionary<string, object> PaymentInfo { get; set; } = new Dictionary<string, object>();
    }
}
