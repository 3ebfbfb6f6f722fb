/*
 * Shows one rental footballer: Init fills the position, rarity, speciality, name, level and awake
 * widgets from an OwnedFootballerData. It also instantiates a PlayerPanel prefab under ePlayer,
 * holding a CupHelper built from that footballer and the current user's profile. A click opens a
 * ProfileWindow for the player. On close, skill changes made in the window are copied back into
 * the helper's footballer, and the panel, team parameters and owning RentalPlayer are refreshed.
 * eRentalPlayer.mExclusion acts as a lock shared with the owning screen while a window is open.
 * OnDestroy clears the widgets and finalizes and destroys everything Init created.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RentalPlayerSetting
{
    public class HelperPanel : MonoBehaviour
    {
        /// <summary>
        /// Owning screen. Its mExclusion flag blocks clicks here during screen transitions and
        /// while a profile window is open.
        /// </summary>
        public RentalPlayer eRentalPlayer;
        public RawImage ePosition = null;
        public RawImage eRarity = null;
        public RawImage eSpeciality = null;
        public Text eName = null;
        public Text eLevel = null;
        public GameObject ePlayer = null;
        public Image eDisable = null;
        public GameObject eRentalPlayerPanel = null;
        public Text eAwake = null;

        private GameObject m_panel = null;
        private PlayerFacePanel m_face_panel = null;
        private PlayerPanel m_player_panel = null;
        /// <summary>
        /// Never changed in this class; every profile window opened from here gets the RENTAL type.
        /// </summary>
        private ProfileWindow.Type m_profileType = ProfileWindow.Type.RENTAL;

        /// <summary>
        /// Destroying the component on quit makes OnDestroy run its cleanup.
        /// </summary>
        void OnApplicationQuit()
        {
            Destroy(this);
        }

        /// <summary>
        /// Both panels live on m_panel, so they are finalized before m_panel itself is destroyed.
        /// Each reference is nulled, so a second pass does nothing.
        /// </summary>
        void OnDestroy()
        {
            if (ePosition != null)
            {
                ePosition.texture = null;
            }
            if (eRarity != null)
            {
                eRarity.texture = null;
            }
            if (eSpeciality != null)
            {
                eSpeciality.texture = null;
            }
            if (eName != null)
            {
                eName.text = string.Empty;
            }
            if (eLevel != null)
            {
                eLevel.text = string.Empty;
            }
            if (eAwake != null)
            {
                eAwake.text = string.Empty;
            }

            if (m_player_panel != null)
            {
                m_player_panel.finalize();
                m_player_panel = null;
            }
            
            if (m_face_panel != null)
            {
                m_face_panel.finalize();
                m_face_panel = null;
            }

            if (m_panel != null)
            {
                Destroy(m_panel);
                m_panel = null;
            }

        }

        public void ClickPlayerPanel()
        {

            // 画面遷移中は処理しない
            if (eRentalPlayer.mExclusion)
            {
                return;
            }

            // The flag is set only when a window opens, since only closing that window clears it.
            if( m_player_panel != null )
            {
                // With no PlayerPanel or no Player, no window opens and mExclusion stays false, so
                // the next click is accepted.
                Player footballer = m_player_panel.GetPlayer();
                if( footballer != null )
                {
                    eRentalPlayer.mExclusion = true;
                    // The delegate captures profileWindow so the close handler can delete the same
                    // window instance.
                    var profileWindow = ProfileWindow.InstantiateProfileWindow();
                    profileWindow.Init(
                        footballer, 
                        delegate(Player _player) {
                            this.onCloseProfileWindow(profileWindow, _player);
                        },
                        m_profileType
                    );
                }
            }

            // The decide sound plays for every click that passes the mExclusion check, even when
            // no window was opened.
            Sound.PlayDecideSE();
        }

        void onCloseProfileWindow(ProfileWindow window, Player player)
        {
            // The lock is released first, so it is cleared even when nothing is copied back.
            eRentalPlayer.mExclusion = false;

            // A null player, for example when nothing is returned from the window, skips the
            // copy-back; the window is still deleted below.
            if (player != null && m_player_panel.m_Helper.user_footballer != null)
            {
                bool isChange = false;
                OwnedFootballerData ownedFootballer = player.GetOwnedFootballer();
                // Five slots are compared: three normal skills, the set-play skill and the passive
                // skill. Only the skill id is compared, and the matching ball item id is copied
                // with it. If only skill_id2 differs, skill_id2 and skill_ball_item_id2 are
                // copied, isChange becomes true, and the refresh below runs once.
                if (m_player_panel.m_Helper.user_footballer.skill_id1 != ownedFootballer.skill_id1)
                {
                    m_player_panel.m_Helper.user_footballer.skill_id1 = ownedFootballer.skill_id1;
                    m_player_panel.m_Helper.user_footballer.skill_ball_item_id1 = ownedFootballer.skill_ball_item_id1;
                    isChange = true;
                }
                if (m_player_panel.m_Helper.user_footballer.skill_id2 != ownedFootballer.skill_id2)
                {
                    m_player_panel.m_Helper.user_footballer.skill_id2 = ownedFootballer.skill_id2;
                    m_player_panel.m_Helper.user_footballer.skill_ball_item_id2 = ownedFootballer.skill_ball_item_id2;
                    isChange = true;
                }
                if (m_player_panel.m_Helper.user_footballer.skill_id3 != ownedFootballer.skill_id3)
                {
                    m_player_panel.m_Helper.user_footballer.skill_id3 = ownedFootballer.skill_id3;
                    m_player_panel.m_Helper.user_footballer.skill_ball_item_id3 = ownedFootballer.skill_ball_item_id3;
                    isChange = true;
                }
                if (m_player_panel.m_Helper.user_footballer.setplay_skill_id != ownedFootballer.setplay_skill_id)
                {
                    m_player_panel.m_Helper.user_footballer.setplay_skill_id = ownedFootballer.setplay_skill_id;
                    m_player_panel.m_Helper.user_footballer.setplay_skill_ball_item_id = ownedFootballer.setplay_skill_ball_item_id;
                    isChange = true;
                }

                if (m_player_panel.m_Helper.user_footballer.passive_skill_id != ownedFootballer.passive_skill_id)
                {
                    m_player_panel.m_Helper.user_footballer.passive_skill_id = ownedFootballer.passive_skill_id;
                    m_player_panel.m_Helper.user_footballer.passive_skill_ball_item_id = ownedFootballer.passive_skill_ball_item_id;
                    isChange = true;
                }

                if (isChange)
                {
                    // Refresh order: the panel recomputes from the updated helper, then team
                    // parameters are reloaded, then RentalPlayer reinitializes its helper.
                    m_player_panel.UpdateParam();

                    TeamManager.mInstance.ReloadPlayerTeamParameter();

                    eRentalPlayer.ReinitializeHelper();
                }
            }
            // Runs on every close, whether or not anything changed.
            ProfileWindow.DeleteProfileWindow(window);
        }

        /// <summary>
        /// パネルの初期化
        /// </summary>
        /// <param name="index"></param>
        /// <param name="footballer"></param>
        public void Init(int index, OwnedFootballerData footballer)
        {
            // A null footballer leaves the panel empty; no prefab is created and m_player_panel
            // stays null.
            if (footballer != null)
            {
                if (footballer.pcData != null)
                {
                    this.gameObject.name = footballer.pcData.name;

                    if (ePosition != null)
                    {
                        GameCommonManager.SetPositionImage(ePosition.gameObject, footballer.pcData.position_id);
                    }
                    if (eRarity != null)
                    {
                        GameCommonManager.SetRareStarImage(eRarity.gameObject, footballer.pcData.rarity_id);
                    }
                    if (eSpeciality != null)
                    {
                        // The speciality image stays visible only when SetRarityShortImage reports
                        // that it set one.
                        eSpeciality.gameObject.SetActive(GameCommonManager.SetRarityShortImage(eSpeciality.gameObject, footballer.pcData.other_pc_footballers_specialty_id));
                    }
                    if (eName != null)
                    {
                        // Another user's custom footballer name takes precedence over the
                        // master-data name. Both are formatted with playing_year through the same
                        // MSG_COMMON_T_PLAYERNAME text.
                        if (footballer.other_user_footballer_name != null)
                        {
                            eName.text = string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), footballer.other_user_footballer_name, footballer.pcData.playing_year);
                        }
                        else
                        {
                            eName.text = string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), footballer.pcData.name, footballer.pcData.playing_year);
                        }
                    }
                }

                if (eLevel != null)
                {
                    eLevel.text = string.Format(TextDataManager.Change("MSG_COMMON_T_LEVELNUM"), footballer.level.ToString());
                }

                if (eAwake != null)
                {
                    eAwake.text = string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYER_AWAKE"), footballer.awake_level.ToString());
                    // Hidden when awake_level is 0 or less, though the text is still filled in.
                    eAwake.gameObject.SetActive(footballer.awake_level > 0);
                }

                // Each Init creates a new prefab instance; this class owns it and destroys it in
                // OnDestroy.
                m_panel = Instantiate(eRentalPlayerPanel);
                if (m_panel != null)
                {
                    m_panel.name = footballer.pcData.name;

                    PlayerPanel playerPanel = m_panel.GetComponent<PlayerPanel>();
                    if (playerPanel != null)
                    {
                        playerPanel.SetRentalPlayer(eRentalPlayer);
                        playerPanel.m_Index = index;
                        // The helper is assigned before UpdateParam, so the panel's parameters are
                        // computed from this footballer.
                        playerPanel.m_Helper = getCupHelper(footballer);
                        playerPanel.UpdateParam();
                        m_player_panel = playerPanel;
                    }

                    // 設定
                    m_panel.transform.SetParent(ePlayer.transform, false);
                    // Uses playerPanel.mPlayer as set up by UpdateParam above.
                    m_face_panel = m_panel.GetComponent<PlayerFacePanel>();
                    if (m_face_panel != null)
                    {
                        m_face_panel.SetPlayer(playerPanel.mPlayer, PlayerPanelBase.Category.ScrollList, true);
                    }

                    RectTransform rect = m_panel.GetComponent<RectTransform>();
                    // Parenting used worldPositionStays false, so this fixed (64, 64) offset is
                    // relative to ePlayer.
                    rect.localPosition = new Vector3(64, 64, 0);
                }
            }
        }

        public PlayerPanel GetPlayerPanel()
        {
            return m_player_panel;
        }

        public CupHelper GetHelper()
        {
            // Needs Init to have created the panel; before that, m_player_panel is null.
            return m_player_panel.m_Helper;
        }

        public OwnedFootballerData GetFootballer()
        {
            return m_player_panel.m_Helper.user_footballer;
        }

        /// <summary>
        /// Wraps the footballer as a Pc-type helper owned by the current user, with no cup result.
        /// </summary>
        private CupHelper getCupHelper(OwnedFootballerData footballer)
        {
            CupHelper cupHelper = new CupHelper
            {
                other_user = getOtherUser(),
                cup_result = null,
                user_footballer = footballer,
                footballer_type = OwnedFootballerType.Pc,
                footballer_id = footballer.footballer_id,
            };
            return cupHelper;
        }

        /// <summary>
        /// Builds an OtherUser from the signed-in user's data in GameStateManager.mUserData. New
        /// FieldUniformItems and KeeperUniformItems objects are filled field by field rather than
        /// referencing the user's own uniform objects. Several ids are cast to int to fit
        /// OtherUser's fields.
        /// </summary>
        private OtherUser getOtherUser()
        {
            OtherUser otherUser = new OtherUser();
            UserData userData = GameStateManager.mUserData.mValue;
            
            otherUser.user_id = userData.user_id;
            otherUser.division_id= userData.division_id;
            otherUser.emblem_item_id= (int)userData.emblem_item_id;
            otherUser.club_name= userData.club_name;
            otherUser.short_club_name= userData.short_club_name;
            otherUser.level= userData.level;
            otherUser.nationality_id= (int)userData.nationality_id;
            otherUser.hometown_id= userData.hometown_id;
            otherUser.club_phrase_id= (int)userData.club_phrase_id;
            otherUser.nickname_id= (int)userData.nickname_id;

            otherUser.field_uniform_items = new FieldUniformItems();
            otherUser.field_uniform_items.shirt_item_id = userData.field_uniform_items.shirt_item_id;
            otherUser.field_uniform_items.pants_item_id = userData.field_uniform_items.pants_item_id;
            otherUser.field_uniform_items.socks_item_id = userData.field_uniform_items.socks_item_id;
            otherUser.field_uniform_items.shoes_item_id = userData.field_uniform_items.shoes_item_id;
            otherUser.field_uniform_items.gloves_item_id = userData.field_uniform_items.gloves_item_id;

            otherUser.keeper_uniform_items = new KeeperUniformItems();
            otherUser.keeper_uniform_items.shirt_item_id = userData.keeper_uniform_items.shirt_item_id;
            otherUser.keeper_uniform_items.pants_item_id = userData.keeper_uniform_items.pants_item_id;
            otherUser.keeper_uniform_items.socks_item_id = userData.keeper_uniform_items.socks_item_id;
            otherUser.keeper_uniform_items.shoes_item_id = userData.keeper_uniform_items.shoes_item_id;
            otherUser.keeper_uniform_items.gloves_item_id = userData.keeper_uniform_items.gloves_item_id;

            otherUser.friend_count = userData.friend_count;
            otherUser.friend_inviting_count = userData.friend_inviting_count;
            otherUser.friend_invited_count = userData.friend_invited_count;
            otherUser.tutorial_status = userData.tutorial_status;
            return otherUser;
        }

        /// <summary>
        /// FirstView表示用
        /// </summary>
        public void ImageRefresh()
        {
            // Does nothing before Init has created the panel.
            if( m_player_panel != null )
            { 
                m_player_panel.ImageRefresh();
            }
        }
    }
}
