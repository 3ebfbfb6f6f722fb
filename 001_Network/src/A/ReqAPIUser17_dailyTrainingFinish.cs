/*
 * Builds the request for DailyTrainingFinish and reads its reply. The constructor only stores its
 * arguments. SendContent adds them as key-value pairs to the header data under keys taken from
 * EncodedStrings. CallbackNetworkContent then fills the public result fields in a fixed order and
 * returns false at the first value it cannot read.
 */
using System.Collections;
using System.Collections.Generic;
using Network;

namespace A
{
	public class ReqAPIUser17_dailyTrainingFinish : ap
	{
		public List<ResultBonus> resultBonuses;
		public int gainedValue;
		public int totalValue;
		public List<GetItem> getItems;
		public int gainedCount;
		public int totalCount;

		private string requestKey;

		private int trainingId;

		private List<DailyTrainingResult> results;

		private DailyTrainingStatus status;

		private Dictionary<string, int> countMap;

		/// <summary>
		/// Passes DailyTrainingFinish and the callback to the base constructor, with null, false
		/// and null for the remaining arguments.
		/// </summary>
		public ReqAPIUser17_dailyTrainingFinish(ap.Callback callback, string requestKey, int trainingId, List<DailyTrainingResult> results, DailyTrainingStatus status, Dictionary<string, int> countMap)
			: base(ao.DailyTrainingFinish, callback, null, null, false, null)
		{
			this.requestKey = requestKey;
			this.trainingId = trainingId;
			this.results = results;
			this.status = status;
			this.countMap = countMap;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			// When GetHeaderData returns null, url is still set and true is still returned, but no
			// request values are added.
			url = this.GetURL(HOST_NAME);
			data = this.GetHeaderData();
			if (data != null)
			{
				data.Add(EncodedStrings.Get(8567), this.requestKey);
				data.Add(EncodedStrings.Get(11795), this.trainingId);
				// results and status add a key only when they are non-null, so a null leaves the
				// key out. countMap is added even when it is null.
				if (this.results != null)
				{
					data.Add(EncodedStrings.Get(11844), ToDataList<DailyTrainingResult>(this.results));
				}
				if (this.status != null)
				{
					data.Add(EncodedStrings.Get(11889), JsonHelper.ToJson(this.status, null));
				}
				data.Add(EncodedStrings.Get(9890), this.countMap);
			}
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			// The list is created before any lookup, so it is empty rather than null when the
			// lookup yields null. With three entries where the second fails, the list keeps one
			// bonus and the method returns false.
			this.resultBonuses = new List<ResultBonus>();
			List<object> values = null;
			if (!ap.GetData(data, EncodedStrings.Get(11932), out values))
			{
				return false;
			}
			if (values != null)
			{
				for (int i = 0; i < values.Count; i++)
				{
					IDictionary dictionary = values[i] as IDictionary;
					ResultBonus item;
					if (!JsonHelper.FromJson<ResultBonus>(dictionary, out item, null))
					{
						return false;
					}
					this.resultBonuses.Add(item);
				}
			}
			// Each failed lookup returns at once, so every field read earlier stays set and every
			// later one keeps its previous value.
			if (!ap.GetData(data, EncodedStrings.Get(11961), out this.gainedValue))
			{
				return false;
			}
			if (!ap.GetData(data, EncodedStrings.Get(12004), out this.totalValue))
			{
				return false;
			}
			this.getItems = new List<GetItem>();
			List<object> values2 = null;
			if (!ap.GetData(data, EncodedStrings.Get(8717), out values2))
			{
				return false;
			}
			if (values2 != null)
			{
				for (int j = 0; j < values2.Count; j++)
				{
					IDictionary dictionary2 = values2[j] as IDictionary;
					GetItem item2;
					if (!JsonHelper.FromJson<GetItem>(dictionary2, out item2, null))
					{
						return false;
					}
					this.getItems.Add(item2);
				}
			}
			if (!ap.GetData(data, EncodedStrings.Get(12043), out this.gainedCount))
			{
				return false;
			}
			if (!ap.GetData(data, EncodedStrings.Get(12106), out this.totalCount))
			{
				return false;
			}
			return true;
		}
	}
}
