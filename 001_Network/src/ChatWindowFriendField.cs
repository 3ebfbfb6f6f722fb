using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Paged, virtualized friend list: each page holds up to 30 friends, and a pool of ten panel
/// objects is reused for only the rows near the visible area.
/// </summary>
public class ChatWindowFriendField : MonoBehaviour
{
	public Text e_TextFriendNotFound;
	public Text e_TextTitle;
	public Text e_TextPage;

	public Text e_TextPageMax;

	public Text e_TextPageSlash;

	public GameObject e_PageArrowLeft;

	public GameObject e_PageArrowRight;

	public RectTransform e_FieldRect;

	public RectTransform e_MaskRect;

	public ScrollRect e_MaskScrollRect;

	public ChatWindowFriendObject e_baseFriendPanel;

	private int m_nowPageIdx;

	private bool m_sortFlg;

	private List<ChatWindowFriendObject> m_friendObjects = new List<ChatWindowFriendObject>();

	private List<FriendPanelData> m_panelDatas = new List<FriendPanelData>();

	private List<OtherUser> m_friendList = new List<OtherUser>();

	private int m_maxPage = 1;

	private int m_selectedUid = -1;

	/// <summary>
	/// Pool size. When every pooled panel is in use, a row can only be shown by taking a panel from
	/// a row that has scrolled out of range.
	/// </summary>
	private static readonly int CACHE_PANEL_NUM = 10;

	public static readonly int MAX_COUNT_PER_PAGE = 30;

	private static readonly float ADD_HEIGHT = 10f;

	private static readonly float PANEL_OFFSET = ADD_HEIGHT / 2f;

	private static readonly float SHADOW_OFFSET = 32f;

	private static ChatData chatData => Singleton<ChatData>.Instance;

	private void Awake()
	{
		// Builds the pool once and hides the template, so the template itself is never bound to a
		// row.
		for (int i = 0; i < CACHE_PANEL_NUM; i++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(e_baseFriendPanel.gameObject);
			if (gameObject != null)
			{
				gameObject.name = $"{e_baseFriendPanel.gameObject.name} {i}";
				gameObject.transform.SetParent(e_FieldRect, false);
				m_friendObjects.Add(gameObject.GetComponent<ChatWindowFriendObject>());
			}
		}
		e_baseFriendPanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Resets the page, the selection and the sort flag on every enable. This means a reopened
	/// window starts on page 1 with an empty list until Initialize is called.
	/// </summary>
	private void OnEnable()
	{
		m_maxPage = 1;
		m_nowPageIdx = 0;
		m_selectedUid = -1;
		m_sortFlg = false;
		initializeWindow();
	}

	/// <summary>
	/// Each call to UpdateTexture makes a new iterator, so this stops a different instance from the
	/// one that StartCoroutine received.
	/// </summary>
	private void OnDisable()
	{
		m_panelDatas.ForEach(delegate(FriendPanelData x)
		{
			if (x.UpdateTexture() != null)
			{
				StopCoroutine(x.UpdateTexture());
			}
		});
	}

	private void Update()
	{
	}

	/// <summary>
	/// A null list is ignored and the previous list is kept. The page count is rounded up, for
	/// example 61 friends at 30 per page gives 3 pages, and an empty list still counts as 1 page.
	/// </summary>
	public void Initialize(List<OtherUser> friendList)
	{
		if (friendList == null)
		{
			return;
		}
		int count = friendList.Count;
		if (count == 0)
		{
			m_maxPage = 1;
		}
		else
		{
			m_maxPage = count / MAX_COUNT_PER_PAGE;
			if (count % MAX_COUNT_PER_PAGE > 0)
			{
				m_maxPage++;
			}
		}
		// The caller's list is stored and later sorted in place, not copied.
		m_friendList = friendList;
		updateUi(isSort: true);
		e_MaskScrollRect.verticalNormalizedPosition = 1f;
	}

	public void OnPrev()
	{
		if (m_nowPageIdx > 0)
		{
			m_nowPageIdx--;
			float height = e_MaskRect.rect.height;
			// This is the content-space Y of the viewport centre, measured before the new page
			// changes the content height. If the shorter new page puts that centre past its
			// scrollable range, the view snaps to the bottom.
			float viewCenterY = Mathf.Clamp01(1f - e_MaskScrollRect.verticalNormalizedPosition) * (e_FieldRect.rect.height - height) + height / 2f;
			updateUi(isSort: false);
			if (e_FieldRect.rect.height - height < viewCenterY)
			{
				e_MaskScrollRect.verticalNormalizedPosition = 0f;
			}
		}
	}

	public void OnNext()
	{
		if (m_nowPageIdx < m_maxPage - 1)
		{
			m_nowPageIdx++;
			float height = e_MaskRect.rect.height;
			float viewCenterY = Mathf.Clamp01(1f - e_MaskScrollRect.verticalNormalizedPosition) * (e_FieldRect.rect.height - height) + height / 2f;
			updateUi(isSort: false);
			if (e_FieldRect.rect.height - height < viewCenterY)
			{
				e_MaskScrollRect.verticalNormalizedPosition = 0f;
			}
		}
	}

	public void SelectPanel(OtherUser friendData, bool isAutoScroll)
	{
		// Only friends in the current list can be selected, and unknown ids are ignored. The page
		// becomes the one that contains the friend, for example index 45 is on page 1.
		int friendIndex = m_friendList.FindIndex((OtherUser x) => x.user_id == friendData.user_id);
		if (friendIndex < 0)
		{
			return;
		}
		UnselectPanel();
		m_selectedUid = friendData.user_id;
		m_nowPageIdx = friendIndex / MAX_COUNT_PER_PAGE;
		updateUi(isSort: false);
		if (isAutoScroll)
		{
			// Forces a layout pass so the content size used below reflects the newly built page
			// before the scroll position is computed.
			Canvas.ForceUpdateCanvases();
			FriendPanelData friendPanelData = m_panelDatas.Find((FriendPanelData x) => x.UserData.user_id == friendData.user_id);
			// Turns the row's Y offset, minus the padding and shadow margin, into a normalized
			// scroll value where 1 is the top.
			float scrollPos = 1f - ((0f - friendPanelData.Pos) - PANEL_OFFSET - SHADOW_OFFSET) / (e_FieldRect.sizeDelta.y - e_MaskRect.rect.height);
			e_MaskScrollRect.verticalNormalizedPosition = Mathf.Clamp01(scrollPos);
			e_MaskScrollRect.verticalScrollbar.gameObject.SetActive(value: true);
		}
	}

	public void UnselectPanel(bool new_page = false)
	{
		m_panelDatas.ForEach(delegate(FriendPanelData x)
		{
			if (x.m_FriendPanel != null)
			{
				x.m_FriendPanel.e_Aura.SetActive(value: false);
			}
		});
		m_selectedUid = -1;
	}

	public void UpdateInfo(bool isSort)
	{
		updateUi(isSort);
	}

	public void OnValueChangedScrollRect(Vector2 val)
	{
		updatePanelObjs();
	}

	/// <summary>
	/// The list is cleared before the first updateUi, so the window shows the not-found state until
	/// data arrives.
	/// </summary>
	private void initializeWindow()
	{
		m_friendList.Clear();
		m_friendObjects.ForEach(delegate(ChatWindowFriendObject x)
		{
			x.gameObject.SetActive(value: false);
		});
		e_FieldRect.sizeDelta = new Vector2(0f, 0f);
		e_TextFriendNotFound.gameObject.SetActive(value: false);
		e_TextFriendNotFound.text = TextDataManager.Change("MSG_CHAT_T_NOFRIEND");
		e_TextTitle.text = TextDataManager.Change("MSG_CHAT_T_FRIENDLIST");
		e_TextPage.text = string.Format(TextDataManager.Change("MSG_COMMON_T_PAGENUM01"), m_nowPageIdx + 1);
		e_TextPageMax.text = string.Format(TextDataManager.Change("MSG_COMMON_T_PAGENUM02"), m_maxPage);
		e_TextPageSlash.text = TextDataManager.Change("MSG_COMMON_T_PARTITION4FRACTION");
		e_PageArrowLeft.SetActive(value: false);
		e_PageArrowRight.SetActive(value: false);
		updateUi(isSort: true);
	}

	private void updateUi(bool isSort)
	{
		if (isSort)
		{
			// Sort order: rooms with unread messages first, then newest TimeStamp first, then
			// club_name compared ordinally. chatData.GetRoom's result is dereferenced with no null
			// check.
			m_friendList.Sort(delegate(OtherUser x, OtherUser y)
			{
				ChatRoomData room = chatData.GetRoom(x.friend_chat_room_no);
				ChatRoomData room2 = chatData.GetRoom(y.friend_chat_room_no);
				if (room.Unread > 0 && room2.Unread == 0)
				{
					return -1;
				}
				if (room.Unread == 0 && room2.Unread > 0)
				{
					return 1;
				}
				return (room.TimeStamp < room2.TimeStamp) ? 1 : ((room.TimeStamp > room2.TimeStamp) ? (-1) : string.Compare(x.club_name, y.club_name, StringComparison.Ordinal));
			});
			m_sortFlg = true;
		}
		float contentHeight = 0f;
		m_panelDatas.Clear();
		if (m_friendList.Count > 0)
		{
			int startIndex = 0;
			int rowCount = m_friendList.Count;
			// Row range for the page, for example page 2 with 75 friends covers indices 60 to 74,
			// which is 15 rows.
			startIndex = ((m_nowPageIdx >= 0) ? (m_nowPageIdx * MAX_COUNT_PER_PAGE) : 0);
			rowCount = ((m_friendList.Count - startIndex >= MAX_COUNT_PER_PAGE) ? MAX_COUNT_PER_PAGE : (m_friendList.Count - startIndex));
			for (int i = 0; i < rowCount; i++)
			{
				float height = e_baseFriendPanel.e_RectTransform.rect.height;
				// Rows stack downward from PANEL_OFFSET. With a height of 100, row 2 sits at -(5 +
				// 200 + 20) = -225.
				float pos = 0f - (PANEL_OFFSET + height * (float)i + ADD_HEIGHT * (float)i);
				FriendPanelData friendPanelData = new FriendPanelData(i, pos, height, m_friendList[startIndex + i]);
				m_panelDatas.Add(friendPanelData);
				// After the loop, the content height is the last row's bottom plus the bottom
				// padding.
				contentHeight = (0f - pos) + height + PANEL_OFFSET;
			}
		}
		// All pooled panels are released here. setPanelObject then claims panels again only for
		// rows in view.
		m_friendObjects.ForEach(delegate(ChatWindowFriendObject x)
		{
			x.gameObject.SetActive(value: false);
		});
		e_FieldRect.sizeDelta = new Vector2(0f, contentHeight);
		e_TextFriendNotFound.gameObject.SetActive(m_panelDatas.Count == 0);
		e_TextPage.text = string.Format(TextDataManager.Change("MSG_COMMON_T_PAGENUM01"), m_nowPageIdx + 1);
		e_TextPageMax.text = string.Format(TextDataManager.Change("MSG_COMMON_T_PAGENUM02"), m_maxPage);
		e_TextPageSlash.text = TextDataManager.Change("MSG_COMMON_T_PARTITION4FRACTION");
		// Both arrows appear only when more than one page exists, and they are never hidden at the
		// first or last page.
		bool hasPages = m_friendList.Count > MAX_COUNT_PER_PAGE;
		e_PageArrowLeft.SetActive(hasPages);
		e_PageArrowRight.SetActive(hasPages);
		updatePanelObjs();
	}

	private void updatePanelObjs()
	{
		m_panelDatas.ForEach(delegate(FriendPanelData x)
		{
			setPanelObject(x);
		});
	}

	/// <summary>
	/// Binds a pooled panel to a row when the row is near the viewport, and releases the panel when
	/// the row leaves that range.
	/// </summary>
	private void setPanelObject(FriendPanelData panelData)
	{
		if (!checkInViewRangePanel(panelData))
		{
			if (panelData.m_FriendPanel != null)
			{
				panelData.m_FriendPanel.gameObject.SetActive(value: false);
				panelData.m_FriendPanel = null;
			}
			return;
		}
		if (panelData.m_FriendPanel != null && panelData.m_FriendPanel.isActiveAndEnabled)
		{
			return;
		}
		// Prefers an idle panel. Otherwise it takes the panel from a row that is out of view, and
		// if there is none, this row stays unbound until the next scroll.
		ChatWindowFriendObject chatWindowFriendObject = m_friendObjects.Find((ChatWindowFriendObject x) => !x.isActiveAndEnabled);
		if (chatWindowFriendObject == null)
		{
			FriendPanelData friendPanelData = m_panelDatas.Find((FriendPanelData x) => x.m_FriendPanel != null && !checkInViewRangePanel(x));
			if (friendPanelData == null || !(friendPanelData.m_FriendPanel != null))
			{
				return;
			}
			chatWindowFriendObject = friendPanelData.m_FriendPanel;
			friendPanelData.m_FriendPanel = null;
		}
		chatWindowFriendObject.gameObject.SetActive(value: true);
		chatWindowFriendObject.e_RectTransform.SetLocalPositionY(panelData.Pos);
		OtherUser userData = panelData.UserData;
		ChatRoomData room = chatData.GetRoom(userData.friend_chat_room_no);
		chatWindowFriendObject.e_Emblem.SetActive(value: false);
		chatWindowFriendObject.e_Nationality.SetActive(value: false);
		chatWindowFriendObject.e_TextLv.text = panelData.Lv;
		chatWindowFriendObject.e_TextChatName.text = panelData.ChatName;
		chatWindowFriendObject.e_TextClubName.text = panelData.ClubName;
		chatWindowFriendObject.e_TextLastLogin.text = panelData.LastLogin;
		chatWindowFriendObject.e_Leader.SetActive(value: false);
		chatWindowFriendObject.e_Aura.SetActive(m_selectedUid == panelData.UserData.user_id);
		if (!GameStateManager.IsExtraMode)
		{
			chatWindowFriendObject.e_DivBase.SetActive(value: true);
			chatWindowFriendObject.e_TextDiv.gameObject.SetActive(value: true);
			chatWindowFriendObject.e_TextDiv.text = panelData.Div;
		}
		else
		{
			chatWindowFriendObject.e_DivBase.SetActive(value: false);
			chatWindowFriendObject.e_TextDiv.gameObject.SetActive(value: false);
		}
		int unread = room.Unread;
		bool hasUnread = unread >= 1;
		chatWindowFriendObject.e_NewAraival.SetActive(hasUnread);
		if (chatWindowFriendObject.e_TextNewArrival != null && hasUnread)
		{
			chatWindowFriendObject.e_TextNewArrival.text = panelData.NewArrival;
		}
		// Clears earlier listeners because the panel object is reused across rows.
		chatWindowFriendObject.e_Button.onClick.RemoveAllListeners();
		chatWindowFriendObject.e_Button.onClick.AddListener(delegate
		{
			ChatWindow.Instance.OnSelectChatFriend(panelData.UserData, false);
		});
		panelData.m_FriendPanel = chatWindowFriendObject;
		if (panelData.UpdateTexture() != null)
		{
			StopCoroutine(panelData.UpdateTexture());
		}
		// Emblem and nationality images load after binding. Each one is set again only when its
		// cached id on the panel differs.
		StartCoroutine(panelData.UpdateTexture());
	}

	/// <summary>
	/// A row counts as in range when its centre lies within half the viewport height plus one full
	/// row height of the viewport centre. This one-row margin on each side lets panels be bound
	/// before they scroll into sight.
	/// </summary>
	private bool checkInViewRangePanel(FriendPanelData panelData)
	{
		float height = e_MaskRect.rect.height;
		float viewCenterY = Mathf.Clamp01(1f - e_MaskScrollRect.verticalNormalizedPosition) * (e_FieldRect.rect.height - height) + height / 2f;
		float margin = panelData.Height * 2f;
		float panelCenterY = 0f - panelData.Pos + panelData.Height / 2f;
		return Mathf.Abs(viewCenterY - panelCenterY) < (height + margin) / 2f;
	}

	/// <summary>
	/// Per-row layout and preformatted text, built once for each page rebuild.
	/// </summary>
	private class FriendPanelData
	{
		public ChatWindowFriendObject m_FriendPanel;

		public int Idx { get; private set; }

		public float Pos { get; private set; }

		public float Height { get; private set; }

		public OtherUser UserData { get; private set; }

		public string Lv { get; private set; }

		public string ChatName { get; private set; }

		public string ClubName { get; private set; }

		public string LastLogin { get; private set; }

		public string Div { get; private set; }

		public string NewArrival { get; private set; }

		public FriendPanelData(int idx, float pos, float height, OtherUser userData)
		{
			ChatData instance = Singleton<ChatData>.Instance;
			ChatRoomData room = instance.GetRoom(userData.friend_chat_room_no);
			Idx = idx;
			Pos = pos;
			Height = height;
			UserData = userData;
			Lv = string.Format(TextDataManager.Change("MSG_CHAT_T_FRIENDLEVEL"), userData.level.ToString());
			ChatName = string.Format(TextDataManager.Change("MSG_CHAT_T_FRIENDCHATNAME"), userData.short_club_name ?? string.Empty);
			ClubName = string.Format(TextDataManager.Change("MSG_CHAT_T_FRIENDNAME"), userData.club_name ?? string.Empty);
			LastLogin = string.Format(TextDataManager.Change("MSG_CHAT_T_FRIENDLOGINDAY"), room.TimeStampText);
			Div = string.Format(TextDataManager.Change("MSG_CHAT_T_FRIENDDIVISION"), userData.division_id.ToString());
			NewArrival = string.Format(TextDataManager.Change("MSG_CHAT_B_NEWMSG"), room.Unread.ToString());
			m_FriendPanel = null;
		}

		public IEnumerator UpdateTexture()
		{
			if (m_FriendPanel != null && m_FriendPanel.e_Emblem != null)
			{
				m_FriendPanel.e_Emblem.SetActive(value: true);
				// The id cached on the panel skips reloading the image when a reused panel already
				// shows this emblem.
				if (m_FriendPanel.m_EmblemId != UserData.emblem_item_id)
				{
					GameCommonManager.SetEmblemItemImage(m_FriendPanel.e_Emblem, UserData.emblem_item_id, true);
					m_FriendPanel.m_EmblemId = UserData.emblem_item_id;
					yield return null;
				}
			}
			if (m_FriendPanel != null && m_FriendPanel.e_Nationality != null)
			{
				m_FriendPanel.e_Nationality.SetActive(value: true);
				if (m_FriendPanel.m_NationalityId != UserData.nationality_id)
				{
					GameCommonManager.SetNationalityImage(m_FriendPanel.e_Nationality, UserData.nationality_id, true);
					m_FriendPanel.m_NationalityId = UserData.nationality_id;
				}
			}
		}
	}
}
