/*
 * Stand-in for the mall's SMTP server: a receiver on 127.0.0.1 built on netDumbster that prints
 * each message it gets (from, to, subject, body).
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using MimeKit;
using netDumbster.smtp;

namespace Stubs
{
    public static class SmtpStub
    {
        public const int DefaultPort = 2525;

        public static SimpleSmtpServer Start(int port = DefaultPort)
        {
            var server = Configuration.Configure().WithAddress(IPAddress.Loopback).WithPort(port).Build();
            server.MessageReceived += (sender, args) =>
            {
                var message = Read(args.Message);
                Console.WriteLine($"SMTP: from {message.From} to {message.To}: {message.Subject}{Environment.NewLine}{message.HtmlBody}{Environment.NewLine}");
            };
            return server;
        }

        /// <summary>
        /// The message as it was sent: the dots SMTP doubles at line starts made single again, its
        /// headers and body decoded.
        /// </summary>
        public static MimeMessage Read(SmtpMessage message)
        {
            return MimeMessage.Load(new MemoryStream(Encoding.UTF8.GetBytes(message.Data.Replace("\n..", "\n."))));
        }
    }
}
