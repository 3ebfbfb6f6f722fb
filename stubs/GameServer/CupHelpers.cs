// Stand-in for the game's server, the helpers part (not part of this source): a club lends one of its footballers to
// other clubs (its data's helper_pc_footballer_id), and chooses which clubs help it in the cup (its friends) and in the
// guild cup (its guild's members): in auto mode (manual_mode 0) the first MAX_RENTAL_SELECT_FRIEND of them, else the
// ones it set in its five slots. A club's settings are kept under its "cup_helper_setting" and
// "guild_cup_helper_setting" keys; the helpers a cup or guild cup match offers (get_cup_helpers, get_guild_cup_helpers)
// follow them.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        private const string CUP_HELPER_SETTING = "cup_helper_setting";
        private const string GUILD_CUP_HELPER_SETTING = "guild_cup_helper_setting";

        partial void registerCupHelpers()
        {
            m_endpoints["get_user_cup_helper_setting"] = (user, request) => helperSetting(user, CUP_HELPER_SETTING);
            m_endpoints["save_user_cup_helper_setting"] = (user, request) => saveHelperSetting(user, request, CUP_HELPER_SETTING);
            m_endpoints["get_user_guild_cup_helper_setting"] = (user, request) => helperSetting(user, GUILD_CUP_HELPER_SETTING);
            m_endpoints["save_user_guild_cup_helper_setting"] = (user, request) => saveHelperSetting(user, request, GUILD_CUP_HELPER_SETTING);
            m_endpoints["save_user_cup_helper_footballer"] = saveUserCupHelperFootballer;
        }

        // The club's setting (manual_mode, cup_helper_user_id_1 to 5; auto and none at first).
        private static JsonObject helperSettingOf(JsonObject user, string key)
        {
            if (!(user[key] is JsonObject setting))
            {
                user[key] = setting = new JsonObject { ["manual_mode"] = 0 };
                for (int slot = 1; slot <= 5; slot++)
                    setting["cup_helper_user_id_" + slot] = 0;
            }
            return setting;
        }

        // The clubs that may help the club: its friends in the cup, the other members of its guild in the guild cup.
        private List<JsonObject> helperCandidates(JsonObject user, string key)
        {
            IEnumerable<JsonObject> clubs = key == CUP_HELPER_SETTING
                ? socialState(user, "social_friends").Select(friend => socialUser(int.Parse(friend.Key)))
                : guildOf(user) == null ? new JsonObject[0] : guildMembersOf(guildOf(user)).Where(member => member != user);
            return clubs.Where(club => club != null).OrderBy(socialId).ToList();
        }

        // A club as a helper of the viewer: the club (its lent footballer beside it) and the footballer it lends
        // (CupHelper for the cup, GuildHelper for the guild cup).
        private JsonObject helperOf(JsonObject viewer, JsonObject club, string key)
        {
            var data = (JsonObject)club["user"];
            JsonNode footballer = ((JsonArray)club["user_footballers"]).FirstOrDefault(f => (int)f["footballer_id"] == ((int?)data["helper_pc_footballer_id"] ?? 0));
            JsonObject otherUser = otherUserOf(viewer, club);
            otherUser["helper_user_footballer"] = footballer?.DeepClone();
            var helper = new JsonObject { ["other_user"] = otherUser, ["user_footballer"] = footballer?.DeepClone() };
            if (key == CUP_HELPER_SETTING)
            {
                helper["cup_result"] = null;
                helper["footballer_type"] = 1;
                helper["footballer_id"] = data["helper_pc_footballer_id"]?.DeepClone() ?? 0;
            }
            return helper;
        }

        // The helpers a match offers the club, as its setting chooses them.
        private JsonArray offeredHelpers(JsonObject user, string key)
        {
            JsonObject setting = helperSettingOf(user, key);
            List<JsonObject> candidates = helperCandidates(user, key);
            IEnumerable<JsonObject> chosen = (int)setting["manual_mode"] == 0
                ? candidates.Take(constant("MAX_RENTAL_SELECT_FRIEND"))
                : Enumerable.Range(1, 5).Select(slot => candidates.FirstOrDefault(club => socialId(club) == (int)setting["cup_helper_user_id_" + slot])).Where(club => club != null);
            return new JsonArray(chosen.Select(club => (JsonNode)helperOf(user, club, key)).ToArray());
        }

        // get_user_cup_helper_setting, get_user_guild_cup_helper_setting: the setting and the clubs it may choose (the
        // guild cup's with the guild; a club of no guild has none to choose).
        private JsonObject helperSetting(JsonObject user, string key)
        {
            if (key == GUILD_CUP_HELPER_SETTING && guildOf(user) == null)
                return status(GUILD_NOT_BELONG);
            var answer = (JsonObject)helperSettingOf(user, key).DeepClone();
            answer["helpers"] = new JsonArray(helperCandidates(user, key).Select(club => (JsonNode)helperOf(user, club, key)).ToArray());
            if (key == GUILD_CUP_HELPER_SETTING)
                answer["guild"] = guildData(guildOf(user));
            return ok(answer);
        }

        // save_user_cup_helper_setting, save_user_guild_cup_helper_setting: the mode and the five slots; a slot holds
        // none (0) or a club the club may choose.
        private JsonObject saveHelperSetting(JsonObject user, JsonObject request, string key)
        {
            List<int> candidates = helperCandidates(user, key).Select(socialId).ToList();
            int[] ids = Enumerable.Range(1, 5).Select(slot => (int?)request["cup_helper_user_id_" + slot] ?? 0).ToArray();
            if (ids.Any(id => id != 0 && !candidates.Contains(id)))
                return status(INVALID_REQUEST_PARAMETER);
            JsonObject setting = helperSettingOf(user, key);
            setting["manual_mode"] = (int?)request["manual_mode"] ?? 0;
            for (int slot = 1; slot <= 5; slot++)
                setting["cup_helper_user_id_" + slot] = ids[slot - 1];
            return ok(new JsonObject());
        }

        // save_user_cup_helper_footballer: the club's footballer (its user footballer id) it lends from now on; the club's
        // data answered.
        private JsonObject saveUserCupHelperFootballer(JsonObject user, JsonObject request)
        {
            long id = (long?)request["cup_helper_user_footballer_id"] ?? 0;
            JsonNode footballer = ((JsonArray)user["user_footballers"]).FirstOrDefault(f => (long)f["id"] == id);
            if (footballer == null)
                return status(TRADE_FOOTBALLER_NOT_FOUND);
            user["user"]["helper_pc_footballer_id"] = footballer["footballer_id"].DeepClone();
            return ok(new JsonObject { ["user"] = user["user"].DeepClone() });
        }
    }
}
