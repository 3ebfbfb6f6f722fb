/*
 * Content items for help pages, each one a text, an image or a spacer, tied to one help menu
 * through help_menu_id. The manager gathers the items for a given menu id.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class HelpTextData : DataBase.DataBasis
{
	#region TYPE
	/// <summary>
	/// Implicit numbering makes NONE 0, TEXT 1, IMAGE 2 and SPACE 3, and the type field defaults to
	/// NONE.
	/// </summary>
	public enum TYPE
	{
		NONE = 0,
		TEXT,
		IMAGE,
		SPACE,
	}
	#endregion TYPE

	#region member
	/** ID */
	public readonly int id = 0;
	/** ヘルプID */
	public readonly int help_menu_id = 0;
	/** 文章種類 */
	public readonly HelpTextData.TYPE type = HelpTextData.TYPE.NONE;
	/** 文章 */
	public readonly string text = null;
	/** 画像 */
	public readonly string image = null;
	/** アセットバンドル番号 */
	public readonly int assetbundle_no = 0;
	/** スペース */
	public readonly int space = 0;
	#endregion member


	private HelpTextData()
	{
	}

	protected HelpTextData(SerializationInfo info, StreamingContext context) {
		// デシリアライズ
		SerializeHelper.Constructor(this, info, context);
	}
}

public class HelpTextDataManager
	: DataBase.ManagerBase<HelpTextDataManager, HelpTextData>
{
	public HelpTextDataManager()
		: base("help_texts", 1, false, false, true)
	{
	}
	
	/// <summary>
	/// Collects the items whose help_menu_id equals _id in stored order, without sorting. A menu id
	/// with no items gives an empty array.
	/// </summary>
	public static HelpTextData[] GetHelpTextDataList(int _id)
	{
		List<HelpTextData> list = new List<HelpTextData>();
		
		foreach (HelpTextData data in HelpTextDataManager.AllData) {
			if (data.help_menu_id == _id) {
				list.Add(data);
			}
		}
		
		return list.ToArray();
	}
}
