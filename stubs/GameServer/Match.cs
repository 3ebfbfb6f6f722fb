// Stand-in for the game's server, the match part: friendly matches. The client chooses an opponent
// (get_friend_match_opponents), computes the match itself (TheGame) and reports it at half time
// (start_friend_match, which opens a transaction) and at the end (save_friend_match, which closes
// it and gives the rewards of the friendly_matches master row: experience to the footballers who
// played, supporters and money to the club).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        // Network.StatusCode values of the match transactions.
        public const int INVALID_TRANSACTION_STATE = 1063;
        public const int TRANSACTION_ALREADY_COMMITTED = 1110;
        public const int TRANSACTION_NOT_FOUND = 1111;

        partial void registerMatch()
        {
            m_endpoints["get_friend_match_opponents"] = friendMatchOpponent;
            m_endpoints["start_friend_match"] = startFriendMatch;
            m_endpoints["save_friend_match"] = saveFriendMatch;
        }

        private JsonObject matchUserById(int id)
        {
            return m_usersByUuid.Values.FirstOrDefault(u => (int)u["user"]["user_id"] == id);
        }

        // The user's open and closed match transactions (transaction key -> opponent, state).
        private static JsonObject matchTransactions(JsonObject user)
        {
            if (!(user["match_transactions"] is JsonObject transactions))
                user["match_transactions"] = transactions = new JsonObject();
            return transactions;
        }

        // get_friend_match_opponents: the opponent's club, its main team and its footballers (Opponent).
        private JsonObject friendMatchOpponent(JsonObject user, JsonObject request)
        {
            JsonObject other = matchUserById((int?)request["opponent_id"] ?? 0);
            if (other == null || other == user)
                return status(USER_NOT_FOUND);
            return ok(new JsonObject { ["opponent"] = matchOpponent(user, other, null) });
        }

        // An Opponent: the club as the viewer sees it (its friendship too), the team it plays with (its main team unless
        // the deck is given) and its footballers.
        private JsonObject matchOpponent(JsonObject viewer, JsonObject other, int? deckNum)
        {
            var teams = ((JsonArray)other["user_teams"]).Cast<JsonObject>();
            JsonObject team = teams.FirstOrDefault(t => deckNum == null ? (int?)t["main_deck_flag"] == 1 : (int)t["deck_num"] == deckNum) ?? teams.First();
            return new JsonObject
            {
                ["other_user"] = otherUserOf(viewer, other),
                ["user_team"] = team.DeepClone(),
                ["user_footballers"] = other["user_footballers"].DeepClone(),
            };
        }

        // start_friend_match: the first half is played; a transaction against that opponent opens.
        private JsonObject startFriendMatch(JsonObject user, JsonObject request)
        {
            int opponentId = (int?)request["opponent_user_id"] ?? 0;
            if (matchUserById(opponentId) == null)
                return status(USER_NOT_FOUND);
            string key = Guid.NewGuid().ToString("N");
            matchTransactions(user)[key] = new JsonObject { ["opponent_user_id"] = opponentId, ["committed"] = false };
            return ok(new JsonObject { ["transaction_key"] = key, ["game_result_data"] = null });
        }

        // save_friend_match: the final score closes the transaction; the rewards of the result are
        // given and the changed footballers and club answered.
        private JsonObject saveFriendMatch(JsonObject user, JsonObject request)
        {
            JsonObject transaction = matchTransactions(user)[(string)request["transaction_key"] ?? ""] as JsonObject;
            if (transaction == null)
                return status(TRANSACTION_NOT_FOUND);
            if ((bool)transaction["committed"])
                return status(TRANSACTION_ALREADY_COMMITTED);
            if ((int)transaction["opponent_user_id"] != ((int?)request["opponent_user_id"] ?? 0))
                return status(INVALID_TRANSACTION_STATE);
            transaction["committed"] = true;
            int userScore = (int?)request["user_score"] ?? 0;
            int opponentScore = (int?)request["opponent_score"] ?? 0;
            string result = userScore > opponentScore ? "win" : userScore < opponentScore ? "lose" : "draw";
            transaction["user_score"] = userScore;
            transaction["opponent_score"] = opponentScore;

            Dictionary<string, string> award = matchMasterRows("friendly_matches").First();
            int footballerExp = int.Parse(award["award_" + result + "_footballer_exp"]);
            var footballers = ((JsonArray)user["user_footballers"]).Cast<JsonObject>().ToList();
            var changed = new JsonArray();
            foreach (JsonObject experience in (request["experiences"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
            {
                long id = (long?)experience["user_footballer_id"] ?? 0;
                JsonObject footballer = footballers.FirstOrDefault(f => (long)f["id"] == id);
                if (footballer == null)
                    continue;
                int gained = footballerExp + ((int?)experience["experience"] ?? 0);
                footballer["experience"] = (int)footballer["experience"] + gained;
                footballer["level_experience"] = (int)footballer["level_experience"] + gained;
                changed.Add(footballer.DeepClone());
            }
            var club = (JsonObject)user["user"];
            club["supporter_cnt"] = (int)club["supporter_cnt"] + int.Parse(award["award_" + result + "_club_exp"]);
            club["game_point"] = (int)club["game_point"] + int.Parse(award["award_" + result + "_club_money"]);
            return ok(new JsonObject
            {
                ["user_footballers"] = changed,
                ["user_data"] = club.DeepClone(),
                ["user_item_stacks"] = new JsonArray(),
                ["game_result_data"] = null,
            });
        }

        // The rows of a master table (data/master/<table>_o0_r0_*.csv) by column name.
        private List<Dictionary<string, string>> matchMasterRows(string table)
        {
            string file = Directory.GetFiles(Path.Combine(m_dataDir, "master"), table + "_o0_r0_*.csv").First();
            string[] lines = File.ReadAllLines(file).Where(l => l.Length > 0 && !l.StartsWith("@")).ToArray();
            string[] header = lines[0].Split(',');
            return lines.Skip(1).Select(l => l.Split(',')).Select(cells =>
                header.Select((name, i) => new { name, value = i < cells.Length ? cells[i] : "" }).ToDictionary(c => c.name, c => c.value)).ToList();
        }
    }
}
