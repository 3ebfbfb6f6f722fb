using System;

namespace Network
{
	/// <summary>
	/// A string kept with an enum member, read back with GetStringValue().
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class StringValueAttribute : Attribute
	{
		public string Value { get; private set; }

		public StringValueAttribute(string value)
		{
			Value = value;
		}
	}
}

public static class StringValueExtension
{
	/// <summary>
	/// The StringValue of an enum member, or null when it has none.
	/// </summary>
	public static string GetStringValue(this Enum value)
	{
		var field = value.GetType().GetField(value.ToString());
		if (field == null)
			return null;
		var attr = (Network.StringValueAttribute)Attribute.GetCustomAttribute(field, typeof(Network.StringValueAttribute));
		return attr != null ? attr.Value : null;
	}
}
