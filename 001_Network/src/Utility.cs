/*
 * Collects small shared helpers: text formatting that forwards to TextFormatter, component lookup,
 * the device UUID, a reflection dump of public fields and a seeded xorshift generator. Only
 * XorShift keeps state, and its single static state is shared by every caller.
 */
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// 共通ユーティリティ
/// </summary>
public static class Utility
{
    /// <summary>
    /// テキストの書式埋め込み（TextFormatterと同じ）
    /// </summary>
    public static string Format(string format, params object[] args)
    {
        return TextFormatter.Format(format, args);
    }

    /// <summary>
    /// テキストの書式埋め込み（TextFormatterと同じ）
    /// </summary>
    public static string SetText(string format, params object[] args)
    {
        return TextFormatter.Format(format, args);
    }

    /// <summary>
    /// オブジェクト自身か子（非アクティブも含む）のコンポーネント
    /// </summary>
    public static T FindComponent<T>(GameObject obj) where T : Component
    {
        if (obj == null)
        {
            return null;
        }
        // Passing true includes inactive objects, and the object itself is checked before its
        // children.
        return obj.GetComponentInChildren<T>(true);
    }

    /// <summary>
    /// 端末のUUID
    /// </summary>
    public static string GetUUID()
    {
        return UUIDUtility.Get();
    }

    /// <summary>
    /// 公開フィールドを「型名{ 名前=値, ... }」の文字列にする
    /// </summary>
    public static string ObjectToString(object obj)
    {
        if (obj == null)
        {
            return "null";
        }
        StringBuilder builder = new StringBuilder(obj.GetType().Name).Append("{ ");
        bool first = true;
        // Only public instance fields are listed; for a class P with a=1 and b="x", the result is
        // P{ a=1, b=x }, and a null field value prints as nothing after the =.
        foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (!first)
            {
                builder.Append(", ");
            }
            first = false;
            builder.Append(field.Name).Append('=').Append(field.GetValue(obj));
        }
        return builder.Append(" }").ToString();
    }

    /// <summary>
    /// 種から同じ並びを出す乱数（xorshift 32bit）
    /// </summary>
    public static class XorShift
    {
        private static uint s_state;

        public static uint Seed
        {
            get { return s_state; }
            set { s_state = value; }
        }

        public static uint Next()
        {
            // Each call shifts by 13, 17 and 5 and keeps the result as the next state, so the same
            // seed always replays the same sequence.
            s_state ^= s_state << 13;
            s_state ^= s_state >> 17;
            s_state ^= s_state << 5;
            return s_state;
        }
    }
}
