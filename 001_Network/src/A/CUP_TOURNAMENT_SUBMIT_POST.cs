/*
 * Sends one match's statistics, tactics and optional position-effect data under
 * API_CUP_TOURNAMENT_SUBMIT, then reads back the next season, week and day indices. The
 * constructor stores the caller's values. SendContent copies them into the dictionary from
 * GetRequestData, leaving out the opponent id, scorer lists and effect fields that are null.
 * CallbackNetworkContent fills the three public index fields. The request keys match those of the
 * cup quest submit except that no tactics_id or rate keys are sent, and the reply is not read for
 * a game result.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace A
{
    public class CUP_TOURNAMENT_SUBMIT_POST : millionaire_apiPost
    {
        private string m_App_session;
        private int m_Match_id;
        /// <summary>
        /// Nullable opponent id; SendContent adds team2_id only when it holds a value.
        /// </summary>
        private System.Nullable<int> m_Team2_id;
        private int m_Position;
        private int m_Shoots;
        private List<ScorerFootballer> m_Scorers;
        private List<ScorerFootballer> m_SubScorer;
        private int m_AllShoots;
        private int m_AllPassessComp;
        private int m_AllPassess;
        private int m_AllChanceComp;
        private int m_AllChance;
        private int m_AllThroMan;
        private int m_AllThroManComp;
        private int m_AllFreeKick;
        private int m_AllFreeKickComp;
        private int m_AllFaul;
        private List<Rating> m_MvpList;
        private List<Rating> m_MvpListPrimary;
        private Tactics m_Tactics;
        private Dictionary<string, int> m_TacticsPoint;
        /// <summary>
        /// When this is null, no effect keys are sent. When it is present, only its non-null fields
        /// are sent.
        /// </summary>
        private GOTacticsPositionEffectData m_PositionEffect;
        /// <summary>
        /// Written only by CallbackNetworkContent, in the order season, week, day. They hold int's
        /// default value, 0, until then.
        /// </summary>
        public int m_NextSeasonIndex;
        public int m_NextWeekIndex;
        public int m_NextDayIndex;
        /// <summary>
        /// Stores every argument as given. Lists and dictionaries are kept by reference, so caller
        /// changes made before SendContent runs show up in the request.
        /// </summary>
        public CUP_TOURNAMENT_SUBMIT_POST(apiUrl url, string app_session, int match_id, System.Int32? team2_id, int position, int shoots, List<ScorerFootballer> scorers, List<ScorerFootballer> subScorer, int allShoots, int allPassessComp, int allPassess, int allChanceComp, int allChance, int allThroMan, int allThroManComp, int allFreeKick, int allFreeKickComp, int allFaul, List<Rating> mvpList, List<Rating> mvpListPrimary, Tactics tactics, Dictionary<string, int> tacticsPoint, GOTacticsPositionEffectData positionEffect) : base(apiMap.API_CUP_TOURNAMENT_SUBMIT, url)
        {
            m_App_session = app_session;
            m_Match_id = match_id;
            m_Team2_id = team2_id;
            m_Position = position;
            m_Shoots = shoots;
            m_Scorers = scorers;
            m_SubScorer = subScorer;
            m_AllShoots = allShoots;
            m_AllPassessComp = allPassessComp;
            m_AllPassess = allPassess;
            m_AllChanceComp = allChanceComp;
            m_AllChance = allChance;
            m_AllThroMan = allThroMan;
            m_AllThroManComp = allThroManComp;
            m_AllFreeKick = allFreeKick;
            m_AllFreeKickComp = allFreeKickComp;
            m_AllFaul = allFaul;
            m_MvpList = mvpList;
            m_MvpListPrimary = mvpListPrimary;
            m_Tactics = tactics;
            m_TacticsPoint = tacticsPoint;
            m_PositionEffect = positionEffect;
        }

        /// <summary>
        /// Always returns true. A null dictionary from GetRequestData simply means no keys are
        /// added.
        /// </summary>
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetRequestURLWithParam(m_Url);

            data = GetRequestData();
            if (data != null)
            {
                // IDictionary.Add throws on an existing key, so every key below must be absent
                // from the dictionary GetRequestData returns.
                data.Add("app_session", m_App_session);
                data.Add("match_id", m_Match_id);
                if(m_Team2_id != null)
                    data.Add("team2_id", (System.Int32)m_Team2_id);
                data.Add("position", m_Position);
                data.Add("shoots", m_Shoots);
                // Null omits the key; an empty list is still converted and sent.
                if(m_Scorers != null)
                data.Add("scorers", GetDictionary(m_Scorers));
                if(m_SubScorer != null)
                data.Add("sub_scorer", GetDictionary(m_SubScorer));
                data.Add("all_shoots", m_AllShoots);
                data.Add("all_passess_comp", m_AllPassessComp);
                data.Add("all_passess", m_AllPassess);
                data.Add("all_chance_comp", m_AllChanceComp);
                data.Add("all_chance", m_AllChance);
                // The key is all_through_man even though the field is m_AllThroMan. The key
                // string, not the field name, decides what is sent.
                data.Add("all_through_man", m_AllThroMan);
                data.Add("all_through_man_comp", m_AllThroManComp);
                data.Add("all_free_kick", m_AllFreeKick);
                data.Add("all_free_kick_comp", m_AllFreeKickComp);
                data.Add("all_faul", m_AllFaul);
                // There is no null check on the MVP lists, tactics or tactics points, unlike the
                // scorer lists.
                data.Add("mvp_list", GetDictionary(m_MvpList));
                data.Add("mvp_list_primary", GetDictionary(m_MvpListPrimary));
                data.Add("tactics", m_Tactics.ToList());
                data.Add("tactics_point", m_TacticsPoint);
                if(m_PositionEffect != null)
                {
                // Only the nullable fields are checked here. tactics_id and the rate values are
                // not sent by this request.
                if (m_PositionEffect.offense_position != null) data.Add("offense_position", m_PositionEffect.offense_position);
                if (m_PositionEffect.defense_position != null) data.Add("defense_position", m_PositionEffect.defense_position);
                if (m_PositionEffect.forward_position != null) data.Add("forward_position", m_PositionEffect.forward_position);
                if (m_PositionEffect.formation_id != null) data.Add("formation_id", m_PositionEffect.formation_id);
                if (m_PositionEffect.offense_formation != null) data.Add("offense_formation", m_PositionEffect.offense_formation);
                if (m_PositionEffect.defense_formation != null) data.Add("defense_formation", m_PositionEffect.defense_formation);
                // The effect's shots value is its own key, separate from shoots.
                if (m_PositionEffect.shots != null) data.Add("shots", m_PositionEffect.shots);
                if (m_PositionEffect.pass != null) data.Add("pass", m_PositionEffect.pass);
                if (m_PositionEffect.dribble != null) data.Add("dribble", m_PositionEffect.dribble);
                if (m_PositionEffect.cross != null) data.Add("cross", m_PositionEffect.cross);
                if (m_PositionEffect.through != null) data.Add("through", m_PositionEffect.through);
                if (m_PositionEffect.height != null) data.Add("height", m_PositionEffect.height);
                if (m_PositionEffect.pressing != null) data.Add("pressing", m_PositionEffect.pressing);
                if (m_PositionEffect.offside != null) data.Add("offside", m_PositionEffect.offside);
                if (m_PositionEffect.free_kick != null) data.Add("free_kick", m_PositionEffect.free_kick);
                if (m_PositionEffect.penalty_kick != null) data.Add("penalty_kick", m_PositionEffect.penalty_kick);
                if (m_PositionEffect.corner_kick != null) data.Add("corner_kick", m_PositionEffect.corner_kick);
                if (m_PositionEffect.throw_in != null) data.Add("throw_in", m_PositionEffect.throw_in);
                }
            }

            return true;
        }

        /// <summary>
        /// Parsing stops at the first failure. Because TryParseData takes out arguments, both the
        /// fields read before the failing one and the failing field itself are still overwritten.
        /// </summary>
        protected override bool CallbackNetworkContent(bool success, IDictionary data, Network.StatusCode statusCode)
        {
            // Any failed request is rejected; the status code is not checked.
            if (!success)
            {
                return false;
            }

            if (!TryParseData(data, "next_season_index", out m_NextSeasonIndex))
            {
                return false;
            }

            if (!TryParseData(data, "next_week_index", out m_NextWeekIndex))
            {
                return false;
            }

            if (!TryParseData(data, "next_day_index", out m_NextDayIndex))
            {
                return false;
            }

            // Reached only when all three indices parsed.
            return true;
        }
    }
}
