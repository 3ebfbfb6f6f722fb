/*
 * Keeps a scroll list's content snapped to item positions around a centre marker. UpdateBounds
 * must run before scrolling, because it derives the allowed Y range from the item height and item
 * count. ScrollTo either jumps at once or starts a damped move that Update advances each frame.
 * LateUpdate then clamps the position into range and shows the up and down arrows only when there
 * is room to move in that direction.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スカウト画面でのテキストスクロールの管理
/// ※ScrollRectにくっつける
/// </summary>
public class ScoutScroller : MonoBehaviour
{
    public RectTransform e_ItemBase;            // アイテムのテンプレ
    public RectTransform e_CenterTransform;     // スクロール時の中央ポイント
    public DynamicScrollList e_ScrollList;      // 管理するスクロールリスト
    public float e_SmoothDumpTime;              // 補間時間
    public float e_NeerDistance;                // 指定した値と近ければアニメーションを終了する

    ScrollRect m_scrollRect;
    RectTransform m_rectTransform;              // スクロールレクトの矩形
    float m_minY = 0f;                          // スクロールの最小Y値
    float m_maxY = 0f;                          // スクロールの最大Y値
    bool m_isInit;                              // 初期化したかのフラグ
    GameObject m_upArrow;                       // 上の矢印
    GameObject m_DownArrow;                     // 下の矢印

    // スクロールアニメーション用-----------------
    int m_targetIndex;                          // 指定したIndexまでスクロールする
    /// <summary>
    /// Set by scrollToAnimation and cleared by Stop or on arrival; Update moves the content only
    /// while it is true.
    /// </summary>
    bool m_isAnimation;                         // アニメーションを行うかのフラグ
    //---------------------------------------------

    void Awake()
    {
        // init is guarded, so calling it again later from UpdateBounds does nothing.
        init();
    }

    void init()
    {
        if (m_isInit)
        {
            return;
        }
        m_isInit = true;
        // The ScrollRect is looked up on this object or a parent, and the RectTransform is the
        // scrolled content.
        m_scrollRect = GetComponentInParent<ScrollRect>();
        m_rectTransform = GetComponent<RectTransform>();
    }

    /// <summary>
    /// 矢印の設定
    /// </summary>
    public void SetArrow(GameObject up_arrow, GameObject down_arrow)
    {
        m_upArrow = up_arrow;
        m_DownArrow = down_arrow;
    }

    /// <summary>
    /// 境界線の更新
    /// </summary>
    public void UpdateBounds(int count)
    {
        // Covers a call that arrives before Awake has run.
        init();

        // 画面中央に何かくるように、アイテムの高さ半分の位置を中央とする
        float height = e_ItemBase.sizeDelta.y;

        var currentPosition = m_rectTransform.anchoredPosition;
        // Measuring at position zero gives the centre marker's offset from the unscrolled content;
        // the real position is restored afterwards.
        m_rectTransform.anchoredPosition = Vector2.zero;
        var localTargetPosition = m_rectTransform.InverseTransformPoint(e_CenterTransform.position);
        m_minY = localTargetPosition.y + height / 2.0f;
        // Example: centre at local y -300 and item height 100 give minY -250; with 5 items maxY is
        // -250 + 400 = 150. With 1 item maxY equals minY, so nothing can scroll.
        m_maxY = m_minY + (height * (count - 1));

        m_rectTransform.anchoredPosition = currentPosition;
    }

    /// <summary>
    /// スクロールを停止する
    /// </summary>
    public void Stop()
    {
        m_isAnimation = false;
    }

    /// <summary>
    /// 指定したIndexから座標を得る
    /// </summary>
    Vector2 GetPositionByIndex(int index)
    {
        // Example: minY -250 and height 100 put index 3 at y 50.
        return Vector2.up * (m_minY + (index * e_ItemBase.sizeDelta.y));
    }

    /// <summary>
    /// 指定したインデックスまでスクロールする
    /// </summary>
    public void ScrollTo(int index, bool is_animation = false)
    {
        // アニメーションを行うか
        if (is_animation)
        {
            scrollToAnimation(index);
        }

        if (!is_animation)
        {
            // A direct jump sets the position now; LateUpdate still clamps it into range
            // afterwards.
            m_rectTransform.anchoredPosition = GetPositionByIndex(index);
        }
    }

    /// <summary>
    /// 指定したインデックスまでアニメーションしながらスクロールする
    /// </summary>
    void scrollToAnimation(int index)
    {
        // Stopping the ScrollRect's own inertia keeps it from moving the content while the damped
        // move runs.
        m_scrollRect.StopMovement();
        m_targetIndex = index;
        m_isAnimation = true;
    }

    /// <summary>
    /// 中心地と最も近いボタンのTransformを取得する
    /// </summary>
    /// <returns></returns>
    public Transform GetCloseChild()
    {
        // Clamping first makes the search use an in-range position.
        updateOutOfBounds();

        // 初期値は最大値ととる
        float min_distance = float.MaxValue;
        RectTransform close_item = null;
        var centerPosition = e_CenterTransform.position;
        foreach (var item in e_ScrollList.ScrollItemList)
        {
            // Senter座標と近いものを検出
            var distance = Vector3.SqrMagnitude(item.GetChild(0).position - centerPosition);
            if (distance < min_distance)
            {
                min_distance = distance;
                close_item = item;
            }
        }

        // Returns null when the list has no items.
        return close_item;
    }

    void Update()
    {
        updatePosition();
    }

    /// <summary>
    /// 座標の更新
    /// ※アニメーション中のみ実行する
    /// </summary>
    void updatePosition()
    {
        if (!m_isAnimation)
        {
            return;
        }

        // SmoothDampはスクローラーの速度を表す引用渡しの変数.SmoothDamp内で更新される。初期値にVector2.zeroを指定すればOK
        Vector2 velocity = Vector2.zero;

        // The target is recomputed every frame, so a change to minY during the move is followed.
        Vector2 target_pos = GetPositionByIndex(m_targetIndex);

        // 現在地から目的地で速度velocityで最短距離を移動する
        m_rectTransform.anchoredPosition = Vector2.SmoothDamp(m_rectTransform.anchoredPosition, target_pos, ref velocity, e_SmoothDumpTime, Mathf.Infinity, Time.deltaTime);

        // 指定範囲になったら座標をリセットする
        float now_y = m_rectTransform.anchoredPosition.y;
        float target_y = target_pos.y;
        // Once within e_NeerDistance the content snaps exactly onto the target and the move ends.
        if (Mathf.Abs(now_y - target_y) < e_NeerDistance)
        {
            m_isAnimation = false;
            m_rectTransform.anchoredPosition = target_pos;
        }
    }

    /// <summary>
    /// 最低最大地点の修正
    /// </summary>
    void updateOutOfBounds()
    {
        Vector2 pos = m_rectTransform.anchoredPosition;
        // When maxY equals minY this pins the content to the single item's position.
        pos.y = Mathf.Clamp(pos.y, m_minY, m_maxY);    // 指定した最大値&最小値の範囲からはみ出さないようにする
        m_rectTransform.anchoredPosition = pos;
    }

    /// <summary>
    /// 矢印の更新処理
    /// </summary>
    void updateArrow()
    {
        // Arrows stay untouched until SetArrow has supplied both.
        if (m_upArrow == null || m_DownArrow == null)
        {
            return;
        }

        // 浮動小数点数点の誤差を与える
        float y = m_rectTransform.anchoredPosition.y;
        float s = Mathf.Epsilon;

        // The up arrow shows when the content sits above the first item's position, and the down
        // arrow when it sits below the last item's position.
        m_upArrow.SetActive(y - s > m_minY);
        m_DownArrow.SetActive(y + s < m_maxY);
    }

    /// <summary>
    /// LateUpdateは最後に実行される処理
    /// </summary>
    void LateUpdate()
    {
        // Clamping before the arrows are updated means they reflect the position actually shown
        // this frame.
        updateOutOfBounds();
        updateArrow();
    }
}
