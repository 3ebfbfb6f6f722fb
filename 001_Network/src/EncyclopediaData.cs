/*
 * Plain data classes for login bonuses, arena play, awards and cup rankings, plus three static
 * parsers. The parsers are LoginSpecials.GetJsonLoginSpecials,
 * LoginComebacks.GetJsonLoginComebacks and LoginContinues.GetJsonLoginContinues. Each builds its
 * objects from an already parsed JSON dictionary, reading every key in a fixed order through
 * JsonUtility.GetData or the LoginItem array helpers. Each parser returns null as soon as one read
 * fails, so a caller gets either a fully read object or null. The remaining classes hold fields
 * only and have no parsing logic here.
 */
using System.Collections.Generic;
using System.Collections;

[System.Serializable]
[JsonSerializable]
public class LoginBonusSpecial
{
	public string name;
	public int login_day;
	public int next_day;
	public int feature_bonus_day;
	public List<List<LoginItem>> login_items_all_days;
	public string start_at;
	public string end_at;
	public string background_color_code;
	public string character_assetbundle;
	public string character_image;
	public string campaign_assetbundle;
	public string campaign_image;
	public string description;

	/// <summary>
	/// Keeps the nested list non-null for instances built outside the parser; GetJsonLoginSpecials
	/// later replaces it with the list that LoginItem deserializes.
	/// </summary>
	public LoginBonusSpecial()
	{
		login_items_all_days = new List<List<LoginItem>>();
	}
}

[JsonSerializable]
public class LoginSpecials
{
	public List<LoginBonusSpecial> login_specials = new List<LoginBonusSpecial>();

	public LoginSpecials()
	{
		login_specials = new List<LoginBonusSpecial>();
	}

	/// <summary>
	/// Returns null when the "login_specials" read fails, when the list is null, when any element
	/// is not a dictionary, or when any field of any element fails to read. Entries already parsed
	/// are then discarded rather than returned. An empty list yields an object whose login_specials
	/// is empty.
	/// </summary>
	public static LoginSpecials GetJsonLoginSpecials(IDictionary data)
	{
		List<object> list = null;
		if (!JsonUtility.GetData<List<object>>(data, "login_specials", out list))
		{
			return null;
		}
		if (list != null)
		{
			LoginSpecials loginSpecials = new LoginSpecials();
			foreach (object item in list)
			{
				// The as cast yields null for an element that is not a JSON object, which aborts
				// the whole parse.
				IDictionary dictionary = item as IDictionary;
				if (dictionary == null)
				{
					return null;
				}
				LoginBonusSpecial loginBonusSpecial = new LoginBonusSpecial();
				string data2 = string.Empty;
				if (!JsonUtility.GetData<string>(dictionary, "name", out data2))
				{
					return null;
				}
				loginBonusSpecial.name = data2;
				// These starting values come back through the out argument. After a failed call
				// they are never read, because the method returns at once.
				int data3 = -1;
				if (!JsonUtility.GetData<int>(dictionary, "login_day", out data3))
				{
					return null;
				}
				loginBonusSpecial.login_day = data3;
				int data4 = -1;
				if (!JsonUtility.GetData<int>(dictionary, "next_day", out data4))
				{
					return null;
				}
				loginBonusSpecial.next_day = data4;
				int data5 = -1;
				if (!JsonUtility.GetData<int>(dictionary, "feature_bonus_day", out data5))
				{
					return null;
				}
				loginBonusSpecial.feature_bonus_day = data5;
				// The nested per-entry item lists are read by LoginItem's own helper rather than
				// by GetData.
				List<List<LoginItem>> data6 = null;
				if (!LoginItem.JsonDeserializeArrayLoginItems(dictionary, "login_items_all_days", out data6))
				{
					return null;
				}
				loginBonusSpecial.login_items_all_days = data6;
				string data7 = null;
				if (!JsonUtility.GetData<string>(dictionary, "start_at", out data7))
				{
					return null;
				}
				loginBonusSpecial.start_at = data7;
				string data8 = null;
				if (!JsonUtility.GetData<string>(dictionary, "end_at", out data8))
				{
					return null;
				}
				loginBonusSpecial.end_at = data8;
				string data9 = null;
				if (!JsonUtility.GetData<string>(dictionary, "background_color_code", out data9))
				{
					return null;
				}
				loginBonusSpecial.background_color_code = data9;
				string data10 = null;
				if (!JsonUtility.GetData<string>(dictionary, "character_assetbundle", out data10))
				{
					return null;
				}
				loginBonusSpecial.character_assetbundle = data10;
				string data11 = null;
				if (!JsonUtility.GetData<string>(dictionary, "character_image", out data11))
				{
					return null;
				}
				loginBonusSpecial.character_image = data11;
				string data12 = null;
				if (!JsonUtility.GetData<string>(dictionary, "campaign_assetbundle", out data12))
				{
					return null;
				}
				loginBonusSpecial.campaign_assetbundle = data12;
				string data13 = null;
				if (!JsonUtility.GetData<string>(dictionary, "campaign_image", out data13))
				{
					return null;
				}
				loginBonusSpecial.campaign_image = data13;
				string data14 = null;
				if (!JsonUtility.GetData<string>(dictionary, "description", out data14))
				{
					return null;
				}
				// A null description is stored as null; the check avoids calling Replace on null.
				// Replace turns the two characters backslash and n into a real line break, so
				// "A\\nB" is stored as "A", newline, "B".
				if (data14 != null)
				{
					data14 = data14.Replace("\\n", "\n");
				}
				loginBonusSpecial.description = data14;
				loginSpecials.login_specials.Add(loginBonusSpecial);
			}
			return loginSpecials;
		}
		return null;
	}
}

[JsonSerializable]
public class LoginComebacks
{
	public int present_reason_id;
	public List<LoginItem> login_comeback_items = new List<LoginItem>();

	public LoginComebacks()
	{
		login_comeback_items = new List<LoginItem>();
	}

	/// <summary>
	/// The result object is created before any read and is only returned once both fields have been
	/// filled. A failed key read or a null "login_comebacks" value gives null.
	/// </summary>
	public static LoginComebacks GetJsonLoginComebacks(IDictionary data)
	{
		object data2 = null;
		LoginComebacks loginComebacks = new LoginComebacks();
		if (!JsonUtility.GetData<object>(data, "login_comebacks", out data2))
		{
			return null;
		}
		if (data2 != null)
		{
			IDictionary dictionary = data2 as IDictionary;
			int data3 = -1;
			if (!JsonUtility.GetData<int>(dictionary, "present_reason_id", out data3))
			{
				return null;
			}
			loginComebacks.present_reason_id = data3;
			// Passing the field by ref lets the helper fill or replace the list that the
			// constructor created. A false result discards the partly filled object.
			if (!LoginItem.JsonDeserializeArray(dictionary, "login_comeback_items", ref loginComebacks.login_comeback_items))
			{
				return null;
			}
			return loginComebacks;
		}
		return null;
	}
}

[JsonSerializable]
public class LoginBonusContinue
{
	public int continue_day;
	public List<LoginItem> login_continue_items = new List<LoginItem>();

	public LoginBonusContinue()
	{
		login_continue_items = new List<LoginItem>();
	}
}

public class LoginContinues
{
	public List<LoginBonusContinue> login_continues = new List<LoginBonusContinue>();

	public LoginContinues()
	{
		login_continues = new List<LoginBonusContinue>();
	}

	/// <summary>
	/// Uses the same all-or-nothing pattern as GetJsonLoginSpecials, with two fields per entry:
	/// continue_day and its item list. Any bad element or failed read returns null, and an empty
	/// list gives an empty login_continues.
	/// </summary>
	public static LoginContinues GetJsonLoginContinues(IDictionary data)
	{
		List<object> list = null;
		if (!JsonUtility.GetData<List<object>>(data, "login_continues", out list))
		{
			return null;
		}
		if (list != null)
		{
			LoginContinues loginContinues = new LoginContinues();
			foreach (object item in list)
			{
				// A non-dictionary element makes the cast yield null, which ends the parse with
				// null.
				IDictionary dictionary = item as IDictionary;
				if (dictionary == null)
				{
					return null;
				}
				LoginBonusContinue loginBonusContinue = new LoginBonusContinue();
				int data2 = -1;
				if (!JsonUtility.GetData<int>(dictionary, "continue_day", out data2))
				{
					return null;
				}
				loginBonusContinue.continue_day = data2;
				// The item list is filled through a ref to this entry's field, and the entry is
				// added only after this call succeeds.
				if (!LoginItem.JsonDeserializeArray(dictionary, "login_continue_items", ref loginBonusContinue.login_continue_items))
				{
					return null;
				}
				loginContinues.login_continues.Add(loginBonusContinue);
			}
			return loginContinues;
		}
		return null;
	}
}

[JsonSerializable]
public class LoginData
{
	/// <summary>
	/// Because the field is readonly, no code here can assign it after construction, and no
	/// constructor in this class sets it.
	/// </summary>
	public readonly string session_id;
}

[JsonSerializable]
public class AbsorbResult
{
	public int footballer_id;
	public int before_level;
	public int after_level;
	public int before_experience;
	public int after_experience;
	public int become_presentable;
	public int become_tradable;
}

[JsonSerializable]
public class AchievementStatus
{
	public int achievement_id;
	public int value;
}

[JsonSerializable]
public class ArenaGachaResult
{
	public int award_class;
	public int target_type;
	public int target_value;
	public int cnt;
	public int expected_value_level;
	public int expected_value_movement;
}

[System.Serializable]
[JsonSerializable]
public class ArenaOpponent
{
	public int opponent_type;
	public int opponent_id;
	public Opponent opponent;
	public MatchResult match_result;
}

[System.Serializable]
[JsonSerializable]
public class ArenaOpponentList
{
	public List<ArenaOpponent> arena_opponents;

	public int cost;
}

[System.Serializable]
[JsonSerializable]
public class ArenaRankingValues
{
	public int rank;

	public int win;

	public int lose;

	public int draw;

	public int goal_diff;

	public int point;

	public int total_goal;

	public OtherUser other_user;
}

[JsonSerializable]
public class AssistFootballer
{
	public int assist_footballer_id;
	public string assist_footballer_name;
	public int assist_footballer_time;
}

[JsonSerializable]
public class AwardGuildItem
{
	public int guild_item_id;
	public int cnt;
}

[JsonSerializable]
public class AwardItem
{
	/// <summary>target_type の値</summary>
	public enum TargetType
	{
		PC = 1,
		ITEM = 2,
		OTP = 3,
		FORM = 4,
	}

	public int target_type;
	public int target_value;
	public int cnt;

	public AwardItem()
	{
	}

	/// <summary>
	/// Copies the three integer fields. A null source leaves all three at their default of zero
	/// instead of throwing.
	/// </summary>
	public AwardItem(AwardItem src)
	{
		if (src != null)
		{
			target_type = src.target_type;
			target_value = src.target_value;
			cnt = src.cnt;
		}
	}
}

/// <summary>
/// Constructors are not inherited, so BuyItem has only an implicit parameterless constructor; the
/// AwardItem copy constructor cannot be called on it directly.
/// </summary>
[JsonSerializable]
public class BuyItem : AwardItem
{
}

[System.Serializable]
[JsonSerializable]
public class CachedOpponentData
{
	public int league_type;

	public int arena_ranking_id;

	public ArenaOpponentList arena_opponent_list;

	public ArenaOpponent selected_arena_opponent;
}

[JsonSerializable]
public class CheeringHistory
{
	public int teacher_user_id;
	public string teacher_club_name;
	public List<AwardItem> award_items;
	public string cheer_time;
}

[JsonSerializable]
public class CupRanking
{
	public int ranking;

	public OtherUser other_user;

	public OtherResult other_result;

	/// <summary>
	/// Sets the same values the fields would hold by default: rank zero and no user or result.
	/// </summary>
	public CupRanking()
	{
		ranking = 0;
		other_user = null;
		other_result = null;
	}

	/// <summary>
	/// Stores the given references as they are, so the user and result objects are shared with the
	/// caller.
	/// </summary>
	public CupRanking(int _ranking, OtherUser _other_user, OtherResult _other_result)
	{
		ranking = _ranking;
		other_user = _other_user;
		other_result = _other_result;
	}
}
