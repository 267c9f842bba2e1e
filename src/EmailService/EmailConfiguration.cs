/*
 * SMTP server host and port that EmailSender connects to.
 */
namespace EmailService
{
    public class EmailConfiguration
    {
        public string Host { get; set; }
        public int Port { get; set; }
    }
}
