/*
 * Fetches helper candidates for a guild cup match day together with the uniform items of both
 * sides. SendContent sends the play day, an optional limit and a transaction key.
 * CallbackNetworkContent converts the "helpers" list, clearing footballer names for helpers whose
 * language differs from the local user's. It then reads four uniform objects: the opponent's field
 * and keeper items, then the player's own. The first failure returns false.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetGuildCupHelpers : A.ap
	{
		private int m_nowPlayDay;
		private System.Nullable<int> m_limit;
		/// <summary>
		/// Public, unlike the other parameters, and sent as given; "transaction_key" is also the
		/// name MessageGetGuildCupMatchOpponent reads into its mTransactionKey.
		/// </summary>
		public string m_transactionKey;

		public List<GuildHelper> mHelpers;
		public FieldGuildUniformItems mOpponentFieldGuildUniformItems;
		public KeeperGuildUniformItems mOpponentKeeperGuildUniformItems;
		public FieldGuildUniformItems mFieldGuildUniformItems;
		public KeeperGuildUniformItems mKeeperGuildUniformItems;

		public MessageGetGuildCupHelpers(A.ap.Callback callback, int nowPlayDay, Nullable<int> limit, string transactionKey)
		  : base((A.ao)74, callback, null, null, false, default(System.Nullable<int>))
		{
			m_nowPlayDay = nowPlayDay;
			m_limit = limit;
			m_transactionKey = transactionKey;
		}

        protected override bool SendContent(ref string _url, ref IDictionary _data)
        {
            _url = GetURL(HOST_NAME);
            _data = GetHeaderData();
            if (_data != null)
            {
                _data.Add((object)"now_play_day", (object)this.m_nowPlayDay);
                // limit is optional; now_play_day and transaction_key are always added when a
                // header dictionary exists.
                if (m_limit.HasValue)
                    _data.Add((object)"limit", (object)this.m_limit.Value);
                _data.Add((object)"transaction_key", (object)m_transactionKey);
            }
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
                return false;
            List<object> list = null;
            if (!A.ap.GetData(data, (object)"helpers", out list))
                return false;
            if (list != null)
            {
                this.mHelpers = new List<GuildHelper>();
                for (int index = 0; index < list.Count; ++index)
                {
                    IDictionary entry = list[index] as IDictionary;
                    GuildHelper helper;
                    if (!JsonHelper.FromJson<GuildHelper>(entry, out helper, null))
                        return false;
                    // The check compares the helper's other_user language with
                    // GameStateManager.mUserData.mValue.language_id. For example, local language 1
                    // and helper language 2 set both footballer names on that helper to null,
                    // while equal languages keep them. A helper with no other_user keeps its
                    // names, and user_footballer is cleared on the strength of other_user's
                    // language too.
                    if (null != helper && helper.other_user != null && helper.other_user.language_id != GameStateManager.mUserData.mValue.language_id)
                    {
                        if (helper.other_user.helper_user_footballer != null)
                            helper.other_user.helper_user_footballer.other_user_footballer_name = null;
                        if (helper.user_footballer != null)
                            helper.user_footballer.other_user_footballer_name = null;
                    }
                    this.mHelpers.Add(helper);
                }
            }
            // The four uniform objects are read in fixed order, so a failure leaves the helpers
            // and any earlier uniforms already assigned.
            if (!JsonHelper.FromJson<FieldGuildUniformItems>(data, out mOpponentFieldGuildUniformItems, "opponent_field_guild_uniform_items"))
                return false;
            if (!JsonHelper.FromJson<KeeperGuildUniformItems>(data, out mOpponentKeeperGuildUniformItems, "opponent_keeper_guild_uniform_items"))
                return false;
            if (!JsonHelper.FromJson<FieldGuildUniformItems>(data, out mFieldGuildUniformItems, "field_guild_uniform_items"))
                return false;
            if (!JsonHelper.FromJson<KeeperGuildUniformItems>(data, out mKeeperGuildUniformItems, "keeper_guild_uniform_items"))
                return false;
            return true;
        }
    }
}
