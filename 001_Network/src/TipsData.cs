/*
 * Holds one loading-screen tip read from serialized data: the deserialization constructor fills
 * the readonly fields through SerializeHelper, and the private constructor blocks direct
 * construction.
 */
using System;
using System.Runtime.Serialization;

/// <summary>
/// ロード画面のヒント（tips）。tips_type で画面ごとに分け、text_key の秘書メッセージを出す
/// </summary>
[Serializable]
public class TipsData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int tips_type;		// 0 = どの画面にも出す
	public readonly string text_key;

	private TipsData()
	{
	}

	protected TipsData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
