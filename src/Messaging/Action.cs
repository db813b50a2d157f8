using System.Collections.Generic;
using Messaging;

namespace Messaging
{
    /// <summary>
    /// Message passed between plugins
    /// </summary>
    public class Message
    {
        /// <summary>
        /// Command name
        /// </summary>
        public string Command;
        /// <summary>
        /// List of arguments
        /// </summary>
        public object[] Arguments;
        /// <summary>
        /// Sender of the message
        /// </summary>
        public object Sender;
        /// <summary>
        /// Name of the receiver
        /// </summary>
        public string Target;
        public bool IsRequest;
        public bool IsBroadcast;
        public bool IsReply;

        /// <summary>
        /// IsReply stays false in this constructor; only the sender-only constructor creates
        /// replies.
        /// </summary>
        public Message(object sender, string target, string command, bool isRequest, bool isBroadcast, params object[] arguments)
        {
            Command = command;
            Arguments = arguments;
            Sender = sender;
            IsRequest = isRequest;
            IsBroadcast = isBroadcast;
            Target = target;
        }

        /// <summary>
        /// Builds an empty reply: no command or target, not a request or broadcast, and Arguments
        /// left null.
        /// </summary>
        public Message(object sender)
        {
            Command = "";
            Sender = sender;
            IsRequest = false;
            IsBroadcast = false;
            Target = "";
            IsReply = true;
        }
    }
}

namespace Support
{
    /// <summary>
    /// Call request
    /// </summary>
    public class CallRequest
    {
        /// <summary>
        /// Message carried by the request
        /// </summary>
        public Message Payload;
        /// <summary>
        /// List of arguments
        /// </summary>
        public object[] Arguments;
        /// <summary>
        /// Name of operation
        /// </summary>
        public string Operation = "";
        /// <summary>
        /// Name of target
        /// </summary>
        public string Target = "";
        /// <summary>
        /// Name of source
        /// </summary>
        public string Source = "";
    }
}
