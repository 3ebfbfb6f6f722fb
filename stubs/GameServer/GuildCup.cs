// Stand-in for the game's server, the guild cup part (not part of this source): a guild's clubs play the guild cup
// running (guild_cup_schedules, between start_at and end_at) against clubs of other guilds, each match under its own
// transaction; a match's result gives the club guild cup points (ResultGetPoint: the row of each of taking part, the
// result, the goals scored, the goal difference and the possession, each worth its game_constants GUILD_CUP_MATCH_*
// points as GuildScoreEvaluate shows them; no streak or level difference is counted), kept in its UserGuildCupResult (the day's points, its best and total, the week's),
// and the guild's result (GuildCupResult) is its members' points. A club's guild cup is kept under its "guild_cup" key.
// A club plays GUILD_CUP_DAY_MAX_GAME matches a day; a rematch whistle (HEAL_ITEM_CATEGORY_UNION_REMATCH_WHISTLE) spent on
// a day played to that limit lets it play the day's matches again, and an opponent is changed for GUILD_CUP_CHANGE_COST
// guild points.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        // Network.StatusCode of a guild cup match with too few guild points (pennants).
        public const int NOT_ENOUGH_GUILD_POINT = 1079;
        // Network.StatusCode of a rematch before the day's last match, of one with no whistle, of a match past the day's
        // limit, and of a guild cup the masters don't hold.
        public const int GUILD_CUP_NOT_USE_REVENGE_TICKET = 1051;
        public const int NOT_ENOUGH_REVENGE_TICKET = 1085;
        public const int GUILD_CUP_UPPER_LIMIT_TODAY_MATCH = 1055;
        public const int GUILD_CUP_SCHEDULE_NOT_FOUND = 1054;

        private static readonly string[] s_dailyPoints = { "1st", "2nd", "3rd", "4th", "5th", "6th", "7th", "8th", "9th", "10th" };

        partial void registerGuildCup()
        {
            m_endpoints["get_guild_cup_info"] = getGuildCupInfo;
            m_endpoints["get_guild_cup_match_opponent"] = getGuildCupMatchOpponent;
            m_endpoints["get_guild_cup_helpers"] = (user, request) => ok(new JsonObject
            {
                // The footballers the guild's members lend, as the club's guild cup helper setting chooses them; no guild has a uniform.
                ["helpers"] = offeredHelpers(user, GUILD_CUP_HELPER_SETTING),
                ["opponent_field_guild_uniform_items"] = null,
                ["opponent_keeper_guild_uniform_items"] = null,
                ["field_guild_uniform_items"] = null,
                ["keeper_guild_uniform_items"] = null,
            });
            m_endpoints["start_guild_cup_match"] = startGuildCupMatch;
            m_endpoints["save_guild_cup_match"] = saveGuildCupMatch;
            m_endpoints["change_guild_cup_match_opponent"] = changeGuildCupMatchOpponent;
            m_endpoints["use_rematch_guild_cup"] = useRematchGuildCup;
            m_endpoints["get_guild_cup_ranks"] = getGuildCupRanks;
            m_endpoints["get_guild_cup_results"] = getGuildCupResults;
        }

        // The guild cup running now (its guild_cup_schedules row), else null.
        private Dictionary<string, string> runningGuildCup()
        {
            DateTime now = DateTime.UtcNow;
            return masterRows("guild_cup_schedules").FirstOrDefault(cup => DateTime.Parse(cup["start_at"]) <= now && now < DateTime.Parse(cup["end_at"]));
        }

        // The club's guild cup: its results by schedule and its open match.
        private static JsonObject guildCup(JsonObject user)
        {
            if (!(user["guild_cup"] is JsonObject cup))
                user["guild_cup"] = cup = new JsonObject { ["results"] = new JsonObject() };
            return cup;
        }

        // The club's result in the schedule's guild cup (UserGuildCupResult), its rank in its guild by its week's best.
        private JsonObject userGuildCupResult(JsonObject user, int schedule)
        {
            var results = (JsonObject)guildCup(user)["results"];
            if (!(results[schedule.ToString()] is JsonObject result))
            {
                result = new JsonObject { ["week_max_point"] = 0, ["week_max_get_day"] = 0, ["week_total_point"] = 0, ["in_guild_ranking"] = 0 };
                for (int day = 1; day <= 7; day++)
                {
                    var points = new JsonObject();
                    foreach (string nth in s_dailyPoints)
                        points["get_point_" + nth] = null;
                    result["day_" + day + "_get_points"] = points;
                    result["day_" + day + "_max_point"] = 0;
                    result["day_" + day + "_total_point"] = 0;
                }
                results[schedule.ToString()] = result;
            }
            JsonObject guild = guildOf(user);
            if (guild != null)
                result["in_guild_ranking"] = 1 + guildMembersOf(guild).Count(other => other != user && weekMaxPoint(other, schedule) > (int)result["week_max_point"]);
            return result;
        }

        private static int weekMaxPoint(JsonObject user, int schedule)
        {
            return (int?)user["guild_cup"]?["results"]?[schedule.ToString()]?["week_max_point"] ?? 0;
        }

        // The guild's result in the schedule's guild cup (GuildCupResult): its members' best points, its rank among the
        // guilds by their sum.
        private JsonObject guildCupResult(JsonObject guild, int schedule)
        {
            JsonObject master = m_usersByUuid.Values.FirstOrDefault(u => (int)u["user"]["user_id"] == (int)guild["master_user_id"]);
            var members = new JsonArray();
            foreach (JsonObject member in guildMembersOf(guild))
            {
                JsonObject result = userGuildCupResult(member, schedule);
                members.Add(new JsonObject
                {
                    ["user"] = otherUserOf(member, member),
                    ["week_max_point"] = result["week_max_point"].DeepClone(),
                    ["week_max_get_day"] = result["week_max_get_day"].DeepClone(),
                    ["total_max_get_point"] = result["week_total_point"].DeepClone(),
                    ["in_guild_ranking"] = result["in_guild_ranking"].DeepClone(),
                });
            }
            return new JsonObject
            {
                ["master_user_id"] = guild["master_user_id"].DeepClone(),
                ["master_club_name"] = master?["user"]["club_name"]?.DeepClone(),
                ["master_short_club_name"] = master?["user"]["short_club_name"]?.DeepClone(),
                ["master_nationality_id"] = (int?)master?["user"]["nationality_id"] ?? 0,
                ["participants"] = members.Count,
                ["guild_ranking"] = guildCupRanking(guild, schedule),
                ["total_guild_get_point"] = guildCupPoints(guild, schedule),
                ["guild_cup_members"] = members,
            };
        }

        private int guildCupPoints(JsonObject guild, int schedule)
        {
            return guildMembersOf(guild).Sum(member => weekMaxPoint(member, schedule));
        }

        private int guildCupRanking(JsonObject guild, int schedule)
        {
            return 1 + m_guilds.Values.Count(other => other != guild && guildCupPoints(other, schedule) > guildCupPoints(guild, schedule));
        }

        // The day of the cup's seven a request names.
        private static int guildCupDay(JsonNode day)
        {
            return Math.Max(1, Math.Min(7, (int?)day ?? 1));
        }

        // The day's matches played: its n-th points kept.
        private static int matchesOn(JsonObject result, int day)
        {
            return ((JsonObject)result["day_" + day + "_get_points"]).Count(point => point.Value != null);
        }

        // get_guild_cup_info: the club's guild and, while a guild cup runs, the cup, the club's and the guild's results (the client
        // reads these fields with a refusal for a club of no guild too).
        private JsonObject getGuildCupInfo(JsonObject user, JsonObject request)
        {
            JsonObject guild = guildOf(user);
            Dictionary<string, string> cup = guild == null ? null : runningGuildCup();
            int schedule = cup == null ? 0 : int.Parse(cup["id"]);
            var answer = new JsonObject
            {
                ["guild"] = guild == null ? null : guildData(guild),
                ["current_user_guild_cup_result"] = cup == null ? null : userGuildCupResult(user, schedule).DeepClone(),
                ["current_guild_cup_result"] = cup == null ? null : guildCupResult(guild, schedule),
                ["finished_guild_cup_result"] = null,
                ["finished_guild_cup_results"] = new JsonArray(),
                ["past_guild_cup_schedule_ids"] = new JsonArray(),
                ["current_guild_cup_schedule_id"] = cup == null ? null : schedule,
            };
            if (guild == null)
            {
                answer["status_code"] = GUILD_NOT_BELONG;
                return answer;
            }
            return ok(answer);
        }

        // get_guild_cup_match_opponent: a club of another guild (in turn, by the matches played and the opponents changed),
        // and a transaction the match is saved under, while the day's matches are under their limit; the cup's guild points
        // are paid.
        private JsonObject getGuildCupMatchOpponent(JsonObject user, JsonObject request)
        {
            JsonObject guild = guildOf(user);
            Dictionary<string, string> cup = runningGuildCup();
            if (guild == null || cup == null)
                return status(GUILD_NOT_BELONG);
            int schedule = int.Parse(cup["id"]);
            JsonObject rival = guildCupRival(user);
            if (rival == null)
                return status(INVALID_REQUEST_PARAMETER);
            int day = guildCupDay(request["now_play_day"]);
            if (matchesOn(userGuildCupResult(user, schedule), day) >= constant("GUILD_CUP_DAY_MAX_GAME"))
                return status(GUILD_CUP_UPPER_LIMIT_TODAY_MATCH);
            if (!payGuildPoints(user, int.Parse(cup["guild_point_cost"])))
                return status(NOT_ENOUGH_GUILD_POINT);
            JsonObject state = guildCup(user);
            string key = Guid.NewGuid().ToString("N");
            state["transaction_key"] = key;
            state["schedule"] = schedule;
            JsonObject answer = guildCupOpponent(user, rival, schedule, day);
            answer["transaction_key"] = key;
            return ok(answer);
        }

        // change_guild_cup_match_opponent: the open match's opponent is the next club of another guild, for
        // GUILD_CUP_CHANGE_COST guild points (the club's data answers what is left).
        private JsonObject changeGuildCupMatchOpponent(JsonObject user, JsonObject request)
        {
            JsonObject state = guildCup(user);
            if (guildOf(user) == null)
                return status(GUILD_NOT_BELONG);
            if (!isOpen(state, request))
                return status(TRANSACTION_NOT_FOUND);
            if (!payGuildPoints(user, constant("GUILD_CUP_CHANGE_COST")))
                return status(NOT_ENOUGH_GUILD_POINT);
            state["changes"] = ((int?)state["changes"] ?? 0) + 1;
            JsonObject answer = guildCupOpponent(user, guildCupRival(user), (int)state["schedule"], guildCupDay(request["day"]));
            answer["user"] = user["user"].DeepClone();
            return ok(answer);
        }

        // The club's guild cup opponent now: the clubs of other guilds in turn, else null.
        private JsonObject guildCupRival(JsonObject user)
        {
            JsonObject guild = guildOf(user), state = guildCup(user);
            List<JsonObject> rivals = m_usersByUuid.Values.Where(u => guildOf(u) != null && guildOf(u) != guild).OrderBy(u => (int)u["user"]["user_id"]).ToList();
            return rivals.Count == 0 ? null : rivals[(((int?)state["played"] ?? 0) + ((int?)state["changes"] ?? 0)) % rivals.Count];
        }

        private static bool payGuildPoints(JsonObject user, int cost)
        {
            var userData = (JsonObject)user["user"];
            int points = (int?)userData["guild_point"] ?? 0;
            if (points < cost)
                return false;
            userData["guild_point"] = points - cost;
            return true;
        }

        // An opponent as the client reads it: the club with its guild cup team (else its main team), its guild's rank and its
        // results.
        private JsonObject guildCupOpponent(JsonObject user, JsonObject rival, int schedule, int day)
        {
            JsonObject rivalResult = userGuildCupResult(rival, schedule);
            JsonObject deck = ((JsonArray)rival["user_teams"]).Cast<JsonObject>().FirstOrDefault(t => (int?)t["guild_cup_deck_flag"] == 1);
            return new JsonObject
            {
                ["opponent"] = matchOpponent(user, rival, (int?)deck?["deck_num"]),
                ["opponent_guild_ranking"] = guildCupRanking(guildOf(rival), schedule),
                ["opponent_week_max_point"] = rivalResult["week_max_point"].DeepClone(),
                ["opponent_today_point"] = rivalResult["day_" + day + "_max_point"]?.DeepClone(),
                ["opponent_week_max_get_day"] = rivalResult["week_max_get_day"].DeepClone(),
                ["opponent_week_total_point"] = rivalResult["week_total_point"].DeepClone(),
            };
        }

        // use_rematch_guild_cup: a day played to its limit (GUILD_CUP_DAY_MAX_GAME) is played again: a rematch whistle is
        // spent and the day's n-th points are cleared, so its matches count from the first; the points won stay in the day's
        // and the week's best and total. Refused before the day's last match and with no whistle.
        private JsonObject useRematchGuildCup(JsonObject user, JsonObject request)
        {
            JsonObject guild = guildOf(user);
            Dictionary<string, string> cup = runningGuildCup();
            if (guild == null || cup == null)
                return status(GUILD_NOT_BELONG);
            int schedule = int.Parse(cup["id"]), day = guildCupDay(request["now_play_day"]);
            JsonObject result = userGuildCupResult(user, schedule);
            if (matchesOn(result, day) < constant("GUILD_CUP_DAY_MAX_GAME"))
                return status(GUILD_CUP_NOT_USE_REVENGE_TICKET);
            int whistles = constant("HEAL_ITEM_CATEGORY_UNION_REMATCH_WHISTLE");
            JsonObject whistle = list(user, "user_item_stacks").Cast<JsonObject>().FirstOrDefault(stack => (int)stack["category"] == whistles);
            if (whistle == null)
                return status(NOT_ENOUGH_REVENGE_TICKET);
            addItem(user, (int)whistle["item_id"], -1);
            foreach (string nth in s_dailyPoints)
                result["day_" + day + "_get_points"]["get_point_" + nth] = null;
            return ok(new JsonObject
            {
                ["current_user_guild_cup_result"] = result.DeepClone(),
                ["current_guild_cup_result"] = guildCupResult(guild, schedule),
            });
        }

        // get_guild_cup_ranks: the guilds with points in the schedule's guild cup, by their rank (GuildRanking).
        private JsonObject getGuildCupRanks(JsonObject user, JsonObject request)
        {
            int schedule = (int?)request["guild_cup_schedule_id"] ?? 0;
            if (masterRow("guild_cup_schedules", schedule) == null)
                return status(GUILD_CUP_SCHEDULE_NOT_FOUND);
            var rankings = new JsonArray();
            foreach (JsonObject guild in m_guilds.Values.Where(g => guildCupPoints(g, schedule) > 0).OrderByDescending(g => guildCupPoints(g, schedule)))
            {
                rankings.Add(new JsonObject
                {
                    ["guild"] = guildData(guild),
                    ["total_guild_get_point"] = guildCupPoints(guild, schedule),
                    ["ranking"] = guildCupRanking(guild, schedule),
                });
            }
            return ok(new JsonObject { ["guild_rankings"] = rankings });
        }

        // get_guild_cup_results: the guild's (guild_id, else the club's own) result in the schedule's guild cup, its members'
        // points.
        private JsonObject getGuildCupResults(JsonObject user, JsonObject request)
        {
            JsonObject guild = guildAsked(user, request, out JsonObject refused);
            if (guild == null)
                return refused;
            int schedule = (int?)request["guild_cup_schedule_id"] ?? 0;
            if (masterRow("guild_cup_schedules", schedule) == null)
                return status(GUILD_CUP_SCHEDULE_NOT_FOUND);
            return ok(new JsonObject { ["guild_cup_result"] = guildCupResult(guild, schedule) });
        }

        // start_guild_cup_match: the first half is played under the open transaction.
        private JsonObject startGuildCupMatch(JsonObject user, JsonObject request)
        {
            if (!isOpen(guildCup(user), request))
                return status(TRANSACTION_NOT_FOUND);
            return ok(matchAnswer(user));
        }

        // save_guild_cup_match: the match's points go into the day's (guild_cup_day) points of the club (its n-th match's,
        // the day's best and total, the week's best and total) and the transaction closes; as the league's, the closed
        // transaction posted again gets the answer the result got.
        private JsonObject saveGuildCupMatch(JsonObject user, JsonObject request)
        {
            JsonObject state = guildCup(user);
            JsonObject again = answeredBefore(state, "saved", request);
            if (again != null)
                return again;
            if (!isOpen(state, request))
                return status(TRANSACTION_NOT_FOUND);
            int schedule = (int)state["schedule"];
            int day = guildCupDay(request["guild_cup_day"]);
            int scored = (int?)request["user_score"] ?? 0, conceded = (int?)request["opponent_score"] ?? 0;
            int outcome = scored > conceded ? 2 : scored == conceded ? 1 : 0;
            var got = new JsonObject
            {
                ["match_join"] = 1,
                ["match_result"] = outcome,
                ["match_score"] = Math.Min(10, scored),
                ["match_goal_diff"] = Math.Min(10, Math.Max(0, scored - conceded)),
                ["match_possession"] = Math.Min(10, ((int?)request["user_possession"] ?? 0) / 10),
            };
            foreach (string field in new[] { "match_consecutive_victory", "match_consecutive_defeats", "match_consecutive_score", "match_consecutive_scoreless", "match_level_diff" })
                got[field] = 0;
            int point = constant("GUILD_CUP_MATCH_JOIN_1") + constant("GUILD_CUP_MATCH_RESULT_" + new[] { "LOSE", "DRAW", "WIN" }[outcome])
                + constant("GUILD_CUP_MATCH_SCORE_" + got["match_score"]) + constant("GUILD_CUP_MATCH_GOAL_DIFF_" + got["match_goal_diff"])
                + constant("GUILD_CUP_MATCH_POSSESSION_" + got["match_possession"]);
            JsonObject result = userGuildCupResult(user, schedule);
            var dayPoints = (JsonObject)result["day_" + day + "_get_points"];
            string nth = s_dailyPoints.FirstOrDefault(n => dayPoints["get_point_" + n] == null);
            if (nth != null)
                dayPoints["get_point_" + nth] = point;
            result["day_" + day + "_max_point"] = Math.Max((int)result["day_" + day + "_max_point"], point);
            result["day_" + day + "_total_point"] = (int)result["day_" + day + "_total_point"] + point;
            result["week_total_point"] = (int)result["week_total_point"] + point;
            if (point > (int)result["week_max_point"])
            {
                result["week_max_point"] = point;
                result["week_max_get_day"] = day;
            }
            state["played"] = ((int?)state["played"] ?? 0) + 1;
            state["transaction_key"] = null;
            JsonObject answer = matchAnswer(user);
            answer["get_items"] = new JsonArray();
            answer["week_total_point_awards"] = new JsonArray();
            answer["result_get_point"] = got;
            answer["current_user_guild_cup_result"] = userGuildCupResult(user, schedule).DeepClone();
            answer["current_guild_cup_result"] = guildCupResult(guildOf(user), schedule);
            keepAnswer(state, "saved", request, answer);
            return ok(answer);
        }
    }
}
