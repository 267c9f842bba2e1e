/*
 * Starts the stand-ins on 127.0.0.1: RedPay (http://127.0.0.1:5180/) and the SMTP receiver
 * (port 2525), until the process is stopped.
 */
using System;
using System.Threading;

namespace Stubs
{
    public static class Program
    {
        public static void Main()
        {
            using var redPay = new RedPayStub().Start();
            using var smtp = SmtpStub.Start();
            Console.WriteLine($"RedPay stand-in on {RedPayStub.DefaultUrl}, SMTP stand-in on 127.0.0.1:{SmtpStub.DefaultPort}. Ctrl+C stops them.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
