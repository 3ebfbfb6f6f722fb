/*
 * One nickname row holding an id, display text and an icon type, filled through SerializeHelper.
 */
using System;
using System.Runtime.Serialization;
using DataBase;

[Serializable]
public class NickNameData : DataBasis
{
	public readonly int id;
	public readonly string text;
	public readonly int icon_type;

	public NickNameData()
	{

	}
	protected NickNameData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
}
