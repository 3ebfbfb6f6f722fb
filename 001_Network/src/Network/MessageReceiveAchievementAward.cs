/*
 * Claims an achievement award by id, optionally with an external name, and parses award results,
 * teams and footballers from the reply. Each reply key must be present, and they are checked in
 * that order. Footballers here are read as a plain list from user_footballers rather than through
 * TryGetUserFootballers.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
/// <summary>
/// スポンサー報酬受取メッセージ
/// </summary>
public class MessageReceiveAchievementAward : MessageBase
{
	// 引数で渡されたデータ
	private int m_achievementId;  //スポンサーの種類

	// 返ってきたデータ
	public List<GetItem> mAwardResults = null;	// 報酬受取情報
	public List<TeamData> mUserTeams = null;	// チーム情報
	public List<OwnedFootballerData> mUserFootballers = null;	// 選手情報
	/// <summary>
	/// Optional: null leaves external_name out of the request.
	/// </summary>
	private string m_externalName;

	public MessageReceiveAchievementAward(ResponseCallback callback, int achievement_id, string externalName = null)
		: base(MessageType.ACHIEVEMENT_RECEIVE_ACHIEVEMENT_AWARD, callback)
	{
		m_achievementId = achievement_id;
		m_externalName = externalName;
	}

	protected override bool SendContent(ref string url, ref IDictionary data)
	{
		url = CreateEventUrl(HostAddress);
		data = CreateData();
		// NULL GUARD
		if (data != null)
		{
			data.Add("achievement_id",m_achievementId);

			if (m_externalName != null)
			{
				data.Add("external_name", m_externalName);
			}
		}
		return true;
	}

	protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
	{
		do
		{
			// A failed transport result returns false and leaves every reply field untouched.
			if (!success)
			{
				break;
			}

			List<object> award_results;
			// A missing award_results key rejects the reply before teams or footballers are looked
			// at.
			if (!MessageBase.TryGetValue(data, "award_results", out award_results))
			{
				break;
			}

			if (award_results != null)
			{
				mAwardResults = new List<GetItem>();
				for (int i = 0; i < award_results.Count; ++i)
				{
					IDictionary data_award_results = award_results[i] as IDictionary;
					GetItem data_award_results2;
					if (!JsonHelper.FromJson(data_award_results, out data_award_results2))
					{
						return false;
					}
					mAwardResults.Add(data_award_results2);
				}
			}

			List<object> user_teams;
			// If user_teams is missing, false is returned while mAwardResults keeps the items
			// already parsed.
			if (!MessageBase.TryGetValue(data, "user_teams", out user_teams))
			{
				break;
			}

			if (user_teams != null)
			{
				mUserTeams = new List<TeamData>();
				for (int i = 0; i < user_teams.Count; ++i)
				{
					IDictionary data_user_teams = user_teams[i] as IDictionary;
					TeamData data_user_teams2;
					if (!JsonHelper.FromJson(data_user_teams, out data_user_teams2))
					{
						return false;
					}
					mUserTeams.Add(data_user_teams2);
				}
			}

			List<object> user_footballers;
			// Each element is converted one by one into OwnedFootballerData; a null array leaves
			// mUserFootballers null.
			if (!MessageBase.TryGetValue(data, "user_footballers", out user_footballers))
			{
				break;
			}

			if (user_footballers != null)
			{
				mUserFootballers = new List<OwnedFootballerData>();
				for (int i = 0; i < user_footballers.Count; ++i)
				{
					IDictionary data_user_footballers = user_footballers[i] as IDictionary;
					OwnedFootballerData data_user_footballers2;
					if (!JsonHelper.FromJson(data_user_footballers, out data_user_footballers2))
					{
						// One footballer that cannot be converted fails the whole reply, after
						// awards and teams were already stored.
						return false;
					}
					mUserFootballers.Add(data_user_footballers2);
				}
			}

			// OK 終了
			return true;

		} while (false);
		return false;
	}
}

}  // namespace Network
