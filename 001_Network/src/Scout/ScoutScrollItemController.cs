/*
 * Adapter that receives the scout top contents as an array and pushes one entry into each list
 * item's TopButton when the dynamic scroll list updates that slot.
 */
using UnityEngine;

namespace Scout
{
    /// <summary>
    /// スカウト画面でのテキストスクロールの管理
    /// </summary>
    public class ScoutScrollItemController : DynamicScrollItemController
    {
        ScoutTop.ScoutContentHolder[] m_contents;

        // コンテンツの取得
        public override bool GetItemContent(object[] item_contents)
        {
            if (!(item_contents is ScoutTop.ScoutContentHolder[]))
            {
                // Any other type is rejected and the previously stored contents are kept.
                return false;
            }
            m_contents = item_contents as ScoutTop.ScoutContentHolder[];
            return true;
        }

        public override void OnUpdateItem(int item_no, GameObject game_obj)
        {
            // Before contents arrive, or for slots past the end of the array, the item is left
            // unchanged.
            if (m_contents == null || item_no >= m_contents.Length)
            {
                return;
            }

            // The item object or one of its children must carry a TopButton component.
            game_obj.GetComponentInChildren<TopButton>().UpdateView(m_contents[item_no]);
        }
    }
}
