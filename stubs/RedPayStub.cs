/*
 * Stand-in for RedPay, the payment gateway, which can't be had here: a plain HTTP server on
 * 127.0.0.1 for the two calls RedPayGateway makes. POST /api/token with {userName, password}
 * answers {"token": ...}; POST /api/report with {CompanyId, TransactionNumber, startDate, endDate}
 * and "Authorization: Bearer <token>" answers the transaction's report, built from the request,
 * with its currency. A token it did not hand out is refused with 401.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Stubs
{
    public class RedPayStub : IDisposable
    {
        public const string DefaultUrl = "http://127.0.0.1:5180/";

        private readonly HttpListener _listener = new HttpListener();
        private readonly ConcurrentDictionary<string, string> _tokens = new ConcurrentDictionary<string, string>();

        public RedPayStub(string url = DefaultUrl)
        {
            _listener.Prefixes.Add(url);
        }

        public RedPayStub Start()
        {
            _listener.Start();
            Task.Run(ListenAsync);
            return this;
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private async Task ListenAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }
                Handle(context);
            }
        }

        private void Handle(HttpListenerContext context)
        {
            using var reader = new StreamReader(context.Request.InputStream);
            var request = JObject.Parse(reader.ReadToEnd());

            switch (context.Request.Url.AbsolutePath)
            {
                case "/api/token" when !string.IsNullOrEmpty((string)request["userName"]) && !string.IsNullOrEmpty((string)request["password"]):
                    var token = Guid.NewGuid().ToString("N");
                    _tokens[token] = (string)request["userName"];
                    Answer(context, HttpStatusCode.OK, new JObject { ["token"] = token });
                    break;
                case "/api/report" when _tokens.ContainsKey(context.Request.Headers["Authorization"]?.Replace("Bearer ", "") ?? ""):
                    Console.WriteLine($"RedPay: report of transaction {request["TransactionNumber"]}");
                    Answer(context, HttpStatusCode.OK, new JObject
                    {
                        ["companyId"] = request["CompanyId"],
                        ["transactionNumber"] = request["TransactionNumber"],
                        ["startDate"] = request["startDate"],
                        ["endDate"] = request["endDate"],
                        ["status"] = "Approved",
                        ["currency"] = "MXN"
                    });
                    break;
                default:
                    Answer(context, HttpStatusCode.Unauthorized, new JObject { ["message"] = "Invalid credentials or token" });
                    break;
            }
        }

        private static void Answer(HttpListenerContext context, HttpStatusCode status, JObject body)
        {
            var bytes = Encoding.UTF8.GetBytes(body.ToString());
            context.Response.StatusCode = (int)status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
