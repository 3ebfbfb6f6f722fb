using System.Collections.Generic;
using Newtonsoft.Json;

namespace MiniGame
{
	/// <summary>
	/// Records one daily-training play: each scored hit as a DailyTrainingResult, the total and the
	/// best combo, sent with the save message at the end.
	/// </summary>
	public class MiniGameRecorder
	{
		private static MiniGameRecorder s_instance;

		private MiniGameDefine.GameType m_gameType = MiniGameDefine.GameType.INVALID;
		private List<int> m_campaignScheduleIds = new List<int>();
		private string m_dailyTrainingGames = string.Empty;
		private List<DailyTrainingResult> m_results = new List<DailyTrainingResult>();
		private int m_score;
		private int m_maxCombo;

		public static MiniGameRecorder GetInstance()
		{
			if (s_instance == null) {
				s_instance = new MiniGameRecorder();
			}
			return s_instance;
		}

		/// <summary>
		/// A new game type starts a new record.
		/// </summary>
		public void SetGameType(MiniGameDefine.GameType _type)
		{
			if (m_gameType != _type) {
				m_gameType = _type;
				clear();
			}
		}

		public void SetCampaignScheduleIds(List<int> _ids)
		{
			m_campaignScheduleIds = _ids;
		}

		/// <summary>
		/// The server's turn for the next play; the record starts again with it.
		/// </summary>
		public void SetDailyTrainingGames(string _games)
		{
			m_dailyTrainingGames = _games;
			clear();
		}

		public string GetDailyTrainingGames()
		{
			return m_dailyTrainingGames;
		}

		public void AddScore(int _point)
		{
			m_score += _point;
		}

		public void SetComboCount(int _combo)
		{
			if (_combo > m_maxCombo) {
				m_maxCombo = _combo;
			}
		}

		/// <summary>
		/// The master tables are read on the server side; nothing of them is kept here.
		/// </summary>
		public void CalcMasterHash()
		{
		}

		/// <summary>
		/// Points of one hit: the base and combo points, doubled by the chance ball rate, kept
		/// with the evaluation so the server can check them.
		/// </summary>
		public int CalcScore(int _score, int _comboBonus, int _combo, int _evaluation, int _chanceBall, int _chanceBallRate)
		{
			int point = (_score + _comboBonus) * _chanceBallRate;
			DailyTrainingResult result = new DailyTrainingResult();
			result.earn_point = point;
			result.combo_count = _combo;
			result.evaluation = _evaluation;
			result.chance_ball = _chanceBall;
			result.chance_ball_rate = _chanceBallRate;
			m_results.Add(result);
			return point;
		}

		public int GetRank()
		{
			return m_score;
		}

		public string GetRankKey()
		{
			return m_gameType.ToString();
		}

		public List<DailyTrainingResult> GetDailyTrainingResults()
		{
			return m_results;
		}

		public string GetDailyTrainingResultsText()
		{
			return JsonConvert.SerializeObject(m_results);
		}

		private void clear()
		{
			m_results = new List<DailyTrainingResult>();
			m_score = 0;
			m_maxCombo = 0;
		}
	}
}
