/*
 * Rebuilds a scrollable grid of club rank rows each time it is enabled. It makes one ClubRankPanel
 * per guild member who has an in-guild ranking. Previous rows are destroyed first through clear.
 * The grid content is then sized from the row count and the cell height, and scrolling and the
 * scrollbar are turned on only when that content is taller than the scroll viewport.
 */
namespace GuildCup {
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    ///ランキング一覧
    /// </summary>
    public class RankingListClub : MonoBehaviour {

        /// <summary>
        ///ギルドイベントシーン.
        /// </summary>
        public GuildEventScene eGuildEvent;

        /// <summary>
        ///スクロール枠
        /// </summary>
        public ScrollRect eScrollRect;

        /// <summary>
        ///グリッドレイアウトグループ
        /// </summary>
        public GridLayoutGroup eLayout;

        /// <summary>
        ///スクロールバー
        /// </summary>
        public Scrollbar eScrollbar;

        /// <summary>
        ///ランキングパネル
        /// </summary>
        public GameObject eClubRankPanel;

        /// <summary>
        /// Holds the rows created by the last OnEnable so clear can destroy them. It is null before
        /// the first build and after every clear.
        /// </summary>
        private List<ClubRankPanel> m_panels;

        //*************************************************************************
        /// <summary>
        /// アプリケーション終了時イベント
        /// </summary>
        private void OnApplicationQuit() {
            Destroy(this);
        }

        //*************************************************************************
        /// <summary>
        /// 有効時イベント.
        /// </summary>
        private void OnEnable() {
            // The old rows must be destroyed before new ones are made, or rows from the last
            // opening would stay in the grid next to the new ones.
            clear();

            if (eGuildEvent.mMessanger.mCurrentGuildCupResult != null &&
                eGuildEvent.mMessanger.mCurrentGuildCupResult.guild_cup_members != null) {
                m_panels = new List<ClubRankPanel>();

                for (int index = 0; index < eGuildEvent.mMessanger.mCurrentGuildCupResult.guild_cup_members.Count; index++) {
                    // Members with a null in_guild_ranking get no row, so the list can be shorter
                    // than the member list.
                    if(eGuildEvent.mMessanger.mCurrentGuildCupResult.guild_cup_members[index] != null &&
                        eGuildEvent.mMessanger.mCurrentGuildCupResult.guild_cup_members[index].in_guild_ranking != null) {
                        GameObject coppy = Instantiate(this.eClubRankPanel);
                        if (coppy != null ) {
                            coppy.transform.SetParent(eLayout.transform);
                            // Scale is reset after re-parenting so the copy appears at its prefab
                            // size inside the layout.
                            coppy.GetComponent<RectTransform>().localScale = Vector3.one;
                            coppy.gameObject.SetActive(true);

                            ClubRankPanel panel = coppy.GetComponent<ClubRankPanel>();
                            if (panel != null) {
                                panel.Init(eGuildEvent.mMessanger.mCurrentGuildCupResult.guild_cup_members[index]);
                                m_panels.Add(panel);
                            }
                        }
                    }
                }

                float height = 0f;

                RectTransform layout_rectT = eLayout.GetComponent<RectTransform>();
                RectTransform scroll_rectT = eScrollRect.GetComponent<RectTransform>();

                if (layout_rectT != null && scroll_rectT != null) {
                    // The number of rows rounds up: (count + constraintCount - 1) /
                    // constraintCount in integer math. For example, 7 rows with constraintCount 2
                    // give 4 grid rows, and with a cell height of 100 the height is 400.
                    // constraintCount must not be 0, or the integer division throws.
                    height = (int)eLayout.cellSize.y * ((this.m_panels.Count + (this.eLayout.constraintCount - 1)) / this.eLayout.constraintCount);
                    layout_rectT.sizeDelta = new Vector2(layout_rectT.sizeDelta.x, height);
                    // The content is moved down by half its new height.
                    layout_rectT.localPosition = new Vector3(layout_rectT.localPosition.x, -(layout_rectT.sizeDelta.y / 2), layout_rectT.localPosition.z);

                    eScrollRect.vertical = true;
                    // Content shorter than the viewport is stretched to the viewport height,
                    // placed at y 0, and made unable to scroll vertically. An empty list always
                    // ends up here.
                    if (layout_rectT.sizeDelta.y < scroll_rectT.sizeDelta.y) {
                        height = scroll_rectT.sizeDelta.y;
                        eScrollRect.vertical = false;
                        layout_rectT.sizeDelta = new Vector2(layout_rectT.sizeDelta.x, height);
                        layout_rectT.localPosition = new Vector3(layout_rectT.localPosition.x, 0f, layout_rectT.localPosition.z);
                    }
                }

                // The scrollbar shows only when the content is taller than the viewport. In the
                // stretched case the height equals the viewport, so it stays hidden; if either
                // RectTransform was missing, height stays 0 and it is hidden too.
                eScrollbar.gameObject.SetActive(this.eScrollRect.GetComponent<RectTransform>().sizeDelta.y < height ? true : false);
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
                        // Destroys the row's whole GameObject, not only the ClubRankPanel
                        // component, so the row leaves the grid.
                        Destroy(this.m_panels[index].gameObject);
                        this.m_panels[index] = null;
                    }
                }
                this.m_panels = null;
            }
        }
    }
}
