/*
 * Models the sns_friend_awards table, where each row pairs a count of followed social accounts
 * with a JSON list of rewards. Each row's AfterSetup parses that JSON into AwardItem objects in
 * m_AwardItemList and then drops the raw string, and the manager's AfterSetup runs this for every
 * non-null row. The manager also gives the row count and a lookup by id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

[Serializable]
public class SnsFriendAwardsData : DataBase.DataBasis
{
	/// <summary>報酬の target_type（選手・アイテムは AwardItem.TargetType と同じ値）</summary>
	public enum AwardType
	{
		PLAYER = 1,				// 選手
		ITEM = 2,				// アイテム
		RETIRED_PLAYER = 3,		// OB 選手
		MONEY = 5,				// クラブマネー（アイテム名で表示）
		MEDAL = 6,				// メダル（アイテム名で表示）
	}

	public readonly int id;							// ID Sns付き
	public readonly int sns_friend_count;			// フォローボタンを押したsnsの件数
	public string sns_friend_award_items;			// フォローボタンを押したsnsの件数に対する報酬

	/// <summary>
	/// Not serialized; null until AfterSetup parses the award string, and left null if that string
	/// is null or parsing stops early.
	/// </summary>
	[NonSerialized]
	public List<AwardItem> m_AwardItemList;			// AwardItem

	//------------------------------------------------------------------
	//========================
	// コンストラクタ
	//========================
	//------------------------------------------------------------------
	private SnsFriendAwardsData()
	{
	}

	//------------------------------------------------------------------
	//========================
	// デシリアライズに使用
	//========================
	//------------------------------------------------------------------
	protected SnsFriendAwardsData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		base.AfterSetup();

		if (this.sns_friend_award_items != null)
		{
			List<AwardItem> resultList = new List<AwardItem>();

			// A JSON value that is not an array makes rootList null, which leaves an empty list.
			System.Collections.IList rootList = MiniJSON.Json.Deserialize(this.sns_friend_award_items) as System.Collections.IList;
			if (rootList != null)
			{
				foreach (System.Collections.IDictionary rootDic in rootList)
				{
					// A null entry or a failed conversion returns at once, so the list is not
					// stored and the raw string is kept.
					if (rootDic == null) { return; }
					AwardItem result;
					if(!JsonHelper.FromJson<AwardItem>(rootDic, out result)) { return; }
					resultList.Add( result );
				}
			}

			this.m_AwardItemList = resultList;
		}

		// Clearing the string makes a second AfterSetup call skip parsing and keep the list
		// already built.
		this.sns_friend_award_items = null;
	}
}

//#####################################################################################
//#####################################################################################

// マネージャークラス
public class SnsFriendAwardsDataManager : DataBase.ManagerBase<SnsFriendAwardsDataManager, SnsFriendAwardsData>
{
	//------------------------------------------------------------------
	//========================
	// コンストラクタ
	//========================
	//------------------------------------------------------------------
	public SnsFriendAwardsDataManager()
		: base("sns_friend_awards", 1, false, false, false)
	{
	}

	public override void AfterSetup()
	{
		base.AfterSetup();

		// Null rows are skipped; every other row parses its own award JSON.
		foreach (SnsFriendAwardsData d in AllData)
		{
			if(d != null)
			{
				d.AfterSetup();
			}
		}
	}



	//------------------------------------------------------------------
	//========================
	// レコード数を返す
	//------------------------
	// 引数なし
	//========================
	//------------------------------------------------------------------
	static public int GetSnsFriendAwardsDataCount()
	{
		// Counts all rows, whether or not their awards parsed.
		return DataBase.ManagerBase<SnsFriendAwardsDataManager, SnsFriendAwardsData>.AllData.Count;
	}

	//------------------------------------------------------------------
	//========================
	// idでSnsFriendAwardsDataを取得する
	//========================
	//------------------------------------------------------------------
	static public SnsFriendAwardsData GetSnsFriendAwardsDataId(int id)
	{
		foreach (SnsFriendAwardsData d in DataBase.ManagerBase<SnsFriendAwardsDataManager, SnsFriendAwardsData>.AllData)
		{
			if (d.id == id)
			{
				return d;
			}
		}

		// 見つからない
		return null;
	}
}
