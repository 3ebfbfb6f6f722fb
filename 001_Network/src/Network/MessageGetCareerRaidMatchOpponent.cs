/*
 * Fetches the opponent setup for one career raid, sending career_raid_id. On success it stores the
 * user team, a transaction key, club power, three skill levels, a set-play skill level and a seed.
 * The reply is read field by field in a fixed order, and the first field that fails makes the
 * callback return false, leaving the later fields unread.
 */
using System.Collections;

namespace Network
{
	public class MessageGetCareerRaidMatchOpponent : Message
	{
		private int m_careerRaidId;

		public TeamData mUserTeam;

		public string mTransactionKey;

		public int mClubPower;

		public int mSkill1Level;

		public int mSkill2Level;

		public int mSkill3Level;

		public int mSetplaySkillLevel;

		public int mParamCorrectionSeed;

		public MessageGetCareerRaidMatchOpponent(MessageCallback callback, int raid_id)
			: base(ApiType.GetCareerRaidMatchOpponent, callback, null)
		{
			m_careerRaidId = raid_id;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = getApiBaseURL(base.api_path_);
			data = getDefaultRequestData();
			if (data != null)
			{
				data.Add("career_raid_id", m_careerRaidId);
			}
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			// user_team is parsed first, so a reply that fails here leaves every numeric field
			// below at its previous value.
			if (!JsonHelper.FromJson(data, out mUserTeam, "user_team"))
			{
				return false;
			}
			if (!readBasicData(data, "transaction_key", out mTransactionKey))
			{
				return false;
			}
			if (!readBasicData(data, "club_power", out mClubPower))
			{
				return false;
			}
			if (!readBasicData(data, "skill1_level", out mSkill1Level))
			{
				return false;
			}
			if (!readBasicData(data, "skill2_level", out mSkill2Level))
			{
				return false;
			}
			if (!readBasicData(data, "skill3_level", out mSkill3Level))
			{
				return false;
			}
			if (!readBasicData(data, "setplay_skill_level", out mSetplaySkillLevel))
			{
				return false;
			}
			if (!readBasicData(data, "param_correction_seed", out mParamCorrectionSeed))
			{
				return false;
			}
			return true;
		}
	}
}
