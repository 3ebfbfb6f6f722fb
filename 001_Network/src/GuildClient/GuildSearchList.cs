/*
 * Builds the scrolling list of guild panels for GuildSearch. Generate clears any old panels and
 * instantiates one copy of ePanelObject per guild under the grid. It marks and counts the guilds
 * that also appear in the joins list, sizes the grid content to its row count, and updates the hit
 * and applying counters. Reset destroys the panels and turns scrolling off.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Network;

namespace GuildClient
{
    public class GuildSearchList : MonoBehaviour
    {
        /// <summary>
        /// Panels from the last Generate, in guild order; null after Reset.
        /// </summary>
        private List<GuildSearchPanel> m_panel;

        public GuildScene eGuildScene;     //パネルに渡す用
        public GuildSearch eGuildSearch;   //パネルに渡す用
        public Scrollbar eScrollbar;       //スクロールバー
        public ScrollRect eScrollRect;     //スクロール領域
        public GridLayoutGroup eLayout;    //パネルレイアウト用
        public Text eSearchText;           //左上検索条件表示
        public Text eSearchHitNumText;     //右上検索数
        public Text eWaitingNumText;       //右上申請中数
        public GameObject ePanelObject;    //パネル実態

        public Text eTitleText;    //左上検索条件ラベル
        public Text eSearchHitText;     //右上検索数ラベル
        public Text eWaitingText;          //右上申請中数ラベル
        public Text eListInfoText;         //見つからなかったテキスト

        void OnApplicationQuit()
        {
            GameObject.Destroy(this);
        }

        /// <summary>
        /// Shows zero counts until Generate runs; the applying counter is visible only for users
        /// without a guild.
        /// </summary>
        void OnEnable()
        {
            localize();

            eSearchHitNumText.text = string.Format(TextDataManager.Change("MSG_GUILD_T_GUILDLISTNUM"), 0);
            if(eGuildScene.mMessanger.mGuild == null)
            {
                eWaitingText.gameObject.SetActive(true);
                eWaitingNumText.text = string.Format(TextDataManager.Change("MSG_GUILD_T_APPLYING"), 0, 0);
            }
            else
            {
                eWaitingText.gameObject.SetActive(false);
            }
        }

        public void Reset()
        {
            // Destroys each panel's GameObject and drops the list, so the next Generate starts
            // from an empty grid. Reset hides the applying label, but Generate shows it again for
            // users without a guild.
            if (m_panel != null)
            {
                for (int i = 0; i < m_panel.Count; i++)
                {
                    if (m_panel[i] != null)
                    {
                        GameObject.Destroy(m_panel[i].gameObject);
                        m_panel[i] = null;
                    }
                }
                m_panel = null;
            }

            eWaitingText.gameObject.SetActive(false);
            eScrollRect.vertical = false;
            eScrollbar.gameObject.SetActive(false);
        }

        public void SetTitleText(string condition)
        {
            // The format itself goes through TextDataManager.Change, with the condition text as
            // {0}.
            eTitleText.text = string.Format(TextDataManager.Change("検索条件:{0}"), condition);
        }

        /// <summary>
        /// A null or empty guilds shows eListInfoText and no panels, and both counts show 0. joins
        /// may be null, in which case no guild is marked as waiting.
        /// </summary>
        public void Generate(List<Guild> guilds, List<GuildStatus> joins)
        {
            if (m_panel != null)
            {
                Reset();
            }

            eScrollbar.gameObject.SetActive(false);

            //申請中
            int l_waiting_num = 0;

            m_panel = new List<GuildSearchPanel>();
            if (guilds != null && guilds.Count > 0)
            {
                for (int i = 0; i < guilds.Count; i++)
                {
                    GameObject l_obj = GameObject.Instantiate(ePanelObject);
                    if (l_obj != null)
                    {
                        l_obj.transform.SetParent(eLayout.transform);
                        l_obj.GetComponent<RectTransform>().localScale = Vector3.one;
                        l_obj.gameObject.SetActive(true);
                        GuildSearchPanel l_panel = l_obj.GetComponent<GuildSearchPanel>();
                        if (l_panel != null)
                        {
                            //申請中判定
                            bool l_is_waiting = false;
                            if (joins != null)
                            {
                                // A guild counts as waiting when its guild_id matches the guild of
                                // any entry in joins; the break keeps each guild from adding more
                                // than one to l_waiting_num.
                                for (int j = 0; j < joins.Count; j++)
                                {
                                    if (guilds[i].guild_id == joins[j].guild.guild_id)
                                    {
                                        l_is_waiting = true;
                                        l_waiting_num++;
                                        break;
                                    }
                                }
                            }
                            // i is the guild's position in guilds, which is the index GuildSearch
                            // uses for its selection.
                            l_panel.Init(i, this, guilds[i], l_is_waiting);
                            m_panel.Add(l_panel);
                        }
                    }
                }

                float l_height = 0.0f;
                RectTransform l_rect = eLayout.GetComponent<RectTransform>();
                RectTransform l_clip = eScrollRect.GetComponent<RectTransform>();
                if (l_rect != null && l_clip != null)
                {
                    // Rows are guilds.Count divided by constraintCount, rounded up. Example: 5
                    // guilds, 2 columns, cell height 100, spacing 10, padding 20+20: rows =
                    // (5+1)/2 = 3, height = 300 + 10*2 + 40 = 360. The content is then moved down
                    // by half its height.
                    l_height = (int)eLayout.cellSize.y * ((guilds.Count + (eLayout.constraintCount - 1)) / eLayout.constraintCount) +
                            (int)eLayout.spacing.y * (((guilds.Count + (eLayout.constraintCount - 1)) / eLayout.constraintCount) - 1) +
                            (eLayout.padding.top + eLayout.padding.bottom);
                    l_rect.sizeDelta = new Vector2(l_rect.sizeDelta.x, l_height);
                    l_rect.localPosition = new Vector3(l_rect.localPosition.x, -l_height / 2.0f, l_rect.localPosition.z);
                    eScrollRect.vertical = true;
                    // Content shorter than the viewport is stretched to the viewport height,
                    // placed at 0 and made non-scrollable.
                    if (l_height < l_clip.sizeDelta.y)
                    {
                        l_height = l_clip.sizeDelta.y;
                        eScrollRect.vertical = false;
                        l_rect.sizeDelta = new Vector2(l_rect.sizeDelta.x, l_height);
                        l_rect.localPosition = new Vector3(l_rect.localPosition.x, 0.0f, l_rect.localPosition.z);
                    }
                }
                // After that clamp, l_height equals the viewport height, so the scrollbar appears
                // only when the content is taller than the viewport.
                eScrollbar.gameObject.SetActive(eScrollRect.GetComponent<RectTransform>().sizeDelta.y < l_height ? true : false);
                eListInfoText.gameObject.SetActive(false);
            }
            else
            {
                eListInfoText.gameObject.SetActive(true);
            }

            eSearchHitNumText.text = string.Format(TextDataManager.Change("MSG_GUILD_T_GUILDLISTNUM"), guilds != null ? guilds.Count : 0);

            if (eGuildScene.mMessanger.mGuild == null)
            {
                eWaitingText.gameObject.SetActive(true);
                if(guilds != null)
                {
                    // Shows how many of the listed guilds are in joins against the total listed.
                    eWaitingNumText.text = string.Format(TextDataManager.Change("MSG_GUILD_T_APPLYING"), l_waiting_num, guilds.Count);
                }
                else
                {
                    eWaitingNumText.text = string.Format(TextDataManager.Change("MSG_GUILD_T_APPLYING"), 0, 0);
                }
            }
            else
            {
                eWaitingText.gameObject.SetActive(false);
            }
        }
        private void localize()
        {
            // Static labels; the count values are written separately in OnEnable and Generate.
            eSearchHitText.text = TextDataManager.Change("MSG_GUILD_T_GUILDLISTNUM2");
            eWaitingText.text = TextDataManager.Change("MSG_GUILD_T_APPLYING2");
            eListInfoText.text = TextDataManager.Change("MSG_GUILD_T_GUILDSEARCH6");
        }
    }
}
