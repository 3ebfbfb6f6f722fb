// Stand-in for the game's server (not part of this source): the home screens' endpoints - the daily
// log-in bonus given with the log-in, and the password an Others setting keeps for moving devices.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace GameServer
{
    public partial class Server
    {
        // Network.StatusCode the password setting answers for a password out of its format.
        public const int USER_PASSWORD_FORMAT_ERROR = 1115;

        partial void registerScreens()
        {
            m_endpoints["save_user_password"] = saveUserPassword;
        }

        // The log-in's bonus: on the first log-in of a day (server time) the next of the five days is
        // given and its items added to the club; the answer carries the five days and today's day.
        partial void onLogin(JsonObject user, JsonObject answer);
        partial void onLogin(JsonObject user, JsonObject answer)
        {
            string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
            var userData = (JsonObject)user["user"];
            // The day of the sign-up counts as given: a club's first log-in starts the count.
            if (user["login_bonus_date"] == null)
                user["login_bonus_date"] = today;
            bool first = (string)user["login_bonus_date"] != today;
            answer["today_first_play"] = first ? 1 : 0;
            if (!first)
                return;
            var days = (JsonArray)readData("login_bonus.json")["login_bonus_five_days"];
            int day = (int?)user["login_bonus_day"] ?? 0;
            day = day % days.Count + 1;
            user["login_bonus_day"] = day;
            user["login_bonus_date"] = today;
            JsonObject daily = days.Cast<JsonObject>().First(d => (int)d["login_day"] == day);
            foreach (JsonObject item in ((JsonArray)daily["login_bonus_item"]).Cast<JsonObject>())
                giveItem(user, (int)item["target_type"], (int)item["target_value"], (int)item["cnt"]);
            answer["user"] = userData.DeepClone();
            answer["login_bonuses"] = new JsonObject { ["get_login_bonus_day"] = day, ["login_bonus_five_days"] = days.DeepClone() };
        }

        // An item given to the club: money (GAME_POINT_ITEM_ID) to its game points, other items to
        // the counts it holds.
        private void giveItem(JsonObject user, int targetType, int targetValue, int count)
        {
            var userData = (JsonObject)user["user"];
            if (targetType == 2 && targetValue == gameConstant("GAME_POINT_ITEM_ID"))
            {
                userData["game_point"] = ((int?)userData["game_point"] ?? 0) + count;
                return;
            }
            var items = user["user_items"] as JsonObject ?? new JsonObject();
            string key = targetType + ":" + targetValue;
            items[key] = ((int?)items[key] ?? 0) + count;
            user["user_items"] = items;
        }

        private int gameConstant(string name)
        {
            foreach (string line in System.IO.File.ReadAllLines(System.IO.Path.Combine(m_dataDir, "master", "game_constants_o0_r0_all.csv")))
            {
                string[] cells = line.Split(',');
                if (cells.Length > 2 && cells[1] == name)
                    return int.Parse(cells[2]);
            }
            return 0;
        }

        // save_user_password: 8 to 16 letters and digits with a lower-case letter, an upper-case
        // letter and a digit, as the password setting asks for; kept with the time it was set.
        private JsonObject saveUserPassword(JsonObject user, JsonObject request)
        {
            string password = (string)request["password"] ?? "";
            if (!Regex.IsMatch(password, "^[a-zA-Z0-9]{8,16}$") || !Regex.IsMatch(password, "[a-z]") || !Regex.IsMatch(password, "[A-Z]") || !Regex.IsMatch(password, "[0-9]"))
                return status(USER_PASSWORD_FORMAT_ERROR);
            string now = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
            user["password"] = password;
            user["terminal_changed_at"] = now;
            return ok(new JsonObject { ["terminal_changed_at"] = now });
        }
    }
}
