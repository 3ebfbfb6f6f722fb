using System;

/// <summary>
/// 共通定義
/// </summary>
public static class CommonDefine
{
    /// <summary>
    /// WebビューURLのホスト名の前に付ける接頭辞（無し）
    /// </summary>
    public static readonly string URL_PREFIX = "";

    /// <summary>
    /// 経過時間がこれ以上戻ったら時間エラーとする
    /// </summary>
    public static readonly TimeSpan TIME_ERROR_TIME = TimeSpan.FromSeconds(1);
}
