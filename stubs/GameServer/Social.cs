// Stand-in for the game server's social side (not part of this source): friends (search,
// proposals and the lists the friend screen shows), guilds (made, read, saved, their members and
// notices), trades between friends (proposed, replied to, decided or cancelled), teachers and
// disciples and the teachers' cheers, gifts, linked SNS accounts, the arena (a club's class,
// tickets and the opponents drawn for it, other users) and the chat rooms these give. A user's
// friends are kept on its object:
// "social_inviting" and "social_friends", each an object of other user id -> time; guilds in
// m_guilds, a user's own in its data's guild_id.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        // Network.StatusCode values of the social side.
        public const int ALREADY_FRIEND = 1001;
        public const int GUILD_NOT_BELONG = 33;
        public const int GUILD_ALREADY_BELONGS = 128;
        public const int GUILD_NOT_FOUND = 1057;
        public const int TRADE_ALREADY_OTHER_USER = 1108;
        private const int TRADE_FOOTBALLER_NOT_FOUND = 1113; // Network.StatusCode.USER_FOOTBALLER_NOT_FOUND
        // A trade's advance (TRADE_ADVANCE_PROPOSE): proposed, then replied to by the receiver; the proposer then decides.
        private const int TRADE_ADVANCE_PROPOSE = 1;
        private const int TRADE_ADVANCE_REPLY = 2;

        // The arena: a new club's class level and tickets; the opponents drawn at a time.
        private const int ARENA_START_CLASS = 1;
        private const int ARENA_START_TICKETS = 10;
        private const int ARENA_OPPONENTS = 3;
        private const int ARENA_OPPONENT_PC = 1;
        private const int ARENA_DECK_NUM = 101;

        // The trades proposed (Trade, from the proposer's side), alive until decided or cancelled.
        private readonly List<JsonObject> m_trades = new List<JsonObject>();
        private int m_nextTradeId = 1;

        // GuildNoticeType
        private const int NOTICE_ADMISSION = 1;
        private const int NOTICE_MESSAGE_CHANGE = 9;
        private const int NOTICE_STANCE_CHANGE = 10;
        private const int NOTICE_UNIFORM_CHANGE = 11;
        private const int NOTICE_EMBLEM_CHANGE = 12;

        // The guilds by id (Guild), each with its notices under "notices" (newest last) and the guild items it holds under
        // "item_stacks" (GuildItemStack).
        private readonly Dictionary<int, JsonObject> m_guilds = new Dictionary<int, JsonObject>();
        private int m_nextGuildId = 1;

        // The chat server on the same port (/chat/websocket).
        private readonly ChatServer m_chat = new ChatServer();

        // OtherUser.friendship: none, proposing (sent), invited (received), friend.
        private const int FRIENDSHIP_NONE = 0;
        private const int FRIENDSHIP_PROPOSING = 1;
        private const int FRIENDSHIP_INVITED = 2;
        private const int FRIENDSHIP_FRIEND = 3;

        // FriendList.SearchSetting.Type
        private const int SEARCH_INVITATION_ID = 1;
        private const int SEARCH_CLUB_NAME = 2;
        private const int SEARCH_CLUB_LEVEL = 3;
        private const int SEARCH_HOME_TOWN = 4;
        private const int SEARCH_NATIONALITY = 5;

        // The OtherUser fields read from the user's own data (UserData) under the same name.
        private static readonly string[] OTHER_USER_FIELDS =
        {
            "user_id", "division_id", "emblem_item_id", "club_name", "short_club_name", "level",
            "nationality_id", "hometown_id", "club_phrase_id", "nickname_id", "field_uniform_items",
            "keeper_uniform_items", "tutorial_status", "helper_pc_footballer_id", "invitation_id",
            "language_id", "level_supporter_cnt", "played_at", "total_login_day", "guild_id",
            "guild_name", "guild_point", "guild_emblem_guild_item_id", "guild_nationality_id",
        };

        partial void registerSocial()
        {
            m_endpoints["get_friend_candidates"] = getFriendCandidates;
            m_endpoints["get_friendships"] = (user, request) => ok(friendships(user));
            m_endpoints["propose_friendships"] = proposeFriendships;
            m_endpoints["accept_friendship_proposals"] = acceptFriendshipProposals;
            m_endpoints["decline_friendship_proposals"] = (user, request) => dropProposal(user, socialUser((int?)request["user_id"] ?? 0), user);
            m_endpoints["withdraw_friendship_proposals"] = (user, request) => dropProposal(user, user, socialUser((int?)request["user_id"] ?? 0));
            m_endpoints["cancel_friendships"] = cancelFriendships;
            m_endpoints["guild_sign_up"] = guildSignUp;
            m_endpoints["get_guild"] = getGuild;
            m_endpoints["save_guild"] = saveGuild;
            m_endpoints["get_guild_users"] = getGuildUsers;
            m_endpoints["get_guild_notices"] = getGuildNotices;
            m_endpoints["get_trade"] = getTrade;
            m_endpoints["propose_trade"] = proposeTrade;
            m_endpoints["accept_trade"] = acceptTrade;
            m_endpoints["cancel_trade"] = cancelTrade;
            m_endpoints["get_arena_info"] = (user, request) => ok(arenaInfo(user));
            m_endpoints["get_arena_match_opponents"] = getArenaMatchOpponents;
            m_endpoints["select_arena_match_opponent"] = selectArenaMatchOpponent;
            m_endpoints["start_arena_match"] = startArenaMatch;
            m_endpoints["save_arena_match"] = saveArenaMatch;
            m_endpoints["get_chat_member"] = getChatMember;
            m_endpoints["get_friend_chat_rooms"] = (user, request) => ok(new JsonObject
            {
                ["friend_chat_rooms"] = new JsonArray(socialState(user, "social_friends").Select(x => (JsonNode)friendRoom(socialId(user), int.Parse(x.Key))).ToArray()),
            });
            m_endpoints["get_teacher_disciples"] = (user, request) => ok(teacherDisciples(user));
            m_endpoints["get_teacher_candidates"] = getTeacherCandidates;
            m_endpoints["propose_disciples"] = proposeDisciples;
            m_endpoints["cancel_disciples"] = cancelDisciples;
            m_endpoints["cheering"] = cheering;
            m_endpoints["teacher_disciple_spread_result"] = teacherDiscipleSpreadResult;
            m_endpoints["social_user_login_check"] = socialUserLoginCheck;
            m_endpoints["social_login"] = socialLogin;
            m_endpoints["send_gift"] = sendGift;
            m_chat.RoomsOf = id => { lock (m_lock) return chatRooms(socialUser(id)); };
        }

        // Teachers and disciples: a club of up to this level (LIMIT_DISCIPLE_LEVEL) takes a teacher above it; a
        // teacher cheers each disciple once in this many hours, and shares on an SNS (SPREAD_TYPE_*) once in as many.
        private const int LIMIT_DISCIPLE_LEVEL = 30;
        private const int CHEER_HOURS = 24;
        private static readonly string[] SPREAD_TYPES = { null, "facebook", "twitter", "line" };

        // TEACHER_SEARCH_TYPE_*
        private const int TEACHER_SEARCH_CLUB_NAME = 1;
        private const int TEACHER_SEARCH_FRIEND = 2;
        private const int TEACHER_SEARCH_HOMETOWN = 3;
        private const int TEACHER_SEARCH_NATIONAL = 4;
        private const int TEACHER_SEARCH_UNION = 5;

        // get_teacher_disciples (MessageGetTeacherDisciples): the user's teacher ("social_teacher", its id) and the last
        // cheer it had from it ("social_cheering_history"), its disciples (the users whose teacher it is) with the time
        // each may be cheered again ("social_cheer_release"), and when it may share again ("social_spread"); a time never
        // set is null, which the screens read as no wait.
        private JsonObject teacherDisciples(JsonObject user)
        {
            JsonObject teacher = socialUser((int?)user["social_teacher"] ?? 0);
            var students = new JsonArray(studentsOf(user).Select(x => (JsonNode)new JsonObject
            {
                ["other_user"] = otherUserOf(user, x),
                ["cheer_release_time"] = socialState(user, "social_cheer_release")[socialId(x).ToString()]?.DeepClone(),
            }).ToArray());
            var spreadTime = new JsonObject();
            foreach (string type in SPREAD_TYPES.Skip(1))
                spreadTime[type + "_spread_release_time"] = socialState(user, "social_spread")[type]?.DeepClone();
            return new JsonObject
            {
                ["student_users"] = students,
                ["spread_time"] = spreadTime,
                ["teacher_user"] = teacher == null ? null : otherUserOf(user, teacher),
                ["re_studied_time"] = null,
                ["student_count"] = students.Count,
                ["cheering_history"] = user["social_cheering_history"]?.DeepClone(),
                ["student_graduate_count"] = 0,
                ["student_total_count"] = (int?)user["social_student_total"] ?? 0,
            };
        }

        private IEnumerable<JsonObject> studentsOf(JsonObject teacher)
        {
            return m_usersByUuid.Values.Where(x => (int?)x["social_teacher"] == socialId(teacher));
        }

        // get_teacher_candidates: the clubs above the disciples' level that match the search (type, value), at most cnt, each
        // with its disciples' count.
        private JsonObject getTeacherCandidates(JsonObject user, JsonObject request)
        {
            string value = (string)request["value"] ?? "";
            var found = new JsonArray();
            foreach (JsonObject other in m_usersByUuid.Values.Where(x => x != user && ((int?)x["user"]["level"] ?? 0) > LIMIT_DISCIPLE_LEVEL))
            {
                var data = (JsonObject)other["user"];
                bool match;
                switch ((int?)request["type"] ?? 0)
                {
                    case TEACHER_SEARCH_CLUB_NAME: match = ((string)data["club_name"] ?? "").IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0; break;
                    case TEACHER_SEARCH_FRIEND: match = friendshipOf(user, other) == FRIENDSHIP_FRIEND; break;
                    case TEACHER_SEARCH_HOMETOWN: match = data["hometown_id"]?.ToString() == value; break;
                    case TEACHER_SEARCH_NATIONAL: match = data["nationality_id"]?.ToString() == value; break;
                    case TEACHER_SEARCH_UNION: match = guildOf(user) != null && guildOf(other) == guildOf(user); break;
                    default: return status(INVALID_REQUEST_PARAMETER);
                }
                if (match && found.Count < ((int?)request["cnt"] ?? int.MaxValue))
                    found.Add(new JsonObject { ["other_user"] = otherUserOf(user, other), ["student_count"] = studentsOf(other).Count() });
            }
            return ok(new JsonObject { ["teacher_candidates"] = found, ["re_studied_time"] = null });
        }

        // propose_disciples: a club of the disciples' level, with no teacher, becomes the disciple of user_id, a club above it.
        private JsonObject proposeDisciples(JsonObject user, JsonObject request)
        {
            JsonObject teacher = socialUser((int?)request["user_id"] ?? 0);
            if (teacher == null || teacher == user)
                return status(USER_NOT_FOUND);
            if (user["social_teacher"] != null || ((int?)user["user"]["level"] ?? 0) > LIMIT_DISCIPLE_LEVEL || ((int?)teacher["user"]["level"] ?? 0) <= LIMIT_DISCIPLE_LEVEL)
                return status(INVALID_REQUEST_PARAMETER);
            user["social_teacher"] = socialId(teacher);
            teacher["social_student_total"] = ((int?)teacher["social_student_total"] ?? 0) + 1;
            return ok(new JsonObject { ["award_items"] = new JsonArray() });
        }

        // cancel_disciples: a disciple leaves its teacher (user_id), or a teacher lets its disciple (user_id) go.
        private JsonObject cancelDisciples(JsonObject user, JsonObject request)
        {
            JsonObject other = socialUser((int?)request["user_id"] ?? 0);
            JsonObject disciple = other != null && (int?)user["social_teacher"] == socialId(other) ? user
                : other != null && (int?)other["social_teacher"] == socialId(user) ? other : null;
            if (disciple == null)
                return status(USER_NOT_FOUND);
            disciple.Remove("social_teacher");
            return ok(new JsonObject());
        }

        // cheering: a teacher cheers its disciple (user_id), once in CHEER_HOURS; the disciple keeps it as its last cheer.
        private JsonObject cheering(JsonObject user, JsonObject request)
        {
            JsonObject student = socialUser((int?)request["user_id"] ?? 0);
            if (student == null || (int?)student["social_teacher"] != socialId(user))
                return status(USER_NOT_FOUND);
            JsonObject releases = socialState(user, "social_cheer_release");
            string key = socialId(student).ToString();
            if (releases[key] != null && DateTime.Parse((string)releases[key]) > DateTime.UtcNow)
                return status(INVALID_REQUEST_PARAMETER);
            releases[key] = DateTime.UtcNow.AddHours(CHEER_HOURS).ToString("yyyy-MM-dd HH:mm:ss");
            student["social_cheering_history"] = new JsonObject
            {
                ["teacher_user_id"] = socialId(user),
                ["teacher_club_name"] = user["user"]["club_name"]?.DeepClone(),
                ["award_items"] = new JsonArray(),
                ["cheer_time"] = socialNow(),
            };
            return ok(new JsonObject { ["student_users"] = teacherDisciples(user)["student_users"].DeepClone(), ["award_results"] = null });
        }

        // teacher_disciple_spread_result: the teacher shared its call for disciples on an SNS (spread_type); it may share
        // there again after CHEER_HOURS.
        private JsonObject teacherDiscipleSpreadResult(JsonObject user, JsonObject request)
        {
            int type = (int?)request["spread_type"] ?? 0;
            if (type <= 0 || type >= SPREAD_TYPES.Length)
                return status(INVALID_REQUEST_PARAMETER);
            socialState(user, "social_spread")[SPREAD_TYPES[type]] = DateTime.UtcNow.AddHours(CHEER_HOURS).ToString("yyyy-MM-dd HH:mm:ss");
            return ok(new JsonObject { ["spread_time"] = teacherDisciples(user)["spread_time"].DeepClone(), ["award_items"] = new JsonArray() });
        }

        // The present reason of a friend's gift (master present_reasons).
        private const int PRESENT_REASON_GIFT = 3;

        // send_gift: cnt (else one) of an item the user holds that may be given (master items' other_can_present) sent to a
        // friend (to_user_id): out of the user's stacks, into the friend's present box.
        private JsonObject sendGift(JsonObject user, JsonObject request)
        {
            JsonObject friend = socialUser((int?)request["to_user_id"] ?? 0);
            if (friend == null || friendshipOf(user, friend) != FRIENDSHIP_FRIEND)
                return status(USER_NOT_FOUND);
            int itemId = (int?)request["item_id"] ?? 0, count = (int?)request["cnt"] ?? 1;
            if (count <= 0 || itemCount(user, itemId) < count || masterRow("items", itemId)?["other_can_present"] != "1")
                return status(USER_ITEM_NOT_FOUND);
            addItem(user, itemId, -count);
            userBox(friend).Add(new JsonObject
            {
                ["id"] = m_nextBoxId++,
                ["present_reason_id"] = PRESENT_REASON_GIFT,
                ["send_user_id"] = socialId(user),
                ["send_club_name"] = user["user"]["club_name"]?.DeepClone(),
                ["target_type"] = TARGET_ITEM,
                ["target_value"] = itemId,
                ["cnt"] = count,
                ["clubhouse_level"] = 0,
                ["clubhouse_other_can_trade"] = 0,
                ["receive_end_time"] = DateTime.UtcNow.AddDays(30).ToString("yyyy-MM-dd HH:mm:ss"),
                ["target_sub_type"] = null,
                ["limit_break"] = 0,
            });
            return ok(new JsonObject());
        }

        // A user's SNS accounts ("social_sns": sns_type -> the account's access token, which stands for the account here).
        private const int SOCIAL_LOGIN_SNS_IDENTIFICATION_NUM_ALREADY_EXIST = 1094;

        // social_user_login_check: for each SNS asked (user_social_data's sns_type), whether the user has linked an account.
        private JsonObject socialUserLoginCheck(JsonObject user, JsonObject request)
        {
            var logins = new JsonArray();
            foreach (JsonNode asked in (JsonArray)request["user_social_data"] ?? new JsonArray())
                logins.Add(new JsonObject { ["sns_type"] = asked["sns_type"]?.DeepClone(), ["is_alive"] = socialState(user, "social_sns")[asked["sns_type"]?.ToString() ?? ""] != null ? 1 : 0 });
            return ok(new JsonObject { ["user_social_logins"] = logins });
        }

        // social_login: the user's SNS account (sns_type, access_token) checked, and linked when is_override is 1; an
        // account linked to another club is refused at the check, and moved to this one when linked.
        private JsonObject socialLogin(JsonObject user, JsonObject request)
        {
            string type = request["sns_type"]?.ToString(), token = (string)request["access_token"];
            if (type == null || string.IsNullOrEmpty(token))
                return status(INVALID_REQUEST_PARAMETER);
            JsonObject other = m_usersByUuid.Values.FirstOrDefault(x => x != user && (string)socialState(x, "social_sns")[type] == token);
            if ((int?)request["is_override"] != 1)
                return other != null ? status(SOCIAL_LOGIN_SNS_IDENTIFICATION_NUM_ALREADY_EXIST) : ok(new JsonObject());
            socialState(other ?? user, "social_sns").Remove(type);
            socialState(user, "social_sns")[type] = token;
            return ok(new JsonObject());
        }

        // A user's own invitation id, the number others search it by: as many digits as the master's INVITATION_ID_DIGITS.
        private long invitationId(int userId)
        {
            int digits = int.Parse(masterRowByName("game_constants", "INVITATION_ID_DIGITS")["value"]);
            return (long)Math.Pow(10, digits - 1) + userId;
        }

        private static int socialId(JsonObject user)
        {
            return (int)user["user"]["user_id"];
        }

        private JsonObject socialUser(int id)
        {
            return m_usersByUuid.Values.FirstOrDefault(x => socialId(x) == id);
        }

        // A state object kept on the user (created empty on first use).
        private static JsonObject socialState(JsonObject user, string key)
        {
            if (!(user[key] is JsonObject value))
                user[key] = value = new JsonObject();
            return value;
        }

        private static bool socialHas(JsonObject user, string key, int otherId)
        {
            return socialState(user, key).ContainsKey(otherId.ToString());
        }

        private static int friendshipOf(JsonObject user, JsonObject other)
        {
            int otherId = socialId(other);
            if (socialHas(user, "social_friends", otherId))
                return FRIENDSHIP_FRIEND;
            if (socialHas(user, "social_inviting", otherId))
                return FRIENDSHIP_PROPOSING;
            if (socialHas(other, "social_inviting", socialId(user)))
                return FRIENDSHIP_INVITED;
            return FRIENDSHIP_NONE;
        }

        /// <summary>
        /// Another user as the viewer sees it (OtherUser): its club and its friendship with the viewer.
        /// </summary>
        private JsonObject otherUserOf(JsonObject viewer, JsonObject other)
        {
            var data = (JsonObject)other["user"];
            var values = new JsonObject();
            foreach (string key in OTHER_USER_FIELDS)
            {
                if (data[key] != null)
                    values[key] = data[key].DeepClone();
            }
            // The stand-in keeps no play times: a club that never played shows as having played now.
            if (string.IsNullOrEmpty((string)values["played_at"]))
                values["played_at"] = socialNow();
            values["friend_count"] = socialState(other, "social_friends").Count;
            values["friendship"] = friendshipOf(viewer, other);
            if ((int)values["friendship"] == FRIENDSHIP_FRIEND)
                values["friend_chat_room_no"] = friendRoom(socialId(viewer), socialId(other));
            return withDefaults("OtherUser", values);
        }

        // The chat room of two friends.
        private static string friendRoom(int a, int b)
        {
            return "friend-" + Math.Min(a, b) + "-" + Math.Max(a, b);
        }

        private static string socialNow()
        {
            return DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
        }

        // get_friend_candidates: the other users whose club matches the search (type, value), at most cnt.
        private JsonObject getFriendCandidates(JsonObject user, JsonObject request)
        {
            int type = (int?)request["type"] ?? 0;
            string value = (string)request["value"] ?? "";
            int count = (int?)request["cnt"] ?? int.MaxValue;
            var found = new JsonArray();
            foreach (JsonObject other in m_usersByUuid.Values)
            {
                if (other == user || found.Count >= count)
                    continue;
                var data = (JsonObject)other["user"];
                bool match;
                switch (type)
                {
                    case SEARCH_INVITATION_ID: match = data["invitation_id"]?.ToString() == value; break;
                    case SEARCH_CLUB_NAME: match = ((string)data["club_name"] ?? "").IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0; break;
                    case SEARCH_CLUB_LEVEL: match = data["level"]?.ToString() == value; break;
                    case SEARCH_HOME_TOWN: match = data["hometown_id"]?.ToString() == value; break;
                    case SEARCH_NATIONALITY: match = data["nationality_id"]?.ToString() == value; break;
                    default: return status(INVALID_REQUEST_PARAMETER);
                }
                if (match)
                    found.Add(otherUserOf(user, other));
            }
            return ok(new JsonObject { ["friend_candidates"] = found });
        }

        // get_friendships: the friends, the proposals sent (inviting) and received (invited), each {other_user, propose_time}.
        private JsonObject friendships(JsonObject user)
        {
            var friends = new JsonArray();
            var inviting = new JsonArray();
            var invited = new JsonArray();
            foreach (JsonObject other in m_usersByUuid.Values)
            {
                if (other == user)
                    continue;
                string otherId = socialId(other).ToString();
                JsonArray list;
                JsonNode time;
                switch (friendshipOf(user, other))
                {
                    case FRIENDSHIP_FRIEND: list = friends; time = socialState(user, "social_friends")[otherId]; break;
                    case FRIENDSHIP_PROPOSING: list = inviting; time = socialState(user, "social_inviting")[otherId]; break;
                    case FRIENDSHIP_INVITED: list = invited; time = socialState(other, "social_inviting")[socialId(user).ToString()]; break;
                    default: continue;
                }
                list.Add(new JsonObject { ["other_user"] = otherUserOf(user, other), ["propose_time"] = time?.DeepClone() });
            }
            return new JsonObject { ["friends"] = friends, ["inviting"] = inviting, ["invited"] = invited };
        }

        // propose_friendships: a proposal to user_id; one already received from that user makes the two friends.
        private JsonObject proposeFriendships(JsonObject user, JsonObject request)
        {
            JsonObject other = socialUser((int?)request["user_id"] ?? 0);
            if (other == null || other == user)
                return status(USER_NOT_FOUND);
            switch (friendshipOf(user, other))
            {
                case FRIENDSHIP_FRIEND:
                    return status(ALREADY_FRIEND);
                case FRIENDSHIP_INVITED:
                    return acceptFriendshipProposals(user, request);
            }
            socialState(user, "social_inviting")[socialId(other).ToString()] = socialNow();
            return ok(new JsonObject());
        }

        // accept_friendship_proposals: the proposal received from user_id accepted; the user's friendships after it (the
        // approval tab shows its proposals from them).
        private JsonObject acceptFriendshipProposals(JsonObject user, JsonObject request)
        {
            JsonObject other = socialUser((int?)request["user_id"] ?? 0);
            if (other == null || friendshipOf(user, other) != FRIENDSHIP_INVITED)
                return status(USER_NOT_FOUND);
            socialState(other, "social_inviting").Remove(socialId(user).ToString());
            socialState(user, "social_friends")[socialId(other).ToString()] = socialNow();
            socialState(other, "social_friends")[socialId(user).ToString()] = socialNow();
            return ok(friendships(user));
        }

        // cancel_friendships: the friendship with user_id ended, on both sides.
        private JsonObject cancelFriendships(JsonObject user, JsonObject request)
        {
            JsonObject other = socialUser((int?)request["user_id"] ?? 0);
            if (other == null || !socialState(user, "social_friends").Remove(socialId(other).ToString()))
                return status(USER_NOT_FOUND);
            socialState(other, "social_friends").Remove(socialId(user).ToString());
            return ok(friendships(user));
        }

        // decline (by the receiver) or withdraw (by the sender): the proposal is dropped; the user's friendships after it.
        private JsonObject dropProposal(JsonObject user, JsonObject sender, JsonObject receiver)
        {
            if (sender == null || receiver == null || !socialState(sender, "social_inviting").Remove(socialId(receiver).ToString()))
                return status(USER_NOT_FOUND);
            return ok(friendships(user));
        }
    
        // The user's guild (null when it belongs to none).
        private JsonObject guildOf(JsonObject user)
        {
            JsonObject guild;
            m_guilds.TryGetValue((int?)user["user"]["guild_id"] ?? 0, out guild);
            return guild;
        }

        private IEnumerable<JsonObject> guildMembersOf(JsonObject guild)
        {
            return m_usersByUuid.Values.Where(x => guildOf(x) == guild);
        }

        // A guild as the client reads it (Guild): its kept fields and its member count.
        private JsonObject guildData(JsonObject guild)
        {
            var values = (JsonObject)guild.DeepClone();
            values.Remove("notices");
            values.Remove("item_stacks");
            values["guild_member_count"] = guildMembersOf(guild).Count();
            return withDefaults("Guild", values);
        }

        private static void addGuildNotice(JsonObject guild, int type, JsonObject user)
        {
            ((JsonArray)guild["notices"]).Add(new JsonObject
            {
                ["guild_notice_type"] = type,
                ["target_user_id"] = socialId(user),
                ["target_club_name"] = user["user"]["club_name"]?.DeepClone(),
                ["guild_id"] = guild["guild_id"].DeepClone(),
                ["guild_name"] = guild["guild_name"].DeepClone(),
                ["guild_target_value1"] = null,
                ["guild_target_value2"] = null,
                ["guild_target_value3"] = null,
                ["display_date"] = socialNow(),
            });
        }

        // The newest notices first, from offset, at most limit.
        private static JsonArray guildNoticesPage(JsonObject guild, int offset, int limit)
        {
            var all = ((JsonArray)guild["notices"]).Reverse().Skip(offset).Take(limit);
            return new JsonArray(all.Select(x => x.DeepClone()).ToArray());
        }

        // guild_sign_up: a new guild with the user as its master and only member; the user's data names it.
        private JsonObject guildSignUp(JsonObject user, JsonObject request)
        {
            if (guildOf(user) != null)
                return status(GUILD_ALREADY_BELONGS);
            string name = (string)request["guild_name"];
            if (string.IsNullOrEmpty(name))
                return status(INVALID_REQUEST_PARAMETER);
            var data = (JsonObject)user["user"];
            int id = m_nextGuildId++;
            var guild = new JsonObject
            {
                ["guild_id"] = id,
                ["master_user_id"] = socialId(user),
                ["master_club_name"] = data["club_name"]?.DeepClone(),
                ["master_short_club_name"] = data["short_club_name"]?.DeepClone(),
                ["division_id"] = data["division_id"]?.DeepClone(),
                ["guild_name"] = name,
                ["guild_search_no"] = id,
                ["notices"] = new JsonArray(),
            };
            // (a guild made with no kit sent wears the plain one: each part 0)
            foreach (string kit in new[] { "field_guild_uniform_items", "keeper_guild_uniform_items" })
                guild[kit] = new JsonObject(new[] { "shirt", "pants", "socks", "shoes", "gloves" }.Select(part => KeyValuePair.Create(part + "_guild_item_id", (JsonNode)0)));
            foreach (string key in new[] { "field_guild_uniform_items", "keeper_guild_uniform_items", "nationality_id", "language_id", "guild_emblem_guild_item_id", "guild_stance_id", "guild_comment" })
            {
                if (request[key] != null)
                    guild[key] = request[key].DeepClone();
            }
            // (it holds the guild items it is made with: master guild_initial_item_stacks)
            var categories = masterRows("guild_items").ToDictionary(x => x["id"], x => int.Parse(x["category"]));
            guild["item_stacks"] = new JsonArray(masterRows("guild_initial_item_stacks").Select(x => (JsonNode)new JsonObject
                { ["guild_item_id"] = int.Parse(x["guild_item_id"]), ["category"] = categories[x["guild_item_id"]], ["cnt"] = int.Parse(x["cnt"]) }).ToArray());
            m_guilds[id] = guild;
            joinGuild(guild, user);
            return ok(new JsonObject { ["user"] = user["user"].DeepClone() });
        }

        // The guild a request asks for (guild_id), else the user's own; null with the refusal when there is none.
        private JsonObject guildAsked(JsonObject user, JsonObject request, out JsonObject refused)
        {
            JsonObject guild;
            int? id = (int?)request["guild_id"];
            if (id == null)
                guild = guildOf(user);
            else
                m_guilds.TryGetValue(id.Value, out guild);
            refused = guild == null ? status(id == null ? GUILD_NOT_BELONG : GUILD_NOT_FOUND) : null;
            return guild;
        }

        // get_guild: the guild asked for (guild_id), else the user's own, with its newest notices and the user's data (a
        // master's answer may have taken it into a guild since the log-in).
        private JsonObject getGuild(JsonObject user, JsonObject request)
        {
            JsonObject guild = guildAsked(user, request, out JsonObject refused);
            if (guild == null)
                return refused;
            return ok(new JsonObject
            {
                ["guild"] = guildData(guild),
                ["guild_inviting_count"] = guildProposers(user, guild, "guild_join_proposals").Count,
                ["current_guild_cup_schedule_id"] = null,
                ["current_guild_cup_result"] = null,
                ["guild_notices"] = guildNoticesPage(guild, 0, 20),
                ["total_count"] = ((JsonArray)guild["notices"]).Count,
                ["user"] = user["user"].DeepClone(),
            });
        }

        // save_guild: the master or a sub master changes the guild; each change is told in a notice.
        private JsonObject saveGuild(JsonObject user, JsonObject request)
        {
            JsonObject guild = guildOf(user);
            if (guild == null)
                return status(GUILD_NOT_BELONG);
            int id = socialId(user);
            if (id != (int?)guild["master_user_id"] && id != (int?)guild["sub_master1_user_id"] && id != (int?)guild["sub_master2_user_id"])
                return status(REQUIREMENTS);
            var changes = new[]
            {
                ("guild_comment", NOTICE_MESSAGE_CHANGE),
                ("guild_stance_id", NOTICE_STANCE_CHANGE),
                ("guild_emblem_guild_item_id", NOTICE_EMBLEM_CHANGE),
                ("field_guild_uniform_items", NOTICE_UNIFORM_CHANGE),
                ("keeper_guild_uniform_items", NOTICE_UNIFORM_CHANGE),
                ("nationality_id", 0),
                ("language_id", 0),
                ("master_user_id", 0),
                ("sub_master1_user_id", 0),
                ("sub_master2_user_id", 0),
            };
            var told = new HashSet<int>();
            foreach (var (key, notice) in changes)
            {
                if (request[key] == null || JsonNode.DeepEquals(request[key], guild[key]))
                    continue;
                guild[key] = request[key].DeepClone();
                if (notice != 0 && told.Add(notice))
                    addGuildNotice(guild, notice, user);
            }
            // (its members' data name the emblem it wears)
            foreach (JsonObject member in guildMembersOf(guild))
                member["user"]["guild_emblem_guild_item_id"] = guild["guild_emblem_guild_item_id"]?.DeepClone() ?? 0;
            return ok(new JsonObject());
        }

        // get_guild_users: the members of the guild asked for, else of the user's own.
        private JsonObject getGuildUsers(JsonObject user, JsonObject request)
        {
            JsonObject guild = guildAsked(user, request, out JsonObject refused);
            if (guild == null)
                return refused;
            var members = new JsonArray(guildMembersOf(guild).Select(x => (JsonNode)guildMember(user, x)).ToArray());
            return ok(new JsonObject { ["guild_members"] = members, ["guild_inviting"] = guildProposers(user, guild, "guild_join_proposals"), ["guild_invited"] = guildProposers(user, guild, "guild_scouts") });
        }

        // get_guild_notices: a page of a guild's notices, newest first.
        private JsonObject getGuildNotices(JsonObject user, JsonObject request)
        {
            JsonObject guild = guildAsked(user, request, out JsonObject refused);
            if (guild == null)
                return refused;
            return ok(new JsonObject
            {
                ["guild_notice"] = guildNoticesPage(guild, (int?)request["offset"] ?? 0, (int?)request["limit"] ?? 20),
                ["total_count"] = ((JsonArray)guild["notices"]).Count,
            });
        }

        // get_chat_member: whom the user chats with, its friends and its guild's members, with the user's own data (the
        // client's user data is read from every answer that carries it): the chat enters its guild's room by the room
        // number there, which a guild made, joined or left since the log-in has changed.
        private JsonObject getChatMember(JsonObject user, JsonObject request)
        {
            JsonObject guild = guildOf(user);
            var members = new JsonArray();
            if (guild != null)
            {
                foreach (JsonObject member in guildMembersOf(guild))
                    members.Add(guildMember(user, member));
            }
            return ok(new JsonObject { ["friends"] = friendships(user)["friends"].DeepClone(), ["guild_members"] = members, ["user"] = user["user"].DeepClone() });
        }

        // The chat rooms of a user (room_states): its guild's and one a friend.
        private JsonArray chatRooms(JsonObject user)
        {
            var rooms = new JsonArray();
            if (user == null)
                return rooms;
            long time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            JsonObject guild = guildOf(user);
            if (guild != null)
                rooms.Add(new JsonObject { ["rid"] = user["user"]["guild_chat_room_no"].DeepClone(), ["unread"] = 0, ["timestamp"] = time, ["target"] = new JsonObject { ["id"] = guild["guild_id"].DeepClone(), ["type"] = "group" } });
            foreach (var pair in socialState(user, "social_friends"))
            {
                int friendId = int.Parse(pair.Key);
                rooms.Add(new JsonObject { ["rid"] = friendRoom(socialId(user), friendId), ["unread"] = 0, ["timestamp"] = time, ["target"] = new JsonObject { ["id"] = friendId, ["type"] = "direct" } });
            }
            return rooms;
        }
    
        // The alive trade the user is in (with other, when given).
        private JsonObject tradeOf(JsonObject user, JsonObject other = null)
        {
            int id = socialId(user);
            return m_trades.FirstOrDefault(x => (int)x["alive"] == 1
                && ((int)x["from_user_id"] == id || (int)x["to_user_id"] == id)
                && (other == null || (int)x["from_user_id"] == socialId(other) || (int)x["to_user_id"] == socialId(other)));
        }

        // A trade as one of its users sees it: the other user beside it.
        private JsonObject tradeData(JsonObject user, JsonObject trade)
        {
            int otherId = (int)trade["from_user_id"] == socialId(user) ? (int)trade["to_user_id"] : (int)trade["from_user_id"];
            JsonObject values = (JsonObject)trade.DeepClone();
            values["other_user"] = otherUserOf(user, socialUser(otherId));
            // The user's own footballers it offers (the screen lists them as its side).
            string side = otherId == (int)trade["to_user_id"] ? "from" : "to";
            values["user_footballers"] = new JsonArray(((JsonArray)user["user_footballers"])
                .Where(x => Enumerable.Range(1, 3).Any(i => (long?)trade[side + "_user_footballer_id" + i] == (long)x["id"])).Select(x => x.DeepClone()).ToArray());
            return withDefaults("Trade", values);
        }

        // get_trade: the user's alive trade (with target_user_id when given), its friends to trade
        // with, its footballers and items.
        private JsonObject getTrade(JsonObject user, JsonObject request)
        {
            JsonObject target = null;
            if (request["target_user_id"] != null && (target = socialUser((int)request["target_user_id"])) == null)
                return status(USER_NOT_FOUND);
            JsonObject trade = tradeOf(user, target);
            if (target != null && trade == null && tradeOf(target) != null)
                return status(TRADE_ALREADY_OTHER_USER);
            return ok(new JsonObject
            {
                ["trade"] = trade == null ? null : tradeData(user, trade),
                ["friends"] = friendships(user)["friends"].DeepClone(),
                ["trade_notify"] = null,
                ["user_footballers"] = user["user_footballers"].DeepClone(),
                ["user_item_stacks"] = new JsonArray(),
            });
        }

        // propose_trade: a trade offered to a friend (to_user_id) with up to three of the user's
        // own footballers; neither may be in another trade.
        private JsonObject proposeTrade(JsonObject user, JsonObject request)
        {
            JsonObject other = socialUser((int?)request["to_user_id"] ?? 0);
            if (other == null || friendshipOf(user, other) != FRIENDSHIP_FRIEND)
                return status(USER_NOT_FOUND);
            if (tradeOf(user) != null || tradeOf(other) != null)
                return status(TRADE_ALREADY_OTHER_USER);
            var trade = new JsonObject
            {
                ["id"] = m_nextTradeId,
                ["advance"] = TRADE_ADVANCE_PROPOSE,
                ["alive"] = 1,
                ["from_user_id"] = socialId(user),
                ["to_user_id"] = socialId(other),
            };
            int refusal = offerTrade(user, request, trade, "from");
            if (refusal != SUCCESS)
                return status(refusal);
            m_nextTradeId++;
            m_trades.Add(trade);
            return ok(new JsonObject
            {
                ["trade"] = tradeData(user, trade),
                ["user_footballers"] = user["user_footballers"].DeepClone(),
            });
        }
    
        // One side's offer (side "from" or "to") set on the trade from the request: up to three of the user's own
        // footballers, its items and its present box's footballers; an offer holds a footballer.
        private static int offerTrade(JsonObject user, JsonObject request, JsonObject trade, string side)
        {
            trade[side + "_user_trade_items"] = request["user_trade_item_list"]?.DeepClone() ?? new JsonArray();
            trade[side + "_user_box_trade_footballers"] = request["user_box_trade_footballer_list"]?.DeepClone() ?? new JsonArray();
            var footballers = (JsonArray)user["user_footballers"];
            for (int i = 1; i <= 3; i++)
            {
                long? id = (long?)request["user_footballer_id" + i];
                if (id == null)
                    continue;
                JsonNode footballer = footballers.FirstOrDefault(x => (long)x["id"] == id);
                if (footballer == null)
                    return TRADE_FOOTBALLER_NOT_FOUND;
                trade[side + "_user_footballer_id" + i] = id;
                trade[side + "_pc_footballer_id" + i] = footballer["footballer_id"]?.DeepClone();
            }
            if (trade[side + "_user_footballer_id1"] == null && ((JsonArray)trade[side + "_user_box_trade_footballers"]).Count == 0)
                return INVALID_REQUEST_PARAMETER;
            return SUCCESS;
        }

        // The alive trade of trade_id that the user is in, else null.
        private JsonObject tradeAsked(JsonObject user, JsonObject request)
        {
            JsonObject trade = tradeOf(user);
            return trade != null && (int)trade["id"] == ((int?)request["trade_id"] ?? 0) ? trade : null;
        }

        // accept_trade: the receiver's reply to a proposal, with its own offer; then the proposer's decision (no offer),
        // which ends the trade: each side's footballers and present box footballers go to the other club.
        private JsonObject acceptTrade(JsonObject user, JsonObject request)
        {
            JsonObject trade = tradeAsked(user, request);
            if (trade == null)
                return status(INVALID_REQUEST_PARAMETER);
            bool receiver = (int)trade["to_user_id"] == socialId(user);
            if (receiver && (int)trade["advance"] == TRADE_ADVANCE_PROPOSE)
            {
                var reply = (JsonObject)trade.DeepClone();
                int refusal = offerTrade(user, request, reply, "to");
                if (refusal != SUCCESS)
                    return status(refusal);
                reply["advance"] = TRADE_ADVANCE_REPLY;
                m_trades[m_trades.IndexOf(trade)] = trade = reply;
            }
            else if (!receiver && (int)trade["advance"] == TRADE_ADVANCE_REPLY)
            {
                JsonObject other = socialUser((int)trade["to_user_id"]);
                tradeHandOver(trade, "from", user, other);
                tradeHandOver(trade, "to", other, user);
                trade["alive"] = 0;
            }
            else
                return status(INVALID_REQUEST_PARAMETER);
            return ok(new JsonObject { ["trade"] = tradeData(user, trade), ["user_footballers"] = user["user_footballers"].DeepClone() });
        }

        // One side's offered footballers and present box footballers handed from the giver to the taker: out of the
        // giver's teams, into the taker's club and box.
        private void tradeHandOver(JsonObject trade, string side, JsonObject giver, JsonObject taker)
        {
            var ids = Enumerable.Range(1, 3).Select(i => (long?)trade[side + "_user_footballer_id" + i]).Where(x => x != null).ToList();
            foreach (JsonNode footballer in ((JsonArray)giver["user_footballers"]).Where(x => ids.Contains((long)x["id"])).ToList())
            {
                ((JsonArray)giver["user_footballers"]).Remove(footballer);
                footballer["user_id"] = socialId(taker);
                ((JsonArray)taker["user_footballers"]).Add(footballer);
            }
            foreach (JsonObject team in ((JsonArray)giver["user_teams"]).Cast<JsonObject>())
                foreach (var slot in team.Where(x => x.Key.StartsWith("user_footballer_id") && ids.Contains((long?)x.Value)).ToList())
                    team[slot.Key] = null;
            JsonArray giverBox = userBox(giver);
            foreach (JsonNode offered in (JsonArray)trade[side + "_user_box_trade_footballers"])
            {
                JsonNode entry = giverBox.FirstOrDefault(x => (int)x["id"] == (int)offered["user_box_id"]);
                if (entry == null)
                    continue;
                giverBox.Remove(entry);
                entry["send_user_id"] = socialId(giver);
                entry["send_club_name"] = giver["user"]["club_name"]?.DeepClone();
                userBox(taker).Add(entry);
            }
        }

        // cancel_trade: either club ends its alive trade (trade_id) with nothing handed over.
        private JsonObject cancelTrade(JsonObject user, JsonObject request)
        {
            JsonObject trade = tradeAsked(user, request);
            if (trade == null)
                return status(INVALID_REQUEST_PARAMETER);
            trade["alive"] = 0;
            return ok(new JsonObject { ["user_footballers"] = user["user_footballers"].DeepClone() });
        }
    
        // The user's arena state ("social_arena": class, league_point, arena_ticket, cached_opponent_data).
        // A club that comes to the arena gets its arena deck (TeamData spare_deck_flag1), made from its main deck.
        private static JsonObject arenaOf(JsonObject user)
        {
            if (!(user["social_arena"] is JsonObject state))
            {
                var teams = (JsonArray)user["user_teams"];
                JsonNode main = teams.FirstOrDefault(x => (int?)x["main_deck_flag"] == 1);
                if (main != null && !teams.Any(x => (int?)x["spare_deck_flag1"] == 1))
                {
                    var deck = (JsonObject)main.DeepClone();
                    deck["deck_num"] = ARENA_DECK_NUM;
                    deck["deck_name"] = ARENA_DECK_NUM.ToString();
                    deck["main_deck_flag"] = 0;
                    deck["spare_deck_flag1"] = 1;
                    teams.Add(deck);
                }
                user["social_arena"] = state = new JsonObject
                {
                    ["class"] = ARENA_START_CLASS,
                    ["league_point"] = 0,
                    ["arena_ticket"] = ARENA_START_TICKETS,
                    ["cached_opponent_data"] = null,
                };
            }
            return state;
        }

        // get_arena_info: the user's class, points, tickets and the opponents it has drawn, and the
        // arena scout running; no ranking season is running.
        private JsonObject arenaInfo(JsonObject user)
        {
            JsonObject state = arenaOf(user);
            var answer = new JsonObject
            {
                ["last_ranking_awards"] = null,
                ["last_entry_award_ranking_id"] = 0,
                ["last_entry_awards"] = null,
                ["current_ranking_id"] = 0,
                ["next_ranking_id"] = 0,
                ["after_next_ranking_id"] = 0,
                ["next_ranking_entry_period_flag"] = 0,
                ["arena_gacha_schedule_id"] = ARENA_SCOUT_SCHEDULE_ID,
                ["current_rank"] = 0,
                ["can_entry_ranking"] = 0,
                ["can_entry_promotion"] = arenaPromotion(state) != null ? 1 : 0,
                ["today_match_result"] = null,
                ["current_class_match_result"] = null,
                ["current_ranking_today_match_results"] = null,
                ["current_ranking_match_result"] = null,
                ["scout_badge_count"] = 0,
            };
            foreach (string key in new[] { "class", "league_point", "arena_ticket", "cached_opponent_data" })
                answer[key] = state[key]?.DeepClone();
            // A promotion match begun is not resumed from here: the client makes its opponent itself, from the masters.
            if ((int?)state["cached_opponent_data"]?["league_type"] == ARENA_PROMOTION)
                answer["cached_opponent_data"] = null;
            return answer;
        }

        // One of the user's own teams as an opponent shows it: its main deck and its footballers.
        private JsonObject arenaOpponentOf(JsonObject viewer, JsonObject other)
        {
            var teams = (JsonArray)other["user_teams"];
            JsonNode team = teams.FirstOrDefault(x => (int?)x["main_deck_flag"] == 1) ?? teams.FirstOrDefault();
            return new JsonObject
            {
                ["other_user"] = otherUserOf(viewer, other),
                ["user_team"] = team?.DeepClone(),
                ["user_footballers"] = other["user_footballers"].DeepClone(),
            };
        }

        // get_arena_match_opponents: other clubs drawn as opponents for a match of league_type; the
        // match's tickets (the class's cost, master arena_classes) are spent on the draw.
        private JsonObject getArenaMatchOpponents(JsonObject user, JsonObject request)
        {
            JsonObject state = arenaOf(user);
            int cost = arenaClassCost((int)state["class"]);
            if ((int)state["arena_ticket"] < cost)
                return status(REQUIREMENTS);
            var opponents = new JsonArray();
            foreach (JsonObject other in m_usersByUuid.Values.Where(x => x != user && ((JsonArray)x["user_teams"]).Count > 0).Take(ARENA_OPPONENTS))
            {
                opponents.Add(new JsonObject
                {
                    ["opponent_type"] = ARENA_OPPONENT_PC,
                    ["opponent_id"] = socialId(other),
                    ["opponent"] = arenaOpponentOf(user, other),
                    ["match_result"] = new JsonObject { ["win"] = 0, ["lose"] = 0, ["draw"] = 0 },
                });
            }
            state["arena_ticket"] = (int)state["arena_ticket"] - cost;
            state["cached_opponent_data"] = new JsonObject
            {
                ["league_type"] = request["league_type"]?.DeepClone() ?? 0,
                ["arena_ranking_id"] = request["arena_ranking_schedules_id"]?.DeepClone() ?? 0,
                ["arena_opponent_list"] = new JsonObject { ["arena_opponents"] = opponents, ["cost"] = cost },
                ["selected_arena_opponent"] = null,
            };
            return ok(new JsonObject { ["arena_ticket"] = state["arena_ticket"].DeepClone(), ["cached_opponent_data"] = state["cached_opponent_data"].DeepClone() });
        }

        // select_arena_match_opponent: one of the opponents drawn (opponent_type, opponent_id) chosen for the match.
        private JsonObject selectArenaMatchOpponent(JsonObject user, JsonObject request)
        {
            var cached = arenaOf(user)["cached_opponent_data"] as JsonObject;
            JsonNode chosen = (cached?["arena_opponent_list"]?["arena_opponents"] as JsonArray)?.FirstOrDefault(x =>
                (int)x["opponent_type"] == ((int?)request["opponent_type"] ?? 0) && (int)x["opponent_id"] == ((int?)request["opponent_id"] ?? 0));
            if (chosen == null)
                return status(INVALID_REQUEST_PARAMETER);
            cached["selected_arena_opponent"] = chosen.DeepClone();
            return ok(new JsonObject { ["cached_opponent_data"] = cached.DeepClone() });
        }

        // start_arena_match: the match against the chosen opponent (a promotion match's, the class's) begins; a
        // transaction opens for its result.
        private JsonObject startArenaMatch(JsonObject user, JsonObject request)
        {
            JsonObject state = arenaOf(user);
            if ((int?)request["league_type"] == ARENA_PROMOTION)
                state["cached_opponent_data"] = arenaPromotion(state);
            if (state["cached_opponent_data"]?["selected_arena_opponent"] == null)
                return status(INVALID_REQUEST_PARAMETER);
            string key = Guid.NewGuid().ToString("N");
            state["transaction_key"] = key;
            return ok(new JsonObject { ["transaction_key"] = key, ["field_effect_id"] = 0, ["regulation_check"] = null });
        }

        // save_arena_match: the result closes the transaction and is recorded in the history; the class's
        // points for a win, draw or loss (master arena_classes) and its awards for playing are a league match's
        // (a practice match gives none); a promotion match won gives the class's promotion awards and moves the
        // club up a class, its points starting over.
        private JsonObject saveArenaMatch(JsonObject user, JsonObject request)
        {
            JsonObject state = arenaOf(user);
            if ((string)state["transaction_key"] == null || (string)state["transaction_key"] != (string)request["transaction_key"])
                return status(INVALID_REQUEST_PARAMETER);
            int userScore = (int?)request["user_score"] ?? 0;
            int opponentScore = (int?)request["opponent_score"] ?? 0;
            string result = userScore > opponentScore ? "win" : userScore < opponentScore ? "lose" : "draw";
            JsonNode leagueType = state["cached_opponent_data"]["league_type"].DeepClone();
            bool league = (int)leagueType != ARENA_PRACTICE && (int)leagueType != ARENA_PROMOTION;
            int points = league ? int.Parse(arenaClass((int)state["class"])?[result + "_point"] ?? "0") : 0;
            state["league_point"] = (int)state["league_point"] + points;
            state["streak_count"] = result == "win" ? ((int?)state["streak_count"] ?? 0) + 1 : 0;
            JsonArray awards = arenaAwards(user, league ? arenaClass((int)state["class"])?["play_award_group"] ?? "0"
                : (int)leagueType == ARENA_PROMOTION && result == "win" ? arenaClass((int)state["class"])?["promotion_award_group"] ?? "0" : "0");
            if ((int)leagueType == ARENA_PROMOTION && result == "win")
            {
                state["class"] = (int)state["class"] + 1;
                state["league_point"] = 0;
            }
            recordArenaMatch(user, leagueType, state["cached_opponent_data"]["selected_arena_opponent"]["opponent"]?["other_user"], userScore, opponentScore, false);
            state["transaction_key"] = null;
            state["cached_opponent_data"] = null;
            return ok(new JsonObject
            {
                ["user_footballers"] = new JsonArray(),
                ["user_data"] = user["user"].DeepClone(),
                ["league_type"] = leagueType,
                ["get_point"] = points,
                ["league_point"] = state["league_point"].DeepClone(),
                ["streak_count"] = state["streak_count"].DeepClone(),
                ["result_awards"] = awards,
                ["user_teams"] = user["user_teams"].DeepClone(),
                ["regulation_check"] = null,
            });
        }

        // The arena tickets a league match takes in a class (master arena_classes, by level).
        private int arenaClassCost(int level)
        {
            return int.Parse(arenaClass(level)?["cost"] ?? "0");
        }

        // A class's row of the master arena_classes (by level), column name -> value.
        private Dictionary<string, string> arenaClass(int level)
        {
            string[] lines = System.IO.File.ReadAllLines(System.IO.Path.Combine(m_dataDir, "master", "arena_classes_o0_r0_all.csv"));
            string[] header = lines[0].Split(',');
            foreach (string line in lines.Skip(1).Where(x => !x.StartsWith("@")))
            {
                string[] values = line.Split(',');
                if (values[Array.IndexOf(header, "level")] == level.ToString())
                    return header.Select((name, i) => (name, value: i < values.Length ? values[i] : "")).ToDictionary(x => x.name, x => x.value);
            }
            return null;
        }
    }
}
