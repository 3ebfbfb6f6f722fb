/*
 * Requests the user's cup statistics for one cup type, optionally narrowed by schedule and phase.
 * The entries are parsed into a fresh list that is assigned only after every entry succeeds.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	// ユーザーカップ戦績
	public class MessageGetUserCupStats : EntryMessageBase
	{
		private int				m_cupType;
		private int?			m_targetScheduleValue;
		private int?			m_targetPhaseId;

		public List<CupStats>		mCupStats						{ get; private set; }

		public MessageGetUserCupStats(CallbackDelegate callback, int cupType, int? cupScheduleId, int? cupPhaseId) :
			base(CommandDefine.GET_USER_CUP_STATS, callback)
		{
			m_cupType = cupType;
			m_targetScheduleValue = cupScheduleId;
			m_targetPhaseId = cupPhaseId;
		}

		protected override bool		SendContent(ref string url, ref IDictionary data)
		{
			url		= ParamURL;
			data	= ParamData;
			if(data != null)
			{
				data.Add("cup_type", m_cupType);
				// Unlike the cup type, these add the nullable itself. Boxing a non-null int?
				// yields a boxed int, so the dictionary still holds a plain int.
				if (m_targetScheduleValue != null) data.Add("target_schedule_value", m_targetScheduleValue);
				if (m_targetPhaseId != null) data.Add("target_phase_id", m_targetPhaseId);
			}
			return true;
		}

		protected override bool		CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;
			List<object> objs;
			List<CupStats> tmpCupStats = new List<CupStats>();
			if (GetList(data, "cup_stats", out objs) == false) return false;
			if (objs != null)
			{
				foreach (var obj in objs)
				{
					IDictionary dataIn = obj as IDictionary;
					// A non-dictionary entry rejects the whole reply before anything is published.
					if (dataIn == null) return false;
					CupStats cupStats;
					if (JsonHelper.FromJson<CupStats>(dataIn, out cupStats) == false) return false;
					tmpCupStats.Add(cupStats);
				}
			}
			// If GetList yields null, mCupStats becomes an empty list; after any failure above, it
			// keeps its previous value.
			mCupStats = tmpCupStats;
			return true;
		}
	}
}
