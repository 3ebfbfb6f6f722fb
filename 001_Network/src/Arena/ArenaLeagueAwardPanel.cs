/*
 * One row of the award list: a rank band label plus one "name xcount" line per award item. The
 * band overload writes the rank text and then calls the item overload, which keeps the list in
 * mItems and writes the item text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Arena
{
	/// <summary>
	/// 報酬一覧の1行（順位の帯、またはひとまとまりの報酬）
	/// </summary>
	public class ArenaLeagueAwardPanel : MonoBehaviour
	{
		public Text eRankText;		// 順位（帯の時のみ）
		public Text eItemText;		// 報酬

		public List<AwardItem> mItems { get; private set; }

		// 順位の帯の報酬
		public void Init(ArenaRankingAwardsClusteredData data)
		{
			if (eRankText != null)
			{
				// A one-rank band shows a single number such as 3; a wider band shows a range such
				// as "4-10".
				eRankText.text = (data.start == data.end) ? data.start.ToString() : data.start + "-" + data.end;
			}
			Init(data.items);
		}

		public void Init(List<AwardItem> items)
		{
			mItems = items;
			if (eItemText != null)
			{
				// An empty list gives empty text.
				eItemText.text = string.Join("\n", items.ConvertAll(x => BelleVoUtility.GetAwardItemName(x) + " x" + x.cnt).ToArray());
			}
		}
	}
}
