// Stand-in for the game server's arena side beyond the league match (not part of this source; the
// match itself and the user's arena state, "social_arena", are in Social.cs): the ranking of the
// clubs by class and league points, the arena scout, the matches' history ("arena_histories" on the
// arena state, newest first), the practice match's opponents, a match retired and the opponents let go.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        // GameStateManager.ArenaMatchType
        private const int ARENA_PROMOTION = 2;
        // ArenaDataManager.ArenaOpponentType: a computer club
        private const int ARENA_OPPONENT_NPC = 2;
        private const int ARENA_PRACTICE = 4;
        // ArenaMatchResult.ResultType
        private const int ARENA_WIN = 1;
        private const int ARENA_DRAW = 2;
        private const int ARENA_LOSE = 3;

        // The arena scout: its schedule, its ticket (items) and the tickets a draw takes, the gacha group
        // (gacha_units) its prizes are drawn from, and the most draws one play makes.
        private const int ARENA_SCOUT_SCHEDULE_ID = 1;
        private const int ARENA_SCOUT_TICKET_ID = 42;
        private const int ARENA_SCOUT_TICKET_COST = 1;
        private const int ARENA_SCOUT_GACHA_GROUP = 3;
        private const int ARENA_SCOUT_MAX_PLAYS = 10;
        // The gauge of a prize's expected value has so many steps.
        private const int ARENA_SCOUT_GAUGE = 5;
        // The rivals shown on each side of the user in a ranking.
        private const int ARENA_RIVALS = 2;

        partial void registerArena()
        {
            m_endpoints["get_arena_ranking"] = (user, request) => ok(new JsonObject { ["arena_ranking"] = arenaRanking(user) });
            m_endpoints["get_arena_match_result_histories"] = (user, request) => ok(new JsonObject
            {
                ["arena_match_result_histories"] = arenaHistories(user).DeepClone(),
            });
            m_endpoints["get_arena_practice_match_opponents"] = getArenaPracticeMatchOpponents;
            m_endpoints["retire_arena_match"] = retireArenaMatch;
            m_endpoints["delete_arena_match_opponents"] = (user, request) =>
            {
                arenaOf(user)["cached_opponent_data"] = null;
                return ok(new JsonObject());
            };
            m_endpoints["save_arena_info_already_read"] = saveArenaInfoAlreadyRead;
            // A scout other than the running one is refused.
            m_endpoints["get_arena_gacha_info"] = (user, request) => ((int?)request["arena_gacha_schedule_id"] ?? 0) != ARENA_SCOUT_SCHEDULE_ID
                ? status(INVALID_REQUEST_PARAMETER) : arenaScoutAnswer(user, new JsonObject());
            m_endpoints["play_arena_gacha"] = (user, request) => ((int?)request["arena_gacha_schedule_id"] ?? 0) != ARENA_SCOUT_SCHEDULE_ID
                ? status(INVALID_REQUEST_PARAMETER) : playArenaGacha(user, request);
        }

        // The promotion match the club's league points call for, once they reach its class's need (a class with no higher
        // one has none): against the class's promotion opponent (master arena_npc_clubs), as the opponents drawn hold it.
        private JsonObject arenaPromotion(JsonObject state)
        {
            Dictionary<string, string> level = arenaClass((int)state["class"]);
            if (level == null || level["top_level_flag"] != "0" || (int)state["league_point"] < int.Parse(level["need_point"]))
                return null;
            Dictionary<string, string> club = masterRow("arena_npc_clubs", int.Parse(level["promotion_opponent_id"]));
            return new JsonObject
            {
                ["league_type"] = ARENA_PROMOTION,
                ["arena_ranking_id"] = 0,
                ["arena_opponent_list"] = null,
                ["selected_arena_opponent"] = new JsonObject
                {
                    ["opponent_type"] = ARENA_OPPONENT_NPC,
                    ["opponent_id"] = int.Parse(level["promotion_opponent_id"]),
                    ["opponent"] = new JsonObject { ["other_user"] = new JsonObject { ["club_name"] = club?["club_name"] } },
                },
            };
        }

        // The matches the user played in the arena, newest first.
        private static JsonArray arenaHistories(JsonObject user)
        {
            JsonObject state = arenaOf(user);
            if (!(state["arena_histories"] is JsonArray histories))
                state["arena_histories"] = histories = new JsonArray();
            return histories;
        }

        // A match played (or retired) recorded in the history: its type, the opponent, the score and its result.
        private void recordArenaMatch(JsonObject user, JsonNode leagueType, JsonNode opponent, int userScore, int opponentScore, bool retired)
        {
            arenaHistories(user).Insert(0, new JsonObject
            {
                ["league_type"] = leagueType?.DeepClone(),
                ["opponent"] = opponent?.DeepClone(),
                ["user_score"] = userScore,
                ["opponent_score"] = opponentScore,
                ["result"] = userScore > opponentScore ? ARENA_WIN : userScore < opponentScore ? ARENA_LOSE : ARENA_DRAW,
                ["retired"] = retired ? 1 : 0,
                ["played_at"] = socialNow(),
            });
        }

        // The awards of a class's award group (master arena_class_awards) given to the user (AwardItem).
        private JsonArray arenaAwards(JsonObject user, string group)
        {
            var awards = new JsonArray();
            foreach (Dictionary<string, string> row in masterRows("arena_class_awards").Where(x => group != "0" && x["group"] == group))
            {
                int type = int.Parse(row["target_type"]), value = int.Parse(row["target_value"]), count = int.Parse(row["cnt"]);
                if (type == TARGET_FOOTBALLER)
                    addFootballer(user, value);
                else if (type == TARGET_ITEM)
                    addItem(user, value, count);
                awards.Add(new JsonObject { ["target_type"] = type, ["target_value"] = value, ["cnt"] = count });
            }
            return awards;
        }

        // A club's record in the arena's league and promotion matches (practice aside): wins, draws,
        // losses and goals (MatchResult, ArenaRankingValues).
        private static JsonObject arenaRecord(JsonObject user)
        {
            var matches = arenaHistories(user).Where(x => (int)x["league_type"] != ARENA_PRACTICE).ToList();
            return new JsonObject
            {
                ["win"] = matches.Count(x => (int)x["result"] == ARENA_WIN),
                ["lose"] = matches.Count(x => (int)x["result"] == ARENA_LOSE),
                ["draw"] = matches.Count(x => (int)x["result"] == ARENA_DRAW),
                ["goal_diff"] = matches.Sum(x => (int)x["user_score"] - (int)x["opponent_score"]),
                ["total_goal"] = matches.Sum(x => (int)x["user_score"]),
            };
        }

        // get_arena_ranking (ArenaRankingData): no ranking season is running, so this season's and the last
        // are empty; the league's ranks every club come to the arena by class, then league points.
        private JsonObject arenaRanking(JsonObject user)
        {
            arenaOf(user);
            List<JsonObject> clubs = m_usersByUuid.Values.Where(x => x["social_arena"] != null)
                .OrderByDescending(x => (int)x["social_arena"]["class"]).ThenByDescending(x => (int)x["social_arena"]["league_point"]).ToList();
            int rank = clubs.IndexOf(user) + 1;
            Func<JsonObject, JsonNode> values = club =>
            {
                JsonObject entry = arenaRecord(club);
                entry["rank"] = clubs.IndexOf(club) + 1;
                entry["point"] = club["social_arena"]["league_point"].DeepClone();
                entry["other_user"] = otherUserOf(user, club);
                return entry;
            };
            Func<int, JsonObject> noSeason = schedule => new JsonObject { ["schedule_id"] = schedule, ["top"] = new JsonArray(), ["rival"] = new JsonArray(), ["rank"] = 0 };
            return new JsonObject
            {
                ["status"] = 0,
                ["current_ranking"] = noSeason(0),
                ["before_ranking"] = noSeason(0),
                ["total_league_ranking"] = new JsonObject
                {
                    ["schedule_id"] = 0,
                    ["top"] = new JsonArray(clubs.Take(constant("SEARCH_ARENA_RANKING_LIST_NUMBER")).Select(values).ToArray()),
                    ["rival"] = new JsonArray(clubs.Where(x => x != user && Math.Abs(clubs.IndexOf(x) + 1 - rank) <= ARENA_RIVALS).Select(values).ToArray()),
                    ["rank"] = rank,
                },
            };
        }

        // get_arena_practice_match_opponents: other clubs whose starting eleven keep within the limits sent
        // (the highest rarity, the rarities' and the weights' totals; 0 is no limit), drawn for a practice
        // match that costs no tickets.
        private JsonObject getArenaPracticeMatchOpponents(JsonObject user, JsonObject request)
        {
            JsonObject state = arenaOf(user);
            int maxRarity = (int?)request["max_rarity"] ?? 0, maxTotalRarity = (int?)request["max_total_rarity"] ?? 0, maxTotalWeight = (int?)request["max_total_weight"] ?? 0;
            var opponents = new JsonArray();
            foreach (JsonObject other in m_usersByUuid.Values.Where(x => x != user && ((JsonArray)x["user_teams"]).Count > 0))
            {
                JsonObject opponent = arenaOpponentOf(user, other);
                var starters = s_teamSlots.Take(11).Select(slot => (long?)opponent["user_team"]?[slot])
                    .Select(id => ((JsonArray)other["user_footballers"]).FirstOrDefault(f => id != null && (long)f["id"] == id))
                    .Where(f => f != null).Select(f => masterRow("pc_footballers", (int)f["footballer_id"])).Where(row => row != null).ToList();
                if ((maxRarity > 0 && starters.Any(row => int.Parse(row["rarity_id"]) > maxRarity))
                    || (maxTotalRarity > 0 && starters.Sum(row => int.Parse(row["rarity_id"])) > maxTotalRarity)
                    || (maxTotalWeight > 0 && starters.Sum(row => int.Parse(row["weight"])) > maxTotalWeight))
                    continue;
                opponents.Add(new JsonObject
                {
                    ["opponent_type"] = ARENA_OPPONENT_PC,
                    ["opponent_id"] = socialId(other),
                    ["opponent"] = opponent,
                    ["match_result"] = new JsonObject { ["win"] = 0, ["lose"] = 0, ["draw"] = 0 },
                });
                if (opponents.Count == ARENA_OPPONENTS)
                    break;
            }
            state["cached_opponent_data"] = new JsonObject
            {
                ["league_type"] = ARENA_PRACTICE,
                ["arena_ranking_id"] = request["arena_ranking_schedules_id"]?.DeepClone() ?? 0,
                ["arena_opponent_list"] = new JsonObject { ["arena_opponents"] = opponents, ["cost"] = 0 },
                ["selected_arena_opponent"] = null,
            };
            return ok(new JsonObject { ["cached_opponent_data"] = state["cached_opponent_data"].DeepClone() });
        }

        // retire_arena_match: the match against the chosen opponent is given up before it is played: it is
        // recorded as lost, and the opponents drawn are let go.
        private JsonObject retireArenaMatch(JsonObject user, JsonObject request)
        {
            JsonObject state = arenaOf(user);
            JsonNode selected = state["cached_opponent_data"]?["selected_arena_opponent"];
            if (selected == null)
                return status(INVALID_REQUEST_PARAMETER);
            recordArenaMatch(user, state["cached_opponent_data"]["league_type"], selected["opponent"]?["other_user"], 0, 1, true);
            state["cached_opponent_data"] = null;
            state["transaction_key"] = null;
            return ok(new JsonObject());
        }

        // save_arena_info_already_read (MessageSaveArenaInfoAlreadyRead.AlreadyReadType): what the user has seen (awards, a
        // scout), kept on its arena state by type.
        private JsonObject saveArenaInfoAlreadyRead(JsonObject user, JsonObject request)
        {
            arenaOf(user)["already_read_" + ((int?)request["already_read_type"] ?? 0)] = request["target_id"]?.DeepClone();
            return ok(new JsonObject());
        }

        // play_arena_gacha: one draw, or as many as the tickets allow (is_more_than_once), each a prize of the
        // scout's group by its weight, the tickets paid; too few tickets are refused.
        private JsonObject playArenaGacha(JsonObject user, JsonObject request)
        {
            int plays = ((int?)request["is_more_than_once"] ?? 0) == 1 ? arenaScoutPlays(user) : 1;
            if (plays < 1 || itemCount(user, ARENA_SCOUT_TICKET_ID) < plays * ARENA_SCOUT_TICKET_COST)
                return status(REQUIREMENTS);
            addItem(user, ARENA_SCOUT_TICKET_ID, -plays * ARENA_SCOUT_TICKET_COST);
            List<Dictionary<string, string>> units = masterRows("gacha_units").Where(row => int.Parse(row["gacha_group"]) == ARENA_SCOUT_GACHA_GROUP).ToList();
            var results = new JsonArray();
            for (int i = 0; i < plays; i++)
            {
                Dictionary<string, string> unit = draw(units);
                int type = int.Parse(unit["target_type"]), value = int.Parse(unit["target_value"]);
                int count = m_random.Next(int.Parse(unit["cnt_min"]), int.Parse(unit["cnt_max"]) + 1);
                if (type == TARGET_FOOTBALLER)
                    addFootballer(user, value);
                else if (type == TARGET_ITEM)
                    addItem(user, value, count);
                results.Add(new JsonObject
                {
                    ["gacha_result"] = constant(type == TARGET_FOOTBALLER ? "ADD_FOOTBALLER_TO_USER_FOOTBALLER" : "ADD_ITEM_TO_STAKS"),
                    ["target_type"] = type,
                    ["target_value"] = value,
                    ["cnt"] = count,
                    ["user_box_id"] = null,
                });
            }
            return arenaScoutAnswer(user, new JsonObject { ["gacha_results"] = results, ["effect_type"] = 1 });
        }

        // The draws a multiple play makes: as many as the tickets held pay for, at most ARENA_SCOUT_MAX_PLAYS.
        private static int arenaScoutPlays(JsonObject user)
        {
            return Math.Min(ARENA_SCOUT_MAX_PLAYS, itemCount(user, ARENA_SCOUT_TICKET_ID) / ARENA_SCOUT_TICKET_COST);
        }

        // The arena scout as the client reads it (ArenaGachaInfoData): its schedule, ticket, the tickets held,
        // the draws a multiple play makes, no news (it is the one scout running), and its prizes in order, each with the gauge of its
        // chance.
        private JsonObject arenaScoutAnswer(JsonObject user, JsonObject answer)
        {
            List<Dictionary<string, string>> units = masterRows("gacha_units").Where(row => int.Parse(row["gacha_group"]) == ARENA_SCOUT_GACHA_GROUP).ToList();
            int total = units.Sum(row => int.Parse(row["weight"]));
            answer["arena_gacha_schedule_id"] = ARENA_SCOUT_SCHEDULE_ID;
            answer["ticket_id"] = ARENA_SCOUT_TICKET_ID;
            answer["ticket_cost"] = ARENA_SCOUT_TICKET_COST;
            answer["ticket_hold_count"] = itemCount(user, ARENA_SCOUT_TICKET_ID);
            answer["quantity"] = arenaScoutPlays(user);
            answer["new_flag"] = 0;
            answer["badge_count"] = 0;
            answer["arena_gacha_results"] = new JsonArray(units.OrderBy(row => int.Parse(row["weight"])).Select((row, index) => (JsonNode)new JsonObject
            {
                ["award_class"] = index + 1,
                ["target_type"] = int.Parse(row["target_type"]),
                ["target_value"] = int.Parse(row["target_value"]),
                ["cnt"] = int.Parse(row["cnt_max"]),
                ["expected_value_level"] = Math.Max(1, ARENA_SCOUT_GAUGE * int.Parse(row["weight"]) / Math.Max(1, total)),
                ["expected_value_movement"] = 0,
            }).ToArray());
            return ok(answer);
        }
    }
}
