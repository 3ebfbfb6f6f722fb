// Stand-in for the game's server (not part of this source): the career part's endpoints (career,
// league raid, the cups open for entry). A user's career is kept under the user's "career" key: the
// area and league entered, the league table of that league (the club and the league's rival clubs,
// career_leagues.official_game_npc_club_ids with their names from npc_clubs), the games played, the
// open match's transaction, the league raid that appeared, the leagues ended and the stars
// (evaluations) held in each league and area. Leagues, areas, rival clubs, raids and
// cups come from the master tables under data/master.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        // Network.StatusCode values of the career endpoints.
        public const int CAREER_RAID_EXPIRED = 1019;
        public const int NOT_ENOUGH_MATCH_POINT = 1082;
        public const int CUP_NOT_STATS = 1027;
        public const int CUP_USER_NOT_JOINED = 1030;

        // LeagueRanking.opponent_type (UserNPC_Flag).
        private const int OPPONENT_USER = 0;
        private const int OPPONENT_NPC = 1;

        partial void registerCareer()
        {
            m_endpoints["get_career_stats"] = (user, request) => ok(careerStats(user));
            m_endpoints["get_area_stats"] = getAreaStats;
            m_endpoints["get_league_stats"] = getLeagueStats;
            m_endpoints["save_entry_league"] = saveEntryLeague;
            m_endpoints["retire_league"] = retireLeague;
            m_endpoints["get_career_match_opponent"] = getCareerMatchOpponent;
            m_endpoints["start_career_match"] = (user, request) => startCareerMatch(user, request, "match");
            m_endpoints["save_career_match"] = saveCareerMatch;
            // A match given up at half time is saved with the score it stood at.
            m_endpoints["save_dummy_career_match"] = saveCareerMatch;
            m_endpoints["get_career_raid_match_opponent"] = getCareerRaidMatchOpponent;
            m_endpoints["start_career_raid_match"] = (user, request) => startCareerMatch(user, request, "raid_match");
            m_endpoints["save_career_raid_match"] = saveCareerRaidMatch;
            m_endpoints["save_dummy_raid_match"] = saveCareerRaidMatch;
            m_endpoints["retire_raid"] = retireRaid;
            m_endpoints["get_user_career_raid_results"] = getUserCareerRaidResults;
            m_endpoints["get_possibility_cup"] = getPossibilityCup;
            m_endpoints["get_cup_info"] = getCupInfo;
            m_endpoints["get_cup_helpers"] = getCupHelpers;
            m_endpoints["get_cup_match_opponent"] = getCupMatchOpponent;
            m_endpoints["start_cup_match"] = startCupMatch;
            m_endpoints["save_cup_match"] = saveCupMatch;
            m_endpoints["cancel_cup_entry"] = cancelCupEntry;
            m_endpoints["get_cup_rank_users"] = getCupRankUsers;
            m_endpoints["get_user_cup_stats"] = getUserCupStats;
        }

        private static JsonObject career(JsonObject user)
        {
            if (user["career"] == null)
                user["career"] = new JsonObject();
            return (JsonObject)user["career"];
        }

        // get_career_stats (and retire_raid): the area entered, the areas open to the club (every
        // normal area of career_areas, area_type 1) and the raid that appeared.
        private JsonObject careerStats(JsonObject user)
        {
            JsonObject state = career(user);
            var areas = new JsonArray();
            foreach (Dictionary<string, string> area in masterRows("career_areas").Where(a => a["area_type"] == "1"))
            {
                int id = int.Parse(area["id"]);
                areas.Add(new JsonObject
                {
                    ["career_area_id"] = id,
                    ["area_evaluations"] = (string)state["area_evaluations_" + id],
                    ["total_entry_league_num"] = (int?)state["entries_" + id] ?? 0,
                });
            }
            return new JsonObject
            {
                ["current_normal_area_id"] = state["area_id"]?.DeepClone(),
                ["current_event_area_id"] = null,
                ["open_normal_areas"] = areas,
                ["open_event_areas"] = new JsonArray(),
                ["challenge_raid"] = state["raid"]?.DeepClone(),
                ["formation_ids"] = null,
            };
        }

        // get_area_stats: the league entered in the area and each league of the area.
        private JsonObject getAreaStats(JsonObject user, JsonObject request)
        {
            int areaId = (int?)request["area_id"] ?? 0;
            JsonObject state = career(user);
            var leagues = new JsonArray();
            foreach (Dictionary<string, string> league in masterRows("career_leagues").Where(l => l["career_area_id"] == areaId.ToString()))
            {
                int id = int.Parse(league["id"]);
                leagues.Add(new JsonObject
                {
                    ["career_league_id"] = id,
                    ["league_evaluations"] = (string)state["league_evaluations_" + id],
                    ["league_drops"] = null,
                    ["entry_league_num"] = (int?)state["entries_league_" + id] ?? 0,
                });
            }
            if (leagues.Count == 0)
                return status(INVALID_REQUEST_PARAMETER);
            bool here = (int?)state["area_id"] == areaId;
            return ok(new JsonObject
            {
                ["current_league_id"] = here ? state["league_id"]?.DeepClone() : null,
                ["leagues_status"] = leagues,
            });
        }

        // get_league_stats: the table of the league entered.
        private JsonObject getLeagueStats(JsonObject user, JsonObject request)
        {
            int leagueId = (int?)request["league_id"] ?? 0;
            if ((int?)career(user)["league_id"] != leagueId)
                return status(INVALID_REQUEST_PARAMETER);
            return ok(leagueStats(user));
        }

        // save_entry_league: enters the league (leaving the one entered before) with a fresh table.
        private JsonObject saveEntryLeague(JsonObject user, JsonObject request)
        {
            int leagueId = (int?)request["league_id"] ?? 0;
            Dictionary<string, string> league = careerRow("career_leagues", leagueId);
            if (league == null)
                return status(INVALID_REQUEST_PARAMETER);
            JsonObject state = career(user);
            int areaId = int.Parse(league["career_area_id"]);
            state["area_id"] = areaId;
            state["league_id"] = leagueId;
            state["played"] = 0;
            state["streak"] = 0;
            state["transaction_key"] = null;
            state["entries_" + areaId] = ((int?)state["entries_" + areaId] ?? 0) + 1;
            state["entries_league_" + leagueId] = ((int?)state["entries_league_" + leagueId] ?? 0) + 1;
            var userData = (JsonObject)user["user"];
            var table = new JsonArray { tableRow(OPPONENT_USER, (int)userData["user_id"], (string)userData["club_name"], userData["nationality_id"], userData["emblem_item_id"]) };
            foreach (int npcId in rivals(league))
            {
                Dictionary<string, string> npc = careerRow("npc_clubs", npcId);
                if (npc != null)
                    table.Add(tableRow(OPPONENT_NPC, npcId, npc["club_name"], int.Parse(npc["nationality_id"]), int.Parse(npc["emblem_item_id"])));
            }
            state["table"] = table;
            JsonObject answer = leagueStats(user);
            answer["user_badges"] = withDefaults("UserBadges", new JsonObject());
            return ok(answer);
        }

        // retire_league: leaves the league entered, and its area, as the league's end does.
        private JsonObject retireLeague(JsonObject user, JsonObject request)
        {
            JsonObject state = career(user);
            if ((int?)state["league_id"] != ((int?)request["league_id"] ?? 0))
                return status(INVALID_REQUEST_PARAMETER);
            state["area_id"] = null;
            state["league_id"] = null;
            state["table"] = null;
            state["transaction_key"] = null;
            return ok(new JsonObject());
        }

        // get_career_match_opponent: the next rival of the league (the match point cost is paid
        // here) with a transaction the match's result is saved under.
        private JsonObject getCareerMatchOpponent(JsonObject user, JsonObject request)
        {
            JsonObject state = career(user);
            int leagueId = (int?)request["league_id"] ?? 0;
            if ((int?)state["league_id"] != leagueId)
                return status(INVALID_REQUEST_PARAMETER);
            Dictionary<string, string> league = careerRow("career_leagues", leagueId);
            JsonObject next = nextRival(user, league);
            if (next == null)
                return status(INVALID_REQUEST_PARAMETER);
            var userData = (JsonObject)user["user"];
            int cost = int.Parse(league["match_point_cost"]);
            int points = (int?)userData["match_point"] ?? 0;
            if (points < cost)
                return status(NOT_ENOUGH_MATCH_POINT);
            userData["match_point"] = points - cost;
            string key = Guid.NewGuid().ToString("N");
            state["transaction_key"] = key;
            state["opponent_id"] = next["user_id"].DeepClone();
            Dictionary<string, string> npc = careerRow("npc_clubs", (int)next["user_id"]);
            return ok(new JsonObject
            {
                ["transaction_key"] = key,
                ["other_user"] = next,
                ["user_team"] = npcTeam(npc),
                ["user_footballers"] = new JsonArray(),
                ["param_correction_seed"] = leagueId * 1000 + (int)state["played"],
            });
        }

        // start_career_match / start_career_raid_match: the first half is played under the open
        // transaction; the answer is the club as it stands.
        private JsonObject startCareerMatch(JsonObject user, JsonObject request, string kind)
        {
            JsonObject state = career(user);
            string key = kind == "match" ? (string)state["transaction_key"] : (string)state["raid_transaction_key"];
            if (key == null || key != (string)request["transaction_key"])
                return status(TRANSACTION_NOT_FOUND);
            JsonObject answer = matchAnswer(user);
            if (kind == "raid_match")
            {
                // The raid's footballer experience for each result: the league's it appeared in.
                Dictionary<string, string> league = careerRow("career_leagues", (int)state["league_id"]);
                foreach (string result in new[] { "win", "lose", "draw" })
                    answer["award_" + result + "_exp"] = int.Parse(league["award_" + result + "_footballer_exp"]);
            }
            return ok(answer);
        }

        // save_career_match: the result goes into the league table (3 points a win, 1 a draw) and the
        // transaction is closed; a raid appears once the league's advent_rate adds up to 100. The
        // result screen's next button posts the closed transaction again to complete the match
        // (MessageUseCompleteCareerMatch): it gets the answer the result got, counted once. After the
        // league's last official game the league ends (endLeague): no result going on is answered,
        // with the awards it gave.
        private JsonObject saveCareerMatch(JsonObject user, JsonObject request)
        {
            JsonObject state = career(user);
            JsonObject again = answeredBefore(state, "saved", request);
            if (again != null)
                return again;
            string key = (string)state["transaction_key"];
            if (key == null || key != (string)request["transaction_key"] || (int?)state["league_id"] != (int?)request["league_id"])
                return status(TRANSACTION_NOT_FOUND);
            int userScore = (int?)request["user_score"] ?? 0;
            int opponentScore = (int?)request["opponent_score"] ?? 0;
            var table = (JsonArray)state["table"];
            var userData = (JsonObject)user["user"];
            JsonObject own = table.Cast<JsonObject>().First(r => (int)r["opponent_type"] == OPPONENT_USER);
            JsonObject rival = table.Cast<JsonObject>().FirstOrDefault(r => (int)r["opponent_type"] == OPPONENT_NPC && (int)r["opponent_id"] == (int)state["opponent_id"]);
            addResult(own, userScore, opponentScore);
            if (rival != null)
                addResult(rival, opponentScore, userScore);
            state["played"] = (int)state["played"] + 1;
            state["streak"] = userScore > opponentScore ? (int)state["streak"] + 1 : 0;
            state["transaction_key"] = null;
            Dictionary<string, string> league = careerRow("career_leagues", (int)state["league_id"]);
            int advent = ((int?)state["raid_advent"] ?? 0) + int.Parse(league["advent_rate"]);
            JsonObject appeared = null;
            if (state["raid"] == null && advent >= 100)
            {
                advent -= 100;
                Dictionary<string, string> raid = masterRows("career_raids").FirstOrDefault();
                if (raid != null)
                {
                    appeared = new JsonObject
                    {
                        ["career_raid_id"] = int.Parse(raid["id"]),
                        ["raid_level"] = int.Parse(raid["raid_first_level"]),
                        ["win"] = 0,
                        ["lose"] = 0,
                        ["draw"] = 0,
                        ["raid_stay_time"] = raid["end_at"],
                        ["match_point_cost"] = int.Parse(league["match_point_cost"]),
                        ["raid_drops"] = null,
                    };
                    state["raid"] = appeared;
                }
            }
            state["raid_advent"] = advent;
            // The tutorial's match (a club whose tutorial is before its match's end): its result is the
            // tutorial's step MATCH_END (the client saves no such step; Top and the league result read it).
            int matchEnd = int.Parse(masterRows("tutorials").First(row => row["parameter_name"] == "V260_TUTORIAL_STATUS_MATCH_END")["id"]);
            if (((int?)userData["v260_tutorial_status"] ?? 0) < matchEnd)
                userData["v260_tutorial_status"] = matchEnd;
            JsonObject stats = leagueStats(user);
            var leagueAwards = new JsonArray();
            var areaAwards = new JsonArray();
            if (stats["next_match_user"] == null)
                endLeague(user, league, (int)stats["user_career_league_result"]["ranking"], leagueAwards, areaAwards);
            JsonObject answer = matchAnswer(user);
            answer["user"] = userData.DeepClone();
            foreach (var pair in stats)
                answer[pair.Key] = pair.Value?.DeepClone();
            if (stats["next_match_user"] == null)
                answer["user_career_league_result"] = null;
            answer["result_league_awards"] = leagueAwards;
            answer["result_area_awards"] = areaAwards;
            answer["appear_raid"] = appeared?.DeepClone();
            answer["league_result_id"] = (int)state["played"];
            keepAnswer(state, "saved", request, answer);
            return ok(answer);
        }

        // The league's end (its official games played): the league and its area are left and the league
        // is ended; the awards of the league's evaluations its result clears (career_leagues.league_awards,
        // condition_type 1: a final ranking of condition_value or better) are given once, and when every
        // league of the area is ended, those of the area's evaluations every league's stars reach
        // (career_areas.area_awards, area_evaluation_type n: n stars in each league).
        private void endLeague(JsonObject user, Dictionary<string, string> league, int ranking, JsonArray leagueAwards, JsonArray areaAwards)
        {
            JsonObject state = career(user);
            int leagueId = int.Parse(league["id"]);
            int areaId = int.Parse(league["career_area_id"]);
            state["area_id"] = null;
            state["league_id"] = null;
            state["table"] = null;
            state["ended_league_" + leagueId] = true;
            foreach (JsonObject award in awardList(league["league_awards"]))
            {
                if ((int)award["condition_type"] == 1 && ranking <= (int)award["condition_value"])
                    clearEvaluation(user, "league_evaluations_" + leagueId, (int)award["league_evaluation_type"], (JsonArray)award["league_award_items"], leagueAwards);
            }
            List<int> leagues = masterRows("career_leagues").Where(l => l["career_area_id"] == areaId.ToString()).Select(l => int.Parse(l["id"])).ToList();
            if (!leagues.All(id => state["ended_league_" + id] != null))
                return;
            int stars = leagues.Min(id => evaluations(state, "league_evaluations_" + id).Count(c => c == '1'));
            foreach (JsonObject award in awardList(careerRow("career_areas", areaId)["area_awards"]))
            {
                if ((int)award["area_evaluation_type"] <= stars)
                    clearEvaluation(user, "area_evaluations_" + areaId, (int)award["area_evaluation_type"], (JsonArray)award["area_award_items"], areaAwards);
            }
        }

        // An evaluation cleared: once only, its award items given and listed as a result's award.
        private void clearEvaluation(JsonObject user, string key, int type, JsonArray items, JsonArray results)
        {
            JsonObject state = career(user);
            char[] held = evaluations(state, key).ToCharArray();
            if (held[held.Length - type] == '1')
                return;
            held[held.Length - type] = '1';
            state[key] = new string(held);
            foreach (JsonObject item in items.Cast<JsonObject>())
                giveItem(user, (int)item["target_type"], (int)item["target_value"], (int)item["cnt"]);
            results.Add(new JsonObject { ["evaluation_type"] = type, ["result_bonus_item"] = items.DeepClone() });
        }

        // The evaluations held (a character a star, '1' cleared, the last one evaluation type 1).
        private static string evaluations(JsonObject state, string key)
        {
            return (string)state[key] ?? "000";
        }

        private static IEnumerable<JsonObject> awardList(string json)
        {
            return string.IsNullOrEmpty(json) ? Enumerable.Empty<JsonObject>() : ((JsonArray)JsonNode.Parse(json)).Cast<JsonObject>();
        }

        // get_career_raid_match_opponent: the raid club of the raid that appeared, at its level.
        private JsonObject getCareerRaidMatchOpponent(JsonObject user, JsonObject request)
        {
            JsonObject state = career(user);
            var raid = (JsonObject)state["raid"];
            if (raid == null || (int)raid["career_raid_id"] != ((int?)request["career_raid_id"] ?? 0))
                return status(CAREER_RAID_EXPIRED);
            var userData = (JsonObject)user["user"];
            int cost = (int)raid["match_point_cost"];
            int points = (int?)userData["match_point"] ?? 0;
            if (points < cost)
                return status(NOT_ENOUGH_MATCH_POINT);
            userData["match_point"] = points - cost;
            Dictionary<string, string> row = careerRow("career_raids", (int)raid["career_raid_id"]);
            int level = (int)raid["raid_level"];
            string key = Guid.NewGuid().ToString("N");
            state["raid_transaction_key"] = key;
            // The raid club: its own footballer as the captain up front (slot 10), the other field
            // slots from the master's outfield footballers, a goalkeeper (position 4) in goal.
            int boss = int.Parse(row["pc_footballer_id"]);
            List<Dictionary<string, string>> footballers = masterRows("pc_footballers").Where(f => int.Parse(f["id"]) != boss).ToList();
            List<int> others = footballers.Where(f => f["position_id"] != "4").Select(f => int.Parse(f["id"])).ToList();
            var team = withDefaults("TeamData", new JsonObject { ["deck_num"] = 1, ["formation_id"] = 1, ["main_deck_flag"] = 1 });
            for (int i = 1; i <= 10; i++)
                team["user_footballer_id" + i] = i == 10 ? boss : others[(i - 1) % others.Count];
            team["user_footballer_id_keeper"] = int.Parse(footballers.First(f => f["position_id"] == "4")["id"]);
            team["role_captain_num"] = 10;
            return ok(new JsonObject
            {
                ["user_team"] = team,
                ["transaction_key"] = key,
                ["club_power"] = level,
                ["skill1_level"] = level,
                ["skill2_level"] = level,
                ["skill3_level"] = level,
                ["setplay_skill_level"] = level,
                ["param_correction_seed"] = (int)raid["career_raid_id"] * 1000 + level,
            });
        }

        // save_career_raid_match: a win raises the raid's level (up to raid_max_level); the raid's
        // record is kept with the results. As with the league's, the result screen's next button
        // posts the closed transaction again (MessageUseCompleteRaidMatch) and gets the same answer.
        private JsonObject saveCareerRaidMatch(JsonObject user, JsonObject request)
        {
            JsonObject state = career(user);
            JsonObject again = answeredBefore(state, "raid_saved", request);
            if (again != null)
                return again;
            var raid = (JsonObject)state["raid"];
            string key = (string)state["raid_transaction_key"];
            if (raid == null || key == null || key != (string)request["transaction_key"])
                return status(TRANSACTION_NOT_FOUND);
            int userScore = (int?)request["user_score"] ?? 0;
            int opponentScore = (int?)request["opponent_score"] ?? 0;
            Dictionary<string, string> row = careerRow("career_raids", (int)raid["career_raid_id"]);
            if (userScore > opponentScore)
            {
                raid["win"] = (int)raid["win"] + 1;
                raid["raid_level"] = Math.Min((int)raid["raid_level"] + 1, int.Parse(row["raid_max_level"]));
            }
            else if (userScore < opponentScore)
                raid["lose"] = (int)raid["lose"] + 1;
            else
                raid["draw"] = (int)raid["draw"] + 1;
            state["raid_transaction_key"] = null;
            if (state["raid_results"] == null)
                state["raid_results"] = new JsonArray();
            ((JsonArray)state["raid_results"]).Add(raid.DeepClone());
            JsonObject answer = matchAnswer(user);
            answer["user_career_raid_result"] = raid.DeepClone();
            answer["league_result_id"] = (int?)state["played"] ?? 0;
            answer["raid_match_result_id"] = ((JsonArray)state["raid_results"]).Count;
            answer["next_league_id"] = state["league_id"]?.DeepClone();
            answer["next_raid_league_id"] = null;
            keepAnswer(state, "raid_saved", request, answer);
            return ok(answer);
        }

        // retire_raid: the raid is left; the answer is the career's state.
        private JsonObject retireRaid(JsonObject user, JsonObject request)
        {
            JsonObject state = career(user);
            var raid = (JsonObject)state["raid"];
            if (raid == null || (int)raid["career_raid_id"] != ((int?)request["career_raid_id"] ?? 0))
                return status(CAREER_RAID_EXPIRED);
            state["raid"] = null;
            state["raid_transaction_key"] = null;
            return ok(careerStats(user));
        }

        // get_user_career_raid_results: the raid records of the club, newest first, a page of them.
        private JsonObject getUserCareerRaidResults(JsonObject user, JsonObject request)
        {
            var results = ((JsonArray)career(user)["raid_results"])?.Cast<JsonObject>().Reverse().ToList() ?? new List<JsonObject>();
            int offset = (int?)request["offset"] ?? 0;
            int limit = (int?)request["limit"] ?? results.Count;
            var page = new JsonArray();
            foreach (JsonObject result in results.Skip(offset).Take(limit))
                page.Add(result.DeepClone());
            return ok(new JsonObject { ["user_career_raid_results"] = page, ["total_count"] = results.Count });
        }

        // get_possibility_cup: the cups the club can enter now (the regulation cups of
        // regulation_cup_schedules inside their entry time) and the cups it has entered.
        private JsonObject getPossibilityCup(JsonObject user, JsonObject request)
        {
            var regulationCups = new JsonArray();
            DateTime now = DateTime.UtcNow;
            foreach (Dictionary<string, string> cup in masterRows("regulation_cup_schedules"))
            {
                if (DateTime.Parse(cup["entry_start_at"]) <= now && now < DateTime.Parse(cup["entry_end_at"]))
                    regulationCups.Add(int.Parse(cup["id"]));
            }
            return ok(new JsonObject
            {
                ["current_cups"] = user["current_cups"]?.DeepClone() ?? new JsonArray(),
                ["cup_schedule_ids"] = new JsonArray(),
                ["regulation_cup_schedule_ids"] = regulationCups,
                ["challenge_cup_schedule_id"] = null,
                ["beginner_cup_schedule_id"] = null,
                ["finished_cup_results"] = new JsonArray(),
                ["get_campaign_items"] = null,
                ["cup_all_play_campaign_award_world_cup_groups"] = new JsonArray(),
            });
        }

        // ---- the cups ----
        // A club's cups: its entries (the user's "current_cups", CurrentCup: the cup, its phase, the deck entered) and its
        // result in each (the user's "cup_results", a CupResult by "<cup_type>_<schedule>": each phase's points, goal
        // difference, rank, wins, losses and draws). A regulation cup's phases come from regulation_cup_phases; its
        // opponents are the other clubs entered in it, in turn, each with the team it entered.

        // CurrentCup.STATUS.READY: a match can be played.
        private const int CUP_STATUS_READY = 1;

        // TeamData's flag of a cup's deck, by its deck type (game_constants DECK_TYPE_CUP, _REGULATION_CUP, _GUILD_CUP).
        private static readonly Dictionary<int, string> s_cupDeckFlags = new Dictionary<int, string>
        {
            [2] = "cup_deck_flag", [3] = "regulation_cup_deck_flag", [4] = "guild_cup_deck_flag",
        };

        // save_user_team of a cup's deck (deck_type): the deck saved is the club's deck of that kind. With a cup
        // (cup_type, target_schedule_value) it is the club's entry in it, from the cup's first phase.
        private void saveCupTeam(JsonObject user, JsonObject team, JsonObject request)
        {
            string flag;
            if (request["deck_type"] != null && s_cupDeckFlags.TryGetValue((int)request["deck_type"], out flag))
            {
                foreach (JsonObject deck in ((JsonArray)user["user_teams"]).Cast<JsonObject>())
                    deck[flag] = deck == team ? 1 : 0;
            }
            if (((int?)request["cup_type"] ?? 0) == 0)
                return;
            int cupType = (int)request["cup_type"];
            int schedule = (int?)request["target_schedule_value"] ?? 0;
            JsonArray entries = list(user, "current_cups");
            JsonObject entry = cupEntry(user, cupType, schedule);
            if (entry == null)
            {
                Dictionary<string, string> phase = cupPhase(schedule, 1);
                entry = new JsonObject
                {
                    ["cup_type"] = cupType,
                    ["target_schedule_value"] = schedule,
                    ["target_phase_id"] = phase == null ? null : int.Parse(phase["id"]),
                    ["rank_group"] = 0,
                    ["is_halfway"] = 0,
                    ["status"] = CUP_STATUS_READY,
                };
                entries.Add(entry);
            }
            entry["deck_num"] = request["deck_num"]?.DeepClone();
        }

        private static JsonObject cupEntry(JsonObject user, int cupType, int schedule)
        {
            return list(user, "current_cups").Cast<JsonObject>().FirstOrDefault(e => (int)e["cup_type"] == cupType && (int)e["target_schedule_value"] == schedule);
        }

        // The regulation cup's phase of that number.
        private Dictionary<string, string> cupPhase(int schedule, int number)
        {
            return masterRows("regulation_cup_phases").FirstOrDefault(p => p["regulation_cup_schedule_id"] == schedule.ToString() && p["phase_number"] == number.ToString());
        }

        // The club's result in the cup entered (a CupResult, its phase's fields counted from 0), its rank in its phase
        // among the clubs entered (by points, then goal difference).
        private JsonObject cupResult(JsonObject user, JsonObject entry)
        {
            if (user["cup_results"] == null)
                user["cup_results"] = new JsonObject();
            string key = cupKey(entry);
            if (!(user["cup_results"][key] is JsonObject result))
            {
                result = new JsonObject { ["cup_type"] = entry["cup_type"].DeepClone(), ["target_schedule_value"] = entry["target_schedule_value"].DeepClone(), ["target_rank_group"] = 0 };
                for (int number = 1; number <= 4; number++)
                {
                    foreach (string field in new[] { "point", "goal_diff", "ranking", "win", "lose", "draw", "result_viewed" })
                        result["phase_" + number + "_" + field] = 0;
                }
                user["cup_results"][key] = result;
            }
            result["target_phase_id"] = entry["target_phase_id"]?.DeepClone();
            string phase = "phase_" + phaseNumber(entry) + "_";
            List<JsonObject> entrants = cupEntrants(entry).OrderBy(u => (int)u["user"]["user_id"]).ToList();
            result[phase + "ranking"] = 1 + entrants.Count(other => other != user && outranks(cupStanding(other, entry), result, phase));
            return result;
        }

        private static string cupKey(JsonObject entry)
        {
            return entry["cup_type"] + "_" + entry["target_schedule_value"];
        }

        private int phaseNumber(JsonObject entry)
        {
            Dictionary<string, string> phase = entry["target_phase_id"] == null ? null : careerRow("regulation_cup_phases", (int)entry["target_phase_id"]);
            return phase == null ? 1 : int.Parse(phase["phase_number"]);
        }

        // Another club's result in the same cup, as it stands (null before it has one).
        private static JsonObject cupStanding(JsonObject other, JsonObject entry)
        {
            return other["cup_results"]?[cupKey(entry)] as JsonObject;
        }

        private static bool outranks(JsonObject other, JsonObject result, string phase)
        {
            int point = (int?)other?[phase + "point"] ?? 0, diff = (int?)other?[phase + "goal_diff"] ?? 0;
            return point > (int)result[phase + "point"] || (point == (int)result[phase + "point"] && diff > (int)result[phase + "goal_diff"]);
        }

        // The clubs entered in the entry's cup.
        private IEnumerable<JsonObject> cupEntrants(JsonObject entry)
        {
            return m_usersByUuid.Values.Where(u => cupEntry(u, (int)entry["cup_type"], (int)entry["target_schedule_value"]) != null);
        }

        // The entry a cup request names (cup_type, target_schedule_value), else null.
        private static JsonObject requestedCup(JsonObject user, JsonObject request)
        {
            return cupEntry(user, (int?)request["cup_type"] ?? 0, (int?)request["target_schedule_value"] ?? 0);
        }

        // get_cup_info: the club's result in a cup it entered.
        private JsonObject getCupInfo(JsonObject user, JsonObject request)
        {
            JsonObject entry = requestedCup(user, request);
            if (entry == null)
                return status(INVALID_REQUEST_PARAMETER);
            return ok(new JsonObject { ["current_cup_result"] = cupResult(user, entry).DeepClone() });
        }

        // get_cup_helpers: the footballers other clubs lend for cup matches, as the club's cup helper setting chooses them.
        private JsonObject getCupHelpers(JsonObject user, JsonObject request)
        {
            return ok(new JsonObject { ["helpers"] = offeredHelpers(user, CUP_HELPER_SETTING) });
        }

        // get_cup_match_opponent: the next of the other clubs entered (in turn, by the games played in the phase), with the
        // team it entered, its result, and a transaction the match is saved under; the phase's match point cost is paid.
        private JsonObject getCupMatchOpponent(JsonObject user, JsonObject request)
        {
            JsonObject entry = requestedCup(user, request);
            if (entry == null || entry["target_phase_id"] == null)
                return status(INVALID_REQUEST_PARAMETER);
            Dictionary<string, string> phase = careerRow("regulation_cup_phases", (int)entry["target_phase_id"]);
            JsonObject result = cupResult(user, entry);
            string field = "phase_" + phase["phase_number"] + "_";
            int played = (int)result[field + "win"] + (int)result[field + "lose"] + (int)result[field + "draw"];
            List<JsonObject> rivals = cupEntrants(entry).Where(u => u != user).OrderBy(u => (int)u["user"]["user_id"]).ToList();
            if (rivals.Count == 0 || played >= int.Parse(phase["max_games"]))
                return status(INVALID_REQUEST_PARAMETER);
            var userData = (JsonObject)user["user"];
            int cost = int.Parse(phase["match_point_cost"]), points = (int?)userData["match_point"] ?? 0;
            if (points < cost)
                return status(NOT_ENOUGH_MATCH_POINT);
            userData["match_point"] = points - cost;
            JsonObject rival = rivals[played % rivals.Count];
            JsonObject rivalEntry = cupEntry(rival, (int)entry["cup_type"], (int)entry["target_schedule_value"]);
            string key = Guid.NewGuid().ToString("N");
            entry["transaction_key"] = key;
            entry["opponent_id"] = rival["user"]["user_id"].DeepClone();
            return ok(new JsonObject
            {
                ["opponent"] = matchOpponent(user, rival, (int?)rivalEntry["deck_num"]),
                ["other_result"] = otherResult(cupStanding(rival, entry), field),
                ["transaction_key"] = key,
            });
        }

        // A club's result in a cup's phase as another sees it (OtherResult; no rank before it has a result).
        private static JsonObject otherResult(JsonObject standing, string phase)
        {
            return new JsonObject
            {
                ["ranking"] = (int?)standing?[phase + "ranking"] ?? -1,
                ["win_count"] = (int?)standing?[phase + "win"] ?? 0,
                ["lose_count"] = (int?)standing?[phase + "lose"] ?? 0,
                ["draw_count"] = (int?)standing?[phase + "draw"] ?? 0,
                ["score_diff"] = (int?)standing?[phase + "goal_diff"] ?? 0,
            };
        }

        // start_cup_match: the first half is played under the open transaction.
        private JsonObject startCupMatch(JsonObject user, JsonObject request)
        {
            JsonObject entry = requestedCup(user, request);
            if (entry == null || !isOpen(entry, request))
                return status(TRANSACTION_NOT_FOUND);
            return ok(matchAnswer(user));
        }

        // save_cup_match: the result goes into the phase's result (3 points a win, 1 a draw) and the transaction closes; as
        // the league's, the closed transaction posted again gets the answer the result got.
        private JsonObject saveCupMatch(JsonObject user, JsonObject request)
        {
            JsonObject entry = requestedCup(user, request);
            if (entry == null)
                return status(TRANSACTION_NOT_FOUND);
            JsonObject again = answeredBefore(entry, "saved", request);
            if (again != null)
                return again;
            if (!isOpen(entry, request))
                return status(TRANSACTION_NOT_FOUND);
            JsonObject result = cupResult(user, entry);
            string phase = "phase_" + phaseNumber(entry) + "_";
            int scored = (int?)request["user_score"] ?? 0, conceded = (int?)request["opponent_score"] ?? 0;
            addResult(result, scored, conceded, phase);
            // The match's stats (CupStats): the cup, its phase, the opponent and the figures the result sent.
            var stats = new JsonObject
            {
                ["cup_type"] = entry["cup_type"].DeepClone(),
                ["target_schedule_value"] = entry["target_schedule_value"].DeepClone(),
                ["target_phase_id"] = entry["target_phase_id"]?.DeepClone(),
                ["other_user"] = otherUserOf(user, matchUserById((int)entry["opponent_id"])),
            };
            foreach (string figure in new[] { "score", "formation", "possession", "skill", "shoot", "set_play", "scorer_footballers", "rating_footballers" })
            {
                stats["user_" + figure] = request["user_" + figure]?.DeepClone();
                stats["opponent_" + figure] = request["opponent_" + figure]?.DeepClone();
            }
            list(user, "cup_stats_" + cupKey(entry)).Add(stats);
            entry["transaction_key"] = null;
            JsonObject answer = matchAnswer(user);
            answer["current_cup_result"] = cupResult(user, entry).DeepClone();
            answer["get_campaign_items"] = new JsonArray();
            keepAnswer(entry, "saved", request, answer);
            return ok(answer);
        }

        // cancel_cup_entry: the club leaves the cup: its entry, its result and its matches' stats are forgotten and its deck is no
        // longer the cup's (a schedule cup's deck, cup_type 1, else the regulation cup's); the answer holds the club's teams.
        private JsonObject cancelCupEntry(JsonObject user, JsonObject request)
        {
            JsonObject entry = requestedCup(user, request);
            if (entry == null)
                return status(CUP_USER_NOT_JOINED);
            list(user, "current_cups").Remove(entry);
            (user["cup_results"] as JsonObject)?.Remove(cupKey(entry));
            user.Remove("cup_stats_" + cupKey(entry));
            string flag = (int)entry["cup_type"] == 1 ? "cup_deck_flag" : "regulation_cup_deck_flag";
            foreach (JsonObject deck in ((JsonArray)user["user_teams"]).Cast<JsonObject>())
                deck[flag] = 0;
            return ok(new JsonObject { ["user_teams"] = user["user_teams"].DeepClone() });
        }

        // Clubs a page of a cup's table holds.
        private const int CUP_RANKING_PAGE_SIZE = 20;

        // get_cup_rank_users: a page of the cup's table (the clubs entered, by their rank in the phase), the page holding the
        // club's own rank where own_rank asks for it, and the club's result.
        private JsonObject getCupRankUsers(JsonObject user, JsonObject request)
        {
            JsonObject entry = requestedCup(user, request);
            if (entry == null)
                return status(CUP_USER_NOT_JOINED);
            string phase = "phase_" + phaseNumber(entry) + "_";
            var table = cupEntrants(entry).Select(club => (club, result: cupResult(club, cupEntry(club, (int)entry["cup_type"], (int)entry["target_schedule_value"]))))
                .OrderBy(row => (int)row.result[phase + "ranking"]).ThenBy(row => (int)row.club["user"]["user_id"]).ToList();
            int pages = Math.Max(1, (table.Count + CUP_RANKING_PAGE_SIZE - 1) / CUP_RANKING_PAGE_SIZE);
            bool own = (int?)request["own_rank"] == 1;
            int page = own ? table.FindIndex(row => row.club == user) / CUP_RANKING_PAGE_SIZE + 1 : Math.Clamp((int?)request["page"] ?? 1, 1, pages);
            var rankings = new JsonArray();
            foreach (var row in table.Skip((page - 1) * CUP_RANKING_PAGE_SIZE).Take(CUP_RANKING_PAGE_SIZE))
                rankings.Add(new JsonObject { ["ranking"] = row.result[phase + "ranking"].DeepClone(), ["other_user"] = otherUserOf(user, row.club), ["other_result"] = otherResult(row.result, phase) });
            return ok(new JsonObject
            {
                ["cup_result"] = cupResult(user, entry).DeepClone(),
                ["cup_rankings"] = rankings,
                ["ranking_total_page"] = pages,
                ["page"] = page,
                ["is_own_rank"] = own ? 1 : 0,
            });
        }

        // get_user_cup_stats: the club's matches in the cup's phase, as save_cup_match kept them; none yet is the cup's "no stats".
        private JsonObject getUserCupStats(JsonObject user, JsonObject request)
        {
            JsonObject entry = requestedCup(user, request);
            if (entry == null)
                return status(CUP_USER_NOT_JOINED);
            var stats = new JsonArray();
            foreach (JsonObject match in list(user, "cup_stats_" + cupKey(entry)).Cast<JsonObject>().Where(m => (int?)m["target_phase_id"] == (int?)entry["target_phase_id"]))
                stats.Add(match.DeepClone());
            if (stats.Count == 0)
                return status(CUP_NOT_STATS);
            return ok(new JsonObject { ["cup_stats"] = stats });
        }

        // The league entered: the club's result, the table in rank order and the next rival (null
        // once the league's official games are played).
        private JsonObject leagueStats(JsonObject user)
        {
            JsonObject state = career(user);
            Dictionary<string, string> league = careerRow("career_leagues", (int)state["league_id"]);
            var ranked = ((JsonArray)state["table"]).Cast<JsonObject>()
                .OrderByDescending(r => (int)r["point"]).ThenByDescending(r => (int)r["goal_diff"]).ThenBy(r => (int)r["opponent_type"]).ToList();
            var rankings = new JsonArray();
            for (int i = 0; i < ranked.Count; i++)
            {
                ranked[i]["ranking"] = i + 1;
                rankings.Add(ranked[i].DeepClone());
            }
            JsonObject own = ranked.First(r => (int)r["opponent_type"] == OPPONENT_USER);
            return new JsonObject
            {
                ["user_career_league_result"] = new JsonObject
                {
                    ["point"] = own["point"].DeepClone(),
                    ["goal_diff"] = own["goal_diff"].DeepClone(),
                    ["ranking"] = own["ranking"].DeepClone(),
                    ["win"] = own["win"].DeepClone(),
                    ["lose"] = own["lose"].DeepClone(),
                    ["draw"] = own["draw"].DeepClone(),
                    ["play_now_league"] = state["played"].DeepClone(),
                    ["consecutive_victory"] = state["streak"].DeepClone(),
                },
                ["league_rankings"] = rankings,
                ["next_match_user"] = nextRival(user, league),
            };
        }

        // The rival of the next official game: the league's rivals in turn (twice round with
        // home_and_away); null once official_game_num games are played.
        private JsonObject nextRival(JsonObject user, Dictionary<string, string> league)
        {
            int played = (int?)career(user)["played"] ?? 0;
            List<int> order = rivals(league);
            if (league["home_and_away"] == "1")
                order = order.Concat(order).ToList();
            if (order.Count == 0 || played >= int.Parse(league["official_game_num"]))
                return null;
            Dictionary<string, string> npc = careerRow("npc_clubs", order[played % order.Count]);
            // An OtherUser: the rival club's own values, the fields a club of the server has (friends,
            // guild, trade) empty.
            var rival = new JsonObject();
            foreach (string key in new[] { "friend_inviting_count", "friend_invited_count", "tutorial_status", "helper_pc_footballer_id", "invitation_id", "language_id", "friendship", "teacher_disciple", "level_supporter_cnt", "trade_alive", "total_login_day", "guild_id", "guild_point", "guild_emblem_guild_item_id", "guild_nationality_id", "client_edition" })
                rival[key] = 0;
            foreach (string key in new[] { "helper_user_footballer", "friend_chat_room_no", "trade_created_at", "played_at", "guild_name" })
                rival[key] = null;
            foreach (var pair in new JsonObject
            {
                ["user_id"] = int.Parse(npc["id"]),
                ["division_id"] = ((JsonObject)user["user"])["division_id"]?.DeepClone(),
                ["emblem_item_id"] = int.Parse(npc["emblem_item_id"]),
                ["club_name"] = npc["club_name"],
                ["short_club_name"] = npc["short_club_name"],
                ["level"] = 1,
                ["nationality_id"] = int.Parse(npc["nationality_id"]),
                ["hometown_id"] = 0,
                ["club_phrase_id"] = int.Parse(npc["club_phrase_id"]),
                ["nickname_id"] = int.Parse(npc["nickname_id"]),
                ["field_uniform_items"] = uniformItems(npc["field_uniform_items"]),
                ["keeper_uniform_items"] = uniformItems(npc["keeper_uniform_items"]),
                ["friend_count"] = 0,
            })
                rival[pair.Key] = pair.Value?.DeepClone();
            return rival;
        }

        // The league's rival clubs (career_leagues.official_game_npc_club_ids).
        private static List<int> rivals(Dictionary<string, string> league)
        {
            var ids = new List<int>();
            if (!string.IsNullOrEmpty(league["official_game_npc_club_ids"]))
            {
                foreach (JsonNode item in (JsonArray)JsonNode.Parse(league["official_game_npc_club_ids"]))
                    ids.Add((int)item["npc_club_id"]);
            }
            return ids;
        }

        // An NPC club's team: its formation and its master footballers in their slots.
        private JsonObject npcTeam(Dictionary<string, string> npc)
        {
            var team = withDefaults("TeamData", new JsonObject { ["deck_num"] = 1, ["main_deck_flag"] = 1, ["formation_id"] = int.Parse(npc["formation_id"]) });
            for (int i = 1; i <= 10; i++)
                team["user_footballer_id" + i] = int.Parse(npc["pc_footballer_id" + i]);
            team["user_footballer_id_keeper"] = int.Parse(npc["pc_footballer_id_keeper"]);
            foreach (string role in new[] { "role_kicker_fk_short_num", "role_kicker_fk_long_num", "role_kicker_ck_left_num", "role_kicker_ck_right_num", "role_kicker_pk_num", "role_captain_num" })
                team[role] = int.Parse(npc[role]);
            return team;
        }

        private static JsonObject uniformItems(string json)
        {
            return string.IsNullOrEmpty(json) ? new JsonObject
            {
                ["shirt_item_id"] = 0, ["pants_item_id"] = 0, ["socks_item_id"] = 0, ["shoes_item_id"] = 0, ["gloves_item_id"] = 0,
            } : (JsonObject)JsonNode.Parse(json);
        }

        private static JsonObject tableRow(int type, int id, string clubName, JsonNode nationality, JsonNode emblem)
        {
            return new JsonObject
            {
                ["opponent_type"] = type,
                ["opponent_id"] = id,
                ["club_name"] = clubName,
                ["nationality_id"] = nationality?.DeepClone() ?? 0,
                ["emblem_item_id"] = emblem?.DeepClone() ?? 0,
                ["point"] = 0,
                ["goal_diff"] = 0,
                ["ranking"] = 0,
                ["win"] = 0,
                ["lose"] = 0,
                ["draw"] = 0,
            };
        }

        // A result added to a table's row (or a cup result's phase: its fields' prefix).
        private static void addResult(JsonObject row, int scored, int conceded, string prefix = "")
        {
            string key = prefix + (scored > conceded ? "win" : scored < conceded ? "lose" : "draw");
            row[key] = (int)row[key] + 1;
            row[prefix + "point"] = (int)row[prefix + "point"] + (scored > conceded ? 3 : scored == conceded ? 1 : 0);
            row[prefix + "goal_diff"] = (int)row[prefix + "goal_diff"] + scored - conceded;
        }

        // A match's transaction open under the request's key.
        private static bool isOpen(JsonObject state, JsonObject request)
        {
            return state["transaction_key"] != null && (string)state["transaction_key"] == (string)request["transaction_key"];
        }

        // The answer a result got (kept under savedKey by keepAnswer) when the request posts again the transaction it closed,
        // as the result screen's next does to complete the match; else null.
        private static JsonObject answeredBefore(JsonObject state, string savedKey, JsonObject request)
        {
            return state[savedKey] is JsonObject saved && (string)saved["transaction_key"] == (string)request["transaction_key"] ? ok((JsonObject)saved["answer"].DeepClone()) : null;
        }

        private static void keepAnswer(JsonObject state, string savedKey, JsonObject request, JsonObject answer)
        {
            state[savedKey] = new JsonObject { ["transaction_key"] = (string)request["transaction_key"], ["answer"] = answer.DeepClone() };
        }

        // A match result's answer: the club and its footballers as they stand.
        private static JsonObject matchAnswer(JsonObject user)
        {
            return new JsonObject
            {
                ["user_data"] = user["user"].DeepClone(),
                ["user_footballers"] = user["user_footballers"].DeepClone(),
                ["user_item_stacks"] = new JsonArray(),
                ["game_result_data"] = null,
            };
        }

        private Dictionary<string, string> careerRow(string table, int id)
        {
            return masterRows(table).FirstOrDefault(row => row["id"] == id.ToString());
        }
    }
}
