/// <summary>
/// ストアのプロモーションコード引き換えの通知
/// 引き換えがあったら立て、購入の復元を終えたら落とす
/// </summary>
public static class PromoCodeRedemptionReceiver
{
    /// <summary>
    /// Static and not persisted by this class, so it starts false in every run.
    /// </summary>
    private static bool s_isRedeemed = false;

    public static bool IsRedeemed
    {
        get { return s_isRedeemed; }
    }

    public static void SetRedeemed(bool redeemed)
    {
        s_isRedeemed = redeemed;
    }
}
