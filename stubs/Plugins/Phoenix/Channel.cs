// Stand-in for the Phoenix channels client (PhoenixSharp): one topic on a socket, joined with
// phx_join, left with phx_leave, with handlers for the events that the server sends on it.
using System;
using System.Collections.Generic;

namespace Phoenix
{
    public sealed class Channel
    {
        public enum State { Closed, Errored, Joined, Joining, Leaving }

        public readonly string topic;
        public State state { get; private set; }

        private readonly Socket m_socket;
        private readonly Dictionary<string, List<Action<Message>>> m_bindings = new Dictionary<string, List<Action<Message>>>();

        internal Channel(Socket socket, string topic)
        {
            m_socket = socket;
            this.topic = topic;
            state = State.Closed;
        }

        public bool canPush
        {
            get { return m_socket.state == Socket.State.Open && state == State.Joined; }
        }

        public Push Join(Dictionary<string, object> parameters = null)
        {
            state = State.Joining;
            var push = new Push(this, "phx_join", parameters);
            push.Receive(Reply.Status.Ok, reply => state = State.Joined)
                .Receive(Reply.Status.Error, reply => state = State.Errored)
                .Receive(Reply.Status.Timeout, reply => state = State.Errored);
            push.Send(m_socket);
            return push;
        }

        public Push Push(string @event, Dictionary<string, object> payload = null)
        {
            var push = new Push(this, @event, payload);
            push.Send(m_socket);
            return push;
        }

        public Push Leave()
        {
            state = State.Leaving;
            var push = new Push(this, "phx_leave", null);
            push.Send(m_socket);
            // The channel is closed and removed as soon as phx_leave is sent, without waiting for
            // the server's reply as the Phoenix client does.
            state = State.Closed;
            m_socket.Remove(this);
            return push;
        }

        public void On(string @event, Action<Message> callback)
        {
            lock (m_bindings)
            {
                List<Action<Message>> list;
                if (!m_bindings.TryGetValue(@event, out list)) m_bindings[@event] = list = new List<Action<Message>>();
                list.Add(callback);
            }
        }

        public void Off(string @event)
        {
            lock (m_bindings) m_bindings.Remove(@event);
        }

        internal void Trigger(Message message)
        {
            Action<Message>[] callbacks;
            lock (m_bindings)
            {
                List<Action<Message>> list;
                if (message.@event == null || !m_bindings.TryGetValue(message.@event, out list)) return;
                callbacks = list.ToArray();
            }
            foreach (var callback in callbacks) callback(message);
        }

        internal void OnSocketClosed()
        {
            // Only marks the channel as errored; nothing here rejoins it when the socket opens
            // again, as the Phoenix client's rejoin timer does.
            if (state == State.Joined || state == State.Joining) state = State.Errored;
        }
    }
}
