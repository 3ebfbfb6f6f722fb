/*
 * An attribute that stores an int array on an enum field. Get<T> finds the field named by the
 * value's ToString, reads the T attribute from it by reflection and returns its array; a null
 * value gives null.
 */
using System;
using System.Reflection;

[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
public class IntArrayAttributeBase : Attribute
{
	protected IntArrayAttributeBase(Int32[] values)
	{
		mValues = values;
	}

	public int[] mValues
	{
		get; private set;
	}

	public static int[] Get<T>(Enum value) where T: IntArrayAttributeBase
	{
		if (value != null)
		{
			string tStringValue = value.ToString();
			FieldInfo tFieldInfo = value.GetType().GetField(tStringValue);
			Type tType = typeof(T);
			IntArrayAttributeBase tIntArrayAttribute = (IntArrayAttributeBase)Attribute.GetCustomAttribute(tFieldInfo, tType);
			return tIntArrayAttribute.mValues;
		}
		return null;
	}
}

public class IntArrayAttribute : IntArrayAttributeBase
{
	public IntArrayAttribute(Int32[] values) : base(values)
	{
	}
}
