/*
 * Fetches the player's helper assignment for the turnaround point of a guild cup, along with a
 * list of recommended helpers and the guild record. The request carries only the base payload.
 * CallbackNetworkContent reads the manual flag, then the five per-number helper IDs, then the
 * helper list and the guild. It returns false at the first field it cannot read, so fields read
 * before that point already hold their new values.
 */
using System.Collections;
using System.Collections.Generic;


namespace Network
{
	// ユーザーの折り返し地点での助っ人設定取得
	// POST "/user/get_user_guild_cup_helper_setting".
	public class MessageGetUserGuildCupHelperSetting : MessageBase
	{
		public int								mManualMode;				// 手動設定フラグ
		public int								mCupHelperUserId1;			// 背番号1を担当する助っ人ユーザID
		public int								mCupHelperUserId2;			// 背番号2を担当する助っ人ユーザID
		public int								mCupHelperUserId3;			// 背番号3を担当する助っ人ユーザID
		public int								mCupHelperUserId4;			// 背番号4を担当する助っ人ユーザID
		public int								mCupHelperUserId5;			// 背番号5を担当する助っ人ユーザID
		/// <summary>
		/// Stays null when the helpers array is null; otherwise a new list is built on each parse
		/// and filled one helper at a time.
		/// </summary>
		public List<GuildHelper>				mHelpers = null;			// おすすめ助っ人リスト
		public Guild							mGuild = null;				// ギルド情報

		public MessageGetUserGuildCupHelperSetting(
			MessageCallback.Callback callback
			)
			: base(
			ProtocolDef.URL_GET_USER_GUILD_CUP_HELPER_SETTING,
			callback
			)
		{
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = UriSSL;
			data = CreateSendDataDictionary();

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if ( ! success )
				return false;

			if ( false == GetData(
							data,
							"manual_mode",
							out mManualMode) )
				return false;

			if ( false == GetData(
							data,
							"cup_helper_user_id_1",
							out mCupHelperUserId1) )
				return false;

			if ( false == GetData(
							data,
							"cup_helper_user_id_2",
							out mCupHelperUserId2) )
				return false;

			if ( false == GetData(
							data,
							"cup_helper_user_id_3",
							out mCupHelperUserId3) )
				return false;

			if ( false == GetData(
							data,
							"cup_helper_user_id_4",
							out mCupHelperUserId4) )
				return false;

			if ( false == GetData(
							data,
							"cup_helper_user_id_5",
							out mCupHelperUserId5) )
				return false;

			List<object> helpers = null;
			if ( false == GetData(data, "helpers", out helpers) )
				return false;

			if ( helpers != null )
			{
				// A failed helper conversion returns false with this list only partly filled.
				mHelpers = new List<GuildHelper>();
				for ( int i = 0; i < helpers.Count; i++ )
				{
					IDictionary childData = helpers[i] as IDictionary;
					GuildHelper help;
					if( !JsonHelper.FromJson(childData, out help) )
					{
						return false;
					}

					// When a helper's owner has a language_id different from the local user's, the
					// footballer name fields are cleared on both the owner's helper footballer and
					// the helper's own footballer. Only helpers whose owner shares the user's
					// language keep those names.
					if( null != help
					&& null != help.other_user
					&& help.other_user.language_id != GameStateManager.mUserData.mValue.language_id
					)
					{	// 言語が違うギルドに所属している選手
						// 選手名通し番号を消す
						if( null != help.other_user.helper_user_footballer )
						{
							help.other_user.helper_user_footballer.other_user_footballer_name = null;
						}
						if( null != help.user_footballer )
						{
							help.user_footballer.other_user_footballer_name = null;
						}
					}

					mHelpers.Add(help);
				}
			}

			Guild guild;
			if( !JsonHelper.FromJson(data, out guild, "guild") )
			{
				return false;
			}
			mGuild = guild;

			return true;
		}
	};
} // namespace Network
