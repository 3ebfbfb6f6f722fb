/*
 * Club level rows carry per-level limits and a JSON list of level-up rewards. Each row's
 * AfterSetup checks that id equals level and parses the JSON into levelup_award_item_list. The
 * manager's AfterSetup then records the lowest and highest level found across all rows.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MiniJSON;

/// <summary>
/// データベース1行情報を格納するクラス
/// </summary>
[Serializable]
public class ClubLevelData : DataBase.DataBasis
{
	// 管理用に使う値
	public readonly int    id;                    // DataBaseId.
	public readonly int    level;                 // クラブレベル
	public readonly int    supporter_cnt;         // サポーター設置上限
	public readonly int    match_point_max;       // 試合力最大値
	[Obsolete("Deprecated. Don't use this.", true)]
	public readonly int    training_point_max;    // 練習ポイント最大値
	public readonly int    footballer_cnt_max;    // 選手所持数上限
	public readonly int    friend_cnt_max;        // フレンド登録数上限
	public readonly int    stadium_type;          // スタジアム会場タイプ
	public string          levelup_award_items;   // レベルアップ報酬（JSON形式)[{"target_type":20,"target_value":1,"cnt":1}]

	[NonSerialized][JsonNonSerialized]
	public List<AwardItem>	levelup_award_item_list;

	private	ClubLevelData(){}

	protected ClubLevelData( SerializationInfo info, StreamingContext context ){
		SerializeHelper.Constructor( this, info, context );
	}
	/// <summary>
	/// 取得後に動く最後の処理
	/// </summary>
	public override void AfterSetup()
	{
		// Setup throws for a row whose id differs from its level, for example id 5 with level 6,
		// so id and level stay interchangeable as keys.
		if (id != level) { throw new Exception("not match id=" + id + " level=" + level); }
		if (levelup_award_items != null) {
			levelup_award_item_list = new List<AwardItem>();
			var items = (IList)Json.Deserialize(levelup_award_items);
			if ((items as object) != null) {
				// Parsing stops at the first entry that is null or lacks target_type, target_value
				// or cnt. Entries parsed before it are kept and all later entries are dropped.
				foreach (IDictionary item_Dic in items) {
					if ((item_Dic as object) != null) {
						int? item_Int = 0;
						AwardItem item = new AwardItem();
						item_Int = 0;
						if (!JsonUtility.GetData<int?>(item_Dic, "target_type", out item_Int)) {
							break;
						}
						// If GetData reports success but gives no value, the field becomes 0.
						item.target_type = (item_Int.HasValue? item_Int.Value : 0);
						item_Int = 0;
						if (!JsonUtility.GetData<int?>(item_Dic, "target_value", out item_Int)) {
							break;
						}
						item.target_value = (item_Int.HasValue? item_Int.Value : 0);
						item_Int = 0;
						if (!JsonUtility.GetData<int?>(item_Dic, "cnt", out item_Int)) {
							break;
						}
						item.cnt = (item_Int.HasValue? item_Int.Value : 0);
						levelup_award_item_list.Add( item );
						continue;
					}
					break;
				}
			}
			// The raw JSON is cleared once parsed, so a later AfterSetup call skips parsing and
			// leaves the existing list as it is.
			levelup_award_items = null;
		}
	}//AfterSetup
}//ClubLevelData

/// <summary>
/// マスタークラス
/// </summary>
public class ClubLevelDataManager : DataBase.ManagerBase<ClubLevelDataManager, ClubLevelData>
{
	private int m_levelMax = 0;
	private int m_levelMin = 0;

	public ClubLevelDataManager() : base("club_levels", 1, false, false, false)
	{
	}

	public int LevelMax { get { return m_levelMax; } private set { m_levelMax = value; } }
	public int LevelMin { get { return m_levelMin; } private set { m_levelMin = value; } }

	public override void AfterSetup()
	{
		// The scan starts from 0 and int.MaxValue. Levels 1 to 50 give LevelMin 1 and LevelMax 50.
		// An empty table leaves LevelMax at 0 and LevelMin at int.MaxValue.
		LevelMax = 0;
		LevelMin = int.MaxValue;
		foreach (ClubLevelData ldata in DataBase.ManagerBase<ClubLevelDataManager, ClubLevelData>.AllData) {
			if (LevelMax < ldata.level) { LevelMax = ldata.level; }
			if (LevelMin > ldata.level) { LevelMin = ldata.level; }
		}
	}//AfterSetup
}//ClubLevelDataManager
