/*
 * Requests the user's stocked footballers with optional paging, per-position bonus filters, a
 * filter type and value, and sort options. It then parses the footballer list, the total count and
 * the filtered count. The constructor copies every argument into a matching nullable field, and
 * SendContent turns each non-null field into one request key. CallbackNetworkContent rebuilds the
 * list from scratch on every successful reply. Null arguments are left out of the request rather
 * than sent.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetUserFootballerStocks : EntryMessageBase
	{
		/// <summary>
		/// Sent as the "limit" key, while m_offset is sent as "offset"; each is omitted when null.
		/// </summary>
		private int?												m_limit;

		/// <summary>
		/// There is one nullable value per position, each sent under "is_filter_position_bonus_"
		/// followed by the position code. Any combination may be set, and only those with a value
		/// reach the request.
		/// </summary>
		private int?												m_isFilterPositionBonusCB;
		private int?												m_isFilterPositionBonusLB;
		private int?												m_isFilterPositionBonusRB;
		private int?												m_isFilterPositionBonusDMF;
		private int?												m_isFilterPositionBonusCMF;
		private int?												m_isFilterPositionBonusCAM;
		private int?												m_isFilterPositionBonusSS;
		private int?												m_isFilterPositionBonusLWB;
		private int?												m_isFilterPositionBonusRWB;
		private int?												m_isFilterPositionBonusLM;
		private int?												m_isFilterPositionBonusRM;
		private int?												m_isFilterPositionBonusLAM;
		private int?												m_isFilterPositionBonusRAM;
		private int?												m_isFilterPositionBonusFW;
		private int?												m_isFilterPositionBonusLW;
		private int?												m_isFilterPositionBonusRW;
		private int?												m_isFilterPositionBonusCF;
		private int?												m_isFilterPositionBonusST;
		private int?												m_isFilterPositionBonusGK;

		/// <summary>
		/// Sent as "filter_type", "filter_value", "sort_keyword" and "sort_type", each only when
		/// non-null.
		/// </summary>
		private int?												m_filterType;
		private int?												m_filterValue;
		private int?												m_sortKeyword;
		private int?												m_sortType;
		private int?												m_offset;

		/// <summary>
		/// Replaced by a new list at the start of each successful reply, so entries from an earlier
		/// request never mix in.
		/// </summary>
		public List<OwnedFootballerData>						mUserFootballerStocks;
		public int													mTotalCount;
		/// <summary>
		/// Read from "filter_count" after "total_count". Both are required, and a missing one fails
		/// the reply after the list has already been filled.
		/// </summary>
		public int													m_FilterCount;



		/// <summary>
		/// All arguments are positional and typed int?, so a call must keep this order exactly,
		/// because swapping two position values still compiles and sends the wrong keys. From the
		/// DMF argument onward the parameter names drop "Bonus", but each still maps to the
		/// matching m_isFilterPositionBonus field.
		/// </summary>
		public MessageGetUserFootballerStocks(
			CallbackDelegate callback,
			int? limit,
			int? isFilterPositionBonusCB,
			int? isFilterPositionBonusLB,
			int? isFilterPositionBonusRB,
			int? isFilterPositionDMF,
			int? isFilterPositionCMF,
			int? isFilterPositionCAM,
			int? isFilterPositionSS,
			int? isFilterPositionLWB,
			int? isFilterPositionRWB,
			int? isFilterPositionLM,
			int? isFilterPositionRM,
			int? isFilterPositionLAM,
			int? isFilterPositionRAM,
			int? isFilterPositionFW,
			int? isFilterPositionLW,
			int? isFilterPositionRW,
			int? isFilterPositionCF,
			int? isFilterPositionST,
			int? isFilterPositionGK,
			int? filterType,
			int? filterValue,
			int? sortKeyword,
			int? sortType,
			int? offset) :
			base(CommandDefine.GET_USER_FOOTBALLER_STOCKS, callback)
		{
			m_limit						= limit;

			// The nineteen position values are assigned in the same order as the parameters and
			// the request keys.
			m_isFilterPositionBonusCB	= isFilterPositionBonusCB;
			m_isFilterPositionBonusLB	= isFilterPositionBonusLB;
			m_isFilterPositionBonusRB	= isFilterPositionBonusRB;
			m_isFilterPositionBonusDMF	= isFilterPositionDMF;
			m_isFilterPositionBonusCMF	= isFilterPositionCMF;
			m_isFilterPositionBonusCAM	= isFilterPositionCAM;
			m_isFilterPositionBonusSS	= isFilterPositionSS;
			m_isFilterPositionBonusLWB	= isFilterPositionLWB;
			m_isFilterPositionBonusRWB	= isFilterPositionRWB;
			m_isFilterPositionBonusLM	= isFilterPositionLM;
			m_isFilterPositionBonusRM	= isFilterPositionRM;
			m_isFilterPositionBonusLAM	= isFilterPositionLAM;
			m_isFilterPositionBonusRAM	= isFilterPositionRAM;
			m_isFilterPositionBonusFW	= isFilterPositionFW;
			m_isFilterPositionBonusLW	= isFilterPositionLW;
			m_isFilterPositionBonusRW	= isFilterPositionRW;
			m_isFilterPositionBonusCF	= isFilterPositionCF;
			m_isFilterPositionBonusST	= isFilterPositionST;
			m_isFilterPositionBonusGK	= isFilterPositionGK;

			m_filterType				= filterType;
			m_filterValue				= filterValue;
			m_sortKeyword				= sortKeyword;
			m_sortType					= sortType;
			m_offset					= offset;
		}

		protected override bool		SendContent( ref string url, ref IDictionary data)
		{
			url		= ParamURL;
			data	= ParamData;

			// When the base supplies no dictionary, none of the filter, sort or paging keys are
			// added.
			if(data != null)
			{
				// Example: limit 20, offset 40, the CB value set to 1 and all else null gives
				// exactly three keys: "limit" = 20, "is_filter_position_bonus_CB" = 1 and "offset"
				// = 40.
				if (m_limit != null)						data.Add("limit",							m_limit.Value);

				// The suffix keeps the upper-case position code, as in
				// "is_filter_position_bonus_DMF". A new position must follow the same pattern in
				// its key, field and constructor parameter.
				if (m_isFilterPositionBonusCB != null)		data.Add("is_filter_position_bonus_CB",		m_isFilterPositionBonusCB.Value);
				if (m_isFilterPositionBonusLB != null)		data.Add("is_filter_position_bonus_LB",		m_isFilterPositionBonusLB.Value);
				if (m_isFilterPositionBonusRB != null)		data.Add("is_filter_position_bonus_RB",		m_isFilterPositionBonusRB.Value);
				if (m_isFilterPositionBonusDMF != null)		data.Add("is_filter_position_bonus_DMF",	m_isFilterPositionBonusDMF.Value);
				if (m_isFilterPositionBonusCMF != null)		data.Add("is_filter_position_bonus_CMF",	m_isFilterPositionBonusCMF.Value);
				if (m_isFilterPositionBonusCAM != null)		data.Add("is_filter_position_bonus_CAM",	m_isFilterPositionBonusCAM.Value);
				if (m_isFilterPositionBonusSS != null)		data.Add("is_filter_position_bonus_SS",		m_isFilterPositionBonusSS.Value);
				if (m_isFilterPositionBonusLWB != null)		data.Add("is_filter_position_bonus_LWB",	m_isFilterPositionBonusLWB.Value);
				if (m_isFilterPositionBonusRWB != null)		data.Add("is_filter_position_bonus_RWB",	m_isFilterPositionBonusRWB.Value);
				if (m_isFilterPositionBonusLM != null)		data.Add("is_filter_position_bonus_LM",		m_isFilterPositionBonusLM.Value);
				if (m_isFilterPositionBonusRM != null)		data.Add("is_filter_position_bonus_RM",		m_isFilterPositionBonusRM.Value);
				if (m_isFilterPositionBonusLAM != null)		data.Add("is_filter_position_bonus_LAM",	m_isFilterPositionBonusLAM.Value);
				if (m_isFilterPositionBonusRAM != null)		data.Add("is_filter_position_bonus_RAM",	m_isFilterPositionBonusRAM.Value);
				if (m_isFilterPositionBonusFW != null)		data.Add("is_filter_position_bonus_FW",		m_isFilterPositionBonusFW.Value);
				if (m_isFilterPositionBonusLW != null)		data.Add("is_filter_position_bonus_LW",		m_isFilterPositionBonusLW.Value);
				if (m_isFilterPositionBonusRW != null)		data.Add("is_filter_position_bonus_RW",		m_isFilterPositionBonusRW.Value);
				if (m_isFilterPositionBonusCF != null)		data.Add("is_filter_position_bonus_CF",		m_isFilterPositionBonusCF.Value);
				if (m_isFilterPositionBonusST != null)		data.Add("is_filter_position_bonus_ST",		m_isFilterPositionBonusST.Value);
				if (m_isFilterPositionBonusGK != null)		data.Add("is_filter_position_bonus_GK",		m_isFilterPositionBonusGK.Value);

				if (m_filterType != null)					data.Add("filter_type",						m_filterType.Value);
				if (m_filterValue != null)					data.Add("filter_value",					m_filterValue.Value);
				if (m_sortKeyword != null)					data.Add("sort_keyword",					m_sortKeyword.Value);
				if (m_sortType != null)						data.Add("sort_type",						m_sortType.Value);
				if (m_offset != null)						data.Add("offset",							m_offset.Value);
			}
			return true;
		}

		protected override bool		CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;
			// Cleared before parsing, so if GetList yields null the field ends up empty. After a
			// later failure it keeps the entries parsed so far.
			mUserFootballerStocks = new List<OwnedFootballerData>();
			List<object> objs;

			if (GetList(data, "user_footballer_stocks", out objs) == false) return false;
			if (objs != null)
			{
				for (int i = 0; i < objs.Count; i++)
				{
					IDictionary dataIn = objs[i] as IDictionary;
					OwnedFootballerData ownedFootballerData;
					// Each entry is cast to a dictionary and parsed, and the first one that fails
					// stops the loop and rejects the whole reply.
					if (JsonHelper.FromJson(dataIn, out ownedFootballerData) == false) return false;
					mUserFootballerStocks.Add(ownedFootballerData);
				}
			}
			if (GetData(data, "total_count", out mTotalCount) == false) return false;
			if (GetData(data, "filter_count", out m_FilterCount) == false) return false;
			return true;
		}
	}
}
