/// <summary>
/// 広告バナー (AdvertiseBanner) の種類とコールバック
/// </summary>
public class AdvertiseBannerManager
{
    /// <summary>バナーを押した時の飛び先</summary>
    public enum EBANNER_TYPE
    {
        /// <summary>
        /// NONE is 0, so a default value means no destination; the rest count up from 1 in
        /// declaration order, so inserting one shifts later values.
        /// </summary>
        NONE = 0,
        WEB_URL,
        SCENE,
        SCOUT_TOP,
        SCOUT_MENU,
        SHOP_BFBPOINT,
        SHOP_ITEM,
        SHOP_UNIFORM,
        SHOP_EMBLEM,
    }

    public delegate void CallbackScrollStart(bool is_next);
    public delegate void CallbackIsDragging(bool is_dragging);
    public delegate void CallbackResetBannerTimer();
}
