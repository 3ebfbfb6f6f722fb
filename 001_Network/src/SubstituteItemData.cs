/*
 * Models the substitute_items table, which names a replacement item for regions where an item is
 * not public, using the same rules as the footballer table: the first row for the item decides,
 * public rows or rows in one of the user's region groups keep the original id, and otherwise the
 * replacement is used for the user's own items or rows with can_display 0.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
public class SubstituteItemData : DataBase.DataBasis
{
	// コラム定義

	public readonly int id;
	public readonly int item_id;
	public readonly int public_region_group;
	public readonly int substitute_item_id;
	public readonly int can_display;

	//コンストラクタ
	private SubstituteItemData()
	{
	}
	protected SubstituteItemData(SerializationInfo info, StreamingContext context)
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

		if (this.public_region_group == 0)
		{
			isReplace = true;
			return isReplace;
		}

		// A null region list matches nothing, so any row with a non-zero public_region_group is
		// treated as not public.
		if (_region_group_array != null)
		{
			foreach (int regionGroupData in _region_group_array)
			{
				//置換対象がいたらフラグを立て、抜ける
				if (this.public_region_group == regionGroupData)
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

public class SubstituteItemDataManager : DataBase.ManagerBase<SubstituteItemDataManager, SubstituteItemData>
{
	public SubstituteItemDataManager()
		: base("substitute_items", 1, false, false, false)
	{
	}

	//初期化
	public override void AfterSetup()
	{
		//置換処理に使用するのでAfetrSetup処理をしない
	}

	//アイテムIdを国指定に合わせて置換する処理
	static public int Substitute(int item_id, bool mine=true)
	{
		// 置き換え対象を探す（置き換え対象で、地域が異なるもの）
		int[] regionGroups = GameStateManager.mUserRegionGroup;

		// Only the first row with this item_id is used; later rows for the same item are never
		// reached.
		foreach (SubstituteItemData substitutionItemId in AllData)
		{
			// データが見付かったら
			if (substitutionItemId.item_id == item_id)
			{
				// 公開地域に含まれるなら元のIDを返す
				if(substitutionItemId.IsOkRegionGroup(regionGroups))
				{
					return item_id;
				}

				// 自分のアイテム、または表示不可なら置き換えIDを返す
				if (mine || substitutionItemId.can_display == 0)
				{
					return substitutionItemId.substitute_item_id;
				}

				// 置き換えせず元のIDを返す
				return item_id;
			}
		}

		//見付からなかったら同じコードを返す
		return item_id;
	}

}
