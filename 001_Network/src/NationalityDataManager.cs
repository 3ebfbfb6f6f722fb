/*
 * Static queries over the nationality rows in AllData: a full copy, rows flagged as choosable,
 * lookup by id, the region of a nationality and all nationalities of a region. Every query is a
 * linear scan in AllData order. The id lookups return the first match, so duplicate ids resolve to
 * the earliest row.
 */
using System.Collections.Generic;
using DataBase;

public class NationalityDataManager : ManagerBase<NationalityDataManager, NationalityData>
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NationalityDataManager()
		: base(
			"nationalities", 1, false, false, true
		)
	{
	}

	/// <summary>
	/// CSVファイルから読込んだデータを後処理する
	/// </summary>
	public override void AfterSetup()
	{
	}

	/// <summary>
	/// 国籍データのListを生成する
	/// </summary>
	public static NationalityData[] MakeList()
	{
		List<NationalityData> list = new List<NationalityData>();
		foreach (NationalityData nationality in AllData)
		{
			list.Add(nationality);
		}
		return list.ToArray();
	}

	/// <summary>
	/// 表示国籍選択肢を生成する
	/// </summary>
	public static NationalityData[] MakeChoiceList()
	{
		// Only rows whose choice_flag is exactly 1 are kept; any other value, including 2, leaves
		// the row out.
		List<NationalityData> list = new List<NationalityData>();
		foreach (NationalityData nationality in AllData)
		{
			// 選択可か?
			if (nationality.choice_flag == 1)
			{
				list.Add(nationality);
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// IDによる国籍データを取得する
	/// </summary>
	public static NationalityData Get(int id)
	{
		foreach (NationalityData nationality in AllData)
		{
			if (nationality.id == id)
			{
				return nationality;
			}
		}
		// nullが返ることもある
		return null;
	}

	/// <summary>
	/// 国籍IDから地域IDを取得する
	/// </summary>
	public static int GetRegionId(int _nationality_id)
	{
		// Returns -1 rather than null when no row has this id, so callers must test for -1 before
		// using the region.
		foreach (NationalityData nationality in AllData)
		{
			if (nationality.id == _nationality_id)
			{
				return nationality.region_id;
			}
		}
		// 見つからなかった
		return -1;
	}

	/// <summary>
	/// 地域IDから国籍の配列を取得する
	/// </summary>
	public static NationalityData[] GetArrayFromRegionId(int _region_id)
	{
		List<NationalityData> list = new List<NationalityData>();
		foreach (NationalityData nationality in AllData)
		{
			if (nationality.region_id == _region_id)
			{
				list.Add(nationality);
			}
		}
		return list.ToArray();
	}
};
