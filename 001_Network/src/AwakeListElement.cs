/*
 * Displays one item row in an awakening list: its name, awake points, image, remaining stock and
 * how many are set to be used. Setup caches the item stack and a change callback, fills the fixed
 * texts, then passes to SetUseItemCnt, which fills the counts and locks the buttons. The add and
 * sub buttons never change the count themselves. They only report the item id and a direction to
 * the callback, so the counts shown change only when the owner calls SetUseItemCnt again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AwakeListElement : MonoBehaviour
{
    [SerializeField]
    private RawImage e_itemRawImage;
    [SerializeField]
    private Text e_itemNameText;
    [SerializeField]
    private Text e_itemStockNumText;
    [SerializeField]
    private Text e_awakePointNumText;
    [SerializeField]
    private Text e_itemUseNumText;
    [SerializeField]
    private LockButton e_addButton;
    [SerializeField]
    private LockButton e_subButton;
    private ItemStack m_itemStack;
    private System.Action<int, bool> m_onChangeItemCallback;

    /// <summary>
    /// Returns -1 until Setup has stored an item stack.
    /// </summary>
    public int ItemId
    {
        get { return m_itemStack == null ? -1 : m_itemStack.item_id; }
    }

    void Start()
    {
    }

    void OnDestroy()
    {
        if (e_itemRawImage.texture != null)
        {
            e_itemRawImage.texture = null;
        }
    }

    public void Setup(Dictionary<int, Texture> itemTextureDic, ItemStack itemStack, int useCount, System.Action<int, bool> onChangeItemCallback, bool isForceLockAdd)
    {
        // Any missing input, or an item id that ItemDataManager does not know, leaves the row
        // untouched and the cached stack and callback unset.
        if (itemTextureDic == null || itemStack == null || onChangeItemCallback == null)
        {
            return;
        }

        var item = ItemDataManager.Get(itemStack.item_id);
        if (item == null)
        {
            return;
        }

        // The stack must be stored before the image step because ItemId reads it.
        m_itemStack = itemStack;
        m_onChangeItemCallback = onChangeItemCallback;

        // アイテム名表示設定
        this.e_itemNameText.text = item.name;

        // 覚醒ポイント表示設定
        this.e_awakePointNumText.text = item.awake_point.ToString();

        // 画像設定
        this.e_itemRawImage.enabled = GameCommonManager.SetItemImage(ref itemTextureDic, this.e_itemRawImage.gameObject, this.ItemId);

        // 使用アイテム数表示設定
        SetUseItemCnt(useCount, isForceLockAdd);
    }

    /// <summary>
    /// Stock shown is the stack count minus the use count; for example, a count of 5 with 2 in use
    /// shows 3 left and 2 used. Add locks once use reaches the count (5 of 5) or when
    /// isForceLockAdd is set, and sub locks at zero.
    /// </summary>
    public void SetUseItemCnt(int useCnt, bool isForceLockAdd)
    {
        this.e_itemStockNumText.text = (m_itemStack.cnt - useCnt).ToString();
        this.e_itemUseNumText.text = useCnt.ToString();

        this.e_addButton.mLocked = (useCnt >= m_itemStack.cnt || isForceLockAdd) ? true : false;
        this.e_subButton.mLocked = (useCnt <= 0) ? true : false;
    }

    public void OnClickAddButton()
    {
        if (!this.e_addButton.mLocked)
        {
            Sound.PlayDecideSE();
            // True means one more should be used; OnClickSubButton sends false for one fewer.
            m_onChangeItemCallback(m_itemStack.item_id, true);
        }
    }

    public void OnClickSubButton()
    {
        if (!this.e_subButton.mLocked)
        {
            Sound.PlayCancelSE();
            m_onChangeItemCallback(m_itemStack.item_id, false);
        }
    }
}
