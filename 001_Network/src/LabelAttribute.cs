using System;
using System.Reflection;

/// <summary>
/// ラベル属性.
/// </summary>
[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
public class LabelAttributeBase : Attribute
{
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="label">Label.</param>
	protected LabelAttributeBase(string label)
	{
		mLabel = label;
	}

	/// <summary>
	/// ラベルの取得.
	/// </summary>
	public string mLabel
	{
		get; private set;
	}

	/// <summary>
	/// 設定されたラベルの取得.
	/// </summary>
	/// <param name="value">取得対象.</param>
	public static string Get<T>(Enum value) where T: LabelAttributeBase
	{
		// A null enum gives null.
		if (value != null)
		{
			string tStringValue = value.ToString();
			FieldInfo tFieldInfo = value.GetType().GetField(tStringValue);
			Type tType = typeof(T);
			// A member lacking the attribute yields null here, so the next line throws.
			LabelAttributeBase tLabelAttribute = (LabelAttributeBase)Attribute.GetCustomAttribute(tFieldInfo, tType);
			return tLabelAttribute.mLabel;
		}
		return null;
	}
}

/// <summary>
/// ラベル属性.
/// </summary>
public class LabelAttribute : LabelAttributeBase
{
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="label">Label.</param>
	public LabelAttribute(string label) : base(label)
	{
	}
}

/// <summary>
/// ラベル属性拡張.
/// </summary>
public static class LabelAttributeExtensions
{
	/// <summary>
	/// Shortcut for LabelAttribute; the member must carry one.
	/// </summary>
	public static string GetLabel(this Enum value)
	{
		return LabelAttributeBase.Get<LabelAttribute>(value);
	}
}
