/*
 * Fills one page of the award list by cloning a row prefab under eContent once per entry, either
 * for a ranking band or for a bare group of items. Each clone is switched on whatever the prefab's
 * own active state is. Existing rows are never removed, so calling Init twice adds a second set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Arena
{
	/// <summary>
	/// 報酬一覧の1ページ（行を並べる）
	/// </summary>
	public class ArenaLeagueAwardDialogPage : MonoBehaviour
	{
		public RectTransform eContent;		// 行を並べる親

		public void Init(ArenaLeagueAwardPanel prefab, List<ArenaRankingAwardsClusteredData> list)
		{
			foreach (ArenaRankingAwardsClusteredData data in list)
			{
				createPanel(prefab).Init(data);
			}
		}

		public void Init(ArenaLeagueAwardPanel prefab, List<List<AwardItem>> list)
		{
			foreach (List<AwardItem> items in list)
			{
				createPanel(prefab).Init(items);
			}
		}

		private ArenaLeagueAwardPanel createPanel(ArenaLeagueAwardPanel prefab)
		{
			// Passing false keeps the prefab's local layout values instead of its world position
			// when parenting.
			ArenaLeagueAwardPanel panel = Instantiate(prefab, eContent, false);
			panel.gameObject.SetActive(true);
			return panel;
		}
	}
}
