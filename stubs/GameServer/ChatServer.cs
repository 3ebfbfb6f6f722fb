// Stand-in for the game's chat server (not part of this source): the Phoenix channels protocol
// that the client's ChatManager speaks over a websocket (/chat/websocket on the game server's
// port). A user joins "control:<user_id>" and gets its room_states, joins "room:<rid>", reads the
// room's log with get:messages and posts with new:message, which every socket in the room gets
// back (the sender before its reply). Logs are kept in memory.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    public class ChatServer
    {
        /// <summary>
        /// The rooms of a user as room_states entries ({rid, unread, timestamp, target {id, type}}).
        /// </summary>
        public Func<int, JsonArray> RoomsOf = userId => new JsonArray();

        private readonly object m_lock = new object();
        private readonly Dictionary<string, List<JsonObject>> m_logs = new Dictionary<string, List<JsonObject>>();
        private readonly List<Client> m_clients = new List<Client>();

        private class Client
        {
            public WebSocket socket;
            public int userId;
            public readonly HashSet<string> topics = new HashSet<string>();
            public readonly SemaphoreSlim sendLock = new SemaphoreSlim(1);
        }

        /// <summary>
        /// Takes over a websocket request and serves it until the client closes.
        /// </summary>
        public void Accept(HttpListenerContext context)
        {
            Task.Run(async () =>
            {
                var client = new Client { socket = (await context.AcceptWebSocketAsync(null)).WebSocket };
                lock (m_lock) m_clients.Add(client);
                try
                {
                    var buffer = new byte[64 * 1024];
                    while (client.socket.State == WebSocketState.Open)
                    {
                        var text = new StringBuilder();
                        WebSocketReceiveResult result;
                        do
                        {
                            result = await client.socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                            text.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                        } while (!result.EndOfMessage);
                        if (result.MessageType == WebSocketMessageType.Close)
                        {
                            await client.socket.CloseAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
                            break;
                        }
                        await Handle(client, (JsonObject)JsonNode.Parse(text.ToString()));
                    }
                }
                catch (WebSocketException)
                {
                }
                lock (m_lock) m_clients.Remove(client);
            });
        }

        private async Task Handle(Client client, JsonObject message)
        {
            string topic = (string)message["topic"];
            string @event = (string)message["event"];
            var payload = message["payload"] as JsonObject ?? new JsonObject();
            JsonObject response = new JsonObject();
            List<Client> receivers = null;
            JsonObject posted = null;
            lock (m_lock)
            {
                switch (@event)
                {
                    case "phx_join":
                        client.topics.Add(topic);
                        if (topic.StartsWith("control:"))
                        {
                            client.userId = int.Parse(topic.Substring("control:".Length));
                            response["room_states"] = RoomsOf(client.userId);
                        }
                        break;
                    case "phx_leave":
                        client.topics.Remove(topic);
                        break;
                    case "get:messages":
                        response["messages"] = new JsonArray(logOf(topic).ConvertAll(x => (JsonNode)x.DeepClone()).ToArray());
                        break;
                    case "new:message":
                        posted = new JsonObject
                        {
                            ["rid"] = topic.Substring("room:".Length),
                            ["uid"] = client.userId.ToString(),
                            ["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                            ["payload"] = payload.DeepClone(),
                        };
                        logOf(topic).Add(posted);
                        receivers = m_clients.FindAll(x => x.topics.Contains(topic));
                        break;
                }
            }
            // As Phoenix's broadcast from the channel: the room's sockets, the sender's too, get the message before the sender's reply.
            if (receivers != null)
            {
                foreach (Client receiver in receivers)
                {
                    await Send(receiver, topic, "new:message", (JsonObject)posted.DeepClone(), null);
                }
            }
            await Send(client, topic, "phx_reply", new JsonObject { ["status"] = "ok", ["response"] = response }, (string)message["ref"]);
        }

        private List<JsonObject> logOf(string topic)
        {
            List<JsonObject> log;
            if (!m_logs.TryGetValue(topic, out log))
            {
                m_logs[topic] = log = new List<JsonObject>();
            }
            return log;
        }

        private static async Task Send(Client client, string topic, string @event, JsonObject payload, string @ref)
        {
            var text = new JsonObject { ["topic"] = topic, ["event"] = @event, ["payload"] = payload, ["ref"] = @ref }.ToJsonString();
            await client.sendLock.WaitAsync();
            try
            {
                await client.socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(text)), WebSocketMessageType.Text, true, CancellationToken.None);
            }
            catch (WebSocketException)
            {
            }
            finally
            {
                client.sendLock.Release();
            }
        }
    }
}
