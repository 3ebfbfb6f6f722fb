/*
 * Shows the guild's activity log as a scrolling list of panels, one for each notice in
 * eGuildScene.mMessanger.mGuildNotice. Each time the component is enabled it sets localized
 * headings and rebuilds the list. Old panels are destroyed, new ones are cloned from a template
 * into the grid, and the grid is sized from its row count so that vertical scrolling is on only
 * when the content is taller than the viewport. The trophy button goes to the search view when
 * that is active, otherwise to the guild scene.
 */
using DataBase;
using UnityEngine;
using UnityEngine.UI;

namespace GuildClient
{

    public class GuildActiveLog : MonoBehaviour
    {
        public GuildScene                   eGuildScene;
        public GuildSearch                  eGuildSearch;

        public Button                       eBtnTrophy;

        public Scrollbar                    eScrollbar; //!< スクロールを行うオブジェクトバー
        public ScrollRect                   eScrollRect;
        public GridLayoutGroup              eLayout; //!< ギルドメンバーを並べるレイアウト
        public GameObject                   eActiveLogPanelObject;

        public Text                         eTitleText;  
        public Text                         eSubTitleText;
        public Text                         eSubDateText;

        /// <summary>
        /// Panels currently shown; Generate destroys them and starts a new list.
        /// </summary>
        private System.Collections.Generic.List<GuildActiveLogPanel> m_panel;

        void OnApplicationQuit()
        {
            // Destroys this component when the application quits.
            Destroy(this);
        }


        void OnEnable()
        {
            localize();
            Generate();
        }

        void Reset()
        {
            // Unity also calls a method named Reset in the editor when the component is added or
            // reset; m_panel is null then, so nothing happens.
            if (m_panel != null )
            {
                for (int i = 0; i < m_panel.Count; i++)
                {
                    if ( m_panel[i] != null)
                    {
                        Destroy(m_panel[i].gameObject);
                        m_panel[i] = null;
                    }
                }
                m_panel = null;
            }
        }

        public void Generate()
        {
            Reset();

            m_panel = new System.Collections.Generic.List<GuildActiveLogPanel>();

            if (eLayout != null)
            {
                if( eActiveLogPanelObject != null)
                {
                    // eGuildScene and its mMessanger must be set here, since the notice list is
                    // read through them without a check.
                    for (int i = 0; i < eGuildScene.mMessanger.mGuildNotice.Count; i++)
                    {
                        GameObject gameObj = GameObject.Instantiate(eActiveLogPanelObject) as GameObject;
                        gameObj.transform.SetParent(eLayout.transform);
                        // SetParent keeps world scale by default, so local scale is set back to
                        // one to fit the grid; the clone is activated in case the template is
                        // inactive.
                        gameObj.GetComponent<RectTransform>().localScale = Vector3.one;
                        gameObj.gameObject.SetActive(true);

                        var panel = gameObj.GetComponent<GuildActiveLogPanel>();
                        panel.Init(eGuildScene.mMessanger.mGuildNotice[i]);
                        m_panel.Add(panel);
                    }
                }

                float height = 0f;
                if (eScrollRect != null)
                {
                    RectTransform rect_common_member = eLayout.GetComponent<RectTransform>();
                    RectTransform scrollbar_rect = eScrollRect.GetComponent<RectTransform>();

                    if (rect_common_member != null && scrollbar_rect != null)
                    {
                        // Rows are count divided by constraintCount, rounded up by adding
                        // constraintCount - 1 first, so constraintCount must be nonzero. Example:
                        // 5 notices, 2 columns, cell height 100, spacing 10 and padding 5 + 5 give
                        // 3 rows and 300 + 20 + 10 = 330. No notices give 0 rows and padding minus
                        // one spacing.
                        height = ((int)eLayout.cellSize.y * ((eGuildScene.mMessanger.mGuildNotice.Count + (eLayout.constraintCount - 1)) / eLayout.constraintCount)) + ((int)eLayout.spacing.y * (((eGuildScene.mMessanger.mGuildNotice.Count + (eLayout.constraintCount - 1)) / eLayout.constraintCount) - 1)) + (eLayout.padding.top + eLayout.padding.bottom);
                        rect_common_member.sizeDelta = new Vector2(rect_common_member.sizeDelta.x, height);
                        // Setting the y position to -height/2 lines the top of the content up with
                        // the scroll view.
                        rect_common_member.localPosition = new Vector3(rect_common_member.localPosition.x, -(height / 2f), rect_common_member.localPosition.z);
                        eScrollRect.vertical = true;
                        // Content shorter than the viewport is stretched to the viewport height
                        // with scrolling turned off, and its y position is set to 0.
                        if (height < scrollbar_rect.sizeDelta.y)
                        {
                            height = scrollbar_rect.sizeDelta.y;
                            eScrollRect.vertical = false;
                            rect_common_member.sizeDelta = new Vector2(rect_common_member.sizeDelta.x, height);
                            rect_common_member.localPosition = new Vector3(rect_common_member.localPosition.x, 0, rect_common_member.localPosition.z);
                        }
                    }

                    if (eScrollbar != null)
                    {
                        // The scrollbar shows only when the content is taller than the viewport;
                        // after the stretch above the two are equal, so it stays hidden.
                        eScrollbar.gameObject.SetActive(eScrollRect.GetComponent<RectTransform>().sizeDelta.y < height && true);
                    }
                }
            }
        }

        private void localize()
        {
            if( eTitleText != null)
            {
                eTitleText.text = TextDataManager.Change("MSG_GUILD_T_ACTLOG_TITLE");
            }

            if( eSubTitleText != null)
            {
                eSubTitleText.text = TextDataManager.Change("MSG_GUILD_T_UNIONHISTORY");
            }

            if( eSubDateText != null)
            {
                eSubDateText.text = TextDataManager.Change("MSG_GUILD_T_UNIONHISTORYTIME");
            }
        }

        /** @brief trophyshow!
         *  @param none
         *  @return none
         */
        public void ClickTrophyRoom()
        {

            // While the search view is open, the trophy request goes to it instead of the guild
            // scene.
            if (eGuildSearch.gameObject.activeSelf)
            {
                eGuildSearch.ClickTrophy();
                return;
            }

            eGuildScene.ClickGuildTrophy();
        }

    }
}
