/*
 * Binds AbilityAllocationData rows to ManagerBase under the "ability_allocations" name.
 */
using DataBase;

/// <summary>ポジション別ability割合リストデータ管理</summary> 
public class AbilityAllocationDataManager : ManagerBase<AbilityAllocationDataManager, AbilityAllocationData>
{
	public AbilityAllocationDataManager():base("ability_allocations", 1, false, false, false){}
}
