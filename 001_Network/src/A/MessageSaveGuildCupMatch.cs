/*
 * Builds the request that saves a finished guild cup match and parses the server's reply. The
 * constructor only stores its arguments. SendContent later copies them into the dictionary
 * returned by GetHeaderData(), under keys resolved through Network.EncodedStrings.
 * CallbackNetworkContent then fills the public m-prefixed fields from the reply. Those fields can
 * be relied on only after CallbackNetworkContent returns true, because each parse step can return
 * false early and leave later fields unset.
 */
using System.Collections;
using System.Collections.Generic;

namespace A
{
	public class MessageSaveGuildCupMatch : ap
	{
		/// <summary>
		/// The match key and the three values are sent unconditionally, unlike the scorer, helper
		/// and experience lists, which are skipped when null.
		/// </summary>
		string m_matchKey;
		int m_value1;
		int m_value2;
		int m_value3;
		/// <summary>
		/// Both scorer lists are optional: SendContent adds each one only when it is non-null.
		/// </summary>
		List<ScorerFootballer> m_scorers1;
		List<ScorerFootballer> m_scorers2;
		/// <summary>
		/// Ten plain integers, always sent in order from stat1 to stat10 whatever their values,
		/// including zero.
		/// </summary>
		int m_stat1;
		int m_stat2;
		int m_stat3;
		int m_stat4;
		int m_stat5;
		int m_stat6;
		int m_stat7;
		int m_stat8;
		int m_stat9;
		int m_stat10;
		/// <summary>
		/// There is no null branch for either rating list: both are always converted with
		/// ToDataList and added.
		/// </summary>
		List<Rating> m_ratings1;
		List<Rating> m_ratings2;
		List<RentedHelper> m_rentedHelpers;
		List<Experience> m_experiences;
		/// <summary>
		/// Not sent as the object itself but as the result of calling its axv() method during
		/// SendContent.
		/// </summary>
		aj m_extraData;
		Dictionary<string, int> m_counts;
		/// <summary>
		/// Public results, assigned by CallbackNetworkContent. mGetItems and mWeekTotalPointAwards
		/// keep their previous value (null on a fresh instance) when the reply has no matching
		/// list.
		/// </summary>
		public List<OwnedFootballerData> mOwnedFootballers;
		public List<GetItem> mGetItems;
		public List<WeekTotalPointAward> mWeekTotalPointAwards;
		public ResultGetPoint mResultGetPoint;
		public UserGuildCupResult mCurrentUserGuildCupResult;
		public GuildCupResult mCurrentGuildCupResult;
		MatchArbitrary m_details;

		[global::System.Diagnostics.DebuggerStepThroughAttribute()]
		public MessageSaveGuildCupMatch(ap.Callback callback, string matchKey, int value1, int value2, int value3, List<ScorerFootballer> scorers1, List<ScorerFootballer> scorers2, int stat1, int stat2, int stat3, int stat4, int stat5, int stat6, int stat7, int stat8, int stat9, int stat10, List<Rating> ratings1, List<Rating> ratings2, List<RentedHelper> rentedHelpers, List<Experience> experiences, aj extraData, Dictionary<string, int> counts, MatchArbitrary details): base(ao.SaveGuildCupMatch, callback)
		{
			// Only references are stored, so changes the caller makes to these lists or the
			// dictionary before SendContent runs are what get sent.
			this.m_matchKey = matchKey;
			this.m_value1 = value1;
			this.m_value2 = value2;
			this.m_value3 = value3;
			this.m_scorers1 = scorers1;
			this.m_scorers2 = scorers2;
			this.m_stat1 = stat1;
			this.m_stat2 = stat2;
			this.m_stat3 = stat3;
			this.m_stat4 = stat4;
			this.m_stat5 = stat5;
			this.m_stat6 = stat6;
			this.m_stat7 = stat7;
			this.m_stat8 = stat8;
			this.m_stat9 = stat9;
			this.m_stat10 = stat10;
			this.m_ratings1 = ratings1;
			this.m_ratings2 = ratings2;
			this.m_rentedHelpers = rentedHelpers;
			this.m_experiences = experiences;
			this.m_extraData = extraData;
			this.m_counts = counts;
			this.m_details = details;
		}

		[global::System.Diagnostics.DebuggerStepThroughAttribute()]
		protected override bool SendContent(ref string _url, ref IDictionary _data)
		{
			// Every field below is added to the dictionary that GetHeaderData() returns, so the
			// header entries and the match fields travel together.
			_url = GetURL(HOST_NAME);
			_data = GetHeaderData();
			// When GetHeaderData() yields null, nothing is added and the method still returns true, so the
			// request goes out without the match fields.
			if (null != _data)
			{
				_data.Add(Network.EncodedStrings.Get(8567), this.m_matchKey);
				_data.Add(Network.EncodedStrings.Get(12266), this.m_value1);
				_data.Add(Network.EncodedStrings.Get(9275), this.m_value2);
				_data.Add(Network.EncodedStrings.Get(9296), this.m_value3);
				if (null != this.m_scorers1)
				{
					_data.Add(Network.EncodedStrings.Get(9325), ToDataList<ScorerFootballer>(this.m_scorers1));
				}
				if (null != this.m_scorers2)
				{
					_data.Add(Network.EncodedStrings.Get(9372), ToDataList<ScorerFootballer>(this.m_scorers2));
				}
				_data.Add(Network.EncodedStrings.Get(9427), this.m_stat1);
				_data.Add(Network.EncodedStrings.Get(9456), this.m_stat2);
				_data.Add(Network.EncodedStrings.Get(9493), this.m_stat3);
				_data.Add(Network.EncodedStrings.Get(9524), this.m_stat4);
				_data.Add(Network.EncodedStrings.Get(9563), this.m_stat5);
				_data.Add(Network.EncodedStrings.Get(9584), this.m_stat6);
				_data.Add(Network.EncodedStrings.Get(9613), this.m_stat7);
				_data.Add(Network.EncodedStrings.Get(9634), this.m_stat8);
				_data.Add(Network.EncodedStrings.Get(9663), this.m_stat9);
				_data.Add(Network.EncodedStrings.Get(9690), this.m_stat10);
				_data.Add(Network.EncodedStrings.Get(9725), ToDataList<Rating>(this.m_ratings1));
				_data.Add(Network.EncodedStrings.Get(9772), ToDataList<Rating>(this.m_ratings2));
				if (null != this.m_rentedHelpers)
				{
					_data.Add(Network.EncodedStrings.Get(9827), ToDataList<RentedHelper>(this.m_rentedHelpers));
				}
				if (null != this.m_experiences)
				{
					_data.Add(Network.EncodedStrings.Get(9842), ToDataList<Experience>(this.m_experiences));
				}
				_data.Add(Network.EncodedStrings.Get(9865), this.m_extraData.axv());
				// The counts dictionary is passed as is, not serialised through ToDataList, so it is sent
				// as a nested map.
				_data.Add(Network.EncodedStrings.Get(9890), this.m_counts);
				// ebw is added whenever m_details is set, but each nullable member is added only
				// when HasValue. An unset member therefore leaves its key out of the request
				// rather than sending a default. ebx is checked after ech, which affects only the
				// order in which keys are added.
				if (null != this.m_details)
				{
					_data.Add(Network.EncodedStrings.Get(7857), this.m_details.ebw);
					if (this.m_details.eby.HasValue)
					{
						_data.Add(Network.EncodedStrings.Get(9933), this.m_details.eby.Value);
					}
					if (this.m_details.ebz.HasValue)
					{
						_data.Add(Network.EncodedStrings.Get(9972), this.m_details.ebz.Value);
					}
					if (this.m_details.eca.HasValue)
					{
						_data.Add(Network.EncodedStrings.Get(10011), this.m_details.eca.Value);
					}
					if (this.m_details.ecb.HasValue)
					{
						_data.Add(Network.EncodedStrings.Get(10050), this.m_details.ecb.Value);
					}
					if (this.m_details.ecc.HasValue)
					{
						_data.Add(Network.EncodedStrings.Get(10089), this.m_details.ecc.Value);
					}
					if (this.m_details.ecd.HasValue)
					{
						_data.Add(Network.EncodedStrings.Get(10128), this.m_details.ecd.Value);
					}
					if (this.m_details.ece.HasValue)
					{
						_data.Add(Network.EncodedStrings.Get(10167), this.m_details.ece.Value);
					}
					if (this.m_details.ecf.HasValue)
					{
						_data.Add(Network.EncodedStrings.Get(10206), this.m_details.ecf.Value);
					}
					if (this.m_details.ecg.HasValue)
					{
						_data.Add(Network.EncodedStrings.Get(10245), this.m_details.ecg.Value);
					}
					if (this.m_details.ech.HasValue)
					{
						_data.Add(Network.EncodedStrings.Get(10284), this.m_details.ech.Value);
					}
					if (this.m_details.ebx.HasValue)
					{
						_data.Add(Network.EncodedStrings.Get(10325), this.m_details.ebx.Value);
					}
					if (this.m_details.eci.HasValue)
					{
						_data.Add(Network.EncodedStrings.Get(10376), this.m_details.eci.Value);
					}
					if (this.m_details.ecj.HasValue)
					{
						_data.Add(Network.EncodedStrings.Get(10427), this.m_details.ecj.Value);
					}
					if (this.m_details.eck.HasValue)
					{
						_data.Add(Network.EncodedStrings.Get(10478), this.m_details.eck.Value);
					}
					if (this.m_details.ecl.HasValue)
					{
						_data.Add(Network.EncodedStrings.Get(10529), this.m_details.ecl.Value);
					}
					if (this.m_details.ecm.HasValue)
					{
						_data.Add(Network.EncodedStrings.Get(10580), this.m_details.ecm.Value);
					}
					if (this.m_details.ecn.HasValue)
					{
						_data.Add(Network.EncodedStrings.Get(10631), this.m_details.ecn.Value);
					}
					if (this.m_details.eco.HasValue)
					{
						_data.Add(Network.EncodedStrings.Get(10682), this.m_details.eco.Value);
					}
				}
			}
			// SendContent has no failing path: it returns true whether or not the header data
			// existed.
			return true;
		}

		[global::System.Diagnostics.DebuggerStepThroughAttribute()]
		protected override bool CallbackNetworkContent(bool success, IDictionary data, Network.StatusCode statusCode)
		{
			// A failed transport result stops parsing before any public field is touched.
			if (!success)
			{
				return false;
			}
			// Footballers are parsed first. If that fails, the method returns false before items,
			// awards or results are read, but whatever the out parameter wrote to
			// mOwnedFootballers stays.
			if (false == ap.TryGetUserFootballers(data, out this.mOwnedFootballers))
			{
				return false;
			}
			List<object> vals = null;
			// A missing item list is not an error: vals stays null and mGetItems is left unassigned
			// rather than emptied.
			if (false == ap.GetData(data, Network.EncodedStrings.Get(12291), out vals))
			{
				return false;
			}
			if (null != vals)
			{
				this.mGetItems = new List<GetItem>();
				for (int i = 0; i < vals.Count; i++)
				{
					// An element that is not a dictionary becomes null here, and what FromJson
					// returns for it decides whether parsing aborts. One failing element returns
					// false and leaves mGetItems holding the elements parsed before it.
					IDictionary item = vals[i] as IDictionary;
					GetItem value;
					if (false == JsonHelper.FromJson<GetItem>(item, out value, null))
					{
						return false;
					}
					this.mGetItems.Add(value);
				}
			}
			vals = null;
			if (false == ap.GetData(data, Network.EncodedStrings.Get(12310), out vals))
			{
				return false;
			}
			if (null != vals)
			{
				// Same pattern as the item list: a missing list leaves the field as it was, and a
				// bad element returns false with the partial list kept.
				this.mWeekTotalPointAwards = new List<WeekTotalPointAward>();
				for (int i = 0; i < vals.Count; i++)
				{
					IDictionary item = vals[i] as IDictionary;
					WeekTotalPointAward value;
					if (false == JsonHelper.FromJson<WeekTotalPointAward>(item, out value, null))
					{
						return false;
					}
					this.mWeekTotalPointAwards.Add(value);
				}
			}
			// These three results are read from the whole response with a key, unlike the list
			// elements above, which pass a null key. They are parsed in this order and the first
			// failure skips the rest.
			if (false == JsonHelper.FromJson(data, out this.mResultGetPoint, Network.EncodedStrings.Get(12357)))
			{
				return false;
			}
			if (false == JsonHelper.FromJson(data, out this.mCurrentUserGuildCupResult, Network.EncodedStrings.Get(12390)))
			{
				return false;
			}
			if (false == JsonHelper.FromJson(data, out this.mCurrentGuildCupResult, Network.EncodedStrings.Get(12449)))
			{
				return false;
			}
			return true;
		}
	}
}
