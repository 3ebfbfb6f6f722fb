/*
 * One text_resources row, looked up by its string id. Unlike the other rows, it has a public
 * parameterless constructor.
 */
using System.Runtime.Serialization;

/// <summary>
/// 文言（text_resources）の 1 行。id がメッセージ ID
/// </summary>
[System.Serializable]
public class TextData : DataBase.DataBasis
{
	public readonly string id;
	public readonly string text;

	public TextData() {}

	protected TextData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
