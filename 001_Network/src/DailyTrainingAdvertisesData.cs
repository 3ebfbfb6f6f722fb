/*
 * Holds one row of a daily training advertisement table and turns its eleven JSON footballer slots
 * into a roster. SettingDailyTrainingAdvertiseData must run first. It fills pc_footballers from
 * the slots, counts the goalkeepers among entries that resolve through PcFootballerDataManager,
 * and stores those entries' indices in idbox in shuffled order. GetFootBallerDataIndex then reads
 * that shared state to map a goalkeeper or outfield ordinal to a roster index. It walks the
 * shuffled idbox when the assign code is RANDOM and uses the ordinal directly otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using POS = A.FootballerPosition;

[Serializable]
public class DailyTrainingAdvertisesData : DataBase.DataBasis
{
	//input from excel
	public readonly int id;
	/// <summary>assign の値</summary>
	public static class FOOTBALLERS_ASSIGN
	{
		public const int RANDOM = 1;	// 選手をランダムに並べる
	}

	public readonly int assign;//表示アサインコード
	public readonly string pc_footballer_id1;
	public readonly string pc_footballer_id2;
	public readonly string pc_footballer_id3;
	public readonly string pc_footballer_id4;
	public readonly string pc_footballer_id5;
	public readonly string pc_footballer_id6;
	public readonly string pc_footballer_id7;
	public readonly string pc_footballer_id8;
	public readonly string pc_footballer_id9;
	public readonly string pc_footballer_id10;
	public readonly string pc_footballer_id11;
	/// <summary>
	/// Every footballer parsed from the slots, in slot order; one slot can add several entries or
	/// none.
	/// </summary>
	[NonSerialized]public List<DataBase.Footballers> pc_footballers;
	/// <summary>
	/// Number of resolvable entries in pc_footballers whose position is GK; entries without master
	/// data are not counted.
	/// </summary>
	[NonSerialized]public int gk_count;
	/// <summary>
	/// Indices into pc_footballers of the entries that have master data, shuffled; random
	/// assignment reads them in this order.
	/// </summary>
	[NonSerialized]public List<int> idbox;
	DailyTrainingAdvertisesData(){}
	protected DailyTrainingAdvertisesData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeHelper.Constructor(this,info,context);
	}

	public bool IsRandomSetting()
	{
		if(this.assign == FOOTBALLERS_ASSIGN.RANDOM || this.assign == FOOTBALLERS_ASSIGN.RANDOM)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns -1 when no footballer of the requested kind exists, when _id is out of range, or
	/// when no entry matches.
	/// </summary>
	public int GetFootBallerDataIndex(bool _gk, int _id = -1)
	{
		if(_gk)
		{
			if(0 >= this.gk_count)
			{
				return -1;
			}
		}
		else
		{
			if(this.gk_count >= this.pc_footballers.Count)
			{
				return -1;
			}
		}

		if (this.IsRandomSetting())
		{
			if(_id < 0 || _id > this.pc_footballers.Count)
			{
				return -1;
			}
			int count = 0;
			// Only entries of the requested kind are counted, so _id is an ordinal among
			// goalkeepers or among outfield players. Example: idbox [2,0,1], entry 0 is a GK and
			// entries 1 and 2 are outfield; for _gk false and _id 1, index 2 is ordinal 0, index 0
			// is skipped, and index 1 is ordinal 1 and is returned.
			for(int i = 0; i < this.idbox.Count; i++)
			{
				int idx = this.idbox[i];

				PcFootballerData data = PcFootballerDataManager.GetPcFootBaller(this.pc_footballers[idx].pc_footballer_id);
				if(null != data)
				{
					if(_gk && POS.GK == data.position_id)
					{
						if(count == _id)
						{
							return idx;
						}
						count++;
					}
					else if(false == _gk && POS.GK != data.position_id)
					{
						if(count == _id)
						{
							return idx;
						}
						count++;
					}
				}
			}
		}
		else
		{
			if(_id < 0 || _id > this.pc_footballers.Count)
			{
				return -1;
			}
			// Here _id is itself the roster index. It is returned when its entry has master data
			// and, for a goalkeeper request, the position is GK; an outfield request does not
			// check the position.
			for(int i = 0; i < this.pc_footballers.Count; i++)
			{
				PcFootballerData data = PcFootballerDataManager.GetPcFootBaller(this.pc_footballers[i].pc_footballer_id);
				if (i == _id )
				{
					if (null != data)
					{
						if (_gk && POS.GK != data.position_id)
						{
							return -1;
						}
						return i;
					}
					return -1;
				}
			}
		}
		return -1;
	}

	public void SettingDailyTrainingAdvertiseData()
	{
		string[] footballers_data = new string[]{this.pc_footballer_id1,
												this.pc_footballer_id2,
												this.pc_footballer_id3,
												this.pc_footballer_id4,
												this.pc_footballer_id5,
												this.pc_footballer_id6,
												this.pc_footballer_id7,
												this.pc_footballer_id8,
												this.pc_footballer_id9,
												this.pc_footballer_id10,
												this.pc_footballer_id11};

		// Resets all derived state, so a repeated call rebuilds it instead of appending to it.
		this.gk_count = 0;
		this.pc_footballers = new List<DataBase.Footballers>();
		this.idbox = new List<int>();

		for(int i = 0; i < footballers_data.Length; i++)
		{
			if (null == footballers_data[i])
			{
				continue;
			}

			// Records where this slot's entries begin, so the loop below looks only at the new
			// ones.
			int start = this.pc_footballers.Count;
			this.SettingFootballsers(footballers_data[i], ref this.pc_footballers);

			for(int k = start; k < this.pc_footballers.Count; k++)
			{
				PcFootballerData data = PcFootballerDataManager.GetPcFootBaller(this.pc_footballers[k].pc_footballer_id);
				if(null != data)
				{
					if(POS.GK == data.position_id)
					{
						this.gk_count++;
					}
					this.idbox.Add(k);
				}
			}
		}
		
		// Swaps each position with one picked by UnityEngine.Random.Range, whose int overload
		// excludes the upper bound, so j is always a valid index; the order changes on every call.
		if (this.idbox.Count > 1)
		{
			for(int i = 0; i < this.idbox.Count; ++i)
			{
				int j = UnityEngine.Random.Range(0, this.idbox.Count);
				if (i != j)
				{
					int t = this.idbox[i];
					this.idbox[i] = this.idbox[j];
					this.idbox[j] = t;
				}
			}
		}
	}

	/// <summary>
	/// Appends each object of the JSON array to list. A null element or a failed conversion ends
	/// this slot early and keeps the entries already added; a string that parses to null adds
	/// nothing.
	/// </summary>
	private void SettingFootballsers(string str, ref List<DataBase.Footballers> list)
	{
		var dict = (IList)MiniJSON.Json.Deserialize(str);
		if (dict != null)
		{
			foreach (IDictionary root in dict)
			{
				if (root == null)
				{
					return;
				}

				DataBase.Footballers footballersData;
				if (!JsonHelper.FromJson<DataBase.Footballers>(root, out footballersData))
				{
					return;
				}
				list.Add(footballersData);
			}
		}
	}
}
