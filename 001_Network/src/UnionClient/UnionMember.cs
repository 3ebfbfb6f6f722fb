/*
 * Runs a union member screen as a per-frame state machine: Update dispatches on m_state to a proc_
 * method, and each proc_ method steps through m_subState. A typical flow opens a confirmation
 * dialog, sends a UnionMessenger request, polls IsConnect until it returns false, then reads
 * mStatusCode to show a result or error dialog before going back to MAIN. Tab toggles, the search
 * and resource buttons and the per-panel action buttons only set flags or m_state, and Update
 * turns those into transitions, resetting the sub-state to INIT whenever the state changes.
 * updateMemberList rebuilds UnionMemberPanel objects under the grid from a UnionMessenger list and
 * resizes the scroll content, then updateListName refreshes the header texts and the member count.
 * Init has to run before Start, because Start reads the mode Init stores to choose between the
 * full tabbed view and the single-tab view of another union's members.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DataBase;
using UnityEngine.UI;

namespace UnionClient
{
	/// <summary>
	/// Screen controller for one member list; all list, dialog and request flows share m_state,
	/// m_subState, m_GuildScoutUserData and m_objectList, so only one flow runs at a time.
	/// </summary>
	public class UnionMember : MonoBehaviour
	{
		/// <summary>
		/// Chooses how panels and the telop are shown; each value below NUM is also an index into
		/// m_CampaignTelopList, so a new value placed before NUM needs a matching entry there.
		/// </summary>
		public enum DispType
		{
			MEMBER,
			OTHER_MEMBER,
			SUB_LEADER_CHANGE,
			LEADER_CHANGE,
			DISCHAGE,
			OFFER,
			TO_OFFER,
			TO_JOIN,
			DISMISS_LEADER,

			NUM
		}

		/// <summary>
		/// Tab order; values index e_ToggleBtn, e_LabelToggle and m_MemberToggleTextList, and NUM
		/// is used to mean that no tab press is pending.
		/// </summary>
		public enum ToggleType
		{
			MEMBER,
			OFFER,
			TO_OFFER,
			TO_JOIN,


			NUM
		}

		/// <summary>
		/// Chosen in Init; OTHER_MEMBER shows only the member tab, and in that mode the MAIN state
		/// of Update ignores tab, search and resource input.
		/// </summary>
		public enum Mode
		{
			MEMBER,
			OTHER_MEMBER
		}

		/// <summary>
		/// Top-level step of Update: the *_LIST_INIT values load a list, the action values each run
		/// one dialog-and-request flow, and EXIT hands control back to the scene and then parks in
		/// NUM, which has no case in Update, so the machine stops there.
		/// </summary>
		private enum State
		{
			INIT,
			MAIN,

			MEMBERLIST_INIT,
			OFFERLIST_INIT,
			TO_OFFERLIST_INIT,
			TO_JOINLIST_INIT,

			APPROVAL,
			DENIAL,
			OFFER,
			OFFER_CANCEL,
			SEARCH_USER,
			RESOURCE_SELECT,
			DISCHAGE,

			APPOINT_LEADER,
			DISMISS_LEADER,
			APPOINT_SUB_LEADER,
			DISMISS_SUB_LEADER,

			NOT_BELONG,

			EXIT,

			NUM
		}

		/// <summary>
		/// Step within the current State; Update sets it back to INIT whenever m_state changes.
		/// WAIT is used while the search settings dialog is open, and EXIT by the leader and
		/// sub-leader flows that leave the screen once their result dialog is closed.
		/// </summary>
		private enum SubState
		{
			INIT,
			WAIT,

			MAIN,
			RESULT,

			END,
			EXIT,
			ERROR
		}
		public CampaignTelopScroll e_CampaignTelopScroll = null;
		public Text e_CampaignTitle = null;
		public Button e_SearchButton = null;
		public Button e_ResourceButton = null;
		public Text e_ResourceButtonText = null;
		public Text e_SearchText = null;
		public Text e_SearchHitNumTitle = null;
		public Text e_SearchHitNumText = null;
		public Text e_MemberNumTitle = null;
		public Text e_MemberNumText = null;

		/// <summary>
		/// Both arrays are sized to ToggleType.NUM and are read by tab index, so slot i must hold
		/// the control for ToggleType i.
		/// </summary>
		public Toggle[] e_ToggleBtn = new Toggle[(int)(ToggleType.NUM)];
		public LabelToggle[] e_LabelToggle = new LabelToggle[(int)(ToggleType.NUM)];

		public GameObject e_ToJoinTabBadge = null;
		public Text e_ToJoinTabBadgeText = null;

		public Text e_SearchNotFoundText = null;

		public Scrollbar e_ScrollBar = null;
		public ScrollRect e_ScrollRect = null;

		public GridLayoutGroup e_GridLayout = null;

		public GameObject e_UnionMemberPanelPrefab = null;

		/// <summary>
		/// DispType the telop was last built for; NUM means nothing has been built yet, which makes
		/// buidCampaignList skip its equality check and always rebuild.
		/// </summary>
		private DispType m_telopType = DispType.NUM;

		/// <summary>
		/// Tab press waiting to be handled by Update; NUM means none. It is cleared every time the
		/// state returns to MAIN.
		/// </summary>
		private ToggleType m_pressToggleType = ToggleType.NUM;

		/// <summary>
		/// Index in m_objectList of the panel whose action button was pressed last; proc_offer
		/// removes that panel on success. It stays -1 until the first action button press.
		/// </summary>
		private int								m_objectListNo = -1;
		/// <summary>
		/// Panels in display order; index i matches the list number the panel was given, which
		/// deleteMemberListPanel keeps true after a removal by renumbering.
		/// </summary>
		private List<UnionMemberPanel>			m_objectList;
		/// <summary>
		/// Member count shown in the header, always clamped by addMember to the range 0 to
		/// MAX_GUILD_USER.
		/// </summary>
		private int								m_listNum;

		private Mode m_mode;
		/// <summary>
		/// Only ever MEMBER or OTHER_MEMBER, set once in Init; it decides whether the resource
		/// button may show and whether MAIN reacts to input.
		/// </summary>
		private DispType m_dispType;
		/// <summary>
		/// Display type used whenever the member list is reloaded; the resource dialog and the
		/// discharge flow set it so that a reload keeps the same view, and Update resets tab-only
		/// values back to MEMBER.
		/// </summary>
		private DispType m_resourceSelectType;

		private State m_state;
		private SubState m_subState;
		/// <summary>
		/// Target of the last panel action button; every action flow reads other_user from it for
		/// dialog text and for the request, so it must be set before the state changes.
		/// </summary>
		private GuildScoutUser m_GuildScoutUserData;
		/// <summary>
		/// True while UpdateToggleStatus is changing toggles; ClickToggleButton ignores any call
		/// made during that time.
		/// </summary>
		private bool m_is_toggle;
		/// <summary>
		/// Set by ClickButtonSearch, consumed by MAIN in Update, and cleared on each return to
		/// MAIN.
		/// </summary>
		private bool m_is_search_start;
		/// <summary>
		/// Set by ClickButtonResource, consumed by MAIN in Update, and cleared on each return to
		/// MAIN.
		/// </summary>
		private bool m_is_resource_start;
		/// <summary>
		/// Settings from the last accepted search dialog; proc_search reads them in its MAIN step
		/// to build the request.
		/// </summary>
		private int m_lastSearchType;
		private int m_lastSearchValueSelect;
		private string m_lastSearchValueInput = string.Empty;
		/// <summary>
		/// Text shown in the search header for the TO_OFFER list; it holds the selected item's text
		/// or the typed text.
		/// </summary>
		private string m_searchKeyword = string.Empty;
		/// <summary>
		/// Message typed in the invitation window, sent along with ProposeGuildScouts once the
		/// offer is confirmed.
		/// </summary>
		private string m_InvitationMessage;
		private UnionScene m_unionScene;
		/// <summary>
		/// Indexed by (int)DispType, one entry per value before NUM; repeated keys matter because
		/// buidCampaignList compares keys, not types, to decide whether to rebuild.
		/// </summary>
		private static readonly string[] m_CampaignTelopList =
		{
			"MSG_GUILD_T_GUILDMENBERLIST",	// メンバー一覧
			"MSG_GUILD_T_GUILDMENBERLIST",
			"MSG_GUILD_T_SUBLEADERAPPOINTMENT2",	// 副団長を任命
			"MSG_GUILD_T_APPOINTMENT2",	// 団長を譲渡
			"MSG_GUILD_T_KICK3",	// 団員の除名
			"MSG_GUILD_T_GUILDOFFERNOW",	// 打診メンバー一覧
			"MSG_GUILD_T_GUILDOFFERGUID",	// 検索
			"MSG_GUILD_T_GUILDENTERGUID_LEADERS",
			"MSG_GUILD_T_GUILDMENBERLIST"
		};

		/// <summary>
		/// Tab label keys in ToggleType order, applied by initMemberListScene.
		/// </summary>
		readonly string[] m_MemberToggleTextList = {
			"MSG_GUILD_B_MEMBERLIST_MEMBER",	// メンバー
			"MSG_GUILD_B_MEMBERLIST_WAIT",	// 仮参加メンバー
			"MSG_GUILD_B_MEMBERLIST_OFFER",	// 打診メンバー
			"MSG_GUILD_B_MEMBERLIST_REQUEST",	// 参加申請メンバー
		};

		// Use this for initialization
		public void Init(UnionScene scene, Mode mode)
		{
			m_unionScene = scene;
			m_mode = mode;

			m_dispType = DispType.MEMBER;	// 初期化
			if( mode == Mode.OTHER_MEMBER )
			{
				m_dispType = DispType.OTHER_MEMBER;
			}
		}

		void Awake()
		{
		}

		/// <summary>
		/// Rebuilds the scrolling telop only when the message key changes. For example, while
		/// showing MEMBER, a switch to OTHER_MEMBER or DISMISS_LEADER finds the same key and
		/// returns, so the telop keeps running, while a switch to OFFER clears it and starts the
		/// OFFER message from the beginning.
		/// </summary>
		void buidCampaignList(DispType type = DispType.MEMBER)
		{
			if (e_CampaignTelopScroll != null)
			{
				// Both types must be below NUM before they are used as indexes; when m_telopType
				// is still NUM the comparison is skipped and the telop is built.
				if (m_telopType < DispType.NUM
					&& type < DispType.NUM
					&& m_CampaignTelopList[(int)m_telopType] == m_CampaignTelopList[(int)type])
				{
					return;
				}

				m_telopType = type;

				// The list is cleared before the campaign keys from UnionScene and the new message
				// are added, so earlier messages do not pile up.
				e_CampaignTelopScroll.AllClear();
				e_CampaignTelopScroll.AddType(UnionScene.m_CampaignKeyList);
				string msg = m_CampaignTelopList[(int)type];

				msg = TextDataManager.Change(msg);
				e_CampaignTelopScroll.AddString(msg);
				e_CampaignTelopScroll.startTelop(0);
			}
		}

		// Use this for initialization
		void Start()
		{
			// Fills the static header texts, builds the first telop, then sets up the tabs for the
			// mode chosen in Init.
			string msg = string.Empty;
			m_is_toggle = false;
			

			if (e_CampaignTitle != null)
			{
				msg = TextDataManager.Change("MSG_GUILD_T_MEMBERINFO_TITLE");
				e_CampaignTitle.text = msg;
			}

			if (e_ResourceButtonText != null)
			{
				msg = TextDataManager.Change("MSG_GUILD_B_MENU");
				e_ResourceButtonText.text = msg;
			}

			if (e_SearchNotFoundText != null)
			{
				msg = TextDataManager.Change("MSG_COMMON_T_NOSEARCH");
				e_SearchNotFoundText.text = msg;
			}

			if (e_SearchHitNumTitle != null)
			{
				msg = TextDataManager.Change("MSG_GUILD_T_OFFERLISTNUM2");
				e_SearchHitNumTitle.text = msg;
			}

			if (e_MemberNumTitle != null)
			{
				msg = TextDataManager.Change("MSG_COMMON_T_UNIONMEMBERNUM");
				e_MemberNumTitle.text = msg;
			}

			// Forces the first buidCampaignList call to build, even though a previous type might
			// share the same key.
			m_telopType = DispType.NUM;
			buidCampaignList(m_dispType);

			// The search button is hidden here and is shown only when the TO_OFFER tab is entered.
			e_SearchButton.gameObject.SetActive(false);
			m_is_search_start = false;
			m_is_resource_start = false;

			if (m_mode == Mode.MEMBER)
			{
				initMemberListScene();
			}
			else
			{
				initOtherListScene();
			}

			// Marks tab 0 as selected and sets m_pressToggleType to MEMBER, but the INIT to MAIN
			// change on the first Update clears m_pressToggleType again, so this only sets the
			// toggle visuals and no reload starts from it.
			UpdateToggleStatus(0);
		}

		/// <summary>
		/// Shows every tab with its label, sets the join-request badge, and draws the cached
		/// mGuildMembers list without sending any request.
		/// </summary>
		void initMemberListScene()
		{
			m_resourceSelectType = DispType.MEMBER;
			dispResourceButton();

			// タブ表示
			for (ToggleType i = ToggleType.MEMBER; i < ToggleType.NUM; ++i)
			{
				if (e_ToggleBtn[(int)i] != null)
				{
					SetLableToggleText(i, m_MemberToggleTextList[(int)i]);
					e_ToggleBtn[(int)i].gameObject.SetActive(true);
				}
			}

			// 参加申請中のタブのバッジ表示
			setToJoinMemberBadge();

			// When nothing is cached yet, the list stays empty until the MEMBER tab triggers a
			// reload.
			if (UnionMessenger.Instance.mGuildMembers != null)
			{
				updateMemberList(UnionMessenger.Instance.mGuildMembers, m_resourceSelectType);
			}
		}

		/// <summary>
		/// Shows the badge only when its text object exists and mGuildInvitingCount is above zero;
		/// a count of 3 produces the formatted badge text, while a count of 0 hides the badge.
		/// </summary>
		void setToJoinMemberBadge()
		{
			if (e_ToJoinTabBadge != null)
			{
				bool is_disp = false;

				if (e_ToJoinTabBadgeText != null)
				{
					int num = UnionMessenger.Instance.mGuildInvitingCount;
					if (num > 0)
					{
						string msg = String.Format(TextDataManager.Change("MSG_GUILD_T_GUILDAPPLYBADGENUM"), num);
						e_ToJoinTabBadgeText.text = msg;

						is_disp = true;
					}
				}

				e_ToJoinTabBadge.SetActive(is_disp);
			}
		}

		/// <summary>
		/// Shows only the member tab and hides the other three and the badge; the fixed indexes 0
		/// to 3 follow ToggleType order.
		/// </summary>
		void initOtherListScene()
		{
			m_resourceSelectType = DispType.OTHER_MEMBER;
			dispResourceButton();

			// メンバータブのみ表示
			if (e_ToggleBtn[0] != null)
			{
				SetLableToggleText(ToggleType.MEMBER, "MSG_GUILD_B_MEMBERLIST_MEMBER");
				e_ToggleBtn[0].gameObject.SetActive(true);
			}
			if (e_ToggleBtn[1] != null)
			{
				e_ToggleBtn[1].gameObject.SetActive(false);
			}
			if (e_ToggleBtn[2] != null)
			{
				e_ToggleBtn[2].gameObject.SetActive(false);
			}
			if (e_ToggleBtn[3] != null)
			{
				e_ToggleBtn[3].gameObject.SetActive(false);
			}

			if (e_ToJoinTabBadge != null)
			{
				e_ToJoinTabBadge.SetActive(false);
			}

			if (UnionMessenger.Instance.mGuildMembers != null)
			{
				updateMemberList(UnionMessenger.Instance.mGuildMembers, m_resourceSelectType);
			}
		}

		/// <summary>
		/// Does nothing for an index outside e_LabelToggle or for a missing label; otherwise only
		/// the label text changes, not the toggle state.
		/// </summary>
		void SetLableToggleText(ToggleType type, string msg_id_str)
		{
			int index = (int)type;
			if (index < 0 || index >= e_LabelToggle.Length)
			{
				return;
			}

			var lableToggle = e_LabelToggle[index];
			if (lableToggle == null)
			{
				return;
			}

			if (lableToggle.view != null)
			{
				string msg_text = TextDataManager.Change(msg_id_str);
				lableToggle.view.text = msg_text;
			}
		}

		/// <summary>
		/// The button is shown only in the MEMBER display type and only when the current user is
		/// the leader or either sub leader; in OTHER_MEMBER it is always hidden.
		/// </summary>
		public void dispResourceButton()
		{
			if (e_ResourceButton != null)
			{
				bool dispflag = false;

				if (m_dispType == DispType.MEMBER)
				{
					int uid = GameStateManager.UserId;
					UnionUtility.UnionPosition pos = UnionUtility.CheckUnionPosition(uid);
					if (pos == UnionUtility.UnionPosition.LEADER
						|| pos == UnionUtility.UnionPosition.SUB_LEADER1
						|| pos == UnionUtility.UnionPosition.SUB_LEADER2)
					{
						dispflag = true;
					}
				}
				else
				{
					dispflag = false;
				}

				e_ResourceButton.gameObject.SetActive(dispflag);
			}
		}

		/// <summary>
		/// Accepted only in MAIN and only once until the state returns to MAIN; Update reads the
		/// flag on the next frame.
		/// </summary>
		public void ClickButtonResource()
		{
			if (m_state != State.MAIN
				|| m_is_resource_start)
			{
				return;
			}

			m_is_resource_start = true;
			Sound.PlayDecideSE();
		}

		/// <summary>
		/// Same gating as the resource button; in MAIN a pending tab press is handled before this
		/// flag, and this flag before the resource flag.
		/// </summary>
		public void ClickButtonSearch()
		{
			if (m_state != State.MAIN
				|| m_is_search_start)
			{
				return;
			}

			m_is_search_start = true;
			Sound.PlayDecideSE();
		}

		/// <summary>
		/// num is a ToggleType index. The press is ignored while an earlier tab press is still
		/// waiting for Update, or while UpdateToggleStatus is running.
		/// </summary>
		public void ClickToggleButton(int num)
		{
			if (m_pressToggleType != ToggleType.NUM)
			{
				return;
			}

			if (m_is_toggle)
			{
				return;
			}

			m_is_toggle = true;

			UpdateToggleStatus(num);
			Sound.PlayDecideSE();
		}

		/// <summary>
		/// For a selectofs in range, stores the pending tab and turns that toggle on; an
		/// out-of-range value keeps the old pending tab and, since no index matches, turns off
		/// every active toggle that is on. Inactive tabs, such as the hidden ones in the
		/// other-member view, are left as they are.
		/// </summary>
		public void UpdateToggleStatus(int selectofs)
		{
			m_is_toggle = true;

			if (selectofs >= 0 && selectofs < (int)ToggleType.NUM)
			{
				m_pressToggleType = (ToggleType)selectofs;
			}

			for (int i = 0; i < e_ToggleBtn.Length; ++i)
			{
				if (e_ToggleBtn[i].gameObject.activeSelf)
				{
					if (i == selectofs)
					{
						SetToggleControl(i, true);
					}
					else
					{
						if (e_ToggleBtn[i].isOn)
						{
							SetToggleControl(i, false);
						}
					}
				}
			}

			m_is_toggle = false;
		}

		/// <summary>
		/// The selected toggle is turned on and disabled so it cannot be clicked off again; any
		/// other toggle is turned off and enabled so it can be chosen next.
		/// </summary>
		public void SetToggleControl(int ofs, bool is_on)
		{
			if (ofs < 0 || ofs >= e_ToggleBtn.Length
			    || ofs < 0 || ofs >= e_LabelToggle.Length)
			{
				return;
			}

			if (is_on)
			{
				e_ToggleBtn[ofs].isOn = true;
				e_ToggleBtn[ofs].enabled = false;
				e_LabelToggle[ofs].UpdateView();
			}
			else
			{
				e_ToggleBtn[ofs].isOn = false;
				e_ToggleBtn[ofs].enabled = true;
				e_LabelToggle[ofs].UpdateView();
			}
		}

		// Update is called once per frame
		void Update()
		{
			var cur_state = m_state;

			switch (m_state)
			{
				case State.INIT:
					m_state = State.MAIN;
					break;
				case State.MAIN:
					// In the other-member view, MAIN never leaves, so no tab, search or resource
					// input is acted on.
					if (m_dispType == DispType.OTHER_MEMBER)
					{
						break;
					}

					// A pending tab press wins over the search and resource flags for this frame;
					// those flags stay set and are cleared when the tab's flow returns to MAIN.
					if (m_pressToggleType != ToggleType.NUM)
					{
						if (m_pressToggleType == ToggleType.MEMBER)
						{
							m_state = State.MEMBERLIST_INIT;
						}
						if (m_pressToggleType == ToggleType.OFFER)
						{
							m_state = State.OFFERLIST_INIT;
						}
						if (m_pressToggleType == ToggleType.TO_OFFER)
						{
							m_state = State.TO_OFFERLIST_INIT;
						}
						if (m_pressToggleType == ToggleType.TO_JOIN)
						{
							m_state = State.TO_JOINLIST_INIT;
						}
					}
					else
					{
						if (m_is_search_start)
						{
							m_state = State.SEARCH_USER;
						}
						else if (m_is_resource_start)
						{
							m_state = State.RESOURCE_SELECT;
						}
					}
					break;
				case State.MEMBERLIST_INIT:
					{
						// Tab-only views fall back to MEMBER, while leader change, sub-leader
						// change, discharge and dismiss-leader views are kept, so a flow that sets
						// m_resourceSelectType to DISCHAGE before jumping here reloads in that
						// view.
						if (m_resourceSelectType == DispType.OFFER
							|| m_resourceSelectType == DispType.TO_OFFER
							|| m_resourceSelectType == DispType.TO_JOIN)
						{
							m_resourceSelectType = DispType.MEMBER;
						}
						proc_member_init();
					}
					break;
				case State.OFFERLIST_INIT:
					{
						proc_member_init();
					}
					break;
				// Sends no request for the list: SearchUserInit runs, the current candidates are
				// shown, and control passes straight to SEARCH_USER, whose sub-state starts at
				// INIT because the state changes.
				case State.TO_OFFERLIST_INIT:
					{
						UnionMessenger.Instance.SearchUserInit();
						updateMemberList(UnionMessenger.Instance.mGuildScoutCandidates, DispType.TO_OFFER);
						e_ResourceButton.gameObject.SetActive(false);
						e_SearchButton.gameObject.SetActive(true);

						buidCampaignList(DispType.TO_OFFER);

						m_state = State.SEARCH_USER;
					}
					break;

				case State.TO_JOINLIST_INIT:
					{
						proc_member_init();
					}
					break;
				case State.APPROVAL:
					proc_approval();
					break;
				case State.DENIAL:
					proc_denial();
					break;
				case State.OFFER:
					proc_offer();
					break;
				case State.OFFER_CANCEL:
					proc_offer_cancel();
					break;
				case State.SEARCH_USER:
					proc_search();
					break;
				case State.RESOURCE_SELECT:
					proc_resource();
					break;
			    case State.DISCHAGE:
				    proc_dischage();
					break;
				case State.APPOINT_LEADER:
					proc_appoint_leader();
					break;
				case State.DISMISS_LEADER:
					proc_dismiss_leader();
					break;
				case State.APPOINT_SUB_LEADER:
					proc_appoint_sub_leader();
					break;
				case State.DISMISS_SUB_LEADER:
					proc_dismiss_sub_leader();
					break;
				case State.NOT_BELONG:
					proc_not_belong();
					break;
				// NUM has no case in the switch, so after handing back to the scene Update does
				// nothing further.
				case State.EXIT:
					m_unionScene.OnButtonClickReturn();
					m_state = State.NUM;
					break;
			}

			// Each new state starts its flow at INIT. On a return to MAIN all pending inputs are
			// cleared, so a tab pressed while a flow was running is discarded rather than acted
			// on.
			if (cur_state != m_state)
			{
				m_subState = SubState.INIT;
				if (m_state == State.MAIN)
				{
					m_is_search_start = false;
					m_is_resource_start = false;
					m_pressToggleType = ToggleType.NUM;
				}
			}
		}

		/// <summary>
		/// Shared by MEMBERLIST_INIT, OFFERLIST_INIT and TO_JOINLIST_INIT: one GetGuildUsers
		/// request is sent, IsConnect is polled each frame, and m_state then decides which of the
		/// messenger's lists is drawn.
		/// </summary>
		private void proc_member_init()
		{
			var manager = UnionMessenger.Instance;

			switch (m_subState)
			{
				case SubState.INIT:
					{
						manager.GetGuildUsers();
						
						m_subState = SubState.MAIN;
					}
					break;

				case SubState.MAIN:
					if ( manager.IsConnect() )
					{
						return;
					}

					// A NONE status means success; the TO_OFFER list is not loaded here and has no
					// case in this switch.
					if ( manager.mStatusCode == Network.StatusCode.NONE )
					{
						switch (m_state)
						{
							case State.MEMBERLIST_INIT:
								{
									updateMemberList(manager.mGuildMembers, m_resourceSelectType);

									// The member view reshows the resource button only for leaders
									// and sub leaders and uses m_resourceSelectType for both the
									// panels and the telop.
									e_SearchButton.gameObject.SetActive(false);
									dispResourceButton();
									buidCampaignList(m_resourceSelectType);
								}
								break;
							case State.OFFERLIST_INIT:
								{
									updateMemberList(manager.mGuildInvited, DispType.OFFER);
									e_ResourceButton.gameObject.SetActive(false);
									e_SearchButton.gameObject.SetActive(false);

									buidCampaignList(DispType.OFFER);
								}
								break;
							case State.TO_JOINLIST_INIT:
							{
								updateMemberList(manager.mGuildInviting, DispType.TO_JOIN);
								e_ResourceButton.gameObject.SetActive(false);
								e_SearchButton.gameObject.SetActive(false);

								buidCampaignList(DispType.TO_JOIN);
								}
								break;


						}

						// 参加申請中のタブのバッジ表示
						setToJoinMemberBadge();
							
						m_subState = SubState.END;
					}
					else
					{
						// When the user no longer belongs to a union the flow moves to NOT_BELONG;
						// any other failure ends quietly and leaves the old list on screen.
						if (manager.mNotBelong == true)
						{
							m_state = State.NOT_BELONG;
							break;
						}

							m_subState = SubState.END;
					}
					break;

				case SubState.END:
					m_state = State.MAIN;
					break;
			}
		}

		/// <summary>
		/// Opens the human resource dialog only when no dialog is open; INIT runs again each frame
		/// until the dialog callback moves the sub-state, and the IsExistDialogAll check is what
		/// keeps a second dialog from opening.
		/// </summary>
		private void proc_resource()
		{
			switch (m_subState)
			{
				case SubState.INIT:
					{
						if (!DialogManager.mInstance.IsExistDialogAll)
						{
							var uid = GameStateManager.UserId;
							var position = UnionUtility.CheckUnionPosition(uid);
							if (position == UnionUtility.UnionPosition.LEADER
								|| position == UnionUtility.UnionPosition.SUB_LEADER1
								|| position == UnionUtility.UnionPosition.SUB_LEADER2)
							{
								// The leader gets the LEADER window type and either sub leader
								// gets SUB_LEADER; any other position ends the flow at once
								// without a dialog.
								UnionHumanResourceWindow.Type retsource_type = UnionHumanResourceWindow.Type.LEADER;
								if (position != UnionUtility.UnionPosition.LEADER)
								{
									retsource_type = UnionHumanResourceWindow.Type.SUB_LEADER;
								}
								// 人材資源ダイアログを呼び出す
								DialogManager.mInstance.CallUnionHumanResourceDialog(retsource_type, (dialog, _result) =>
								{
									// OK の選択肢を選んだ場合
									if (_result == (int)BaseDialog.Result.Yes)
									{
										// Maps the chosen button to a display type, with any other
										// button giving MEMBER, and redraws the cached
										// mGuildMembers in that view without sending a request.
										switch (dialog.gameObject.GetComponent<UnionHumanResourceWindow>().GetResultType())
										{
											case UnionHumanResourceWindow.ButtonType.LEADER_CHANGE:
												m_resourceSelectType = DispType.LEADER_CHANGE;
												break;
											case UnionHumanResourceWindow.ButtonType.SUB_LEADER_CHANGE:
												m_resourceSelectType = DispType.SUB_LEADER_CHANGE;
												break;
											case UnionHumanResourceWindow.ButtonType.MEMBER_DISCHAGE:
												m_resourceSelectType = DispType.DISCHAGE;
												break;
											default:
												m_resourceSelectType = DispType.MEMBER;
												break;
										}
											
										updateMemberList(UnionMessenger.Instance.mGuildMembers, m_resourceSelectType);
										buidCampaignList(m_resourceSelectType);
										e_SearchButton.gameObject.SetActive(false);
									}

									// Reached for Yes and for any other result alike, so closing
									// the dialog returns to MAIN with the list unchanged.
									m_subState = SubState.END;
								});
							}
							else
							{
								m_subState = SubState.END;
							}
						}
					}
					break;
				case SubState.END:
					m_state = State.MAIN;
					break;
			}
		}

		/// <summary>
		/// Search flow: INIT opens the settings dialog, WAIT holds until callbackUserSearchDialog
		/// sets MAIN or END, MAIN validates the key and sends the request, and RESULT polls for the
		/// reply.
		/// </summary>
		void proc_search()
		{
			var manager = UnionMessenger.Instance;

			switch (m_subState)
			{
				case SubState.INIT:
					// Searching needs the IsGuildToOffer permission for the current user; without
					// it an error dialog is shown and ERROR waits for that dialog to close.
					if (UnionUtility.IsGuildToOffer(GameStateManager.UserId))
					{
						UnionSearchUser.OpenUserSearchSettingDialog(callbackUserSearchDialog);
						// The flag is cleared here, so a new search button press counts only after
						// the flow has returned to MAIN.
						m_is_search_start = false;
						m_searchKeyword = String.Empty;
						m_subState = SubState.WAIT;
					}
					else
					{
						string msg = String.Empty;
						msg = TextDataManager.Change("MSG_ERROR_34");	// リクエストに必要な要素がありませんでした。
						DialogManager.mInstance.CallAppliDialogBase(msg, BaseDialog.ButtonType.Ok, null, true);

						m_subState = SubState.ERROR;
					}
					break;
				case SubState.WAIT:
					break;
				case SubState.MAIN:
					{
						string search_key_str = String.Empty;
						// Selectable search types send the chosen value as a number string; typed
						// types send the input text, which also becomes the header keyword.
						if (UnionSearchUser.IsSelectableUnionSearchType(m_lastSearchType))
						{
							search_key_str = m_lastSearchValueSelect.ToString();
						}
						else
						{
							search_key_str = m_lastSearchValueInput;
							m_searchKeyword = m_lastSearchValueInput;
						}

						// 招待ID検索は桁数決めうち
						bool is_no_search = false;
						// An invitation ID must have exactly INVITATION_ID_DIGITS characters; a
						// key one character shorter skips the request altogether.
						if (m_lastSearchType == GameConstantDataManager.Get("GUILD_SCOUT_SEARCH_TYPE_INVITATION_ID").intValue && search_key_str.Length != GameConstantDataManager.Get("INVITATION_ID_DIGITS").intValue)
						{
							is_no_search = true;
						}

						// クラブレベル検索の範囲外判定
						if (m_lastSearchType == GameConstantDataManager.Get("GUILD_SCOUT_SEARCH_TYPE_CLUB_LEVEL").intValue)
						{
							int inputLevel = 0;
							if (Int32.TryParse(search_key_str, out inputLevel))
							{
								if (inputLevel > ClubLevelDataManager.Instance.LevelMax || inputLevel < ClubLevelDataManager.Instance.LevelMin)
								{
									is_no_search = true;
								}
							}
							else
							{
								is_no_search = true;
							}
						}

						// On a key that fails validation, no request is sent: SearchUserInit runs,
						// the candidate list is redrawn, and the flow ends.
						if (is_no_search)
						{
							manager.SearchUserInit();
							updateMemberList(manager.mGuildScoutCandidates, DispType.TO_OFFER);

							m_subState = SubState.END;
						}
						else
						{
							// The stored search type is cast straight to the request's
							// SEARCH_TYPE, so the dialog's type ids and that enum must line up.
							manager.GetGuildScoutCandidates(null, (Network.MessageGetGuildScoutCandidates.SEARCH_TYPE)m_lastSearchType, search_key_str);
							m_subState = SubState.RESULT;
							break;
						}
					}
					break;

				case SubState.RESULT:
					if (manager.IsConnect())
					{
						return;
					}
					// Only REQUIREMENTS gets an error dialog; other failures end quietly with the
					// previous list left on screen.
					if (manager.mStatusCode == Network.StatusCode.NONE)
					{
						updateMemberList(manager.mGuildScoutCandidates, DispType.TO_OFFER);
					}
					else
					{
						string msg = String.Empty;
						if (manager.mStatusCode == Network.StatusCode.REQUIREMENTS)
						{
							msg = TextDataManager.Change("MSG_ERROR_34");	// リクエストに必要な要素がありませんでした。
						}
						if (!String.IsNullOrEmpty(msg))
						{
							DialogManager.mInstance.CallAppliDialogBase(msg, BaseDialog.ButtonType.Ok, null, true);

							m_subState = SubState.ERROR;
							break;
						}
					}
					m_subState = SubState.END;
					break;

				// Waits until every dialog is closed before going back to MAIN.
				case SubState.ERROR:
					if (!DialogManager.mInstance.IsExistDialogAll)
					{
						m_subState = SubState.END;
					}
					break;
				case SubState.END:
					m_state = State.MAIN;
					break;
			}
		}

		/// <summary>
		/// Result 0 counts as accepted. Param 0 is the search type; the hometown type reads its
		/// selection from param 3 and every other type from param 1, and the typed text is always
		/// stored as well. Any other result ends the search flow.
		/// </summary>
		void callbackUserSearchDialog( Dialog dialog, int result )
		{
			if( result == 0 )
			{
				SearchDialog sdialog = (SearchDialog)dialog;

				m_lastSearchType		= sdialog.GetParamIdResult( 0 );
				m_searchKeyword			= String.Empty;
				if (m_lastSearchType == GameConstantDataManager.Get("GUILD_SCOUT_SEARCH_TYPE_HOMETOWN").intValue)
				{
					m_lastSearchValueSelect	= sdialog.GetParamIdResult( 3 );
					m_searchKeyword			= sdialog.GetParamIdResult2Text(3);
				}
				else
				{
					m_lastSearchValueSelect	= sdialog.GetParamIdResult( 1 );
					m_searchKeyword			= sdialog.GetParamIdResult2Text(1);
				}

				m_lastSearchValueInput	= sdialog.GetParamTextResult();

				string search_key_str = String.Empty;
				if (UnionSearchUser.IsSelectableUnionSearchType(m_lastSearchType))
				{
					search_key_str = m_lastSearchValueSelect.ToString();
				}
				else
				{
					search_key_str = m_lastSearchValueInput;
				}

				// 招待ID検索は桁数決めうち
				if (m_lastSearchType == GameConstantDataManager.Get("GUILD_SCOUT_SEARCH_TYPE_INVITATION_ID").intValue)
				{
					if (search_key_str.Length != GameConstantDataManager.Get("INVITATION_ID_DIGITS").intValue)
					{
						DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_COMMON_D_USERID"), BaseDialog.ButtonType.Ok, (dialog2, result2) =>
						{
						}, true);
					}
				}

				m_subState	            = SubState.MAIN;
			}
			else
			{
				m_subState	            = SubState.END;
			}
		}

		/// <summary>
		/// Accepts the selected user's join request after the invitation window is confirmed, then
		/// refreshes the join-request list and its badge.
		/// </summary>
		private void proc_approval()
		{
			var manager = UnionMessenger.Instance;

			switch (m_subState)
			{
				case SubState.INIT:
					if (!DialogManager.mInstance.IsExistDialogAll)
					{

						DialogManager.mInstance.CallUnionInvitationDialog(UnionInvitationWindow.Type.INVITATION, m_GuildScoutUserData, (dialog, _result) =>
						{
							if (_result == (int)BaseDialog.Result.Yes)
							{
								UnionMessenger.Instance.AcceptGuildJoinProposals(m_GuildScoutUserData.other_user.user_id);
								m_subState = SubState.MAIN;
							}
							else
							{
								m_subState = SubState.END;
							}
						});
					}
					break;

				case SubState.MAIN:
					if (manager.IsConnect())
					{
						return;
					}

					// On success the club name is shown and mGuildInviting is redrawn in the
					// TO_JOIN view, with the badge count refreshed after it.
					if (manager.mStatusCode == Network.StatusCode.NONE)
					{
						DialogManager.mInstance.CallAppliDialogBase(String.Format(TextDataManager.Change("MSG_GUILD_D_GUILDINFO14"), m_GuildScoutUserData.other_user.club_name), BaseDialog.ButtonType.Ok, null, true);
	
						updateMemberList(manager.mGuildInviting, DispType.TO_JOIN);
						setToJoinMemberBadge();
						m_subState = SubState.END;
					}
					else
					{
						// Each known failure status maps to its own message; a status with no
						// message here ends quietly without a dialog.
						string msg = String.Empty;
						if (manager.mStatusCode == Network.StatusCode.GUILD_ALREADY_BELONGS)
						{
							msg = TextDataManager.Change("MSG_ERROR_128");	// 所属団チェック：すでに団に所属しているため申請できません。
						}
						else if (manager.mStatusCode == Network.StatusCode.GUILD_INCONSISTENT)
						{
							msg = TextDataManager.Change("MSG_ERROR_129");	// 不整合試合とき：いない団への試合となるので不整合扱いとなります。
						}
						else if (manager.mStatusCode == Network.StatusCode.GUILD_LIMIT_JOIN)
						{
							msg = TextDataManager.Change("MSG_ERROR_37");	// リクエスト数上限そうば：これ以上、団に申請できません。
						}
						else if (manager.mStatusCode == Network.StatusCode.REQUIREMENTS)
						{
							msg = TextDataManager.Change("MSG_ERROR_34");	// リクエストに必要な要素がありませんでした。
						}
						if (!String.IsNullOrEmpty(msg))
						{
							DialogManager.mInstance.CallAppliDialogBase(msg, BaseDialog.ButtonType.Ok, null, true);

							m_subState = SubState.ERROR;
							break;
						}
						m_subState = SubState.END;
					}
					break;

				case SubState.ERROR:
					if (!DialogManager.mInstance.IsExistDialogAll)
					{
						m_subState = SubState.END;
					}
					break;
				case SubState.END:
					m_state = State.MAIN;
					break;
			}
		}

		/// <summary>
		/// Declines the selected user's join request; works like proc_approval with a yes/no dialog
		/// in place of the invitation window and no GUILD_LIMIT_JOIN case.
		/// </summary>
		void proc_denial()
		{
			switch (m_subState)
			{
				case SubState.INIT:
					if (!DialogManager.mInstance.IsExistDialogAll)
					{
						DialogManager.mInstance.CallAppliDialogBase(String.Format(TextDataManager.Change("MSG_GUILD_D_GUILDINFO15"), m_GuildScoutUserData.other_user.club_name), BaseDialog.ButtonType.YesNoClose, (dialog, _result) =>
						{
							if (_result == (int)BaseDialog.Result.Yes)
							{
								UnionMessenger.Instance.DeclineGuildJoinProposals(m_GuildScoutUserData.other_user.user_id);
								m_subState = SubState.MAIN;
							}
							else
							{
								m_subState = SubState.END;
							}
						}, true);
					}
					break;

				case SubState.MAIN:
					var manager = UnionMessenger.Instance;
					if (manager.IsConnect())
					{
						return;
					}

					if (manager.mStatusCode == Network.StatusCode.NONE)
					{
						DialogManager.mInstance.CallAppliDialogBase(String.Format(TextDataManager.Change("MSG_GUILD_D_GUILDINFO16"), m_GuildScoutUserData.other_user.club_name), BaseDialog.ButtonType.Ok, null, true);

						updateMemberList(manager.mGuildInviting, DispType.TO_JOIN);
						setToJoinMemberBadge();
						m_subState = SubState.END;
					}
					else
					{
						string msg = String.Empty;
						if (manager.mStatusCode == Network.StatusCode.GUILD_ALREADY_BELONGS)
						{
							msg = TextDataManager.Change("MSG_ERROR_128");	// 所属団チェック：すでに団に所属しているため申請できません。
						}
						else if (manager.mStatusCode == Network.StatusCode.GUILD_INCONSISTENT)
						{
							msg = TextDataManager.Change("MSG_ERROR_129");	// 不整合試合とき：いない団への試合となるので不整合扱いとなります。
						}
						else if (manager.mStatusCode == Network.StatusCode.REQUIREMENTS)
						{
							msg = TextDataManager.Change("MSG_ERROR_34");	// リクエストに必要な要素がありませんでした。
						}
						if (!String.IsNullOrEmpty(msg))
						{
							DialogManager.mInstance.CallAppliDialogBase(msg, BaseDialog.ButtonType.Ok, null, true);

							m_subState = SubState.ERROR;
							break;
						}
						m_subState = SubState.END;
					}
					break;

				case SubState.ERROR:
					if (!DialogManager.mInstance.IsExistDialogAll)
					{
						m_subState = SubState.END;
					}
					break;
				case SubState.END:
					m_state = State.MAIN;
					break;
			}
		}

		/// <summary>
		/// Offers union membership in two dialogs: the invitation window collects a message, then a
		/// yes/no dialog confirms before ProposeGuildScouts is sent.
		/// </summary>
		void proc_offer()
		{
			var manager = UnionMessenger.Instance;

			switch (m_subState)
			{
				case SubState.INIT:
					if (!DialogManager.mInstance.IsExistDialogAll)
					{

						DialogManager.mInstance.CallUnionInvitationDialog(UnionInvitationWindow.Type.OFFER, m_GuildScoutUserData, (dialog, _result) =>
						{
							// The typed message is read before the result is checked, so it is
							// stored even when the window is cancelled, although it is only sent
							// after both confirmations.
							m_InvitationMessage = dialog.gameObject.GetComponent<UnionInvitationWindow>().GetInputText();

							if (_result == (int)BaseDialog.Result.Yes)
							{
								DialogManager.mInstance.CallAppliDialogBase(String.Format(TextDataManager.Change("MSG_GUILD_D_GUILDINFO10"), m_GuildScoutUserData.other_user.club_name), BaseDialog.ButtonType.YesNoClose,
									(dialog2, _result2) =>
									{
										if (_result2 == (int)BaseDialog.Result.Yes)
										{
											UnionMessenger.Instance.ProposeGuildScouts(m_GuildScoutUserData.other_user.user_id, m_InvitationMessage);
											m_subState = SubState.MAIN;
										}
										else
										{
											m_subState = SubState.END;
										}
									}, true);
							}
							else
							{
								m_subState = SubState.END;
							}
						});
					}
					break;

				case SubState.MAIN:
					if (manager.IsConnect())
					{
						return;
					}

					if (manager.mStatusCode == Network.StatusCode.NONE)
					{
						DialogManager.mInstance.CallAppliDialogBase(String.Format(TextDataManager.Change("MSG_GUILD_D_GUILDINFO13"), m_GuildScoutUserData.other_user.club_name), BaseDialog.ButtonType.Ok, null, true);

						// On success only the pressed panel is removed, found through
						// m_objectListNo, and no new candidate list is requested.
						deleteMemberListPanel(m_objectListNo, DispType.TO_OFFER);
						m_subState = SubState.END;
					}
					else
					{
						string msg = String.Empty;
						if (manager.mStatusCode == Network.StatusCode.GUILD_ALREADY_BELONGS)
						{
							msg = TextDataManager.Change("MSG_ERROR_128");	// 所属団チェック：すでに団に所属しているため申請できません。
						}
						else if (manager.mStatusCode == Network.StatusCode.GUILD_ALREADY_INVITED)
						{
							msg = TextDataManager.Change("MSG_ERROR_35");	// 二重招待：すでに打診を行っているため、申請できません。
						}
						else if (manager.mStatusCode == Network.StatusCode.GUILD_ALREADY_REQUEST)
						{
							msg = TextDataManager.Change("MSG_ERROR_36");	// 二重リクエスト：すでにリクエストを行っているため、申請できません。
						}
						else if (manager.mStatusCode == Network.StatusCode.GUILD_LIMIT_JOIN)
						{
							msg = TextDataManager.Change("MSG_ERROR_37");	// リクエスト数上限そうば：これ以上、団に申請を行えません。　既存のリクエストを拒否してください。
						}
						else if (manager.mStatusCode == Network.StatusCode.GUILD_LIMIT_SCOUT)
						{
							msg = TextDataManager.Change("MSG_GUILD_D_GUILDINFO17");	// 団の打診上限：これ以上、打診できません。
						}
						else if (manager.mStatusCode == Network.StatusCode.USER_LIMIT_SCOUT)
						{
							// The user's own offer limit message is filled with
							// MAX_GUILD_USER_SCOUT.
							string content = TextDataManager.Change("MSG_ERROR_43");
							msg = String.Format(content, GameConstantDataManager.Get("MAX_GUILD_USER_SCOUT").intValue);	// ユーザの打診上限：自分がこれ以上、打診行えない団から
						}

						if (manager.mStatusCode == Network.StatusCode.REQUIREMENTS)
						{
							msg = TextDataManager.Change("MSG_ERROR_34");	// リクエストに必要な要素がありませんでした。
						}
						if (!String.IsNullOrEmpty(msg))
						{

							DialogManager.mInstance.CallAppliDialogBase(msg, BaseDialog.ButtonType.Ok, null, true);

							m_subState = SubState.ERROR;
							break;
						}
						m_subState = SubState.END;
					}
					break;

				case SubState.ERROR:
					if (!DialogManager.mInstance.IsExistDialogAll)
					{
						m_subState = SubState.END;
					}
					break;
				case SubState.END:
					m_state = State.MAIN;
					break;
			}
		}

		/// <summary>
		/// Withdraws an offer the union made; on success mGuildInvited is redrawn in the OFFER
		/// view.
		/// </summary>
		void proc_offer_cancel()
		{
			switch (m_subState)
			{
				case SubState.INIT:
					if (!DialogManager.mInstance.IsExistDialogAll)
					{
						DialogManager.mInstance.CallAppliDialogBase(String.Format(TextDataManager.Change("MSG_GUILD_D_GUILDINFO8"), m_GuildScoutUserData.other_user.club_name), BaseDialog.ButtonType.YesNoClose, (dialog, _result) =>
							{
								if (_result == (int)BaseDialog.Result.Yes)
								{
									UnionMessenger.Instance.WithdrawGuildScoutProposals(m_GuildScoutUserData.other_user.user_id);
									m_subState = SubState.MAIN;
								}
								else
								{
									m_subState = SubState.END;
								}
							}, true);
					}
					break;

				case SubState.MAIN:
					var manager = UnionMessenger.Instance;
					if (manager.IsConnect())
					{
						return;
					}

					if (manager.mStatusCode == Network.StatusCode.NONE)
					{
						DialogManager.mInstance.CallAppliDialogBase(String.Format(TextDataManager.Change("MSG_GUILD_D_GUILDINFO11"), m_GuildScoutUserData.other_user.club_name), BaseDialog.ButtonType.Ok, null, true);
						updateMemberList(manager.mGuildInvited, DispType.OFFER);

						m_subState = SubState.END;
					}
					else
					{
						string msg = String.Empty;
						if (manager.mStatusCode == Network.StatusCode.GUILD_INCONSISTENT)
						{
							msg = TextDataManager.Change("MSG_ERROR_129");	// 不整合試合とき：いない団への試合となるので不整合扱いとなります。
						}
						else if (manager.mStatusCode == Network.StatusCode.REQUIREMENTS)
						{
							msg = TextDataManager.Change("MSG_ERROR_34");	// リクエストに必要な要素がありませんでした。
						}
						if (!String.IsNullOrEmpty(msg))
						{
							DialogManager.mInstance.CallAppliDialogBase(msg, BaseDialog.ButtonType.Ok, null, true);

							m_subState = SubState.ERROR;
							break;
						}
						m_subState = SubState.END;
					}
					break;

				// After an error dialog closes, the flow goes to OFFERLIST_INIT, which fetches the
				// lists again, instead of going back to MAIN.
				case SubState.ERROR:
					if (!DialogManager.mInstance.IsExistDialogAll)
					{
						m_state = State.OFFERLIST_INIT;
					}
					break;
				case SubState.END:
					m_state = State.MAIN;
					break;
			}
		}

		/// <summary>
		/// Removes the selected member from the union after a yes/no confirmation.
		/// </summary>
		private void proc_dischage()
		{
			var manager = UnionMessenger.Instance;

			switch (m_subState)
			{
				case SubState.INIT:
					if (!DialogManager.mInstance.IsExistDialogAll)
					{
						// While mCurrentGuildCupScheduleId is set, discharging is refused: a
						// message is shown and the flow ends without asking for confirmation.
						if (manager.mCurrentGuildCupScheduleId != null)
						{
							DialogManager.mInstance.CallAppliDialogBase(String.Format(TextDataManager.Change("MSG_GUILD_D_GUILDMEMBER5")), BaseDialog.ButtonType.Ok, null, true);
							m_subState = SubState.END;
							break;
						}
						DialogManager.mInstance.CallAppliDialogBase(String.Format(TextDataManager.Change("MSG_GUILD_D_GUILDMEMBER12"), m_GuildScoutUserData.other_user.club_name), BaseDialog.ButtonType.YesNoClose, (dialog, _result) =>
						{
							if (_result == (int)BaseDialog.Result.Yes)
							{
								UnionMessenger.Instance.ForcedWithdrawGuilds(m_GuildScoutUserData.other_user.user_id);
								m_subState = SubState.MAIN;
							}
							else
							{
								m_subState = SubState.END;
							}
						}, true);
					}
					break;

				case SubState.MAIN:
					if (manager.IsConnect())
					{
						return;
					}

					if (manager.mStatusCode == Network.StatusCode.NONE)
					{
						DialogManager.mInstance.CallAppliDialogBase(String.Format(TextDataManager.Change("MSG_GUILD_D_GUILDMEMBER13"), m_GuildScoutUserData.other_user.club_name), BaseDialog.ButtonType.Ok, null, true);

						// RESULT on the next frame reloads without waiting for this dialog,
						// keeping the DISCHAGE view so another member can be removed right away.
						m_subState = SubState.RESULT;
					}
					else
					{
						string msg = String.Empty;

						if (manager.mStatusCode == Network.StatusCode.GUILD_INCONSISTENT)
						{
							msg = TextDataManager.Change("MSG_ERROR_129");	// 不整合試合とき：いない団への試合となるので不整合扱いとなります。
						}
						else if (manager.mStatusCode == Network.StatusCode.REQUIREMENTS)
						{
							msg = TextDataManager.Change("MSG_GUILD_D_GUILDMEMBER14");
						}
						else if (manager.mStatusCode == Network.StatusCode.GUILD_CUP_NOT_WITHDRAW)
						{
							msg = TextDataManager.Change("MSG_GUILD_D_GUILDMEMBER5");
						}

						if (!String.IsNullOrEmpty(msg))
						{
							DialogManager.mInstance.CallAppliDialogBase(msg, BaseDialog.ButtonType.Ok, null, true);

							m_subState = SubState.ERROR;
							break;
						}
						m_subState = SubState.END;
					}
					break;

				// After an error dialog closes, the member list is fetched again in the DISCHAGE
				// view.
				case SubState.ERROR:
					if (!DialogManager.mInstance.IsExistDialogAll)
					{
						m_resourceSelectType = DispType.DISCHAGE;
						m_state = State.MEMBERLIST_INIT;
					}
					break;

				case SubState.RESULT:
					m_resourceSelectType = DispType.DISCHAGE;
					m_state = State.MEMBERLIST_INIT;
					break;

				case SubState.END:
					m_state = State.MAIN;
					break;
			}
		}

		/// <summary>
		/// Makes the selected member a sub leader through SaveGuild, filling whichever sub-leader
		/// slot is free.
		/// </summary>
		void proc_appoint_sub_leader()
		{
		    switch (m_subState)
		    {
		        case SubState.INIT:
		            if (!DialogManager.mInstance.IsExistDialogAll)
		            {
		                DialogManager.mInstance.CallAppliDialogBase(String.Format(TextDataManager.Change("MSG_GUILD_D_GUILDMEMBER6"), m_GuildScoutUserData.other_user.club_name), BaseDialog.ButtonType.YesNoClose,
		                    (dialog, _result) =>
		                    {
		                        if (_result == (int) BaseDialog.Result.Yes)
		                        {
		                            int? user_id_1 = null;
		                            int? user_id_2 = null;
		                            // A blank position of 1 puts the target's id in the ninth
		                            // SaveGuild argument; any other value puts it in the tenth.
		                            // For example, a result of 2 gives user_id_1 null and
		                            // user_id_2 the target's id.
		                            int blank_position = UnionUtility.GetBlankSubLeaderPosition();
		                            if (blank_position == 1)
		                            {
		                                user_id_1 = m_GuildScoutUserData.other_user.user_id;
		                            }
		                            else
		                            {
		                                user_id_2 = m_GuildScoutUserData.other_user.user_id;
		                            }
		                            UnionMessenger.Instance.SaveGuild(null, null, null, null, null, null, null, null,
		                                user_id_1, user_id_2);
		                            m_subState = SubState.MAIN;
		                        }
		                        else
		                        {
		                            m_subState = SubState.END;
		                        }
		                    }, true);
		            }
		            break;

		        case SubState.MAIN:
		            var manager = UnionMessenger.Instance;
		            if (manager.IsConnect())
		            {
		                return;
		            }

		            if (manager.mStatusCode == Network.StatusCode.NONE)
		            {
		                DialogManager.mInstance.CallAppliDialogBase(
		                    String.Format(TextDataManager.Change("MSG_GUILD_D_GUILDMEMBER7"),
		                        m_GuildScoutUserData.other_user.club_name), BaseDialog.ButtonType.Ok, null, true);
		                m_subState = SubState.RESULT;
		            }
		            else
		            {
		                // mNotBelong is checked before the status mapping, so losing membership
		                // goes to NOT_BELONG instead of an error dialog.
		                if (manager.mNotBelong == true)
		                {
		                    m_state = State.NOT_BELONG;
		                    break;
		                }

		                string msg = String.Empty;
		                // A status matches at most one of these checks, so the separate ifs pick a
		                // single message.
		                if (manager.mStatusCode == Network.StatusCode.REQUIREMENTS)
		                {
		                    msg = TextDataManager.Change("MSG_GUILD_D_GUILDMEMBER14");
		                }

		                if (manager.mStatusCode == Network.StatusCode.GUILD_INCONSISTENT)
		                {
		                    msg = TextDataManager.Change("MSG_ERROR_129");
		                }

		                if (manager.mStatusCode == Network.StatusCode.GUILD_ALREADY_WITHDRAW)
		                {
		                    msg = TextDataManager.Change("MSG_GUILD_D_UNKNOWN_MEMBER");
		                }

		                if (!String.IsNullOrEmpty(msg))
		                {
		                    DialogManager.mInstance.CallAppliDialogBase(msg, BaseDialog.ButtonType.Ok, null, true);

		                    m_subState = SubState.ERROR;
		                    break;
		                }
		                m_subState = SubState.END;
		            }
		            break;

		        case SubState.ERROR:
		            if (!DialogManager.mInstance.IsExistDialogAll)
		            {
		                m_resourceSelectType = DispType.MEMBER;
		                m_state = State.MEMBERLIST_INIT;
		            }
		            break;

		        // A successful change reloads the member list in the plain MEMBER view.
		        case SubState.RESULT:
		            m_resourceSelectType = DispType.MEMBER;
		            m_state = State.MEMBERLIST_INIT;
		            break;

		        case SubState.END:
		            m_state = State.MAIN;
		            break;
		    }
		}

		/// <summary>
		/// Removes the selected member's sub-leader role by sending 0 for the slot that member
		/// holds; a target in neither slot leaves both arguments null.
		/// </summary>
		void proc_dismiss_sub_leader()
		{
		    switch (m_subState)
		    {
		        case SubState.INIT:
		            if (!DialogManager.mInstance.IsExistDialogAll)
		            {
		                DialogManager.mInstance.CallAppliDialogBase(String.Format(TextDataManager.Change("MSG_GUILD_D_GUILDMEMBER10"), m_GuildScoutUserData.other_user.club_name), BaseDialog.ButtonType.YesNoClose,
		                    (dialog, _result) =>
		                    {
		                        if (_result == (int) BaseDialog.Result.Yes)
		                        {
		                            int? user_id_1 = null;
		                            int? user_id_2 = null;
		                            var position = UnionUtility.CheckUnionPosition(m_GuildScoutUserData.other_user.user_id);
		                            if (position == UnionUtility.UnionPosition.SUB_LEADER1)
		                            {
		                                user_id_1 = 0;
		                            }
		                            else if (position == UnionUtility.UnionPosition.SUB_LEADER2)
		                            {
		                                user_id_2 = 0;
		                            }
		                            UnionMessenger.Instance.SaveGuild(null, null, null, null, null, null, null, null,
		                                user_id_1, user_id_2);
		                            m_subState = SubState.MAIN;
		                        }
		                        else
		                        {
		                            m_subState = SubState.END;
		                        }
		                    }, true);
		            }
		            break;

		        case SubState.MAIN:
		            var manager = UnionMessenger.Instance;
		            if (manager.IsConnect())
		            {
		                return;
		            }

		            if (manager.mStatusCode == Network.StatusCode.NONE)
		            {
		                DialogManager.mInstance.CallAppliDialogBase(
		                    String.Format(TextDataManager.Change("MSG_GUILD_D_GUILDMEMBER11"),
		                        m_GuildScoutUserData.other_user.club_name), BaseDialog.ButtonType.Ok, null, true);

		                // When the current user removed their own sub-leader role, the flow waits
		                // in EXIT for the dialog to close and then leaves the screen instead of
		                // reloading.
		                if (m_GuildScoutUserData.other_user.user_id == GameStateManager.UserId)
		                {
		                    m_subState = SubState.EXIT;
		                    break;
		                }
		                m_subState = SubState.RESULT;
		            }
		            else
		            {
		                if (manager.mNotBelong == true)
		                {
		                    m_state = State.NOT_BELONG;
		                    break;
		                }


						string msg = String.Empty;
		                if (manager.mStatusCode == Network.StatusCode.REQUIREMENTS)
		                {
		                    msg = TextDataManager.Change("MSG_GUILD_D_GUILDMEMBER14");
		                }

		                if (manager.mStatusCode == Network.StatusCode.GUILD_INCONSISTENT)
		                {
		                    msg = TextDataManager.Change("MSG_ERROR_129");
		                }

		                if (manager.mStatusCode == Network.StatusCode.GUILD_ALREADY_WITHDRAW)
		                {
		                    msg = TextDataManager.Change("MSG_GUILD_D_UNKNOWN_MEMBER");
		                }

		                if (!String.IsNullOrEmpty(msg))
		                {
		                    DialogManager.mInstance.CallAppliDialogBase(msg, BaseDialog.ButtonType.Ok, null, true);

		                    m_subState = SubState.ERROR;
		                    break;
		                }
		                m_subState = SubState.END;
		            }
		            break;

		        case SubState.ERROR:
		            if (!DialogManager.mInstance.IsExistDialogAll)
		            {
		                m_resourceSelectType = DispType.MEMBER;
		                m_state = State.MEMBERLIST_INIT;
		            }
		            break;

		        case SubState.RESULT:
		            m_resourceSelectType = DispType.MEMBER;
		            m_state = State.MEMBERLIST_INIT;
		            break;

		        case SubState.END:
		            m_state = State.MAIN;
		            break;
					
				case SubState.EXIT:
					if (!DialogManager.mInstance.IsExistDialogAll)
					{
						m_state = State.EXIT;
					}
					break;
			}
		}

		/// <summary>
		/// Hands leadership to the selected member; the current user's id goes into the sub-leader
		/// slot the target holds now, and a target in neither slot leaves both slot arguments null.
		/// </summary>
		void proc_appoint_leader()
		{
		    switch (m_subState)
		    {
		        case SubState.INIT:
		            if (!DialogManager.mInstance.IsExistDialogAll)
		            {
		                DialogManager.mInstance.CallAppliDialogBase(String.Format(TextDataManager.Change("MSG_GUILD_D_GUILDMEMBER1"), m_GuildScoutUserData.other_user.club_name), BaseDialog.ButtonType.YesNoClose,
		                    (dialog, _result) =>
		                    {
		                        if (_result == (int) BaseDialog.Result.Yes)
		                        {
		                            int? user_id_1 = null;
		                            int? user_id_2 = null;
		                            var position = UnionUtility.CheckUnionPosition(m_GuildScoutUserData.other_user.user_id);
		                            if (position == UnionUtility.UnionPosition.SUB_LEADER1)
		                            {
		                                user_id_1 = GameStateManager.UserId;
		                            }
		                            else if (position == UnionUtility.UnionPosition.SUB_LEADER2)
		                            {
		                                user_id_2 = GameStateManager.UserId;
		                            }
		                            UnionMessenger.Instance.SaveGuild(null, null, null, null, null, null, null, null,
		                                user_id_1, user_id_2);
		                            m_subState = SubState.MAIN;
		                        }
		                        else
		                        {
		                            m_subState = SubState.END;
		                        }
		                    }, true);
		            }
		            break;

		        case SubState.MAIN:
		            var manager = UnionMessenger.Instance;
		            if (manager.IsConnect())
		            {
		                return;
		            }

		            if (manager.mStatusCode == Network.StatusCode.NONE)
		            {
		                DialogManager.mInstance.CallAppliDialogBase(
		                    String.Format(TextDataManager.Change("MSG_GUILD_D_GUILDMEMBER2"),
		                        m_GuildScoutUserData.other_user.club_name), BaseDialog.ButtonType.Ok, null, true);

						// Success always leaves the screen through EXIT once the result dialog is
						// closed.
						m_subState = SubState.EXIT;
					}
		            else
		            {
		                if (manager.mNotBelong == true)
		                {
		                    m_state = State.NOT_BELONG;
		                    break;
		                }

		                string msg = String.Empty;
		                if (manager.mStatusCode == Network.StatusCode.REQUIREMENTS)
		                {
		                    msg = TextDataManager.Change("MSG_GUILD_D_GUILDMEMBER14");
		                }

		                if (manager.mStatusCode == Network.StatusCode.GUILD_INCONSISTENT)
		                {
		                    msg = TextDataManager.Change("MSG_ERROR_129");
		                }

		                if (manager.mStatusCode == Network.StatusCode.GUILD_ALREADY_WITHDRAW)
		                {
		                    msg = TextDataManager.Change("MSG_GUILD_D_UNKNOWN_MEMBER");
		                }

		                if (!String.IsNullOrEmpty(msg))
		                {
		                    DialogManager.mInstance.CallAppliDialogBase(msg, BaseDialog.ButtonType.Ok, null, true);

		                    m_subState = SubState.ERROR;
		                    break;
		                }
		                m_subState = SubState.END;
		            }
		            break;

		        case SubState.ERROR:
		            if (!DialogManager.mInstance.IsExistDialogAll)
		            {
		                m_resourceSelectType = DispType.MEMBER;
		                m_state = State.MEMBERLIST_INIT;
		            }
		            break;

		        case SubState.END:
		            m_state = State.MAIN;
		            break;
					
				case SubState.EXIT:
					if (!DialogManager.mInstance.IsExistDialogAll)
					{
						m_state = State.EXIT;
					}
					break;
			}
		}

		/// <summary>
		/// Dismisses the current leader by sending the current user's id as the eighth SaveGuild
		/// argument, then leaves the screen on success.
		/// </summary>
		void proc_dismiss_leader()
		{
			switch (m_subState)
			{
				case SubState.INIT:
					if (!DialogManager.mInstance.IsExistDialogAll)
					{
						DialogManager.mInstance.CallAppliDialogBase(String.Format(TextDataManager.Change("MSG_GUILD_D_GUILDMEMBER3"), m_GuildScoutUserData.other_user.club_name), BaseDialog.ButtonType.YesNoClose,
							(dialog, _result) =>
							{
								if (_result == (int)BaseDialog.Result.Yes)
								{
									var user_id = GameStateManager.UserId;
									UnionMessenger.Instance.SaveGuild(null, null, null, null, null, null, null, user_id);
									m_subState = SubState.MAIN;
								}
								else
								{
									m_subState = SubState.END;
								}
							}, true);
					}
					break;

				case SubState.MAIN:
					var manager = UnionMessenger.Instance;
					if (manager.IsConnect())
					{
						return;
					}

					if (manager.mStatusCode == Network.StatusCode.NONE)
					{
						DialogManager.mInstance.CallAppliDialogBase(String.Format(TextDataManager.Change("MSG_GUILD_D_GUILDMEMBER4"), m_GuildScoutUserData.other_user.club_name), BaseDialog.ButtonType.Ok, null, true);
						m_subState = SubState.EXIT;
					}
					else
					{
						if (manager.mNotBelong == true)
						{
							m_state = State.NOT_BELONG;
							break;
						}
						
						string msg = String.Empty;
						// Unlike the sub-leader flows, REQUIREMENTS here shows MSG_ERROR_34.
						if (manager.mStatusCode == Network.StatusCode.REQUIREMENTS)
						{
							msg = TextDataManager.Change("MSG_ERROR_34");
						}

						if (manager.mStatusCode == Network.StatusCode.GUILD_INCONSISTENT)
						{
							msg = TextDataManager.Change("MSG_ERROR_129");
						}

						if (manager.mStatusCode == Network.StatusCode.GUILD_ALREADY_WITHDRAW)
						{
							msg = TextDataManager.Change("MSG_GUILD_D_UNKNOWN_MEMBER");
						}

						if (!String.IsNullOrEmpty(msg))
						{
							DialogManager.mInstance.CallAppliDialogBase(msg, BaseDialog.ButtonType.Ok, null, true);

							m_subState = SubState.ERROR;
							break;
						}
						m_subState = SubState.END;
					}
					break;

				case SubState.ERROR:
					if (!DialogManager.mInstance.IsExistDialogAll)
					{
						m_resourceSelectType = DispType.MEMBER;
						m_state = State.MEMBERLIST_INIT;
					}
					break;

				case SubState.END:
					m_state = State.MAIN;
					break;
					
				case SubState.EXIT:
					if (!DialogManager.mInstance.IsExistDialogAll)
					{
						m_state = State.EXIT;
					}
					break;
			}
		}

		/// <summary>
		/// Waits until no dialog is open, then shows the not-a-member error and sets MAIN straight
		/// away; pressing OK on that dialog sends the scene to GoToFreeTop.
		/// </summary>
		public void proc_not_belong()
		{
			if (!DialogManager.mInstance.IsExistDialogAll)
			{
				DialogManager.mInstance.CallAppliDialogBase(String.Format(TextDataManager.Change("MSG_ERROR_33")), BaseDialog.ButtonType.Ok,
					(dialog, _result) =>
					{
						m_unionScene.GoToFreeTop();
					}, true);
				m_state = State.MAIN;
			}
		}

		/// <summary>
		/// OFFER and TO_JOIN show a hit count, TO_OFFER shows the search keyword and the count, and
		/// every other view shows the member list title; the member count is refreshed in all
		/// cases.
		/// </summary>
		void updateListName(DispType disp_type = DispType.MEMBER)
		{
			switch (disp_type)
			{
				case DispType.OFFER:
				case DispType.TO_JOIN:
					updateSearchNumMessage();
					break;
				case DispType.TO_OFFER:
					updateSearchMesageName();
					break;
				default:
					updateMemberListName();
					break;
			}
			updateMemberNumMesage();
		}

		/// <summary>
		/// The hit count is the number of panels just built in m_objectList, not a count taken from
		/// the messenger.
		/// </summary>
		void updateSearchMesageName()
		{
			string msg = String.Empty;
			if (e_SearchText != null)
			{
				msg = String.Format(TextDataManager.Change("MSG_COMMON_T_SEARCHCONDITION02"), m_searchKeyword);
				e_SearchText.text = msg;
				e_SearchText.gameObject.SetActive(true);
			}

			if (e_SearchHitNumTitle != null)
			{
				e_SearchHitNumTitle.gameObject.SetActive(true);
			}

			if (e_SearchHitNumText != null)
			{
				var num = m_objectList.Count;
				msg = String.Format(TextDataManager.Change("MSG_GUILD_T_OFFERLISTNUM"), num);
				e_SearchHitNumText.text = msg;
				e_SearchHitNumText.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Hides the search condition text and shows only the count of built panels.
		/// </summary>
		void updateSearchNumMessage()
		{
			string msg = String.Empty;
			if (e_SearchText != null)
			{
				e_SearchText.gameObject.SetActive(false);
			}

			if (e_SearchHitNumTitle != null)
			{
				e_SearchHitNumTitle.gameObject.SetActive(true);
			}

			if (e_SearchHitNumText != null)
			{
				var num = m_objectList.Count;
				msg = String.Format(TextDataManager.Change("MSG_GUILD_T_OFFERLISTNUM"), num);
				e_SearchHitNumText.text = msg;
				e_SearchHitNumText.gameObject.SetActive(true);
			}
		}


		/// <summary>
		/// Shows the member list title and hides both hit-count texts.
		/// </summary>
		void updateMemberListName()
		{
			string msg = String.Empty;
			if (e_SearchText != null)
			{
				msg = TextDataManager.Change("MSG_GUILD_T_MEMBERLISTNAME");
				e_SearchText.text = msg;
				e_SearchText.gameObject.SetActive(true);
			}

			if (e_SearchHitNumTitle != null)
			{
				e_SearchHitNumTitle.gameObject.SetActive(false);
			}

			if (e_SearchHitNumText != null)
			{
				e_SearchHitNumText.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Takes the count from mGuild.guild_member_count when guild data exists and falls back to
		/// the size of mGuildMembers otherwise, then shows it against MAX_GUILD_USER.
		/// </summary>
		void updateMemberNumMesage()
		{
			var manager = UnionMessenger.Instance;
			int num = 0;

			if (manager == null)
			{
				return;
			}
			else if (manager.mGuild != null)
			{
				num = manager.mGuild.guild_member_count;
			}
			else
			{
				num = manager.mGuildMembers.Count;
			}

			// Passing num minus m_listNum makes addMember set m_listNum to num clamped: with
			// m_listNum 5 and a count of 12, addMember(7) gives 12.
			addMember(num - m_listNum);

			string msg = String.Empty;

			if (e_MemberNumText != null)
			{
				int guildmember = m_listNum;
				int max = GameConstantDataManager.Get("MAX_GUILD_USER").intValue;

				msg = String.Format(TextDataManager.Change("MSG_COMMON_B_GUILDMEMBERS_NUM"), guildmember, max);
				e_MemberNumText.text = msg;
			}
		}

		/// <summary>
		/// Adds num and clamps the total to 0 through MAX_GUILD_USER; if that constant were 30, a
		/// total of 35 would become 30 and a total of -2 would become 0.
		/// </summary>
		void addMember(int num)
		{
			int value = (m_listNum + num);
			int max = GameConstantDataManager.Get("MAX_GUILD_USER").intValue;

			m_listNum = Mathf.Clamp(value, 0, max);
		}


		/// <summary>
		/// Unity's Destroy takes effect at the end of the frame, so old children can still be under
		/// the grid while new panels are added; counts therefore come from m_objectList, not from
		/// the grid's children.
		/// </summary>
		void resetMemberList()
		{
			if (m_objectList != null)
			{
				m_objectList.Clear();
			}

			foreach (Transform t in e_GridLayout.transform)
			{
				Destroy(t.gameObject);
			}
		}

		/// <summary>
		/// Redraws the grid from a member list: detects an inactive leader, refuses the OFFER view
		/// for a full union, sorts, builds one panel per entry and sizes the scroll content.
		/// </summary>
		void updateMemberList(List<GuildMember> data_list, DispType disp_type = DispType.MEMBER)
		{
		    resetMemberList();

			// 団長が一定期間ログインしていない場合は解任表示にする
			UnionMessenger manager = UnionMessenger.Instance;
			// Only the plain MEMBER view checks the leader's last play time, so panels can offer
			// dismissing a leader who has been away too long.
			if (disp_type == DispType.MEMBER && data_list != null && manager != null && manager.mGuild != null)
			{
				int master_user_id = manager.mGuild.master_user_id;
				for (int i = 0; i < data_list.Count; ++i)
				{
					if (master_user_id == data_list[i].other_user.user_id)
					{
						int passingDate = GameConstantDataManager.Get("MASTER_CHANGE_LOGIN_DAY").intValue;
						// The cutoff is now minus MASTER_CHANGE_LOGIN_DAY days; with a setting of
						// 7, a leader who last played 8 days ago falls before the cutoff and the
						// view becomes DISMISS_LEADER. DateTime.Parse throws if played_at is not a
						// readable date.
						DateTime inactiveDay = GameStateManager.GetTimeZoneTypeTime(GameStateManager.TimeZoneType.NATIONAL).AddDays(-passingDate);
						DateTime lastplay_time = GameStateManager.GetTimeZoneTypeTime(GameStateManager.TimeZoneType.NATIONAL, DateTime.Parse(data_list[i].other_user.played_at));
						if (inactiveDay.CompareTo(lastplay_time) > 0)
						{
							disp_type = DispType.DISMISS_LEADER;
						}
						break;
					}
				}
			}
		    m_objectList = new List<UnionMemberPanel>();

			// When the union is full, the OFFER view shows the full-union message and returns
			// early, leaving m_objectList empty and the header texts unchanged.
			if (disp_type == DispType.OFFER && manager != null && manager.mGuild != null)
			{
				int max_guild_user = GameConstantDataManager.Get("MAX_GUILD_USER").intValue;
				int guild_member_count = manager.mGuild.guild_member_count;

				if (max_guild_user <= guild_member_count)
				{
					string msg = TextDataManager.Change("MSG_GUILD_T_GUILDMEMBERMAX");
					e_SearchNotFoundText.text = msg;
					e_SearchNotFoundText.gameObject.SetActive(true);
					e_ScrollBar.gameObject.SetActive(false);
					return;
				}

			}

		    int num = 0;

		    if (e_GridLayout != null && data_list != null)
		    {
		        // Content height is the top and bottom padding plus one cell height and one
		        // spacing per panel; with padding 10 and 10, cell 100, spacing 5 and three panels
		        // it is 20 plus 315, or 335.
		        float panelHeight = e_GridLayout.cellSize.y;
		        float height = e_GridLayout.padding.top + e_GridLayout.padding.bottom;
		        float paddingHeight = panelHeight + e_GridLayout.spacing.y;

		        // List.Sort orders the caller's list in place, so the list held by the messenger
		        // is reordered as well.
		        data_list.Sort(new GuildMemberToSortAtPlayedAt());

		        num = data_list.Count;

		        if (e_UnionMemberPanelPrefab != null)
		        {
		            for (int i = 0; i < num; i++)
		            {
		                GameObject new_object = Instantiate(e_UnionMemberPanelPrefab);
		                new_object.transform.SetParent(e_GridLayout.transform);
		                new_object.transform.localPosition = Vector3.zero;
		                new_object.GetComponent<RectTransform>().localScale = Vector3.one;
		                new_object.gameObject.SetActive(true);

		                UnionMemberPanel component = new_object.GetComponent<UnionMemberPanel>();
		                component.DataSet(i, data_list[i], disp_type);

		                component.SetPanelButtonEvent(callbackMemberPanelButton);
		                component.SetActionButtonEvent(callbackMemberActionButton);
		                m_objectList.Add(component);

		                height += paddingHeight;
		            }
		        }

		        if (e_ScrollRect != null)
		        {
		            float newY = 0.0f;
		            RectTransform rt = e_GridLayout.GetComponent<RectTransform>();
		            RectTransform mask = e_ScrollRect.GetComponent<RectTransform>();

		            if (rt != null && mask != null)
		            {
		                newY = height;

		                rt.sizeDelta = new Vector2(rt.sizeDelta.x, newY);
		                // The content is first sized to its full height and placed at minus half
		                // of it; content shorter than the viewport is stretched to the viewport
		                // height, set to 0 and made non-scrolling.
		                rt.localPosition = new Vector3(rt.localPosition.x, (-(newY / 2)), rt.localPosition.z);
		                e_ScrollRect.vertical = true;

		                if (newY < mask.sizeDelta.y)
		                {
		                    newY = mask.sizeDelta.y;

		                    e_ScrollRect.vertical = false;
		                    rt.sizeDelta = new Vector2(rt.sizeDelta.x, newY);
		                    rt.localPosition = new Vector3(rt.localPosition.x, 0.0f,
		                        rt.localPosition.z);
		                }

		                // A normalized position of 1 scrolls the view back to the top after every
		                // redraw.
		                e_ScrollRect.verticalNormalizedPosition = 1.0f;
		            }

		            if (e_ScrollBar != null)
		            {
		                // The scrollbar shows only when the content is taller than the viewport.
		                e_ScrollBar.gameObject.SetActive((e_ScrollRect.GetComponent<RectTransform>().sizeDelta.y < newY));
		            }
		        }
		    }
		    else
		    {
		        // Without a grid or data the count resets to 0, though updateListName recomputes
		        // it from the messenger right after.
		        m_listNum = 0;
		    }

			// An empty result shows the not-found text and hides the scrollbar.
			if (num > 0)
			{
				e_SearchNotFoundText.gameObject.SetActive(false);
			}
			else
			{
				string msg = TextDataManager.Change("MSG_COMMON_T_NOSEARCH");
				e_SearchNotFoundText.text = msg;
				e_SearchNotFoundText.gameObject.SetActive(true);
				e_ScrollBar.gameObject.SetActive(false);
			}

			updateListName(disp_type);
		}

		/// <summary>
		/// Redraws the grid from a scout user list; every panel is given the TO_OFFER display type
		/// whatever disp_type is, which only chooses the header texts.
		/// </summary>
		void updateMemberList(List<GuildScoutUser> data_list, DispType disp_type = DispType.TO_OFFER)
		{
		    resetMemberList();

		    m_objectList = new List<UnionMemberPanel>();

		    int num = 0;

		    if (e_GridLayout != null && data_list != null)
		    {
		        float panelHeight = e_GridLayout.cellSize.y;
		        float height = e_GridLayout.padding.top + e_GridLayout.padding.bottom;
		        float paddingHeight = panelHeight + e_GridLayout.spacing.y;

		        num = data_list.Count;

		        if (e_UnionMemberPanelPrefab != null)
		        {
		            for (int i = 0; i < num; i++)
		            {
		                GameObject new_object = Instantiate(e_UnionMemberPanelPrefab);
		                new_object.transform.SetParent(e_GridLayout.transform);
		                new_object.transform.localPosition = Vector3.zero;
		                new_object.GetComponent<RectTransform>().localScale = Vector3.one;
		                new_object.gameObject.SetActive(true);

		                UnionMemberPanel component = new_object.GetComponent<UnionMemberPanel>();
		                component.DataSet(i, data_list[i], DispType.TO_OFFER);

		                component.SetPanelButtonEvent(callbackMemberPanelButton);
		                component.SetActionButtonEvent(callbackMemberActionButton);
		                m_objectList.Add(component);

		                height += paddingHeight;
		            }
		        }

		        if (e_ScrollRect != null)
		        {
		            float newY = 0.0f;
		            RectTransform rt = e_GridLayout.GetComponent<RectTransform>();
		            RectTransform mask = e_ScrollRect.GetComponent<RectTransform>();

		            if (rt != null && mask != null)
		            {
		                newY = height;

		                rt.sizeDelta = new Vector2(rt.sizeDelta.x, newY);
		                rt.localPosition = new Vector3(rt.localPosition.x, (-(newY / 2)), rt.localPosition.z);
		                e_ScrollRect.vertical = true;

		                if (newY < mask.sizeDelta.y)
		                {
		                    newY = mask.sizeDelta.y;

		                    e_ScrollRect.vertical = false;
		                    rt.sizeDelta = new Vector2(rt.sizeDelta.x, newY);
		                    rt.localPosition = new Vector3(rt.localPosition.x, 0.0f,
		                        rt.localPosition.z);
		                }

		                e_ScrollRect.verticalNormalizedPosition = 1.0f;
		            }

		            if (e_ScrollBar != null)
		            {
		                e_ScrollBar.gameObject.SetActive((e_ScrollRect.GetComponent<RectTransform>().sizeDelta.y < newY));
		            }
		        }
		    }

			// Zero panels shows the not-found text and hides the scrollbar; otherwise the text is
			// hidden.
			bool isSearchNotFoundText = false;
			if (num == 0)
			{
				isSearchNotFoundText = true;
				e_ScrollBar.gameObject.SetActive(false);
			}

			if (e_SearchNotFoundText != null)
			{
				string msg = TextDataManager.Change("MSG_COMMON_T_NOSEARCH");
				e_SearchNotFoundText.text = msg;
				e_SearchNotFoundText.gameObject.SetActive(isSearchNotFoundText);
			}

			updateListName(disp_type);
		}

		/// <summary>
		/// Opens the club information window for the panel's user; a null entry is ignored.
		/// </summary>
		void callbackMemberPanelButton(GuildScoutUser data)
		{
			if (data != null)
			{
				// 各プロフへ
				ClubInformation.CreateInstance();
				if (ClubInformation.IsInstance)
				{
					ClubInformation.Instance.SetActive(true);
					ClubInformation.Instance.SetOtherClubInfo(data.other_user);
				}
			}
		}

		/// <summary>
		/// Removes one panel and renumbers the panels after it so that their list numbers match
		/// m_objectList again: removing index 1 of four makes the old panels 2 and 3 become 1 and
		/// 2.
		/// </summary>
		void deleteMemberListPanel(int no, DispType disp_type)
		{
			if (m_objectList == null)
			{
				return;
			}

			foreach (Transform t in e_GridLayout.transform)
			{
				if (t.gameObject == m_objectList[no].gameObject)
				{
					Destroy(t.gameObject);
					break;
				}
			}
			m_objectList.RemoveAt(no);

			for (int i = no; i < m_objectList.Count; i++)
			{
				m_objectList[i].ResetupListNo(i);
			}

			int num = m_objectList.Count;

			// The height is recomputed from the remaining count; when none remain the layout is
			// left as it is and only the not-found text and scrollbar change.
			if (e_GridLayout != null && num > 0)
			{
				float panelHeight = e_GridLayout.cellSize.y;
				float height = e_GridLayout.padding.top + e_GridLayout.padding.bottom;
				float paddingHeight = panelHeight + e_GridLayout.spacing.y;

				height += (paddingHeight * m_objectList.Count);

				if (e_ScrollRect != null)
				{
					float newY = 0.0f;
					RectTransform rt = e_GridLayout.GetComponent<RectTransform>();
					RectTransform mask = e_ScrollRect.GetComponent<RectTransform>();

					if (rt != null && mask != null)
					{
						newY = height;

						rt.sizeDelta = new Vector2(rt.sizeDelta.x, newY);
						rt.localPosition = new Vector3(rt.localPosition.x, (-(newY / 2)), rt.localPosition.z);
						e_ScrollRect.vertical = true;

						if (newY < mask.sizeDelta.y)
						{
							newY = mask.sizeDelta.y;

							e_ScrollRect.vertical = false;
							rt.sizeDelta = new Vector2(rt.sizeDelta.x, newY);
							rt.localPosition = new Vector3(rt.localPosition.x, 0.0f,
								rt.localPosition.z);
						}

						e_ScrollRect.verticalNormalizedPosition = 1.0f;
					}

					if (e_ScrollBar != null)
					{
						e_ScrollBar.gameObject.SetActive((e_ScrollRect.GetComponent<RectTransform>().sizeDelta.y < newY));
					}
				}
			}

			bool isSearchNotFoundText = false;
			if (num == 0)
			{
				isSearchNotFoundText = true;
				e_ScrollBar.gameObject.SetActive(false);
			}

			if (e_SearchNotFoundText != null)
			{
				e_SearchNotFoundText.gameObject.SetActive(isSearchNotFoundText);
			}

			updateListName(disp_type);
		}

		/// <summary>
		/// Stores the panel index and target, then jumps straight to the action state; the flow
		/// starts at INIT because every return to MAIN goes through Update's reset of m_subState.
		/// </summary>
		public void callbackMemberActionButton(UnionMemberPanel.ButtonType type, GuildScoutUser data, int no)
		{
			m_objectListNo = no;

			Sound.PlayDecideSE();
			switch (type)
			{
				case UnionMemberPanel.ButtonType.APPOINT_LEADER:
					{
						m_GuildScoutUserData = data;
						m_state = State.APPOINT_LEADER;
					}
					break;
				case UnionMemberPanel.ButtonType.DISMISS_LEADER:
					{
						m_GuildScoutUserData = data;
						m_state = State.DISMISS_LEADER;
					}
					break;
				case UnionMemberPanel.ButtonType.APPOINT_SUB_LEADER:
					{
						m_GuildScoutUserData = data;
						m_state = State.APPOINT_SUB_LEADER;
					}
					break;
				case UnionMemberPanel.ButtonType.DISMISS_SUB_LEADER:
					{
						m_GuildScoutUserData = data;
						m_state = State.DISMISS_SUB_LEADER;
					}
					break;
				case UnionMemberPanel.ButtonType.DISCHAGE:
					{
						m_GuildScoutUserData = data;
						m_state = State.DISCHAGE;
					}
					break;
				case UnionMemberPanel.ButtonType.APPROVAL:
					{
						m_GuildScoutUserData = data;
						m_state = State.APPROVAL;
					}
					break;
				case UnionMemberPanel.ButtonType.DENIAL:
					{
						m_GuildScoutUserData = data;
						m_state = State.DENIAL;
					}
					break;
				case UnionMemberPanel.ButtonType.OFFER:
					{
						m_GuildScoutUserData = data;
						m_state = State.OFFER;
					}
					break;
				case UnionMemberPanel.ButtonType.CANCEL:
					{
						m_GuildScoutUserData = data;
						m_state = State.OFFER_CANCEL;
					}
					break;
			}
		}

	}
}
