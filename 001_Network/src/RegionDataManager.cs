/*
 * Selects region records from the loaded region table, and every query keeps only records whose
 * publisher equals 2. MakeList returns that whole subset. GetArrayFromCountryCode narrows it by
 * country code, and IsHighSpecResolution checks one region's asset quality against
 * HIGE_SPEC_ASSET_QUALITY.
 */
using System.Collections.Generic;
using System;

public class RegionDataManager : DataBase.ManagerBase<RegionDataManager, RegionData>
{
	public RegionDataManager() : base("regions", 1, false, false, false) {}

	//HIGE Spec機種に表示するアセットの品質番号
	private	static readonly int HIGE_SPEC_ASSET_QUALITY = 1;
	
	public static RegionData[] MakeList()
	{
		List<RegionData> _alllist = new List<RegionData>();

		int m_id = 2;


		foreach (var data in AllData)
		{
			if(data.publisher != m_id){
				continue;
            }
			_alllist.Add(data);
		}
		
		return _alllist.ToArray();
	}
	
	public static RegionData[] GetArrayFromCountryCode(string _country_code)
	{
		// Null or empty input returns null, whereas a valid code with no match returns an empty
		// array.
		if(string.IsNullOrEmpty(_country_code))
		{
			return null;
		}
		//publisherは下記固定で
		int m_id = 2;
		
        List<RegionData> _list = new List<RegionData>();
        
        foreach (var data in AllData)
        {
            if (data.country_code == null) continue;
            if(data.publisher != m_id) continue;
			
			// Lowercasing both sides makes the match case-insensitive, so "JP" matches "jp".
			// Records with a null country_code were skipped above, so ToLower is never called on
			// them.
			if(data.country_code.ToLower() == _country_code.ToLower())
            {
	            _list.Add(data);
            }
        }

	    return _list.ToArray();
	}
	
	
	/// <summary>
	/// 指定したIDがHigh Spec 解像度か
	/// </summary>
	public static bool IsHighSpecResolution(int _region_id)
	{
		bool _b_result = false;
		
		//publisherは下記固定で
		int m_id = 2;
		
		// An id of zero or below returns false without scanning. Otherwise the first publisher-2
		// record with this id decides, and an id that is not found also gives false.
		if(_region_id > 0 )
		{
			foreach (var data in AllData)
			{
				if(data.publisher != m_id){
					continue;
	            }
			
				if(data.id == _region_id){
					_b_result = (data.asset_quality == HIGE_SPEC_ASSET_QUALITY);
					break;
	            }

			}
		}
		return _b_result;
	}
}
