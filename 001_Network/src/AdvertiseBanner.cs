/*
 * Turns one carousel banner into a swipe-and-tap control. Drag events measure horizontal travel
 * and, past e_ScrollDistance, report a left or right scroll to the owner through callbacks. A tap
 * that is not part of a drag or scroll resets the owner's timer and then acts on the banner type
 * set by SetBannerType: it opens a URL, changes to a named scene unless that scene is locked, or
 * stores an id in GameStateManager before moving to the scout or shop scene. The owner must
 * register the callbacks and call SetBannerType before taps do anything useful.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class AdvertiseBanner : MonoBehaviour
                                , IBeginDragHandler
                                , IDragHandler
                                , IEndDragHandler
                                , IPointerClickHandler
{
    /// <summary>
    /// True from OnBeginDrag until OnEndDrag; OnPointerClick ignores taps while it is set.
    /// </summary>
    [NonSerialized]
    public bool m_IsDragging;

    /// <summary>
    /// Set when a swipe starts a scroll and cleared only by Awake or SetIsScrolling(false), so taps
    /// stay blocked until the owner clears it.
    /// </summary>
    [NonSerialized]
    public bool m_IsScrolling;

    /// <summary>
    /// The drag start point with y forced to 0, so only horizontal travel counts toward a swipe.
    /// </summary>
    private Vector2 m_dragStartPosition;
    private AdvertiseBannerManager.CallbackScrollStart m_callbackScrollStart;
    private AdvertiseBannerManager.CallbackIsDragging m_callbackIsDragging;
    private AdvertiseBannerManager.CallbackResetBannerTimer m_callbackResetBannerTimer;

    /// <summary>
    /// Picks which of the next three values a tap uses: m_url for WEB_URL, m_sceneName for SCENE,
    /// and m_target_value for the scout and shop types.
    /// </summary>
    private AdvertiseBannerManager.EBANNER_TYPE m_type;
    private string m_url;
    private string m_sceneName;
    private int m_target_value;



    /// <summary>
    /// Minimum horizontal travel, in PointerEventData screen-position units, for a drag to count as
    /// a swipe.
    /// </summary>
    public float e_ScrollDistance = 50.0f;

    public void Awake()
    {
        m_IsDragging = false;
        m_IsScrolling = false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        m_IsDragging = true;

        // Each callback is checked for null, so a banner with no registered callbacks still tracks
        // its own flags.
        if (m_callbackIsDragging != null)
        {
            m_callbackIsDragging(true);
        }

        m_dragStartPosition = eventData.position;
        m_dragStartPosition.y = 0;

    }
    public void OnDrag(PointerEventData eventData)
    {

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        m_IsDragging = false;

        if (m_callbackIsDragging != null)
        {
            m_callbackIsDragging(false);
        }


        Vector2 dragEndPosition = eventData.position;
        dragEndPosition.y = 0;

        // Both y values are 0, so this is the horizontal distance; for example, start x 300 and
        // end x 240 give 60, which passes the default threshold of 50.
        var distance = Vector2.Distance(m_dragStartPosition, dragEndPosition);
        var absDistance = Math.Abs(distance);
        if (absDistance >= e_ScrollDistance)
        {
            var diff = dragEndPosition.x - m_dragStartPosition.x;
            // A negative diff is a leftward swipe and passes true; in the example above diff is
            // -60. A rightward swipe passes false.
            if (diff <= 0)
            {
                //左
                if (m_callbackScrollStart != null)
                {
                    // m_IsScrolling is set only when a scroll callback exists to start the scroll.
                    m_callbackScrollStart(true);
                    
                    // めんどくさいので流用させてもらう
                    // こっちフラグ処理はBannerManagerの奴と別
                    m_IsScrolling = true;
                }

            }
            else
            {
                //右
                if (m_callbackScrollStart != null)
                {
                    m_callbackScrollStart(false);
                    m_IsScrolling = true;
                }
            }
        }
    }

    public void OnPointerClick( PointerEventData eventData )
    {
        if( m_IsScrolling ) { return; }
        if( m_IsDragging ) { return; }

        // The timer reset runs before the switch, so it happens for every tap that gets past the
        // guards, including NONE banners and scene taps that are then refused as locked.
        if (m_callbackResetBannerTimer != null)
        {
            m_callbackResetBannerTimer();
        }


        switch (m_type)
        {
            case AdvertiseBannerManager.EBANNER_TYPE.NONE:
                break;

            case AdvertiseBannerManager.EBANNER_TYPE.WEB_URL:
                Application.OpenURL(m_url);
                break;

            case AdvertiseBannerManager.EBANNER_TYPE.SCENE:

                // A name the SceneChanger does not recognise gives INVALID, and the tap does
                // nothing more.
                SceneChanger.SceneName index = SceneChanger.Instance.SceneNameIndexOf(m_sceneName);
                if (index == SceneChanger.SceneName.INVALID)
                {
                    return;
                }
                // 留学がロックされている場合は移動しない
                else if (index == SceneChanger.SceneName.STUDY_ABROAD && BelleVoUtility.IsLockedAbroad())
                {
                    return;
                }
                // 杯がロックされている場合は移動しない
                else if (index == SceneChanger.SceneName.CUP && BelleVoUtility.IsLockedCup())
                {
                    return;
                }
                // 大会がロックされている場合は移動しない
                else if (index == SceneChanger.SceneName.UNION_CUP_TOP_MENU && BelleVoUtility.IsLockedUnion())
                {
                    return;
                }
                // 対抗戦がロックされている場合は移動しない
                else if (index == SceneChanger.SceneName.UNION && BelleVoUtility.IsLockedUnion())
                {
                    return;
                }

                SceneChanger.Instance.SceneChange(index, true);
                break;

            case AdvertiseBannerManager.EBANNER_TYPE.SCOUT_TOP:
            case AdvertiseBannerManager.EBANNER_TYPE.SCOUT_MENU:
                SceneChangeScout(m_type, m_target_value);
                break;

            case AdvertiseBannerManager.EBANNER_TYPE.SHOP_BFBPOINT:
            case AdvertiseBannerManager.EBANNER_TYPE.SHOP_ITEM:
            case AdvertiseBannerManager.EBANNER_TYPE.SHOP_UNIFORM:
            case AdvertiseBannerManager.EBANNER_TYPE.SHOP_EMBLEM:
                SceneChangeShop(m_type, m_target_value);
                break;

        }
    
    }
    /// <summary>
    /// Scoutタグ解放
    /// </summary>
    /// <param name="type"></param>
    /// <param name="target_value"></param>
    private void SceneChangeScout(AdvertiseBannerManager.EBANNER_TYPE type, int target_value)
    {
        // SCOUT_TOP stores the value as mGachaScrollScheduleId and SCOUT_MENU stores it as
        // mGachaJumpScheduleId; any other type returns before the scene change.
        switch (type)
        {
            case AdvertiseBannerManager.EBANNER_TYPE.SCOUT_TOP:

                GameStateManager.mGachaScrollScheduleId = target_value;
                break;

            case AdvertiseBannerManager.EBANNER_TYPE.SCOUT_MENU:

                GameStateManager.mGachaJumpScheduleId = target_value;
                break;

            default:
                return;
                
        }

        SceneChanger.Instance.SceneChange(SceneChanger.SceneName.SCOUT, true);
    }

    /// <summary>
    /// Shopタグ解放
    /// </summary>
    /// <param name="type"></param>
    /// <param name="target_value"></param>
    private void SceneChangeShop(AdvertiseBannerManager.EBANNER_TYPE type, int target_value)
    {

        // Maps each shop banner type to an ItemShopDialog draw type; an unmatched type returns, so
        // neither mShopItemId nor the scene is touched.
        switch (type)
        {
            case AdvertiseBannerManager.EBANNER_TYPE.SHOP_BFBPOINT:
                GameStateManager.mShopDrawType = ItemShopDialog.DrawType.BELLEVO_POINT;
                break;

            case AdvertiseBannerManager.EBANNER_TYPE.SHOP_ITEM:
                GameStateManager.mShopDrawType = ItemShopDialog.DrawType.ITEM;
                break;

            case AdvertiseBannerManager.EBANNER_TYPE.SHOP_UNIFORM:
                GameStateManager.mShopDrawType = ItemShopDialog.DrawType.UNIFORM;
                break;

            case AdvertiseBannerManager.EBANNER_TYPE.SHOP_EMBLEM:
                GameStateManager.mShopDrawType = ItemShopDialog.DrawType.EMBLEM;
                break;

            default:
                return;
                
        }

        GameStateManager.mShopItemId = target_value;
        SceneChanger.Instance.SceneChange(SceneChanger.SceneName.ITEM_SHOP, true);
    }

    /// <summary>
    /// The owner registers these callbacks; any left unset is skipped where it would be called.
    /// </summary>
    public void SetScrollStartCallback(AdvertiseBannerManager.CallbackScrollStart callback)
    {
        m_callbackScrollStart = callback;
    }

    public void SetIsDraggingCallback(AdvertiseBannerManager.CallbackIsDragging callback)
    {
        m_callbackIsDragging = callback;
    }
    public void SetResetBannerTimerCallback(AdvertiseBannerManager.CallbackResetBannerTimer callback)
    {
        m_callbackResetBannerTimer = callback;
    }


    /// <summary>
    /// カルーセルアニメーション終了と同時に即座に操作可能にするための調整用
    /// </summary>
    public void SetIsScrolling( bool flg )
    {
        m_IsScrolling = flg;
    }

    /// <summary>
    /// Stores all four values as given; OnPointerClick reads only the one that matches type.
    /// </summary>
    public void SetBannerType(AdvertiseBannerManager.EBANNER_TYPE type, string url, string scene_name, int target_value)
    {
        m_type = type;
        m_url = url;
        m_sceneName = scene_name;
        m_target_value = target_value;
    }
}
