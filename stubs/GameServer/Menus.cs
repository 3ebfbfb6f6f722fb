// Stand-in for the game's server (not part of this source): the menus' endpoints - the team and
// formation save, the footballers' stock and their sale, the scout draw, the item shop, the items
// held and the user box. State is kept on the user's object (keys "user_item_stacks",
// "user_shops", "user_gachas", "gacha_transaction", "user_box", "user_footballer_stocks"); the shop's goods, the scouts and their draws come from
// the master tables under data/master.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        // Network.StatusCode values the menus' endpoints answer with.
        public const int NOT_ENOUGH_GAME_POINT = 1078;
        public const int NOT_ENOUGH_MONEY = 1084;
        public const int NOT_ENOUGH_MEDAL = 1083;
        public const int USER_FOOTBALLER_NOT_FOUND = 1113;
        public const int USER_ITEM_NOT_FOUND = 11;
        public const int ITEM_CANNOT_SELL_ON_DECK = 1068;
        public const int ITEM_NEED_NOT_BE_USED = 1070;
        public const int LIMIT_BONUS_POINT = 1072;
        public const int NOT_ENOUGH_BONUS_POINT = 1077;
        public const int REWRITING_TICKET = 1090;

        // ItemCategoryId and ExperienceType values the items' endpoints read.
        private const int CATEGORY_FOR_MATCH = 2;
        private const int EXPERIENCE_CLUB = 2;
        private const int EXPERIENCE_UNION = 3;

        // A footballer's abilities its bonus points are spent on (MessageAssignBonusPoints' keys).
        private static readonly string[] s_abilities =
        {
            "ability_finish", "ability_heading", "ability_control", "ability_assist", "ability_vision", "ability_deffense",
            "ability_tackle", "ability_kick_power", "ability_kick_accuracy", "ability_speed", "ability_toughness", "ability_stamina",
            "ability_saving", "ability_jump", "ability_positioning", "ability_reaction", "ability_coaching",
        };

        // A footballer's skill slots (normal_skill_slot_number 1-3, then the set play's and the passive's): its skill and the
        // skill ball item that gave it.
        private static readonly string[][] s_skillSlots =
        {
            new[] { "skill_id1", "skill_ball_item_id1" }, new[] { "skill_id2", "skill_ball_item_id2" }, new[] { "skill_id3", "skill_ball_item_id3" },
            new[] { "setplay_skill_id", "setplay_skill_ball_item_id" }, new[] { "passive_skill_id", "passive_skill_ball_item_id" },
        };

        // The shop's cost types (ItemDialog.CostType); a scout's are the COST_TYPE_* constants.
        private const int COST_GAME_POINT = 1;
        private const int COST_MONEY = 2;
        private const int COST_MEDAL = 3;

        // The target types of awards and box entries (TARGET_TYPE_* constants).
        private const int TARGET_FOOTBALLER = 1;
        private const int TARGET_ITEM = 2;

        // MessageSellItem.ItemType
        private const int SELL_ITEM = 1;
        private const int SELL_DECK_MEMBER = 2;

        private static readonly string[] s_teamSlots =
        {
            "user_footballer_id1", "user_footballer_id2", "user_footballer_id3", "user_footballer_id4", "user_footballer_id5",
            "user_footballer_id6", "user_footballer_id7", "user_footballer_id8", "user_footballer_id9", "user_footballer_id10",
            "user_footballer_id_keeper", "user_footballer_id_bench1", "user_footballer_id_bench2", "user_footballer_id_bench3",
            "user_footballer_id_bench4", "user_footballer_id_bench5", "user_footballer_id_bench6", "user_footballer_id_bench7",
        };

        private readonly Random m_random = new Random();
        private int m_nextBoxId = 1;

        partial void registerMenus()
        {
            m_endpoints["save_user_team"] = saveUserTeam;
            // The club house's stock of footballers (the stockyard's page).
            m_endpoints["get_user_footballer_stocks"] = (user, request) => ok(stocksPage(user, request));
            m_endpoints["sell_item"] = sellItem;
            m_endpoints["get_play_gachas"] = (user, request) => ok(new JsonObject
            {
                ["user_gachas"] = userGachas(user),
                ["user_tickets"] = userTickets(user),
                ["retry_gacha_status"] = null,
            });
            m_endpoints["play_gacha"] = playGacha;
            m_endpoints["cancel_retry_gacha"] = cancelRetryGacha;
            m_endpoints["get_user_shops"] = (user, request) => ok(new JsonObject
            {
                ["user_shops"] = userShops(user).DeepClone(),
                ["user_item_stacks"] = list(user, "user_item_stacks").DeepClone(),
            });
            m_endpoints["purchase_shop_item"] = purchaseShopItem;
            m_endpoints["get_user_item_stacks"] = (user, request) =>
            {
                int category = (int?)request["category"] ?? 0;
                var items = new JsonArray();
                foreach (JsonObject stack in list(user, "user_item_stacks").Cast<JsonObject>())
                {
                    if (category == 0 || (int)stack["category"] == category)
                        items.Add(stack.DeepClone());
                }
                return ok(new JsonObject { ["items"] = items });
            };
            m_endpoints["get_user_box_items"] = (user, request) =>
            {
                JsonArray box = userBox(user);
                // filter_type as the guild box's (GUILD_BOX_FILTER_TYPE): 2 the items, 3 the footballers (the trade's present box
                // tab lists them alone); a page from offset, at most limit.
                int filter = (int?)request["filter_type"] ?? 0;
                IEnumerable<JsonNode> page = box.Where(entry => filter == 2 ? (int)entry["target_type"] == TARGET_ITEM
                    : filter == 3 ? (int)entry["target_type"] == TARGET_FOOTBALLER : true).Skip((int?)request["offset"] ?? 0);
                return ok(new JsonObject
                {
                    ["items"] = new JsonArray(page.Take((int?)request["limit"] ?? box.Count).Select(entry => entry.DeepClone()).ToArray()),
                    ["user_clubhouse_cnt"] = ((JsonArray)user["user_footballers"]).Count,
                    ["total_count"] = box.Count,
                    ["footballer_count"] = box.Count(entry => (int)entry["target_type"] == TARGET_FOOTBALLER),
                });
            };
            m_endpoints["receive_user_box_item"] = receiveUserBoxItem;
            m_endpoints["sell_user_box_item"] = sellUserBoxItem;
            m_endpoints["save_user_footballer"] = saveUserFootballer;
            m_endpoints["use_item"] = useItem;
            m_endpoints["use_exp_ticket"] = useExpTicket;
            m_endpoints["use_item_footballer_give_skill"] = giveSkill;
            m_endpoints["use_item_footballer_del_skill"] = deleteSkill;
            m_endpoints["use_item_footballer_status_reset"] = resetStatus;
            m_endpoints["assign_bonus_points"] = assignBonusPoints;
            m_endpoints["use_item_limit_break"] = limitBreak;
            m_endpoints["awakening"] = awaken;
            m_endpoints["get_user_list"] = getUserList;
            m_endpoints["save_user_active_division"] = saveUserActiveDivision;
        }

        // The position keys of the stocks' filter (is_filter_position_bonus_*) in Formation.PositionBonus order: key i keeps the
        // footballers whose position_bonus[i] (their aptitude there) is above 0, as the stockyard sends them.
        private static readonly string[] s_positionBonuses =
            { "CB", "LB", "RB", "DMF", "CMF", "LWB", "RWB", "LM", "RM", "LAM", "RAM", "CAM", "SS", "FW", "LW", "RW", "CF", "ST" };

        // The stockyard's page as PlayerSort.Sort filters and orders a list: the stocks the position filters keep (a keeper by
        // is_filter_position_bonus_GK alone), by sort_type (PlayerSort.Define.SortType, the newest first where none is sent),
        // ascending where sort_keyword is 0 (CLASSIFICATION.NORMAL), the highest level, the position and the newest breaking
        // ties; from offset, at most limit. total_count counts all stocks, filter_count those kept.
        private JsonObject stocksPage(JsonObject user, JsonObject request)
        {
            JsonArray stocks = list(user, "user_footballer_stocks");
            bool[] positions = s_positionBonuses.Select(key => ((int?)request["is_filter_position_bonus_" + key] ?? 0) != 0).ToArray();
            bool keeper = ((int?)request["is_filter_position_bonus_GK"] ?? 0) != 0;
            List<JsonNode> kept = stocks.Where(f => !keeper && !positions.Contains(true) || (pcFootballer(f)["position_id"] == "4" ? keeper
                : JsonNode.Parse(pcFootballer(f)["position_bonus"]).AsArray().Where((aptitude, i) => i < positions.Length && positions[i] && (int)aptitude > 0).Any())).ToList();
            int type = (int?)request["sort_type"] ?? 1;
            Func<JsonNode, (long, long)> key = f => sortKey(f, type);
            IEnumerable<JsonNode> page = (((int?)request["sort_keyword"] ?? 1) == 0 ? kept.OrderBy(key) : kept.OrderByDescending(key))
                .ThenByDescending(f => (int)f["level"]).ThenBy(f => int.Parse(pcFootballer(f)["position_id"])).ThenByDescending(f => (long)f["id"])
                .Skip((int?)request["offset"] ?? 0).Take((int?)request["limit"] ?? stocks.Count);
            return new JsonObject
            {
                ["user_footballer_stocks"] = new JsonArray(page.Select(f => f.DeepClone()).ToArray()),
                ["total_count"] = stocks.Count,
                ["filter_count"] = kept.Count,
            };
        }

        private Dictionary<string, string> pcFootballer(JsonNode footballer)
        {
            return masterRow("pc_footballers", (int)footballer["footballer_id"]);
        }

        // What PlayerSort.Sort compares a footballer on for a sort type (0 Position, 1 Time, 2 Rare and then the specialty,
        // 3 Lv, 4 PlayerPower, 5 Specialty, 6 Weight, 7-23 the abilities in s_abilities' order, 24 Mental), the master's values
        // with the owned ones added. A field ability (not Toughness) puts the keepers first where ascending, a keeper's
        // (Saving to Coarching) the field players.
        private (long, long) sortKey(JsonNode footballer, int type)
        {
            Dictionary<string, string> pc = pcFootballer(footballer);
            Dictionary<string, string> specialty = masterRow("pc_footballer_specialties", int.Parse(pc["other_pc_footballers_specialty_id"]));
            int seq = specialty != null ? int.Parse(specialty["seq"]) : 0;
            bool isKeeper = pc["position_id"] == "4";
            Func<string, int> ability = name => int.Parse(pc[name]) + (int)footballer[name];
            switch (type)
            {
                case 0: return (int.Parse(pc["position_id"]), 0);
                case 1: return ((long)footballer["id"], 0);
                case 2: return (int.Parse(pc["rarity_id"]), -seq);
                case 3: return ((int)footballer["level"], 0);
                // PlayerPower: a field player's twelve abilities, a keeper's Total
                case 4: return ((isKeeper ? new[] { 10, 12, 13, 14, 15, 16 } : Enumerable.Range(0, 12)).Sum(i => ability(s_abilities[i])), 0);
                case 5: return (-seq, 0);
                case 6: return (int.Parse(pc["weight"]), 0);
                case 17: return (ability("ability_toughness"), 0);
                case 24: return (int.Parse(pc["talent_mental_toughness"]), 0);
            }
            bool keeperAbility = type >= 19;
            return (isKeeper == keeperAbility ? 1 : 0, isKeeper == keeperAbility ? ability(s_abilities[type - 7]) : 0);
        }

        // ---- the division choice (Others -> division): a device's clubs, one a division ----

        // A device's clubs by their division (uuid -> division -> the user's object); the one it logs in with is m_usersByUuid's.
        private readonly Dictionary<string, SortedDictionary<int, JsonObject>> m_clubsByDivision = new Dictionary<string, SortedDictionary<int, JsonObject>>();
        // The division a device's next club signs up in, where it chose one it has no club in (its next log-in finds none).
        private readonly Dictionary<string, int> m_newClubDivisions = new Dictionary<string, int>();

        private SortedDictionary<int, JsonObject> clubsByDivision(string uuid)
        {
            SortedDictionary<int, JsonObject> clubs;
            if (!m_clubsByDivision.TryGetValue(uuid, out clubs))
                m_clubsByDivision[uuid] = clubs = new SortedDictionary<int, JsonObject>();
            JsonObject active;
            if (m_usersByUuid.TryGetValue(uuid, out active))
                clubs[(int)active["user"]["division_id"]] = active;
            return clubs;
        }

        // get_user_list: the device's clubs (DivisionUser), the divisions table's ids and the division it plays in.
        private JsonObject getUserList(JsonObject user, JsonObject request)
        {
            var clubs = new JsonArray();
            foreach (JsonObject club in clubsByDivision((string)user["uuid"]).Values)
            {
                var data = (JsonObject)club["user"];
                JsonObject division = withDefaults("DivisionUser", new JsonObject());
                foreach (string key in division.Select(pair => pair.Key).ToList())
                {
                    if (data[key] != null)
                        division[key] = data[key].DeepClone();
                }
                clubs.Add(division);
            }
            return ok(new JsonObject
            {
                ["user_list"] = clubs,
                ["division_list"] = new JsonArray(masterRows("divisions").Select(row => (JsonNode)int.Parse(row["id"])).ToArray()),
                ["active_division_id"] = user["user"]["division_id"].DeepClone(),
            });
        }

        // save_user_active_division: the device plays in a division of the divisions table from its next log-in, with its club
        // there, or, where it has none, with the one it signs up next.
        private JsonObject saveUserActiveDivision(JsonObject user, JsonObject request)
        {
            int division = (int?)request["division_id"] ?? 0;
            if (masterRow("divisions", division) == null)
                return status(INVALID_REQUEST_PARAMETER);
            string uuid = (string)user["uuid"];
            JsonObject club;
            if (clubsByDivision(uuid).TryGetValue(division, out club))
            {
                m_usersByUuid[uuid] = club;
                m_newClubDivisions.Remove(uuid);
            }
            else
            {
                m_usersByUuid.Remove(uuid);
                m_newClubDivisions[uuid] = division;
            }
            return ok(new JsonObject());
        }

        // use_item: a match item gives the club back one match point, up to its level's most (club_levels); none is needed there.
        private JsonObject useItem(JsonObject user, JsonObject request)
        {
            int itemId = (int?)request["item_id"] ?? 0;
            Dictionary<string, string> item = masterRow("items", itemId);
            if (item == null || itemCount(user, itemId) < 1)
                return status(USER_ITEM_NOT_FOUND);
            if (int.Parse(item["category"]) != CATEGORY_FOR_MATCH)
                return status(INVALID_REQUEST_PARAMETER);
            var userData = (JsonObject)user["user"];
            int most = int.Parse(masterRow("club_levels", (int)userData["level"])["match_point_max"]);
            if ((int)userData["match_point"] >= most)
                return status(ITEM_NEED_NOT_BE_USED);
            userData["match_point"] = (int)userData["match_point"] + 1;
            addItem(user, itemId, -1);
            return ok(new JsonObject { ["user"] = userData.DeepClone(), ["user_item_stacks"] = list(user, "user_item_stacks").DeepClone() });
        }

        // use_exp_ticket: a club's (or union's) experience ticket runs for its experience_time (h:m:s) from now; one of the
        // same kind still running is replaced only when the request says so (is_rewriting).
        private JsonObject useExpTicket(JsonObject user, JsonObject request)
        {
            int itemId = (int?)request["item_id"] ?? 0;
            Dictionary<string, string> ticket = masterRows("experience_tickets").FirstOrDefault(row => int.Parse(row["item_id"]) == itemId);
            if (ticket == null || itemCount(user, itemId) < 1)
                return status(USER_ITEM_NOT_FOUND);
            int type = int.Parse(ticket["experience_type"]);
            if (type != EXPERIENCE_CLUB && type != EXPERIENCE_UNION)
                return status(INVALID_REQUEST_PARAMETER);
            var userData = (JsonObject)user["user"];
            string kind = type == EXPERIENCE_CLUB ? "club_exp" : "guild_point";
            DateTime running;
            if ((int)userData[kind + "_item_id"] > 0 && DateTime.TryParse((string)userData[kind + "_up_time"], out running) && running > DateTime.UtcNow
                && (int?)request["is_rewriting"] != 1)
                return status(REWRITING_TICKET);
            userData[kind + "_item_id"] = itemId;
            userData[kind + "_up_time"] = DateTime.UtcNow.Add(TimeSpan.Parse(ticket["experience_time"])).ToString("yyyy-MM-dd HH:mm:ss");
            addItem(user, itemId, -1);
            return ok(new JsonObject { ["user"] = userData.DeepClone() });
        }

        // The user's footballer of the request's user_footballer_id.
        private static JsonObject requestedFootballer(JsonObject user, JsonObject request)
        {
            long id = (long?)request["user_footballer_id"] ?? 0;
            return ((JsonArray)user["user_footballers"]).OfType<JsonObject>().FirstOrDefault(f => (long)f["id"] == id);
        }

        // save_user_footballer: what is sent of a footballer: his own name (empty: his master name again), shirt number (-1: none) and
        // protection; the club's footballers.
        private JsonObject saveUserFootballer(JsonObject user, JsonObject request)
        {
            JsonObject footballer = requestedFootballer(user, request);
            if (footballer == null)
                return status(USER_FOOTBALLER_NOT_FOUND);
            if (request["other_user_footballer_name"] != null)
                footballer["other_user_footballer_name"] = (string)request["other_user_footballer_name"] == "" ? null : request["other_user_footballer_name"].DeepClone();
            if (request["other_uniform_number"] != null)
                footballer["other_uniform_number"] = Math.Max(0, (int)request["other_uniform_number"]);
            if (request["other_protect"] != null)
                footballer["other_protect"] = request["other_protect"].DeepClone();
            return ok(new JsonObject { ["user_footballers"] = user["user_footballers"].DeepClone() });
        }

        // The slot a skill ball's kind fills: the sent normal slot (1-3) for a normal one, else the set play's or the passive's.
        private int skillSlot(int skillBallType, int normalSlot)
        {
            return skillBallType == constant("SKILL_BALL_TYPE_SETPLAY") ? 4 : skillBallType == constant("SKILL_BALL_TYPE_PASSIVE") ? 5 : normalSlot;
        }

        private JsonObject footballersAndTeams(JsonObject user)
        {
            return ok(new JsonObject { ["user_footballers"] = user["user_footballers"].DeepClone(), ["user_teams"] = user["user_teams"].DeepClone() });
        }

        // use_item_footballer_give_skill: a skill ball (skill_balls) teaches its skill in its slot, to the footballer it is for
        // (any, where it names none).
        private JsonObject giveSkill(JsonObject user, JsonObject request)
        {
            JsonObject footballer = requestedFootballer(user, request);
            int itemId = (int?)request["item_id"] ?? 0;
            Dictionary<string, string> ball = masterRows("skill_balls").FirstOrDefault(row => int.Parse(row["item_id"]) == itemId);
            if (footballer == null)
                return status(USER_FOOTBALLER_NOT_FOUND);
            if (ball == null || itemCount(user, itemId) < 1)
                return status(USER_ITEM_NOT_FOUND);
            int slot = skillSlot(int.Parse(ball["skill_ball_type"]), (int?)request["normal_skill_slot_number"] ?? 0);
            if (slot < 1 || slot > s_skillSlots.Length || (ball["footballer_id"] != "0" && ball["footballer_id"] != footballer["footballer_id"].ToString()))
                return status(INVALID_REQUEST_PARAMETER);
            footballer[s_skillSlots[slot - 1][0]] = int.Parse(ball["skill_primary_id"]);
            footballer[s_skillSlots[slot - 1][1]] = itemId;
            addItem(user, itemId, -1);
            return footballersAndTeams(user);
        }

        // use_item_footballer_del_skill: a skill remover takes the skill a ball gave out of its slot; the footballer's own
        // skill (pc_footballers) is back there.
        private JsonObject deleteSkill(JsonObject user, JsonObject request)
        {
            JsonObject footballer = requestedFootballer(user, request);
            int itemId = (int?)request["item_id"] ?? 0;
            if (footballer == null)
                return status(USER_FOOTBALLER_NOT_FOUND);
            if (itemCount(user, itemId) < 1)
                return status(USER_ITEM_NOT_FOUND);
            int slot = skillSlot((int?)request["skill_ball_type"] ?? 0, (int?)request["normal_skill_slot_number"] ?? 0);
            if (slot < 1 || slot > s_skillSlots.Length || (int)footballer[s_skillSlots[slot - 1][1]] == 0)
                return status(INVALID_REQUEST_PARAMETER);
            footballer[s_skillSlots[slot - 1][0]] = int.Parse(masterRow("pc_footballers", (int)footballer["footballer_id"])[s_skillSlots[slot - 1][0]]);
            footballer[s_skillSlots[slot - 1][1]] = 0;
            addItem(user, itemId, -1);
            return footballersAndTeams(user);
        }

        // use_item_footballer_status_reset: RESET_ALLOCATE_USE_COST of the reset item give back every bonus point spent.
        private JsonObject resetStatus(JsonObject user, JsonObject request)
        {
            JsonObject footballer = requestedFootballer(user, request);
            int itemId = (int?)request["item_id"] ?? 0;
            if (footballer == null)
                return status(USER_FOOTBALLER_NOT_FOUND);
            if (itemId != constant("RESET_ALLOCATE_ITEM_ID") || itemCount(user, itemId) < constant("RESET_ALLOCATE_USE_COST"))
                return status(NOT_ENOUGH_ITEM);
            foreach (string ability in s_abilities)
            {
                footballer["ability_bonus_point"] = (int)footballer["ability_bonus_point"] + (int)footballer[ability];
                footballer[ability] = 0;
            }
            addItem(user, itemId, -constant("RESET_ALLOCATE_USE_COST"));
            return footballersAndTeams(user);
        }

        // assign_bonus_points: the sent points go to the abilities, out of the footballer's bonus points.
        private JsonObject assignBonusPoints(JsonObject user, JsonObject request)
        {
            JsonObject footballer = requestedFootballer(user, request);
            if (footballer == null)
                return status(USER_FOOTBALLER_NOT_FOUND);
            int[] points = s_abilities.Select(ability => (int?)request[ability] ?? 0).ToArray();
            if (points.Any(point => point < 0) || points.Sum() == 0)
                return status(INVALID_REQUEST_BODY);
            if (points.Sum() > (int)footballer["ability_bonus_point"])
                return status(NOT_ENOUGH_BONUS_POINT);
            for (int i = 0; i < s_abilities.Length; i++)
                footballer[s_abilities[i]] = (int)footballer[s_abilities[i]] + points[i];
            footballer["ability_bonus_point"] = (int)footballer["ability_bonus_point"] - points.Sum();
            return ok(new JsonObject { ["user_footballer"] = footballer.DeepClone() });
        }

        // use_item_limit_break: the limit-break item of the footballer's rarity and specialty (limit_break_items) breaks one
        // more limit, up to LIMIT_BREAK_LIMIT_NUMBER.
        private JsonObject limitBreak(JsonObject user, JsonObject request)
        {
            JsonObject footballer = requestedFootballer(user, request);
            int itemId = (int?)request["item_id"] ?? 0;
            if (footballer == null)
                return status(USER_FOOTBALLER_NOT_FOUND);
            Dictionary<string, string> pc = masterRow("pc_footballers", (int)footballer["footballer_id"]);
            if (!masterRows("limit_break_items").Any(row => int.Parse(row["limit_break_item_id"]) == itemId && row["rarity_id"] == pc["rarity_id"]
                && row["pc_footballer_speciality_id"] == pc["other_pc_footballers_specialty_id"]) || (int)footballer["limit_break"] >= constant("LIMIT_BREAK_LIMIT_NUMBER"))
                return status(INVALID_REQUEST_PARAMETER);
            if (itemCount(user, itemId) < 1)
                return status(NOT_ENOUGH_ITEM);
            footballer["limit_break"] = (int)footballer["limit_break"] + 1;
            addItem(user, itemId, -1);
            return ok(new JsonObject { ["user_footballer"] = footballer.DeepClone() });
        }

        // awakening: a footballer past every limit break rises an awake level (to his specialty's awake_limit) for items whose
        // awake points (items.awake_point) reach AWAKE_REQUIRED_POINT_<the next level>.
        private JsonObject awaken(JsonObject user, JsonObject request)
        {
            JsonObject footballer = requestedFootballer(user, request);
            if (footballer == null)
                return status(USER_FOOTBALLER_NOT_FOUND);
            var used = ((request["use_item_stacks"] as JsonArray) ?? new JsonArray()).OfType<JsonArray>().Select(pair => new { item = (int)pair[0], count = (int)pair[1] }).ToList();
            if (used.Any(use => use.count < 1 || itemCount(user, use.item) < use.count))
                return status(NOT_ENOUGH_ITEM);
            int level = (int)footballer["awake_level"] + 1;
            Dictionary<string, string> specialty = masterRow("pc_footballer_specialties", int.Parse(masterRow("pc_footballers", (int)footballer["footballer_id"])["other_pc_footballers_specialty_id"]));
            int points = used.Sum(use => int.Parse(masterRow("items", use.item)["awake_point"]) * use.count);
            if ((int)footballer["limit_break"] < constant("LIMIT_BREAK_LIMIT_NUMBER") || specialty == null || level > int.Parse(specialty["awake_limit"])
                || points < constant("AWAKE_REQUIRED_POINT_" + level))
                return status(INVALID_REQUEST_PARAMETER);
            footballer["awake_level"] = level;
            foreach (var use in used)
                addItem(user, use.item, -use.count);
            return ok(new JsonObject { ["user_footballer"] = footballer.DeepClone(), ["user_item_stacks"] = list(user, "user_item_stacks").DeepClone() });
        }

        // save_user_team: the deck of deck_num takes the sent formation and footballers.
        private JsonObject saveUserTeam(JsonObject user, JsonObject request)
        {
            int deckNum = (int?)request["deck_num"] ?? 0;
            var footballers = new HashSet<long>(((JsonArray)user["user_footballers"]).Select(f => (long)f["id"]));
            foreach (string slot in s_teamSlots)
            {
                if (request[slot] != null && !footballers.Contains((long)request[slot]))
                    return status(USER_FOOTBALLER_NOT_FOUND);
            }
            var teams = (JsonArray)user["user_teams"];
            var team = teams.Cast<JsonObject>().FirstOrDefault(t => (int)t["deck_num"] == deckNum);
            if (team == null)
            {
                team = withDefaults("TeamData", new JsonObject { ["deck_num"] = deckNum });
                teams.Add(team);
            }
            foreach (string key in withDefaults("TeamData", new JsonObject()).Select(pair => pair.Key).ToList())
            {
                if (key != "deck_num" && request.ContainsKey(key))
                    team[key] = request[key]?.DeepClone();
            }
            // The slots a request leaves out are empty (MessageSaveUserTeam sends only the filled ones).
            foreach (string slot in s_teamSlots)
            {
                if (!request.ContainsKey(slot))
                    team[slot] = null;
            }
            saveCupTeam(user, team, request);
            return ok(new JsonObject
            {
                ["get_campaign_items"] = new JsonArray(),
                ["regulation_check"] = new JsonArray(),
                ["user_teams"] = teams.DeepClone(),
            });
        }

        // sell_item: footballers (not in a team, or in the stockyard) or items for their sell price in game points.
        private JsonObject sellItem(JsonObject user, JsonObject request)
        {
            var sold = JsonNode.Parse((string)request["sell_items"] ?? "[]") as JsonArray ?? new JsonArray();
            var footballers = (JsonArray)user["user_footballers"];
            JsonArray stocks = list(user, "user_footballer_stocks");
            var inTeams = new HashSet<long>();
            foreach (JsonObject team in ((JsonArray)user["user_teams"]).Cast<JsonObject>())
            {
                foreach (string slot in s_teamSlots)
                {
                    if (team[slot] != null)
                        inTeams.Add((long)team[slot]);
                }
            }
            int gain = 0;
            // A footballer is named by its own id, or by its footballer id (the sell list and the scout's sale send that
            // one): the club's first of it outside the teams, else the stockyard's first (the sell stockyard sells its own).
            Func<long, JsonNode> named = value => footballers.FirstOrDefault(f => (long)f["id"] == value)
                ?? footballers.FirstOrDefault(f => (int)f["footballer_id"] == value && !inTeams.Contains((long)f["id"]))
                ?? stocks.FirstOrDefault(f => (long)f["id"] == value || (int)f["footballer_id"] == value);
            foreach (JsonObject entry in sold.Cast<JsonObject>())
            {
                int type = (int)entry["sell_target_type"];
                long value = (long)entry["sell_target_value"];
                if (type == SELL_DECK_MEMBER)
                {
                    JsonNode footballer = named(value);
                    if (footballer == null)
                        return status(USER_FOOTBALLER_NOT_FOUND);
                    if (inTeams.Contains((long)footballer["id"]))
                        return status(ITEM_CANNOT_SELL_ON_DECK);
                }
                else if (type == SELL_ITEM && itemCount(user, (int)value) < (int)entry["sell_target_cnt"])
                    return status(USER_ITEM_NOT_FOUND);
            }
            foreach (JsonObject entry in sold.Cast<JsonObject>())
            {
                int type = (int)entry["sell_target_type"];
                long value = (long)entry["sell_target_value"];
                int count = (int)entry["sell_target_cnt"];
                if (type == SELL_DECK_MEMBER)
                {
                    JsonNode footballer = named(value);
                    Dictionary<string, string> master = masterRow("pc_footballers", (int)footballer["footballer_id"]);
                    gain += master != null ? int.Parse(master["other_sell_price"]) : 0;
                    if (!footballers.Remove(footballer))
                        stocks.Remove(footballer);
                }
                else
                {
                    Dictionary<string, string> master = masterRow("items", (int)value);
                    gain += (master != null ? int.Parse(master["sell_price"]) : 0) * count;
                    addItem(user, (int)value, -count);
                }
            }
            var userData = (JsonObject)user["user"];
            userData["game_point"] = (int)userData["game_point"] + gain;
            return ok(new JsonObject
            {
                ["user_footballers"] = footballers.DeepClone(),
                ["user_teams"] = user["user_teams"].DeepClone(),
                ["get_items"] = new JsonArray(),
                ["user"] = userData.DeepClone(),
            });
        }

        // The shop's goods the user sees (the shop_items table; the client lists the shop from these), each with what
        // the user bought of it.
        private JsonArray userShops(JsonObject user)
        {
            JsonArray shops = list(user, "user_shops");
            foreach (Dictionary<string, string> row in masterRows("shop_items"))
            {
                if (!shops.Any(s => (int)s["shop_item_id"] == int.Parse(row["id"])))
                    shops.Add(new JsonObject { ["shop_item_id"] = int.Parse(row["id"]), ["buy_count"] = 0, ["shop_close_time"] = "" });
            }
            return shops;
        }

        // The user's progress on each scout of the gacha_schedules table.
        private JsonArray userGachas(JsonObject user)
        {
            if (user["user_gachas"] == null)
            {
                var gachas = new JsonArray();
                // the tutorial's scouts only while the user's tutorial has its scout ahead
                bool inTutorial = ((int?)user["user"]["v260_tutorial_status"] ?? 0) <= tutorialScoutStep();
                foreach (Dictionary<string, string> schedule in masterRows("gacha_schedules"))
                {
                    if (!inTutorial && tutorialScouts().Contains(int.Parse(schedule["id"])))
                        continue;
                    gachas.Add(new JsonObject
                    {
                        ["gacha_schedule_id"] = int.Parse(schedule["id"]),
                        ["step"] = 1,
                        ["step_end_time"] = "",
                        ["play_now_step"] = 0,
                        ["play_total"] = 0,
                        ["rare1_num"] = 0, ["rare2_num"] = 0, ["rare3_num"] = 0, ["rare4_num"] = 0,
                        ["rare5_num"] = 0, ["rare6_num"] = 0, ["rare7_num"] = 0, ["rare7s_num"] = 0,
                        ["day_free1"] = new JsonObject { ["is_free"] = 0, ["start_at"] = "", ["end_at"] = "" },
                        ["day_free2"] = new JsonObject { ["is_free"] = 0, ["start_at"] = "", ["end_at"] = "" },
                    });
                }
                user["user_gachas"] = gachas;
            }
            return (JsonArray)user["user_gachas"].DeepClone();
        }

        private int[] tutorialScouts() { return new[] { constant("TUTORIAL_FIVE_GACHA_SCHEDULE_ID"), constant("TUTORIAL_RETRY_GACHA_SCHEDULE_ID") }; }
        private int tutorialScoutStep() { return int.Parse(masterRows("tutorials").First(row => row["parameter_name"] == "V260_TUTORIAL_STATUS_PLAY_GACHA")["id"]); }

        // play_gacha: the step's cost is paid, then continue_num draws from the step's gacha group,
        // each unit chosen by its weight; drawn footballers join the club.
        private JsonObject playGacha(JsonObject user, JsonObject request)
        {
            int scheduleId = (int?)request["gacha_schedule_id"] ?? 0;
            int step = (int?)request["step"] ?? 0;
            Dictionary<string, string> schedule = masterRow("gacha_schedules", scheduleId);
            Dictionary<string, string> stepRow = masterRows("gacha_steps").FirstOrDefault(row =>
                int.Parse(row["gacha_schedule_id"]) == scheduleId && int.Parse(row["step"]) == step);
            if (schedule == null || stepRow == null)
                return status(INVALID_REQUEST_PARAMETER);
            int scheduleCost = int.Parse(schedule["cost_type"]);
            int costType = scheduleCost == constant("COST_TYPE_GAME_POINT") ? COST_GAME_POINT
                : scheduleCost == constant("COST_TYPE_MONEY") ? COST_MONEY
                : scheduleCost == constant("COST_TYPE_MEDAL") ? COST_MEDAL : 0;
            // the scout's tickets (ticket_value of its ticket_item_category) first where the client asks for it (use_priority_ticket),
            // else the money, and the tickets where the money is short
            int ticketCategory = int.Parse(schedule["ticket_item_category"]), ticketValue = int.Parse(stepRow["ticket_value"]);
            bool ticketsHeld = ticketCategory != 0 && ticketValue > 0
                && userTickets(user).Where(t => (int)t["category"] == ticketCategory).Sum(t => (int)t["cnt"]) >= ticketValue;
            bool byTicket = ticketsHeld && (int?)request["use_priority_ticket"] == 1;
            int refused = byTicket ? SUCCESS : pay(user, costType, int.Parse(stepRow["cost_value"]));
            if (refused != SUCCESS && ticketsHeld)
                (byTicket, refused) = (true, SUCCESS);
            if (refused != SUCCESS)
                return status(refused);
            // the club's own (my gacha) tickets go first
            foreach (JsonObject ticket in userTickets(user).Cast<JsonObject>().Where(t => (int)t["category"] == ticketCategory).OrderByDescending(t => (int)t["is_my_gacha_ticket"]))
            {
                int used = byTicket ? Math.Min(ticketValue, (int)ticket["cnt"]) : 0;
                addItem(user, (int)ticket["item_id"], -used);
                ticketValue -= used;
            }
            int group = int.Parse(stepRow["gacha_group"]);
            List<Dictionary<string, string>> units = masterRows("gacha_units").Where(row => int.Parse(row["gacha_group"]) == group).ToList();
            var results = new JsonArray();
            for (int i = 0; i < Math.Max(1, int.Parse(stepRow["continue_num"])) && units.Count > 0; i++)
            {
                Dictionary<string, string> unit = draw(units);
                int type = int.Parse(unit["target_type"]);
                int value = int.Parse(unit["target_value"]);
                int count = m_random.Next(int.Parse(unit["cnt_min"]), int.Parse(unit["cnt_max"]) + 1);
                if (type == TARGET_FOOTBALLER)
                {
                    addFootballer(user, value);
                    // a scouted footballer is a reserve, in no team (the client adds it to its reserves); the tutorial's scout
                    // seats it on the main team's first empty bench seat (the tutorial's swap brings one on)
                    var main = ((JsonArray)user["user_teams"]).Cast<JsonObject>().FirstOrDefault(t => (int?)t["main_deck_flag"] == 1);
                    string seat = main == null || !tutorialScouts().Contains(scheduleId) ? null : s_teamSlots.Where(k => k.Contains("bench")).FirstOrDefault(k => main[k] == null);
                    if (seat != null)
                        main[seat] = ((JsonArray)user["user_footballers"]).Last()["id"].DeepClone();
                }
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
            addGachaHistory(user, scheduleId, step, byTicket ? constant("COST_TYPE_TICKET") : scheduleCost, int.Parse(stepRow[byTicket ? "ticket_value" : "cost_value"]), results);
            // the tutorial's scout played: the user's tutorial reaches its scout step (the client reads it from the answer's user)
            if (tutorialScouts().Contains(scheduleId) && ((int?)user["user"]["v260_tutorial_status"] ?? 0) < tutorialScoutStep())
                user["user"]["v260_tutorial_status"] = tutorialScoutStep();
            var gacha = ((JsonArray)userGachas(user).DeepClone()).Cast<JsonObject>().FirstOrDefault(g => (int)g["gacha_schedule_id"] == scheduleId);
            foreach (JsonObject kept in ((JsonArray)user["user_gachas"]).Cast<JsonObject>())
            {
                if ((int)kept["gacha_schedule_id"] == scheduleId)
                {
                    kept["play_total"] = (int)kept["play_total"] + 1;
                    kept["play_now_step"] = step;
                }
            }
            // the draw stays open under its transaction key until the client ends it without a retry (cancel_retry_gacha)
            string key = Guid.NewGuid().ToString("N");
            user["gacha_transaction"] = new JsonObject { ["transaction_key"] = key, ["gacha_schedule_id"] = scheduleId, ["gacha_results"] = results.DeepClone() };
            return ok(new JsonObject
            {
                ["gacha_results"] = results,
                ["transaction_key"] = key,
                ["retry_end_time"] = "",
                ["retry_num"] = 0,
                ["user_gachas"] = userGachas(user),
                ["user_tickets"] = userTickets(user),
                ["user_teams"] = user["user_teams"].DeepClone(),
                ["user_footballers"] = user["user_footballers"].DeepClone(),
                ["user"] = user["user"].DeepClone(),
            });
        }

        // cancel_retry_gacha: the open draw of the sent transaction key and scout ends as drawn; its results and the club after it.
        private JsonObject cancelRetryGacha(JsonObject user, JsonObject request)
        {
            JsonNode open = user["gacha_transaction"];
            if (open == null || (string)open["transaction_key"] != (string)request["transaction_key"] || (int)open["gacha_schedule_id"] != ((int?)request["gacha_id"] ?? 0))
                return status(TRANSACTION_NOT_FOUND);
            user.Remove("gacha_transaction");
            return ok(new JsonObject
            {
                ["gacha_results"] = open["gacha_results"].DeepClone(),
                ["user_gachas"] = userGachas(user),
                ["user_tickets"] = userTickets(user),
                ["user_teams"] = user["user_teams"].DeepClone(),
                ["user_footballers"] = user["user_footballers"].DeepClone(),
            });
        }

        private Dictionary<string, string> draw(List<Dictionary<string, string>> units)
        {
            int total = units.Sum(unit => int.Parse(unit["weight"]));
            int pick = m_random.Next(Math.Max(1, total));
            foreach (Dictionary<string, string> unit in units)
            {
                pick -= int.Parse(unit["weight"]);
                if (pick < 0)
                    return unit;
            }
            return units[units.Count - 1];
        }

        // purchase_shop_item: count of the shop item for its cost in the sent payment method; the
        // goods (shop_item_contents) go to the items held.
        private JsonObject purchaseShopItem(JsonObject user, JsonObject request)
        {
            int shopItemId = (int?)request["shop_item_id"] ?? 0;
            int count = Math.Max(1, (int?)request["count"] ?? 1);
            Dictionary<string, string> shopItem = masterRow("shop_items", shopItemId);
            if (shopItem == null)
                return status(INVALID_REQUEST_PARAMETER);
            int costType = int.Parse(shopItem["cost_type"]);
            int refused = pay(user, costType, int.Parse(shopItem["cost_value"]) * count);
            if (refused != SUCCESS)
                return status(refused);
            var bought = new JsonArray();
            foreach (JsonObject goods in ((JsonArray)JsonNode.Parse(shopItem["shop_item_contents"])).Cast<JsonObject>())
            {
                int cnt = (int)goods["cnt"] * count;
                if ((int)goods["target_type"] == TARGET_ITEM)
                    addItem(user, (int)goods["target_value"], cnt);
                bought.Add(new JsonObject { ["target_type"] = goods["target_type"].DeepClone(), ["target_value"] = goods["target_value"].DeepClone(), ["cnt"] = cnt });
            }
            JsonArray shops = userShops(user);
            var shop = shops.Cast<JsonObject>().First(s => (int)s["shop_item_id"] == shopItemId);
            shop["buy_count"] = (int)shop["buy_count"] + count;
            return ok(new JsonObject
            {
                ["user_shops"] = shops.DeepClone(),
                ["buy_results"] = bought,
                ["user_item_stacks"] = list(user, "user_item_stacks").DeepClone(),
                ["user"] = user["user"].DeepClone(),
            });
        }

        // The price taken from the user's balance of the cost type; the status when it is short.
        private static int pay(JsonObject user, int costType, int price)
        {
            var userData = (JsonObject)user["user"];
            switch (costType)
            {
                case COST_GAME_POINT:
                    if ((int)userData["game_point"] < price)
                        return NOT_ENOUGH_GAME_POINT;
                    userData["game_point"] = (int)userData["game_point"] - price;
                    return SUCCESS;
                case COST_MONEY:
                    int free = (int)userData["free_money"], toll = (int)userData["toll_money"];
                    if (free + toll < price)
                        return NOT_ENOUGH_MONEY;
                    userData["free_money"] = free - Math.Min(free, price);
                    userData["toll_money"] = toll - (price - Math.Min(free, price));
                    return SUCCESS;
                case COST_MEDAL:
                    if ((int)userData["medal"] < price)
                        return NOT_ENOUGH_MEDAL;
                    userData["medal"] = (int)userData["medal"] - price;
                    return SUCCESS;
            }
            return INVALID_REQUEST_PARAMETER;
        }

        // The user box: what was sent to the user to receive (start.json "user_box" at first).
        private JsonArray userBox(JsonObject user)
        {
            if (user["user_box"] == null)
            {
                var box = new JsonArray();
                foreach (JsonObject entry in ((JsonArray)readData("start.json")["user_box"] ?? new JsonArray()).Cast<JsonObject>())
                {
                    box.Add(new JsonObject
                    {
                        ["id"] = m_nextBoxId++,
                        ["present_reason_id"] = entry["present_reason_id"]?.DeepClone() ?? 1,
                        ["send_user_id"] = 0,
                        ["send_club_name"] = "",
                        ["target_type"] = entry["target_type"].DeepClone(),
                        ["target_value"] = entry["target_value"].DeepClone(),
                        ["cnt"] = entry["cnt"].DeepClone(),
                        ["clubhouse_level"] = 0,
                        ["clubhouse_other_can_trade"] = 0,
                        ["receive_end_time"] = DateTime.UtcNow.AddDays(30).ToString("yyyy-MM-dd HH:mm:ss"),
                        ["target_sub_type"] = null,
                        ["limit_break"] = 0,
                    });
                }
                user["user_box"] = box;
            }
            return (JsonArray)user["user_box"];
        }

        // receive_user_box_item: the box entries of box_receive_ids go to the club.
        private JsonObject receiveUserBoxItem(JsonObject user, JsonObject request)
        {
            JsonArray box = userBox(user);
            var ids = ((JsonArray)request["box_receive_ids"] ?? new JsonArray()).Select(id => (int)id).ToList();
            List<JsonNode> taken = box.Where(entry => ids.Contains((int)entry["id"])).ToList();
            if (taken.Count == 0 || taken.Count != ids.Count)
                return status(USER_ITEM_NOT_FOUND);
            var results = new JsonArray();
            foreach (JsonNode entry in taken)
            {
                int type = (int)entry["target_type"], value = (int)entry["target_value"], count = (int)entry["cnt"];
                if (type == TARGET_FOOTBALLER)
                {
                    for (int i = 0; i < count; i++)
                        addFootballer(user, value);
                }
                else if (type == TARGET_ITEM)
                {
                    int before = itemCount(user, value);
                    addItem(user, value, count);
                    results.Add(new JsonObject { ["item_id"] = value, ["receive_result"] = 1, ["before_cnt"] = before, ["after_cnt"] = itemCount(user, value) });
                }
                box.Remove(entry);
            }
            return ok(new JsonObject
            {
                ["user_footballers"] = user["user_footballers"].DeepClone(),
                ["user_teams"] = user["user_teams"].DeepClone(),
                ["receive_item_results"] = results,
                ["absorb_result"] = null,
                ["user_item_stacks"] = list(user, "user_item_stacks").DeepClone(),
            });
        }

        // sell_user_box_item: the box entries of ids sold for their sell price in game points.
        private JsonObject sellUserBoxItem(JsonObject user, JsonObject request)
        {
            JsonArray box = userBox(user);
            var ids = ((JsonArray)request["ids"] ?? new JsonArray()).Select(id => (int)id).ToList();
            List<JsonNode> sold = box.Where(entry => ids.Contains((int)entry["id"])).ToList();
            if (sold.Count == 0 || sold.Count != ids.Count)
                return status(USER_ITEM_NOT_FOUND);
            int gain = 0;
            foreach (JsonNode entry in sold)
            {
                bool footballer = (int)entry["target_type"] == TARGET_FOOTBALLER;
                Dictionary<string, string> master = masterRow(footballer ? "pc_footballers" : "items", (int)entry["target_value"]);
                gain += (master != null ? int.Parse(master[footballer ? "other_sell_price" : "sell_price"]) : 0) * (int)entry["cnt"];
                box.Remove(entry);
            }
            var userData = (JsonObject)user["user"];
            userData["game_point"] = (int)userData["game_point"] + gain;
            return ok(new JsonObject
            {
                ["game_point"] = gain,
                ["get_items"] = new JsonArray(),
                ["user"] = userData.DeepClone(),
            });
        }

        private void addFootballer(JsonObject user, int pcFootballerId)
        {
            // A footballer scouted or received may be given and traded on (as the client's SetupUserGachaResult/SetupUserBox set it).
            JsonObject footballer = withDefaults("OwnedFootballerData", new JsonObject { ["footballer_type"] = 1, ["footballer_id"] = pcFootballerId, ["level"] = 1, ["other_can_present"] = 1, ["other_can_trade"] = 1 });
            footballer["id"] = m_nextFootballerId++;
            ((JsonArray)user["user_footballers"]).Add(footballer);
        }

        private static int itemCount(JsonObject user, int itemId)
        {
            JsonNode stack = list(user, "user_item_stacks").FirstOrDefault(s => (int)s["item_id"] == itemId);
            return stack == null ? 0 : (int)stack["cnt"];
        }

        // count more (or fewer) of an item held; an item none is left of goes from the list.
        private void addItem(JsonObject user, int itemId, int count)
        {
            JsonArray stacks = list(user, "user_item_stacks");
            var stack = stacks.Cast<JsonObject>().FirstOrDefault(s => (int)s["item_id"] == itemId);
            if (stack == null)
            {
                Dictionary<string, string> item = masterRow("items", itemId);
                stack = new JsonObject { ["item_id"] = itemId, ["category"] = item != null ? int.Parse(item["category"]) : 0, ["cnt"] = 0 };
                stacks.Add(stack);
            }
            stack["cnt"] = (int)stack["cnt"] + count;
            if ((int)stack["cnt"] <= 0)
                stacks.Remove(stack);
            // the header's count (UserData.total_ticket_number): the scout tickets held
            user["user"]["total_ticket_number"] = userTickets(user).Sum(t => (int)t["cnt"]);
        }

        // The scout tickets (user_tickets): each item of the ticket categories (GACHA_TICKET_SERIES_ITEM_CATEGORY to
        // GACHA_TICKET_END, 299) with the count held, none held too (the scout keeps its last list where none comes).
        private JsonArray userTickets(JsonObject user)
        {
            int first = constant("GACHA_TICKET_SERIES_ITEM_CATEGORY");
            return new JsonArray(masterRows("items").Where(item => int.Parse(item["category"]) >= first && int.Parse(item["category"]) <= 299)
                .Select(item => (JsonNode)new JsonObject { ["item_id"] = int.Parse(item["id"]), ["cnt"] = itemCount(user, int.Parse(item["id"])),
                    ["category"] = int.Parse(item["category"]), ["is_my_gacha_ticket"] = int.Parse(item["is_my_gacha_ticket"]) }).ToArray());
        }

        // A list kept on the user under key, made empty on first use.
        private static JsonArray list(JsonObject user, string key)
        {
            if (user[key] == null)
                user[key] = new JsonArray();
            return (JsonArray)user[key];
        }

        // ---- master tables: masterRow, masterRowByName and masterRows (Platform.cs) read data/master ----

        // A number of the game_constants table, by its name.
        private int constant(string name)
        {
            return int.Parse(masterRowByName("game_constants", name)["value"]);
        }
    }
}
