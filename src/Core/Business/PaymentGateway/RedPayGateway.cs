/*
 * Handles one order's payment with an external service. GetInitialPaymentInfo fills the shared
 * PaymentInfo dictionary with credentials, amount, email, currency and order id for the outgoing
 * request, and ValidatePayment checks the data that comes back. Validation checks the API key,
 * order id and amount in that order, and each one ends validation on failure. It then fetches a
 * transaction report: it logs in with the configured key and password for a bearer token, then
 * posts the transaction number to the report URL. Both HTTP calls go through CallExternalService,
 * which returns the response body as text.
 */
using Core.Business.PaymentGateway.ComplexModels;
using Core.Contracts.PaymentGateway;
using Core.Contracts.Services;
using Core.Models.ApplicationModels;
using CrossCutting.Extensions;
using Microsoft.AspNetCore.Identity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

namespace Core.Business.PaymentGateway
{
    public class RedPayGateway : GenericPaymentMethod
    {
        readonly IOrderService _orderService;

        public RedPayGateway(Dictionary<string, string> settings, Order order, params object[] list)
            : base(settings, order, list)
        {
            // The second extra constructor argument must be an IOrderService; a shorter list or
            // another type throws when the gateway is built.
            _orderService = (IOrderService)list[1];
        }

        public override Dictionary<string, object> GetInitialPaymentInfo()
        {
            // Dictionary.Add throws on an existing key, so PaymentInfo can be filled once per
            // instance; a second call fails at the first key.
            _paymentMethodComplexModel.PaymentInfo.Add("APIKey", _paymentMethodComplexModel.PaymentSettings["APIKey"]);
            _paymentMethodComplexModel.PaymentInfo.Add("Password", _paymentMethodComplexModel.PaymentSettings["Password"]);
            // The total is formatted with the current culture and commas become dots, so 150,50
            // goes out as 150.50, the form RetrieveOrderAmount parses back with en-US.
            _paymentMethodComplexModel.PaymentInfo.Add("Amount", _orderService.GetOrderTotalAmount(_paymentMethodComplexModel.Order).ToString().Replace(",", "."));
            _paymentMethodComplexModel.PaymentInfo.Add("Email", _paymentMethodComplexModel.Order.AppUser.Email);
            _paymentMethodComplexModel.PaymentInfo.Add("Currency", "MXN");
            _paymentMethodComplexModel.PaymentInfo.Add("ReferenceNumber", _paymentMethodComplexModel.Order.Id.ToString());
            return _paymentMethodComplexModel.PaymentInfo;
        }

        public override IGenericPaymentValidationResult ValidatePayment(Dictionary<string, object> paymentData)
        {
            var result = new GenericPaymentValidationResult();

            // These local helpers share result and paymentData; each records an error and returns
            // false on failure, which makes the caller return early.
            bool RetrieveOrderId()
            {
                if (!paymentData.TryGetValue("ReferenceNumber", out object idOrderValue))
                {
                    result.AddError("Reference Number couldn't be retrieved.");
                    return false;
                }
                result.IdOrder = Convert.ToInt32(idOrderValue);
                return true;
            }

            bool RetrieveOrderAmount()
            {
                if (!paymentData.TryGetValue("Amount", out object orderAmountValue))
                {
                    result.AddError("Order amount couldn't be retrieved.");
                    return false;
                }
                // en-US makes the dot the decimal separator whatever the server culture, so
                // "150.50" becomes 150.50m.
                result.OrderAmount = Convert.ToDecimal(orderAmountValue, new CultureInfo("en-US"));
                return true;
            }

            bool ValidateAPIKey()
            {
                if (!paymentData.TryGetValue("APIKey", out object responseApiKeyValue))
                {
                    result.AddError("APIKey couldn't be retrieved.");
                    return false;
                }
                // The returned key must equal the configured one exactly, since string comparison
                // here is ordinal and case-sensitive.
                if ((string)responseApiKeyValue != _paymentMethodComplexModel.PaymentSettings["APIKey"])
                {
                    result.AddError("API Keys don't match.");
                    return false;

                }
                return true;
            }

            bool ValidateResponse()
            {
                if (!paymentData.TryGetValue("ResponseCode", out object responseCodeValue))
                {
                    result.AddError("Response code couldn't be retrieved.");
                    return false;
                }
                if ((string)responseCodeValue != "002")
                {
                    result.AddError("Payment couldn't be completed.");
                    return false;
                }
                return true;
            }

            // The key is checked first, so no order id or amount is read from data whose key
            // doesn't match.
            if (!ValidateAPIKey())
            {
                return result;
            }

            if (!RetrieveOrderId())
            {
                return result;
            }

            if (!RetrieveOrderAmount())
            {
                return result;
            }

            if (!ValidateResponse() && !paymentData.ContainsKey("TransactionNumber"))
            {
                return result;
            }

            // The transaction number is stored as text for the result, while the int form is sent
            // in the report request.
            int transactionNumber = Convert.ToInt32(paymentData["TransactionNumber"]);
            result.IdTransaction = transactionNumber.ToString();
            string paymentInfo = GetPaymentInfo(transactionNumber);
            // Currency is set only when the report parses as a flat string dictionary with a
            // "currency" field, but the raw report text is kept either way.
            if (paymentInfo.TryDeserializeSingle(out Dictionary<string, string> paymentInfoObj))
            {
                result.Currency = paymentInfoObj.TryGetValue("currency", out string currency) ? currency : null;
            }
            result.PaymentInfo = paymentInfo;

            return result;
        }

        /// <summary>
        /// The login reply must be JSON, or JObject.Parse throws; a missing "token" field gives
        /// null and a header of just "Bearer ".
        /// </summary>
        string GetPaymentInfo(int transactionNumber)
        {
            var resultLogin = CallAuthenticationApi();
            var jAuthResponse = JObject.Parse(resultLogin);
            string token = jAuthResponse.Value<string>("token");
            var resultPayment = CallPaymentReportApi(token, transactionNumber);
            return resultPayment;
        }

        string CallAuthenticationApi()
        {
            var apiLoginUrl = _paymentMethodComplexModel.PaymentSettings["ApiTokenUrl"];
            var resultLogin = CallExternalService(new { userName = _paymentMethodComplexModel.PaymentSettings["APIKey"], password = _paymentMethodComplexModel.PaymentSettings["Password"] }.ToJson(), "POST", apiLoginUrl, "application/json");
            return resultLogin;
        }

        public string CallPaymentReportApi(string token, int transactionNumber)
        {
            var apiTransactionUrl = _paymentMethodComplexModel.PaymentSettings["ApiReportUrl"];
            // The report window is today's UTC date as both start and end; "/" in the format is
            // the current culture's date separator. A non-integer CompanyId makes int.Parse throw.
            var resultPayment = CallExternalService(new { CompanyId = int.Parse(_paymentMethodComplexModel.PaymentSettings["CompanyId"]), TransactionNumber = transactionNumber, startDate = DateTime.UtcNow.ToString("yyyy/MM/dd"), endDate = DateTime.UtcNow.ToString("yyyy/MM/dd") }.ToJson(), "POST", apiTransactionUrl, "application/json", new Dictionary<string, string> { { "Authorization", "Bearer " + token } });
            return resultPayment;
        }

        /// <summary>
        /// Error responses still have their body returned as text; only a failure with no response
        /// at all is rethrown.
        /// </summary>
        static string CallExternalService(string content, string method, string url, string contentType, IDictionary<string, string> headers = null)
        {
            var httpWebRequest = WebRequest.Create(url);
            httpWebRequest.Method = method;
            httpWebRequest.ContentType = contentType;

            if (headers != null)
            {
                foreach (var kvp in headers)
                {
                    httpWebRequest.Headers.Add(kvp.Key, kvp.Value);
                }
            }

            // The body is written only for POST, before GetResponse sends the request;
            // ContentLength is the UTF-8 byte count, not the character count.
            if (method.Equals("POST", StringComparison.OrdinalIgnoreCase))
            {
                var dataStream = new UTF8Encoding().GetBytes(content);
                httpWebRequest.ContentLength = dataStream.Length;
                using var requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(dataStream, 0, dataStream.Length);
            }

            string retVal;
            try
            {
                using var webResponse = httpWebRequest.GetResponse();
                using var stream = webResponse.GetResponseStream();
                using var sr = new StreamReader(stream);
                retVal = sr.ReadToEnd();
            }
            catch (WebException ex)
            {
                if (ex.Response == null)
                {
                    throw ex;
                }
                using var stream = ex.Response.GetResponseStream();
                using var sr = new StreamReader(stream);
                retVal = sr.ReadToEnd();
            }
            return retVal;
        }
    }
}
