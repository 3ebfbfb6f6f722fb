/*
 * Holds one field effect condition and decides whether it applies to a footballer and team.
 * target_values is a JSON object whose values list is parsed on first use and cached.
 * CheckEffectEnabled picks one footballer or team attribute by condition_type and compares it with
 * that list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class FieldEffectConditionsData : DataBase.DataBasis
{
	public enum ConditionType
	{
		/// <summary>
		/// なし
		/// </summary>
		NONE = 1,
		/// <summary>
		/// 国籍
		/// </summary>
		NATIONALITY = 2,
		/// <summary>
		/// 選手
		/// </summary>
		FOOTBALLER = 3,
		/// <summary>
		/// レアリティ
		/// </summary>
		RARITY = 4,
		/// <summary>
		/// 得意技
		/// </summary>
		SPECIALITY = 5,
		/// <summary>
		/// フォーメーション
		/// </summary>
		FORMATION = 6,
		/// <summary>
		/// 選手経歴
		/// </summary>
		FOOTBALLER_PLAYING_YEAR = 7,
	}
	
	//input from excel
	public readonly int id;			
	public readonly ConditionType condition_type;
	public readonly string text;
	public readonly string target_values;

	/// <summary>
	/// 未取得ターゲット値リスト
	/// </summary>
	[NonSerialized] private List<object> m_targetValues;
	
	#region 定数
	#endregion
	
	FieldEffectConditionsData(){}
	protected FieldEffectConditionsData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) 
	{ 
		SerializeHelper.Constructor(this,info,context);
	}

	/// <summary>
	/// Parses on first use; if values is not a list, the cache stays null and the parse runs again
	/// on the next call.
	/// </summary>
	public List<object> GetTargetValues()
	{
		if (m_targetValues == null)
		{
			m_targetValues = new List<object>();
			object json = MiniJSON.Json.Deserialize(target_values);
			Dictionary<string, object> dic = json as Dictionary<string, object>;
			object vals = dic["values"];
			m_targetValues = vals as List<object>;
		}
		return m_targetValues;
	}
	
	public bool CheckEffectEnabled(PcFootballerData footballerData, TeamData teamData)
	{
		List<object> targets = GetTargetValues();
		
		switch (condition_type)
		{
			// A NONE condition never enables the effect.
			case ConditionType.NONE:
				return false;
			case ConditionType.NATIONALITY:
				// The cast to long matters because Contains compares boxed values with Equals and
				// MiniJSON stores whole numbers as long, so a boxed int would never match.
				return targets.Contains((long)footballerData.nationality_id);
			case ConditionType.FOOTBALLER:
				return targets.Contains((long)footballerData.id);
			case ConditionType.RARITY:
				return targets.Contains((long)footballerData.rarity_id);
			case ConditionType.SPECIALITY:
				return targets.Contains((long)footballerData.other_pc_footballers_specialty_id);
			case ConditionType.FORMATION:
				// Without team data, a formation condition is false.
				if (teamData != null)
				{
					return targets.Contains((long)teamData.formation_id);
				}
				break;
			case ConditionType.FOOTBALLER_PLAYING_YEAR:
				// Matches when playing_year begins with a target's text, so a target of 2010
				// matches any year string that starts with 2010.
				foreach (object year in targets)
				{
					if (footballerData.playing_year != null && footballerData.playing_year.StartsWith(year.ToString()))
					{
						return true;
					}
				}
				break;
			default:
				return false;
		}
		
		return false;
	}
}
