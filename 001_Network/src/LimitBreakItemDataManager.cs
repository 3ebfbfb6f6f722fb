/*
 * Finds the limit break item row for a rarity and footballer speciality pair.
 */
using System.Linq;

public class LimitBreakItemDataManager : DataBase.ManagerBase<LimitBreakItemDataManager, LimitBreakItemData>
{
	public LimitBreakItemDataManager() : base("limit_break_items")
	{
	}
	
	/// <summary>
	/// 限界突破アイテムを取得する
	/// </summary>
	/// <param name="rarity_id">レアリティ</param>
	/// <param name="pc_footballer_speciality_id">選手の特性</param>
	/// <returns></returns>
	public static LimitBreakItemData GetItem(int rarity_id, int pc_footballer_speciality_id) {

		// Both ids must match. With duplicates the first row in AllData order wins, and with no
		// match the result is null.
		LimitBreakItemData limit_break_item = AllData.FirstOrDefault(dto => dto.rarity_id == rarity_id
														  && dto.pc_footballer_speciality_id == pc_footballer_speciality_id);

		return limit_break_item;
	}	
}
