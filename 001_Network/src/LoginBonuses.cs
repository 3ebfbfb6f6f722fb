using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 通常ログインボーナス（ログイン・サインアップのレスポンスの "login_bonuses"）
/// </summary>
[JsonSerializable]
public class LoginBonuses
{
	public int get_login_bonus_day;
	public List<LoginBonusDaily> login_bonus_five_days = new List<LoginBonusDaily>();

	/// <summary>
	/// 今日の初回プレイか（"today_first_play" が 1）
	/// </summary>
	public static bool GetTodayFirstPlay(IDictionary data)
	{
		int today_first_play;
		return JsonUtility.GetData(data, "today_first_play", out today_first_play) && today_first_play == 1;
	}

	/// <summary>
	/// Returns null when "login_bonuses" is absent, null or unreadable.
	/// </summary>
	public static LoginBonuses GetJsonLoginBonuses(IDictionary data)
	{
		LoginBonuses login_bonuses;
		if (!JsonHelper.FromJson(data, out login_bonuses, "login_bonuses"))
		{
			return null;
		}
		return login_bonuses;
	}
}
