/*
 * Sells a list of items. Each SellItem is converted to a dictionary at construction, and the whole
 * list is serialized into one JSON string when the request is built. The reply yields three
 * optional public lists, read in order: user footballers, user teams and items received. The first
 * failed read or conversion ends the parse with false and leaves the later lists unread.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using System.Collections.Generic;

namespace Network
{
    /// <summary>
    /// アイテム売却メッセージ
    /// </summary>
    public class MessageSellItem : global::SnsFramework.BaseMessage
    {
        /// <summary>
        /// Stays null when the constructor receives a null list.
        /// </summary>
        private List<IDictionary> m_sellItems;

        /// <summary>
        /// 売却結果　ユーザー選手リスト
        /// </summary>
        public List<OwnedFootballerData> mUserFootballers;
        /// <summary>
        /// 売却結果　ユーザーチームリスト
        /// </summary>
        public List<TeamData> mUserTeams;
        /// <summary>
        /// 売却結果　獲得アイテムリスト
        /// </summary>
        public List<GetItem> mGetItems;

		/// <summary>
		/// Values start at 1, so DECK_MEMBER is 2; each member carries a LabelAttribute string.
		/// </summary>
		public enum ItemType
		{
			[LabelAttribute("item")]
			ITEM = 1,
			[LabelAttribute("deck_member")]
			DECK_MEMBER,
		}

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MessageSellItem(CallbackDelegate callback, List<SellItem> sellItems)
            : base(MessageTypes.SellItem, callback)
        {
            // A null list leaves m_sellItems null, while an empty list gives an empty list.
            if (sellItems != null)
            {
                m_sellItems = new List<IDictionary>();
                for (int i = 0; i < sellItems.Count; i++)
                {
                    // Items are converted in the caller's order, so the serialized array keeps
                    // that order.
                    m_sellItems.Add(JsonHelper.ToJson(sellItems[i]));
                }
            }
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
                // Sent as one JSON text value rather than as a nested structure, unlike the plain
                // integer parameters of the other messages.
                data.Add("sell_items", Json.Serialize(m_sellItems));
            }
            
            return true;
        }

        /// <summary>
        /// 受信コンテンツのパース
        /// </summary>
        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            // No failure status is accepted; any failure ends parsing at once.
            if (!success)
                return false;

            List<object> user_footballers;
            if (!SetParam(data, "user_footballers", out user_footballers))
            {
                return false;
            }

            // Allocated only when the array exists, so mUserFootballers otherwise stays null.
            if (user_footballers != null)
            {
                mUserFootballers = new List<OwnedFootballerData>();

                for (int i = 0; i < user_footballers.Count; ++i)
                {
                    // A non-dictionary element becomes null here before conversion.
                    IDictionary footballer_data = user_footballers[i] as IDictionary;

                    OwnedFootballerData userFootballer;
                    // The first failed conversion returns false, so teams and items are never
                    // read.
                    if (!JsonHelper.FromJson(footballer_data, out userFootballer))
                    {
                        return false;
                    }

                    mUserFootballers.Add(userFootballer);
                }
            }

            List<object> user_teams;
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
                    IDictionary user_team = user_teams[i] as IDictionary;

                    TeamData userTeam;
                    // A team that fails conversion ends the parse; teams already added remain in
                    // mUserTeams.
                    if (!JsonHelper.FromJson(user_team, out userTeam))
                    {
                        return false;
                    }


                    mUserTeams.Add(userTeam);
                }
            }

            List<object> get_items;
            // Read last; a false here fails the response even though footballers and teams were
            // already filled.
            if (!SetParam(data, "get_items", out get_items))
            {
                return false;
            }

            if (get_items != null)
            {
                // Stays null when the reply has no get_items array.
                mGetItems = new List<GetItem>();

                for (int i = 0; i < get_items.Count; ++i)
                {
                    IDictionary item_data = get_items[i] as IDictionary;

                    GetItem getItem;
                    if (!JsonHelper.FromJson(item_data, out getItem))
                    {
                        return false;
                    }

                    mGetItems.Add(getItem);
                }
            }

            // True means each section present in the reply converted completely.
            return true;
        }
    }
}
