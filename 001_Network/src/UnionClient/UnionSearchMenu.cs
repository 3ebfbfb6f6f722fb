/*
 * Lists unions for two screens: free search, where the player views their pending join
 * applications or searches for unions to apply to, and union scout, where a search dialog is
 * opened right away. Unity's Update drives a small state machine: start states send a
 * UnionMessenger request, wait states poll until it finishes, and DIALOG_WAIT holds until a dialog
 * callback picks the next state. Results are copied into m_unionInfoList (search results) or
 * m_unionStatusList (applications), and updateUnionPanelList turns the active list into
 * instantiated UnionSearchMenuPanel rows. Each panel calls back into OpenUnionInfoDialog. Init
 * must run first, because setMode picks the opening state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UnionClient
{
	public class UnionSearchMenu : MonoBehaviour
	{
		public enum Mode
		{
			FREE_SEARCH,
			UNION_SCOUT,
			NUM,
		}

		private enum State
		{
			NONE,
			DIALOG_WAIT,
			GET_UNION_CANDIDATES_START,
			GET_UNION_CANDIDATES_WAIT,
			GET_UNION_USER_PROPOSALS_START,
			GET_UNION_USER_PROPOSALS_WAIT,
			NUM,
		}

		/// <summary>
		/// APPLICATION and SEARCH are also indexes into e_ToggleList and e_LabelToggleList. SCOUT
		/// shares value 0 with APPLICATION. NUM (2) matches no toggle, so passing it to
		/// setCurrentToggleType switches every toggle off.
		/// </summary>
		private enum ToggleType
		{
			APPLICATION,
			SEARCH,
			SCOUT = 0,
			NUM = 2,
		}

		public GameObject e_ObjUnionPanelPrefab;

		public GameObject e_ObjHelpButton;

		public GameObject e_ObjScrollBar;

		public ScrollRect e_ScrollRect;

		public RectTransform e_RectTransScrollArea;

		public GridLayoutGroup e_LayoutScrollArea;

		public RectTransform e_RectTransScrollMask;

		public GameObject e_ObjSearchSetButton;

		public CampaignTelopScroll e_CampaignTelop;

		public Text e_TextTitle;

		public Text e_TextSubTitle;

		public Text e_TextScoutNumLabel;

		public Text e_TextScoutNumValue;

		public Text e_TextSearchNumLabel;

		public Text e_TextSearchNumValue;

		public Text e_TextApplicationNumLabel;

		public Text e_TextApplicationNumValue;

		public Text e_TextEmptyMsg;

		public Toggle[] e_ToggleList = new Toggle[2];

		public LabelToggle[] e_LabelToggleList = new LabelToggle[2];

		private UnionScene m_unionScene;

		private State m_state;

		/// <summary>
		/// The tab in use. updateUnionPanelList, the subtitle, the telop, the empty message and the
		/// info dialog type all read it.
		/// </summary>
		private ToggleType m_nowToggleType = ToggleType.NUM;

		private Mode m_mode;

		private List<UnionSearchMenuPanel> m_panelList = new List<UnionSearchMenuPanel>();

		/// <summary>
		/// Search results from GetGuildCandidates. In free search these are listed only while the
		/// SEARCH tab is active; in scout mode they are always listed.
		/// </summary>
		private List<Guild> m_unionInfoList = new List<Guild>();

		/// <summary>
		/// The player's join applications from GetGuildUserProposals. They are listed only in free
		/// search on the APPLICATION tab.
		/// </summary>
		private List<GuildStatus> m_unionStatusList = new List<GuildStatus>();

		/// <summary>
		/// m_targetUnion and m_targetUnionStatus are never both set by setTargetUnion; whichever
		/// was set last identifies the union that the info dialog refers to.
		/// </summary>
		private Guild m_targetUnion;

		private GuildStatus m_targetUnionStatus;

		/// <summary>
		/// Holds the last search conditions confirmed in the search dialog. The type decides
		/// whether the request sends the selected id or the typed text.
		/// </summary>
		private int m_lastSearchType;

		private int m_lastSearchValueSelect;

		private string m_lastSearchValueInput = string.Empty;

		/// <summary>
		/// Set by callbackUnionInfoDialog for results 1 and 2; nothing shown here reads or clears
		/// them except Init.
		/// </summary>
		public bool m_isNextTrophyRoom;

		public bool m_isNextUnionMember;

		/// <summary>
		/// Lets only the first applications fetch after entering free search jump to the search tab
		/// when the list is empty.
		/// </summary>
		public bool m_isFirstGetUserProposal;

		/// <summary>
		/// Resets targets, search conditions, lists and panels before setMode. The menu type is
		/// changed first so the common menu has no footer while this screen is shown.
		/// </summary>
		public void Init(Mode mode, UnionScene union_scene)
		{
			MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
			m_unionScene = union_scene;
			m_targetUnion = null;
			m_targetUnionStatus = null;
			m_lastSearchType = 0;
			m_lastSearchValueSelect = 0;
			m_lastSearchValueInput = string.Empty;
			m_unionInfoList.Clear();
			m_unionStatusList.Clear();
			m_isNextTrophyRoom = false;
			m_isNextUnionMember = false;
			clearUnionPanelList();
			initEmptyMsg();
			setMode(mode);
		}

		/// <summary>
		/// While idle (NONE), the return callback is registered again on every frame. Other states
		/// only advance requests, and DIALOG_WAIT does nothing until a dialog callback changes
		/// m_state.
		/// </summary>
		private void Update()
		{
			switch (m_state)
			{
			case State.NONE:
			default:
				MenuCommon.Instance.SetOnButtonClickReturnCallback(OnClickReturnButton);
				BackButtonManager.Instance.BackButtonProc(base.gameObject, OnClickReturnButton);
				break;
			case State.DIALOG_WAIT:
				break;
			case State.GET_UNION_CANDIDATES_START:
				stateGetUnionGandidatesStart();
				break;
			case State.GET_UNION_CANDIDATES_WAIT:
				stateGetUnionGandidatesWait();
				break;
			case State.GET_UNION_USER_PROPOSALS_START:
				stateGetUnionUserProposalsStart();
				break;
			case State.GET_UNION_USER_PROPOSALS_WAIT:
				stateGetUnionUserProposalsWait();
				break;
			}
		}

		/// <summary>
		/// Turns the stored conditions into a request. Selectable types send the chosen id as text
		/// (for example 3 becomes "3"); other types send the typed string. Scout mode switches the
		/// server search mode to SCOUT.
		/// </summary>
		private void stateGetUnionGandidatesStart()
		{
			string searchValue = string.Empty;
			if (UnionUtility.IsSelectableUnionSearchType(m_lastSearchType))
			{
				searchValue = m_lastSearchValueSelect.ToString();
			}
			else
			{
				searchValue = m_lastSearchValueInput;
			}
			UnionMessenger.UnionSearchMode mode = UnionMessenger.UnionSearchMode.FREE_SEARCH;
			if (m_mode == Mode.UNION_SCOUT)
			{
				mode = UnionMessenger.UnionSearchMode.SCOUT;
			}
			UnionMessenger.Instance.GetGuildCandidates(null, m_lastSearchType, searchValue, mode, 0);
			m_state = State.GET_UNION_CANDIDATES_WAIT;
		}

		/// <summary>
		/// Polls until the messenger is no longer connecting. On success the candidates are copied
		/// into a new list so later removals don't change the messenger's list; any other status
		/// shows an empty list. The panels and empty message are then rebuilt and the menu goes
		/// idle.
		/// </summary>
		private void stateGetUnionGandidatesWait()
		{
			if (!UnionMessenger.Instance.IsConnect())
			{
				if (UnionMessenger.Instance.mStatusCode == Network.StatusCode.CONNECT)
				{
					m_unionInfoList = new List<Guild>(UnionMessenger.Instance.mGuildJoinCandidates);
				}
				else
				{
					m_unionInfoList = new List<Guild>();
				}
				updateUnionPanelList();
				updateEmptyMsg();
				m_state = State.NONE;
			}
		}

		private void stateGetUnionUserProposalsStart()
		{
			int proposals_type = GameConstantDataManager.Get("GUILD_USER_PROPOSAL_TYPE_JOIN").intValue;
			UnionMessenger.Instance.GetGuildUserProposals(proposals_type);
			m_state = State.GET_UNION_USER_PROPOSALS_WAIT;
		}

		/// <summary>
		/// m_state is set to NONE before the result is checked, so only the already-belongs error
		/// can leave the menu in DIALOG_WAIT. That dialog's callback then leaves for the union top
		/// screen.
		/// </summary>
		private void stateGetUnionUserProposalsWait()
		{
			if (UnionMessenger.Instance.IsConnect())
			{
				return;
			}
			m_state = State.NONE;
			if (UnionMessenger.Instance.mStatusCode == Network.StatusCode.CONNECT)
			{
				m_unionStatusList = new List<GuildStatus>(UnionMessenger.Instance.mGuildStatuses);
			}
			else
			{
				m_unionStatusList = new List<GuildStatus>();
				if (UnionMessenger.Instance.mStatusCode == Network.StatusCode.GUILD_ALREADY_BELONGS)
				{
					DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_GUILD_D_GUILDSCOUT7"), BaseDialog.ButtonType.Ok, callbackBelongDialog, true, null, false, TextAnchor.UpperCenter);
					m_state = State.DIALOG_WAIT;
				}
			}
			// On the first fetch, an empty application list with no error dialog switches to the
			// search tab instead. The panels are not rebuilt in that case. m_state is already NONE
			// here, so a handler for this toggle passes its idle check.
			if (m_isFirstGetUserProposal)
			{
				m_isFirstGetUserProposal = false;
				if (m_state != State.DIALOG_WAIT && m_unionStatusList.Count == 0)
				{
					e_ToggleList[1].isOn = true;
					return;
				}
			}
			updateUnionPanelList();
			updateEmptyMsg();
		}

		/// <summary>
		/// The label view is updated even while busy, but the tab switch only happens when idle,
		/// the toggle turned on, the tab actually changes, and the mode is free search. It then
		/// refetches the applications.
		/// </summary>
		public void OnToggleValueChangedApplication(bool isOn)
		{
			if (e_LabelToggleList[0] != null)
			{
				e_LabelToggleList[0].UpdateView();
			}
			if (m_state != 0)
			{
				return;
			}
			if (e_ToggleList[0] != null)
			{
				e_ToggleList[0].isOn = isOn;
				if (e_ToggleList[0].isOn && m_nowToggleType != ToggleType.APPLICATION && m_mode == Mode.FREE_SEARCH)
				{
					Sound.PlayDecideSE();
					setCurrentToggleType(ToggleType.APPLICATION);
					m_state = State.GET_UNION_USER_PROPOSALS_START;
				}
			}
		}

		/// <summary>
		/// Entering the search tab clears the previous conditions and both lists, empties the
		/// panels, and opens the search settings dialog. If that dialog is cancelled, the callback
		/// keeps the SEARCH tab and shows the initial prompt message.
		/// </summary>
		public void OnToggleValueChangedUnionSearch(bool isOn)
		{
			if (e_LabelToggleList[1] != null)
			{
				e_LabelToggleList[1].UpdateView();
			}
			if (m_state != 0)
			{
				return;
			}
			if (e_ToggleList[1] != null)
			{
				e_ToggleList[1].isOn = isOn;
				if (e_ToggleList[1].isOn && m_nowToggleType != ToggleType.SEARCH && m_mode == Mode.FREE_SEARCH)
				{
					Sound.PlayDecideSE();
					m_lastSearchType = 0;
					m_lastSearchValueSelect = 0;
					m_lastSearchValueInput = string.Empty;
					m_unionInfoList.Clear();
					m_unionStatusList.Clear();
					updateUnionPanelList();
					setCurrentToggleType(ToggleType.SEARCH);
					initEmptyMsg();
					UnionUtility.OpenUnionSearchSettingDialog(callbackUnionSearchDialog);
					m_state = State.DIALOG_WAIT;
				}
			}
		}

		/// <summary>
		/// Reopens the search settings dialog with the current tab unchanged; confirming it starts
		/// a new candidates request.
		/// </summary>
		public void OnClickSearchSetButton()
		{
			if (m_state != 0)
			{
				return;
			}
			Sound.PlayDecideSE();
			UnionUtility.OpenUnionSearchSettingDialog(callbackUnionSearchDialog);
			m_state = State.DIALOG_WAIT;
		}

		/// <summary>
		/// Ignored unless idle. Free search returns to the free top screen and scout mode returns
		/// to the union top screen.
		/// </summary>
		public void OnClickReturnButton()
		{
			if (m_state != 0)
			{
				return;
			}
			switch (m_mode)
			{
			case Mode.FREE_SEARCH:
				if (m_unionScene != null)
				{
					m_unionScene.GoToFreeTop();
				}
				break;
			case Mode.UNION_SCOUT:
				if (m_unionScene != null)
				{
					m_unionScene.GoToUnionTop();
				}
				break;
			}
		}

		/// <summary>
		/// Panels pass one non-null argument. Each setTargetUnion overload ignores null, and the
		/// status overload runs second, so a status wins if both are given. Free search opens an
		/// offer-request window on the SEARCH tab and an offer-cancel window on the application
		/// tab; scout mode opens the plain window.
		/// </summary>
		public void OpenUnionInfoDialog(Guild target_union, GuildStatus target_union_status)
		{
			if (m_state != 0)
			{
				return;
			}
			setTargetUnion(target_union);
			setTargetUnion(target_union_status);
			UnionInfoWindow.Type window_type = UnionInfoWindow.Type.Other;
			switch (m_mode)
			{
			case Mode.FREE_SEARCH:
				if (m_nowToggleType == ToggleType.SEARCH)
				{
					window_type = UnionInfoWindow.Type.OfferRequest;
				}
				else
				{
					window_type = UnionInfoWindow.Type.OfferCancel;
				}
				break;
			case Mode.UNION_SCOUT:
				window_type = UnionInfoWindow.Type.Other;
				break;
			}
			DialogManager.GetInstance().CallUnionInfoDialog(window_type, target_union, target_union_status, callbackUnionInfoDialog);
			m_state = State.DIALOG_WAIT;
		}

		private void setTargetUnion(Guild union)
		{
			if (union != null)
			{
				m_targetUnion = union;
				m_targetUnionStatus = null;
			}
		}

		private void setTargetUnion(GuildStatus union_status)
		{
			if (union_status != null)
			{
				m_targetUnion = null;
				m_targetUnionStatus = union_status;
			}
		}

		/// <summary>
		/// Returns 0 when no target is set. getTargetUnionName likewise returns an empty string.
		/// </summary>
		private int getTargetUnionId()
		{
			int result = 0;
			if (m_targetUnion != null)
			{
				result = m_targetUnion.guild_id;
			}
			else if (m_targetUnionStatus != null)
			{
				result = m_targetUnionStatus.guild.guild_id;
			}
			return result;
		}

		private string getTargetUnionName()
		{
			string result = string.Empty;
			if (m_targetUnion != null)
			{
				result = m_targetUnion.guild_name;
			}
			else if (m_targetUnionStatus != null)
			{
				result = m_targetUnionStatus.guild.guild_name;
			}
			return result;
		}

		/// <summary>
		/// Free search shows the help button and both toggles and then fetches applications. Scout
		/// mode shows only toggle 0 with its own label and opens the search dialog at once. Both
		/// modes start on APPLICATION (index 0), which in scout mode is the only visible toggle.
		/// </summary>
		private void setMode(Mode mode)
		{
			m_mode = mode;
			bool is_visible_help = false;
			string title = string.Empty;
			ToggleType toggle_type = ToggleType.NUM;
			// Each array has one slot per toggle. Slots a mode leaves unset stay false or null, so
			// that toggle is hidden.
			bool[] is_visible_toggle = new bool[2];
			string[] toggle_label = new string[2];
			switch (m_mode)
			{
			case Mode.FREE_SEARCH:
				is_visible_help = true;
				title = TextDataManager.Change("MSG_GUILD_T_SEARCH_TITLE");
				m_isFirstGetUserProposal = true;
				toggle_type = ToggleType.APPLICATION;
				toggle_label[0] = TextDataManager.Change("MSG_GUILD_T_SEARCH_TITLE_ENTRY");
				toggle_label[1] = TextDataManager.Change("MSG_GUILD_T_SEARCH_TITLE");
				is_visible_toggle[0] = true;
				is_visible_toggle[1] = true;
				break;
			case Mode.UNION_SCOUT:
				title = TextDataManager.Change("MSG_GUILD_T_GUILDCHECK_TITLE");
				toggle_type = ToggleType.APPLICATION;
				toggle_label[0] = TextDataManager.Change("MSG_GUILD_B_GUILDSEARCH2");
				is_visible_toggle[0] = true;
				break;
			}
			if (e_TextTitle != null)
			{
				e_TextTitle.text = title;
			}
			if (e_ObjHelpButton != null)
			{
				e_ObjHelpButton.SetActive(is_visible_help);
			}
			for (int i = 0; i < e_LabelToggleList.Length; i++)
			{
				if (!(e_LabelToggleList[i] != null))
				{
					continue;
				}
				e_LabelToggleList[i].gameObject.SetActive(is_visible_toggle[i]);
				if (e_LabelToggleList[i].view != null)
				{
					e_LabelToggleList[i].view.text = toggle_label[i];
				}
			}
			m_nowToggleType = toggle_type;
			setCurrentToggleType(toggle_type);
			if (m_mode == Mode.FREE_SEARCH)
			{
				m_state = State.GET_UNION_USER_PROPOSALS_START;
				return;
			}
			UnionUtility.OpenUnionSearchSettingDialog(callbackUnionSearchDialog);
			m_state = State.DIALOG_WAIT;
		}

		/// <summary>
		/// Turns on only the toggle whose index equals the type's value, then refreshes the telop,
		/// the subtitle and the search button to match.
		/// </summary>
		private void setCurrentToggleType(ToggleType type)
		{
			m_nowToggleType = type;
			for (int i = 0; i < 2; i++)
			{
				if (e_ToggleList[i] != null)
				{
					e_ToggleList[i].isOn = (int)type == i;
				}
			}
			updateCampaignTelop();
			updateSubTitle();
			updateSearchSetButton();
		}

		/// <summary>
		/// Scout mode keeps the scouting text. Free search shows a guide that depends on the active
		/// tab. The telop is cleared and restarted on every tab change.
		/// </summary>
		private void updateCampaignTelop()
		{
			if (e_CampaignTelop != null)
			{
				e_CampaignTelop.AllClear();
				e_CampaignTelop.AddType(UnionScene.m_CampaignKeyList);
				string telop_str = TextDataManager.Change("MSG_GUILD_B_GUILDSCOUTING");
				if (m_mode == Mode.FREE_SEARCH)
				{
					if (m_nowToggleType == ToggleType.SEARCH)
					{
						telop_str = TextDataManager.Change("MSG_GUILD_T_GUILDAPPLYGUID");
					}
					else
					{
						telop_str = TextDataManager.Change("MSG_GUILD_T_GUILDREQGUID");
					}
				}
				e_CampaignTelop.AddString(telop_str);
				e_CampaignTelop.startTelop(0);
			}
		}

		/// <summary>
		/// Count labels are shown by tab: the application count always in free search, the search
		/// count only on its SEARCH tab, and the scout count only in scout mode. The application
		/// value is formatted with the list size and the MAX_GUILD_USER_JOIN constant, for example
		/// 2 of 5.
		/// </summary>
		private void updateSubTitle()
		{
			bool is_visible_scout = false;
			bool is_visible_search = false;
			bool is_visible_application = false;
			string sub_title_text = string.Empty;
			if (m_mode == Mode.FREE_SEARCH)
			{
				is_visible_application = true;
				if (m_nowToggleType == ToggleType.SEARCH)
				{
					is_visible_search = true;
					sub_title_text = string.Format(TextDataManager.Change("MSG_COMMON_T_SEARCHCONDITION02"), getSearchConditionText());
				}
				else
				{
					sub_title_text = TextDataManager.Change("MSG_COMMON_T_REQUEST_UNIONLIST");
				}
			}
			else
			{
				is_visible_scout = true;
				sub_title_text = string.Format(TextDataManager.Change("MSG_COMMON_T_SEARCHCONDITION02"), getSearchConditionText());
			}
			if (e_TextSubTitle != null)
			{
				e_TextSubTitle.text = sub_title_text;
			}
			if (e_TextScoutNumLabel != null)
			{
				e_TextScoutNumLabel.text = TextDataManager.Change("MSG_GUILD_T_GUILDLISTNUM2");
				e_TextScoutNumLabel.gameObject.SetActive(is_visible_scout);
			}
			if (e_TextSearchNumLabel != null)
			{
				e_TextSearchNumLabel.text = TextDataManager.Change("MSG_GUILD_T_GUILDLISTNUM2");
				e_TextSearchNumLabel.gameObject.SetActive(is_visible_search);
			}
			if (e_TextApplicationNumLabel != null)
			{
				e_TextApplicationNumLabel.text = TextDataManager.Change("MSG_GUILD_T_APPLYING2");
				e_TextApplicationNumLabel.gameObject.SetActive(is_visible_application);
			}
			if (e_TextScoutNumValue != null)
			{
				string str = TextDataManager.Change("MSG_GUILD_T_GUILDLISTNUM");
				e_TextScoutNumValue.text = string.Format(str, m_unionInfoList.Count);
			}
			if (e_TextSearchNumValue != null)
			{
				string str2 = TextDataManager.Change("MSG_GUILD_T_GUILDLISTNUM");
				e_TextSearchNumValue.text = string.Format(str2, m_unionInfoList.Count);
			}
			if (e_TextApplicationNumValue != null)
			{
				string str3 = TextDataManager.Change("MSG_GUILD_T_APPLYING");
				int maxJoin = GameConstantDataManager.Get("MAX_GUILD_USER_JOIN").intValue;
				e_TextApplicationNumValue.text = string.Format(str3, m_unionStatusList.Count, maxJoin);
			}
		}

		/// <summary>
		/// The button is hidden only in free search on the application tab, because applications
		/// have no search conditions. Here m_mode != 0 means any mode but FREE_SEARCH.
		/// </summary>
		private void updateSearchSetButton()
		{
			if (e_ObjSearchSetButton != null)
			{
				bool is_visible = m_mode != 0 || m_nowToggleType != ToggleType.APPLICATION;
				e_ObjSearchSetButton.SetActive(is_visible);
			}
		}

		private void initEmptyMsg()
		{
			if (e_TextEmptyMsg != null)
			{
				e_TextEmptyMsg.text = TextDataManager.Change("MSG_GUILD_T_PLEASE01");
			}
		}

		/// <summary>
		/// After a completed request, the empty text becomes a no-results message, or a
		/// no-applications message on the free search application tab. initEmptyMsg shows the
		/// prompt shown before any search.
		/// </summary>
		private void updateEmptyMsg()
		{
			string text = TextDataManager.Change("MSG_GUILD_T_GUILDSEARCH6");
			if (m_mode == Mode.FREE_SEARCH && m_nowToggleType == ToggleType.APPLICATION)
			{
				text = TextDataManager.Change("MSG_GUILD_T_NO_APPLYING");
			}
			if (e_TextEmptyMsg != null)
			{
				e_TextEmptyMsg.text = text;
			}
		}

		/// <summary>
		/// Removes only the first entry with the matching id from each list, then rebuilds every
		/// panel.
		/// </summary>
		private void removeUnionPanel(int guild_id)
		{
			for (int i = 0; i < m_unionInfoList.Count; i++)
			{
				if (m_unionInfoList[i] != null && m_unionInfoList[i].guild_id == guild_id)
				{
					m_unionInfoList.RemoveAt(i);
					break;
				}
			}
			for (int j = 0; j < m_unionStatusList.Count; j++)
			{
				if (m_unionStatusList[j] != null && m_unionStatusList[j].guild.guild_id == guild_id)
				{
					m_unionStatusList.RemoveAt(j);
					break;
				}
			}
			updateUnionPanelList();
		}

		/// <summary>
		/// Destroys the old panels and creates one from the prefab for each entry in the active
		/// list. SetParent with false keeps the prefab's local layout under the grid. The empty
		/// message is shown only when no panel was created.
		/// </summary>
		private void updateUnionPanelList()
		{
			clearUnionPanelList();
			if (m_mode == Mode.FREE_SEARCH && m_nowToggleType == ToggleType.APPLICATION)
			{
				for (int i = 0; i < m_unionStatusList.Count; i++)
				{
					GameObject gameObject = Object.Instantiate(e_ObjUnionPanelPrefab);
					if (gameObject != null)
					{
						gameObject.transform.SetParent(e_LayoutScrollArea.transform, false);
						gameObject.SetActive(true);
						UnionSearchMenuPanel component = gameObject.GetComponent<UnionSearchMenuPanel>();
						if (component != null)
						{
							component.Init(this, m_unionStatusList[i]);
							m_panelList.Add(component);
						}
					}
				}
			}
			else
			{
				for (int j = 0; j < m_unionInfoList.Count; j++)
				{
					GameObject gameObject2 = Object.Instantiate(e_ObjUnionPanelPrefab);
					if (gameObject2 != null)
					{
						gameObject2.transform.SetParent(e_LayoutScrollArea.transform, false);
						gameObject2.SetActive(true);
						UnionSearchMenuPanel component2 = gameObject2.GetComponent<UnionSearchMenuPanel>();
						if (component2 != null)
						{
							component2.Init(this, m_unionInfoList[j]);
							m_panelList.Add(component2);
						}
					}
				}
			}
			updateScrollArea();
			updateSubTitle();
			if (e_TextEmptyMsg != null)
			{
				bool active = m_panelList.Count == 0;
				e_TextEmptyMsg.gameObject.SetActive(active);
			}
		}

		/// <summary>
		/// Panels are destroyed through their GameObjects, and the list is cleared so it never
		/// holds destroyed references.
		/// </summary>
		private void clearUnionPanelList()
		{
			for (int i = 0; i < m_panelList.Count; i++)
			{
				Object.Destroy(m_panelList[i].gameObject);
			}
			m_panelList.Clear();
			updateScrollArea();
		}

		/// <summary>
		/// Height is panel count × (cell + spacing) − one spacing + top and bottom padding. For
		/// example, 3 panels with a 100 cell, 10 spacing and 5 + 5 padding give 3 × 110 − 10 + 10 =
		/// 330. If that fits in the mask, the content is sized to the mask and the scrollbar is
		/// hidden. The view is then reset to the top.
		/// </summary>
		private void updateScrollArea()
		{
			bool is_enable = true;
			float contentHeight = (float)m_panelList.Count * (e_LayoutScrollArea.cellSize.y + e_LayoutScrollArea.spacing.y) - e_LayoutScrollArea.spacing.y;
			contentHeight += (float)e_LayoutScrollArea.padding.top + (float)e_LayoutScrollArea.padding.bottom;
			if (contentHeight <= e_RectTransScrollMask.sizeDelta.y)
			{
				is_enable = false;
				contentHeight = e_RectTransScrollMask.sizeDelta.y;
			}
			e_RectTransScrollArea.sizeDelta = new Vector2(e_RectTransScrollArea.sizeDelta.x, contentHeight);
			setEnableScroll(is_enable);
			resetScrollPosition();
		}

		private void setEnableScroll(bool is_enable)
		{
			if (e_ObjScrollBar != null)
			{
				e_ObjScrollBar.SetActive(is_enable);
			}
		}

		private void resetScrollPosition()
		{
			if (e_ScrollRect != null)
			{
				e_ScrollRect.verticalNormalizedPosition = 1f;
			}
		}

		/// <summary>
		/// Falls back to the "nothing" text. Nationality and stance ids are looked up in their data
		/// tables, and language ids go through UnionUtility. Name and number searches show the
		/// typed text.
		/// </summary>
		private string getSearchConditionText()
		{
			string result = TextDataManager.Change("MSG_COMMON_T_NOTHING");
			if (m_lastSearchType == GameConstantDataManager.Get("GUILD_SEARCH_TYPE_NATIONALITY").intValue)
			{
				NationalityData nationalityData = NationalityDataManager.Get(m_lastSearchValueSelect);
				if (nationalityData != null)
				{
					result = nationalityData.name;
				}
			}
			else if (m_lastSearchType == GameConstantDataManager.Get("GUILD_SEARCH_TYPE_LANGUAGE").intValue)
			{
				result = UnionUtility.GetUnionLanguageName(m_lastSearchValueSelect);
			}
			else if (m_lastSearchType == GameConstantDataManager.Get("GUILD_SEARCH_TYPE_STANCE").intValue)
			{
				GuildStanceData guildStanceData = GuildStanceDataManager.Get(m_lastSearchValueSelect);
				if (guildStanceData != null)
				{
					result = guildStanceData.text;
				}
			}
			else if (m_lastSearchType == GameConstantDataManager.Get("GUILD_SEARCH_TYPE_UNION_NAME").intValue)
			{
				result = m_lastSearchValueInput;
			}
			else if (m_lastSearchType == GameConstantDataManager.Get("GUILD_SEARCH_TYPE_SEARCH_NO").intValue)
			{
				result = m_lastSearchValueInput;
			}
			return result;
		}

		/// <summary>
		/// Result 0 means confirmed: the dialog's two id parameters and its text become the new
		/// conditions, and a candidates request starts. Any other result restores the current tab's
		/// display and the prompt message, then goes idle.
		/// </summary>
		private void callbackUnionSearchDialog(Dialog dialog, int result)
		{
			if (result == 0)
			{
				SearchDialog searchDialog = (SearchDialog)dialog;
				m_lastSearchType = searchDialog.GetParamIdResult(0);
				m_lastSearchValueSelect = searchDialog.GetParamIdResult(1);
				m_lastSearchValueInput = searchDialog.GetParamTextResult();
				m_state = State.GET_UNION_CANDIDATES_START;
				return;
			}
			setCurrentToggleType(m_nowToggleType);
			initEmptyMsg();
			m_state = State.NONE;
		}

		/// <summary>
		/// Always returns to idle first. Result 3 removes the row of a union target and result 4
		/// the row of an application target, so the list reflects the action without a refetch.
		/// </summary>
		private void callbackUnionInfoDialog(Dialog dialog, int result)
		{
			m_state = State.NONE;
			if (result == 1)
			{
				m_isNextTrophyRoom = true;
			}
			else if (result == 2)
			{
				m_isNextUnionMember = true;
			}
			else if (result == 3)
			{
				if (m_targetUnion != null)
				{
					removeUnionPanel(m_targetUnion.guild_id);
				}
			}
			else if (result == 4 && m_targetUnionStatus != null)
			{
				removeUnionPanel(m_targetUnionStatus.guild.guild_id);
			}
		}

		private void callbackBelongDialog(Dialog dialog, int result)
		{
			if (m_unionScene != null)
			{
				m_unionScene.GoToUnionTop();
			}
			m_state = State.NONE;
		}

		/// <summary>
		/// Unlike OpenUnionInfoDialog, this does not check m_state. It reuses the stored target, so
		/// the info dialog must have been opened before.
		/// </summary>
		public void ReopenUnionInfoDialog()
		{
			UnionInfoWindow.Type window_type = UnionInfoWindow.Type.Other;
			switch (m_mode)
			{
			case Mode.FREE_SEARCH:
				if (m_nowToggleType == ToggleType.SEARCH)
				{
					window_type = UnionInfoWindow.Type.OfferRequest;
				}
				else
				{
					window_type = UnionInfoWindow.Type.OfferCancel;
				}
				break;
			case Mode.UNION_SCOUT:
				window_type = UnionInfoWindow.Type.Other;
				break;
			}
			DialogManager.GetInstance().CallUnionInfoDialog(window_type, m_targetUnion, m_targetUnionStatus, callbackUnionInfoDialog);
			m_state = State.DIALOG_WAIT;
		}
	}
}
