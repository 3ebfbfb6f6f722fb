/*
 * Rebuilds a scrollable grid of guild ranking rows from the messenger's guild rankings each time
 * it is enabled. Each ranking gets a GuildRankPanel together with its position in the list, which
 * the row later passes on when its profile button is clicked. Earlier rows are destroyed first,
 * and the grid is sized and its scrolling set up the same way as in the club ranking list.
 */
namespace GuildCup {
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    ///ランキング一覧
    /// </summary>
    public class RankingListGuild : MonoBehaviour {

        /// <summary>
        /// ギルドイベントシーン.
        /// </summary>
        public GuildEventScene eGuildEvent;

        /// <summary>
        /// スクロール枠
        /// </summary>
        public ScrollRect eScrollRect;

        /// <summary>
        /// グリッドレイアウトグループ.
        /// </summary>
        public GridLayoutGroup eLayout;

        /// <summary>
        /// スクロールバー.
        /// </summary>
        public Scrollbar eScrollbar;

        /// <summary>
        /// ギルドランキングパネル.
        /// </summary>
        public GameObject eGuildRankPanel;

        /// <summary>
        /// Holds the rows from the last build for clear. It is null until the first build and after
        /// each clear.
        /// </summary>
        List<GuildRankPanel> m_panels;
        
        //*************************************************************************
        /// <summary>
        /// アプリケーション終了時イベント
        /// </summary>
        private void OnApplicationQuit() {
            Destroy(this);
        }

        //*************************************************************************
        /// <summary>
        /// OnEnable
        /// </summary>
        private void OnEnable() {
            // Old rows are destroyed first so that reopening does not add duplicate rows.
            clear();

            // ギルドランキングデータ取得.
            if (this.eGuildEvent.mMessanger.mGuildRankings != null) {
                this.m_panels = new List<GuildRankPanel>();

                // Every entry gets a row, including null ones; GuildRankPanel.Init leaves a row
                // for a null entry with the prefab's texts and stores only its index.
                for (int index = 0; index < this.eGuildEvent.mMessanger.mGuildRankings.Count; index++) {
                    GameObject copy = Instantiate(this.eGuildRankPanel);
                    if (copy != null) {
                        copy.transform.SetParent(eLayout.transform);
                        copy.GetComponent<RectTransform>().localScale = Vector3.one;
                        copy.gameObject.SetActive(true);

                        GuildRankPanel panel = copy.GetComponent<GuildRankPanel>();
                        if (panel != null) {
                            // The index passed is the position in mGuildRankings, which is what
                            // the row later sends to GoToSearch.
                            panel.Init(this.eGuildEvent.mMessanger.mGuildRankings[index], index);
                            this.m_panels.Add(panel);
                        }
                    }
                }

                float height = 0f;
                RectTransform layout_rectT = eLayout.GetComponent<RectTransform>();
                RectTransform scroll_rectT = eScrollRect.GetComponent<RectTransform>();

                if (layout_rectT != null && scroll_rectT != null) {
                    // The height is the cell height times the number of rows, rounded up. For
                    // example, 5 rows with one column and a cell height of 80 give 400. A
                    // constraintCount of 0 makes the integer division throw.
                    height = (int)this.eLayout.cellSize.y * ((this.m_panels.Count + (this.eLayout.constraintCount - 1)) / this.eLayout.constraintCount);
                    layout_rectT.sizeDelta = new Vector2(layout_rectT.sizeDelta.x, height);
                    layout_rectT.localPosition = new Vector3(layout_rectT.localPosition.x, -(layout_rectT.sizeDelta.y / 2), layout_rectT.localPosition.z);

                    eScrollRect.vertical = true;
                    // A list shorter than the viewport is stretched to fill it and vertical
                    // scrolling is turned off. An empty ranking list always ends up here.
                    if (layout_rectT.sizeDelta.y < scroll_rectT.sizeDelta.y) {
                        height = scroll_rectT.sizeDelta.y;
                        eScrollRect.vertical = false;
                        layout_rectT.sizeDelta = new Vector2(layout_rectT.sizeDelta.x, height);
                        layout_rectT.localPosition = new Vector3(layout_rectT.localPosition.x, 0f, layout_rectT.localPosition.z);
                    }
                }

                // The scrollbar shows only when the content is taller than the viewport.
                this.eScrollbar.gameObject.SetActive(this.eScrollRect.GetComponent<RectTransform>().sizeDelta.y < height ? true : false);
            }
        }

        //*************************************************************************
        /// <summary>
        /// 削除
        /// </summary>
        public void Clear() {
            // Public entry so other code can empty the list without disabling this object.
            clear();
        }

        //*************************************************************************
        /// <summary>
        /// 削除
        /// </summary>
        private void clear() {
            if (this.m_panels != null) {
                for (int index = 0; index < this.m_panels.Count; index++) {
                    if (this.m_panels[index] != null) {
                        // Destroys each row's GameObject, then clears the slot, so the list holds
                        // no destroyed references before it is set to null.
                        Destroy(this.m_panels[index].gameObject);
                        this.m_panels[index] = null;
                    }
                }
                this.m_panels = null;
            }
        }
    }
}
