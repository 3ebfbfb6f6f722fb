/*
 * Holds one login day's number and the items given that day, as a JSON-serializable record.
 */
using System.Collections.Generic;

/// <summary>
/// 通常ログインボーナスの 1 日分 (LoginBonuses.login_bonus_five_days の要素)
/// </summary>
[JsonSerializable]
public class LoginBonusDaily
{
	public int login_day;
	public List<LoginItem> login_bonus_item = new List<LoginItem>();

	public LoginBonusDaily()
	{
		login_bonus_item = new List<LoginItem>();
	}
}
