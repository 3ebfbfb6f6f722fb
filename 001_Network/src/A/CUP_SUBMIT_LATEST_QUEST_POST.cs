/*
 * Sends a match's statistics and tactics, identified by a season index and optional week and day
 * indices, under API_CUP_SUBMIT_LATEST_QUEST, then reads back a list of regulation checks. The
 * constructor stores the caller's values. SendContent copies them under fixed keys into the
 * dictionary that GetRequestData returns, and CallbackNetworkContent parses the reply. Unlike the
 * other submit requests here, it sends no match or team id, adds an optional destin_actions list,
 * sends position-effect fields without tactics_id or rate keys, and returns no next indices. The
 * callback treats one failure status, CUP_REGULATION_VIOLATION, as a reply to parse, so the
 * regulation list is still read from that failed submit.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace A
{
    public class CUP_SUBMIT_LATEST_QUEST_POST : millionaire_apiPost
    {
        private int m_Season_index;
        /// <summary>
        /// Week and day are optional, and each key is sent only when its nullable has a value. A
        /// caller can send season alone, season and week, or all three.
        /// </summary>
        private System.Int32? m_Week_index;
        private System.Int32? m_Day_index;
        private string m_App_session;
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
        private GOTacticsPositionEffectData m_PositionEffect;
        /// <summary>
        /// Sent as destin_actions exactly as given, without conversion, and only when non-null; an
        /// empty list is still sent.
        /// </summary>
        private List<int> m_DestinActions;
        /// <summary>
        /// Public result. It is set only when the reply's regulation_check value is non-null;
        /// otherwise it keeps whatever it held before.
        /// </summary>
        public List<RegulationCheck> m_RegulationChecks;
        /// <summary>
        /// Stores the arguments by reference only. No checks or conversions happen until
        /// SendContent runs.
        /// </summary>
        public CUP_SUBMIT_LATEST_QUEST_POST(apiUrl url, int season_index, System.Nullable<int> week_index, System.Nullable<int> day_index, string app_session, int position, int shoots, List<ScorerFootballer> scorers, List<ScorerFootballer> subScorer, int allShoots, int allPassessComp, int allPassess, int allChanceComp, int allChance, int allThroMan, int allThroManComp, int allFreeKick, int allFreeKickComp, int allFaul, List<Rating> mvpList, List<Rating> mvpListPrimary, Tactics tactics, Dictionary<string, int> tacticsPoint, GOTacticsPositionEffectData positionEffect, List<int> destinActions) : base(apiMap.API_CUP_SUBMIT_LATEST_QUEST, url)
        {
            m_Season_index = season_index;
            m_Week_index = week_index;
            m_Day_index = day_index;
            m_App_session = app_session;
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
            m_DestinActions = destinActions;
        }

        /// <summary>
        /// Always returns true. If GetRequestData gives null, nothing is added.
        /// </summary>
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetRequestURLWithParam(m_Url);

            data = GetRequestData();
            if (data != null)
            {
                // IDictionary.Add throws on a duplicate key, so each key here must be new to the
                // dictionary GetRequestData returns.
                data.Add("season_index", m_Season_index);
                if(m_Week_index != null)
                    data.Add("week_index", (System.Int32)m_Week_index);
                if(m_Day_index != null)
                    data.Add("day_index", (System.Int32)m_Day_index);
                data.Add("app_session", m_App_session);
                data.Add("position", m_Position);
                data.Add("shoots", m_Shoots);
                if(m_Scorers != null)
                data.Add("scorers", GetDictionary(m_Scorers));
                if(m_SubScorer != null)
                data.Add("sub_scorer", GetDictionary(m_SubScorer));
                data.Add("all_shoots", m_AllShoots);
                data.Add("all_passess_comp", m_AllPassessComp);
                data.Add("all_passess", m_AllPassess);
                data.Add("all_chance_comp", m_AllChanceComp);
                data.Add("all_chance", m_AllChance);
                data.Add("all_through_man", m_AllThroMan);
                data.Add("all_through_man_comp", m_AllThroManComp);
                data.Add("all_free_kick", m_AllFreeKick);
                data.Add("all_free_kick_comp", m_AllFreeKickComp);
                data.Add("all_faul", m_AllFaul);
                // The MVP lists, tactics and tactics points have no null check, unlike the scorer
                // lists just above.
                data.Add("mvp_list", GetDictionary(m_MvpList));
                data.Add("mvp_list_primary", GetDictionary(m_MvpListPrimary));
                data.Add("tactics", m_Tactics.ToList());
                data.Add("tactics_point", m_TacticsPoint);
                if(m_PositionEffect != null)
                {
                // Only the non-null effect fields go out. This request sends no tactics_id or rate
                // keys, unlike the quest and refinish submits.
                if (m_PositionEffect.offense_position != null) data.Add("offense_position", m_PositionEffect.offense_position);
                if (m_PositionEffect.defense_position != null) data.Add("defense_position", m_PositionEffect.defense_position);
                if (m_PositionEffect.forward_position != null) data.Add("forward_position", m_PositionEffect.forward_position);
                if (m_PositionEffect.formation_id != null) data.Add("formation_id", m_PositionEffect.formation_id);
                if (m_PositionEffect.offense_formation != null) data.Add("offense_formation", m_PositionEffect.offense_formation);
                if (m_PositionEffect.defense_formation != null) data.Add("defense_formation", m_PositionEffect.defense_formation);
                // shots is a separate key from shoots, so both may appear.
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
                if(m_DestinActions != null)
                data.Add("destin_actions", m_DestinActions);
            }

            return true;
        }

        /// <summary>
        /// Returns true for a successful reply and also for a failed one whose status is
        /// CUP_REGULATION_VIOLATION. A true result therefore does not by itself mean the submit was
        /// accepted.
        /// </summary>
        protected override bool CallbackNetworkContent(bool success, IDictionary data, Network.StatusCode statusCode)
        {
            if (!success)
            {
                // Any other failure status ends here without touching m_RegulationChecks.
                if (statusCode != Network.StatusCode.CUP_REGULATION_VIOLATION)
                {
                    return false;
                }
            }

            List<object> regulation_obj = null;
            // The regulation list is read from the "regulation_check" key. If that read fails, the whole
            // response is rejected.
            if (!TryParseData(data, "regulation_check", out regulation_obj))
            {
                return false;
            }

            // A null list leaves m_RegulationChecks unchanged, so it is not reset between
            // callbacks on the same instance.
            if(regulation_obj != null)
            {
                // The new list is assigned before the loop. If an element fails to parse, the
                // field keeps the items read so far and the callback returns false.
                m_RegulationChecks = new List<RegulationCheck>();
                for (int i = 0; i < regulation_obj.Count; i++)
                {
                    RegulationCheck item;
                    // The as cast passes null to FromJson for any element that is not an
                    // IDictionary.
                    if (!JsonHelper.FromJson<RegulationCheck>(regulation_obj[i] as IDictionary, out item, null))
                    {
                        return false;
                    }
                    m_RegulationChecks.Add(item);
                }
            }

            // Example: a violation reply listing two checks yields a list of two items, in reply
            // order, and a true result.
            return true;
        }
    }
}
