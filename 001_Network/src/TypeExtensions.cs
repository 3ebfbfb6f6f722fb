using System;

/// <summary>
/// Type の拡張
/// </summary>
public static class TypeExtensions
{
    /// <summary>
    /// Nullable&lt;T&gt; 型か
    /// </summary>
    public static bool IsNullable(this Type type)
    {
        return Nullable.GetUnderlyingType(type) != null;
    }
}
