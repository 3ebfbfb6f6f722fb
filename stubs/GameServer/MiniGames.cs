// Stand-in for the game's server (not part of this source): the mini-games' and training's
// endpoints. The daily training keeps the day's total and best points per user and hands out a
// turn at each start; the turn's scored hits come back with the save. Coaching spends coach items
// on a footballer and raises its experience and level by the master data's numbers. Study abroad
// sends a footballer to a slot (user_abroads) for a course of abroad_trainings, paid in abroad
// tickets, and gives the course's experience when he is fetched back after its time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		// Network.StatusCode values these endpoints answer with.
		public const int DAILY_TRAINING_CHANGE_DATE = 1031;
		public const int DAILY_TRAINING_NOT_FOUND = 1033;
		public const int NOT_ENOUGH_ITEM = 1080;
		public const int TRAINING_FOOTBALLER_MAX_LEVEL = 1109;
		public const int CANNOT_ABROAD_ON_ABROAD = 121;
		public const int NOT_ENOUGH_ABROAD_TICKET = 1076;

		// The abroad ticket's item (StudyAbroadScene.ABROAD_PASS_ID).
		private const int ABROAD_PASS_ID = 41;

		// The item category of coaches (the client asks its coach list with it).
		private const int COACH_ITEM_CATEGORY = 7;
		// AwardItem.TargetType.ITEM
		private const int TARGET_TYPE_ITEM = 2;

		partial void registerMiniGames()
		{
			m_endpoints["get_daily_training"] = getDailyTraining;
			m_endpoints["start_daily_training"] = startDailyTraining;
			m_endpoints["save_daily_training"] = saveDailyTraining;
			m_endpoints["use_coach"] = useCoach;
			m_endpoints["get_abroad_training"] = (user, request) => ok(abroadState(user));
			m_endpoints["use_abroad_ticket"] = useAbroadTicket;
			m_endpoints["get_abroad_footballer"] = getAbroadFootballer;
		}

		// The day of the daily training: the schedules are kept in UTC and the day turns at 4:00.
		private static DateTime trainingDay()
		{
			return DateTime.UtcNow.AddHours(-4).Date;
		}

		// Today's schedule row (daily_training_schedules), null when none is set for the weekday.
		private Dictionary<string, string> todaysSchedule()
		{
			int weekday = (int)trainingDay().DayOfWeek;
			return masterRows("daily_training_schedules").FirstOrDefault(row => int.Parse(row["week_num"]) == weekday);
		}

		// The user's daily training of today: the points start again each day.
		private JsonObject dailyTraining(JsonObject user)
		{
			string day = trainingDay().ToString("yyyy-MM-dd");
			var training = user["daily_training"] as JsonObject;
			if (training == null || (string)training["day"] != day)
			{
				training = new JsonObject { ["day"] = day, ["total_point"] = 0, ["max_point"] = 0, ["turn"] = 0, ["games"] = "" };
				user["daily_training"] = training;
			}
			return training;
		}

		private JsonObject getDailyTraining(JsonObject user, JsonObject request)
		{
			Dictionary<string, string> schedule = todaysSchedule();
			if (schedule == null)
				return status(DAILY_TRAINING_NOT_FOUND);
			JsonObject training = dailyTraining(user);
			return ok(new JsonObject
			{
				["daily_training_game_type"] = int.Parse(schedule["daily_training_game_type"]),
				["daily_total_point"] = training["total_point"].DeepClone(),
				["daily_max_point"] = training["max_point"].DeepClone(),
			});
		}

		// A turn of today's game: the games string the save must send back.
		private JsonObject startDailyTraining(JsonObject user, JsonObject request)
		{
			Dictionary<string, string> schedule = todaysSchedule();
			int gameId = (int?)request["daily_training_game_id"] ?? 0;
			if (schedule == null || gameId != int.Parse(schedule["daily_training_game_type"]))
				return status(INVALID_REQUEST_BODY);
			JsonObject training = dailyTraining(user);
			int turn = (int)training["turn"] + 1;
			training["turn"] = turn;
			training["games"] = new JsonObject { ["day"] = training["day"].DeepClone(), ["game_id"] = gameId, ["turn"] = turn }.ToJsonString();
			return ok(new JsonObject
			{
				["daily_training_games"] = training["games"].DeepClone(),
				["versions"] = null,
			});
		}

		// The turn's score is the sum of its hits' points; the day keeps the total and the best,
		// and each award of today's schedule that the best or the total reaches for the first time
		// is given.
		private JsonObject saveDailyTraining(JsonObject user, JsonObject request)
		{
			JsonObject training = dailyTraining(user);
			string games = (string)request["daily_training_games"];
			if (string.IsNullOrEmpty(games) || games != (string)training["games"])
				return status(games != null && games.Contains("\"day\":") && !games.Contains((string)training["day"]) ? DAILY_TRAINING_CHANGE_DATE : INVALID_REQUEST_BODY);
			training["games"] = "";
			int score = 0;
			foreach (JsonObject result in ((request["daily_training_results"] as JsonArray) ?? new JsonArray()).OfType<JsonObject>())
				score += (int?)result["earn_point"] ?? 0;
			int oldMax = (int)training["max_point"], oldTotal = (int)training["total_point"];
			int max = Math.Max(oldMax, score), total = oldTotal + score;
			training["max_point"] = max;
			training["total_point"] = total;

			var bonuses = new JsonArray();
			Dictionary<string, string> schedule = todaysSchedule();
			string awards = schedule == null ? null : schedule["normal_awards"];
			foreach (JsonObject award in ((string.IsNullOrEmpty(awards) ? null : JsonNode.Parse(awards) as JsonArray) ?? new JsonArray()).OfType<JsonObject>())
			{
				int type = (int)award["daily_training_award_type"], need = (int)award["point_cnt"];
				// Awards of the total (TOTAL_POINT_*: 5 and 7) count the day's total, the others
				// the best turn.
				bool byTotal = type == 5 || type == 7;
				int before = byTotal ? oldTotal : oldMax, now = byTotal ? total : max;
				if (before >= need || now < need)
					continue;
				var items = (JsonArray)(award["daily_training_items"] ?? new JsonArray()).DeepClone();
				bonuses.Add(new JsonObject { ["daily_training_award_type"] = type, ["result_bonus_items"] = items });
				// An award's items are listed in its result_bonus_items alone (the result lists get_items beside them).
				foreach (JsonObject item in items.OfType<JsonObject>())
				{
					if ((int)item["target_type"] == TARGET_TYPE_ITEM)
						addItem(user, (int)item["target_value"], (int)item["cnt"]);
				}
			}
			return ok(new JsonObject
			{
				["daily_total_point"] = total,
				["daily_max_point"] = max,
				["result_bonuses"] = bonuses,
				["get_items"] = new JsonArray(),
			});
		}

		// Coaching: each coach given adds its experience (scaled by COACH_POSITIONMATCH_POINT_RATIO
		// / 10 where it coaches the footballer's position, or every position) and costs its club
		// money; the footballer climbs the levels of footballer_levels with it.
		private JsonObject useCoach(JsonObject user, JsonObject request)
		{
			long footballerId = (long?)request["user_footballer_id"] ?? 0;
			JsonObject footballer = ((JsonArray)user["user_footballers"]).OfType<JsonObject>().FirstOrDefault(f => (long)f["id"] == footballerId);
			if (footballer == null)
				return status(USER_FOOTBALLER_NOT_FOUND);
			Dictionary<string, string> pc = masterRows("pc_footballers").FirstOrDefault(row => row["id"] == footballer["footballer_id"].ToString());
			int position = pc == null ? 0 : int.Parse(pc["position_id"]);
			int ratio = int.Parse(masterRows("game_constants").First(row => row["name"] == "COACH_POSITIONMATCH_POINT_RATIO")["value"]);
			List<Dictionary<string, string>> coaches = masterRows("coaches").ToList();

			int exp = 0, money = 0;
			var used = new Dictionary<string, int>();
			foreach (JsonObject ticket in ((request["item_ids"] as JsonArray) ?? new JsonArray()).OfType<JsonObject>())
			{
				string itemId = ticket["item_id"].ToString();
				int count = (int?)ticket["cnt"] ?? 1;
				Dictionary<string, string> coach = coaches.FirstOrDefault(row => row["item_id"] == itemId);
				used[itemId] = (used.TryGetValue(itemId, out int before) ? before : 0) + count;
				if (coach == null || itemCount(user, int.Parse(itemId)) < used[itemId])
					return status(NOT_ENOUGH_ITEM);
				int coachPosition = int.Parse(coach["position_id"]);
				int one = int.Parse(coach["footballer_exp"]);
				if (coachPosition == 0 || coachPosition == position)
					one = (int)(one * (ratio / 10f));
				exp += one * count;
				money += int.Parse(coach["club_money_cost"]) * count;
			}
			if (exp == 0)
				return status(INVALID_REQUEST_PARAMETER);
			var userData = (JsonObject)user["user"];
			if ((int)userData["game_point"] < money)
				return status(NOT_ENOUGH_GAME_POINT);

			if (!addExperience(footballer, exp))
				return status(TRAINING_FOOTBALLER_MAX_LEVEL);
			foreach (var pair in used)
				addItem(user, int.Parse(pair.Key), -pair.Value);
			userData["game_point"] = (int)userData["game_point"] - money;
			return ok(new JsonObject { ["user_footballer"] = footballer.DeepClone() });
		}

		// The footballer climbs the levels of footballer_levels (the experience each level needs
		// to reach the next, for his rarity) with exp; false, and nothing changed, at the top level.
		private bool addExperience(JsonObject footballer, int exp)
		{
			Dictionary<string, string> pc = masterRows("pc_footballers").FirstOrDefault(row => row["id"] == footballer["footballer_id"].ToString());
			int rarity = pc == null ? 1 : int.Parse(pc["rarity_id"]);
			Dictionary<int, int> needs = masterRows("footballer_levels").Where(row => int.Parse(row["rarity_id"]) == rarity)
				.ToDictionary(row => int.Parse(row["level"]), row => int.Parse(row["experience"]));
			int maxLevel = needs.Count == 0 ? 1 : needs.Keys.Max();
			int level = (int)footballer["level"], levelExp = (int)footballer["level_experience"];
			if (level >= maxLevel)
				return false;
			int rest = exp;
			while (level < maxLevel && needs.TryGetValue(level, out int need) && rest >= need - levelExp)
			{
				rest -= need - levelExp;
				levelExp = 0;
				level++;
			}
			footballer["level"] = level;
			footballer["level_experience"] = level >= maxLevel ? 0 : levelExp + rest;
			footballer["experience"] = (long)footballer["experience"] + exp;
			return true;
		}

		// The user's slots abroad and his abroad tickets, as the abroad screen reads them.
		private JsonObject abroadState(JsonObject user)
		{
			return new JsonObject
			{
				["user_abroads"] = list(user, "user_abroads").DeepClone(),
				["user_item_stacks"] = new JsonArray(list(user, "user_item_stacks").Where(stack => (int)stack["item_id"] == ABROAD_PASS_ID).Select(stack => stack.DeepClone()).ToArray()),
				["versions"] = null,
			};
		}

		// A footballer sent to a free slot for a course: its tickets are spent and he is back
		// after its time (minutes).
		private JsonObject useAbroadTicket(JsonObject user, JsonObject request)
		{
			long footballerId = (long?)request["user_footballer_id"] ?? 0;
			int slot = (int?)request["abroad_slot"] ?? 0;
			JsonObject footballer = ((JsonArray)user["user_footballers"]).OfType<JsonObject>().FirstOrDefault(f => (long)f["id"] == footballerId);
			Dictionary<string, string> course = masterRow("abroad_trainings", (int?)request["abroad_training_id"] ?? 0);
			JsonArray abroads = list(user, "user_abroads");
			if (footballer == null)
				return status(USER_FOOTBALLER_NOT_FOUND);
			if (course == null || slot < 1 || abroads.Any(a => (int)a["abroad_slot"] == slot))
				return status(INVALID_REQUEST_PARAMETER);
			if (abroads.Any(a => (long)a["user_footballer_id"] == footballerId))
				return status(CANNOT_ABROAD_ON_ABROAD);
			int tickets = int.Parse(course["ticket_cnt"]);
			if (itemCount(user, ABROAD_PASS_ID) < tickets)
				return status(NOT_ENOUGH_ABROAD_TICKET);
			addItem(user, ABROAD_PASS_ID, -tickets);
			abroads.Add(new JsonObject
			{
				["abroad_slot"] = slot,
				["user_footballer_id"] = footballerId,
				["abroad_training_id"] = int.Parse(course["id"]),
				["abroad_end_time"] = DateTime.UtcNow.AddMinutes(int.Parse(course["time"])).ToString("yyyy-MM-dd HH:mm:ss"),
			});
			JsonObject answer = abroadState(user);
			answer["user_footballer"] = footballer.DeepClone();
			return ok(answer);
		}

		// The footballer of a slot whose course is over comes back with its experience.
		private JsonObject getAbroadFootballer(JsonObject user, JsonObject request)
		{
			int slot = (int?)request["abroad_slot"] ?? 0;
			JsonArray abroads = list(user, "user_abroads");
			JsonNode abroad = abroads.FirstOrDefault(a => (int)a["abroad_slot"] == slot);
			if (abroad == null || DateTime.Parse((string)abroad["abroad_end_time"]) > DateTime.UtcNow)
				return status(INVALID_REQUEST_PARAMETER);
			JsonObject footballer = ((JsonArray)user["user_footballers"]).OfType<JsonObject>().FirstOrDefault(f => (long)f["id"] == (long)abroad["user_footballer_id"]);
			abroads.Remove(abroad);
			if (footballer == null)
				return status(USER_FOOTBALLER_NOT_FOUND);
			addExperience(footballer, int.Parse(masterRow("abroad_trainings", (int)abroad["abroad_training_id"])["footballer_exp"]));
			JsonObject answer = abroadState(user);
			answer["user_footballer"] = footballer.DeepClone();
			answer["footballer_exp_campaign_coefficient"] = 1;
			return ok(answer);
		}
	}
}
