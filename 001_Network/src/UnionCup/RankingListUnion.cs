/*
 * Builds the scrollable union ranking list from the ranking entries on the shared messenger. It
 * creates one panel per entry and uses a separate prefab for the player's own union. It then sizes
 * the grid content and turns scrolling off when everything fits. Clear destroys the created panels
 * after unloading their textures, so a rebuild starts empty. finalize releases textures and lets
 * each panel drop its references without destroying it. When there is no ranking list, a localized
 * no-data text is shown instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
namespace UnionCup
{
    public class RankingListUnion : MonoBehaviour
    {
        public  ScrollRect		  eScrollRect   = null;
        public  GridLayoutGroup   eLayout		= null;
        public  Scrollbar		  eScrollbar	= null;
        public  GameObject  	  eGuildRankPanel = null;
        public  GameObject	      eMyGuildRankPanel = null;
        public  Text              eNonRecordText = null;

        private List<UnionRankPanel>  m_panels = null;
        /// <summary>
        /// Unloads the texture of every RawImage found under the grid, which covers the emblem and
        /// flag images of the ranking panels.
        /// </summary>
        public void ReleaseRawImageTexture()
        {
            RawImage[] images = this.eLayout.GetComponentsInChildren<RawImage>();
            if (images != null)
            {
                for (int i = 0; i < images.Length; i++)
                {
                    Resources.UnloadAsset(images[i].texture);
                }
            }
        }
        public void CreateRankingPanels(Transform _parent)
        {
            // Every build starts from an empty grid, so repeated calls do not duplicate panels.
            Clear();

            if (UnionCupDataManager.GetInstance().mMessanger.mGuildRankings != null)
            {
                eNonRecordText.gameObject.SetActive(false);

                m_panels = new List<UnionRankPanel>();

                //ギルドランキングパネルの作成
                for (int i = 0; i < UnionCupDataManager.GetInstance().mMessanger.mGuildRankings.Count; ++i)
                {
                    GameObject obj = null;
                    // The player's own union is recognised by comparing the entry's guild id with
                    // the logged-in user's guild_id.
                    if (UnionCupDataManager.GetInstance().mMessanger.mGuildRankings[i].guild.guild_id == GameStateManager.mUserData.mValue.guild_id)
                    {
                        obj = Instantiate(eMyGuildRankPanel);
                    }
                    else
                    {
                        obj = Instantiate(eGuildRankPanel);
                    }

                    if (obj != null)
                    {
                        // Passing false keeps the prefab's local layout so the grid can position
                        // it as a cell.
                        obj.transform.SetParent(eLayout.transform, false);
                        obj.gameObject.SetActive(true);

                        UnionRankPanel panel = obj.GetComponent<UnionRankPanel>();
                        // Only panels that carry UnionRankPanel are tracked, and only they count
                        // toward the content height below.
                        if (panel != null)
                        {
                            panel.Init(UnionCupDataManager.GetInstance().mMessanger.mGuildRankings[i], _parent);
                            m_panels.Add(panel);
                        }
                    }
                }

                //スクロールビュー設定 パネルが少なかったらバーが消える。
                float cell_base_size = 0.0f;
                RectTransform layout = eLayout.GetComponent<RectTransform>();
                RectTransform scroll_rect = eScrollRect.GetComponent<RectTransform>();
                if (layout != null && scroll_rect != null)
                {
                    // Height is the cells plus a gap before each cell and one after the last. For
                    // 5 panels with a cell height of 100 and spacing of 10, that is 500 + 6*10 =
                    // 560. The int casts drop any fractions.
                    cell_base_size = ((int)(eLayout.cellSize.y) * m_panels.Count) + ((int)(eLayout.spacing.y) * (m_panels.Count + 1));
                    layout.sizeDelta = new Vector2(layout.sizeDelta.x, cell_base_size);
                    // Moves the content down by half its height, for example -280 for the 560
                    // case.
                    layout.localPosition = new Vector3(layout.localPosition.x, -(cell_base_size / 2.0f), layout.localPosition.z);

                    //　スクロールバー非表示処理.
                    eScrollRect.vertical = true;
                    // When the content is shorter than the viewport, for example 560 against 800,
                    // the content is stretched to 800, moved back to 0, and vertical scrolling is
                    // turned off.
                    if (cell_base_size < scroll_rect.sizeDelta.y)
                    {
                        cell_base_size = scroll_rect.sizeDelta.y;
                        eScrollRect.vertical = false;
                        layout.sizeDelta = new Vector2(layout.sizeDelta.x, cell_base_size);
                        layout.localPosition = new Vector3(layout.localPosition.x, 0, layout.localPosition.z);
                    }
                }
                // The scrollbar shows only when the content is taller than the viewport. After the
                // clamp above, the two heights are equal, and if either RectTransform was missing
                // the height is 0, so in both cases the bar stays hidden.
                eScrollbar.gameObject.SetActive(eScrollRect.GetComponent<RectTransform>().sizeDelta.y < cell_base_size && true);
            }
            else
            {
                this.eNonRecordText.gameObject.SetActive(true);
                this.eNonRecordText.text = string.Format(TextDataManager.Change("MSG_GUILD_T_NO_GAMEPLAY_DATA"));
            }
        }

        /// <summary>
        /// Textures are released before each panel is destroyed. m_panels is left null so the next
        /// build allocates a new list.
        /// </summary>
        public void Clear()
        {
            if (m_panels != null)
            {
                for (int i = 0; i < m_panels.Count; i++)
                {
                    if (m_panels[i] != null)
                    {
                        m_panels[i].ReleaseRawImageTexture();
                        GameObject.Destroy(m_panels[i].gameObject);
                        m_panels[i] = null;
                    }
                }
                m_panels = null;
            }
        }
        /// <summary>
        /// Unlike Clear, this keeps the panel objects and the list, releasing only textures and
        /// each panel's held references.
        /// </summary>
        public void finalize()
        {
            if (m_panels != null)
            {
                for (int i = 0; i < m_panels.Count; i++)
                {
                    if (m_panels[i] != null)
                    {
                        m_panels[i].ReleaseRawImageTexture();
                        m_panels[i].finalize();
                    }
                }
            }
        }
    }
}
