// Stand-in for the Phoenix channels client (PhoenixSharp): a Phoenix socket speaking the JSON
// message protocol (topic, event, payload, ref; replies as phx_reply with status and response)
// over the websocket that the factory builds. What the websocket's threads receive is handed to the game at a frame's start
// (Engine.FrameStart), in the order it came, after the frame has waited for the replies to the pushes sent before it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Phoenix
{
    public sealed class Socket
    {
        public enum State { Closed, Connecting, Open, Closing }

        public sealed class Options
        {
            public ILogger logger;
            public TimeSpan timeout = TimeSpan.FromSeconds(10);
        }

        public Action OnOpen;
        public Action<ushort, string> OnClose;
        public Action<Message> OnMessage;
        public Action<string> OnError;

        public State state { get; private set; }

        internal readonly Options options;
        private readonly IWebsocketFactory m_factory;
        private IWebsocket m_websocket;
        private readonly List<Channel> m_channels = new List<Channel>();
        private readonly Dictionary<string, Push> m_pending = new Dictionary<string, Push>();
        private readonly List<string> m_sendBuffer = new List<string>();
        private int m_ref;

        // One lock for every socket: what is received (s_received) and the pushes waiting for their replies.
        private static readonly object s_lock = new object();
        /// <summary>
        /// The messages of every socket go into this one list, so they are handed on in the order
        /// they arrived, across sockets.
        /// </summary>
        private static readonly List<KeyValuePair<Socket, Message>> s_received = new List<KeyValuePair<Socket, Message>>();
        private static readonly List<Socket> s_sockets = new List<Socket>();

        static Socket()
        {
            UnityEngine.Engine.FrameStart.Add(HandOnReceived);
        }

        public Socket(IWebsocketFactory factory, Options options)
        {
            m_factory = factory;
            this.options = options ?? new Options();
            state = State.Closed;
        }

        /// <summary>
        /// Opens url + "/websocket" with the parameters as its query.
        /// </summary>
        public void Connect(string url, Dictionary<string, string> parameters = null)
        {
            var query = parameters == null ? string.Empty
                : "?" + string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? string.Empty)));
            state = State.Connecting;
            lock (s_lock) s_sockets.Add(this);
            m_websocket = m_factory.Build(new WebsocketConfiguration
            {
                uri = new Uri(url.TrimEnd('/') + "/websocket" + query),
                onOpenCallback = ws => OnWebsocketOpen(),
                onCloseCallback = (ws, code, reason) => OnWebsocketClose(code, reason),
                onErrorCallback = (ws, message) => { if (OnError != null) OnError(message); },
                onMessageCallback = (ws, data) => OnWebsocketMessage(data),
            });
            m_websocket.Connect();
        }

        public void Disconnect()
        {
            if (m_websocket == null) return;
            state = State.Closing;
            m_websocket.Close();
        }

        public Channel MakeChannel(string topic)
        {
            var channel = new Channel(this, topic);
            lock (s_lock) m_channels.Add(channel);
            return channel;
        }

        internal void Remove(Channel channel)
        {
            lock (s_lock) m_channels.Remove(channel);
        }

        internal void Send(Push push)
        {
            string text;
            lock (s_lock)
            {
                push.@ref = (++m_ref).ToString();
                // Every push gets the same timeout, the socket's Options value, which is 10
                // seconds unless set.
                push.deadline = DateTime.UtcNow + options.timeout;
                m_pending[push.@ref] = push;
                text = new JObject
                {
                    { "topic", push.channel.topic },
                    { "event", push.@event },
                    { "payload", push.payload == null ? new JObject() : JObject.FromObject(push.payload) },
                    { "ref", push.@ref },
                }.ToString(Newtonsoft.Json.Formatting.None);
                // Before the websocket opens, the text is kept and only sent on open, without
                // being logged; its deadline still counts from now.
                if (state != State.Open)
                {
                    m_sendBuffer.Add(text);
                    return;
                }
            }
            Log("push", text);
            m_websocket.Send(text);
        }

        internal void Forget(Push push)
        {
            lock (s_lock) if (push.@ref != null) m_pending.Remove(push.@ref);
        }

        private void OnWebsocketOpen()
        {
            List<string> buffered;
            lock (s_lock)
            {
                state = State.Open;
                buffered = new List<string>(m_sendBuffer);
                m_sendBuffer.Clear();
            }
            foreach (var text in buffered) m_websocket.Send(text);
            if (OnOpen != null) OnOpen();
        }

        private void OnWebsocketClose(ushort code, string reason)
        {
            Channel[] channels;
            lock (s_lock)
            {
                state = State.Closed;
                channels = m_channels.ToArray();
                Monitor.PulseAll(s_lock);
            }
            foreach (var channel in channels) channel.OnSocketClosed();
            if (OnClose != null) OnClose(code, reason);
        }

        // On the websocket's thread: kept for the next frame's start; a reply marks its push answered.
        private void OnWebsocketMessage(string data)
        {
            Log("receive", data);
            var json = JObject.Parse(data);
            var message = new Message
            {
                topic = (string)json["topic"],
                @event = (string)json["event"],
                payload = json["payload"] as JObject,
                @ref = (string)json["ref"],
            };
            lock (s_lock)
            {
                Push push;
                if (message.@event == "phx_reply" && message.@ref != null && m_pending.TryGetValue(message.@ref, out push)) push.answered = true;
                s_received.Add(new KeyValuePair<Socket, Message>(this, message));
                // Wakes HandOnReceived if it is waiting, so it checks again whether any reply is
                // still missing.
                Monitor.PulseAll(s_lock);
            }
        }

        // At a frame's start: waits until each push sent on an open socket has its reply or has passed its timeout, then hands
        // on what came, in order, and the timeouts.
        private static void HandOnReceived()
        {
            KeyValuePair<Socket, Message>[] received;
            Push[] late;
            lock (s_lock)
            {
                for (;;)
                {
                    // The game's frame waits here, sleeping until the earliest deadline and
                    // checking again after each wake, for the replies to pushes of open sockets
                    // only. A server that never answers holds the frame for the full timeout, 10 s
                    // by default.
                    var waiting = s_sockets.Where(x => x.state == State.Open).SelectMany(x => x.m_pending.Values).Where(x => !x.answered && x.deadline > DateTime.UtcNow).ToArray();
                    if (waiting.Length == 0) break;
                    Monitor.Wait(s_lock, TimeSpan.FromTicks(Math.Max(1, (waiting.Min(x => x.deadline) - DateTime.UtcNow).Ticks)));
                }
                received = s_received.ToArray();
                s_received.Clear();
                late = s_sockets.SelectMany(x => x.m_pending.Values).Where(x => !x.answered && x.deadline <= DateTime.UtcNow).ToArray();
                // A closed socket stays in the list while pushes are pending, so their timeouts
                // are still handed on.
                s_sockets.RemoveAll(x => x.state == State.Closed && x.m_pending.Count == 0);
            }
            // What a socket received before the game closed it is dropped: a client hands it on as it comes, before the close.
            foreach (var pair in received) if (pair.Key.state == State.Open) pair.Key.HandOn(pair.Value);
            foreach (var push in late) push.Deliver(new Reply { replyStatus = Reply.Status.Timeout });
        }

        private void HandOn(Message message)
        {
            if (message.@event == "phx_reply")
            {
                Push push;
                lock (s_lock)
                {
                    // A reply whose push has already timed out, or whose ref is unknown, reaches
                    // no push but still goes to OnMessage.
                    if (message.@ref == null || !m_pending.TryGetValue(message.@ref, out push)) push = null;
                    else m_pending.Remove(message.@ref);
                }
                if (push != null)
                {
                    var status = (string)message.payload["status"];
                    push.Deliver(new Reply
                    {
                        replyStatus = status == "ok" ? Reply.Status.Ok : Reply.Status.Error,
                        response = message.payload["response"] as JObject,
                    });
                }
            }
            else
            {
                Channel[] channels;
                lock (s_lock) channels = m_channels.Where(c => c.topic == message.topic).ToArray();
                foreach (var channel in channels) channel.Trigger(message);
            }
            if (OnMessage != null) OnMessage(message);
        }

        private void Log(string source, string text)
        {
            if (options.logger != null) options.logger.Log(LogLevel.Trace, source, text);
        }
    }
}
