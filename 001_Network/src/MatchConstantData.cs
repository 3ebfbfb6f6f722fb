/*
 * One named constant stored as text. AfterSetup caches it as a string, long, int and float, and
 * SetDummy sets the caches to "dummyValue" and zeros.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;
using System.Runtime.Serialization;

/// <summary>
/// このクラスの詳細はMarsTableDataManagerを参照してください
/// </summary>
[System.Serializable]
public class MatchConstantData : DataBase.DataBasis {
	public readonly string name;
	public readonly string value;

	// 変換後のキャッシュ

	[System.NonSerializedAttribute] public string	stringValue;
	/// <summary>
	/// These caches keep their previous value, 0 on a new row, when parsing fails.
	/// </summary>
	[System.NonSerializedAttribute] public int		intValue;
	[System.NonSerializedAttribute] public long		longValue;
	[System.NonSerializedAttribute] public float	floatValue;

	public MatchConstantData()
	{
		name = "dummy";
		value = "0";
	}

	protected MatchConstantData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		// 変換してみる
		stringValue = value;

		try
		{
			longValue = long.Parse(stringValue);
			// The checked cast throws for values that parse as long but fall outside int, such as
			// "3000000000". The exception is caught, so longValue is set and intValue stays
			// unchanged.
			intValue = checked((int)longValue);
		}
		catch(Exception)
		{
		}

		try
		{
			// Parsing uses the invariant culture, so "1.5" parses the same under any device
			// locale. Text such as "abc" fails both parses, and only stringValue is set.
			floatValue = float.Parse(stringValue, System.Globalization.CultureInfo.InvariantCulture);
		}
		catch(Exception)
		{
		}
	}

	public void SetDummy()
	{
		stringValue = "dummyValue";
		intValue = 0;
		longValue = 0;
		floatValue = 0;
	}
}
