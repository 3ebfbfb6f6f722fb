// Stand-in for the game server's social side (not part of this source): friends (search,
// proposals and the lists the friend screen shows), guilds (made, read, saved, their members and
// notices), trades between friends, the arena (a club's class, tickets and the opponents drawn
// for it, other users) and the chat rooms these give. A user's friends are kept on its object:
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

        // The arena: a new club's class level and tickets; the opponents drawn at a time.
        private const int ARENA_START_CLASS = 1;
        private const int ARENA_START_TICKETS = 10;
        private const int ARENA_OPPONENTS = 3;
        private const int ARENA_OPPONENT_PC = 1;
        private const int ARENA_DECK_NUM = 101;

        // The trades proposed (Trade, from the proposer's side), alive until accepted or cancelled.
        private readonly List<JsonObject> m_trades = new List<JsonObject>();
        private int m_nextTradeId = 1;

        // GuildNoticeType
        private const int NOTICE_ADMISSION = 1;
        private const int NOTICE_MESSAGE_CHANGE = 9;
        private const int NOTICE_STANCE_CHANGE = 10;
        private const int NOTICE_UNIFORM_CHANGE = 11;
        private const int NOTICE_EMBLEM_CHANGE = 12;

        // The guilds by id (Guild), each with its notices under "notices" (newest last).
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
            m_endpoints["decline_friendship_proposals"] = (user, request) => dropProposal(socialUser((int?)request["user_id"] ?? 0), user);
            m_endpoints["withdraw_friendship_proposals"] = (user, request) => dropProposal(user, socialUser((int?)request["user_id"] ?? 0));
            m_endpoints["guild_sign_up"] = guildSignUp;
            m_endpoints["get_guild"] = getGuild;
            m_endpoints["save_guild"] = saveGuild;
            m_endpoints["get_guild_users"] = getGuildUsers;
            m_endpoints["get_guild_notices"] = getGuildNotices;
            // No club proposes to join or scouts here yet: the proposals of a user are none.
            m_endpoints["get_guild_user_proposals"] = (user, request) => guildOf(user) != null ? status(GUILD_ALREADY_BELONGS)
                : ok(new JsonObject { ["guild_statuses"] = new JsonArray(), ["guild_scout_user"] = null });
            m_endpoints["get_trade"] = getTrade;
            m_endpoints["propose_trade"] = proposeTrade;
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
            m_chat.RoomsOf = id => { lock (m_lock) return chatRooms(socialUser(id)); };
        }

        // A time the client reads as never set (MessageGetTeacherDisciples' spread times).
        private const string TIME_NEVER = "0000-00-00 00:00:00";

        // get_teacher_disciples (MessageGetTeacherDisciples): the stand-in keeps no teachers or
        // disciples, so every user is new to them: no teacher, no cheering, no disciples, no wait
        // before taking a teacher again, and no share made.
        private static JsonObject teacherDisciples(JsonObject user)
        {
            return new JsonObject
            {
                ["student_users"] = new JsonArray(),
                ["spread_time"] = new JsonObject
                {
                    ["twitter_spread_release_time"] = TIME_NEVER,
                    ["line_spread_release_time"] = TIME_NEVER,
                    ["facebook_spread_release_time"] = TIME_NEVER,
                },
                ["teacher_user"] = null,
                ["re_studied_time"] = null,
                ["student_count"] = 0,
                ["cheering_history"] = null,
                ["student_graduate_count"] = 0,
                ["student_total_count"] = 0,
            };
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

        // accept_friendship_proposals: the proposal received from user_id accepted.
        private JsonObject acceptFriendshipProposals(JsonObject user, JsonObject request)
        {
            JsonObject other = socialUser((int?)request["user_id"] ?? 0);
            if (other == null || friendshipOf(user, other) != FRIENDSHIP_INVITED)
                return status(USER_NOT_FOUND);
            socialState(other, "social_inviting").Remove(socialId(user).ToString());
            socialState(user, "social_friends")[socialId(other).ToString()] = socialNow();
            socialState(other, "social_friends")[socialId(user).ToString()] = socialNow();
            return ok(new JsonObject());
        }

        // decline (by the receiver) or withdraw (by the sender): the proposal is dropped.
        private JsonObject dropProposal(JsonObject sender, JsonObject receiver)
        {
            if (sender == null || receiver == null || !socialState(sender, "social_inviting").Remove(socialId(receiver).ToString()))
                return status(USER_NOT_FOUND);
            return ok(new JsonObject());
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

        // guild_sign_up: a new guild with the user as its master and only member.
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
            foreach (string key in new[] { "field_guild_uniform_items", "keeper_guild_uniform_items", "nationality_id", "language_id", "guild_emblem_guild_item_id", "guild_stance_id", "guild_comment" })
            {
                if (request[key] != null)
                    guild[key] = request[key].DeepClone();
            }
            m_guilds[id] = guild;
            data["guild_id"] = id;
            data["guild_name"] = name;
            data["guild_chat_room_no"] = "guild-" + id;
            data["guild_emblem_guild_item_id"] = guild["guild_emblem_guild_item_id"]?.DeepClone() ?? 0;
            data["guild_nationality_id"] = guild["nationality_id"]?.DeepClone() ?? 0;
            addGuildNotice(guild, NOTICE_ADMISSION, user);
            return ok(new JsonObject());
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

        // get_guild: the guild asked for (guild_id), else the user's own, with its newest notices.
        private JsonObject getGuild(JsonObject user, JsonObject request)
        {
            JsonObject guild = guildAsked(user, request, out JsonObject refused);
            if (guild == null)
                return refused;
            return ok(new JsonObject
            {
                ["guild"] = guildData(guild),
                ["guild_inviting_count"] = 0,
                ["current_guild_cup_schedule_id"] = null,
                ["current_guild_cup_result"] = null,
                ["guild_notices"] = guildNoticesPage(guild, 0, 20),
                ["total_count"] = ((JsonArray)guild["notices"]).Count,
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
            return ok(new JsonObject());
        }

        // get_guild_users: the members of the guild asked for, else of the user's own.
        private JsonObject getGuildUsers(JsonObject user, JsonObject request)
        {
            JsonObject guild = guildAsked(user, request, out JsonObject refused);
            if (guild == null)
                return refused;
            var members = new JsonArray();
            foreach (JsonObject member in guildMembersOf(guild))
                members.Add(new JsonObject { ["other_user"] = otherUserOf(user, member), ["comment"] = "", ["propose_time"] = "" });
            return ok(new JsonObject { ["guild_members"] = members, ["guild_inviting"] = new JsonArray(), ["guild_invited"] = new JsonArray() });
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

        // get_chat_member: whom the user chats with, its friends and its guild's members.
        private JsonObject getChatMember(JsonObject user, JsonObject request)
        {
            JsonObject guild = guildOf(user);
            var members = new JsonArray();
            if (guild != null)
            {
                foreach (JsonObject member in guildMembersOf(guild))
                    members.Add(new JsonObject { ["other_user"] = otherUserOf(user, member), ["comment"] = "", ["propose_time"] = "" });
            }
            return ok(new JsonObject { ["friends"] = friendships(user)["friends"].DeepClone(), ["guild_members"] = members });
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
                ["alive"] = 1,
                ["from_user_id"] = socialId(user),
                ["to_user_id"] = socialId(other),
                ["from_user_trade_items"] = request["user_trade_item_list"]?.DeepClone() ?? new JsonArray(),
                ["from_user_box_trade_footballers"] = request["user_box_trade_footballer_list"]?.DeepClone() ?? new JsonArray(),
            };
            var footballers = (JsonArray)user["user_footballers"];
            for (int i = 1; i <= 3; i++)
            {
                long? id = (long?)request["user_footballer_id" + i];
                if (id == null)
                    continue;
                JsonNode footballer = footballers.FirstOrDefault(x => (long)x["id"] == id);
                if (footballer == null)
                    return status(TRADE_FOOTBALLER_NOT_FOUND);
                trade["from_user_footballer_id" + i] = id;
                trade["from_pc_footballer_id" + i] = footballer["footballer_id"]?.DeepClone();
            }
            if (trade["from_user_footballer_id1"] == null && ((JsonArray)trade["from_user_box_trade_footballers"]).Count == 0)
                return status(INVALID_REQUEST_PARAMETER);
            m_nextTradeId++;
            m_trades.Add(trade);
            return ok(new JsonObject
            {
                ["trade"] = tradeData(user, trade),
                ["user_footballers"] = user["user_footballers"].DeepClone(),
            });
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

        // get_arena_info: the user's class, points, tickets and the opponents it has drawn; no
        // ranking season is running.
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
                ["arena_gacha_schedule_id"] = 0,
                ["current_rank"] = 0,
                ["can_entry_ranking"] = 0,
                ["can_entry_promotion"] = 0,
                ["today_match_result"] = null,
                ["current_class_match_result"] = null,
                ["current_ranking_today_match_results"] = null,
                ["current_ranking_match_result"] = null,
                ["scout_badge_count"] = 0,
            };
            foreach (string key in new[] { "class", "league_point", "arena_ticket", "cached_opponent_data" })
                answer[key] = state[key]?.DeepClone();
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

        // start_arena_match: the match against the chosen opponent begins; a transaction opens for its result.
        private JsonObject startArenaMatch(JsonObject user, JsonObject request)
        {
            JsonObject state = arenaOf(user);
            if (state["cached_opponent_data"]?["selected_arena_opponent"] == null)
                return status(INVALID_REQUEST_PARAMETER);
            string key = Guid.NewGuid().ToString("N");
            state["transaction_key"] = key;
            return ok(new JsonObject { ["transaction_key"] = key, ["field_effect_id"] = 0, ["regulation_check"] = null });
        }

        // save_arena_match: the result closes the transaction; the class's points for a win, draw
        // or loss (master arena_classes) are added to the league points.
        private JsonObject saveArenaMatch(JsonObject user, JsonObject request)
        {
            JsonObject state = arenaOf(user);
            if ((string)state["transaction_key"] == null || (string)state["transaction_key"] != (string)request["transaction_key"])
                return status(INVALID_REQUEST_PARAMETER);
            int userScore = (int?)request["user_score"] ?? 0;
            int opponentScore = (int?)request["opponent_score"] ?? 0;
            string result = userScore > opponentScore ? "win" : userScore < opponentScore ? "lose" : "draw";
            int points = int.Parse(arenaClass((int)state["class"])?[result + "_point"] ?? "0");
            state["league_point"] = (int)state["league_point"] + points;
            state["streak_count"] = result == "win" ? ((int?)state["streak_count"] ?? 0) + 1 : 0;
            JsonNode leagueType = state["cached_opponent_data"]["league_type"].DeepClone();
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
                ["result_awards"] = new JsonArray(),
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
