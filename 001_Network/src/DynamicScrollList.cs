//!
// GaemObject 動的スクロールリスト
// Canvas:CanvasScaler の uiScaleMode は ConstantPixelSize にしておくことが無難
//!
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//--------------------------------------------------------------------------------
public class DynamicScrollList : UIBehaviour
{
  // 移動方向
  public enum Direction
  {
    VERTICAL,       // 菅理 垂直方向
    HORIZONTAL,     // 菅理 水平方向
  }

  // 動作タイプ
  public enum MoveType
  {
    LIMITED,        // 菅理 有限
    /// <summary>
    /// Picks the Unrestricted movement type and makes onUpdateScrollItem wrap item numbers by the
    /// content count, so scrolling past either end shows content from the other end.
    /// </summary>
    INFINITE,       // 菅理 無限（コンテンツを循環して表示する）
    /// <summary>
    /// Also uses Unrestricted movement, but onUpdateScrollItem hides any item whose number falls
    /// outside 0 to count-1 instead of wrapping it.
    /// </summary>
    UNLIMITED,      // 菅理 無制限（スクロール範囲は制限しないが範囲外のアイテムは非表示）
  }

  //--------------------
  // 公開エディタ設定メンバ（要初期化）
  public RectTransform eScrollItemBase;   // エディタ設定 スクロールアイテムのベースプレハブ
  public Direction eDirection;                        // エディタ設定 移動方向
  public MoveType eMoveType;                          // エディタ設定 動きのタイプ
  /// <summary>
  /// The number of item sizes the content must move past m_diffPosition before the front item is
  /// recycled; with the default 2 the pool keeps spare items above the viewport.
  /// </summary>
  public int eDiffItemSizeRate = 2;                   // エディタ設定 差分アイテム数_1方向
  /// <summary>
  /// The upper bound on how many clones are made; create clamps it to the content count, so 3
  /// contents with 6 here give 3 clones.
  /// </summary>
  public int eScrollItemCount = 6;                    // エディタ設定 スクロールアイテム数

  //--------------------
  // プロテクト管理メンバ
  protected int m_scrollItemCount;          // メンバ管理
  /// <summary>
  /// Zero means no list exists; Update uses it as the gate for all scrolling.
  /// </summary>
  protected int m_updateItemCount;          // メンバ管理
  protected float m_scrollItemSize;         // メンバ管理
  /// <summary>
  /// Kept in on-screen order, first item nearest the start of the list; scroll moves nodes between
  /// the two ends so that this order holds.
  /// </summary>
  protected LinkedList<RectTransform> m_scrollItemList = new LinkedList<RectTransform>();
  protected ScrollRect m_scrollRect;        // メンバ管理
  protected RectTransform m_scrollRectContent;      // メンバ管理
  protected DynamicScrollItemController m_scrollItemController;   // メンバ管理
  /// <summary>
  /// The content number shown by the first node of m_scrollItemList; it can go negative in INFINITE
  /// mode before onUpdateScrollItem wraps it.
  /// </summary>
  protected int m_currUpdateItemNo;         // メンバ管理
  /// <summary>
  /// The content position at which the pool was last aligned; scroll compares the live position
  /// against it to decide when to recycle.
  /// </summary>
  protected float m_diffPosition;          // メンバ管理
  protected bool m_isScrollLock;        // メンバ管理

  //!
  // 非公開関数
  //!

  //----------
  // エディタ設定＋初期化
  protected override void Awake()
  {
    // Hides the template so that only the clones made in create are ever shown; the template stays
    // in the scene as the source for Instantiate.
    eScrollItemBase.gameObject.SetActive(false);
  }

  // 更新
  // 対象コンテンツが未更新の場合は更新処理はしない
  private void Update()
  {
    // Clear resets this count to 0, so after Clear or before the first Create the recycling loops
    // never run with null references.
    if (m_updateItemCount == 0) { return; }

    scroll();   // プロテクト関数
  }

  //! 公開関数
  // スクロールリスト 生成
  // コンテンツが既に生成済みの場合は再構成のみ行う
  public void Create(object[] contents, int start_item_no = 0)
  {
    if (contents.Length == 0) { Clear(); return; }

    var controller = GetComponent<DynamicScrollItemController>();
    // When this returns false the existing clones are kept and only renumbered through reset,
    // which relies on m_scrollRect and m_scrollRectContent set by an earlier create; otherwise
    // everything is destroyed and rebuilt.
    if (!controller.GetItemContent(contents))
    {
      var reset_item_no = controller.GetStartItemNoForUncreatedList();
      reset(reset_item_no);
      return;
    }

    Clear();
    // Assigned after Clear because Clear sets it to null.
    m_scrollItemController = controller;
    create(contents, start_item_no);
  }

  // スクロールリスト 破棄
  public void Clear()
  {
    foreach (var item in m_scrollItemList)
    {
      Destroy(item.gameObject);
    }
    m_scrollItemList.Clear();
    m_scrollItemCount = 0;
    m_updateItemCount = 0;
    m_scrollItemSize = 0.0f;
    m_scrollRect = null;
    m_scrollRectContent = null;
    m_scrollItemController = null;
    m_currUpdateItemNo = 0;
    m_diffPosition = 0.0f;
  }

  //! 非公開関数
  // スクロールリスト 生成
  //
  // start_item_no:リストの先頭番号を上から数えて何番目から表示したいか
  private void create(object[] update_item_contents, int start_item_no = 0)
  {
    // 制限 コンテンツ数（親から）
    m_updateItemCount = update_item_contents.Length;

    // 制限 スクロールアイテム数
    m_scrollItemCount = Mathf.Clamp(m_updateItemCount, 0, eScrollItemCount);

    // スクロールアイテムサイズを取得する
    m_scrollItemSize = (eDirection == Direction.VERTICAL) ? eScrollItemBase.sizeDelta.y : eScrollItemBase.sizeDelta.x;

    // スクロールリストのコンテンツサイズを再設定する
    m_scrollRectContent = GetComponent<RectTransform>();
    // Only LIMITED resizes the content to item size times content count, for example 100 * 20 =
    // 2000; the other modes keep the current content size, which correctStartItemNo then measures.
    if (eMoveType == MoveType.LIMITED)
    {
      var content_size_delta = m_scrollRectContent.sizeDelta;
      var size = m_scrollItemSize * m_updateItemCount;
      m_scrollRectContent.sizeDelta = (eDirection == Direction.VERTICAL) ?
                              new Vector2(content_size_delta.x, size) : new Vector2(size, content_size_delta.y);
    }

    // スクロールリストを取得する
    m_scrollRect = GetComponentInParent<ScrollRect>();

    // スクロールリストのコンテンツ変数を関連付ける
    m_scrollRect.content = m_scrollRectContent;

    // 移動方向を指定する
    m_scrollRect.horizontal = (eDirection == Direction.HORIZONTAL);
    m_scrollRect.vertical = (eDirection == Direction.VERTICAL);

    // 移動タイプを指定する
    m_scrollRect.movementType = (eMoveType == MoveType.LIMITED) ? ScrollRect.MovementType.Elastic : ScrollRect.MovementType.Unrestricted;

    // 停止する
    m_scrollRect.StopMovement();

    // スクロール値を初期化する
    m_scrollRect.verticalNormalizedPosition = 1.0f;
    m_scrollRect.horizontalNormalizedPosition = 0.0f;

    // 名前 start_item_no の補正
    float scroll_offset;
    float scroll_diff;
    // Turns the requested number into the content offset, the first clone number and
    // m_diffPosition, so the items created below line up with the recycling state in scroll.
    correctStartItemNo(ref start_item_no, out scroll_offset, out scroll_diff);

    // スクロールリストを start_item_no まで移動する
    m_scrollRectContent.localPosition = new Vector3(0, 0, m_scrollRectContent.localPosition.z);
    // The vertical offset is positive because content moves up as it scrolls down; horizontal
    // content moves left, hence the negated x.
    m_scrollRectContent.anchoredPosition = (eDirection == Direction.VERTICAL) ? new Vector2(0, scroll_offset) : new Vector2(-scroll_offset, 0);
    m_diffPosition = scroll_diff;

    // スクロールアイテムを生成する
    for (int ii = start_item_no; ii < start_item_no + m_scrollItemCount; ii++)
    {
      var item = Instantiate(eScrollItemBase);
      item.SetParent(transform, false);
      item.name = string.Format("{0}_{1:D}", eScrollItemBase.name, ii);
      item.anchoredPosition = (eDirection == Direction.VERTICAL) ? new Vector2(0.0f, -m_scrollItemSize * ii) : new Vector2(m_scrollItemSize * ii, 0.0f);
      m_scrollItemList.AddLast(item);

      // アクティブ設定を行う
      var active = ii < m_updateItemCount;
      item.gameObject.SetActive(active);

      // アクティブではないならコンテンツを更新する必要はない
      if (!active) { continue; }

      m_scrollItemController.OnUpdateItem(ii, item.gameObject);
    }
  }

  //! 非公開関数
  // 動的スクロールリスト処理関数
  protected virtual void scroll()
  {
    // プロテクト 親クラス参照NULL防止
    if (m_scrollRectContent == null || m_isScrollLock) { return; }

    //!
    // 動的処理
    //!
    // 下方向のスクロール
    // 位置が差分アイテム数_1方向（デフォルトだと1アイテム分大きい任意の位置）(-1000 - 1000 = -2000)まで移動した場合
    while ((scrollRectContentPosition - m_diffPosition) < -m_scrollItemSize * eDiffItemSizeRate)
    {
      // Walkthrough with item size 100, 6 clones, rate 2, m_diffPosition -900, front item 9: at
      // position -1250 the first pass sets -1000 and moves item 9 to 1500 as content 15, and the
      // second sets -1100 and adds content 16; it stops at -150.
      m_diffPosition -= m_scrollItemSize;

      // プロテクト リストから見切れるアイテム数が存在している場合は処理を行う
      if (m_updateItemCount <= m_scrollItemCount) { continue; }

      // 先頭をリストの末尾へ移動する
      var front_item = m_scrollItemList.First.Value;
      m_scrollItemList.RemoveFirst();
      m_scrollItemList.AddLast(front_item);

      // 最下位の位置に移動する
      var new_position = m_scrollItemSize * m_scrollItemCount + (m_scrollItemSize * m_currUpdateItemNo);
      front_item.anchoredPosition = (eDirection == Direction.VERTICAL) ? new Vector2(0.0f, -new_position) : new Vector2(new_position, 0.0f);

      // 再生成する
      onUpdateScrollItem(m_currUpdateItemNo + m_scrollItemCount, front_item.gameObject);
      m_currUpdateItemNo++;
    }

    // 上方向のスクロール
    while ((scrollRectContentPosition - m_diffPosition) > 0)
    {
      // 位置が1アイテム上に移動した場合
      m_diffPosition = m_diffPosition + m_scrollItemSize;

      // プロテクト リストから見切れるアイテム数が存在している場合は処理を行う
      // プロテクト リストアイテムが非表示状態ならば処理をしない
      if (m_updateItemCount <= m_scrollItemCount && m_scrollItemList.Last.Value.gameObject.activeSelf) { continue; }

      // 末尾をリストの先頭へ移動する
      var back_item = m_scrollItemList.Last.Value;
      m_scrollItemList.RemoveLast();
      m_scrollItemList.AddFirst(back_item);

      // 先頭の位置に移動する
      m_currUpdateItemNo--;
      var new_position = m_scrollItemSize * m_currUpdateItemNo;
      back_item.anchoredPosition = (eDirection == Direction.VERTICAL) ? new Vector2(0, -new_position) : new Vector2(new_position, 0);

      // 再生成する
      onUpdateScrollItem(m_currUpdateItemNo, back_item.gameObject);
    }
  }

  // 非公開関数
  // スクロールリスト 位置取得プロパティ
  protected float scrollRectContentPosition
  {
    // Both directions are mapped so that the value becomes more negative as the list advances,
    // which is what the two loops in scroll compare against.
    get { return (eDirection == Direction.VERTICAL) ? -m_scrollRectContent.anchoredPosition.y : m_scrollRectContent.anchoredPosition.x; }
  }

  // 非公開関数
  // スクロールリスト生成 スクロールリスト動的更新イベント
  protected void onUpdateScrollItem(int item_no, GameObject game_obj)
  {
    // 制限 有限/無制限の場合（リスト数分になるように制限）
    if (eMoveType == MoveType.LIMITED || eMoveType == MoveType.UNLIMITED)
    {
      if (item_no < 0 || item_no >= m_updateItemCount)
      {
        game_obj.SetActive(false);
        return;
      }
    }
    // 無限の場合（リスト数で循環させる）
    else
    {
      // C# % keeps the sign of the dividend, so -1 % 20 is -1 and the next line turns it into 19,
      // the last content.
      item_no %= m_updateItemCount;
      if (item_no < 0) { item_no += m_updateItemCount; }
    }

    game_obj.SetActive(true);
    m_scrollItemController.OnUpdateItem(item_no, game_obj);
  }

  // 名前 スクロールリスト 再構成関数
  // start_item_no:リストの先頭番号を上から数えて何番目から表示したいか
  private void reset(int start_item_no)
  {
    // コンテンツサイズを再設定する
    if (eMoveType == MoveType.LIMITED)
    {
      var delta = m_scrollRectContent.sizeDelta;
      var size = m_scrollItemSize * m_updateItemCount;
      m_scrollRectContent.sizeDelta = (eDirection == Direction.VERTICAL) ?
                              new Vector2(delta.x, size) : new Vector2(size, delta.y);
    }

    // スクロールリストのコンテンツ変数を再設定する
    m_scrollRect.content = m_scrollRectContent;

    // 停止する
    m_scrollRect.StopMovement();

    // スクロール値を初期化する
    m_scrollRect.verticalNormalizedPosition = 1.0f;
    m_scrollRect.horizontalNormalizedPosition = 0.0f;

    // 名前 リストの先頭番号を補正する
    float scroll_offset;
    float scroll_diff;
    correctStartItemNo(ref start_item_no, out scroll_offset, out scroll_diff);

    // スクロールリストを start_item_no まで移動する
    m_scrollRectContent.localPosition = new Vector3(0, 0, m_scrollRectContent.localPosition.z);
    m_scrollRectContent.anchoredPosition = (eDirection == Direction.VERTICAL) ? new Vector2(0, scroll_offset) : new Vector2(-scroll_offset, 0);
    m_diffPosition = scroll_diff;

    // スクロールアイテムを生成する
    // スクロールアイテムを再並び替えする
    var sorted_list = m_scrollItemList.OrderBy(dto =>
                                  {return (eDirection == Direction.VERTICAL) ? -dto.anchoredPosition.y : dto.anchoredPosition.x;})
                           .ToArray();
    m_scrollItemList.Clear();
    foreach (var item_sorted in sorted_list)
    {
      m_scrollItemList.AddLast(item_sorted);
    }

    int index = start_item_no;
    for (var link = m_scrollItemList.First; link != null; link = link.Next, index++)
    {
      var base_obj = link.Value;
      base_obj.anchoredPosition = (eDirection == Direction.VERTICAL) ? new Vector2(0.0f, -m_scrollItemSize * index) : new Vector2(m_scrollItemSize * index, 0.0f);

      // アクティブ設定を行う
      var active = index < m_updateItemCount;
      base_obj.gameObject.SetActive(active);

      // アクティブではないならコンテンツを更新する必要はない
      if (!active) { continue; }

      m_scrollItemController.OnUpdateItem(index, base_obj.gameObject);
    }
  }

  // 名前 初期設置スクロールアイテム番号補正関数
  private void correctStartItemNo(ref int start_item_no, out float scroll_offset, out float scroll_diff)
  {
    // 制限 マイナス番号を無視
    if (start_item_no < 0) { start_item_no = 0; }

    // コンテンツサイズとスクロールアイテムサイズの差分から
    // 指示された番号をマイナス方向へずらすことができる数値の取得を行う
    var base_rect = m_scrollRect.GetComponent<RectTransform>();
    // The distance the content can scroll: for example 2000 of content in a 500-high viewport
    // gives 1500, so with 100 per item the start number is capped at 15.
    var diff_size = (eDirection == Direction.VERTICAL) ? m_scrollRectContent.sizeDelta.y - base_rect.rect.height : m_scrollRectContent.sizeDelta.x - base_rect.rect.width;

    // 下方向にスクロールさせることが出来ないのであれば処理する意味がないのでデフォルト設定
    if (diff_size > 0)
    {
      var max_start_item_no = (int)(diff_size / m_scrollItemSize);
      if (start_item_no > max_start_item_no) { start_item_no = max_start_item_no; }
    }else{
      // If the content is no larger than the viewport, it cannot scroll and every request starts
      // at 0.
      start_item_no = 0;
    }

    // スクロールリストの移動量をずらすことができる番号分Y軸方向にマイナス方向へ移動する
    scroll_offset = m_scrollItemSize * start_item_no;

    // 差分アイテム数_1方向 を考慮した番号をマイナス方向へずらすことができる値へ変換する
    // eDiffItemSizeRate デフォルト 2
    scroll_diff = 0;
    // Example with request 10, item size 100, rate 2: update_item_no is 8, so m_currUpdateItemNo
    // becomes 9 and scroll_diff -900, and start_item_no becomes 9, so the first clone is placed
    // one item above the offset of 1000.
    m_currUpdateItemNo = 0;

    // デフォルトのスクロールすと距離1を切る
    var update_item_no = start_item_no - eDiffItemSizeRate;
    if (0 <= update_item_no)
    {
      m_currUpdateItemNo = update_item_no + 1;
      scroll_diff = -m_scrollItemSize * m_currUpdateItemNo;
    }

    // デフォルトのスクロールすと距離1を
    start_item_no = start_item_no - (eDiffItemSizeRate - 1);
    if (start_item_no < 0) { start_item_no = 0; }
  }

  //! 公開関数
  // スクロールリスト チルトスクロール関数
  public void Slide(RectTransform pivot_item)
  {
    // Stays null until the pivot is found, so items before the pivot in list order keep their
    // positions, and a pivot not in the list moves nothing.
    float? before_item_position = null;

    foreach (var item in m_scrollItemList)
    {
      // ピボットすとなるオブジェクトを見つけた場合
      if (item == pivot_item)
      {
        // The slot just past the pivot: below it for vertical, since y decreases downward, and to
        // its right for horizontal.
        before_item_position = (eDirection == Direction.VERTICAL) ? pivot_item.anchoredPosition.y - pivot_item.sizeDelta.y : pivot_item.anchoredPosition.x + pivot_item.sizeDelta.x;
        continue;
      }

      // ピボットオブジェクトを見つけた以降の移動の場合
      if (before_item_position != null)
      {
        // チルトスライドを行う
        var item_position = item.anchoredPosition;

        // Each following item is packed after the previous one using its own size, so items of
        // different sizes are laid out end to end.
        var before_item_size = (eDirection == Direction.VERTICAL) ? -(item.sizeDelta.y) : item.sizeDelta.x;

        if (eDirection == Direction.VERTICAL) { item_position.y = (float)before_item_position; }
        else { item_position.x = (float)before_item_position; }

        item.anchoredPosition = item_position;

        // 移動量を蓄積しておく
        before_item_position += before_item_size;
      }
    }
  }

  //!
  // プロパティ
  //!
  // スクロールリスト 公開プロパティ
  public LinkedList<RectTransform> ScrollItemList { get { return m_scrollItemList; } }

  // スクロールロック 公開プロパティ
  public bool IsLockScroll
  {
    get { return m_isScrollLock; }
    // While locked, scroll returns early and m_diffPosition does not move; after unlocking, the
    // while loops catch up on all the distance covered at once.
    set { m_isScrollLock = value; }
  }
}
