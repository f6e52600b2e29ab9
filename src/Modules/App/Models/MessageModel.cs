/*
 * Holds the message list, which is null until Initialize creates an empty one and null again after
 * Release, so readers must check for null outside that span.
 */
using System.Collections.Generic;
using Modules.App.Domain;

namespace Modules.App.Models
{
    public class MessageModel
    {
        private List<Message> _messages;

        public MessageModel()
        {
        }

        public List<Message> Messages
        {
            get { return _messages; }
            set { _messages = value; }
        }

        public void Initialize()
        {
            Messages = new List<Message>();
        }

        public void Release()
        {
            Messages = null;
        }
    }
}
