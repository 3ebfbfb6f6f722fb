/*
 * Holds one row of the daily training schedule, with its week, game type, time window and two JSON
 * award lists. DecodeAwardData parses the normal awards and then the campaign awards into one list
 * of DailyTrainingAward, with the normal entries first. DailyAwardItem is a parameterless
 * AwardItem subclass marked for JSON serialization.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[JsonSerializable]
public class DailyAwardItem :AwardItem
{
	public DailyAwardItem (){}
}

[Serializable]
public class DailyTrainingScheduleData : DataBase.DataBasis
{
	//input from excel
	public readonly int id;
	public readonly int week_num;
	public readonly int daily_training_game_type;
	public string normal_awards;
	public string campaign_awards;
	public readonly int time_zone_type;
	public readonly string start_at;
	public readonly string end_at;
	
	[NonSerialized] public List<DailyTrainingAward> m_AwardDataList;

	DailyTrainingScheduleData(){}
	protected DailyTrainingScheduleData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) 
	{
		SerializeHelper.Constructor(this,info,context);
	}

	/// <summary>
	/// Replaces m_AwardDataList and returns true only after both strings parse. A null element or a
	/// failed conversion returns false and leaves the previous list untouched, and a null string
	/// adds no entries.
	/// </summary>
	public bool DecodeAwardData()
	{
		List<DailyTrainingAward> awardDataList = new List<DailyTrainingAward>();
		
		if (this.normal_awards != null)
		{
			var dict = (IList)MiniJSON.Json.Deserialize(this.normal_awards);
			if (dict != null)
			{
				foreach (IDictionary root in dict)
				{
					if (root == null)
					{
						return false;
					}
					DailyTrainingAward resultData;
					if (!JsonHelper.FromJson<DailyTrainingAward>(root, out resultData))
					{
						return false;
					}
					awardDataList.Add(resultData);
				}
			}
		}

		if (this.campaign_awards != null)
		{
			var dict = (IList)MiniJSON.Json.Deserialize(this.campaign_awards);
			if (dict != null)
			{
				foreach (IDictionary root in dict)
				{
					if (root == null)
					{
						return false;
					}
					DailyTrainingAward resultData;
					if (!JsonHelper.FromJson<DailyTrainingAward>(root, out resultData))
					{
						return false;
					}
					awardDataList.Add(resultData);
				}
			}
		}
		this.m_AwardDataList = awardDataList;
		return true;
	}
}
