// Stand-in for the game's server (not part of this source): answers on 127.0.0.1 the APIs the
// client's messages post (POST /<endpoint>, a JSON object; the answer is a JSON object whose
// "status_code" is the client's Network.StatusCode, 0 for success, beside the message's data).
// State is kept in memory and built from the requests; the starting club and the master data come
// from the files under data/.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    public partial class Server
    {
        // Network.StatusCode values the stand-in answers with.
        public const int SUCCESS = 0;
        public const int REQUIREMENTS = 34;
        public const int INVALID_REQUEST_PARAMETER = 1061;
        public const int USER_NOT_FOUND = 1114;

        private readonly HttpListener m_listener = new HttpListener();
        private readonly string m_dataDir;
        private readonly object m_lock = new object();
        private readonly Dictionary<string, JsonObject> m_usersByUuid = new Dictionary<string, JsonObject>();
        private readonly Dictionary<string, JsonObject> m_usersBySession = new Dictionary<string, JsonObject>();
        private int m_nextUserId = 1;
        private long m_nextFootballerId = 1;

        // The answers of the parts' endpoints for a known user (user, request -> answer); each part's
        // file beside this one adds its own in its register method.
        private readonly Dictionary<string, Func<JsonObject, JsonObject, JsonObject>> m_endpoints = new Dictionary<string, Func<JsonObject, JsonObject, JsonObject>>();

        public int Port { get; private set; }

        public Server(int port, string dataDir)
        {
            Port = port;
            m_dataDir = dataDir;
            m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            registerScreens();
            registerMenus();
            registerMatch();
            registerCareer();
            registerMiniGames();
            registerSocial();
            registerArena();
            registerPlatform();
            registerGuild();
            registerExchanges();
            registerGuildCup();
            registerCupHelpers();
        }

        partial void registerScreens();
        partial void registerMenus();
        partial void registerMatch();
        partial void registerCareer();
        partial void registerMiniGames();
        partial void registerSocial();
        partial void registerArena();
        partial void registerPlatform();
        partial void registerGuild();
        partial void registerExchanges();
        partial void registerGuildCup();
        partial void registerCupHelpers();

        public void Start()
        {
            m_listener.Start();
            new Thread(loop) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            m_listener.Stop();
        }

        /// <summary>
        /// What a restart of the server does to the log-ins: every session is forgotten, and what is
        /// sent with one is refused (the users stay).
        /// </summary>
        public void ForgetSessions()
        {
            lock (m_lock)
                m_usersBySession.Clear();
        }

        private void loop()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = m_listener.GetContext(); }
                catch (Exception) { return; }
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string endpoint = context.Request.Url.AbsolutePath.Trim('/');
                if (endpoint == "chat/websocket" && context.Request.IsWebSocketRequest) { m_chat.Accept(context); continue; }
                if (endpoint == "master/" + PackName)
                {
                    serveBytes(context, masterPack());
                    continue;
                }
                if (endpoint.StartsWith("resources/"))
                {
                    // An asset bundle the client downloads (data/master/assetbundles*.csv lists them): the
                    // art is not here, so each is a blank bundle, the format's signature and its path, which
                    // the engine stand-in opens as an empty bundle.
                    serveBytes(context, Encoding.UTF8.GetBytes("UnityFS\0" + endpoint));
                    continue;
                }
                JsonObject request = (string.IsNullOrEmpty(body) ? null : JsonNode.Parse(body) as JsonObject) ?? new JsonObject();
                JsonObject answer = Answer(endpoint, request, context.Request.Headers["Uuid"]);
                Console.WriteLine("[GameServer] " + endpoint + " -> " + answer["status_code"]);
                byte[] bytes = Encoding.UTF8.GetBytes(answer.ToJsonString());
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static void serveBytes(HttpListenerContext context, byte[] bytes)
        {
            context.Response.ContentType = "application/zip";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// The answer to one call of an endpoint.
        /// </summary>
        public JsonObject Answer(string endpoint, JsonObject request, string uuid)
        {
            lock (m_lock)
            {
                return answer(endpoint, request, uuid);
            }
        }

        private JsonObject answer(string endpoint, JsonObject request, string uuid)
        {
            JsonObject user = null;
            string session = (string)request["session_id"];
            if (session != null)
                m_usersBySession.TryGetValue(session, out user);
            // Before its first log-in (during the initial registration) a device is known by its id.
            if (user == null && session == null && uuid != null)
                m_usersByUuid.TryGetValue(uuid, out user);
            switch (endpoint)
            {
                case "get_application_status":
                    return ok(readData("application_status.json"));
                case "get_master_versions":
                    return ok(masterVersions());
                case "get_master_packs":
                    return ok(masterPacks());
                case "sign_up":
                    return signUp(request, uuid);
                case "login":
                    return login((string)request["uuid"] ?? uuid);
            }
            if (user == null)
                return status(USER_NOT_FOUND);
            switch (endpoint)
            {
                case "get_user":
                    return ok(new JsonObject { ["other_user"] = user["user"].DeepClone() });
                case "save_user":
                    return saveUser(user, request);
                case "get_badge":
                    JsonObject badge = request["check_masters"] != null ? masterVersions() : new JsonObject();
                    badge["user_badges"] = userBadges(user);
                    return ok(badge);
                case "get_user_team":
                    // with the cup the club is entered in (none: 0); another club's (user_id) main team, as its club information shows it
                    JsonObject owner = request["user_id"] == null ? user : socialUser((int)request["user_id"]);
                    if (owner == null)
                        return status(USER_NOT_FOUND);
                    JsonObject entered = list(owner, "current_cups").Cast<JsonObject>().FirstOrDefault();
                    return ok(new JsonObject
                    {
                        ["user_teams"] = owner == user ? user["user_teams"].DeepClone()
                            : new JsonArray(((JsonArray)owner["user_teams"]).Where(team => (int)team["main_deck_flag"] == 1).Select(team => team.DeepClone()).ToArray()),
                        ["user_footballers"] = owner["user_footballers"].DeepClone(),
                        ["user_formations"] = owner["user_formations"].DeepClone(),
                        ["cup_type"] = (int?)entered?["cup_type"] ?? 0, ["target_schedule_value"] = entered?["target_schedule_value"]?.DeepClone(),
                    });
            }
            Func<JsonObject, JsonObject, JsonObject> handler;
            if (m_endpoints.TryGetValue(endpoint, out handler))
                return handler(user, request);
            return status(REQUIREMENTS);
        }

        private JsonObject signUp(JsonObject request, string uuid)
        {
            string clubName = (string)request["club_name"];
            if (string.IsNullOrEmpty(uuid) || string.IsNullOrEmpty(clubName))
                return status(INVALID_REQUEST_PARAMETER);
            JsonObject start = readData("start.json");
            int userId = m_nextUserId++;
            var userData = withDefaults("UserData", (JsonObject)start["user"]);
            userData["user_id"] = userId;
            userData["invitation_id"] = invitationId(userId);
            foreach (string key in new[] { "club_name", "short_club_name", "hometown_id", "nationality_id" })
                userData[key] = request[key]?.DeepClone() ?? userData[key]?.DeepClone();
            userData["v260_tutorial_status"] = request["v260_tutorial_status"]?.DeepClone();
            int division;
            if (m_newClubDivisions.Remove(uuid, out division))
                userData["division_id"] = division;
            var footballers = new JsonArray();
            foreach (JsonObject item in ((JsonArray)start["user_footballers"]).Cast<JsonObject>())
            {
                JsonObject footballer = withDefaults("OwnedFootballerData", item);
                footballer["id"] = m_nextFootballerId++;
                footballer["user_id"] = userId;
                footballers.Add(footballer);
            }
            var teams = new JsonArray();
            foreach (JsonObject item in ((JsonArray)start["user_teams"]).Cast<JsonObject>())
            {
                JsonObject team = withDefaults("TeamData", item);
                foreach (var slot in item.Where(pair => pair.Key.StartsWith("user_footballer_id")))
                    team[slot.Key] = footballers[(int)slot.Value]["id"].DeepClone();
                teams.Add(team);
            }
            var user = new JsonObject
            {
                ["uuid"] = uuid,
                ["user"] = userData,
                ["user_teams"] = teams,
                ["user_footballers"] = footballers,
                ["user_formations"] = start["user_formations"].DeepClone(),
            };
            m_usersByUuid[uuid] = user;
            foreach (JsonObject stack in ((JsonArray)start["user_item_stacks"] ?? new JsonArray()).Cast<JsonObject>())
                addItem(user, (int)stack["item_id"], (int)stack["cnt"]);
            JsonObject answer = userContent(user);
            var formations = new JsonArray();
            foreach (JsonNode id in (JsonArray)user["user_formations"])
                formations.Add(new JsonObject { ["formation_id"] = id.DeepClone() });
            answer["user_formations"] = formations;
            return ok(answer);
        }

        private JsonObject login(string uuid)
        {
            JsonObject user;
            if (uuid == null || !m_usersByUuid.TryGetValue(uuid, out user))
                return status(USER_NOT_FOUND);
            string session = Guid.NewGuid().ToString("N");
            m_usersBySession[session] = user;
            JsonObject answer = userContent(user);
            answer["session_id"] = session;
            answer["user_formations"] = user["user_formations"].DeepClone();
            answer["entry_cups"] = new JsonArray();
            answer["use_agreement"] = 1;
            answer["limit_level"] = null;
            answer["jwt"] = session;
            onLogin(user, answer);
            return ok(answer);
        }

        // save_user: the fields sent stored on the user's data, which the answer carries (the club information shows it).
        private JsonObject saveUser(JsonObject user, JsonObject request)
        {
            var userData = (JsonObject)user["user"];
            foreach (var pair in request)
            {
                if (pair.Key != "session_id" && pair.Key != "api_version" && pair.Key != "os_type")
                    userData[pair.Key] = pair.Value?.DeepClone();
            }
            return ok(new JsonObject
            {
                ["user"] = userData.DeepClone(),
                ["get_items"] = new JsonArray(),
                ["get_awards"] = new JsonArray(),
                ["user_teams"] = user["user_teams"].DeepClone(),
                ["user_footballers"] = user["user_footballers"].DeepClone(),
            });
        }

        // The user's data as sign-up and log-in answer it.
        private JsonObject userContent(JsonObject user)
        {
            return new JsonObject
            {
                ["user"] = user["user"].DeepClone(),
                ["user_badges"] = withDefaults("UserBadges", new JsonObject()),
                ["user_teams"] = user["user_teams"].DeepClone(),
                ["user_footballers"] = user["user_footballers"].DeepClone(),
                ["today_first_play"] = 1,
            };
        }

        // The master pack the client downloads and unzips into its storage.
        public const string PackName = "master_pack.zip";

        // Each master table is a CSV under data/master named as the client names its file
        // (<table>_o<os>_r<region>_<language>.csv); its version is the one data/master_versions.json
        // gives the table, else 1.
        private IEnumerable<string> masterFiles()
        {
            return Directory.GetFiles(Path.Combine(m_dataDir, "master"), "*.csv").OrderBy(f => f, StringComparer.Ordinal);
        }

        private static string tableName(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            int os = name.LastIndexOf("_o", StringComparison.Ordinal);
            return os < 0 ? name : name.Substring(0, os);
        }

        // get_master_versions: every table with its version ("versions").
        private JsonObject masterVersions()
        {
            JsonObject known = readData("master_versions.json");
            var versions = new JsonArray();
            foreach (string file in masterFiles())
            {
                string table = tableName(file);
                versions.Add(new JsonObject
                {
                    ["data_name"] = table,
                    ["version"] = known[table]?.DeepClone() ?? 1,
                    ["file_url"] = "",
                });
            }
            return new JsonObject
            {
                ["versions"] = versions,
                ["web_view_urls"] = File.ReadAllText(Path.Combine(m_dataDir, "web_view_urls.csv")).Replace("{server}", "http://127.0.0.1:" + Port),
                ["server_time"] = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"),
            };
        }

        // get_master_packs: the versions and the one pack that holds every table.
        private JsonObject masterPacks()
        {
            JsonObject answer = masterVersions();
            answer["packs"] = new JsonArray
            {
                new JsonObject
                {
                    ["file_url"] = "http://127.0.0.1:" + Port + "/master/" + PackName,
                    ["size"] = masterPack().Length,
                },
            };
            answer["assetbundle_dl_size"] = 0;
            return answer;
        }

        // The pack: a zip with one entry <file>.enc a table, the CSV text packed as a MessagePack
        // string (str 16 or str 32).
        private byte[] masterPack()
        {
            var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            {
                foreach (string file in masterFiles())
                {
                    byte[] text = File.ReadAllBytes(file);
                    using (Stream entry = archive.CreateEntry(Path.GetFileNameWithoutExtension(file) + ".enc").Open())
                    {
                        if (text.Length <= ushort.MaxValue)
                            entry.Write(new byte[] { 0xDA, (byte)(text.Length >> 8), (byte)text.Length }, 0, 3);
                        else
                            entry.Write(new byte[] { 0xDB, (byte)(text.Length >> 24), (byte)(text.Length >> 16), (byte)(text.Length >> 8), (byte)text.Length }, 0, 5);
                        entry.Write(text, 0, text.Length);
                    }
                }
            }
            return zip.ToArray();
        }

        /// <summary>
        /// An object of one of the client's data classes: every field it reads (data/objects.json,
        /// a plain default each) overlaid with the given values.
        /// </summary>
        private JsonObject withDefaults(string className, JsonObject values)
        {
            var result = (JsonObject)readData("objects.json")[className];
            foreach (var pair in values)
                result[pair.Key] = pair.Value?.DeepClone();
            return (JsonObject)result.DeepClone();
        }

        private JsonObject readData(string name)
        {
            return (JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(m_dataDir, name)));
        }

        private static JsonObject ok(JsonObject answer)
        {
            answer["status_code"] = SUCCESS;
            return answer;
        }

        private static JsonObject status(int code)
        {
            return new JsonObject { ["status_code"] = code };
        }

        public static void Main(string[] args)
        {
            int port = 0;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port")
                    port = int.Parse(args[i + 1]);
            }
            if (port == 0)
            {
                Console.Error.WriteLine("usage: GameServer --port N");
                Environment.Exit(2);
            }
            var server = new Server(port, Path.Combine(AppContext.BaseDirectory, "data"));
            server.Start();
            Console.WriteLine("[GameServer] listening on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
