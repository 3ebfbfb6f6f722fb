/*
 * Finds banner records by id, or by level together with banner type, by scanning every record in
 * turn.
 */
using System;


public class ArenaBannerTypesDataManager : DataBase.ManagerBase<ArenaBannerTypesDataManager, ArenaBannerTypesData>
{
	public ArenaBannerTypesDataManager()
		: base("arena_banner_types", 1, false, false, false)
	{
	}
	///<summary>ランクレベルと種別からバナーデータを取得する</summary>
	public static ArenaBannerTypesData GetBannerDataByType(int arena_class, ArenaBannerTypesData.Type type)
	{
		// Casts the enum to int and delegates to the int overload, so both overloads share one
		// lookup.
		return GetBannerDataByType(arena_class, (int)type);
	}

	public static ArenaBannerTypesData GetBannerDataByID(int in_banner_id)
	{
		// Returns the first record with that id, or null if none has it.
		foreach (ArenaBannerTypesData banner_type_data_elem in ArenaBannerTypesDataManager.AllData)
		{
			if (banner_type_data_elem.id == in_banner_id)
			{
				return banner_type_data_elem;
			}
		}
		return null;
	}

	///<summary>ランクレベルと種別からバナーデータを取得する</summary>
	public static ArenaBannerTypesData GetBannerDataByType(int arena_class, int in_banner_type)
	{
		// The first record whose level and type both match is returned, so any later duplicates
		// are never reached. Null means no record matched.
		foreach (ArenaBannerTypesData banner_type_data_elem in ArenaBannerTypesDataManager.AllData)
		{
			if (banner_type_data_elem.level == arena_class && banner_type_data_elem.type == in_banner_type)
			{
				return banner_type_data_elem;
			}
		}
		return null;
	}
}
