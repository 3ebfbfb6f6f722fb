/*
 * Builds and keeps a grid of prefab items under eContentPanel, sizing the panel's height to fit
 * the rows. On Start, init instantiates the mContentsNum items copied in Awake and computes the
 * height from rows, cell size, spacing and padding. AddObject and DeleteObject then change the
 * height by one row (ItemScale) when a row starts or empties. Each change sets m_update, so the
 * next Update shows or hides eScrollBar through IsNeedScrollBar. Reset deletes all items and
 * restores the padding-only height and start position, and SetInitPosition scrolls an item's row
 * to the top.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ScrollGridViewControl : MonoBehaviour 
{
    public GameObject eContentPanel;
    public GameObject eContentsPrefab;
    public GameObject eScrollBar;

    //表示されたものを管理する
    protected List<GameObject> m_objectList = new List<GameObject>();
    bool m_initialized = false;
    GridLayoutGroup m_layout = null;
    public int mContentsNum = 0;
    /// <summary>
    /// Working item count: seeded from mContentsNum in Awake, then changed by AddObject and
    /// DeleteObject; the row math uses this count, not the list length.
    /// </summary>
    int m_contentsNum = 0;
    /// <summary>
    /// -1 marks the row height as not yet computed.
    /// </summary>
    float m_itemScale = -1;

    /// <summary>
    /// Set on Start and after each add or delete; the next Update sets the scroll bar once and
    /// clears it.
    /// </summary>
    bool m_update = false;


    public bool mInitialized { get { return m_initialized; } }
    public int mLength
    {
        get
        {
            if (m_objectList != null)
            {
                return m_objectList.Count;
            }
            return 0;
        }
    }
    public float ItemScale
    {
        get
        {
            // Height of one row, cell height plus vertical spacing, cached on first read: a 100
            // cell with 10 spacing gives 110. It stays -1 while eContentPanel is unset.
            if (eContentPanel != null && m_itemScale == -1)
            {
                m_itemScale = mLayout.cellSize.y + mLayout.spacing.y;
            }
            return m_itemScale;
        }
    }
    public GridLayoutGroup mLayout
    {
        get
        {
            if (eContentPanel != null && m_layout == null)
            {
                m_layout = eContentPanel.GetComponent<GridLayoutGroup>();
            }
            return m_layout;
        }
    }

    void Awake()
    {
        m_objectList = new List<GameObject>();
        m_contentsNum = mContentsNum;
    }

    void Start()
    {
        init();

        // 必要なスクロールバーを見た目的に有効にする為の変更検知フラグ
        m_update = true;
    }

    /// <summary>
    /// Runs once; AddObject also calls it, so items added before Start still find the panel sized.
    /// </summary>
    private void init()
    {
        if (m_initialized)
        {
            return;
        }
        float height = 0;
        GameObject obj = null;
        for (int i = 0; i < m_contentsNum; i++)
        {
            obj = GameObject.Instantiate(eContentsPrefab);
            obj.transform.SetParent(eContentPanel.transform, false);

            m_objectList.Add(obj);

        }

        // The height is computed only when at least one item was made; with zero items the panel
        // gets height 0, without padding.
        if(obj)
        {
            GridLayoutGroup layout = mLayout;
            if (layout)
            {
                int horizontal_num = layout.constraintCount;
                // Rows round up: 7 items with constraintCount 3 give 2 + 1 = 3 rows, so height = 3
                // × cell + 2 × spacing + top and bottom padding.
                int vertical_num = (m_contentsNum / horizontal_num) + (m_contentsNum % horizontal_num > 0 ? 1 : 0);
                //縦方向の高さを決める
                height = vertical_num * layout.cellSize.y;
                if (vertical_num > 1)
                {
                    //マージンはタテ方向決めにのみ使用している
                    height += (vertical_num-1) * layout.spacing.y;
                }
                height += layout.padding.top + layout.padding.bottom;
            }
        }
        RectTransform panel = eContentPanel.GetComponent<RectTransform>();
        // The panel takes this object's width and the computed height.
        panel.sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, height);

        m_initialized = true;
    }

    void Update()
    {
        if (m_update)
        {
            if (eScrollBar)
            {
                bool bScroll = IsNeedScrollBar();
                eScrollBar.SetActive(bScroll);
            }
            m_update = false;
        }
    }

    public GameObject GetItemObject(int no)
    {
        if(no >= m_objectList.Count)
        {
            return null;
        }
        return m_objectList[no];
    }

    public void AddObjectPrefab(GameObject prefab)
    {
        GameObject obj = GameObject.Instantiate(prefab);
        AddObject(obj);
    }

    public void AddObject(GameObject obj)
    {
        init();
        RectTransform panel = eContentPanel.GetComponent<RectTransform>();
        float height = panel.sizeDelta.y;

        obj.transform.SetParent(eContentPanel.transform, false);
        m_objectList.Add(obj);
        m_contentsNum++;

        // 縦列に空白が出来ている場合はそこに入る為高さを増やさない　
        int horizontal_num = mLayout.constraintCount;
        // A row is added only when the new item starts one: with 3 columns, going from 3 to 4
        // items gives 4 % 3 = 1 and the panel grows by ItemScale, while a fifth item leaves the
        // height as is.
        if (horizontal_num == 1 || m_contentsNum % horizontal_num == 1)
        {
            //縦列の初め
            height += ItemScale;
            panel.sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, height);
        }
        m_update = true;
    }

    public void DeleteObject(GameObject obj)
    {
        RectTransform panel = eContentPanel.GetComponent<RectTransform>();
        float height = panel.sizeDelta.y;

        m_objectList.Remove(obj);
        m_contentsNum--;

        // 縦列にブロックが残っている場合はブロックがもう無い場合は高さを減らす
        int horizontal_num = mLayout.constraintCount;
        // Mirror of AddObject: with 3 columns, going from 4 to 3 items gives 3 % 3 = 0, the last
        // row is empty and the panel shrinks by ItemScale.
        if (horizontal_num == 1 || m_contentsNum % horizontal_num == 0)
        {
            //縦列のブロック数が0
            height -= ItemScale;
            panel.sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, height);
        }

        // Destroy takes effect at the end of the frame, so detaching first removes the item from
        // the panel's children at once.
        obj.transform.SetParent(null);
        GameObject.Destroy(obj);

        m_update = true;
    }

    /// <summary>
    /// Compares full rows times the last item's height with this object's height; 7 items in 3
    /// columns count as 7 / 3 = 2 rows by integer division.
    /// </summary>
    bool IsNeedScrollBar()
    {
        RectTransform gridPanel = this.gameObject.GetComponent<RectTransform>();
        if (mLength > 0)
        {
            GameObject block = m_objectList[mLength-1];
            if (block)
            {
                RectTransform rect = block.GetComponent<RectTransform>();

                int horizontal_num = mLayout.constraintCount;
                int vertical_num = (mLength / horizontal_num);
                if (vertical_num * rect.rect.height > gridPanel.rect.height)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void Reset()
    {
        if (m_objectList != null)
        {
            m_contentsNum = 0;
            // Walks backward because each DeleteObject removes from m_objectList; the count and
            // height it changes are set again below.
            for (int i = m_objectList.Count - 1; i >= 0; --i)
            {
                DeleteObject(m_objectList[i]);
            }
            m_objectList.Clear();
            m_contentsNum = 0;

            // SizeDeltaを初期値に戻す
            if (eContentPanel)
            {
                RectTransform panel = eContentPanel.GetComponent<RectTransform>();
                // Panel height with no items is the padding alone.
                int height = mLayout.padding.top + mLayout.padding.bottom;
                panel.sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, height);
            }
        }
        // Runs even when m_objectList is null, returning the content to its start position.
        resetPosition();
    }

    // 位置リセット
    void resetPosition()
    {
        if (eContentPanel == null)
            return;
        
        RectTransform panel = eContentPanel.GetComponent<RectTransform>();
        if (panel != null)
        {
            Vector3 pos3 = panel.anchoredPosition3D;
            // y = 0 is the position SetInitPosition measures its scroll offsets from.
            pos3.y = 0.0f;
            panel.anchoredPosition3D = pos3;
        }
    }

    // 指定した項目の位置までスクロールさせる(上揃え)
    public void SetInitPosition(int index)
    {
        RectTransform gridPanel = this.gameObject.GetComponent<RectTransform>();
        RectTransform panel = eContentPanel.GetComponent<RectTransform>();
        if (gridPanel == null || panel == null)
            return;

        // スクロールエリアの高さ
        float panelHeight = gridPanel.rect.height;

        // スクロール出来る幅
        float maxScroll = panel.rect.height - panelHeight;
        if (maxScroll < 0)
        {
            maxScroll = 0;
        }

        // 指定した項目までのスクロール幅
        float newScroll = this.ItemScale * index;//スクロール位置
        if (newScroll >= maxScroll)
        {
            newScroll = maxScroll;
        }

        Vector3 movePos = panel.anchoredPosition3D;
        panel.anchoredPosition3D = new Vector3(movePos.x, newScroll, movePos.z);
    }

}
