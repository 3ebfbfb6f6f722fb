/*
 * Logs the player in and collects session state from the response: session ID, user data, login
 * bonuses, badges, teams, owned footballers, formations, entered cups, agreement flag, level cap
 * and a JWT. The request adds the device UUID, the push-notification setting, device model and OS
 * to the base payload, plus a relogin flag when one was given. Fields are read in a fixed order,
 * and the first required one that cannot be read returns false, leaving members set before it with
 * their new values.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	// ログイン
	// POST "/user/login"
	public class MessageLogin : MessageBase
	{
		public string mSessionId
		{
			get;
			private set;
		}

		public LoginBonusAll mLoginBonusAll
		{
			get;
			private set;
		}

		public UserBadges mUserBadges
		{
			get;
			private set;
		}
		
		public List<TeamData> mTeamDataList
		{
			get;
			private set;
		}

		public Dictionary<long, OwnedFootballerData> mOwnedFootballers
		{
			get;
			private set;
		}

		public List<int> mFormations
		{
			get;
			private set;
		}

		public int mUseAgreement{
			get;
			private set;
		}

		private static int RELOGIN_VALUE;
		/// <summary>
		/// Any non-null value turns on the relogin flag in the request; the same value is also
		/// passed to the base constructor.
		/// </summary>
		private int? m_isRelogin;
		public List<EntryCup> mEntryCups;
		public int? mLimitLevel;

		public string mJwt
		{
			get;
			private set;
		}

		public UserData mUserData
		{
			get;
			private set;
		}

		public MessageLogin(
			MessageCallback.Callback callback,
			int? is_relogin = null
			)
			: base(
			ProtocolDef.URL_LOGIN,
			callback,
			null,
			null,
			false,
			is_relogin
			)
		{
			m_isRelogin = is_relogin;
		}


		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = UriSSL;
			data = CreateSendDataDictionary();
			if( null != data )
			{
				data.Add("uuid", NetworkManager.mUUID);
				data.Add("push_notification", PushNotification.EnablePushNotification());
				data.Add("device_model", GameStateManager.GetDeviceModel());
				data.Add("os", GameStateManager.GetDeviceOS());
				if( m_isRelogin.HasValue )
				{
					// Always sent as 1 whatever m_isRelogin holds: both 0 and 5 send is_relogin =
					// 1.
					data.Add("is_relogin", 1);
				}
			}

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if ( ! success )
				return false;

			string session_id;
			// Reads the session ID with JsonUtility.GetData rather than the inherited GetData used
			// for the other fields.
			if( !JsonUtility.GetData(data, "session_id", out session_id) )
				return false;
			mSessionId = session_id;

			// ユーザー情報
			UserData userData;
			if( !JsonHelper.FromJson(data, out userData, "user") )
				return false;
			mUserData = userData;

			// ここからログインボーナス
			mLoginBonusAll = new LoginBonusAll();
			if( null != mLoginBonusAll )
			{
				// 今日の初回プレイフラグ取得
				mLoginBonusAll.mTodayFirstPlay = LoginBonuses.GetTodayFirstPlay(data );
				// 今日取得できる通常ログインボーナス取得
				mLoginBonusAll.mNormal = LoginBonuses.GetJsonLoginBonuses(data);
				
				// 今日取得できる特別ログインボーナス取得
				mLoginBonusAll.mSpecial = LoginSpecials.GetJsonLoginSpecials(data);
				// 今日取得できるカムバックログインボーナス取得
				mLoginBonusAll.mComeback = LoginComebacks.GetJsonLoginComebacks(data);
				// 今日取得できるログイン継続ボーナス取得
				mLoginBonusAll.mContinue = LoginContinues.GetJsonLoginContinues(data);
			}
			// ここまでログインボーナス


			UserBadges userBadges = null;
			if(!MessageGetBadge.GetDataBadge(data,out userBadges))
				return false;
			mUserBadges = userBadges;

			// チーム
			List<TeamData> teamDataList = new List<TeamData>();
			List<object> userTeams;
			if ( !GetData(data, "user_teams", out userTeams) )
			{
				return false;
			}
			if ( userTeams != null )
			{
				foreach( object userTeam in userTeams )
				{
					IDictionary teamData = userTeam as IDictionary;
					if ( teamData == null )
						return false;

					TeamData p = null;
					if( !JsonHelper.FromJson(teamData, out p) )
					{
						return false;
					}
					// Every team in the login response is marked as the player's own before it is
					// stored.
					p.SetIsUser(true);
					teamDataList.Add(p);
				}
			}
			// Assigned even when user_teams is null, which leaves an empty list rather than null.
			mTeamDataList = teamDataList;

			Dictionary<long, OwnedFootballerData> ownedFootballerData;
			if( !GetDataOwnedFootballers(data, out ownedFootballerData) )
			{
				return false;
			}
			mOwnedFootballers = ownedFootballerData;

			// フォーメーションはここで反映されるので処理にアップデート検知が必要
			List<object> userFormations;
			if ( false == GetData(data, "user_formations", out userFormations) )
			{
				return false;
			}
			if ( userFormations != null )
			{
				// Created only for a non-null array, so mFormations otherwise stays null.
				mFormations = new List<int>();
				for ( int i = 0; i < userFormations.Count; i++ )
				{
					int form = System.Convert.ToInt32(userFormations[i]);
					mFormations.Add(form);
				}
			}

			// エントリー済みカップ情報
			userFormations = null;
			if ( false == GetData(data, "entry_cups", out userFormations) )
			{
				return false;
			}
			if ( userFormations != null )
			{
				mEntryCups = new List<EntryCup>();
				for ( int i = 0; i < userFormations.Count; i++ )
				{
					IDictionary cup = userFormations[i] as IDictionary;
					EntryCup target_info;
					if( ! JsonHelper.FromJson(cup, out target_info) )
					{
						return false;
					}

					mEntryCups.Add(target_info);
				}
			}

			int use_agreement;
			if( !GetData(data, "use_agreement", out use_agreement) )
			{
				return false;
			}
			mUseAgreement = use_agreement;

			// 上限到達レベル
			if( !GetData(data, "limit_level", out mLimitLevel) )
			{
				mLimitLevel = null;
			}

			string jwt = null;
			if( !GetData(data, "jwt", out jwt) )
			{
				return false;
			}
			mJwt = jwt;

			return true;
		}
	};
} // namespace Network
