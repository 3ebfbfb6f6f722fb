/*
 * One row of the union ranking list, and the entry point to another union's detail screen. Init
 * fills the rank, icon, emblem, flag, names and points from a GuildRanking and remembers the
 * ranking screen's transform. ClickProfile asks the shared messenger for that union's cup results
 * and moves to GET_GUILD_CUP_RESULTS. Update waits until the connection is idle; on an OK status
 * it loads the OtherUnionInfo prefab beside the ranking screen and hides the ranking screen.
 * BackFromOtherUnionInfo undoes this: it shows the ranking again, destroys the detail screen and
 * returns the menu's return button to the ranking screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnionCup
{
    public class UnionRankPanel : MonoBehaviour
    {
        private enum NetworkState
        {
            NONE = 0,
            GET_GUILD_CUP_RESULTS = 1,

            ERROR,
        }

        public Text eRankText;
        public GameObject eRankImageObj;
        public RawImage eEmblemImage;
        public RawImage eNationalityImage;

        public Text eGuildNameText;
        public Text eClubNameText;
        public Text eChatNameText;
        public Text eTotalPtsNumText;

        /// <summary>
        /// NONE means a new request may be sent. GET_GUILD_CUP_RESULTS blocks further requests
        /// until Update handles the reply.
        /// </summary>
        private NetworkState m_state = NetworkState.NONE;
        /// <summary>
        /// The ranking screen's transform, set by Init. Update hides it and parents the detail
        /// screen to its parent.
        /// </summary>
        private Transform m_parent = null;
        private OtherUnionInfo m_infoObj = null;
        private GuildRanking m_ranking = null;

        private static readonly string OTHER_UNION_PREFAB_NAME = "Scene/GuildEvent/Prefab/OtherUnionInfo";

        /// <summary>
        /// Destroys the detail screen if it is open and drops all held references. The panel object
        /// itself stays alive.
        /// </summary>
        public void finalize()
        {
            if (m_infoObj != null)
            {
                Destroy(m_infoObj.gameObject);
                m_infoObj = null;
            }

            eRankText = null;
            eRankImageObj = null;  
            eEmblemImage = null;  
            eNationalityImage = null;  
	                            
            eGuildNameText = null;  
            eClubNameText = null;  
            eChatNameText = null;  
            eTotalPtsNumText = null;  
            m_parent = null;
            m_ranking = null;
        }

        void OnEnable()
        {
            localize();
            return;
        }
        public void ClickProfile()
        {
            Messanger messenger = null;
            // リクエスタ生成
            if ((messenger = UnionCupDataManager.GetInstance().mMessanger) != null
                && m_state == NetworkState.NONE)
            {
                messenger.GetGuildCupResults(
                            m_ranking.guild.guild_id,
                            messenger.mRankingGuildCupScheduleId,
                         new Messanger.MessageAfter(callbackGetGuildCupResults));
                m_state = NetworkState.GET_GUILD_CUP_RESULTS;
            }

            Sound.PlayDecideSE();
            return;
        }
        /// <summary>
        /// A GUILD_NOT_FOUND failure is handled here: it shows a dialog, resets the state to NONE
        /// and reports true. Other failures return false and leave the state set, so Update resets
        /// it once the connection ends.
        /// </summary>
        private bool callbackGetGuildCupResults(bool result)
        {
            if (!result)
            {
                Messanger messanger = UnionCupDataManager.GetInstance().mMessanger;

                if (messanger.mStatusCode == Network.StatusCode.GUILD_NOT_FOUND)
                {
                    DialogManager.mInstance.CallAppliDialogBase(
                        TextDataManager.Change("MSG_GUILDCUP_D_UNIONNOTFOUND"),
                        BaseDialog.ButtonType.Ok,
                        delegate (Dialog dialog, int btn_result) {
                        },
                        true);

                    m_state = NetworkState.NONE;
                    result = true;
                }
            }
            return result;
        }

        void Update()
        {

            updateMessage();
            return;
        }
        
        private void updateMessage()
        {
            Messanger messanger = UnionCupDataManager.GetInstance().mMessanger;

            if (null == messanger)
            {
                return;
            }

            // 通信中は待つ
            if (messanger.IsConnect())
            {
                return;
            }

            // Runs only after the connection has finished. In GET_GUILD_CUP_RESULTS, an OK status
            // opens the detail screen; any other status just returns to NONE.
            switch (m_state)
            {
                // 通常
                case NetworkState.NONE:
                    break;
               case NetworkState.GET_GUILD_CUP_RESULTS:
                    // OK
                    if (messanger.mStatusCode == Network.StatusCode.OK)
                    {
                        Object obj = Resources.Load(OTHER_UNION_PREFAB_NAME);
                        GameObject o = Instantiate(obj) as GameObject;

                        // The detail screen becomes a sibling of the ranking screen, not its
                        // child, so it stays active when the ranking screen is deactivated below.
                        o.transform.SetParent(m_parent.parent, false);

                        // The detail screen gets BackFromOtherUnionInfo as its callback, so its
                        // back action returns here.
                        m_infoObj = o.GetComponent<OtherUnionInfo>();

                        // もどるボタン押した時の処理割り込ませる
                        m_infoObj.Init(
                            m_ranking.guild,
                            BackFromOtherUnionInfo);
                            

                        // 自分のパネルを非アクティブにします
                        m_parent.gameObject.SetActive(false);

                    }

                    // Reset whatever the status was, so the row can be tapped again.
                    m_state = NetworkState.NONE;
                    break;
            }
        }

        /// <summary>
        /// Needs the detail screen to still exist, and needs m_parent to carry a UnionCupRanking
        /// component.
        /// </summary>
        public void BackFromOtherUnionInfo()
        {
            // 再びパネルアクティブじゃい！
            m_parent.gameObject.SetActive(true);

            // 他ギルド情報削除
            Destroy(m_infoObj.gameObject);
            m_infoObj = null;

            // OtherUnionInfo took over the menu's return button when it was enabled, so the
            // ranking screen's handler is restored here.
            UnionCupRanking union_ranking = m_parent.gameObject.GetComponent<UnionCupRanking>();
            MenuCommon.Instance.SetOnButtonClickReturnCallback(union_ranking.OnClickBackButton);
            return;
        }

        public void Init(
            GuildRanking rank,
            Transform parrent
            )
        {
            m_ranking = rank;
            m_parent = parrent;
            if (rank != null)
            {
                this.eRankText.text = rank.ranking.ToString();

                // Ranks at or below RANKING_ICON_BASE_BORDER show only the icon, and the plain
                // number stays set but hidden. Higher ranks show the number with the suffix from
                // GetRankEndString.
                if (rank.ranking <= GameCommonManager.RANKING_ICON_BASE_BORDER)
                {
                    eRankText.gameObject.SetActive(false);
                }
                else
                {
                    eRankText.text = rank.ranking.ToString() + GameCommonManager.GetRankEndString(rank.ranking);
                    eRankText.gameObject.SetActive(true);
                }
                GameCommonManager.SetRankingIconImage(eRankImageObj, rank.ranking);

                GuildItemsData guild_item = GuildItemsDataManager.Get(rank.guild.guild_emblem_guild_item_id);
                // The emblem is left unchanged when no guild item matches the id.
                if (guild_item != null)
                {
                    eEmblemImage.texture = guild_item.LoadImage();
                }
                GameCommonManager.SetNationalityImage(eNationalityImage.gameObject, rank.guild.nationality_id, true);

                this.eGuildNameText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_GUILDNAME"), rank.guild.guild_name);
                this.eClubNameText.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_CLUBNAME"), rank.guild.master_club_name);
                this.eChatNameText.text = string.Format(TextDataManager.Change("MSG_COMMON_T_CHATNAME"), rank.guild.master_short_club_name);
                this.eTotalPtsNumText.text = string.Format(TextDataManager.Change("MSG_GUILD_T_GUILDCUPPOINT"), rank.total_guild_get_point);

            }
        }

        /// <summary>
        /// Unloads each child RawImage texture and clears the reference. RankingListUnion.Clear
        /// calls this before destroying the panel.
        /// </summary>
        public void ReleaseRawImageTexture()
        {
            RawImage[] raw_images = this.gameObject.GetComponentsInChildren<RawImage>();
            for (int i = 0; i < raw_images.Length; i++)
            {
                Resources.UnloadAsset(raw_images[i].texture);
                raw_images[i].texture = null;
            }
        }

        private void localize()
        {
        }
    }
}
