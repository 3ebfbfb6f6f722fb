using System;
using UnityEngine;

/// <summary>
/// enum拡張.
/// </summary>
public static class TestAnimNameAttributeExtensions
{

    /// <summary>
    /// 種類の取得
    /// </summary>
	public static string GetTestAnimName( this Enum value )
    {
		// Returns the TestAnimNameAttribute label attached to the enum value.
		return LabelAttributeBase.Get< TestAnimNameAttribute >( value );
    }

}
