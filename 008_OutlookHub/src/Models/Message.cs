using System;
using MAPIdotnet;

namespace OutlookHub.Models
{
    /// <summary>
    /// A mail message as the inbox and the details page show it, and whether it is checked in the list.
    /// </summary>
    public class Message
    {
        private readonly IMAPIMessage message;

        public Message(IMAPIMessage message)
        {
            this.message = message;
        }

        public bool ReadFlag
        {
            get { return (message.Flags & EMessageFlags.MSGFLAG_READ) != 0; }
        }

        public string Sender { get { return message.Sender; } }
        public string Subject { get { return message.Subject; } }
        public int Size { get { return message.Size; } }
        public DateTime DeliveryDate { get { return message.LocalDeliveryTime; } }
        public string Body { get { return message.Body; } }
        public bool IsChecked { get; set; }
    }
}
