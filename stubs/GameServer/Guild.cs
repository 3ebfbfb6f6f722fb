// Stand-in for the game server's guild membership (not part of this source): the guilds a free club
// finds and asks to join, the master's answer, the guild's scouts of free clubs and a club's wish to be
// scouted, leaving and expelling, the guild's items and achievements. Guilds are Social.cs's (m_guilds,
// a member's guild_id); a club's join proposals are kept on it under "guild_join_proposals" and the
// scouts it has received under "guild_scouts" (each an object of guild id -> {comment, propose_time}),
// its wish to be scouted under "guild_scout_condition".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        // Network.StatusCode values of the guild's membership.
        public const int GUILD_ALREADY_INVITED = 35;
        public const int GUILD_ALREADY_REQUEST = 36;
        public const int GUILD_LIMIT_JOIN = 37;
        public const int GUILD_INCONSISTENT = 129;

        // GuildNoticeType
        private const int NOTICE_LEAVE = 2;

        // GuildAchievementType
        private const int ACHIEVEMENT_MEMBER_NUMBER = 1;
        private const int ACHIEVEMENT_ELAPSED_DAYS = 2;

        partial void registerGuild()
        {
            m_endpoints["get_guild_candidates"] = getGuildCandidates;
            m_endpoints["get_guild_user_proposals"] = getGuildUserProposals;
            m_endpoints["propose_guild_joins"] = proposeGuildJoins;
            m_endpoints["withdraw_guild_join_proposals"] = (user, request) => guildOf(user) != null ? status(GUILD_ALREADY_BELONGS)
                : !socialState(user, "guild_join_proposals").Remove(((int?)request["guild_id"] ?? 0).ToString()) ? status(GUILD_INCONSISTENT)
                : ok(new JsonObject { ["guild_statuses"] = guildStatuses(user, "guild_join_proposals") });
            m_endpoints["accept_guild_join_proposals"] = (user, request) => answerGuildJoin(user, request, true);
            m_endpoints["decline_guild_join_proposals"] = (user, request) => answerGuildJoin(user, request, false);
            m_endpoints["propose_guild_scouts"] = proposeGuildScouts;
            m_endpoints["withdraw_guild_scout_proposals"] = withdrawGuildScoutProposals;
            m_endpoints["accept_guild_scout_proposals"] = acceptGuildScoutProposals;
            m_endpoints["decline_guild_scout_proposals"] = (user, request) => !socialState(user, "guild_scouts").Remove(((int?)request["guild_id"] ?? 0).ToString())
                ? status(GUILD_INCONSISTENT) : ok(new JsonObject { ["guild_statuses"] = guildStatuses(user, "guild_scouts") });
            m_endpoints["guild_scout_condition_setting"] = guildScoutConditionSetting;
            m_endpoints["withdraw_guild_scout_condition_setting"] = (user, request) => user.Remove("guild_scout_condition") ? ok(new JsonObject()) : status(GUILD_INCONSISTENT);
            m_endpoints["get_guild_scout_candidates"] = getGuildScoutCandidates;
            m_endpoints["cancel_guild_users"] = cancelGuildUsers;
            m_endpoints["forced_withdraw_guilds"] = forcedWithdrawGuilds;
            m_endpoints["get_guild_achievements"] = getGuildAchievements;
            m_endpoints["get_guild_item_stacks"] = getGuildItemStacks;
        }

        // A club of a guild as the viewer sees it (GuildMember), with the comment and time of its proposal.
        private JsonObject guildMember(JsonObject viewer, JsonObject other, JsonNode proposal = null)
        {
            return new JsonObject
            {
                ["other_user"] = otherUserOf(viewer, other),
                ["comment"] = proposal?["comment"]?.DeepClone() ?? "",
                ["propose_time"] = proposal?["propose_time"]?.DeepClone() ?? "",
            };
        }

        // A club's proposals as the client reads them (GuildStatus): each guild with the comment and time.
        private JsonArray guildStatuses(JsonObject user, string key)
        {
            var statuses = new JsonArray();
            foreach (var pair in socialState(user, key))
            {
                if (m_guilds.TryGetValue(int.Parse(pair.Key), out JsonObject guild))
                    statuses.Add(new JsonObject { ["guild"] = guildData(guild), ["comment"] = pair.Value["comment"]?.DeepClone(), ["propose_time"] = pair.Value["propose_time"]?.DeepClone() });
            }
            return statuses;
        }

        // The free clubs that have a proposal of the kind (key) with the guild, as its members list shows them.
        private JsonArray guildProposers(JsonObject viewer, JsonObject guild, string key)
        {
            string id = guild["guild_id"].ToString();
            return new JsonArray(m_usersByUuid.Values.Where(x => socialState(x, key).ContainsKey(id))
                .Select(x => (JsonNode)guildMember(viewer, x, socialState(x, key)[id])).ToArray());
        }

        private static JsonObject newProposal(JsonObject request)
        {
            return new JsonObject { ["comment"] = request["comment"]?.DeepClone() ?? "", ["propose_time"] = socialNow() };
        }

        // The master's or a sub master's guild (null with the refusal otherwise).
        private JsonObject guildLed(JsonObject user, out JsonObject refused)
        {
            JsonObject guild = guildOf(user);
            int id = socialId(user);
            refused = guild == null ? status(GUILD_NOT_BELONG)
                : id != (int?)guild["master_user_id"] && id != (int?)guild["sub_master1_user_id"] && id != (int?)guild["sub_master2_user_id"] ? status(REQUIREMENTS) : null;
            return refused == null ? guild : null;
        }

        // A club becomes a member of the guild: its data names the guild and its chat room, its proposals end.
        private void joinGuild(JsonObject guild, JsonObject user)
        {
            var data = (JsonObject)user["user"];
            data["guild_id"] = guild["guild_id"].DeepClone();
            data["guild_name"] = guild["guild_name"].DeepClone();
            data["guild_chat_room_no"] = "guild-" + guild["guild_id"];
            data["guild_emblem_guild_item_id"] = guild["guild_emblem_guild_item_id"]?.DeepClone() ?? 0;
            data["guild_nationality_id"] = guild["nationality_id"]?.DeepClone() ?? 0;
            user.Remove("guild_join_proposals");
            user.Remove("guild_scouts");
            user.Remove("guild_scout_condition");
            addGuildNotice(guild, NOTICE_ADMISSION, user);
        }

        // A member leaves (or is expelled from) its guild; a guild its last member leaves is gone.
        private void leaveGuild(JsonObject guild, JsonObject user)
        {
            var data = (JsonObject)user["user"];
            data["guild_id"] = 0;
            data["guild_name"] = "";
            data["guild_chat_room_no"] = "";
            data["guild_emblem_guild_item_id"] = 0;
            data["guild_nationality_id"] = 0;
            addGuildNotice(guild, NOTICE_LEAVE, user);
            if (!guildMembersOf(guild).Any())
                m_guilds.Remove((int)guild["guild_id"]);
        }

        // get_guild_candidates: the guilds (not the user's own) that match the search (type, value), at most cnt.
        private JsonObject getGuildCandidates(JsonObject user, JsonObject request)
        {
            int type = (int?)request["type"] ?? 0;
            string value = request["value"]?.ToString() ?? "";
            string key = type == constant("GUILD_SEARCH_TYPE_LANGUAGE") ? "language_id"
                : type == constant("GUILD_SEARCH_TYPE_NATIONALITY") ? "nationality_id"
                : type == constant("GUILD_SEARCH_TYPE_SEARCH_NO") ? "guild_search_no"
                : type == constant("GUILD_SEARCH_TYPE_STANCE") ? "guild_stance_id"
                : type == constant("GUILD_SEARCH_TYPE_UNION_NAME") ? "guild_name" : null;
            if (key == null)
                return status(INVALID_REQUEST_PARAMETER);
            var found = m_guilds.Values.Where(x => x != guildOf(user) && (key == "guild_name"
                ? ((string)x[key] ?? "").IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0
                : (x[key]?.ToString() ?? "0") == value));
            int count = (int?)request["cnt"] ?? constant("SEARCH_GUILD_CANDIDATE_LIST_NUMBER");
            return ok(new JsonObject { ["guild_join_candidates"] = new JsonArray(found.Take(count).Select(x => (JsonNode)guildData(x)).ToArray()) });
        }

        // get_guild_user_proposals: a free club's join proposals (type GUILD_USER_PROPOSAL_TYPE_JOIN) or the
        // scouts it has received, and its wish to be scouted.
        private JsonObject getGuildUserProposals(JsonObject user, JsonObject request)
        {
            if (guildOf(user) != null)
                return status(GUILD_ALREADY_BELONGS);
            string key = (int?)request["type"] == constant("GUILD_USER_PROPOSAL_TYPE_JOIN") ? "guild_join_proposals" : "guild_scouts";
            return ok(new JsonObject { ["guild_statuses"] = guildStatuses(user, key), ["guild_scout_user"] = scoutUser(user) });
        }

        // propose_guild_joins: a free club asks to join a guild (guild_id) with a comment; at most
        // MAX_GUILD_USER_JOIN proposals at a time, one a guild.
        private JsonObject proposeGuildJoins(JsonObject user, JsonObject request)
        {
            if (guildOf(user) != null)
                return status(GUILD_ALREADY_BELONGS);
            if (!m_guilds.TryGetValue((int?)request["guild_id"] ?? 0, out JsonObject guild))
                return status(GUILD_NOT_FOUND);
            JsonObject proposals = socialState(user, "guild_join_proposals");
            string id = guild["guild_id"].ToString();
            if (proposals.ContainsKey(id))
                return status(GUILD_ALREADY_REQUEST);
            if (proposals.Count >= constant("MAX_GUILD_USER_JOIN"))
                return status(GUILD_LIMIT_JOIN);
            proposals[id] = newProposal(request);
            return ok(new JsonObject { ["guild_statuses"] = guildStatuses(user, "guild_join_proposals") });
        }

        // accept_ or decline_guild_join_proposals: the master (or a sub master) answers a club's
        // proposal (user_id) to join its guild; the proposals left are answered.
        private JsonObject answerGuildJoin(JsonObject user, JsonObject request, bool accept)
        {
            JsonObject guild = guildLed(user, out JsonObject refused);
            if (guild == null)
                return refused;
            JsonObject other = socialUser((int?)request["user_id"] ?? 0);
            if (other == null || !socialState(other, "guild_join_proposals").ContainsKey(guild["guild_id"].ToString()))
                return status(GUILD_INCONSISTENT);
            if (accept && guildOf(other) != null)
                return status(GUILD_ALREADY_BELONGS);
            socialState(other, "guild_join_proposals").Remove(guild["guild_id"].ToString());
            if (accept)
                joinGuild(guild, other);
            return ok(new JsonObject { ["guild_inviting"] = guildProposers(user, guild, "guild_join_proposals") });
        }

        // propose_guild_scouts: the guild's master (or a sub master) asks a free club (user_id) to join.
        private JsonObject proposeGuildScouts(JsonObject user, JsonObject request)
        {
            JsonObject guild = guildLed(user, out JsonObject refused);
            if (guild == null)
                return refused;
            JsonObject other = socialUser((int?)request["user_id"] ?? 0);
            if (other == null)
                return status(USER_NOT_FOUND);
            if (guildOf(other) != null)
                return status(GUILD_ALREADY_BELONGS);
            JsonObject scouts = socialState(other, "guild_scouts");
            if (scouts.ContainsKey(guild["guild_id"].ToString()))
                return status(GUILD_ALREADY_INVITED);
            scouts[guild["guild_id"].ToString()] = newProposal(request);
            return ok(new JsonObject { ["guild_invited"] = guildProposers(user, guild, "guild_scouts") });
        }

        // withdraw_guild_scout_proposals: the guild's scout of a club (user_id) taken back.
        private JsonObject withdrawGuildScoutProposals(JsonObject user, JsonObject request)
        {
            JsonObject guild = guildLed(user, out JsonObject refused);
            if (guild == null)
                return refused;
            JsonObject other = socialUser((int?)request["user_id"] ?? 0);
            if (other == null || !socialState(other, "guild_scouts").Remove(guild["guild_id"].ToString()))
                return status(GUILD_INCONSISTENT);
            return ok(new JsonObject { ["guild_invited"] = guildProposers(user, guild, "guild_scouts") });
        }

        // accept_guild_scout_proposals: a free club takes a guild's scout (guild_id) and joins it; its data names the guild.
        private JsonObject acceptGuildScoutProposals(JsonObject user, JsonObject request)
        {
            if (guildOf(user) != null)
                return status(GUILD_ALREADY_BELONGS);
            if (!m_guilds.TryGetValue((int?)request["guild_id"] ?? 0, out JsonObject guild))
                return status(GUILD_NOT_FOUND);
            if (!socialState(user, "guild_scouts").ContainsKey(guild["guild_id"].ToString()))
                return status(GUILD_INCONSISTENT);
            joinGuild(guild, user);
            return ok(new JsonObject { ["user"] = user["user"].DeepClone() });
        }

        // A free club's wish to be scouted (GuildScoutUser), null when it has none.
        private JsonObject scoutUser(JsonObject user)
        {
            if (!(user["guild_scout_condition"] is JsonObject condition))
                return null;
            var scout = (JsonObject)condition.DeepClone();
            scout["other_user"] = otherUserOf(user, user);
            return scout;
        }

        // guild_scout_condition_setting: a free club wishes to be scouted by guilds of a stance, nationality and language.
        private JsonObject guildScoutConditionSetting(JsonObject user, JsonObject request)
        {
            if (guildOf(user) != null)
                return status(GUILD_ALREADY_BELONGS);
            user["guild_scout_condition"] = new JsonObject
            {
                ["hope_stance"] = request["guild_stance_id"]?.DeepClone() ?? 0,
                ["hope_nationality_id"] = request["nationality_id"]?.DeepClone() ?? 0,
                ["hope_language_id"] = request["language_id"]?.DeepClone() ?? 0,
                ["message"] = request["message"]?.DeepClone() ?? "",
                ["set_time"] = socialNow(),
            };
            return ok(new JsonObject { ["guild_scout_user"] = scoutUser(user) });
        }

        // get_guild_scout_candidates: the free clubs wishing to be scouted that match the search (type, value), at most cnt.
        private JsonObject getGuildScoutCandidates(JsonObject user, JsonObject request)
        {
            int type = (int?)request["type"] ?? 0;
            string value = request["value"]?.ToString() ?? "";
            var found = new JsonArray();
            foreach (JsonObject other in m_usersByUuid.Values.Where(x => x != user && guildOf(x) == null && x["guild_scout_condition"] != null))
            {
                var data = (JsonObject)other["user"];
                var condition = (JsonObject)other["guild_scout_condition"];
                JsonNode field = type == constant("GUILD_SCOUT_SEARCH_TYPE_CLUB_LEVEL") ? data["level"]
                    : type == constant("GUILD_SCOUT_SEARCH_TYPE_HOMETOWN") ? data["hometown_id"]
                    : type == constant("GUILD_SCOUT_SEARCH_TYPE_INVITATION_ID") ? data["invitation_id"]
                    : type == constant("GUILD_SCOUT_SEARCH_TYPE_LANGUAGE") ? condition["hope_language_id"]
                    : type == constant("GUILD_SCOUT_SEARCH_TYPE_NATIONALITY") ? data["nationality_id"]
                    : type == constant("GUILD_SCOUT_SEARCH_TYPE_STANCE") ? condition["hope_stance"] : null;
                if (field?.ToString() == value && found.Count < ((int?)request["cnt"] ?? int.MaxValue))
                    found.Add(scoutUser(other));
            }
            return ok(new JsonObject { ["guild_scout_candidates"] = found });
        }

        // cancel_guild_users: a member leaves its guild; its master may leave only as the last member (the guild is then gone).
        // The user's data after it names no guild.
        private JsonObject cancelGuildUsers(JsonObject user, JsonObject request)
        {
            JsonObject guild = guildOf(user);
            if (guild == null)
                return status(GUILD_NOT_BELONG);
            if ((int?)guild["master_user_id"] == socialId(user) && guildMembersOf(guild).Count() > 1)
                return status(REQUIREMENTS);
            leaveGuild(guild, user);
            return ok(new JsonObject { ["user"] = user["user"].DeepClone() });
        }

        // forced_withdraw_guilds: the master (or a sub master) expels a member (user_id), not the master.
        private JsonObject forcedWithdrawGuilds(JsonObject user, JsonObject request)
        {
            JsonObject guild = guildLed(user, out JsonObject refused);
            if (guild == null)
                return refused;
            JsonObject other = socialUser((int?)request["user_id"] ?? 0);
            if (other == null || other == user || guildOf(other) != guild || (int?)guild["master_user_id"] == socialId(other))
                return status(GUILD_INCONSISTENT);
            leaveGuild(guild, other);
            return ok(new JsonObject());
        }

        // get_guild_achievements: where the guild stands on each measure (its members and the days since
        // it was made; it has entered no cup and has no titles' emblems or uniforms) and the titles
        // (master guild_achievements) whose value1 it has reached.
        private JsonObject getGuildAchievements(JsonObject user, JsonObject request)
        {
            JsonObject guild = guildAsked(user, request, out JsonObject refused);
            if (guild == null)
                return refused;
            string made = (string)((JsonArray)guild["notices"]).First()["display_date"];
            var values = new Dictionary<int, int>
            {
                [ACHIEVEMENT_MEMBER_NUMBER] = guildMembersOf(guild).Count(),
                [ACHIEVEMENT_ELAPSED_DAYS] = (int)(DateTime.UtcNow - DateTime.Parse(made)).TotalDays,
            };
            var earned = masterRows("guild_achievements").Where(x => values.GetValueOrDefault(int.Parse(x["guild_achievement_type"])) >= int.Parse(x["value1"]));
            return ok(new JsonObject
            {
                ["guild_get_achievements"] = new JsonArray(earned.Select(x => (JsonNode)new JsonObject { ["guild_achievement_id"] = int.Parse(x["id"]), ["achievement_at"] = made }).ToArray()),
                ["guild_achievement_statuses"] = new JsonArray(values.Select(x => (JsonNode)new JsonObject { ["guild_achievement_type"] = x.Key, ["value"] = x.Value }).ToArray()),
            });
        }

        // get_guild_item_stacks: the guild items the guild holds (GuildItemStack), of the category asked for.
        private JsonObject getGuildItemStacks(JsonObject user, JsonObject request)
        {
            JsonObject guild = guildOf(user);
            if (guild == null)
                return status(GUILD_NOT_BELONG);
            int? category = (int?)request["category"];
            var items = ((JsonArray)guild["item_stacks"]).Where(x => category == null || (int)x["category"] == category);
            return ok(new JsonObject { ["items"] = new JsonArray(items.Select(x => x.DeepClone()).ToArray()) });
        }
    }
}
