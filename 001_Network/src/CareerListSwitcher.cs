/*
 * Runs the career screen's tabbed scroll lists: it shows one content list per tab and list type,
 * animates switching between them, and grows thumbnail panels to reveal a cloned detail panel.
 * Callers set callbacks first, then call SwitchTab or SwitchList. setActiveTabAndList picks the
 * matching content, rebuilds it and starts one of the open, insert, tab or list transition
 * coroutines. While an animation runs, an invisible TutorialManager mask is held on and scroll
 * callbacks are skipped. m_expandedPanels holds the open detail panels, and the scroll listener,
 * JointDetailPanel and ClearDetailPanel all read it. In content hold mode, SwitchList only stores
 * its contents, which a waiting difficulty transition then shows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CareerListSwitcher : MonoBehaviour
{
    /// <summary>
    /// How long a thumbnail panel takes to grow or shrink in expandPanel; exp_time grows by
    /// deltaTime / 0.4, so at 60 fps it takes about 24 frames.
    /// </summary>
    public static   readonly    float   EXPAND_DURATION                 = 0.4f;
    public static   readonly    float   TRANSITION_DURATION_TAB         = 0.4f;
    public static   readonly    float   TRANSITION_DURATION_LIST        = 0.4f;
    /// <summary>
    /// Used for both the collapse and the regrow steps of startDifficultyTransition, so a
    /// difficulty switch takes about 0.4 s of animation.
    /// </summary>
    private static  readonly    float   TRANSITION_DURATION_DIFFICULTY  = 0.2f;

    private static  readonly    float   TRANSITION_DURATION_SCROLL      = 0.5f;

    /// <summary>
    /// The per-item enter wipe length, used by both startOpenTransition and the per-item reveal in
    /// startInsertTransition.
    /// </summary>
    private static  readonly    float   TRANSITION_DURATION_INSERT      = 0.4f;
    private static  readonly    float   TRANSITION_INSERT_1ST_WAIT      = 0.4f;
    /// <summary>
    /// Added to EXPAND_DURATION before the second insert callback, giving a 0.8 s pause so a detail
    /// panel opened by the first callback can finish growing.
    /// </summary>
    private static  readonly    float   TRANSITION_INSERT_2ND_WAIT      = 0.4f;

    /// <summary>
    /// 0.4 × 0.6 = 0.24 s, so the arrow finishes appearing before the 0.4 s panel expansion ends.
    /// </summary>
    private static  readonly    float   EXPAND_ARROW_ENTER_DURATION     = EXPAND_DURATION * 0.6f;
    /// <summary>
    /// 0.4 × 0.2 = 0.08 s, so the arrow disappears early in the shrink.
    /// </summary>
    private static  readonly    float   EXPAND_ARROW_EXIT_DURATION      = EXPAND_DURATION * 0.2f;

    /// <summary>
    /// Added to the arrow's x after it is moved left by the full width of the expanded panel, which
    /// keeps it just inside the scroll view.
    /// </summary>
    private static  readonly    float   EXPAND_ARROW_OFFSET_POSX        = 2f;
    /// <summary>
    /// Taken off the detail panel's expanded height to give the arrow's height, e.g. 300 − 10 =
    /// 290.
    /// </summary>
    private static  readonly    float   EXPAND_ARROW_OFFSET_SIZEY       = 10f;


    // inspectors ======================================================================

    public ListSwitchDesc[]         eListSwitchDesc             = new ListSwitchDesc[]{};
    /// <summary>
    /// Its content is reassigned by getActiveScrollList, and its onValueChanged is hooked in Awake.
    /// Transitions switch its movementType between Clamped and Elastic.
    /// </summary>
    public     ScrollRect           eScrollRect                 = null;
    public     Image[]              eScrollArrows               = new Image[]{};
    /// <summary>
    /// A template only. Awake hides it, and JointDetailPanel clones it into each expanded panel.
    /// </summary>
    public     RectTransform        eExpandPanelArrow           = null;
    public     Button               eSpecialAreaLockButton      = null;
    /// <summary>
    /// A template that StartTutorialStep clones onto the target button.
    /// </summary>
    public     RectTransform        eTutorialCursor             = null;
    // new badge
    public     Image                eNewBadgeWorldTour          = null;
    public     Image                eNewBadgeSpecialArea        = null;


    /// <summary>
    /// One entry per tab and list type pair. getActiveScrollList, JointDetailPanel,
    /// findTabModeAndListType and startInsertTransition look entries up by that pair or by
    /// eScrollContent, so each pair and each content should appear once.
    /// </summary>
    [System.Serializable]
    public class ListSwitchDesc
    {
        public TabMode          eTabMode;
        public ListType         eListType;
        /// <summary>
        /// Shown for every entry of the active tab, whatever its list type.
        /// </summary>
        public Image            eTabImage           = null;
        /// <summary>
        /// Must carry a DynamicScrollList component, which is read back with GetComponent when this
        /// list becomes active.
        /// </summary>
        public RectTransform    eScrollContent      = null;
        /// <summary>
        /// A hidden template with a CareerDetailPanel. Its eExpandedSize and eOriginalSize drive
        /// the expand animation and the insert scroll step.
        /// </summary>
        public RectTransform    eDetailPanel        = null;
    }


    // hand variables ======================================================================

    private TabMode                                     m_currTabMode               = TabMode.INVALID;
    /// <summary>
    /// Records the tab of the last switch that came with contents. setActiveTabAndList compares the
    /// old value with the new one to decide whether a tab transition plays.
    /// </summary>
    private TabMode                                     m_switchedTabMode           = TabMode.INVALID;
    private ListType                                    m_currListType              = ListType.INVALID;

    /// <summary>
    /// Thumbnail panels whose detail panel is open. A panel is appended only when its expand
    /// animation ends, and removed when its shrink ends. Only First is ever read.
    /// </summary>
    private LinkedList<RectTransform>                   m_expandedPanels            = new LinkedList<RectTransform>();

    private Action                                      m_onClickWorldTourTabCallback   = null;
    private Action                                      m_onClickSpecialAreaCallback    = null;
    /// <summary>
    /// Receives the clicked tab and a continuation. The tab switch in OnClickTab happens only when
    /// the listener calls that continuation.
    /// </summary>
    private Action<TabMode, Action>                     m_onPrevSwitchTabCallback       = null;
    private Action<bool>                                m_onClickLockButtonCallback     = null;
    private Action<RectTransform, TabMode, ListType, bool>  m_onOpenDetailPanelCallback = null;
    private OnCloseDetailPanelCallback                  m_onCloseDetailPanelCallback    = null;
    private Action<LinkedList<RectTransform>, ScrollRect> m_onScrollCallback            = null;
    private Action<LinkedList<RectTransform>, ScrollRect,
                   TabMode, ListType>                   m_onSwitchList                  = null;
    /// <summary>
    /// Called with the item, true when it has been revealed, and with false plus a completion
    /// action later in startInsertTransition. In that second call the sequence waits until the
    /// listener calls the action.
    /// </summary>
    private Action<GameObject, bool, Action>            m_onInsertPanelCallback         = null;
    private Action<LinkedList<RectTransform>, ScrollRect>m_onInsertPanelEndCallback     = null;
    /// <summary>
    /// Set by ContentHoldMode and cleared in startDifficultyTransition. While true, SwitchList
    /// stores its contents in m_holdContents and does nothing else.
    /// </summary>
    private bool                                        m_isContentHoldMode             = false;
    private List<AreaObject.AreaParam>                  m_holdContents                  = null;
    private TutorialStep                                m_tutorialStep                  = TutorialStep.NONE;

    private Difficulty                                  m_currDifficulty;
    /// <summary>
    /// The list last built with contents. The scroll listener, expandPanel's Slide calls and the
    /// transitions use it as the outgoing list.
    /// </summary>
    private DynamicScrollList                           m_currScrollList            = null;


    // functions ======================================================================

    public enum TabMode
    {
        /// <summary>
        /// The numeric values matter: OnClickTab receives a tab index that toTabMode casts
        /// directly, so 0 is world tour and 1 is special area.
        /// </summary>
        WORLDTOUR   = 0,
        SPECIALAREA,

        /// <summary>
        /// Used as the upper bound in toTabMode(int); values at or above it are rejected.
        /// </summary>
        COUNT,
        INVALID     = -1
    }

    public enum ListType
    {
        AREA        = 0,
        LEAGUE      = 1,

        COUNT,
        INVALID     = -1
    }

    /// <summary>
    /// Only EASY is named. SwitchDifficultyList casts any non-negative diff_id − 1 to this type, so
    /// other values may be returned unnamed.
    /// </summary>
    public enum Difficulty
    {
        EASY        = 0,

        INVALID     = -1
    }

    public enum TutorialStep
    {
        NONE        = 0,
        STEP_1      = 1,
        STEP_2      = 2,
        STEP_3      = 3
    }


    /// <summary>
    /// retain_left_panel is true when a panel closes only because another one is opening, or when
    /// the special area league list is shown. The listener decides what that means for the
    /// left-side panel.
    /// </summary>
    public delegate void OnCloseDetailPanelCallback( RectTransform expanded_trans, TabMode tab_mode, ListType list_type, bool close_immediately, bool retain_left_panel );

    /// <summary>
    /// Every inspector reference used here must be assigned, because each one is dereferenced
    /// without a null check.
    /// </summary>
    private void Awake()
    {
        foreach ( ListSwitchDesc dto in eListSwitchDesc )
        {
            dto.eTabImage.gameObject.SetActive( false );            // タブ表示の切り替え
            dto.eDetailPanel.gameObject.SetActive( false );         // 詳細パネルを無効化しておく
        }

        eExpandPanelArrow.gameObject.SetActive( false );          // サムネ詳細パネル用矢印
        eTutorialCursor.gameObject.SetActive( false );

        // スクロール位置の onValueChanged に、サムネ詳細パネルをビューの外に出さない処理を仕掛ける
        eScrollRect.onValueChanged.AddListener((a) => {
            // サムネ詳細パネルをビューの外に出さない処理
            alignExpandedPanelOutOfRect();

            // The scroll callback gets the current item list only when no mask is set, so
            // scrolling caused by the module's own animations does not reach the listener.
            if ( !isMask && m_currScrollList != null && m_onScrollCallback != null )    // マスク中は処理しない
            {
                m_onScrollCallback( m_currScrollList.ScrollItemList, eScrollRect );
            }
        });

        // New Badge
        InitNewBadge();

        // Lock button
        eSpecialAreaLockButton.gameObject.SetActive(false);
    }

    // 指定エリアタイプ
    public void     SwitchTab( CareerAreaSelect.AreaType area_type )
    {
        // Area types other than NORMAL and EVENT map to INVALID and are ignored.
        TabMode me = toTabMode( area_type );
        if ( me == TabMode.INVALID ) return;

        // Passes no contents, so this only shows the tab's area content and clears detail panels.
        // No list is rebuilt and no transition starts.
        setActiveTabAndList( me, ListType.AREA );
    }

    // リスト切り替え
    public void SwitchList( CareerAreaSelect.Type type, List<AreaObject.AreaParam> contents = null, int start_item_no = -1, bool is_insert = false, List<int> insert_order_list = null)
    {
        // In hold mode the contents are stored for startDifficultyTransition, even when null, and
        // type and the other arguments are dropped.
        if ( m_isContentHoldMode )
        {
            m_holdContents = contents;
            return;
        }

        ListType me = toListType( type );
        if ( me == ListType.INVALID ) return;

        // Keeps the current tab; only the list type changes. With contents == null this just
        // toggles visibility, because setActiveTabAndList rebuilds only when contents are given.
        setActiveTabAndList( m_currTabMode, me, contents, start_item_no, is_insert, insert_order_list );
    }

    public void DisplaySpecialAreaLockButtonOnly()
    {
        // Hiding child 0 is the state isSpecialAreaInvalid reads: the button stays visible, but
        // the property now reports true.
        this.eSpecialAreaLockButton.gameObject.SetActive(true);
        this.eSpecialAreaLockButton.transform.GetChild(0).gameObject.SetActive(false);
    }

    // 現在表示しているリストの最初のアイテム RectTransform を取得
    public RectTransform CurrentScrollListFirstItem
    {
        get
        {
            // Null when no list has been built yet or the built list is empty.
            if ( m_currScrollList == null || m_currScrollList.ScrollItemList == null ) return null;
            if ( m_currScrollList.ScrollItemList.Count == 0 ) return null;
            return m_currScrollList.ScrollItemList.First.Value;
        }
    }


    // -----------------------------------------------------------------------------

    public void SetOnClickTabCallback( Action world_tour_callback, Action special_area_callback, Action<bool> onClickLockButtonCallback = null, bool is_sp_locked = false)
    {
        // Delegates are combined with +=, so calling any of these setters twice makes each
        // listener run twice.
        m_onClickWorldTourTabCallback += world_tour_callback;
        m_onClickSpecialAreaCallback  += special_area_callback;

        m_onClickLockButtonCallback   += onClickLockButtonCallback;
        // The lock button's visibility is set only when a lock callback is supplied; otherwise it
        // stays as Awake left it (hidden).
        if(onClickLockButtonCallback != null)
        {
            this.eSpecialAreaLockButton.gameObject.SetActive(is_sp_locked);

            // If child 0 is already inactive, the button is forced visible even when is_sp_locked
            // is false.
            if(this.isSpecialAreaInvalid)
            {
                this.DisplaySpecialAreaLockButtonOnly();
            }
        }
    }

    public void SetOnPrevSwitchTabCallback( Action<TabMode, Action> callback )
    {
        m_onPrevSwitchTabCallback += callback;
    }

    public void SetOnOpenCloseDetailPanel( Action< RectTransform, TabMode, ListType, bool> open_callback, OnCloseDetailPanelCallback close_callback )
    {
        m_onOpenDetailPanelCallback     += open_callback;
        m_onCloseDetailPanelCallback    += close_callback;
    }

    public void SetOnScrollCallback( Action<LinkedList<RectTransform>, ScrollRect> scroll_callback )
    {
        m_onScrollCallback += scroll_callback;
    }

    public void SetOnSwitchListCallback( Action<LinkedList<RectTransform>, ScrollRect, TabMode, ListType> switch_callack )
    {
        m_onSwitchList += switch_callack;
    }

    public void SetOnInsertPanelCallback( Action<GameObject, bool, Action> insert_callback )
    {
        m_onInsertPanelCallback += insert_callback;
    }

    public void SetOnInsertPanelEndCallback( Action<LinkedList<RectTransform>, ScrollRect> insert_end_callback )
    {
        m_onInsertPanelEndCallback += insert_end_callback;
    }

    // 詳細パネルをくっつける
    public CareerDetailPanel JointDetailPanel( RectTransform expand_trans, RectTransform parent_trans )
    {
        // Returns null, and opens nothing, when an argument is null, no detail template matches
        // the current tab and list, or the clone lacks a CareerDetailPanel.
        if ( expand_trans == null || parent_trans == null ) return null;

        // 適した詳細パネル
        RectTransform src_trans = null;
        foreach ( ListSwitchDesc dto in eListSwitchDesc )
        {
            if ( m_currTabMode == dto.eTabMode && m_currListType == dto.eListType )
            {
                src_trans = dto.eDetailPanel;
                break;
            }
        }

        if ( src_trans == null ) return null;   // 詳細パネルを開かない条件にしておく

        // クローンを作る
        RectTransform       new_trans   = Instantiate( src_trans );
        CareerDetailPanel   cdp         = new_trans.GetComponent<CareerDetailPanel>();
        if ( cdp == null ) return null;

        // worldPositionStays is false, so the clone keeps its template's local layout inside
        // parent_trans instead of its world position.
        new_trans.SetParent( parent_trans, false );
        new_trans.gameObject.SetActive( true );

        // 不要なパネルを閉じる
        bool is_immediately = false;
        // Only one detail panel is meant to be open: an already expanded panel is closed first,
        // and the new one is reported as opening immediately so the listener can skip its
        // left-panel animation.
        if ( m_expandedPanels.Count > 0 )
        {
            is_immediately = true;
            RectTransform expanded_trans = m_expandedPanels.First.Value;
            bool retain_left_panel = is_immediately;
            // The old panel still shrinks animated (is_immediately false) even though the new one
            // is flagged as immediate.
            UnjointDetailPanel( expanded_trans, false, retain_left_panel );
        }

        // 詳細パネルを開いたときのコールバック
        if ( m_onOpenDetailPanelCallback != null )
        {
            m_onOpenDetailPanelCallback( expand_trans, m_currTabMode, m_currListType, is_immediately ); // 左側のパネル 擬似全開
        }

        /* ↓↓↓ 矢印画像 */

        // (clone) 矢印山脈の作製
        RectTransform   expand_arrow    = Instantiate( eExpandPanelArrow );
        expand_arrow.SetParent( expand_trans, false );
        // As first sibling it draws behind the thumbnail's other children.
        expand_arrow.SetAsFirstSibling();
        expand_arrow.gameObject.SetActive( true );

        // 矢印山脈の座標を整える
        Vector2 arrow_pos   = expand_arrow.anchoredPosition;
        // Example: a 600-wide panel puts the arrow at x = −600 + 2 = −598, near the panel's left
        // edge.
        arrow_pos.x = -( expand_trans.sizeDelta.x * 1f ) + EXPAND_ARROW_OFFSET_POSX;  // スクロールビューから見切れない程度に左寄せ
        expand_arrow.anchoredPosition = arrow_pos;

        // 矢印山脈の高さを整える .. さすがに表示に違和感がありますね
        Vector2 arrow_size = expand_arrow.sizeDelta;
        arrow_size.y = cdp.eExpandedSize - EXPAND_ARROW_OFFSET_SIZEY; // ぴったりだと縮小モーションで解るため、若干短くした。
        expand_arrow.sizeDelta = arrow_size;

        // "展開"トランジション開始
        CareerListTransition.Attach( expand_arrow.gameObject ).StartTransition( CareerListTransition.TransitionType.ENTER_ACCORDION, CareerListTransition.AccordionPivot.RIGHT, () => expand_arrow.anchoredPosition = arrow_pos, EXPAND_ARROW_ENTER_DURATION );

        /* ↑↑↑ 矢印画像 */

        // 展開開始
        StartCoroutine( expandPanel( expand_trans, new_trans, cdp.eExpandedSize, 1f, () => m_expandedPanels.AddLast( expand_trans ) ) );

        // Returned before the animation finishes, so callers can fill in the detail panel while it
        // grows.
        return cdp;
    }

    // 詳細パネルとお別れさせる
    public void UnjointDetailPanel( RectTransform expanded_trans, bool is_immediately = false, bool retain_left_panel = false )
    {
        // Nothing happens for a null panel or one without a CareerDetailPanel child, and the close
        // callback is not called.
        if ( expanded_trans == null ) return;

        CareerDetailPanel detail_panel = expanded_trans.GetComponentInChildren<CareerDetailPanel>();
        if ( detail_panel == null ) return;
        RectTransform detail_trans = detail_panel.GetComponent<RectTransform>();

        // 詳細パネルを閉じるときのコールバック
        if ( m_onCloseDetailPanelCallback != null )
        {
            m_onCloseDetailPanelCallback( expanded_trans, m_currTabMode, m_currListType, is_immediately, retain_left_panel ); // 左側のパネル
        }

        // 矢印山脈の破棄
        CareerExpandPanelArrow expand_arrow = expanded_trans.GetComponentInChildren<CareerExpandPanelArrow>();

        if ( expand_arrow != null )
        {
            // In immediate mode the arrow is destroyed now; otherwise it is destroyed by the exit
            // accordion's completion action.
            if ( is_immediately )
            {
                Destroy( expand_arrow.gameObject );
            }
            else
            {
                // "縮小"トランジション開始
                CareerListTransition.Attach( expand_arrow.gameObject ).StartTransition( CareerListTransition.TransitionType.EXIT_ACCORDION, CareerListTransition.AccordionPivot.RIGHT, () => Destroy( expand_arrow.gameObject ), EXPAND_ARROW_EXIT_DURATION );
            }
        }

        // 縮小開始
        StartCoroutine( expandPanel( expanded_trans, detail_trans, detail_panel.eOriginalSize, 0f, () => {

                // Runs after the shrink, or at once in immediate mode, because that branch of
                // expandPanel never yields.
                m_expandedPanels.Remove(expanded_trans);                        // 展開していたパネルリストから除く
                Destroy( detail_panel.gameObject );

        }, is_immediately ) );
    }

    // 全てのサムネ展開パネルをビューから除く
    public void ClearDetailPanel( bool retain_left_panel = false )
    {
        // Every panel is closed in immediate mode, so sizes and the content height are restored in
        // the same frame.
        if ( m_expandedPanels.Count > 0 )
        {
            for ( LinkedListNode<RectTransform> node = m_expandedPanels.First; node != null; node = node.Next )
            {
                UnjointDetailPanel( node.Value, true, retain_left_panel );
            }
        }
    }

    // サムネ詳細パネルの拡縮
    IEnumerator expandPanel( RectTransform expand_trans, RectTransform detail_trans, float target_size, float target_scale, Action end_callback, bool is_immediately = false )
    {
        // 変形可能な値をコピー
        Vector2 expand_size = expand_trans.sizeDelta;
        // Taking from_size from the current height lets an interrupted animation continue
        // smoothly; the content height adjustment below also uses this value.
        float   from_size   = expand_size.y;
        Vector3 detail_scale = detail_trans.localScale;
        // Opening (target 1) scales the detail from 0; closing (target 0) scales it from 1.
        float   from_scale  = target_scale > 0f ? 0f : 1f;   // 1 - 0, 0 - 1

        if ( is_immediately )                           // 即、展開状態にする
        {
            // The immediate path sets the end state in one step and does not call maskOn. maskOff
            // still runs at the end.
            expand_trans.sizeDelta = new Vector2( expand_size.x, target_size );
            detail_trans.localScale = new Vector3( detail_scale.x, target_scale, detail_scale.z );
            if ( m_currScrollList != null )
            {
                m_currScrollList.Slide( expand_trans ); // 他のサムネアイテムをスライドさせる
            }
        }
        else
        {
            maskOn();
            // Clamped stops the content bouncing while heights change each frame; Elastic is set
            // back after the loop.
            eScrollRect.movementType = ScrollRect.MovementType.Clamped; // バウンドさせない

            float exp_time  = 0f;
            do
            {
                // Progress is normalised, 0 to 1, over EXPAND_DURATION and driven by deltaTime, so
                // the animation length does not depend on frame rate.
                exp_time += Time.deltaTime / EXPAND_DURATION;

                // 値を内挿
                expand_size.y = CareerListTransition.EaseOutQuint( from_size, target_size, exp_time );
                detail_scale.y = CareerListTransition.EaseOutQuint( from_scale, target_scale, exp_time );

                expand_trans.sizeDelta       = expand_size;
                detail_trans.localScale = detail_scale;

                if ( m_currScrollList != null )
                {
                    // Slide moves the following items every frame so they track the panel's
                    // changing height.
                    m_currScrollList.Slide( expand_trans ); // 他のサムネアイテムをスライドさせる
                }

                // Keeps the growing or shrinking panel inside the viewport while it animates.
                alignExpandedPanelInOfRect( expand_trans );
                
                // 終了
                if ( exp_time >= 1f )
                {
                    // The last step can overshoot past 1, so the height is set to the exact
                    // target. The scale is left at its last eased value.
                    expand_trans.sizeDelta = new Vector2( expand_size.x, target_size );
                    break;
                }
                yield return null;
            } while ( true );

            eScrollRect.movementType = ScrollRect.MovementType.Elastic; // バウンドさせる
            eScrollRect.StopMovement();         // スライドを停止
        }

        // contentの大きさを調整する
        Vector2 content_size = eScrollRect.content.sizeDelta;
        // The content height changes by the panel's growth. Example: 100 → 300 adds 200; closing
        // from 300 to 100 takes it off again.
        content_size.y += target_size - from_size;
        eScrollRect.content.sizeDelta = content_size;

        maskOff();

        if ( end_callback != null )
        {
            end_callback();
        }
    }

	// サムネ展開パネルはスクロールビューから外に出そうになったらリストクリアする
    private void alignExpandedPanelOutOfRect()
    {
        // Only the first expanded panel is checked, as only one is expected to be open.
        if ( m_expandedPanels.Count > 0 )
        {
            RectTransform   expand_trans    = m_expandedPanels.First.Value;
            RectTransform   scroll_trans    = eScrollRect.GetComponent<RectTransform>();

            // The panel's top edge in the viewport's frame: the content's scroll offset plus the
            // panel's position inside the content.
            float y_val = eScrollRect.content.anchoredPosition.y + expand_trans.anchoredPosition.y;

            // Closes the panel when its top has scrolled more than its own height above the view,
            // or below the bottom. Example: offset 500, panel at −200 gives 300; a 250-high panel
            // closes.
            if ( y_val > expand_trans.sizeDelta.y || y_val < -scroll_trans.rect.height )    // 上か下より見切れそう
            {
                float adjust_val = 0f;
                if ( y_val > expand_trans.sizeDelta.y ) // 上より見切れそう
                {
                    CareerDetailPanel cdp   = expand_trans.GetComponentInChildren<CareerDetailPanel>();
                    if ( cdp != null )
                    {
                        // Closing the panel above the view pulls the following items up by this
                        // growth, e.g. 300 − 100 = 200, so the content is moved back by the same
                        // amount.
                        adjust_val = cdp.eExpandedSize - cdp.eOriginalSize; // コンテンツがスライドする値
                    }
                }

                ClearDetailPanel();

                // 先にパネルを閉じているので、コンテンツをスライドさせて見た目上の違和感を無くす
                if ( adjust_val > 0f )
                {
                    Vector2 content_pos = eScrollRect.content.anchoredPosition;
                    content_pos.y -= adjust_val;
                    eScrollRect.content.anchoredPosition = content_pos;
                }
            }
        }
    }

    // サムネ展開パネルはスクロールビューから外に出そうになったら戻す
    private void alignExpandedPanelInOfRect( RectTransform expand_trans )
    {
        RectTransform scroll_trans  = eScrollRect.GetComponent<RectTransform>();

        float?  adjust_val  = null;

        // 上より見切れそう
        float y_val = eScrollRect.content.anchoredPosition.y + expand_trans.anchoredPosition.y;
        // Above zero the panel's top is cut off, so the content is moved down by exactly that
        // overshoot.
        if ( y_val > 0f )
        {
            adjust_val  = y_val;
        }
        else
        {
            // 下より見切れそう
            y_val = eScrollRect.content.anchoredPosition.y + ( expand_trans.anchoredPosition.y - expand_trans.sizeDelta.y );
            if ( y_val < -scroll_trans.rect.height )
            {
                // Worked on from the example: −700 + 600 = −100, and subtracting it raises the
                // content offset by 100 so the bottom edge meets the view's bottom.
                adjust_val  = y_val + scroll_trans.rect.height;
            }
        }
        
        // 戻す値があれば
        if ( adjust_val != null )
        {
            Vector2 content_pos = eScrollRect.content.anchoredPosition;
            content_pos.y -= (float)adjust_val;
            eScrollRect.content.anchoredPosition = content_pos;
        }
    }

    // new badge
    public void InitNewBadge()
    {
        this.eNewBadgeWorldTour.gameObject.SetActive(false);
        this.eNewBadgeSpecialArea.gameObject.SetActive(false);
    }

    /// <summary>
    /// The special area badge is never shown while the lock button is visible in the hierarchy.
    /// </summary>
    public void UpdateNewBadge(bool is_active_normal, bool is_active_event)
    {
        this.eNewBadgeWorldTour.gameObject.SetActive(is_active_normal);

        if (this.eSpecialAreaLockButton.gameObject.activeInHierarchy)
        {
            is_active_event = false;
        }
        this.eNewBadgeSpecialArea.gameObject.SetActive(is_active_event);
    }

    // チュートリアル
    public void  StartTutorialStep( TutorialStep turorial_step )
    {
        m_tutorialStep = turorial_step;

        // STEP_1 uses the world tour area list; every other step, NONE included, uses the league
        // list.
        ListType list_type = turorial_step == TutorialStep.STEP_1 ? ListType.AREA : ListType.LEAGUE;
        ListSwitchDesc dto = eListSwitchDesc.FirstOrDefault((a) => a.eTabMode == TabMode.WORLDTOUR && a.eListType == list_type );   // とりあえず、ワールドツアーのみ処理を行う
        if ( dto == null ) return;

        // Takes the first CareerAreaItemPanel under the content, in hierarchy order.
        CareerAreaItemPanel cait  = dto.eScrollContent.GetComponentInChildren<CareerAreaItemPanel>();
        if ( cait == null ) return;

        // STEP_2 targets the detail button; the other steps target the match button.
        Button  tutorial_target = turorial_step == TutorialStep.STEP_2 ? cait.eDetailButton : cait.eMatchButton;
        RectTransform   expand_arrow    = Instantiate( eTutorialCursor );
        expand_arrow.SetParent( tutorial_target.transform, false );
        expand_arrow.gameObject.SetActive(true);

        TutorialManager.GetInstance().SetButton( tutorial_target.gameObject, true ); // イベントブロック

        // The cursor clone is destroyed in the same call that created it.
        Destroy( expand_arrow.gameObject );
    }

    public bool  EndTutorialCurrentStep()
    {
        // 当該チュートリアルが進行中なら終了
        if ( m_tutorialStep != TutorialStep.NONE )
        {
            // m_tutorialStep is not reset, so later calls end the button again and still return
            // true.
            TutorialManager.GetInstance().EndButton();

            return true;
        }

        return false;
    }

    // ......................................................................

    // 指定IDのタブを押して切り替え
    public void OnClickTab( int tab_no )
    {
        // Out-of-range indexes and the tab already shown are ignored.
        TabMode me = toTabMode( tab_no );
        if ( me == TabMode.INVALID ) return;
        if ( m_currTabMode == me ) return;

        Action callbak = me == TabMode.WORLDTOUR ? m_onClickWorldTourTabCallback : m_onClickSpecialAreaCallback;

        // Nothing happens unless both the clicked tab's callback and the prev-switch callback are
        // set. The switch itself runs only inside the continuation passed to the prev-switch
        // listener.
        if ( callbak != null && m_onPrevSwitchTabCallback != null )
        {
            m_onPrevSwitchTabCallback( me, () => {
                Sound.PlayDecideSE();
                // リストアイテム作成
                setActiveTabAndList(me, ListType.AREA);
                callbak();
            });
        }
    }

    public void OnClickLockButton()
    {
        if(this.m_onClickLockButtonCallback != null)
        {
            // The listener learns whether child 0 of the lock button is inactive.
            this.m_onClickLockButtonCallback(this.isSpecialAreaInvalid);
        }
    }

    // リスト切り替え
    private void setActiveTabAndList( TabMode tab_mode, ListType list_type = ListType.AREA, List<AreaObject.AreaParam> contents = null, int start_item_no = -1, bool is_insert = false, List<int> insert_order_list = null )
    {
        // Called first for its side effects: it picks the visible content and assigns
        // ScrollRect.content, even when no list is rebuilt.
        DynamicScrollList   active_scroll_list  = getActiveScrollList( tab_mode, list_type );

        // 拡大している詳細パネルをビューから除く
        bool retain_left_panel = tab_mode == TabMode.SPECIALAREA && list_type == ListType.LEAGUE;   // vs詳細パネル戦時の全開めくれ挙動
        ClearDetailPanel( retain_left_panel );

        TabMode before_tab_mode = m_switchedTabMode;
        // タブ or リストを変更&&リスト切り替え
        if ( contents == null )
        {
            m_switchedTabMode   = m_currTabMode;
        }
        else
        {
            m_switchedTabMode   = tab_mode;
        }
        m_currTabMode       = tab_mode;
        m_currListType      = list_type;

        if ( contents != null && active_scroll_list != null )
        {
            resetTransition( active_scroll_list, true );
            // A negative start or an insert builds from index 0; otherwise the build starts at
            // start_item_no.
            active_scroll_list.Create( contents.ToArray(), ( start_item_no < 0 || is_insert ) ? 0 : start_item_no );

            if ( m_onSwitchList != null )
            {
                m_onSwitchList( active_scroll_list.ScrollItemList, eScrollRect, tab_mode, list_type );
            }

            DynamicScrollList   exit_scroll_list    = m_currScrollList;
            m_currScrollList          = active_scroll_list;

            // Only one transition runs, chosen in order: first build (no previous list, not an
            // insert) → open; insert → insert; the tab changed since the last build with contents
            // → tab; otherwise → list.
            if ( exit_scroll_list == null && !is_insert )
            {
                StartCoroutine( startOpenTransition( active_scroll_list, start_item_no ) );
            }
            else if ( is_insert )
            {
                StartCoroutine( startInsertTransition( active_scroll_list, start_item_no, contents, insert_order_list ) );
            }
            else if ( before_tab_mode != TabMode.INVALID && before_tab_mode != m_switchedTabMode )
            {
                StartCoroutine( startTabTransition(  active_scroll_list, exit_scroll_list ) );
            }
            else
            {
                StartCoroutine( startListTransition( active_scroll_list, exit_scroll_list ) );
            }
        }
    }

    // 表示するリストのみスクロールビューに表示させる
    private DynamicScrollList getActiveScrollList( TabMode tab_mode, ListType list_type )
    {
        DynamicScrollList   active_list = null;

        foreach ( ListSwitchDesc dto in eListSwitchDesc )
        {
            bool tab_active     = false;
            bool list_active    = false;

            // Tab images follow the tab alone, so both list types of the active tab show their tab
            // image. Content is shown only for the exact tab and list pair.
            if ( dto.eTabMode == tab_mode )
            {
                tab_active = true;

                if ( dto.eListType == list_type )
                {
                    list_active                     = true;
                    eScrollRect.content    = dto.eScrollContent;
                    active_list                     = dto.eScrollContent.GetComponent<DynamicScrollList>();
                }
            }

            dto.eTabImage.gameObject.SetActive( tab_active );
            dto.eScrollContent.gameObject.SetActive( list_active );
        }

        // Null when no entry matches. The ScrollRect content is then left unchanged while every
        // content is hidden.
        return active_list;
    }

    private IEnumerator startOpenTransition( DynamicScrollList enter_scroll_list, int start_item_no = -1 )
    {
        if ( enter_scroll_list != null )
        {
            LinkedList<RectTransform>   scroll_items    = enter_scroll_list.ScrollItemList;

            // リストからの操作を回避
            setScrollItemActive( enter_scroll_list, false );
            eScrollRect.movementType = ScrollRect.MovementType.Clamped; // バウンドさせない
            maskOn();

            // 開始に表示するインスタンスを記憶
            GameObject  start_game_obj  = null;

            // トランジション終了カウント
            int done_count  = 0;

            // 表示させて、数個ずつトランジションを実行
            for ( LinkedListNode<RectTransform> node = scroll_items.First; node != null; node = node.Next )
            {
                yield return null;

                // 開始に表示するインスタンス
                if ( start_game_obj == null )
                {
                    CareerAreaItemPanel cait = node.Value.GetComponent<CareerAreaItemPanel>();
                    if ( cait != null )
                    {
                        // start_game_obj stays null if no item has ContentItemNo equal to
                        // start_item_no, for example with the default −1.
                        if ( cait.ContentItemNo == start_item_no )
                        {
                            start_game_obj = node.Value.gameObject;
                        }
                    }
                }

                node.Value.gameObject.SetActive( true );

                GameObject  game_obj    = node.Value.gameObject;

                CareerListTransition.Attach( game_obj ).StartTransition( CareerListTransition.TransitionType.ENTER_WIPE_BACK, CareerListTransition.AccordionPivot.RIGHT, () => {

                    // 全てトランジション終了したらマスクを解除
                    if ( ++done_count >= scroll_items.Count )
                    {
                        eScrollRect.movementType = ScrollRect.MovementType.Elastic; // バウンドさせる
                        maskOff();

                        // The start object, which may be null if nothing matched, is reported as
                        // inserted only when a start index was given.
                        if ( start_item_no >= 0 && m_onInsertPanelCallback != null )
                        {
                            m_onInsertPanelCallback( start_game_obj, true, null );
                        }

                        // Re-running the activation hides items whose y is at or below the
                        // content's bottom edge.
                        setScrollItemActive( enter_scroll_list, true );
                    }

                }, TRANSITION_DURATION_INSERT );
            }
        }
    }

    private void setScrollItemActive( DynamicScrollList scroll_list, bool is_active )
    {
        LinkedList<RectTransform>   scroll_items    = scroll_list.ScrollItemList;

        for ( LinkedListNode<RectTransform> node = scroll_items.First; node != null; node = node.Next )
        {
            node.Value.gameObject.SetActive( is_active );
            // Items placed at or beyond the content's height lie outside the content, so they stay
            // hidden even when is_active is true.
            if ( node.Value.anchoredPosition.y <= -eScrollRect.content.sizeDelta.y )    // 見えていないのなら無効化
            {
                node.Value.gameObject.SetActive( false );
            }
        }
    }

    private IEnumerator startInsertTransition( DynamicScrollList enter_scroll_list, int insert_count, List<AreaObject.AreaParam> contents, List<int> insert_order_list )
    {
        int insert_no = insert_count;
        // With an order list, the start index becomes the position after the last listed id;
        // without one, insert_count itself is the index.
        adjustInsertPanelIndex( ref insert_no, contents, insert_order_list );

        // スクロールバーの底へインスタントスクロール
        RectTransform   detail_trans    = null;
        ListSwitchDesc[]   dto_arr         = eListSwitchDesc;
        for ( int i = 0; i < dto_arr.Length; ++i )
        {
            ListSwitchDesc dto = dto_arr[i];

            if ( m_currTabMode == dto.eTabMode && m_currListType == dto.eListType )
            {
                detail_trans    = dto.eDetailPanel;
                break;
            }
        }
        if ( detail_trans != null )
        {
            CareerDetailPanel   elcdp   = detail_trans.GetComponent<CareerDetailPanel>();
            if ( elcdp != null )
            {
                // Assumes every item has the detail panel's original height, so item n starts at n
                // × eOriginalSize in the content.
                int expand_panel_height = elcdp.eOriginalSize;
                enter_scroll_list.IsLockScroll = true;
                // Disabling the ScrollRect and locking the list stop the user from scrolling while
                // the content offset is driven directly.
                eScrollRect.enabled = false;

                Vector2 goto_pos = Vector2.zero;
                goto_pos.y = expand_panel_height * insert_no;
                // Example: height 100 and insert_no 5 set the offset to 500, so item 5 sits at the
                // top of the view.
                eScrollRect.content.anchoredPosition = goto_pos;

                // No start index is passed, so the nested open transition reports no inserted
                // item.
                yield return StartCoroutine( startOpenTransition( enter_scroll_list ) );
                eScrollRect.movementType = ScrollRect.MovementType.Clamped;    // バウンドさせない
                eScrollRect.StopMovement();

                // 挿入場所の分だけ追加分のトランジション
                yield return new WaitForSeconds(TRANSITION_INSERT_1ST_WAIT);

                maskOn();
                // keepMask stops any maskOff call during the sequence from lifting the mask, for
                // example when a detail panel opened by an insert callback finishes growing.
                keepMask = true;
                LinkedList<RectTransform>   scroll_items    = enter_scroll_list.ScrollItemList;

                // Each pass reveals one item, moving upward. Example: insert_no 5, height 100: the
                // first pass scrolls 500 → 400 and reveals item 4, the next scrolls 400 → 300 and
                // reveals item 3.
                for ( int i = 0; i < insert_count; ++i )
                {
                    int active_id    = insert_no - 1;
                    Vector2 new_goto_pos     = Vector2.zero;
                    float now_y     = expand_panel_height * ( active_id + 1 );
                    float next_y    = expand_panel_height * active_id;

                    GameObject  insert_game_obj = null;
                    float   time        = 0f;

                    // スクロールしていき、良い場所で止まる
                    do
                    {
                        // 挿入場所を1マスずつアクティブにする
                        if ( insert_game_obj == null || ( insert_game_obj != null && insert_game_obj.activeSelf ) )
                        {
                            for ( LinkedListNode<RectTransform> node = scroll_items.First; node != null; node = node.Next )
                            {
                                CareerAreaItemPanel c_a_i_panel = node.Value.GetComponent<CareerAreaItemPanel>();
                                if ( c_a_i_panel != null && c_a_i_panel.ContentItemNo == active_id)
                                {
                                    insert_game_obj = node.Value.gameObject;
				                    insert_game_obj.SetActive( false );
                                    break;
                                }
                            }
                        }

                        time += Time.deltaTime / TRANSITION_DURATION_SCROLL;

                        new_goto_pos.y = CareerListTransition.EaseOutQuad( now_y, next_y, time );
                        eScrollRect.content.anchoredPosition = new_goto_pos;

                        if ( time >= 1f )
                        {
                            eScrollRect.content.anchoredPosition = new Vector2( new_goto_pos.x, next_y );
                            eScrollRect.StopMovement();
                            break;
                        }

                        yield return null;

                    } while ( true );

                    // If no item has ContentItemNo equal to active_id, the remaining inserts are
                    // skipped and the end steps run.
                    if ( insert_game_obj == null ) break;

                    --insert_no;
                    // Drops the last order entry and, if entries remain, moves insert_no to just
                    // after the next listed id; otherwise the decremented value stays.
                    adjustInsertPanelIndex( ref insert_no, contents, insert_order_list, true );

                    // ずらす位置をアクティブに
		            insert_game_obj.SetActive(true);

                    bool is_transitioning = true;
                    CareerListTransition.Attach( insert_game_obj ).StartTransition( CareerListTransition.TransitionType.ENTER_WIPE_BACK, CareerListTransition.AccordionPivot.RIGHT, () => {
                        is_transitioning = false;
                        if ( m_onInsertPanelCallback != null )
                        {
                            m_onInsertPanelCallback( insert_game_obj, true, null );
                        }
                    }, TRANSITION_DURATION_INSERT );

                    // Polls once per frame until the wipe's completion action clears the flag.
                    while( is_transitioning )
                    {
                        yield return null;
                    }

                    yield return new WaitForSeconds( EXPAND_DURATION + TRANSITION_INSERT_2ND_WAIT );    // 詳細パネル拡縮に合わせておく

                    is_transitioning = true;
                    if ( m_onInsertPanelCallback != null )
                    {
                        // The second call passes a completion action. If no listener is set, or
                        // the listener never calls it, the wait below never ends.
                        m_onInsertPanelCallback( insert_game_obj, false, () => is_transitioning = false );
                    }

                    while( is_transitioning )
                    {
                        yield return null;
                    }
                }

                // 挿入完了コールバック
                if ( m_onInsertPanelEndCallback != null )
                {
                    m_onInsertPanelEndCallback( enter_scroll_list.ScrollItemList, eScrollRect );
                }

                eScrollRect.enabled = true;
                eScrollRect.movementType    = ScrollRect.MovementType.Elastic;    // バウンドさせる
                enter_scroll_list.IsLockScroll = false;
                // keepMask must be cleared before maskOff, or the mask stays on.
                keepMask = false;
                maskOff();
            }
        }
    }

    private void adjustInsertPanelIndex( ref int start_item_no, List<AreaObject.AreaParam> contents, List<int> insert_order_list, bool is_next_orfer = false )
    {
        if( insert_order_list != null && insert_order_list.Count > 0 )
        {
            if(is_next_orfer)
            {
                // Entries are used from the end of the list, so the last id is the next to insert.
                insert_order_list.Remove(insert_order_list.Last()); // 次表示処理へ
                if(insert_order_list.Count == 0) return;
            }

            // Example: order [7, 12] with mId 12 at index 3 gives start_item_no 4, the slot after
            // it. If no id matches, the value is unchanged.
            for(int i = 0; i < contents.Count; i++)
            {
                if(contents[i].mId == insert_order_list.Last())
                {
                    start_item_no = i + 1;// indexが＋１の場所へ追加する為
                    return;
                }
            }
        }
    }

    private IEnumerator startTabTransition(  DynamicScrollList enter_scroll_list, DynamicScrollList exit_scroll_list )
    {
        // Runs only with two distinct lists, and only when the incoming one is found in
        // eListSwitchDesc.
        if ( enter_scroll_list != null && exit_scroll_list != null && enter_scroll_list != exit_scroll_list )
        {
            TabMode     tab_mode;
            ListType    list_type;

            if ( findTabModeAndListType( enter_scroll_list, out tab_mode, out list_type ) )
            {
                maskOn();

                // The outgoing list was hidden by getActiveScrollList and is shown again so it can
                // animate out.
                exit_scroll_list.gameObject.SetActive( true );

                // Hiding the items and showing them again one frame later re-applies the
                // visibility cutoff after the new content has been laid out.
                setScrollItemActive( enter_scroll_list, false );
                yield return null;
                setScrollItemActive( enter_scroll_list, true );

                CareerListTransition.AccordionPivot enter_pivot = CareerListTransition.AccordionPivot.RIGHT;
                CareerListTransition.AccordionPivot exit_pivot  = CareerListTransition.AccordionPivot.LEFT;

                // Entering world tour, the new list grows from the left and the old one folds to
                // the right; entering special area mirrors this.
                if ( tab_mode == TabMode.WORLDTOUR )
                {
                    enter_pivot = CareerListTransition.AccordionPivot.LEFT;
                    exit_pivot  = CareerListTransition.AccordionPivot.RIGHT;
                }

                CareerListTransition.Attach( enter_scroll_list ).StartTransition( CareerListTransition.TransitionType.ENTER_ACCORDION, enter_pivot, () => {

                    maskOff();
                    // The outgoing list has its scale and x reset and is hidden only after the
                    // incoming accordion finishes.
                    resetTransition( exit_scroll_list, false );

                }, TRANSITION_DURATION_TAB );

                exit_scroll_list.gameObject.SetActive( true );
                CareerListTransition.Attach( exit_scroll_list ).StartTransition( CareerListTransition.TransitionType.EXIT_ACCORDION, exit_pivot, null, TRANSITION_DURATION_TAB );
            }
        }
    }

    private IEnumerator startListTransition( DynamicScrollList enter_scroll_list, DynamicScrollList exit_scroll_list )
    {
        if ( enter_scroll_list != null && exit_scroll_list != null && enter_scroll_list != exit_scroll_list )
        {
            TabMode     tab_mode;
            ListType    list_type;

            if ( findTabModeAndListType( enter_scroll_list, out tab_mode, out list_type ) )
            {
                maskOn();

                exit_scroll_list.gameObject.SetActive( true );

                setScrollItemActive( enter_scroll_list, false);
                yield return null;
                setScrollItemActive( enter_scroll_list, true);

                CareerListTransition.TransitionType  enter_type  = CareerListTransition.TransitionType.ENTER_FADE;
                CareerListTransition.TransitionType  exit_type   = CareerListTransition.TransitionType.EXIT_WIPE;

                // Entering a league list wipes in while the area list fades out; entering an area
                // list fades in while the league list wipes out.
                if ( list_type == ListType.LEAGUE )
                {
                    enter_type  = CareerListTransition.TransitionType.ENTER_WIPE;
                    exit_type   = CareerListTransition.TransitionType.EXIT_FADE;
                }

                CareerListTransition.Attach( enter_scroll_list ).StartTransition( enter_type, CareerListTransition.AccordionPivot.RIGHT, () => {

                    maskOff();
                    resetTransition( exit_scroll_list, false );

                }, TRANSITION_DURATION_LIST );

                exit_scroll_list.gameObject.SetActive( true );
                CareerListTransition.Attach( exit_scroll_list ).StartTransition( exit_type, CareerListTransition.AccordionPivot.RIGHT, null, TRANSITION_DURATION_LIST );
            }
        }
    }

    // リストからリストを決定する
    private bool findTabModeAndListType( DynamicScrollList scroll_list, out TabMode tab_mode, out ListType list_type )
    {
        tab_mode    = TabMode.INVALID;
        list_type   = ListType.INVALID;

        // The list is matched by its own RectTransform against each eScrollContent; false leaves
        // both outputs INVALID.
        RectTransform   content_trans   = scroll_list.GetComponent<RectTransform>();
        foreach ( ListSwitchDesc dto in eListSwitchDesc )
        {
            if ( dto.eScrollContent == content_trans )
            {
                tab_mode    = dto.eTabMode;
                list_type   = dto.eListType;

                return true;
            }
        }

        return false;
    }

    private void resetTransition( DynamicScrollList scroll_list, bool is_active )
    {
        if ( scroll_list == null ) return;

        RectTransform   content_trans   = scroll_list.GetComponent<RectTransform>();
        if ( content_trans != null )
        {
            // Transitions change scale and x; restoring them stops a list from being left folded
            // or shifted the next time it is shown.
            content_trans.localScale = Vector3.one;
            Vector2 pos = content_trans.anchoredPosition;
            pos.x = 0f;
            content_trans.anchoredPosition = pos;
        }

        scroll_list.gameObject.SetActive( is_active );
    }

    // ------------------->

    public void ContentHoldMode( )
    {
        m_isContentHoldMode = true;
    }

    public Difficulty SwitchDifficultyList( int diff_id )
    {
        // diff_id is turned into a zero-based value: 1 gives EASY (0), and 0 or less gives
        // INVALID. Outside hold mode it also returns INVALID and nothing changes.
        if ( !m_isContentHoldMode || ( diff_id -= 1 ) < 0 ) return Difficulty.INVALID;
        
        m_currDifficulty    = (Difficulty)diff_id;
        // Always shows the current tab's area list. The list is not rebuilt here;
        // startDifficultyTransition rebuilds it once held contents arrive.
        DynamicScrollList activeScrollList  = getActiveScrollList( m_currTabMode, ListType.AREA );
        m_currListType      = ListType.AREA;

        DynamicScrollList exitScrollList  = m_currScrollList;
        m_currScrollList    = activeScrollList;

        StartCoroutine( startDifficultyTransition( activeScrollList, exitScrollList ) );

        return m_currDifficulty;
    }

    private IEnumerator startDifficultyTransition( DynamicScrollList enter_scroll_list, DynamicScrollList exit_scroll_list )
    {
        if ( enter_scroll_list != null && exit_scroll_list != null && m_isContentHoldMode )
        {

            if ( enter_scroll_list != exit_scroll_list )
            {
                // The incoming list stays hidden until the held contents arrive, unless it is also
                // the outgoing list.
                enter_scroll_list.gameObject.SetActive( false );
            }

            // Polls once per frame until SwitchList stores contents in m_holdContents, then runs
            // the collapse, rebuild and regrow in order.
            do
            {
                if ( m_holdContents != null )
                {
                    if ( !m_isContentHoldMode || m_holdContents == null )
                    {
                        m_isContentHoldMode = false;
                        m_holdContents      = null;
                        break;
                    }

                    maskOn();

                    bool is_transitioning   = true;
                    exit_scroll_list.gameObject.SetActive( true );
                    CareerListTransition.Attach( exit_scroll_list ).StartTransition( CareerListTransition.TransitionType.EXIT_ACCORDION, CareerListTransition.AccordionPivot.MIDDLE, () => {

                        is_transitioning    = false;
                        resetTransition( exit_scroll_list, false );

                    }, TRANSITION_DURATION_DIFFICULTY );

                    while( is_transitioning )
                    {
                        yield return null;
                    }
                    
                    ClearDetailPanel();
                    resetTransition(enter_scroll_list, true);
                    // Rebuilt from index 0 with the held contents. Detail panels are cleared
                    // first, because their sizes belong to the old items.
                    enter_scroll_list.Create(m_holdContents.ToArray(), 0);

                    if ( m_onSwitchList != null )
                    {
                        m_onSwitchList( enter_scroll_list.ScrollItemList, eScrollRect, m_currTabMode, m_currListType );
                    }

                    // Hold mode ends here, so SwitchList builds lists normally again.
                    m_isContentHoldMode = false;
                    m_holdContents      = null;

                    CareerListTransition.Attach( enter_scroll_list ).StartTransition( CareerListTransition.TransitionType.ENTER_ACCORDION, CareerListTransition.AccordionPivot.MIDDLE, () => maskOff(), TRANSITION_DURATION_DIFFICULTY );
                    break;
                }

                yield return null;
            } while (true);
        }
    }

    // マスクオン/オフ
    private void maskOn()
    {
        // Only one mask is set at a time. It covers a zero rect and its alpha is set to 0, so it
        // does not show.
        if ( isMask ) return;

        SpotSquare spot_square  = TutorialManager.GetInstance().SetMaskClear( 0, 0, 0, 0 );
        if ( spot_square != null )
        {
            spot_square.SetAlpha( 0f );
        }
    }

    private void maskOff()
    {
        // Ends the mask whoever set it, unless keepMask is set.
        if ( !keepMask )
        {
            TutorialManager.GetInstance().EndMask();
        }
    }

    /// <summary>
    /// Reads TutorialManager's global state, so a mask set by other code also counts.
    /// </summary>
    private bool isMask { get { return TutorialManager.GetInstance().IsSetMask(); } }

    private  bool m_keepMask    = false;
    private bool keepMask   { get { return m_keepMask; } set { m_keepMask = value; } } 

    // ------------------

    private TabMode toTabMode( CareerAreaSelect.AreaType area_type )
    {
        if ( area_type == CareerAreaSelect.AreaType.NORMAL )
        {
            return TabMode.WORLDTOUR;
        }
        if ( area_type == CareerAreaSelect.AreaType.EVENT )
        {
            return TabMode.SPECIALAREA;
        }
        return TabMode.INVALID;
    }

    private TabMode toTabMode( int tab_no )
    {
        // 0 → WORLDTOUR and 1 → SPECIALAREA; any other number, COUNT included, gives INVALID.
        if ( tab_no < 0 || tab_no >= (int)TabMode.COUNT )
        {
            return TabMode.INVALID;
        }
        return (TabMode)tab_no;
    }

    private ListType toListType( CareerAreaSelect.Type type )
    {
        // Normal and event selections share the AREA list type; the tab tells them apart.
        if ( type == CareerAreaSelect.Type.NORMAL || type == CareerAreaSelect.Type.EVENT )
        {
            return ListType.AREA;
        }
        if ( type == CareerAreaSelect.Type.LEAGUE )
        {
            return ListType.LEAGUE;
        }
        return ListType.INVALID;
    }

    /// <summary>
    /// True once child 0 of the lock button is inactive, which DisplaySpecialAreaLockButtonOnly
    /// causes; the button's own visibility is not checked.
    /// </summary>
    private bool isSpecialAreaInvalid { get { return ! this.eSpecialAreaLockButton.transform.GetChild(0).gameObject.activeSelf; } }
}
