using System;
using System.Collections.Generic;

namespace DataBase
{
	/// <summary>
	/// マスターデータの管理クラス
	/// </summary>
	public class UnlockContentDataManager : ManagerBase<UnlockContentDataManager, UnlockConditonData>
	{
		//====================================================================================
		//　constructor.
		//====================================================================================
		
		public UnlockContentDataManager() : base("unlock_contents", 1,
		                                   false,	//	(1) Have timestamp field in data table. true / false
		                                   false,	//debug:false use api download master file.
		                                   false 	//	(3) check global management V. true / false
		)
		{
		}

		/// <summary>
		/// 使用しているデータをID順の配列に変換
		/// </summary>
		public static UnlockConditonData[] MakeList()
		{
			List<UnlockConditonData> ret = new List<UnlockConditonData>();
			foreach(UnlockConditonData data in AllData)
			{
				ret.Add(data);
			}
			
			ret.Sort((UnlockConditonData a, UnlockConditonData b)=> {
				// Subtraction compare; fine for id ranges where the difference cannot overflow.
				return a.id - b.id;
			});
			
			// Returns a copy, so sorting never reorders AllData.
			return ret.ToArray();
		}

		
		//  update after load.
		public override void AfterSetup()
		{
		}


	}
}
