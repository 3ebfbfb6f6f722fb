/*
 * Sends a list of user footballer IDs and reads back a list of user teams and a list of owned
 * footballers. Unlike the other messages here, both result lists are created before their keys are
 * read, so after a successful parse they are empty rather than null when the reply holds no array.
 */
using UnityEngine;
using Network;
using System.Collections;
using System.Collections.Generic;
using SnsFramework;

namespace Network
{
    /// <summary>
    /// ユーザーつぎたし送信メッセージ
    /// </summary>
    public class MessageSendUserFootballerStocks : BaseMessage
    {
        /// <summary>
        /// つぎたしになりうるカードのIDリスト
        /// </summary>
        List<int> m_userFootballerIds;

        /// <summary>
        /// つぎたし候補ユーザーチームのリスト
        /// </summary>
        public List<TeamData> mUserTeams;

        /// <summary>
        /// つぎたし候補のリスト
        /// </summary>
        public List<OwnedFootballerData> mUserFootballers;
        
        /// <summary>
        /// コンストラクタ
        /// <param name="userFootballerIds">つぎたしになりうるカードのIDリスト</param>
        /// </summary>
        public MessageSendUserFootballerStocks(CallbackDelegate callback, List<int> userFootballerIds)
            : base(MessageTypes.SendUserFootballerStocks, callback)
        {
            // The caller's list object is stored, not copied, so changes made to it before the
            // request is built are what get sent.
            m_userFootballerIds = userFootballerIds;
        }

        /// <summary>
        /// パラメーターのセットアップ
        /// </summary>
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
			url = JSON_GET_PARAM_API_URL;

            data = GetApiParam();
            if (data != null)
            {
				// The list itself is passed as the parameter value.
				data.Add("user_footballer_ids", m_userFootballerIds);
			}
            
            return true;
        }

        /// <summary>
        /// 受信コンテンツのパース
        /// </summary>
        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            if (!success)
                return false;
			
			List<object> user_teams = null;
            // Created before SetParam runs, so even when reading user_teams fails, mUserTeams is
            // an empty list rather than null.
            mUserTeams = new List<TeamData>();
			if (!SetParam(data, "user_teams", out user_teams))
			{
                return false;
			}
			
			if (user_teams != null)
			{
				for (int i = 0; i < user_teams.Count; ++i)
				{
					IDictionary team_data = user_teams[i] as IDictionary;

					TeamData team;
					// A team that fails conversion returns false, and the footballers are never
					// read.
					if (!JsonHelper.FromJson(team_data, out team))
					{
						return false;
					}

					mUserTeams.Add(team);
				}
			}
            
			// The user_teams variable is reused here to hold the footballer array.
			user_teams = null;
            // Reached only when team parsing succeeded; otherwise mUserFootballers keeps whatever
            // it held before.
            mUserFootballers = new List<OwnedFootballerData>();
			if (!SetParam(data, "user_footballers", out user_teams))
			{
                return false;
			}
			
			if (user_teams != null)
			{
				for (int i = 0; i < user_teams.Count; ++i)
				{
					IDictionary user = user_teams[i] as IDictionary;
					OwnedFootballerData userFootballer;
					// The first failed conversion returns false, leaving the footballers converted
					// so far in the list.
					if (!JsonHelper.FromJson(user, out userFootballer))
					{
						return false;
					}
					mUserFootballers.Add(userFootballer);
				};
			}

            // True means both sections were read and every element present converted.
            return true;
        }
    }
}
