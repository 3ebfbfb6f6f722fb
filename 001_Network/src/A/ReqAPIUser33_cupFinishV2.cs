/*
 * Builds the request for CupFinishV2 and reads its reply. The constructor stores the match result:
 * scores, scorers, ten match statistics, ratings, experiences, the win or loss value, a count map
 * and optional extra values. SendContent turns these into a URL and a payload added on top of the
 * header data. CallbackNetworkContent reads back item stacks and owned footballers and stops at
 * the first failure.
 */
using System.Collections;
using System.Collections.Generic;
using Network;

namespace A
{
	public class ReqAPIUser33_cupFinishV2 : ap
	{
		public List<UserItemStack> itemStacks;
		public List<OwnedFootballerData> footballers;

		private string requestKey;

		private int matchId;

		private int cupId;

		private int stageId;

		private int homeScore;

		private int awayScore;

		private List<ScorerFootballer> homeScorers;

		private List<ScorerFootballer> awayScorers;

		/// <summary>
		/// The ten matchStat values are each sent under their own key. Nothing here checks them, so
		/// they reach the payload exactly as passed in.
		/// </summary>
		private int matchStat1;

		private int matchStat2;

		private int matchStat3;

		private int matchStat4;

		private int matchStat5;

		private int matchStat6;

		private int matchStat7;

		private int matchStat8;

		private int matchStat9;

		private int matchStat10;

		private List<Rating> homeRatings;

		private List<Rating> awayRatings;

		private List<Experience> experiences;

		private WinLose winLose;

		private Dictionary<string, int> countMap;

		/// <summary>
		/// May be null; in that case none of its values are sent.
		/// </summary>
		private MatchArbitrary arbitrary;

		/// <summary>
		/// Passes CupFinishV2 and the callback to the base constructor. Every other argument is
		/// only stored until SendContent runs.
		/// </summary>
		public ReqAPIUser33_cupFinishV2(ap.Callback callback, string requestKey, int matchId, int cupId, int stageId, int homeScore, int awayScore, List<ScorerFootballer> homeScorers, List<ScorerFootballer> awayScorers, int matchStat1, int matchStat2, int matchStat3, int matchStat4, int matchStat5, int matchStat6, int matchStat7, int matchStat8, int matchStat9, int matchStat10, List<Rating> homeRatings, List<Rating> awayRatings, List<Experience> experiences, WinLose winLose, Dictionary<string, int> countMap, MatchArbitrary arbitrary)
			: base(ao.CupFinishV2, callback, null, null, false, null)
		{
			this.requestKey = requestKey;
			this.matchId = matchId;
			this.cupId = cupId;
			this.stageId = stageId;
			this.homeScore = homeScore;
			this.awayScore = awayScore;
			this.homeScorers = homeScorers;
			this.awayScorers = awayScorers;
			this.matchStat1 = matchStat1;
			this.matchStat2 = matchStat2;
			this.matchStat3 = matchStat3;
			this.matchStat4 = matchStat4;
			this.matchStat5 = matchStat5;
			this.matchStat6 = matchStat6;
			this.matchStat7 = matchStat7;
			this.matchStat8 = matchStat8;
			this.matchStat9 = matchStat9;
			this.matchStat10 = matchStat10;
			this.homeRatings = homeRatings;
			this.awayRatings = awayRatings;
			this.experiences = experiences;
			this.winLose = winLose;
			this.countMap = countMap;
			this.arbitrary = arbitrary;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			// When GetHeaderData returns null, only url is set and true is still returned, so the
			// request goes out with no payload values.
			url = this.GetURL(HOST_NAME);
			data = this.GetHeaderData();
			if (data != null)
			{
				// requestKey, cupId, stageId and matchId are always added. The order of these keys
				// differs from the order of the constructor parameters.
				data.Add(EncodedStrings.Get(8567), this.requestKey);
				data.Add(EncodedStrings.Get(12183), this.cupId);
				data.Add(EncodedStrings.Get(12210), this.stageId);
				data.Add(EncodedStrings.Get(8265), this.matchId);
				data.Add(EncodedStrings.Get(9275), this.homeScore);
				data.Add(EncodedStrings.Get(9296), this.awayScore);
				// The scorer lists and experiences add a key only when they are non-null. The
				// rating lists below are added unconditionally.
				if (this.homeScorers != null)
				{
					data.Add(EncodedStrings.Get(9325), ToDataList<ScorerFootballer>(this.homeScorers));
				}
				if (this.awayScorers != null)
				{
					data.Add(EncodedStrings.Get(9372), ToDataList<ScorerFootballer>(this.awayScorers));
				}
				data.Add(EncodedStrings.Get(9427), this.matchStat1);
				data.Add(EncodedStrings.Get(9456), this.matchStat2);
				data.Add(EncodedStrings.Get(9493), this.matchStat3);
				data.Add(EncodedStrings.Get(9524), this.matchStat4);
				data.Add(EncodedStrings.Get(9563), this.matchStat5);
				data.Add(EncodedStrings.Get(9584), this.matchStat6);
				data.Add(EncodedStrings.Get(9613), this.matchStat7);
				data.Add(EncodedStrings.Get(9634), this.matchStat8);
				data.Add(EncodedStrings.Get(9663), this.matchStat9);
				data.Add(EncodedStrings.Get(9690), this.matchStat10);
				data.Add(EncodedStrings.Get(9725), ToDataList<Rating>(this.homeRatings));
				data.Add(EncodedStrings.Get(9772), ToDataList<Rating>(this.awayRatings));
				if (this.experiences != null)
				{
					data.Add(EncodedStrings.Get(9842), ToDataList<Experience>(this.experiences));
				}
				// Sends the value returned by the WinLose object's axv method, not the object
				// itself.
				data.Add(EncodedStrings.Get(9865), this.winLose.axv());
				data.Add(EncodedStrings.Get(9890), this.countMap);
				if (this.arbitrary != null)
				{
					// Each nullable value of arbitrary becomes a key only when it HasValue. An
					// unset value is left out rather than sent as a default. For example, if only
					// eby and eco are set, exactly two of these keys are added.
					if (this.arbitrary.eby.HasValue)
					{
						data.Add(EncodedStrings.Get(9933), this.arbitrary.eby.Value);
					}
					if (this.arbitrary.ebz.HasValue)
					{
						data.Add(EncodedStrings.Get(9972), this.arbitrary.ebz.Value);
					}
					if (this.arbitrary.eca.HasValue)
					{
						data.Add(EncodedStrings.Get(10011), this.arbitrary.eca.Value);
					}
					if (this.arbitrary.ecb.HasValue)
					{
						data.Add(EncodedStrings.Get(10050), this.arbitrary.ecb.Value);
					}
					if (this.arbitrary.ecc.HasValue)
					{
						data.Add(EncodedStrings.Get(10089), this.arbitrary.ecc.Value);
					}
					if (this.arbitrary.ecd.HasValue)
					{
						data.Add(EncodedStrings.Get(10128), this.arbitrary.ecd.Value);
					}
					if (this.arbitrary.ece.HasValue)
					{
						data.Add(EncodedStrings.Get(10167), this.arbitrary.ece.Value);
					}
					if (this.arbitrary.ecf.HasValue)
					{
						data.Add(EncodedStrings.Get(10206), this.arbitrary.ecf.Value);
					}
					if (this.arbitrary.ecg.HasValue)
					{
						data.Add(EncodedStrings.Get(10245), this.arbitrary.ecg.Value);
					}
					if (this.arbitrary.ech.HasValue)
					{
						data.Add(EncodedStrings.Get(10284), this.arbitrary.ech.Value);
					}
					if (this.arbitrary.ebx.HasValue)
					{
						data.Add(EncodedStrings.Get(10325), this.arbitrary.ebx.Value);
					}
					if (this.arbitrary.eci.HasValue)
					{
						data.Add(EncodedStrings.Get(10376), this.arbitrary.eci.Value);
					}
					if (this.arbitrary.ecj.HasValue)
					{
						data.Add(EncodedStrings.Get(10427), this.arbitrary.ecj.Value);
					}
					if (this.arbitrary.eck.HasValue)
					{
						data.Add(EncodedStrings.Get(10478), this.arbitrary.eck.Value);
					}
					if (this.arbitrary.ecl.HasValue)
					{
						data.Add(EncodedStrings.Get(10529), this.arbitrary.ecl.Value);
					}
					if (this.arbitrary.ecm.HasValue)
					{
						data.Add(EncodedStrings.Get(10580), this.arbitrary.ecm.Value);
					}
					if (this.arbitrary.ecn.HasValue)
					{
						data.Add(EncodedStrings.Get(10631), this.arbitrary.ecn.Value);
					}
					if (this.arbitrary.eco.HasValue)
					{
						data.Add(EncodedStrings.Get(10682), this.arbitrary.eco.Value);
					}
				}
			}
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			List<object> values = null;
			// A failed lookup ends parsing before itemStacks or footballers are touched.
			if (!ap.GetData(data, EncodedStrings.Get(12233), out values))
			{
				return false;
			}
			if (values != null)
			{
				// itemStacks is created only when the lookup yields a list. Otherwise it keeps its
				// previous value, which is null on a new instance.
				this.itemStacks = new List<UserItemStack>();
				for (int i = 0; i < values.Count; i++)
				{
					// An element that is not a dictionary becomes null here and is handed to
					// FromJson. If FromJson fails, parsing ends with the items already added kept
					// in the list.
					IDictionary dictionary = values[i] as IDictionary;
					UserItemStack item;
					if (!JsonHelper.FromJson<UserItemStack>(dictionary, out item, null))
					{
						return false;
					}
					this.itemStacks.Add(item);
				}
			}
			// If this step fails, itemStacks is already filled but false is returned.
			if (!ap.TryGetUserFootballers(data, out this.footballers))
			{
				return false;
			}
			return true;
		}
	}
}
