/*
 * Sends a send type, a send ID and an optional count, then reads optional user footballer and user
 * team lists from the reply, in that order. Each list field stays null when its key holds no
 * array. The first element that fails to convert ends the parse with false.
 */
using UnityEngine;
using Network;
using System.Collections;
using System.Collections.Generic;
using SnsFramework;

namespace Network
{
	/// <summary>
	/// 遠征のご褒美宝箱受け取りメッセージ
	/// </summary>
	public class MessageSendGuildBoxes : BaseMessage
	{
		private int m_sendType;

		private int m_sendId;

		/// <summary>
		/// Omitted from the request when null.
		/// </summary>
		private int? m_cnt;

        public List<OwnedFootballerData> mUserFootballers;
        public List<TeamData> mUserTeams;
        
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MessageSendGuildBoxes(CallbackDelegate callback, int sendType, int sendId, int? cnt)
			: base(MessageTypes.SendGuildBoxes, callback)
		{
			m_sendType = sendType;
			m_sendId = sendId;
			m_cnt = cnt;
		}
		
		/// <summary>
		/// パラメーターのセットアップ
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
            url = JSON_GET_PARAM_API_URL;
            
			data = GetApiParam();
			if(data != null)
			{
                // The type and ID are always sent.
                data.Add("send_type", m_sendType);
                data.Add("send_id", m_sendId);
                // Boxing a non-null int? boxes its int value, so this sends the same thing as the
                // .Value form.
                if (m_cnt != null) data.Add("cnt", m_cnt);
            }
			
			return true;
		}
		
		/// <summary>
		/// 受信コンテンツのパース
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// Any failure status returns false before any list is read.
			if (!success) 
				return false;

			List<object> user_footballers = null;
			if (!SetParam(data, "user_footballers", out user_footballers))
			{
				return false;
			}
			
			if (user_footballers != null)
			{
				// Allocated only when the array is present.
				mUserFootballers = new List<OwnedFootballerData>();
				
				for (int i = 0; i < user_footballers.Count; ++i)
				{
					IDictionary footballer_data = user_footballers[i] as IDictionary;

					OwnedFootballerData userFootballer;
					// A failed conversion returns false and leaves the teams unread.
					if (!JsonHelper.FromJson(footballer_data, out userFootballer))
					{
						return false;
					}

					mUserFootballers.Add(userFootballer);
				}
			}

            List<object> user_teams = null;
            // Reached only after every footballer converted.
            if (!SetParam(data, "user_teams", out user_teams))
            {
                return false;
            }

            if (user_teams != null)
            {
                mUserTeams = new List<TeamData>();

                for (int i = 0; i < user_teams.Count; ++i)
                {
                    IDictionary team_data = user_teams[i] as IDictionary;

                    TeamData team;
                    // A team that fails conversion fails the response; teams added so far stay in
                    // the list.
                    if (!JsonHelper.FromJson(team_data, out team))
                    {
                        return false;
                    }

                    mUserTeams.Add(team);
                }
            }
			return true;
		}
	}
}
