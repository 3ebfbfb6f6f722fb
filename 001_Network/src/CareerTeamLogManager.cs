/*
 * Keeps one in-memory result log for the match in progress, reached through the instance that
 * GetInstance creates on first use. Teams and helpers are registered first. PreRegisterResultLog
 * then starts a fresh ResultLog, and RegisterCurrentResultLog fills in scores, possession,
 * ratings, experience and the give-up flag. CurrentResultLog hands the latest log to whoever reads
 * it after the match.
 */
using System.Collections.Generic;

/// <summary>
/// キャリア・カップ・ギルド・アリーナの試合のチームログ.
/// TheGame が試合前に両チームと助っ人を登録し、前半・後半・試合放棄のたびに結果ログを書き込む.
/// </summary>
public class CareerTeamLogManager
{
    /// <summary>
    /// 1試合分の結果ログ
    /// </summary>
    public class ResultLog
    {
        public Team mPlayerTeam;
        public Team mOpposingTeam;
        public List<CupHelper> mCupHelpers;
        public List<int> mOpponentHelperUserIDs;
        public int mMyScore;
        public int mOpponentScore;
        public int? mMyPossession;
        public int? mOpponentPossession;
        public List<Rating> mEvaluations;
        public List<Experience> mExperiences;
        public bool mIsGiveUp;
    }

    /// <summary>
    /// Created on the first GetInstance call and never replaced, so registered teams and helpers
    /// stay in place for later matches until they are registered again.
    /// </summary>
    private static CareerTeamLogManager m_instance;

    private Team m_playerTeam;
    private Team m_opposingTeam;
    private List<CupHelper> m_helpers;
    private ResultLog m_currentLog;

    public static CareerTeamLogManager GetInstance()
    {
        if (m_instance == null)
        {
            m_instance = new CareerTeamLogManager();
        }
        return m_instance;
    }

    public ResultLog CurrentResultLog
    {
        get { return m_currentLog; }
    }

    public void RegisterPlayerTeam(Team team)
    {
        m_playerTeam = team;
    }

    public void RegisterOpposingTeam(Team team)
    {
        m_opposingTeam = team;
    }

    public void RegisterHelpers(List<CupHelper> helpers)
    {
        m_helpers = helpers;
    }

    // 試合の結果を書き込む前に、対戦した両チームと助っ人で新しいログを用意する
    public void PreRegisterResultLog(Team player_team, Team opposing_team, List<CupHelper> helpers, List<int> opponent_helper_user_ids)
    {
        m_currentLog = new ResultLog();
        // Null arguments fall back to the teams and helpers registered earlier; the opponent
        // helper id list has no fallback.
        m_currentLog.mPlayerTeam = player_team ?? m_playerTeam;
        m_currentLog.mOpposingTeam = opposing_team ?? m_opposingTeam;
        m_currentLog.mCupHelpers = helpers ?? m_helpers;
        m_currentLog.mOpponentHelperUserIDs = opponent_helper_user_ids;
    }

    public void RegisterCurrentResultLog(int my_score, int opponent_score, int? my_possession, int? opponent_possession, List<Rating> evaluations, List<Experience> experiences, bool is_give_up)
    {
        // Writing a result with no prepared log builds one from the registered teams and helpers,
        // with no opponent helper ids. Each later call overwrites the values in the same log until
        // PreRegisterResultLog starts a new one.
        if (m_currentLog == null)
        {
            PreRegisterResultLog(m_playerTeam, m_opposingTeam, m_helpers, null);
        }
        m_currentLog.mMyScore = my_score;
        m_currentLog.mOpponentScore = opponent_score;
        m_currentLog.mMyPossession = my_possession;
        m_currentLog.mOpponentPossession = opponent_possession;
        m_currentLog.mEvaluations = evaluations;
        m_currentLog.mExperiences = experiences;
        m_currentLog.mIsGiveUp = is_give_up;
    }
}
