// Stand-in for the game's server (not part of this source): the coin purchase. The client asks
// create_payload for a payload naming the iap_shop_items row it buys (and the additions it shows),
// hands the payload to the store, and posts the store's signed purchase to
// purchase_money_googleplay. There is no store key here to check the signature with: a purchase is
// credited when its developerPayload is one this server issued to the user for that product and its
// order has not been credited before. The row's quantity goes to the user's paid coins
// (toll_money), the additions' coin items (FREE_MONEY_ITEM_ID) to the free coins (free_money).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        // Network.StatusCode values of the purchase.
        public const int ALREADY_PURCHASED = 1003;
        public const int INVALID_REQUEST_BODY = 1060;
        public const int INVALID_TRANSACTION_PARAM = 1062;

        partial void registerPlatform()
        {
            m_endpoints["create_payload"] = createPayload;
            m_endpoints["purchase_money_googleplay"] = purchaseMoneyGoogleplay;
            // The shop lists the coins after this answer; the shop menus' own answer stands when
            // their part gives one.
            if (!m_endpoints.ContainsKey("get_user_shops"))
            {
                m_endpoints["get_user_shops"] = (user, request) => ok(new JsonObject
                {
                    ["user_shops"] = user["user_shops"]?.DeepClone() ?? new JsonArray(),
                    ["user_item_stacks"] = user["user_item_stacks"]?.DeepClone() ?? new JsonArray(),
                });
            }
        }

        // create_payload: iap_shop_item_id, iap_shop_item_addition_ids -> payload (kept under the
        // user's "iap_payloads").
        private JsonObject createPayload(JsonObject user, JsonObject request)
        {
            int itemId = (int?)request["iap_shop_item_id"] ?? 0;
            if (masterRow("iap_shop_items", itemId) == null)
                return status(INVALID_REQUEST_PARAMETER);
            var payloads = (JsonObject)(user["iap_payloads"] ??= new JsonObject());
            string payload = Guid.NewGuid().ToString("N");
            payloads[payload] = new JsonObject
            {
                ["iap_shop_item_id"] = itemId,
                ["iap_shop_item_addition_ids"] = request["iap_shop_item_addition_ids"]?.DeepClone() ?? new JsonArray(),
            };
            return ok(new JsonObject { ["payload"] = payload });
        }

        // purchase_money_googleplay: signature, signed_purchase (the store's purchase JSON) ->
        // iap_shop_item_additions, user_badges, and the user with the credited coins.
        private JsonObject purchaseMoneyGoogleplay(JsonObject user, JsonObject request)
        {
            JsonObject purchase;
            try { purchase = JsonNode.Parse((string)request["signed_purchase"] ?? "") as JsonObject; }
            catch (Exception) { purchase = null; }
            if (purchase == null)
                return status(INVALID_REQUEST_BODY);
            string orderId = (string)purchase["orderId"];
            var orders = (JsonArray)(user["iap_orders"] ??= new JsonArray());
            if (orders.Any(o => (string)o == orderId))
                return status(ALREADY_PURCHASED);
            var payloads = (JsonObject)(user["iap_payloads"] ??= new JsonObject());
            var payload = payloads[(string)purchase["developerPayload"] ?? ""] as JsonObject;
            Dictionary<string, string> item = payload == null ? null : masterRow("iap_shop_items", (int)payload["iap_shop_item_id"]);
            if (item == null || item["product_type"] != (string)purchase["productId"] || string.IsNullOrEmpty(orderId))
                return status(INVALID_TRANSACTION_PARAM);

            payloads.Remove((string)purchase["developerPayload"]);
            orders.Add(orderId);
            var userData = (JsonObject)user["user"];
            userData["toll_money"] = (int)userData["toll_money"] + int.Parse(item["quantity"]);
            string itemType = masterRowByName("game_constants", "TARGET_TYPE_ITEM")?["value"];
            string freeMoney = masterRowByName("game_constants", "FREE_MONEY_ITEM_ID")?["value"];
            var additions = new JsonArray();
            foreach (JsonNode id in (JsonArray)payload["iap_shop_item_addition_ids"])
            {
                Dictionary<string, string> addition = masterRow("iap_shop_item_additions", (int)id);
                if (addition == null || addition["iap_shop_item_id"] != item["id"])
                    continue;
                foreach (JsonObject award in ((JsonArray)JsonNode.Parse(addition["shop_addition_items"])).Cast<JsonObject>())
                {
                    additions.Add(award.DeepClone());
                    if (award["target_type"].ToString() == itemType && award["target_value"].ToString() == freeMoney)
                        userData["free_money"] = (int)userData["free_money"] + (int)award["cnt"];
                }
            }
            return ok(new JsonObject
            {
                ["iap_shop_item_additions"] = additions,
                ["user_badges"] = withDefaults("UserBadges", new JsonObject()),
                ["user"] = userData.DeepClone(),
            });
        }

        // One row of a master table (data/master/<table>_o0_r0_*.csv) by its id, column -> text.
        private Dictionary<string, string> masterRow(string table, int id)
        {
            return masterRows(table).FirstOrDefault(row => row["id"] == id.ToString());
        }

        private Dictionary<string, string> masterRowByName(string table, string name)
        {
            return masterRows(table).FirstOrDefault(row => row["name"] == name);
        }

        private IEnumerable<Dictionary<string, string>> masterRows(string table)
        {
            string file = masterFiles().FirstOrDefault(f => tableName(f) == table);
            if (file == null)
                yield break;
            string[] header = null;
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.StartsWith("@") || line.Length == 0)
                    continue;
                List<string> fields = csvFields(line);
                if (header == null)
                {
                    header = fields.ToArray();
                    continue;
                }
                var row = new Dictionary<string, string>();
                for (int i = 0; i < header.Length; i++)
                    row[header[i]] = i < fields.Count ? fields[i] : "";
                yield return row;
            }
        }

        // The fields of one CSV line; a field in quotes may hold commas and "" for a quote.
        private static List<string> csvFields(string line)
        {
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                    field.Append(line[++i]);
                else if (c == '"')
                    quoted = !quoted;
                else if (c == ',' && !quoted)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                    field.Append(c);
            }
            fields.Add(field.ToString());
            return fields;
        }
    }
}
