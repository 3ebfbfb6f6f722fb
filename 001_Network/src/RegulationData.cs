/*
 * Holds one match rule set: club level bounds, rarity limits, and several limits stored as JSON
 * strings. The Get methods parse those strings with MiniJSON on every call, building int lists or
 * small typed rows through JsonHelper. IsFormationRegulation derives from the parsed formation
 * list.
 */
using DataBase;
using MiniJSON;
using System.Collections;
using System.Collections.Generic;
using System;

//ピッチルール単位の制限
[JsonSerializable]
public class PitchLimitTotalSpecialties
{
	public	int	pc_footballer_specialty_id;
}


//ピッチルール単位の個人の制限
[JsonSerializable]
public class PitchLimitSpecialties
{
	public	int	pc_footballer_specialty_id;
	public	int	limit_value;
}


//必要人数のフットボーラー
[JsonSerializable]
public class PitchNeedTotalPcFootballer
{
	public	int		pc_footballer_id;
}


[Serializable]
public class RegulationData : DataBase.DataBasis
{
	public readonly int id;
	public readonly string name;
	public readonly int club_level_min;
	public readonly int club_level_max;
	public readonly int pitch_limit_rarity_min;
	public readonly int pitch_limit_rarity_max;
	public readonly int pitch_limit_total_rarity_min;
	public readonly int pitch_limit_total_rarity_max;
	[Obsolete] public readonly int pitch_limit_nationality;
	public readonly int pitch_limit_total_nationality;
	public readonly string pitch_limit_total_nationalities;
	public readonly int pitch_limit_total_specialty;
	public readonly string pitch_limit_total_specialties;
	public readonly string pitch_limit_specialties;
	public readonly int pitch_need_total_pc_footballer;
	public readonly string pitch_need_total_pc_footballer_ids;
	public readonly string available_formations;//指定可能なフォーメーション

	private RegulationData()
	{
	}

	protected RegulationData(
		System.Runtime.Serialization.SerializationInfo info,
		System.Runtime.Serialization.StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	public List<int> GetTotalNationalitiesList()
	{
		List<int> ret = null;
		// Null when the string does not parse to a JSON array. Convert.ToInt32 turns each element
		// into int whatever numeric type the parser gave, and throws for values outside int range.
		IList list = Json.Deserialize (pitch_limit_total_nationalities) as IList;
		if (list != null) {
			ret = new List<int> ();
			foreach (object obj in list) {
				ret.Add(System.Convert.ToInt32(obj));
			}
		}
		
		return ret;
	}
	
	public List<PitchLimitTotalSpecialties> GetTotalSpecialtiesList()
	{
		List<PitchLimitTotalSpecialties>	ret										=	null;
		IList																list									=	Json.Deserialize( pitch_limit_total_specialties )	as	IList;
		if( list != null )
		{
			ret											=	new	List<PitchLimitTotalSpecialties>();
			// The typed foreach casts each element to IDictionary. Null elements pass the cast and
			// are skipped below, while an element that is not an object throws
			// InvalidCastException.
			foreach( IDictionary	dic in	list)
			{
				if( dic == null ){ continue ;}
				
				PitchLimitTotalSpecialties	tmp_data;
			
				// Rows that JsonHelper cannot convert are dropped, so the list can be shorter than
				// the JSON array.
				if( JsonHelper.FromJson<PitchLimitTotalSpecialties>( dic, out tmp_data ) == false )
				{
					continue ;
				}
				ret.Add( tmp_data );
			}
		}
		
		return ret;
	}

	/// <summary>
	/// ピッチルール個人制限リスト取得
	/// </summary>
	public List<PitchLimitSpecialties> GetIndividualSpecialtiesList()
	{
		List<PitchLimitSpecialties>			ret										=	null;
		// Same parsing as GetTotalSpecialtiesList, but each row also carries limit_value.
		IList																list									=	Json.Deserialize( pitch_limit_specialties )		as	IList;
		if( list != null )
		{
			ret											=	new	List<PitchLimitSpecialties>();
			
			foreach( IDictionary	dic in	list)
			{
				if( dic == null ){ continue ;}
				
				PitchLimitSpecialties	tmp_data;
			
				if( JsonHelper.FromJson<PitchLimitSpecialties>( dic, out tmp_data ) == false )
				{
					continue ;
				}
				
				ret.Add( tmp_data );
			}
		}
		
		return ret;
	}

	/// <summary>
	/// 必要人数リスト取得
	/// </summary>
	public List<PitchNeedTotalPcFootballer> GetNeedTotalPcFootballerList()
	{
		List<PitchNeedTotalPcFootballer>	ret										=	null;
		// Parses pitch_need_total_pc_footballer_ids as an array of objects holding
		// pc_footballer_id, not as a bare id list.
		IList																list									=	Json.Deserialize( pitch_need_total_pc_footballer_ids )	as	IList;
		if( list != null )
		{
			ret											=	new	List<PitchNeedTotalPcFootballer>();
			
			foreach( IDictionary	dic in	list)
			{
				if( dic == null ){ continue ;}
				
				PitchNeedTotalPcFootballer	tmp_data;
			
				if( JsonHelper.FromJson<PitchNeedTotalPcFootballer>( dic, out tmp_data ) == false )
				{
					continue ;
				}
				ret.Add( tmp_data );
			}
		}
		
		return ret;
	}

	public	bool	IsFormationRegulation
	{
		get
		{
			// Relies on GetFormationList never returning null, unlike the other Get methods here.
			return GetFormationList().Count > 0;
		}
	}
	/// <summary>
	/// フォーメーションリスト
	/// </summary>
	public	List<int>	GetFormationList()
	{
		// Returns an empty list for a null or empty string or a non-array result, so callers can
		// always read Count.
		List<int> ret = new List<int>();
		if( !string.IsNullOrEmpty( available_formations ) )
		{
			IList list = Json.Deserialize (available_formations) as IList;
			if (list != null && list.Count > 0)
			{
				foreach( object obj in list )
				{
					ret.Add(System.Convert.ToInt32(obj));
				}
			}
		}
		return ret;
	}
}
