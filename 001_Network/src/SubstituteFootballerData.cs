/*
 * Models the substitute_footballers table, which names a replacement footballer for a pc
 * footballer in regions where it is not public. Substitute finds the first row for the id and
 * keeps the original when the row is public everywhere or in one of the user's region groups;
 * otherwise it returns the replacement for the user's own footballers or when can_display is 0.
 * Ids with no row come back unchanged.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
public class SubstituteFootballerData : DataBase.DataBasis
{
	// コラム定義

	public readonly int id;
	public readonly int pc_footballer_id;
	public readonly int public_region_group;
	public readonly int substitute_footballer_id;
	public readonly int can_display;

	//コンストラクタ
	private SubstituteFootballerData()
	{
	}
	protected SubstituteFootballerData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	/// <summary>
	/// 国毎に公開設定があるidがsubstitutionで
	/// 表示するか
	/// </summary>
	public bool IsOkRegionGroup(int[] _region_group_array)
	{
		// 置換対象が空なら
		bool isReplace = false;

		// 0 marks a row as public in every region.
		if (this.public_region_group == 0)
		{
			isReplace = true;
			return isReplace;
		}

		// A null region list matches nothing, so the row counts as not public.
		if(_region_group_array != null)
		{
			foreach(int regionGroupData in _region_group_array)
			{
				//置換対象がいたらフラグを立て、抜ける
				if(this.public_region_group == regionGroupData)
				{
					isReplace = true;
					break;
				}
			}
		}

		return isReplace;
	}

}

//------------------------------------------------------------

public class SubstituteFootballerDataManager : DataBase.ManagerBase<SubstituteFootballerDataManager, SubstituteFootballerData>
{
	public SubstituteFootballerDataManager()
		: base("substitute_footballers", 1, false, false, false)
	{
	}

	//初期化
	public override void AfterSetup()
	{
		//置換処理で使用するのでAfetrSetup処理をしない
	}

	//code指定の選手Idを国指定に合わせて置換する処理
	static public int Substitute(int pc_footballer_id, bool mine=true)
	{
		// 置き換え対象を探す（置き換え対象で、地域が異なるもの）
		int[] regionGroups = GameStateManager.mUserRegionGroup;

		foreach (SubstituteFootballerData substitutionFootballerId in AllData)
		{
			// データが見付かったら
			if (substitutionFootballerId.pc_footballer_id == pc_footballer_id)
			{
				// 公開地域に含まれるなら元のIDを返す
				if(substitutionFootballerId.IsOkRegionGroup(regionGroups))
				{
					return pc_footballer_id;
				}

				// 自分の選手、または表示不可なら置き換えIDを返す
				if (mine || substitutionFootballerId.can_display == 0)
				{
					// E.g. public_region_group 2 with user groups [1, 3]: mine true or can_display
					// 0 gives the replacement, while mine false with can_display 1 keeps the
					// original id.
					return substitutionFootballerId.substitute_footballer_id;
				}

				// 置き換えせず元のIDを返す
				return pc_footballer_id;
			}
		}

		//見付からなかったら同じコードを返す
		return pc_footballer_id;
	}

}
