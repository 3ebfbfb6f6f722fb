/*
 * Models the skill_texts table and builds its rows itself: MakeData reads id, name, seq and text
 * from CSV columns, turns backslash-n pairs into line breaks and keys each row by id. Lookups go
 * by id, and IndexToSkillID maps a position in seq order to an id through SortedAllDataToArray.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

[Serializable]
public class SkillTextsData : DataBase.DataBasis
{
	// コラム定義

	public readonly int id;
	public readonly string name;
	public readonly int seq;
	public readonly string text;

	//コンストラクタ 
	public SkillTextsData()	//仮免
	{	
		this.id=0; 
		this.seq=0; 
	}
	public SkillTextsData(int id, string name, int seq, string text)
	{	
		this.id=id; 
		this.name=name;
		this.seq=seq;
		this.text=text; 
	}
	protected SkillTextsData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}

//------------------------------------------------------------

public class SkillTextsDataManager : DataBase.ManagerBase<SkillTextsDataManager, SkillTextsData>
{
	public SkillTextsDataManager()
		: base("skill_texts", 1, false, false, true)
	{
	}

	public static SkillTextsData[] SortedAllDataToArray
	{
		get
		{
			SkillTextsData[] validArray = DataBase.ManagerBase<SkillTextsDataManager, SkillTextsData>.AllDataToArray;

			// Sorts by seq, then id, e.g. rows (seq 2, id 5), (seq 2, id 3), (seq 1, id 9) come
			// out as ids 9, 3, 5; the sort runs on every access of the property.
			System.Array.Sort(validArray,
				(SkillTextsData v1, SkillTextsData v2) =>
				{
					//seqが同じだったらidで
					if(v1.seq == v2.seq)
						return v1.id - v2.id;
					//昇順にならべる
					return v1.seq - v2.seq;
				});

			return validArray;
		}
	}

	// Setup時の、コラムマッピングのために必要
	override protected void MakeData(string[,] csv, int line, System.Collections.IDictionary columnDic, out string idnt, out SkillTextsData data)
	{
		// Without a column map both outputs are null.
		if (columnDic == null)
		{
			idnt = null;
			data = null;
		}
		else
		{
			int idxId = (int)columnDic["id"];
			int idxName = (int)columnDic["name"];
			int idxText = (int)columnDic["text"];
			int idxSeq = (int)columnDic["seq"];

			// Convert.ToInt32 throws on non-numeric text and gives 0 for a null cell.
			int id = System.Convert.ToInt32(csv[line, idxId]);
			int seq = System.Convert.ToInt32(csv[line, idxSeq]);
			string name = csv[line, idxName];
			string text = csv[line, idxText];

			// Rows are keyed by id, so rows that share a seq stay distinct.
			idnt = id.ToString();
			data = new SkillTextsData(id, name, seq, text.Replace("\\n", "\n"));
		}
	}

	//Idでスキルテキストを取得する
	static public SkillTextsData GetSkillTextsData(int id)
	{
		SkillTextsData[] array = DataBase.ManagerBase<SkillTextsDataManager, SkillTextsData>.AllDataToArray;
		// Scans the unsorted array up to Count; the first row with the id is returned, otherwise
		// null.
		for (int i = 0; i < DataBase.ManagerBase<SkillTextsDataManager, SkillTextsData>.Count; ++i)
		{
			if (array[i].id == id)
			{
				return array[i];
			}
		}

		return null;
	}

	//スキルテキストデータの数
	static public long GetSkillTextsCount()
	{
		return DataBase.ManagerBase<SkillTextsDataManager, SkillTextsData>.Count;
	}

	//Index指定からID指定に変換する
	static public int IndexToSkillID(int index)
	{
		//範囲内であれば
		if(index >= 0 && index < GetSkillTextsCount())
		{
			//ソートされた配列から取得する
			return SortedAllDataToArray[index].id;
		}

		// Indexes outside 0 to Count-1 give 0; inside, index 0 yields the id of the row with the
		// lowest seq.
		return 0;
	}

	//IDからスキルテキスト名を取得する
	static public string GetSkillName(int id)
	{
		SkillTextsData skillTexts = SkillTextsDataManager.GetSkillTextsData(id);

		// Null when no row has the id; GetSkillText below does the same for the text.
		return skillTexts != null ? skillTexts.name : null;
	}

	//IDからスキルテキストを取得する
	static public string GetSkillText(int id)
	{
		SkillTextsData skillTexts = SkillTextsDataManager.GetSkillTextsData(id);

		return skillTexts != null ? skillTexts.text : null;
	}


}
