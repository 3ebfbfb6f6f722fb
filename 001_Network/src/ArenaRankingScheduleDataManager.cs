/*
 * Loads the arena ranking schedule table and, once it is set up, refreshes the rarity, skill and
 * nationality filters. AfterSetup only stores the refresh as a delegate under a lock. Update takes
 * that delegate and clears it under the same lock, then runs it outside the lock. Each AfterSetup
 * therefore leads to at most one refresh, run on whichever thread calls Update.
 */
using UnityEngine;

using DataBase;
using PlayerSort;

#pragma warning disable

public class ArenaRankingScheduleDataManager : ManagerBase<ArenaRankingScheduleDataManager, ArenaRankingScheduleData> 
{
	// コンストラクタ
	public ArenaRankingScheduleDataManager() : base("arena_ranking_schedules", 1, false, false, true){}

	// すべての設定が読み込まれた後に実行する
	public override void AfterSetup()
	{	
		base.AfterSetup();
		lock (m_LockObject)
		{
			m_AfterSetupUpdate = new AfterSetupeUpdateFunc(setupFilter);
		}
	}
	private void setupFilter()
	{
		SortRarelity.mInstance.UpdateFilter();
		SortSkills.mInstance.UpdateFilter();		
		SortNationalities.mInstance.UpdateFilter();
	}

	//----------------------------------------
	//	マルチスレッド解析用
	//----------------------------------------
	delegate void AfterSetupeUpdateFunc();

	AfterSetupeUpdateFunc m_AfterSetupUpdate = null;
	object m_LockObject = new object();

	void Update()
	{
		if (m_AfterSetupUpdate != null)
		{
			AfterSetupeUpdateFunc func = null;
			lock (m_LockObject)
			{
				func = m_AfterSetupUpdate;
				m_AfterSetupUpdate = null;
			}
			func();
		}
	}
}
