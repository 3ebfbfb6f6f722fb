/*
 * Holds one achievement master row. Its award items arrive as a JSON string and are expanded into
 * AwardItem objects. AchievementsDataManager calls AfterSetup on each row, and that step parses
 * the string into m_AwardItemList and then clears the string.
 */
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
public class AchievementsData : DataBase.DataBasis
{
	// アチーブメント種別
	public enum ACHIEVEMENT_TYPE
	{
		NORMAL = 0,
		DAILY = 1
	}

	public readonly int id;
	public readonly int achievement_type;			// アチーブメント種別
	public readonly int category;					// カテゴリ
	public readonly int condition_value1;
	public readonly int condition_value2;
	public readonly int condition_value3;
	public readonly int desired_value;
	public readonly int unlock_achievement_id;		// 次に開放されるアチーブメントID
	public readonly int unlock_content_id;			// 次に開放されるコンテンツ
	public readonly string name;
	/// <summary>
	/// This field is not readonly because AfterSetup sets it to null once the JSON has been
	/// expanded.
	/// </summary>
	public string achievement_award_items;
	public readonly int time_zone_type;				// 日付のタイムゾーン種別
	public readonly string start_at;
	public readonly string end_at;
	public readonly int seq;						// 定型外描画順

	/// <summary>
	/// This list stays null until AfterSetup parses the award JSON, and it is not serialized.
	/// </summary>
	[NonSerialized]	public List<AwardItem> m_AwardItemList;

	// コンストラクタ
	public AchievementsData(){}

	// デシリアライズ 
	protected AchievementsData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor(this, info, context);
	}
		
	/// <summary>導出用</summary>
	public override void AfterSetup()
	{
		base.AfterSetup();
		// When the string is null, m_AwardItemList is left unassigned. JSON that is not a list
		// leaves m_AwardItemList as an empty list.
		if ( achievement_award_items != null )
		{
			List<AwardItem> awards = new List<AwardItem>();
			IList list = Json.Deserialize( achievement_award_items ) as IList;
			if ( list != null)
			{
				foreach (IDictionary dic in list)
				{
				    // A null entry or an entry that fails to parse returns early. In that case
				    // m_AwardItemList is not assigned and the JSON string is kept.
				    if ( dic == null ) return;
					AwardItem data;
				    if (!JsonHelper.FromJson(dic, out data)) return;
					awards.Add( data );
				}
			}
			m_AwardItemList = awards;
		}
		//クラスへの展開は一度のみで十分なので、もとのJSON文字列はnullを突っ込んでおく
		achievement_award_items = null;
	}
}
