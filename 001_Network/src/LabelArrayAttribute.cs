/*
 * An attribute that stores a string array on an enum field, with Get<T> reading it back. The enum
 * value's ToString name locates its field by reflection, the attribute of type T is read from that
 * field, and its array is returned. A null enum returns null.
 */
using System;
using System.Reflection;

[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
public class LabelArrayAttributeBase : Attribute
{
	protected LabelArrayAttributeBase(string[] values)
	{
		mValues = values;
	}

	/// <summary>
	/// 設定された値の取得.
	/// </summary>
	public string[] mValues
	{
		get; private set;
	}

	/// <summary>
	/// 設定された値の取得.
	/// </summary>
	/// <param name="value">取得対象.</param>
	public static string[] Get<T>(Enum value) where T: LabelArrayAttributeBase
	{
		if (value != null)
		{
			string tStringValue = value.ToString();
			FieldInfo tFieldInfo = value.GetType().GetField(tStringValue);
			Type tType = typeof(T);
			LabelArrayAttributeBase tLabelArrayAttribute = (LabelArrayAttributeBase)Attribute.GetCustomAttribute(tFieldInfo, tType);
			return tLabelArrayAttribute.mValues;
		}
		return null;
	}
}

public class LabelArrayAttribute : LabelArrayAttributeBase
{
	public LabelArrayAttribute(string[] values) : base(values)
	{
	}
}
