/*
 * Builds a MIME message from a Message, with an HTML body and file attachments added by path. It
 * then opens a new SMTP connection for each call, sends the message and disconnects.
 */
using System.Linq;
using System.Threading.Tasks;
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;

namespace EmailService
{
    /// <summary>
    /// Sends a message as HTML over SMTP to the server the configuration names.
    /// </summary>
    public class EmailSender : IEmailSender
    {
        private readonly EmailConfiguration _emailConfiguration;

        public EmailSender(EmailConfiguration emailConfiguration)
        {
            _emailConfiguration = emailConfiguration;
        }

        public async Task SendEmailAsync(Message message)
        {
            var builder = new BodyBuilder { HtmlBody = message.Content };
            // MimeKit reads each file when it is added, so a missing file fails the send before
            // any connection opens.
            message.Attachments.ForEach(path => builder.Attachments.Add(path));

            var mimeMessage = new MimeMessage
            {
                Subject = message.Subject,
                Body = builder.ToMessageBody()
            };
            mimeMessage.From.Add(MailboxAddress.Parse(message.From));
            mimeMessage.To.AddRange(message.To.Select(MailboxAddress.Parse));

            using var client = new SmtpClient();
            // Auto lets MailKit pick TLS from the port and uses STARTTLS when the server offers
            // it. The client never authenticates.
            await client.ConnectAsync(_emailConfiguration.Host, _emailConfiguration.Port, SecureSocketOptions.Auto);
            await client.SendAsync(mimeMessage);
            await client.DisconnectAsync(true);
        }
    }
}
