/*
 * Binds career mode rows to the career_modes table. MakeListAll copies every row, without
 * filtering, into a new array in AllData order.
 */
using System.Collections.Generic;

public class CareerModesDataManager : DataBase.ManagerBase<CareerModesDataManager, CareerModeData>
{
	public CareerModesDataManager()
		: base("career_modes",//テーブル名
				1,//バージョン
				false,//レガシーフラグ
				false,//リーダブルフラグ
				true//オフラインフラグ
		  )
	{
	}

	/// <summary>
	/// 全てのキャリアモードテーブルのレコードを返す
	/// </summary>
	public static CareerModeData[] MakeListAll()
	{
		List<CareerModeData> array = new List<CareerModeData>();

		foreach (CareerModeData tbl_ptr in CareerModesDataManager.AllData)
		{
			array.Add(tbl_ptr);
		}

		return array.ToArray();
	}
}
