/*
 * Shows which player of the currently displayed team fills each of six team roles, and reports
 * which roles may be given the goalkeeper. Init registers with BackButtonManager, hides the header
 * gauge and fills the panels through SetPlayers; Exit undoes these, and the device back button
 * reaches Exit through OnClickClose. SetPlayers also works out the goalkeeper flags once and
 * caches them for CanSetRoleGK. Role panels report removals to RemovedRole, and
 * UpdateRolePanelFromFieldPanel refreshes only the panels of the roles that one player holds.
 */
using UnityEngine;
using UnityEngine.UI;


namespace FormationMenu
{
    public class SelectRoleWindow : MonoBehaviour
    {
        public FormationEditMenu e_FormationEditMenu;

        /// <summary>
        /// Panels are looked up by role index: by slot in SetPlayers, by (int)panel.e_Role in
        /// CanSetRoleGK and by role id in UpdateRolePanelFromFieldPanel, so slot order must match
        /// the enum.
        /// </summary>
        [Tooltip("Team.TeamRoleの並び順で配列に入れてください")]
        public RolePlayerPanel[] e_RolePanel =
            new RolePlayerPanel[6];

        /// <summary>
        /// Keeps Exit from removing a back-button entry that Init never added, or removing it
        /// twice.
        /// </summary>
        bool m_isAddBackButton = false;

        // ロール選択肢としてゴールキーパーを入れられるか
        private bool[] m_canSetRoleGK;

        // Use this for initialization
        void Awake()
        {
            // The window starts hidden; Init is what shows it.
            gameObject.SetActive(false);

            for(int i = 0; i < e_RolePanel.Length ; i++)
            {
                e_RolePanel[i].SetRemoveCallback(RemovedRole);
            }
        }

        public void Init()
        {
            BackButtonManager.Instance.AddList(gameObject, false);
            m_isAddBackButton = true;

            gameObject.SetActive(true);

            MenuCommon.Instance.SetHeaderGaugeEnable(false);

            //セットする.
            SetPlayers();
        }

        public void Exit()
        {
            MenuCommon.Instance.SetHeaderGaugeEnable(true);

            if (m_isAddBackButton)
            {
                BackButtonManager.Instance.DeleteList(gameObject);
                m_isAddBackButton = false;
            }

            gameObject.SetActive(false);
        }

        public void SetPlayers()
        {
            Team team = TeamManager.mInstance.mNowShowing;

            // One entry per role slot: -1 leaves the slot empty, 11 picks the separately stored
            // mGoalKeeper, and any other value indexes mFieldPlayers.
            int[] roles = team.mRolePositions;

            for (int i = 0; i < roles.Length; i++)
            {
                if (roles[i] != -1)
                {
                    //キーパー
                    if (roles[i] == 11)
                    {
                        e_RolePanel[i].SetPlayer(team.mGoalKeeper.GetComponent<Player>());
                    }
                    //フィールドプレイヤー
                    else
                    {
                        e_RolePanel[i].SetPlayer(team.mFieldPlayers[roles[i]].GetComponent<Player>());
                    }

                    e_RolePanel[i].UpdateParam();
                    e_RolePanel[i].SetParam();
                }
                else
                {
                    //役割なし
                    e_RolePanel[i].mPlayer = null;
                    e_RolePanel[i].RemoveFaceImage();
                    e_RolePanel[i].SetPanelObjectActive(false, false);
                    e_RolePanel[i].SwitchFrameImage(false);
                }
            }

            // The goalkeeper flags are built only on the first call; later calls, including after
            // the window is reopened, reuse them.
            if (m_canSetRoleGK == null)
            {
                m_canSetRoleGK = new bool[6];
                bool isLoadLimitData = false;
                // The selection data is loaded only when it is empty and reset afterwards only if
                // it was loaded here, so data loaded elsewhere is left as it was.
                if (DataBase.ManagerBase<FinishPatternPlayerSelectionManager, FinishPatternPlayerSelection>.Count == 0)
                {
                    DataBase.ManagerBase<FinishPatternPlayerSelectionManager, FinishPatternPlayerSelection>.Instance.Load();
                    isLoadLimitData = true;
                }

                //ガチガチキーパー
                bool isGk1 = FinishPatternPlayerSelectionManager.IsCanAttackGK(101);

                //オーラキーパー
                bool isGk2 = FinishPatternPlayerSelectionManager.IsCanAttackGK(102);

                //愚直キーパー
                if (isGk1 || isGk2)
                {
                    // Each flag below comes from IsCanAttackGK for one or two pattern ids,
                    // combined with OR where two are tested; the captain flag is set true without
                    // any check.
                    m_canSetRoleGK[(int)Team.TeamRole.ShortFreeKick] = true;
                }
                else
                {
                    m_canSetRoleGK[(int)Team.TeamRole.ShortFreeKick] = false;
                }

                //正念場キーパー
                m_canSetRoleGK[(int)Team.TeamRole.PK] = isGk2;

                //熟慮キーパー
                if(FinishPatternPlayerSelectionManager.IsCanAttackGK(25) ||
                    FinishPatternPlayerSelectionManager.IsCanAttackGK(27))
                {
                    m_canSetRoleGK[(int)Team.TeamRole.LeftCornerKick] = true;
                }
                else
                {
                    m_canSetRoleGK[(int)Team.TeamRole.LeftCornerKick] = false;
                }

                //高所キーパー
                if (FinishPatternPlayerSelectionManager.IsCanAttackGK(24) ||
                     FinishPatternPlayerSelectionManager.IsCanAttackGK(26))
                {
                    m_canSetRoleGK[(int)Team.TeamRole.RightCornerKick] = true;
                }
                else
                {
                    m_canSetRoleGK[(int)Team.TeamRole.RightCornerKick] = false;
                }

                //俊足キーパー
                if (FinishPatternPlayerSelectionManager.IsCanAttackGK(103))
                {
                    m_canSetRoleGK[(int)Team.TeamRole.LongFreeKick] = true;
                }
                else
                {
                    m_canSetRoleGK[(int)Team.TeamRole.LongFreeKick] = false;
                }

                //勇気でキーパー
                m_canSetRoleGK[(int)Team.TeamRole.Captain] = true;

                //再度開いた際にもリミテッドファー期には最新で適正なものが保持されるようにする.
                if(isLoadLimitData)
                DataBase.ManagerBase<FinishPatternPlayerSelectionManager, FinishPatternPlayerSelection>.Instance.Reset();
            }
        }

        

        void Update()
        {
            //	iPhoneXの戻るデバイスボタンプロ.
            BackButtonManager.Instance.BackButtonProc(gameObject,OnClickClose);
        }

        public void OnClickClose()
        {
            Sound.PlayCancelSE();
            Exit();
        }

        public void UpdateRolePanelFromFieldPanel(PlayerPanelBase panel_base)
        {
            // A scene-wide search for the game object, done on every call.
            TheGame game = FindObjectOfType<TheGame>();

            Team toshowteam = panel_base.mPlayer.mHisTeam;

            // The player's team has its passive skills reapplied first, so the parameters read
            // below include them.
            TeamManager.mInstance.ApplyPassiveSkill(game , toshowteam );
            

            // A player can hold several roles; each role id selects a panel, so every panel
            // showing this player is refreshed.
            int[] rolenums = panel_base.mPlayer.mTeamRoleIds.ToArray();
            var isHelper = panel_base.mPlayer.IsHelper;

            for (int i = 0; i < rolenums.Length; i++)
            {
                e_RolePanel[rolenums[i]].SetPlayer(panel_base.mPlayer);
                e_RolePanel[rolenums[i]].UpdateParam();
                e_RolePanel[rolenums[i]].SetParam();
                if (isHelper)
                {
                    // For helper players the friend effect animation timing is taken from the
                    // field panel, which is cast to PlayerPanel here.
                    e_RolePanel[rolenums[i]].SetFriendEffectAnimationTime((PlayerPanel)panel_base);
                }
            }
        }

        public void UpdatePlayerParam()
        {
            for (int i = 0; i < e_RolePanel.Length; i++)
            {
                // Empty slots have no player and are skipped.
                if (e_RolePanel[i].mPlayer != null)
                {
                    e_RolePanel[i].UpdateParam();
                }
            }
        }

        /// <summary>
        /// Only removing the captain changes other players' values, so both views are refreshed then.
        /// </summary>
        public void RemovedRole(Team.TeamRole role)
        {
            if (role == Team.TeamRole.Captain)
            {
                e_FormationEditMenu.UpdatePlayerParam();
                UpdatePlayerParam();
            }
        }

        /// <summary>
        /// ロール選択肢にゴールキーパーを入れられるかどうか
        /// </summary>
        /// <param name="panel">ロールパネル</param>
        /// <returns>入れられるときはtrue</returns>
        public bool CanSetRoleGK( RolePlayerPanel panel )
        {
            // Before SetPlayers has run once there are no flags, and every role answers false.
            if (m_canSetRoleGK != null)
            {
                return m_canSetRoleGK[(int)panel.e_Role];
            }
            return false;
        }
    }
}
