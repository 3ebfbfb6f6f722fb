// Stand-in for the game's server (not part of this source): the home screens' endpoints - the daily
// log-in bonus given with the log-in, the password an Others setting keeps for moving devices, the
// achievements with their rewards, and the user's notices with the badge that counts them.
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
        // Network.StatusCode the achievement reward answers when the goal is not reached or already paid.
        public const int REQUIREMENTS_NOT_ACHIEVED = 62;
        public const int ALREADY_RECEIVED = 1004;

        partial void registerScreens()
        {
            m_endpoints["save_user_password"] = saveUserPassword;
            m_endpoints["get_user_achievements"] = (user, request) => ok(userAchievements(user));
            m_endpoints["receive_achievement_award"] = receiveAchievementAward;
            m_endpoints["get_user_notices"] = getUserNotices;
            m_endpoints["save_user_notices"] = (user, request) =>
            {
                // The notice opened: read from now on.
                var read = user["notices_read"] as JsonObject ?? new JsonObject();
                read[((int?)request["id"] ?? 0).ToString()] = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
                user["notices_read"] = read;
                return ok(new JsonObject());
            };
        }

        // The user's notices, newest first, from what the server keeps: each friendship proposal the
        // user has received (the proposer's social_inviting) is a NOTICE_TYPE_FRIEND_PROPOSE notice,
        // numbered by the proposer's user id; read_flag 1 once save_user_notices has opened it.
        private JsonObject[] userNotices(JsonObject user)
        {
            int userId = (int)user["user"]["user_id"];
            var read = user["notices_read"] as JsonObject;
            return m_usersByUuid.Values
                .Where(other => (other["social_inviting"] as JsonObject)?[userId.ToString()] != null)
                .Select(other => withDefaults("UserNotice", new JsonObject
                {
                    ["id"] = (int)other["user"]["user_id"],
                    ["notice_type"] = gameConstant("NOTICE_TYPE_FRIEND_PROPOSE"),
                    ["target_user_id"] = (int)other["user"]["user_id"],
                    ["target_club_name"] = other["user"]["club_name"]?.DeepClone(),
                    ["read_flag"] = read?[other["user"]["user_id"].ToString()] != null ? 1 : 0,
                    ["display_date"] = other["social_inviting"][userId.ToString()].DeepClone(),
                }))
                .OrderByDescending(notice => (string)notice["display_date"])
                .ToArray();
        }

        // get_user_notices: a page of the notices (offset, limit) and how many there are.
        private JsonObject getUserNotices(JsonObject user, JsonObject request)
        {
            JsonObject[] notices = userNotices(user);
            var page = new JsonArray();
            foreach (JsonObject notice in notices.Skip((int?)request["offset"] ?? 0).Take((int?)request["limit"] ?? notices.Length))
                page.Add(notice);
            return ok(new JsonObject { ["user_notices"] = page, ["total_count"] = notices.Length });
        }

        // The badges of Top and the footer (get_badge, log-in): the notices not read yet are counted.
        private JsonObject userBadges(JsonObject user)
        {
            return withDefaults("UserBadges", new JsonObject { ["user_notice_cnt"] = userNotices(user).Count(notice => (int)notice["read_flag"] == 0) });
        }

        // The log-in's bonus: on the first log-in of a day (server time) the next of the five days is
        // given and its items added to the club; the answer carries the five days and today's day, and
        // the badges.
        partial void onLogin(JsonObject user, JsonObject answer);
        partial void onLogin(JsonObject user, JsonObject answer)
        {
            string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
            var userData = (JsonObject)user["user"];
            // The day of the sign-up counts as given: a club's first log-in starts the count.
            if (user["login_bonus_date"] == null)
                user["login_bonus_date"] = today;
            // The club's last play (the club information shows it) is this log-in.
            userData["played_at"] = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
            answer["user"]["played_at"] = userData["played_at"].DeepClone();
            answer["user_badges"] = userBadges(user);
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
        // the item stacks it holds (get_user_item_stacks).
        private void giveItem(JsonObject user, int targetType, int targetValue, int count)
        {
            var userData = (JsonObject)user["user"];
            if (targetType == TARGET_ITEM && targetValue == gameConstant("GAME_POINT_ITEM_ID"))
                userData["game_point"] = ((int?)userData["game_point"] ?? 0) + count;
            else if (targetType == TARGET_ITEM)
                addItem(user, targetValue, count);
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
    
        // The achievements table as the client reads it (data/master), a row a goal.
        private JsonObject[] achievements()
        {
            string file = System.IO.Path.Combine(m_dataDir, "master", "achievements_o0_r0_en.csv");
            var rows = new System.Collections.Generic.List<JsonObject>();
            using (var parser = new Microsoft.VisualBasic.FileIO.TextFieldParser(file))
            {
                parser.SetDelimiters(",");
                parser.HasFieldsEnclosedInQuotes = true;
                parser.CommentTokens = new[] { "@" };
                string[] header = parser.ReadFields();
                while (!parser.EndOfData)
                {
                    string[] cells = parser.ReadFields();
                    var row = new JsonObject();
                    for (int i = 0; i < header.Length && i < cells.Length; i++)
                        row[header[i]] = cells[i];
                    rows.Add(row);
                }
            }
            return rows.ToArray();
        }

        // A goal's state as the achievements dialog reads it: 3 its reward received, 2 reached with the
        // reward waiting, 0 not reached; the value counted is the club's level.
        private int achievementStatus(JsonObject user, JsonObject achievement, out int value)
        {
            value = (int?)user["user"]["level"] ?? 0;
            var received = user["achievements_received"] as JsonObject;
            if (received != null && received[(string)achievement["id"]] != null)
                return 3;
            return value >= int.Parse((string)achievement["desired_value"]) ? 2 : 0;
        }

        // get_user_achievements: the goals by list (four lists) and their counted values.
        private JsonObject userAchievements(JsonObject user)
        {
            var lists = new JsonArray { new JsonArray(), new JsonArray(), new JsonArray(), new JsonArray() };
            var statuses = new JsonArray();
            var received = user["achievements_received"] as JsonObject;
            foreach (JsonObject achievement in achievements())
            {
                int value;
                int status = achievementStatus(user, achievement, out value);
                string id = (string)achievement["id"];
                ((JsonArray)lists[int.Parse((string)achievement["achievement_type"])]).Add(new JsonObject
                {
                    ["id"] = int.Parse(id),
                    ["achievement_status"] = status,
                    ["last_updated"] = received?[id]?.DeepClone(),
                });
                statuses.Add(new JsonObject { ["achievement_id"] = int.Parse(id), ["value"] = value });
            }
            return new JsonObject { ["get_achievements"] = lists, ["achievement_statuses"] = statuses };
        }

        // receive_achievement_award: a reached goal's reward given once.
        private JsonObject receiveAchievementAward(JsonObject user, JsonObject request)
        {
            int id = (int?)request["achievement_id"] ?? 0;
            JsonObject achievement = achievements().FirstOrDefault(a => int.Parse((string)a["id"]) == id);
            if (achievement == null)
                return status(INVALID_REQUEST_PARAMETER);
            int value;
            int state = achievementStatus(user, achievement, out value);
            if (state == 3)
                return status(ALREADY_RECEIVED);
            if (state != 2)
                return status(REQUIREMENTS_NOT_ACHIEVED);
            var results = new JsonArray();
            foreach (JsonObject item in ((JsonArray)JsonNode.Parse((string)achievement["achievement_award_items"])).Cast<JsonObject>())
            {
                giveItem(user, (int)item["target_type"], (int)item["target_value"], (int)item["cnt"]);
                // get_result: GetItem.SendType, money added to the points (8) or an item to the store (5)
                bool money = (int)item["target_type"] == 2 && (int)item["target_value"] == gameConstant("GAME_POINT_ITEM_ID");
                results.Add(new JsonObject { ["get_result"] = money ? 8 : 5, ["target_type"] = item["target_type"].DeepClone(), ["target_value"] = item["target_value"].DeepClone(), ["cnt"] = item["cnt"].DeepClone() });
            }
            var received = user["achievements_received"] as JsonObject ?? new JsonObject();
            received[id.ToString()] = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
            user["achievements_received"] = received;
            // the club's data after the reward (its money), which the client takes from any answer
            return ok(new JsonObject
            {
                ["user"] = user["user"].DeepClone(),
                ["award_results"] = results,
                ["user_teams"] = user["user_teams"].DeepClone(),
                ["user_footballers"] = user["user_footballers"].DeepClone(),
            });
        }
    }
}
