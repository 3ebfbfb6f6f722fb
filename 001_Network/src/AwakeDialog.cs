/*
 * Runs a Unity dialog where the user picks how many of each item carrying awake points to spend,
 * sends the choice to the server to raise a player's awake level, and then animates the level
 * change. Show loads the prefab, keeps it in the static m_instance and calls setUp, which stores
 * the player, a clone of it and the callback before drawing the UI. Start opens the AWAKE tab:
 * setToggle builds that tab's item list and setPage draws one page of list elements. Chosen counts
 * per item id live in m_useItemStackCounts, which setPage, changeUseItemCnt (handed to each
 * element), updateUI and OnClickExecButton share. While m_isPlayNumberAnime is set, the back
 * button and the level texts in updateUI are left alone so the coroutines can finish.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using A;
using DataBase;

/// <summary>
/// 覚醒ダイアログ
/// </summary>
public class AwakeDialog : MonoBehaviour
{
    // プレハブのパス
    private static readonly string AWAKE_DIALOG_RESOURCES_PATH = "Common/Player/Window/AwakeDialog";
    /// <summary>
    /// Seconds waited after iTween.Stop before a clone text object is destroyed, in both
    /// levelUpAnimationProc and flashText.
    /// </summary>
    private readonly float DESTORY_WAIT = 0.1f;

    // タブの種類
    private enum ToggleType
    {
        AWAKE,
        SPIRIT,
        ETC,
        /// <summary>
        /// NUM is not a tab but the count of tabs and sizes m_awakeListToggles, so the toggles must
        /// be ordered AWAKE, SPIRIT, ETC to match the casts in setToggle and index 0 in Start.
        /// </summary>
        NUM,
    }
    [SerializeField]
    private LockButton e_execLockButton;
    [SerializeField]
    private LockButton e_unselectLockButton;
    [SerializeField]
    private ProfileHeader e_profileHeader;
    // 現在の覚醒Lv
    [SerializeField]
    private Text e_awakeLevelSeparateText;
    [SerializeField]
    private Text e_prevAwakeLevelText;
    [SerializeField]
    private Text e_nextAwakeLevelText;
    // 使用した覚醒アイテムによる借用ポイント
    [SerializeField]
    private Color e_enableRequestAwakePointBodyColor = new Color(255 / 255f, 0 / 255f, 0 / 255f, 255 / 255f);
    [SerializeField]
    private Color e_disableRequestAwakePointBodyColor = new Color(255 / 255f, 255 / 255f, 255 / 255f, 255 / 255f);
    [SerializeField]
    private Text e_requestAwakePointSeparateText;
    [SerializeField]
    private Text e_nowRequestAwakePointText;
    [SerializeField]
    private Text e_maxRequestAwakePointText;
    #region PlayerItemList
    // リストの要素達
    [SerializeField]
    private List<AwakeListElement> m_awakeListElements = new List<AwakeListElement>();
    // リスト上部のトグル
    [SerializeField]
    private Toggle[] m_awakeListToggles = new Toggle[(int)ToggleType.NUM];
    // アイテム数0の文言
    [SerializeField]
    private Text e_itemNotFoundText;
    // スクロールオブジェクト
    [SerializeField]
    private GameObject e_scrollObj;
    // リストの要素のプレハブ
    [SerializeField]
    private GameObject e_awakeListElementPrefab;
    // ページボタン
    [SerializeField]
    private Button e_leftPageButton;
    [SerializeField]
    private Button e_rightPageButton;
    // ページ番号
    [SerializeField]
    private Text e_nowPageNumberText;
    [SerializeField]
    private Text e_maxPageNumberText;
    #endregion// PlayerItemList
    /// <summary>
    /// Color of the rising clone text in levelUpAnimationProc; its alpha is forced to 0 at the
    /// start and faded back up.
    /// </summary>
    [SerializeField]
    private Color e_addFontColor = new Color(0 / 255f, 100 / 255f, 255 / 255f);
    [SerializeField]
    private Color e_addFontOutlineColor = new Color(165 / 255f, 200 / 255f, 255 / 255f);
    // アップテキストアニメ時間
    [SerializeField]
    private float e_upTextWaitTime = 0.3f;
    [SerializeField]
    private float e_upTextAnimTime = 0.5f;
    /// <summary>
    /// Subtracted from the label's local position to get the clone's start point, e.g. a label at
    /// (100,50,0) starts the clone at (70,33,0) before it moves back.
    /// </summary>
    [SerializeField]
    private Vector3 e_upTextPos = new Vector3(30, 17, 0);
    /// <summary>
    /// The clone starts at this scale and is later multiplied by its inverse, so with (4,4,1) and
    /// an original scale of 1 the amount is (0.25,0.25,1) and it ends at 1.
    /// </summary>
    [SerializeField]
    private Vector3 e_upTextAnimScale = new Vector3(4, 4, 1);
    [SerializeField]
    private iTween.EaseType e_upTextMoveEase = iTween.EaseType.linear; // ※オブジェクトがUIを持っているのでeaseOutQuad等使うと最後に適用される
    [SerializeField]
    private iTween.EaseType e_upTextScaleEase;
    [SerializeField]
    private iTween.EaseType e_upTextAlphaEase;
    // ライドモーションに使う定数
    private static readonly Vector3 PARAM_ORIGINAL_SCALE = new Vector3(1, 1, 1);
    /// <summary>
    /// Pulse of the real label in paramScaleChangeEffect: grown by 1.15 over 0.15 seconds, then
    /// scaled back to PARAM_ORIGINAL_SCALE.
    /// </summary>
    private static readonly Vector3 PARAM_SCALE_CHANGE_EFFECT_SCALE = new Vector3(1.15f, 1.15f, 1);
    private static readonly iTween.EaseType PARAM_SCALE_CHANGE_EFFECT_EASE_TYPE = iTween.EaseType.linear;
    private static float PARAM_SCALE_CHANGE_EFFECT_TIME = 0.15f;

    // 1ページに表示するアイテムの最大数
    private static int MAX_PAGE_ITEM = 10;

    // インスタンス
    private static AwakeDialog m_instance = null;

    /// <summary>
    /// Called with the updated player after each successful awakening; null is allowed and skipped.
    /// </summary>
    private System.Action<Player> m_successCallback;

    // プレイヤー
    private Player m_player, m_prePlayer;

    // all Item Data
    private Dictionary<ToggleType, List<ItemStack>> m_itemStackDic = new Dictionary<ToggleType, List<ItemStack>>();
    /// <summary>
    /// setPage reads m_itemStackDic with this key, so it must name a tab that setToggle has already
    /// built.
    /// </summary>
    private ToggleType m_selectToggleType = ToggleType.AWAKE;

    /// <summary>
    /// Every clone made by getCloneObj and flashText is added here and removed just before it is
    /// destroyed.
    /// </summary>
    private List<GameObject> m_textObjectList = new List<GameObject>();

    /// <summary>
    /// Zero-based; the page buttons add or subtract 1 with no clamp and rely on being hidden at the
    /// first and last page.
    /// </summary>
    private int m_nowPageNo;

    // PlayerItemList  使用する最大アイテム数
    private Dictionary<int, int> m_useItemStackCounts = new Dictionary<int, int>();

    // 画像キャッシュ (key:アイテムID, value:画像)
    private Dictionary<int, Texture> m_itemTextureDic = new Dictionary<int, Texture>();

    /// <summary>
    /// Looked up from game constants on every read; the SPIRIT tab uses the second category below
    /// and ETC excludes both.
    /// </summary>
    private int itemCategoryAwake
    {
        get
        {
            return (int)GameConstantDataManager.Get("HEAL_ITEM_CATEGORY_AWAKE").intValue;
        }
    }
    private int itemCategorySpirit
    {
        get
        {
            return (int)GameConstantDataManager.Get("HEAL_ITEM_CATEGORY_LIMIT_BREAK").intValue;
        }
    }

    /// <summary>
    /// Total points of the current selection, e.g. an item worth 10 chosen 3 times plus one worth
    /// 50 chosen once gives 80.
    /// </summary>
    private int sumAwakePoint
    {
        get
        {
            return m_useItemStackCounts.Sum(x => ItemDataManager.Get(x.Key).awake_point * x.Value);
        }
    }

    /// <summary>
    /// Set by startLevelUpAnimation and cleared at the end of levelUpAnimationProc.
    /// </summary>
    private bool m_isPlayNumberAnime;

    /// <summary>
    /// 最初のフレームに実行
    /// </summary>
    void Start()
    {
        // Index 0 is the AWAKE tab; setToggle is then called directly so that tab's list is built
        // and page 0 drawn.
        m_awakeListToggles[0].isOn = true;
        this.setToggle(ToggleType.AWAKE, true);
    }

    ////////// public //////////
    /// <summary>
    /// ダイアログ表示
    /// </summary>
    public static void Show(Player player, System.Action<Player> callback)
    {
        // With no player no dialog is made and the callback is never called.
        if (player == null)
        {
            return;
        }

        GameObject tmpObj = Resources.Load(AWAKE_DIALOG_RESOURCES_PATH) as GameObject;
        GameObject instanceObj = GameObject.Instantiate(tmpObj) as GameObject;
        // Only the latest dialog is tracked, so Dismiss destroys only that one.
        m_instance = instanceObj.GetComponent<AwakeDialog>();

        // setUp runs straight after Instantiate, before Unity calls Start, so the player and the
        // lock state exist when Start first builds the list.
        m_instance.setUp(player, callback);
    }

    /// <summary>
    /// ダイアログ非表示
    /// </summary>
    public static void Dismiss()
    {
        if (m_instance != null)
        {
            // Undoes the AddList made in Awake; OnDestroy then clears m_instance.
            BackButtonManager.Instance.DeleteList(m_instance.gameObject);
            Destroy(m_instance.gameObject);
        }
    }

    ////////// button //////////
    public void OnClickCloseButton()
    {
        Sound.PlayCancelSE();
        // 閉じる
        Dismiss();
    }
    public void OnClickExecButton()
    {
        Sound.PlayDecideSE();

        // 押せるとき.
        var useItemStackList = m_useItemStackCounts.ToList().FindAll(x => x.Value > 0).ToArray();
        // One [itemId, count] pair per chosen item, e.g. counts {101:2, 205:0, 310:1} become
        // [[101,2],[310,1]].
        int[][] useItemStackSendArray = new int[useItemStackList.Length][];

        for (int index = 0; index < useItemStackList.Length; index++)
        {
            useItemStackSendArray[index] = new int[] { useItemStackList[index].Key, useItemStackList[index].Value };
        }

        // The lambda runs when the server answers; the request itself goes out with Send at the
        // end of the statement.
        new Network.MessageAwakening((message) =>
        {
            Network.MessageAwakening msg = message as Network.MessageAwakening;
            // On any error the dialog closes without touching player data or calling the callback.
            if (message == null || msg == null || !msg.IsErrorNone)
            {
                // エラー時は早期リターン
                Dismiss();
                return false;
            }
            // m_prePlayer is cloned before SetParameter overwrites m_player, so
            // startLevelUpAnimation can compare the old and new levels.
            OwnedFootballerData ownedFootballerData = msg.m_OwnedFootballer;

            // 前回データを設定.
            m_prePlayer = m_player.Clone();

            // プレイヤーに覚醒後データを上書きする.
            m_player.SetParameter(ownedFootballerData);
            // プロフィール更新
            this.e_profileHeader.SetPlayerParams(m_player, ProfileWindow.DispType.Default);

            // A footballer already held by StockyardDataManager is updated there; otherwise the
            // owned data is overwritten through GameStateManager.
            if (StockyardDataManager.mInstance.Get(m_player.OwnedFootballerID.user_footballer_id) != null)
            {
                // 変更
                StockyardDataManager.mInstance.Add(ownedFootballerData);
            }
            else
            {
                // 追加
                GameStateManager.OverwriteOwnedFootballerData(ownedFootballerData);
            }

            // The server's item stacks, keyed by item_id, replace local counts; a repeated item_id
            // in the response would make ToDictionary throw.
            Dictionary<int, ItemStack> dataList = msg.m_UserItemStacks.ToDictionary(data => data.item_id, data => new ItemStack(data.item_id, data.category, data.cnt));
            GameStateManager.mItemStack.UpdateData(dataList);
            // Callback, animation, list rebuild and reset run in this order; because
            // startLevelUpAnimation sets m_isPlayNumberAnime first, the updateUI inside
            // unselectAllItem leaves the level texts to the animation.
            if (m_successCallback != null)
            {
                m_successCallback(m_player);
            }

            // レベルアップ演出.
            startLevelUpAnimation();

            // アイテムリストの再構築
            this.setToggle(this.m_selectToggleType, true);

            // アイテム選択解除
            this.unselectAllItem();
            return true;
        }, (int)this.m_player.OwnedFootballerID.user_footballer_id, useItemStackSendArray).Send();
    }
    public void OnClickUnselectButton()
    {
        Sound.PlayCancelSE();

        // アイテム選択解除.
        this.unselectAllItem();
    }
    public void OnClickLeftPageButton()
    {
        Sound.PlayDecideSE();
        // No bounds check here; the left button is hidden on page 0.
        setPage(m_nowPageNo - 1);
    }
    public void OnClickRightPageButton()
    {
        Sound.PlayDecideSE();
        setPage(m_nowPageNo + 1);
    }
    public void OnChangeToggleAwake(bool isOn)
    {
        // The sound plays only when a tab turns on, but setToggle runs in both cases so a tab
        // turned off becomes clickable again.
        if (isOn)
        {
            Sound.PlayDecideSE();
        }
        this.setToggle(ToggleType.AWAKE, isOn);
    }
    public void OnChangeToggleSpirit(bool isOn)
    {
        if (isOn)
        {
            Sound.PlayDecideSE();
        }
        this.setToggle(ToggleType.SPIRIT, isOn);
    }
    public void OnChangeToggleEtc(bool isOn)
    {
        if (isOn)
        {
            Sound.PlayDecideSE();
        }
        this.setToggle(ToggleType.ETC, isOn);
    }

    /// <summary>
    /// 戻るボタンの登録
    /// </summary>
    void Awake()
    {
        // Paired with DeleteList in Dismiss.
        BackButtonManager.Instance.AddList(gameObject, false);
    }

    /// <summary>
    /// シーン遷移時に使用したアイテム種類分テクスチャを破棄
    /// </summary>
    void OnDestroy()
    {
        // m_itemTextureDic is handed to each list element in setPage, so whatever textures it
        // holds now are unloaded here.
        foreach (var texture in m_itemTextureDic.Values)
        {
            if (texture != null)
            {
                Resources.UnloadAsset(texture);
            }
        }

        m_itemTextureDic.Clear();

        // Clearing the static reference makes a later Dismiss do nothing.
        m_instance = null;
    }

    /// <summary>
    /// Update
    /// </summary>
    void Update()
    {
        // 戻るボタンで戻る
        if (m_isPlayNumberAnime == false)
        {
            // Polled each frame and skipped during the level animation, so the dialog cannot close
            // mid-animation by the back button.
            BackButtonManager.Instance.BackButtonProc(gameObject, this.OnClickCloseButton);
        }
    }

    ////////// private //////////
    // セットアップ
    private void setUp(Player player, System.Action<Player> callback)
    {
        this.m_player = player;
        // プレイヤーがnullになる事がある.
        this.m_prePlayer = player.Clone();

        this.m_successCallback = callback;

        updateUI();
    }
    // UI更新
    private void updateUI()
    {
        this.e_profileHeader.SetPlayerParams(this.m_player, ProfileWindow.DispType.Default);

        bool isMaxLevel = m_player.IsMaxAwakeLevel;
        int nowLevel = m_player.mAwakeLevel;
        // At max level next equals now and no points are required; exec is locked anyway through
        // isMaxLevel.
        int nextLevel = isMaxLevel ? nowLevel : nowLevel + 1;
        // The constant key is built from the next level, e.g. level 2 reads
        // AWAKE_REQUIRED_POINT_3.
        int needRequestPoint = isMaxLevel ? 0 : (int)GameConstantDataManager.Get("AWAKE_REQUIRED_POINT_" + nextLevel).intValue;

        // 消費ポイント.
        e_nowRequestAwakePointText.text = TextFormatter.Format(TextDataManager.Change("MSG_AWAKE_D_REQUEST_AWAKE_POINT_NOW"), sumAwakePoint);
        // 必要ポイント.
        e_maxRequestAwakePointText.text = TextFormatter.Format(TextDataManager.Change("MSG_AWAKE_D_REQUEST_AWAKE_POINT_MAX"), needRequestPoint);

        // Lvの数値アニメ時は現在のデータで更新しない.
        if (m_isPlayNumberAnime == false)
        {
            string prevText = TextDataManager.Change("MSG_AWAKE_D_AWAKE_LEVEL_PREV");
            string nextText = TextDataManager.Change("MSG_AWAKE_D_AWAKE_LEVEL_NEXT");

            e_prevAwakeLevelText.text = TextFormatter.Format(prevText, nowLevel);
            e_nextAwakeLevelText.text = TextFormatter.Format(nextText, nextLevel);
            // At max level the next label and its separator are hidden.
            e_nextAwakeLevelText.gameObject.SetActive(nowLevel != nextLevel);
            e_awakeLevelSeparateText.gameObject.SetActive(nowLevel != nextLevel);
        }

        // それぞれのロック状態を更新.
        e_execLockButton.mLocked = (isMaxLevel || sumAwakePoint < needRequestPoint);
        // Unselect is locked while all chosen counts add up to zero.
        e_unselectLockButton.mLocked = (m_useItemStackCounts.Sum(x => x.Value) == 0);

        // The enabled color is used only when exec can be pressed.
        Color requestPointTextColor = !e_execLockButton.mLocked && !isMaxLevel ? e_enableRequestAwakePointBodyColor : e_disableRequestAwakePointBodyColor;
        e_requestAwakePointSeparateText.color = e_maxRequestAwakePointText.color = e_nowRequestAwakePointText.color = requestPointTextColor;

        // アイテム使用数更新.
        m_awakeListElements.ForEach(element =>
        {
            // Only shown elements holding an item are updated; setPage adds a count entry for each
            // item it shows, which keeps the indexer below from missing.
            if (element != null && element.gameObject.activeSelf && element.ItemId != -1)
            {
                element.SetUseItemCnt(m_useItemStackCounts[element.ItemId], !e_execLockButton.mLocked);
            }
        });
    }

    /// <summary>
    /// トグルの切り替え処理
    /// </summary>
    private void setToggle(ToggleType toggleType, bool isOn)
    {
        m_selectToggleType = toggleType;

        Toggle toggle = m_awakeListToggles[(int)toggleType];
        // The selected tab is made non-interactable so it cannot be clicked off; other tabs are
        // re-enabled when they turn off.
        toggle.interactable = !isOn;
        toggle.GetComponent<LabelToggle>().UpdateView();

        if (isOn)
        {
            // タブを切り替え
            List<ItemStack> toggleItemStackList = null;

            switch (toggleType)
            {
                case ToggleType.AWAKE:
                    toggleItemStackList = GameStateManager.GetHaveCategoryItemStack(itemCategoryAwake);
                    break;
                case ToggleType.SPIRIT:
                    toggleItemStackList = GameStateManager.GetHaveCategoryItemStack(itemCategorySpirit);
                    break;
                case ToggleType.ETC:
                    // ToList makes a new list, so RemoveAll below does not change the stored item
                    // stacks.
                    toggleItemStackList = GameStateManager.mItemStack.mValue.Values.ToList();
                    if (toggleItemStackList != null && toggleItemStackList.Count > 0)
                    {
                        toggleItemStackList.RemoveAll(x => (x.category == itemCategoryAwake || x.category == itemCategorySpirit));
                    }
                    break;
            }

            // A missing list becomes empty so setPage can still show the no-item text.
            if (toggleItemStackList == null)
            {
                toggleItemStackList = new List<ItemStack>();
            }
            else
            {
                // 覚醒ポイント持ち以外除外.
                toggleItemStackList.RemoveAll(x => ItemDataManager.Get(x.item_id).awake_point <= 0);

                // ソート.
                toggleItemStackList.Sort((ItemStack a, ItemStack b) =>
                {
                    // Descending by id, e.g. ids 5, 12, 8 become 12, 8, 5.
                    return b.item_id - a.item_id;
                });
            }

            // Rebuilt each time a tab turns on, so counts updated after an awakening appear.
            m_itemStackDic[toggleType] = toggleItemStackList;

            // Changing tab always returns to the first page.
            setPage(0);
        }
    }

    // ページめくりボタンの表示 / 非表示
    private void setPage(int pageNo)
    {
        m_nowPageNo = pageNo;

        // Page count is rounded up, e.g. 23 items give 2 + 1 = 3 pages and 20 give 2.
        List<ItemStack> itemStackList = m_itemStackDic[m_selectToggleType];

        // ページ番号の表示.
        int maxPageNo = (itemStackList.Count / MAX_PAGE_ITEM) +
            (itemStackList.Count % MAX_PAGE_ITEM == 0 ? 0 : 1);

        // Left shows from page 1 on, right until the last page; with no items both hide and the
        // labels read 1 / 1.
        e_leftPageButton.gameObject.SetActive(maxPageNo > 0 && pageNo > 0);
        e_rightPageButton.gameObject.SetActive(maxPageNo > 0 && pageNo < maxPageNo - 1);

        e_nowPageNumberText.text = (pageNo + 1).ToString();
        e_maxPageNumberText.text = (maxPageNo == 0 ? 1 : maxPageNo).ToString();

        // 1ページ分取得.
        int startCountNum = pageNo * MAX_PAGE_ITEM;
        // Items left from this page's start, capped to one page, e.g. page 2 of 23 starts at 20
        // and takes 3.
        int endCount = itemStackList.Count - startCountNum;

        if (endCount > MAX_PAGE_ITEM)
        {
            endCount = MAX_PAGE_ITEM;
        }

        // 1ページ分のデータを取得.
        List<ItemStack> displayItemStack = itemStackList.GetRange(startCountNum, endCount);

        // An empty tab shows the no-item text and hides every element.
        if (displayItemStack == null || displayItemStack.Count == 0)
        {
            e_itemNotFoundText.gameObject.SetActive(true);

            // アイテムが1つもないので非表示.
            m_awakeListElements.ForEach(x => x.gameObject.SetActive(false));
        }
        else
        {
            e_itemNotFoundText.gameObject.SetActive(false);

            // アイテムリストの要素を全て非表示にし、再構成する.
            m_awakeListElements.ForEach(x => x.gameObject.SetActive(false));

            // displayItemStack.Count数分生成する.
            while (m_awakeListElements.Count < displayItemStack.Count)
            {
                // The element pool only grows; surplus elements stay hidden.
                GameObject awakeListElemObj = GameObject.Instantiate(e_awakeListElementPrefab);
                AwakeListElement element = awakeListElemObj.GetComponent<AwakeListElement>();

                if (element == null)
                {
                    // If the prefab has no AwakeListElement, setPage stops without filling the
                    // page.
                    return;
                }

                // worldPositionStays false keeps the prefab's layout values under the scroll
                // content.
                awakeListElemObj.transform.SetParent(e_scrollObj.transform, false);
                m_awakeListElements.Add(element);
            }

            // Dialogの要素数にindex数を合わせて表示を更新する.
            for (int index = 0; index < displayItemStack.Count; index++)
            {
                ItemStack itemStack = displayItemStack[index];

                // 指定のindexのボタン情報を取得.
                AwakeListElement element = m_awakeListElements[index];

                // 該当のアイテムの使用数を取得.
                int itemCnt = 0;

                // A new item id gets a 0 entry; ids already chosen keep their counts across pages
                // and tabs.
                if (!m_useItemStackCounts.TryGetValue(itemStack.item_id, out itemCnt))
                {
                    // 消費アイテム数が0の時.
                    m_useItemStackCounts[itemStack.item_id] = 0;
                }

                // セットアップ.
                element.Setup(m_itemTextureDic, itemStack, itemCnt, changeUseItemCnt, !e_execLockButton.mLocked);
                // Elements are reused by index, so element i always shows the i-th item of the
                // current page.
                element.gameObject.SetActive(true);
            }
        }
    }

    // 端末に存在するアイテム 使用数増減
    private void changeUseItemCnt(int itemId, bool isAdd)
    {
        int itemCount = 0;

        // A missing id counts as 0, and each call moves the count by exactly 1.
        m_useItemStackCounts.TryGetValue(itemId, out itemCount);

        // 所持品数以上に使用設定できないようにする処理はサーバ側で実施するため、制限なし.
        m_useItemStackCounts[itemId] = itemCount + (isAdd == true ? 1 : -1);

        // UI更新.
        updateUI();
    }

    /// <summary>
    /// 使用アイテム選択解除
    /// </summary>
    private void unselectAllItem()
    {
        // アイテムの選択を解除し、Displayの表示を更新する.
        m_useItemStackCounts.ToList().ForEach(x =>
            {
                // Iterates a snapshot from ToList, since writing to a Dictionary while enumerating
                // it throws; keys stay with value 0.
                m_useItemStackCounts[x.Key] = 0;
            });

        // UI更新.
        updateUI();
    }

    // レベルアップ演出.
    private void startLevelUpAnimation()
    {
        m_isPlayNumberAnime = true;

        // Old level and old next against new level and new next, e.g. 3→4 animates the prev label
        // 3 to 4 and the next label 4 to 5.
        int nowPrevLevel = m_prePlayer.mAwakeLevel;
        int nowNextLevel = nowPrevLevel + 1;
        int prevLevel = m_player.mAwakeLevel;
        int nextLevel = m_player.IsMaxAwakeLevel ? prevLevel : prevLevel + 1;

        // Only labels whose number changed are animated; reaching max leaves the next label
        // unanimated and hides it below.
        if (prevLevel != nowPrevLevel)
        {
            string prevText = TextDataManager.Change("MSG_AWAKE_D_AWAKE_LEVEL_PREV");
            string oldPrevLevelText = TextFormatter.Format(prevText, nowPrevLevel);
            string newPrevLevelText = TextFormatter.Format(prevText, prevLevel);

            StartCoroutine(levelUpAnimationProc(e_prevAwakeLevelText, oldPrevLevelText, newPrevLevelText));
        }

        if (nowNextLevel != nextLevel)
        {
            string nextText = TextDataManager.Change("MSG_AWAKE_D_AWAKE_LEVEL_NEXT");
            string oldNextLevelText = TextFormatter.Format(nextText, nowNextLevel);
            string newNextLevelText = TextFormatter.Format(nextText, nextLevel);

            StartCoroutine(levelUpAnimationProc(e_nextAwakeLevelText, oldNextLevelText, newNextLevelText));
        }

        // Visibility changes at once, while the texts change when their animations end.
        e_nextAwakeLevelText.gameObject.SetActive(prevLevel != nextLevel);
        e_awakeLevelSeparateText.gameObject.SetActive(prevLevel != nextLevel);
    }

    /// <summary>
    /// A clone of the label shows the new text, fades in while offset and enlarged, then shrinks
    /// and moves onto the label; the label text is then set, flashed, the clone destroyed and the
    /// flag cleared.
    /// </summary>
    private IEnumerator levelUpAnimationProc(Text original, string preText, string newText)
    {
        Vector3 originalPos = Vector3.zero;

        // カウントアップ時のオブジェクト
        RectTransform originalRectTransform = original.gameObject.GetComponent<RectTransform>();
        GameObject cloneObj = getCloneObj(original.gameObject);

        // カウントアップ時のテキスト
        Text cloneText = cloneObj.GetComponent<Text>();

        // カウントアップ時の装飾モード
        Outline cloneOutLine = cloneObj.GetComponent<Outline>();

        // 元のテキストをクリア
        cloneText.text = string.Empty;
        originalPos = originalRectTransform.localPosition;

        // カウントアップ時のフォントカラー設定
        Color startTextColor = e_addFontColor;
        // Starts transparent; ValueTo fades it to full e_addFontColor, calling the method named
        // ColorHandler on the clone each update.
        startTextColor.a = 0;

        cloneText.color = startTextColor;

        Color endTextColor = e_addFontColor;
        if (cloneOutLine != null)
        {
            cloneOutLine.effectColor = e_addFontOutlineColor;
        }

        cloneText.text = newText;

        // アニメーションパラメータ計算
        Vector3 originalScale = cloneText.gameObject.transform.localScale;
        // Inverse of e_upTextAnimScale applied to the original scale, so ScaleBy brings the
        // enlarged clone back to the label's size.
        Vector3 endAnimScale = new Vector3(originalScale.x / e_upTextAnimScale.x, originalScale.y / e_upTextAnimScale.y, originalScale.z / e_upTextAnimScale.z);

        cloneText.gameObject.transform.localScale = e_upTextAnimScale;
        // The clone starts offset from the label and MoveTo below returns it to originalPos.
        cloneText.gameObject.transform.localPosition = originalRectTransform.localPosition - e_upTextPos;

        // 待ってからスケールと位置を変化させる
        iTween.ValueTo(cloneText.gameObject, iTween.Hash("from", cloneText.color, "to", endTextColor, "time", e_upTextWaitTime, "onupdate", "ColorHandler",
            "onupdatetarget", cloneText.gameObject, "easetype", e_upTextAlphaEase));

        // Scaling and moving start only after the fade-in time.
        yield return new WaitForSeconds(e_upTextWaitTime);

        iTween.ScaleBy(cloneText.gameObject, iTween.Hash("amount", endAnimScale, "time", e_upTextAnimTime, "easetype", e_upTextScaleEase));
        iTween.MoveTo(cloneText.gameObject, iTween.Hash("position", originalPos, "time", e_upTextAnimTime, "islocal", true, "easetype", e_upTextMoveEase));

        yield return new WaitForSeconds(e_upTextAnimTime);

        // 本物の値の更新
        original.text = newText;

        // 最後のみ点滅際アニメーション実行
        StartCoroutine(flashText(original));

        // クローンのアニメ終了前に破棄しない為に停止
        iTween.Stop(cloneText.gameObject);

        // The short wait after stopping iTween lets the clone settle before it is destroyed.
        yield return new WaitForSeconds(DESTORY_WAIT);

        // クローンのオブジェクトを破棄
        m_textObjectList.Remove(cloneObj);
        GameObject.Destroy(cloneObj);

        // 数値アニメ終了.
        m_prePlayer = m_player.Clone();
        // Cleared after m_prePlayer is refreshed so the next awakening compares against the
        // current level.
        m_isPlayNumberAnime = false;

        yield return true;
    }

    /// <summary>
    /// アップするテキストのクローン
    /// </summary>
    private GameObject getCloneObj(GameObject obj)
    {
        if (obj == null)
        {
            return null;
        }

        RectTransform objRectTransform = obj.gameObject.GetComponent<RectTransform>();

        // The clone is placed under the label's parent with the label's local scale and position.
        GameObject cloneObj = GameObject.Instantiate(obj, objRectTransform.localPosition, objRectTransform.localRotation) as GameObject;
        m_textObjectList.Add(cloneObj);

        // Outline更新の為コンポーネントをアタッチ
        cloneObj.AddComponent<TextUpdater>();

        // 親子関係設定
        RectTransform cloneRectTransform = cloneObj.GetComponent<RectTransform>();

        // SetParent keeps world position by default, so scale and local position are reassigned
        // after it.
        cloneRectTransform.SetParent(obj.gameObject.transform.parent);
        cloneRectTransform.localScale = objRectTransform.localScale;
        cloneRectTransform.localPosition = objRectTransform.localPosition;

        return cloneObj;
    }

    /// <summary>
    /// 点滅アニメーション
    /// </summary>
    private IEnumerator flashText(Text original)
    {
        // A half-transparent copy doubles in size and fades to zero over this time while the real
        // label pulses.
        float waitTime = 0.5f;

        RectTransform textRect = original.gameObject.GetComponent<RectTransform>();

        GameObject cloneObj = GameObject.Instantiate(original.gameObject, textRect.position, textRect.localRotation) as GameObject;
        m_textObjectList.Add(cloneObj);

        // Outline更新の為コンポーネントをアタッチ
        cloneObj.AddComponent<TextUpdater>();

        // 親子関係設定
        RectTransform cloneRectTransform = cloneObj.GetComponent<RectTransform>();

        cloneRectTransform.SetParent(textRect.parent);
        cloneRectTransform.localScale = textRect.localScale;
        cloneRectTransform.localPosition = textRect.localPosition;

        Text cloneText = cloneObj.GetComponent<Text>();

        // Runs alongside the flash and pulses the real label, not the copy.
        StartCoroutine(paramScaleChangeEffect(original.gameObject));

        Color color = cloneText.color;

        cloneText.color = new Color(color.r, color.g, color.b, 150.0f / 255.0f);
        Color endTextColor = new Color(color.r, color.g, color.b, 0);

        // ScaleBy multiplies the copy's current scale, so it ends at twice its start.
        iTween.ScaleBy(cloneText.gameObject, iTween.Hash("amount", new Vector3(2, 2, 1), "time", waitTime, "easetype", iTween.EaseType.linear));
        iTween.ValueTo(cloneText.gameObject, iTween.Hash("from", cloneText.color, "to", endTextColor, "time", waitTime,
            "onupdate", "ColorHandler", "onupdatetarget", cloneText.gameObject, "easetype", iTween.EaseType.linear));

        yield return new WaitForSeconds(waitTime);

        // Tweens are stopped before the wait and destroy so nothing drives the copy after it is
        // gone.
        iTween.Stop(cloneObj);

        yield return new WaitForSeconds(DESTORY_WAIT);

        // クローンのオブジェクトを破棄
        m_textObjectList.Remove(cloneObj);
        GameObject.Destroy(cloneObj);

        yield return true;
    }

    // パラメータ変更演出
    private IEnumerator paramScaleChangeEffect(GameObject obj)
    {
        // ScaleBy multiplies the current scale by 1.15; ScaleTo below returns it to (1,1,1)
        // whatever scale it started at.
        iTween.ScaleBy(obj, iTween.Hash("amount", PARAM_SCALE_CHANGE_EFFECT_SCALE, "time", PARAM_SCALE_CHANGE_EFFECT_TIME, "easetype", PARAM_SCALE_CHANGE_EFFECT_EASE_TYPE));

        yield return new WaitForSeconds(PARAM_SCALE_CHANGE_EFFECT_TIME);

        iTween.ScaleTo(obj, iTween.Hash("scale", PARAM_ORIGINAL_SCALE, "time", PARAM_SCALE_CHANGE_EFFECT_TIME, "easetype", PARAM_SCALE_CHANGE_EFFECT_EASE_TYPE));

        yield return true;
    }
}
