public enum ShopItemCategoryId
{
    /// <summary>
    /// Values are set explicitly and do not follow declaration order. BFB_COIN is listed first but
    /// has the largest value, 102.
    /// </summary>
    BFB_COIN = 102,
    /// <summary>
    /// アイテム
    /// </summary>
    ITEM = 1,
    /// <summary>
    /// アバターセット
    /// </summary>
    AVATAR_SET = 3,
    /// <summary>
    /// 称号
    /// </summary>
    EMBLEM = 6,
    /// <summary>
    /// 精神力交換
    /// </summary>
    SPIRIT_EXCHANGE = 7,
};
