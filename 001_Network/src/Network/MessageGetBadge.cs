using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// Loads the menu badges (get_badge). The user's best team power is sent for the server's
	/// records; with a master check list the reply also names the master tables to update.
	/// </summary>
	public class MessageGetBadge : MessageBase
	{
		private int m_maxTeamPower;

		public UserBadges mUserBadges;

		/// <summary>
		/// The master tables the server reports newer than the client's (null when none were
		/// checked).
		/// </summary>
		public List<Versions> mMasterVersion;

		public MessageGetBadge(int max_team_power, MessageCallback.Callback callback, List<string> version_list = null)
			: base(Api.aJSON_GBG, callback, null, version_list)
		{
			m_maxTeamPower = max_team_power;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetURL();
			data = GetHeaderData();
			data.Add("max_team_power", m_maxTeamPower);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success || !GetDataBadge(data, out mUserBadges))
			{
				return false;
			}
			List<object> versions;
			if (!GetData(data, "versions", out versions))
			{
				return true;
			}
			mMasterVersion = new List<Versions>();
			foreach (object item in versions)
			{
				Versions version;
				if (!JsonHelper.FromJson(item as IDictionary, out version))
				{
					return false;
				}
				mMasterVersion.Add(version);
			}
			return true;
		}

		/// <summary>
		/// Reads the badges ("user_badges") that several replies carry.
		/// </summary>
		public static bool GetDataBadge(IDictionary data, out UserBadges badges)
		{
			return JsonHelper.FromJson(data, out badges, "user_badges");
		}
	}
}
