/*
 * Email message whose recipient and attachment lists are copied at construction, so later changes
 * to the passed sequences don't reach it.
 */
using System.Collections.Generic;
using System.Linq;

namespace EmailService
{
    public class Message
    {
        public Message(IEnumerable<string> to, string subject, string content, string from, IEnumerable<string> attachments)
        {
            To = to.ToList();
            Subject = subject;
            Content = content;
            From = from;
            // Null attachments become an empty list, while null recipients throw in ToList.
            Attachments = attachments?.ToList() ?? new List<string>();
        }

        public List<string> To { get; }
        public string Subject { get; }
        public string Content { get; }
        public string From { get; }

        /// <summary>Paths of the files sent with the message.</summary>
        public List<string> Attachments { get; }
    }
}
