/*
 * Fetches team data for the player or for another user, along with owned footballers and, for the
 * player only, formation IDs. The optional target user ID and deck type are sent only when set.
 * The parser reads cup type, schedule value, teams, footballers and formations in that order, and
 * returns false at the first failure.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	// ユーザチームの取得
	public class MessageGetUserTeam : MessageBase
	{
		/// <summary>
		/// Null means the request is for the player's own teams. This field also decides whether
		/// formations are parsed at all.
		/// </summary>
		private int? m_userId;												// ユーザID
		private int? m_deckType;											// 選択メンバー設定種別
		public int	mCupType;												// 開催中のカップ種別
		public int? mTargetScheduleValue;									// ギルドチーム選択時に本選直前で対戦カードを表示するか

		public MessageGetUserTeam(MessageCallback.Callback callback, int? targetUserId = null, int? deckType = null, MessageCallback.CallbackError callbackErrorDialog = null)
		: base(ProtocolDef.URL_GET_USER_TEAM, callback, callbackErrorDialog)
		{
			m_userId = targetUserId;
			m_deckType = deckType;
		}

		public List<TeamData> mUserTeams
		{
			get;
			private set;
		}

		public Dictionary<long, OwnedFootballerData> mUserFootballers
		{
			get;
			private set;
		}

		public List<int> mFormationIds
		{
			get;
			private set;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = UriSSL;
			data = CreateSendDataDictionary();
			if( null != data )
			{
				if ( m_userId.HasValue)
				{
					data.Add("user_id", m_userId.Value);
				}
				if ( m_deckType.HasValue)
				{
					data.Add("deck_type", m_deckType.Value);
				}
			}

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if ( ! success )
				return false;

			if( !GetData(data, "cup_type", out mCupType) )
			{
				return false;
			}

			if( !GetData(data, "target_schedule_value", out mTargetScheduleValue) )
			{
				return false;
			}

			List<object> userTeams = null;
			if ( false == GetData(data, "user_teams", out userTeams) )
			{
				return false;
			}
			if ( userTeams != null )
			{
				mUserTeams = new List<TeamData>();
				for ( int i = 0; i < userTeams.Count; i++ )
				{
					IDictionary childData = userTeams[i] as IDictionary;
					TeamData teamData;
					// Each team goes through the shared GetTeamData conversion. One failing team
					// aborts the parse with mUserTeams partly filled.
					if( !GetTeamData(childData, out teamData) )
					{
						return false;
					}

					mUserTeams.Add(teamData);
				}
			}

			Dictionary<long, OwnedFootballerData> ownedFootballerData;
			if( !GetDataOwnedFootballers(data, out ownedFootballerData) )
			{
				return false;
			}
			mUserFootballers = ownedFootballerData;

			// When a target user ID was given, mFormationIds is not touched, so it remains null on
			// a freshly created message.
			if( false == m_userId.HasValue )
			{	// 他人取得にはユーザ編成は含まれない
				List<int> userFormations;
				if( !GetDataFormation(data, out userFormations) )
				{
					return false;
				}
				mFormationIds = userFormations;
			}

			return true;
		}

	}
}
