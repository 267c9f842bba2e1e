/*
 * Starts the stand-ins on 127.0.0.1: the SMTP receiver (port 2525), until the process is stopped.
 */
using System;
using System.Threading;

namespace Stubs
{
    public static class Program
    {
        public static void Main()
        {
            using var smtp = SmtpStub.Start();
            Console.WriteLine($"SMTP stand-in on 127.0.0.1:{SmtpStub.DefaultPort}. Ctrl+C stops it.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
