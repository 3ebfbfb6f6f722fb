/*
 * Requests a page of the user's owned footballers from the server and parses the stock list and
 * its counts from the reply. The request can carry position-bonus filters, a generic filter,
 * sorting and paging. The constructor only stores arguments. SendContent turns them into post
 * fields: it always sends the id list, and sends each nullable option only when it has a value.
 * CallbackNetworkContent fills mUserFootballerStocks, mTotalCount and m_FilterCount, and treats
 * the FILTER_RESULT_NOT_FOUND status like success so that a reply with no matches is still parsed.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	// ピースオーナー一覧API
	public class MessageReceiveUserFootballerStocks : MessageBase
	{
		/// <summary>
		/// Sent under user_footballer_ids on every request, even when null; unlike the options
		/// below, it is never dropped.
		/// </summary>
		private List<int>	m_userFootballerIds = null;
		/// <summary>
		/// Every nullable field from here down is optional: null keeps its key out of the post
		/// data, while any value, 0 included, is sent. For example, limit 20, offset 40 and all
		/// others null sends only user_footballer_ids, limit and offset.
		/// </summary>
		private int?		m_limit = null;
		/// <summary>
		/// One field per position suffix; a set value is forwarded unchanged under
		/// is_filter_position_bonus_ plus that same suffix.
		/// </summary>
		private int?		m_isFilterPositionBonusCB = null;
		private int?		m_isFilterPositionBonusLB = null;
		private int?		m_isFilterPositionBonusRB = null;
		private int?		m_isFilterPositionBonusDMF = null;
		private int?		m_isFilterPositionBonusCMF = null;
		private int?		m_isFilterPositionBonusCAM = null;
		private int?		m_isFilterPositionBonusSS = null;
		private int?		m_isFilterPositionBonusLWB = null;
		private int?		m_isFilterPositionBonusRWB = null;
		private int?		m_isFilterPositionBonusLM = null;
		private int?		m_isFilterPositionBonusRM = null;
		private int?		m_isFilterPositionBonusLAM = null;
		private int?		m_isFilterPositionBonusRAM = null;
		private int?		m_isFilterPositionBonusFW = null;
		private int?		m_isFilterPositionBonusLW = null;
		private int?		m_isFilterPositionBonusRW = null;
		private int?		m_isFilterPositionBonusCF = null;
		private int?		m_isFilterPositionBonusST = null;
		private int?		m_isFilterPositionBonusGK = null;
		/// <summary>
		/// filter_type, filter_value, sort_keyword, sort_type and offset follow the same
		/// null-means-omitted rule, and their values are passed through without any checks here.
		/// </summary>
		private int?		m_filterType = null;
		private int?		m_filterValue = null;
		private int?		m_sortKeyword = null;
		private int?		m_sortType = null;
		private int?		m_offset = null;

		// レスポンス
		public List<OwnedFootballerData> mUserFootballerStocks = null;
		/// <summary>
		/// Read from total_count and filter_count; they keep their previous values if parsing stops
		/// before reaching them.
		/// </summary>
		public int mTotalCount = 0;
		public int m_FilterCount = 0;

		/// <summary>
		/// Stores every argument unchanged in the matching field; the id list is kept by reference,
		/// so changes the caller makes to it before sending show up in the request.
		/// </summary>
		public MessageReceiveUserFootballerStocks	(
														Callback callback,
														List<int> user_footballer_ids,
														int? limit,
														int? is_filter_position_bonus_CB,
														int? is_filter_position_bonus_LB,
														int? is_filter_position_bonus_RB,
														int? is_filter_position_bonus_DMF,
														int? is_filter_position_bonus_CMF,
														int? is_filter_position_bonus_CAM,
														int? is_filter_position_bonus_SS,
														int? is_filter_position_bonus_LWB,
														int? is_filter_position_bonus_RWB,
														int? is_filter_position_bonus_LM,
														int? is_filter_position_bonus_RM,
														int? is_filter_position_bonus_LAM,
														int? is_filter_position_bonus_RAM,
														int? is_filter_position_bonus_FW,
														int? is_filter_position_bonus_LW,
														int? is_filter_position_bonus_RW,
														int? is_filter_position_bonus_CF,
														int? is_filter_position_bonus_ST,
														int? is_filter_position_bonus_GK,
														int? filter_type,
														int? filter_value,
														int? sort_keyword,
														int? sort_type,
														int? offset

									) : base(API.RECEIVE_USER_FOOTBALLER_STOCKS, callback)
		{
			m_userFootballerIds			= user_footballer_ids;
			m_limit						= limit;
			m_isFilterPositionBonusCB	= is_filter_position_bonus_CB;
			m_isFilterPositionBonusLB	= is_filter_position_bonus_LB;
			m_isFilterPositionBonusRB	= is_filter_position_bonus_RB;
			m_isFilterPositionBonusDMF	= is_filter_position_bonus_DMF;
			m_isFilterPositionBonusCMF	= is_filter_position_bonus_CMF;
			m_isFilterPositionBonusCAM	= is_filter_position_bonus_CAM;
			m_isFilterPositionBonusSS	= is_filter_position_bonus_SS;
			m_isFilterPositionBonusLWB	= is_filter_position_bonus_LWB;
			m_isFilterPositionBonusRWB	= is_filter_position_bonus_RWB;
			m_isFilterPositionBonusLM	= is_filter_position_bonus_LM;
			m_isFilterPositionBonusRM	= is_filter_position_bonus_RM;
			m_isFilterPositionBonusLAM	= is_filter_position_bonus_LAM;
			m_isFilterPositionBonusRAM	= is_filter_position_bonus_RAM;
			m_isFilterPositionBonusFW	= is_filter_position_bonus_FW;
			m_isFilterPositionBonusLW	= is_filter_position_bonus_LW;
			m_isFilterPositionBonusRW	= is_filter_position_bonus_RW;
			m_isFilterPositionBonusCF	= is_filter_position_bonus_CF;
			m_isFilterPositionBonusST	= is_filter_position_bonus_ST;
			m_isFilterPositionBonusGK	= is_filter_position_bonus_GK;
			m_filterType				= filter_type;
			m_filterValue				= filter_value;
			m_sortKeyword				= sort_keyword;
			m_sortType					= sort_type;
			m_offset					= offset;
		}
			
		/// <summary>
		/// Builds the URL from m_domain and takes the base post data, then appends the query
		/// fields; if GetPostData gives null, no fields are added but true is still returned.
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrl(m_domain);
			data = GetPostData();
			if(data != null)
			{
				// Added ahead of the null checks, so this key is present even when the id list is
				// null.
				data.Add("user_footballer_ids"			, m_userFootballerIds);
				if(m_limit							!= null){data.Add("limit"							, m_limit);}
				if(m_isFilterPositionBonusCB		!= null){data.Add("is_filter_position_bonus_CB"		, m_isFilterPositionBonusCB);}
				if(m_isFilterPositionBonusLB		!= null){data.Add("is_filter_position_bonus_LB"		, m_isFilterPositionBonusLB);}
				if(m_isFilterPositionBonusRB		!= null){data.Add("is_filter_position_bonus_RB"		, m_isFilterPositionBonusRB);}
				if(m_isFilterPositionBonusDMF		!= null){data.Add("is_filter_position_bonus_DMF"	, m_isFilterPositionBonusDMF);}
				if(m_isFilterPositionBonusCMF		!= null){data.Add("is_filter_position_bonus_CMF"	, m_isFilterPositionBonusCMF);}
				if(m_isFilterPositionBonusCAM		!= null){data.Add("is_filter_position_bonus_CAM"	, m_isFilterPositionBonusCAM);}
				if(m_isFilterPositionBonusSS		!= null){data.Add("is_filter_position_bonus_SS"		, m_isFilterPositionBonusSS);}
				if(m_isFilterPositionBonusLWB		!= null){data.Add("is_filter_position_bonus_LWB"	, m_isFilterPositionBonusLWB);}
				if(m_isFilterPositionBonusRWB		!= null){data.Add("is_filter_position_bonus_RWB"	, m_isFilterPositionBonusRWB);}
				if(m_isFilterPositionBonusLM		!= null){data.Add("is_filter_position_bonus_LM"		, m_isFilterPositionBonusLM);}
				if(m_isFilterPositionBonusRM		!= null){data.Add("is_filter_position_bonus_RM"		, m_isFilterPositionBonusRM);}
				if(m_isFilterPositionBonusLAM		!= null){data.Add("is_filter_position_bonus_LAM"	, m_isFilterPositionBonusLAM);}
				if(m_isFilterPositionBonusRAM		!= null){data.Add("is_filter_position_bonus_RAM"	, m_isFilterPositionBonusRAM);}
				if(m_isFilterPositionBonusFW		!= null){data.Add("is_filter_position_bonus_FW"		, m_isFilterPositionBonusFW);}
				if(m_isFilterPositionBonusLW		!= null){data.Add("is_filter_position_bonus_LW"		, m_isFilterPositionBonusLW);}
				if(m_isFilterPositionBonusRW		!= null){data.Add("is_filter_position_bonus_RW"		, m_isFilterPositionBonusRW);}
				if(m_isFilterPositionBonusCF		!= null){data.Add("is_filter_position_bonus_CF"		, m_isFilterPositionBonusCF);}
				if(m_isFilterPositionBonusST		!= null){data.Add("is_filter_position_bonus_ST"		, m_isFilterPositionBonusST);}
				if(m_isFilterPositionBonusGK		!= null){data.Add("is_filter_position_bonus_GK"		, m_isFilterPositionBonusGK);}

				if(m_filterType						!= null)	{data.Add("filter_type"				, m_filterType);}
				if(m_filterValue					!= null)	{data.Add("filter_value"			, m_filterValue);}
				if(m_sortKeyword					!= null)	{data.Add("sort_keyword"			, m_sortKeyword);}
				if(m_sortType						!= null)	{data.Add("sort_type"				, m_sortType);}
				if(m_offset							!= null)	{data.Add("offset"					, m_offset);}
			}

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// Accepts plain success and the not-found filter status; any other failure returns
			// false before any response field is touched.
			if(!(success || statusCode == StatusCode.FILTER_RESULT_NOT_FOUND)) return false;

			List<object> json_user_footballer_stocks = null;
			// Created before the content read, so once past the status check the result is an
			// empty list rather than null, even when the array is null or the read fails.
			mUserFootballerStocks = new List<OwnedFootballerData>();
			if(!GetContent(data, "user_footballer_stocks", out json_user_footballer_stocks))
			{
				return false;
			}
			if(json_user_footballer_stocks != null)
			{
				// Each element is cast with as, so a non-dictionary entry reaches FromJson as
				// null; the first entry FromJson rejects stops parsing, with the earlier entries
				// already added to the list.
				for(int i = 0;i < json_user_footballer_stocks.Count;i ++)
				{
					OwnedFootballerData mUserFootballerStock;
					IDictionary json = json_user_footballer_stocks[i] as IDictionary;

					if(!JsonHelper.FromJson<OwnedFootballerData>(json, out mUserFootballerStock))
					{
						return false;
					}
					mUserFootballerStocks.Add(mUserFootballerStock);
				}
			}

			// Both counts are required; failing to read either one returns false after the stock
			// list has already been filled.
			if(!GetContent(data, "total_count", out mTotalCount))
			{
				return false;
			}

			if(!GetContent(data, "filter_count", out m_FilterCount))
			{
				return false;
			}

			return true;
		}
	}
}
