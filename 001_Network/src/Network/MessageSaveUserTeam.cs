/*
 * Copies a team's deck, formation, ten outfield starters, keeper, seven bench slots, set-piece
 * kickers and captain out of a TeamData into fields, then sends them as request parameters,
 * leaving out each nullable one that is null. A total team power from GetTotalTeamPower is sent
 * with them. The reply is parsed into three public lists in a fixed order: campaign rewards,
 * regulation check results, then user teams, and parsing stops at the first part that fails. A cup
 * regulation violation status is still parsed so the check results reach the caller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
    /// <summary>
    /// チーム保存メッセージ
    /// </summary>
    public class MessageSaveUserTeam : global::SnsFramework.BaseMessage
    {
		/// <summary>
		/// Always sent, even when 0; stays 0 when the constructor receives a null teamData.
		/// </summary>
		private int m_cup_type;

        /// <summary>
        /// Sent only when a value was supplied; the constructor default of null leaves the key out.
        /// </summary>
        private int? m_target_schedule_value;

        /// <summary>
        /// Holds null in place of 0, so a deck type of 0 is never sent.
        /// </summary>
        private int? m_deck_type;

        /// <summary>
        /// Sent unconditionally, like m_cup_type.
        /// </summary>
        private int m_deck_num;

        /// <summary>
        /// Left out of the request when the team has no deck name.
        /// </summary>
        private string m_deck_name;

        /// <summary>
        /// Taken from the team's formation; omitted when it is null.
        /// </summary>
        private int? m_formation_id;

        /// <summary>
        /// The ten starter fields and the keeper field are filled by casting to int, so once copied
        /// they always hold a value; they stay null, and unsent, only when teamData is null.
        /// </summary>
        private int? m_user_footballer_id1;

        private int? m_user_footballer_id2;

        private int? m_user_footballer_id3;

        private int? m_user_footballer_id4;

        private int? m_user_footballer_id5;

        private int? m_user_footballer_id6;

        private int? m_user_footballer_id7;

        private int? m_user_footballer_id8;

        private int? m_user_footballer_id9;

        private int? m_user_footballer_id10;

        private int? m_user_footballer_id_keeper;

        /// <summary>
        /// The bench slot fields keep null from TeamData, so an empty bench slot is simply omitted
        /// from the request.
        /// </summary>
        private int? m_user_footballer_id_bench1;

        private int? m_user_footballer_id_bench2;

		private int? m_user_footballer_id_bench3;

        private int? m_user_footballer_id_bench4;

        private int? m_user_footballer_id_bench5;

        private int? m_user_footballer_id_bench6;

        private int? m_user_footballer_id_bench7;

        /// <summary>
        /// The kicker and captain fields also keep null, so a role with no assigned player sends no
        /// key.
        /// </summary>
        private int? m_role_kicker_fk_short_num;

        private int? m_role_kicker_fk_long_num;

        private int? m_role_kicker_ck_left_num;

        private int? m_role_kicker_ck_right_num;

        private int? m_role_kicker_pk_num;

        private int? m_role_captain_num;

        /// <summary>
        /// Filled from GetTotalTeamPower and sent under the key grouping_eleven_footballer_ability.
        /// </summary>
        private int? m_grouping_eleven_footballer_ability;

        // 獲得報酬リスト
        public List<GetCampaignItem> mGetCampaignItems;

        // 規制チェック結果リスト
        public List<RegulationCheck> mRegulationCheck;

        /// <summary>
        /// チーム
        /// </summary>
        public List<TeamData> mUserTeams;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MessageSaveUserTeam(CallbackDelegate callback, int? deck_type, int deck_num, TeamData teamData, int cup_type = 0, int? target_schedule_value = null)
            : base(MessageTypes.SaveUserTeam, callback)
        {
            // With a null teamData nothing is copied, not even the cup_type, deck_num and
            // target_schedule_value arguments, so the request then carries only cup_type 0 and
            // deck_num 0.
            if (teamData != null)
            {
				m_cup_type = cup_type;

                m_target_schedule_value = target_schedule_value;

                // Example: deck_type 0 becomes null and is omitted; deck_type 2 stays 2 and is
                // sent; null stays null.
                m_deck_type = (deck_type == 0 ? null : deck_type);

                m_deck_name = teamData.deck_name;

                m_deck_num = deck_num;

                m_formation_id = teamData.formation_id;

                // Each starter ID is cast to int before being stored, so a set value such as 15 is
                // kept as 15.
                m_user_footballer_id1 = (int)teamData.user_footballer_id1;

                m_user_footballer_id2 = (int)teamData.user_footballer_id2;

                m_user_footballer_id3 = (int)teamData.user_footballer_id3;

                m_user_footballer_id4 = (int)teamData.user_footballer_id4;

                m_user_footballer_id5 = (int)teamData.user_footballer_id5;

                m_user_footballer_id6 = (int)teamData.user_footballer_id6;

                m_user_footballer_id7 = (int)teamData.user_footballer_id7;

                m_user_footballer_id8 = (int)teamData.user_footballer_id8;

                m_user_footballer_id9 = (int)teamData.user_footballer_id9;

                m_user_footballer_id10 = (int)teamData.user_footballer_id10;

                m_user_footballer_id_keeper = (int)teamData.user_footballer_id_keeper;

                // The null test keeps an empty slot as null instead of casting it; a set slot of
                // 12 is stored as 12.
                m_user_footballer_id_bench1 = teamData.user_footballer_id_bench1 == null ? null : (int?)teamData.user_footballer_id_bench1;

                m_user_footballer_id_bench2 = teamData.user_footballer_id_bench2 == null ? null : (int?)teamData.user_footballer_id_bench2;

				m_user_footballer_id_bench3 = teamData.user_footballer_id_bench3 == null ? null : (int?)teamData.user_footballer_id_bench3;

                m_user_footballer_id_bench4 = teamData.user_footballer_id_bench4 == null ? null : (int?)teamData.user_footballer_id_bench4;

                m_user_footballer_id_bench5 = teamData.user_footballer_id_bench5 == null ? null : (int?)teamData.user_footballer_id_bench5;

                m_user_footballer_id_bench6 = teamData.user_footballer_id_bench6 == null ? null : (int?)teamData.user_footballer_id_bench6;

                m_user_footballer_id_bench7 = teamData.user_footballer_id_bench7 == null ? null : (int?)teamData.user_footballer_id_bench7;

                // Role numbers follow the same rule: null stays null and any set number is copied
                // as is.
                m_role_kicker_fk_short_num = teamData.role_kicker_fk_short_num == null ? null : (int?)teamData.role_kicker_fk_short_num;

                m_role_kicker_fk_long_num = teamData.role_kicker_fk_long_num == null ? null : (int?)teamData.role_kicker_fk_long_num;

                m_role_kicker_ck_left_num = teamData.role_kicker_ck_left_num == null ? null : (int?)teamData.role_kicker_ck_left_num;

                m_role_kicker_ck_right_num = teamData.role_kicker_ck_right_num == null ? null : (int?)teamData.role_kicker_ck_right_num;

                m_role_kicker_pk_num = teamData.role_kicker_pk_num == null ? null : (int?)teamData.role_kicker_pk_num;

                m_role_captain_num = teamData.role_captain_num == null ? null : (int?)teamData.role_captain_num;

				// The power is computed once here and stored as a value, so changes to teamData
				// after construction do not alter what is sent.
				m_grouping_eleven_footballer_ability = teamData.GetTotalTeamPower();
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
				// cup_type and deck_num are the only parameters always present; every other one is
				// skipped when null, so the server sees a missing key rather than a null value.
				data.Add("cup_type", m_cup_type);//m_cup_type
				
                // Boxing a non-null int? boxes its int value, so this sends the same thing as the
                // .Value form used for deck_type.
                if (m_target_schedule_value != null) data.Add("target_schedule_value", m_target_schedule_value);//m_target_schedule_value
				
                if (m_deck_type != null) data.Add("deck_type", m_deck_type.Value);//m_deck_type
				
                if (m_deck_name != null) data.Add("deck_name", m_deck_name);//m_deck_name
				
                data.Add("deck_num", (int)m_deck_num);//m_deck_num
				
                // The casts unwrap values already checked for null, so none of these lines can
                // throw.
                if (m_formation_id != null) data.Add("formation_id", (int)m_formation_id);//m_formation_id
				
                if (m_user_footballer_id1 != null) data.Add("user_footballer_id1", (int)m_user_footballer_id1);//m_user_footballer_id1
				
                if (m_user_footballer_id2 != null) data.Add("user_footballer_id2", (int)m_user_footballer_id2);//m_user_footballer_id2
				
                if (m_user_footballer_id3 != null) data.Add("user_footballer_id3", (int)m_user_footballer_id3);//m_user_footballer_id3
				
                if (m_user_footballer_id4 != null) data.Add("user_footballer_id4", (int)m_user_footballer_id4);//m_user_footballer_id4
				
                if (m_user_footballer_id5 != null) data.Add("user_footballer_id5", (int)m_user_footballer_id5);//m_user_footballer_id5
				
                if (m_user_footballer_id6 != null) data.Add("user_footballer_id6", (int)m_user_footballer_id6);//m_user_footballer_id6
				
                if (m_user_footballer_id7 != null) data.Add("user_footballer_id7", (int)m_user_footballer_id7);//m_user_footballer_id7
				
                if (m_user_footballer_id8 != null) data.Add("user_footballer_id8", (int)m_user_footballer_id8);//m_user_footballer_id8
				
                if (m_user_footballer_id9 != null) data.Add("user_footballer_id9", (int)m_user_footballer_id9);//m_user_footballer_id9
				
                if (m_user_footballer_id10 != null) data.Add("user_footballer_id10", (int)m_user_footballer_id10);//m_user_footballer_id10
				
                if (m_user_footballer_id_keeper != null) data.Add("user_footballer_id_keeper", (int)m_user_footballer_id_keeper);//m_user_footballer_id_keeper
				
                if (m_user_footballer_id_bench1 != null) data.Add("user_footballer_id_bench1", (int)m_user_footballer_id_bench1);//m_user_footballer_id_bench1
				
                if (m_user_footballer_id_bench2 != null) data.Add("user_footballer_id_bench2", (int)m_user_footballer_id_bench2);//m_user_footballer_id_bench2
				
				if (m_user_footballer_id_bench3 != null) data.Add("user_footballer_id_bench3", (int)m_user_footballer_id_bench3);//m_user_footballer_id_bench3
				
                if (m_user_footballer_id_bench4 != null) data.Add("user_footballer_id_bench4", (int)m_user_footballer_id_bench4);//m_user_footballer_id_bench4
				
                if (m_user_footballer_id_bench5 != null) data.Add("user_footballer_id_bench5", (int)m_user_footballer_id_bench5);//m_user_footballer_id_bench5
				
                if (m_user_footballer_id_bench6 != null) data.Add("user_footballer_id_bench6", (int)m_user_footballer_id_bench6);//m_user_footballer_id_bench6
				
                if (m_user_footballer_id_bench7 != null) data.Add("user_footballer_id_bench7", (int)m_user_footballer_id_bench7);//m_user_footballer_id_bench7
				
                if (m_role_kicker_fk_short_num != null) data.Add("role_kicker_fk_short_num", (int)m_role_kicker_fk_short_num);//m_role_kicker_fk_short_num
				
                if (m_role_kicker_fk_long_num != null) data.Add("role_kicker_fk_long_num", (int)m_role_kicker_fk_long_num);//m_role_kicker_fk_long_num
				
                if (m_role_kicker_ck_left_num != null) data.Add("role_kicker_ck_left_num", (int)m_role_kicker_ck_left_num);//m_role_kicker_ck_left_num
				
                if (m_role_kicker_ck_right_num != null) data.Add("role_kicker_ck_right_num", (int)m_role_kicker_ck_right_num);//m_role_kicker_ck_right_num
				
                if (m_role_kicker_pk_num != null) data.Add("role_kicker_pk_num", (int)m_role_kicker_pk_num);//m_role_kicker_pk_num
				
                if (m_role_captain_num != null) data.Add("role_captain_num", (int)m_role_captain_num);//m_role_captain_num
				
                // Skipped when no power value was stored, which happens when teamData was null.
                if (m_grouping_eleven_footballer_ability != null) data.Add("grouping_eleven_footballer_ability", (int)m_grouping_eleven_footballer_ability);//grouping_eleven_footballer_ability
            }
            
            return true;
        }

        /// <summary>
        /// 受信コンテンツのパース
        /// </summary>
        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
            // Any other failure returns false at once; CUP_REGULATION_VIOLATION falls through so
            // the regulation_check list can still be parsed and handed to the caller.
            if (!success && statusCode != StatusCode.CUP_REGULATION_VIOLATION)
                return false;

            // 取得報酬
            List<object> get_campaign_items = null;
            // A false from SetParam aborts here, before the regulation checks and teams are read.
            if (!SetParam(data, "get_campaign_items", out get_campaign_items))
            {
                return false;
            }

            // The list is created only when the reply holds a non-null array, so mGetCampaignItems
            // otherwise stays null and callers must test for null.
            if (get_campaign_items != null)
            {
                mGetCampaignItems = new List<GetCampaignItem>();

                for (int i = 0; i < get_campaign_items.Count; ++i)
                {
                    // An element that is not a dictionary becomes null here, before conversion is
                    // attempted.
                    IDictionary item_data = get_campaign_items[i] as IDictionary;

                    GetCampaignItem getCampaignItem;
                    // One element that fails conversion fails the whole response; items already
                    // converted remain in mGetCampaignItems.
                    if (!JsonHelper.FromJson(item_data, out getCampaignItem))
                    {
                        return false;
                    }

                    mGetCampaignItems.Add(getCampaignItem);
                }
            }

            // 規制チェック結果
            List<object> regulation_check = null;
            // Reached only after every campaign item converted.
            if (!SetParam(data, "regulation_check", out regulation_check))
            {
                return false;
            }

            if (regulation_check != null)
            {
                // Allocated only when the array is present, so a reply with no check results
                // leaves mRegulationCheck null.
                mRegulationCheck = new List<RegulationCheck>();

                for (int i = 0; i < regulation_check.Count; ++i)
                {
                    IDictionary item_data = regulation_check[i] as IDictionary;

                    RegulationCheck regulationCheck;
                    // A conversion failure returns false and leaves the user teams unparsed.
                    if (!JsonHelper.FromJson(item_data, out regulationCheck))
                    {
                        return false;
                    }

                    mRegulationCheck.Add(regulationCheck);
                }
            }

            List<object> user_teams = null;
            // Parsed last, so user teams are available only when the two earlier sections
            // succeeded.
            if (!SetParam(data, "user_teams", out user_teams))
            {
                return false;
            }

            if (user_teams != null)
            {
                // Stays null when the reply has no user_teams array.
                mUserTeams = new List<TeamData>();

                for (int i = 0; i < user_teams.Count; ++i)
                {
                    IDictionary team_data = user_teams[i] as IDictionary;

                    TeamData team;
                    if (!JsonHelper.FromJson(team_data, out team))
                    {
                        return false;
                    }

                    mUserTeams.Add(team);
                }
            }

            // For a regulation violation this true is returned even though the server call itself
            // did not succeed.
            return true;
        }
    }
}
