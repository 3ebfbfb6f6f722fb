// Stand-in for the game's server (not part of this source): the exchanges' endpoints - the medal
// and ticket exchanges (exchange_medals and exchange_tickets: what an exchange costs and gives), the
// stockyard (the footballers sent out of the club, "user_footballer_stocks"), the club's titles
// (the nicknames it holds, start.json "nicknames" at first), the scout's history ("gacha_histories",
// one entry a draw), a scout's reset and the club's content stage. State is kept on the user's object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        // ExchangeResult.exchange_result: a footballer joined the club, an item held.
        private const int EXCHANGE_PLAYER_RESERVE = 1;
        private const int EXCHANGE_ITEM = 5;

        partial void registerExchanges()
        {
            m_endpoints["get_user_exchanges"] = (user, request) => ok(new JsonObject
            {
                ["user_exchange_medals"] = userExchanges(user, "exchange_medals").DeepClone(),
                ["user_item_stacks"] = list(user, "user_item_stacks").DeepClone(),
            });
            m_endpoints["exchange_medal_item"] = (user, request) => exchange(user, "exchange_medals", (int?)request["exchange_medal_id"] ?? 0, (int?)request["num"] ?? 0);
            m_endpoints["get_user_exchange_tickets"] = (user, request) => ok(new JsonObject
            {
                ["user_exchange_tickets"] = userExchanges(user, "exchange_tickets").DeepClone(),
                ["user_item_stacks"] = list(user, "user_item_stacks").DeepClone(),
            });
            m_endpoints["exchange_ticket_item"] = (user, request) => exchange(user, "exchange_tickets", (int?)request["exchange_ticket_id"] ?? 0, (int?)request["num"] ?? 0);
            m_endpoints["send_user_footballer_stocks"] = sendUserFootballerStocks;
            m_endpoints["receive_user_footballer_stocks"] = receiveUserFootballerStocks;
            m_endpoints["get_user_nicknames"] = (user, request) => ok(new JsonObject
            {
                ["nicknames"] = new JsonArray(userNicknames(user).Select(id => (JsonNode)new JsonObject { ["id"] = id, ["created_at"] = "" }).ToArray()),
            });
            m_endpoints["save_user_nicknames"] = (user, request) =>
            {
                int id = (int?)request["id"] ?? 0;
                if (!userNicknames(user).Contains(id))
                    return status(INVALID_REQUEST_PARAMETER);
                user["user"]["nickname_id"] = id;
                return ok(new JsonObject());
            };
            m_endpoints["get_gacha_histories"] = getGachaHistories;
            m_endpoints["reset_box_gacha"] = resetBoxGacha;
            // The content stage the club has reached (sent as a number's text).
            m_endpoints["save_user_content_status"] = (user, request) =>
            {
                if (!int.TryParse(request["content_status"]?.ToString(), out int stage))
                    return status(INVALID_REQUEST_PARAMETER);
                user["user"]["content_status"] = stage;
                return ok(new JsonObject());
            };
        }

        // The user's count of each exchange of the table (exchange_medals, exchange_tickets), kept under user_<table>.
        private JsonArray userExchanges(JsonObject user, string table)
        {
            string idKey = table.Substring(0, table.Length - 1) + "_id";
            JsonArray exchanges = list(user, "user_" + table);
            foreach (Dictionary<string, string> row in masterRows(table))
            {
                if (!exchanges.Any(e => (int)e[idKey] == int.Parse(row["id"])))
                    exchanges.Add(new JsonObject { [idKey] = int.Parse(row["id"]), ["now_exchange_count"] = 0, ["exchange_limit_end_time"] = "" });
            }
            return exchanges;
        }

        // num exchanges of the table's row: exchange_num medals (or tickets of its ticket item) each, for its exchange_items,
        // at most limit_number in all where it is set.
        private JsonObject exchange(JsonObject user, string table, int id, int num)
        {
            Dictionary<string, string> row = masterRow(table, id);
            if (row == null || num < 1)
                return status(INVALID_REQUEST_PARAMETER);
            JsonNode counted = userExchanges(user, table).First(e => (int)e[table.Substring(0, table.Length - 1) + "_id"] == id);
            int limit = int.Parse(row["limit_number"]), cost = int.Parse(row["exchange_num"]) * num;
            if (limit > 0 && (int)counted["now_exchange_count"] + num > limit)
                return status(INVALID_REQUEST_PARAMETER);
            if (table == "exchange_medals")
            {
                int refused = pay(user, COST_MEDAL, cost);
                if (refused != SUCCESS)
                    return status(refused);
            }
            else
            {
                int ticket = int.Parse(row["exchange_ticket_item_id"]);
                if (itemCount(user, ticket) < cost)
                    return status(NOT_ENOUGH_ITEM);
                addItem(user, ticket, -cost);
            }
            counted["now_exchange_count"] = (int)counted["now_exchange_count"] + num;
            var results = new JsonArray();
            foreach (JsonObject given in ((JsonArray)JsonNode.Parse(row["exchange_items"])).Cast<JsonObject>())
            {
                int type = (int)given["target_type"], value = (int)given["target_value"], count = (int)given["cnt"] * num;
                if (type == TARGET_FOOTBALLER)
                {
                    for (int i = 0; i < count; i++)
                        addFootballer(user, value);
                }
                else if (type == TARGET_ITEM)
                    addItem(user, value, count);
                results.Add(new JsonObject { ["exchange_result"] = type == TARGET_FOOTBALLER ? EXCHANGE_PLAYER_RESERVE : EXCHANGE_ITEM, ["target_type"] = type, ["target_value"] = value, ["cnt"] = count });
            }
            return ok(new JsonObject
            {
                ["user_" + table] = userExchanges(user, table).DeepClone(),
                ["exchange_results"] = results,
                ["user_item_stacks"] = list(user, "user_item_stacks").DeepClone(),
                ["user_footballers"] = user["user_footballers"].DeepClone(),
                ["user_teams"] = user["user_teams"].DeepClone(),
                ["user"] = user["user"].DeepClone(),
            });
        }

        // The footballers of user_footballer_ids, in no team, go from the club to its stockyard.
        private JsonObject sendUserFootballerStocks(JsonObject user, JsonObject request)
        {
            var footballers = (JsonArray)user["user_footballers"];
            var ids = ((request["user_footballer_ids"] as JsonArray) ?? new JsonArray()).Select(id => (long)id).ToList();
            List<JsonNode> sent = footballers.Where(f => ids.Contains((long)f["id"])).ToList();
            if (sent.Count == 0 || sent.Count != ids.Count)
                return status(USER_FOOTBALLER_NOT_FOUND);
            if (((JsonArray)user["user_teams"]).Any(team => s_teamSlots.Any(slot => team[slot] != null && ids.Contains((long)team[slot]))))
                return status(ITEM_CANNOT_SELL_ON_DECK);
            foreach (JsonNode footballer in sent)
            {
                footballers.Remove(footballer);
                list(user, "user_footballer_stocks").Add(footballer);
            }
            return ok(new JsonObject
            {
                ["user_teams"] = user["user_teams"].DeepClone(),
                ["user_footballers"] = footballers.DeepClone(),
            });
        }

        // The stockyard's footballers of user_footballer_ids back in the club; the stockyard's page after it.
        private JsonObject receiveUserFootballerStocks(JsonObject user, JsonObject request)
        {
            JsonArray stocks = list(user, "user_footballer_stocks");
            var ids = ((request["user_footballer_ids"] as JsonArray) ?? new JsonArray()).Select(id => (long)id).ToList();
            List<JsonNode> received = stocks.Where(f => ids.Contains((long)f["id"])).ToList();
            if (received.Count == 0 || received.Count != ids.Count)
                return status(USER_FOOTBALLER_NOT_FOUND);
            foreach (JsonNode footballer in received)
            {
                stocks.Remove(footballer);
                ((JsonArray)user["user_footballers"]).Add(footballer);
            }
            JsonObject page = stocksPage(user, request);
            page["user_footballers"] = user["user_footballers"].DeepClone();
            return ok(page);
        }

        // The titles the club holds (start.json's at first).
        private List<int> userNicknames(JsonObject user)
        {
            if (user["nicknames"] == null)
                user["nicknames"] = readData("start.json")["nicknames"]?.DeepClone() ?? new JsonArray();
            return ((JsonArray)user["nicknames"]).Select(id => (int)id).ToList();
        }

        // A draw of a scout kept for the history (the newest first).
        private void addGachaHistory(JsonObject user, int scheduleId, int step, int costType, int costValue, JsonArray results)
        {
            foreach (JsonObject result in results.Cast<JsonObject>())
            {
                list(user, "gacha_histories").Insert(0, new JsonObject
                {
                    ["gacha_schedule_id"] = scheduleId, ["step"] = step, ["target_type"] = result["target_type"].DeepClone(),
                    ["target_value"] = result["target_value"].DeepClone(), ["cnt"] = result["cnt"].DeepClone(), ["cost_type"] = costType, ["cost_value"] = costValue,
                    ["myticket1_item_id"] = 0, ["myticket1_value"] = 0, ["myticket2_item_id"] = 0, ["myticket2_value"] = 0,
                    ["ticket1_item_id"] = 0, ["ticket1_value"] = 0, ["ticket2_item_id"] = 0, ["ticket2_value"] = 0,
                    ["created"] = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"),
                });
            }
        }

        // get_gacha_histories: the page (from 1) of the club's draws, GACHA_HISTORY_NUMBER a page.
        private JsonObject getGachaHistories(JsonObject user, JsonObject request)
        {
            JsonArray histories = list(user, "gacha_histories");
            int perPage = constant("GACHA_HISTORY_NUMBER"), maxPage = (histories.Count + perPage - 1) / perPage;
            int page = Math.Max(1, Math.Min(maxPage, (int?)request["page"] ?? 1));
            return ok(new JsonObject
            {
                ["now_page"] = maxPage == 0 ? 0 : page,
                ["max_page"] = maxPage,
                ["count_per_page"] = perPage,
                ["gacha_histories"] = new JsonArray(histories.Skip((page - 1) * perPage).Take(perPage).Select(h => h.DeepClone()).ToArray()),
            });
        }

        // reset_box_gacha: the scout starts over from its first step, nothing drawn from it.
        private JsonObject resetBoxGacha(JsonObject user, JsonObject request)
        {
            int scheduleId = (int?)request["gacha_schedule_id"] ?? 0;
            userGachas(user);
            var gacha = ((JsonArray)user["user_gachas"]).Cast<JsonObject>().FirstOrDefault(g => (int)g["gacha_schedule_id"] == scheduleId);
            if (gacha == null)
                return status(INVALID_REQUEST_PARAMETER);
            gacha["step"] = 1;
            gacha["play_now_step"] = 0;
            foreach (string rare in gacha.Select(pair => pair.Key).Where(key => key.StartsWith("rare")).ToList())
                gacha[rare] = 0;
            return ok(new JsonObject { ["user_gachas"] = userGachas(user) });
        }
    }
}
