/*
 * One NG word row: the word, and whether it must match a whole word (1) or any substring (2).
 */
using System;
using System.Runtime.Serialization;
using DataBase;

[Serializable]
public class NgWordData : DataBasis
{
	public enum NgCheckType
	{
		PERFECT_MATCHING = 1,   // 完全一致
		PARTIAL_MATCH = 2,  // 部分一致
	}

	public readonly string word;
	public readonly int ng_check_type;

	private NgWordData() { }
	protected NgWordData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
