// Stand-in for the Phoenix channels client (PhoenixSharp): one sent message waiting for its
// reply (ok, error) or for the socket's timeout (both handed on at a frame's start, Socket.HandOnReceived).
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Phoenix
{
    public sealed class Push
    {
        internal readonly Channel channel;
        internal readonly string @event;
        internal readonly Dictionary<string, object> payload;
        internal string @ref;
        internal DateTime deadline;
        internal bool answered;

        private readonly List<KeyValuePair<Reply.Status, Action<Reply>>> m_hooks = new List<KeyValuePair<Reply.Status, Action<Reply>>>();
        private Reply? m_received;
        private Socket m_socket;

        internal Push(Channel channel, string @event, Dictionary<string, object> payload)
        {
            this.channel = channel;
            this.@event = @event;
            this.payload = payload;
        }

        /// <summary>
        /// Calls callback when the reply has this status, at once if it has already come.
        /// </summary>
        public Push Receive(Reply.Status status, Action<Reply> callback)
        {
            Reply? received;
            lock (m_hooks)
            {
                received = m_received;
                if (received == null) m_hooks.Add(new KeyValuePair<Reply.Status, Action<Reply>>(status, callback));
            }
            if (received != null && received.Value.replyStatus == status) callback(received.Value);
            return this;
        }

        internal void Send(Socket socket)
        {
            m_socket = socket;
            socket.Send(this);
        }

        internal void Deliver(Reply reply)
        {
            KeyValuePair<Reply.Status, Action<Reply>>[] hooks;
            lock (m_hooks)
            {
                // Only the first reply counts, so a reply that comes after the push has already
                // timed out is dropped here.
                if (m_received != null) return;
                m_received = reply;
                hooks = m_hooks.ToArray();
                m_hooks.Clear();
            }
            // A timed-out push leaves the socket's pending table, so a reply that arrives later
            // finds no push to deliver to.
            if (reply.replyStatus == Reply.Status.Timeout) m_socket.Forget(this);
            foreach (var hook in hooks)
            {
                if (hook.Key == reply.replyStatus) hook.Value(reply);
            }
        }
    }

    public struct Reply
    {
        public enum Status { Ok, Error, Timeout }

        public Status replyStatus;
        public JObject response;
    }

    public sealed class Message
    {
        public string topic;
        public string @event;
        public JObject payload;
        public string @ref;
    }
}
