/// <summary>
/// 共通メニューのヘッダーボタン（MenuCommon.e_HeaderButtonの並び、0番は戻るボタン）
/// </summary>
public enum HEADER_BUTTON
{
    BACK_BUTTON = 0,
    EMBLEM,
    COIN_BUTTON,
    ICCOIN_BUTTON,
    CHAT,
    /// <summary>
    /// NUM counts the buttons and can serve as an array size.
    /// </summary>
    NUM
}
