/*
 * Fetches the opponent for a guild cup match on a given play day, along with that opponent's
 * ranking, point figures and a transaction key. SendContent sends the play day, and
 * CallbackNetworkContent reads the opponent object followed by six scalar values.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetGuildCupMatchOpponent : A.ap
	{
		private int m_nowPlayDay;

		public Opponent mOpponent;

		public System.Nullable<int> mOpponentGuildRanking;

		public System.Nullable<int> mOpponentWeekMaxPoint;

		public System.Nullable<int> mOpponentTodayPoint;

		public System.Nullable<int> mOpponentWeekMaxGetDay;

		public System.Nullable<int> mOpponentWeekTotalPoint;

		public string mTransactionKey;

		public MessageGetGuildCupMatchOpponent(A.ap.Callback _callback, int nowPlayDay)
		  : base((A.ao)73, _callback, null, null, false, default(System.Nullable<int>))
		{
			m_nowPlayDay = nowPlayDay;
		}

        protected override bool SendContent(ref string _url, ref IDictionary _data)
        {
            _url = GetURL(HOST_NAME);
            _data = GetHeaderData();
            if (_data != null)
                _data.Add("now_play_day", (object)this.m_nowPlayDay);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
                return false;
            if (!JsonHelper.FromJson<Opponent>(data, out mOpponent, "opponent"))
                return false;
            // The || chain reads ranking, week max, today, week max day, week total and
            // transaction_key in that order and stops at the first failure, so the fields after it
            // are left unread.
            if (!A.ap.GetData(data, (object)"opponent_guild_ranking", out this.mOpponentGuildRanking) || !A.ap.GetData(data, (object)"opponent_week_max_point", out this.mOpponentWeekMaxPoint) || !A.ap.GetData(data, (object)"opponent_today_point", out this.mOpponentTodayPoint) || !A.ap.GetData(data, (object)"opponent_week_max_get_day", out this.mOpponentWeekMaxGetDay) || !A.ap.GetData(data, (object)"opponent_week_total_point", out this.mOpponentWeekTotalPoint) || !A.ap.GetData(data, (object)"transaction_key", out this.mTransactionKey))
                return false;
            return true;
        }
    }
}
