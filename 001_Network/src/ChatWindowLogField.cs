/*
 * Renders the current chat room's log as a virtualised scrolling list. Every ChatLogData becomes a
 * ChatWindowLog record with a measured height and a vertical position, and only a small pool of
 * view objects, created once in Awake, is attached to the records that fall near the viewport.
 * Initialize stores the header values. UpdateAllMessage then rebuilds everything, and
 * UpdateNewMessage appends only the entries after the newest known one. Both recompute positions
 * through addLog, resize the scroll content and run setupObject on every record, which also reruns
 * on each scroll change while Update blinks the unread icon.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ChatWindowLogField : MonoBehaviour {

	// パラメータ
	[SerializeField]
	public Text e_TextRoomName;
	[SerializeField]
	public Text e_TextMember;
	[SerializeField]
	public Text e_TextMemberNum;
	[SerializeField]
	public Text e_TextNotOpen;
	[SerializeField]
	public GameObject e_ScrollWindow;
	[SerializeField]
	public RectTransform e_ScrollWindowRect;
	[SerializeField]
	public RectTransform e_ScrollWindowMaskRect;
	[SerializeField]
	public ScrollRect e_ScrollWindowScrollRect;
	[SerializeField]
	public ListShadowController e_ListShadowController;
	[SerializeField]
	public ChatWindowLogObject e_BaseOtherLogObjectScript;
	[SerializeField]
	public ChatWindowLogObject e_BaseMyselfLogObjectScript;
	[SerializeField]
	public ChatWindowLogObject e_BaseSystemLogObjectScript;
	[SerializeField]
	public RectTransform e_CulcCommentRect;
	[SerializeField]
	public Text e_CulcCommentText;

	/// <summary>
	/// Size of the view-object pool, so at most this many records can be drawn at once.
	/// </summary>
	private static readonly int LOG_NUM_IN_FIELD = 10;
	/// <summary>
	/// Seconds between toggles of the unread icon's blink phase.
	/// </summary>
	private static readonly float FLUSH_NEW_ICON_INTERVAL = 1.0f;
	/// <summary>
	/// Vertical gap placed between consecutive records when their positions are computed.
	/// </summary>
	private static readonly float COMMENT_INTERVAL_HEIGHT = 20;

	/// <summary>
	/// Records ordered newest first: addLog inserts at index 0, so m_logs[0] is the latest entry
	/// and the last element is the oldest.
	/// </summary>
	private List<ChatWindowLog> m_logs = new List<ChatWindowLog>();
	/// <summary>
	/// Pooled view objects; an inactive one counts as free, and a record claims one through its
	/// m_LogObj.
	/// </summary>
	private List<ChatWindowLogObject> m_logObjects = new List<ChatWindowLogObject>();
	/// <summary>
	/// Total content height from position 0 of the newest record to the far edge of the oldest, as
	/// last computed by addLog.
	/// </summary>
	private float m_nowLogSumHeight;
	private float m_intervalTimer;
	/// <summary>
	/// Current blink phase; an unread icon is shown only while this is true.
	/// </summary>
	private bool m_isFlushNewIcon;
	private string m_roomName = string.Empty;
	private int m_unionMemberNum;

	private ChatRoomData roomData
	{
		get { return Singleton<ChatData>.Instance.GetCurrentRoom(); }
	}

	private List<ChatLogData> logDatas
	{
		get
		{
			var data = roomData;
			return (data == null) ? null : data.LogDatas;
		}
	}

	private float nowScrollPosY
	{
		get
		{
			// Scroll offset in content units, measured from the newest end: normalised position 0
			// gives 0. Example: position 0.5 with content 1000 and mask 400 gives 0.5 * 600 = 300.
			return Mathf.Clamp01(e_ScrollWindowScrollRect.verticalNormalizedPosition) * (m_nowLogSumHeight - e_ScrollWindowMaskRect.rect.height);
		}
	}

	private void Awake()
	{
		// Every pooled object is cloned from the self-message template; the look for each log type
		// is applied later through CopySettings, so one template is enough.
		for (int i = 0; i < LOG_NUM_IN_FIELD; i++)
		{
			var logObject = Instantiate(e_BaseMyselfLogObjectScript.gameObject) as GameObject;
			if (logObject != null)
			{
				logObject.transform.SetParent(e_ScrollWindowRect, false);
				m_logObjects.Add(logObject.GetComponent<ChatWindowLogObject>());
			}
		}
	}

	private void OnEnable()
	{
		// Hides every pooled object and forgets all records, so only the not-open message shows
		// until Initialize and UpdateAllMessage run.
		m_logObjects.ForEach(x => x.gameObject.SetActive(false));
		m_logs.Clear();
		e_TextRoomName.gameObject.SetActive(false);
		e_TextMember.gameObject.SetActive(false);
		e_TextMemberNum.gameObject.SetActive(false);
		// The not-open text depends on whether the user belongs to a guild, that is, whether
		// guild_id is above zero.
		e_TextNotOpen.text = TextDataManager.Change((GameStateManager.mUserData.mValue.guild_id > 0) ? "MSG_CHAT_D_NOTOPEN02" : "MSG_CHAT_D_NOTOPEN");
		e_TextNotOpen.gameObject.SetActive(true);
	}

	private void OnDisable()
	{
	}

	// Update is called once per frame
	public void Update()
	{
		// Once more than FLUSH_NEW_ICON_INTERVAL has accumulated, the phase flips and the timer
		// restarts. Each pooled object then shows its icon only if it is flagged unread and the
		// phase is on.
		m_intervalTimer += Time.deltaTime;
		if (m_intervalTimer > FLUSH_NEW_ICON_INTERVAL)
		{
			m_isFlushNewIcon = !m_isFlushNewIcon;
			m_intervalTimer = 0.0f;
			m_logObjects.ForEach(x => x.e_NewIconObj.SetActive(m_isFlushNewIcon && x.m_IsViewNewIcon));
		}
	}

	public void Initialize(string roomName, int unionMemberNum = 0)
	{
		// Only stores the header values; the next UpdateAllMessage call displays them.
		e_TextNotOpen.gameObject.SetActive(false);
		m_roomName = roomName;
		m_unionMemberNum = unionMemberNum;
	}

	public void UpdateAllMessage()
	{
		// Records are cleared first so that initializeWindow re-adds every entry from scratch
		// instead of stacking them onto old records.
		m_logs.Clear();
		m_logObjects.ForEach(x => x.gameObject.SetActive(false));

		// Member labels appear only for a positive member count, so the default of 0 hides them.
		var isViewMember = (m_unionMemberNum > 0);
		e_TextRoomName.gameObject.SetActive(true);
		e_TextMember.gameObject.SetActive(isViewMember);
		e_TextMemberNum.gameObject.SetActive(isViewMember);
		e_TextRoomName.text = A.CommonUtil.Format(TextDataManager.Change("MSG_CHAT_T_ROOMNAME"), new object[] { m_roomName });
		e_TextMember.text = TextDataManager.Change("MSG_CHAT_T_MEMBER");
		e_TextMemberNum.text = A.CommonUtil.Format(TextDataManager.Change("MSG_COMMON_B_GUILDMEMBERS_NUM_NUM"), new object[] { m_unionMemberNum });
		
		initializeWindow();
	}

	public void UpdateNewMessage()
	{
		// 読んでいない場合の先頭がかなり読み込んだ位置より上にあったら、部分的に更新するべし
		var isPartialUpdate = (m_logs.Count != 0) && m_logs[0].m_Data.Event != ChatLogData.EventType.UserText && nowScrollPosY > (m_logs[0].m_Height / 2);
		// m_logs[0] holds the last entry already shown, so the range starts just after its index
		// in the room data; with no records it starts at 0. Example: 12 entries with the shown
		// newest at index 9 gives idx 10, and entries 10 and 11 are added.
		var idx = (m_logs.Count == 0) ? 0 : logDatas.IndexOf(m_logs[0].m_Data) + 1;
		var newLogDatas = logDatas.GetRange(idx, logDatas.Count - idx);
		newLogDatas.ForEach(x => addLog(x));
		e_ScrollWindowRect.sizeDelta = new Vector2(0f, m_nowLogSumHeight);
		if (isPartialUpdate)
		{
			// Shifts the content by the newest record's height plus the gap, so the lines being
			// read stay in place instead of sliding with the inserted entry.
			e_ScrollWindowRect.AddLocalPositionY(-(m_logs[0].m_Height + COMMENT_INTERVAL_HEIGHT));
		}
		else
		{
			e_ScrollWindowScrollRect.verticalNormalizedPosition = 0f;
		}
		// Brings the normalised position back into 0..1 after the manual content shift.
		e_ScrollWindowScrollRect.verticalNormalizedPosition = Mathf.Clamp01(e_ScrollWindowScrollRect.verticalNormalizedPosition);
		e_ScrollWindowScrollRect.verticalScrollbar.gameObject.SetActive(e_ScrollWindowMaskRect.sizeDelta.y < e_ScrollWindowRect.sizeDelta.y);
		// Deactivating every pooled object leaves records holding inactive objects. setupObject
		// treats those as lost and reassigns from the pool, so everything is redrawn at the new
		// positions.
		m_logObjects.ForEach(x => x.gameObject.SetActive(false));
		m_logs.ForEach(x => setupObject(x));
	}

	public void OnValueChangedScrollRect(Vector2 val)
	{
		// Runs on scroll changes so that records entering the view get objects and records leaving
		// it release theirs.
		m_logs.ForEach(x => setupObject(x));
	}

	private void initializeWindow()
	{
		if (logDatas != null)
		{
			logDatas.ForEach(x => addLog(x));
		}
		else
		{
			m_nowLogSumHeight = 0;
		}
		e_ScrollWindowRect.sizeDelta = new Vector2(0f, m_nowLogSumHeight);
		// A full rebuild always opens at the newest end.
		e_ScrollWindowScrollRect.verticalNormalizedPosition = 0f;
		e_ScrollWindowScrollRect.verticalScrollbar.gameObject.SetActive(e_ScrollWindowMaskRect.sizeDelta.y < e_ScrollWindowRect.sizeDelta.y);
		m_logObjects.ForEach(x => x.gameObject.SetActive(false));
		m_logs.ForEach(x => setupObject(x));
	}

	/// <summary>
	/// Estimates a record's height from its template. The template's log height is adjusted by how
	/// much taller or shorter the new text lays out than the template's own text at the same
	/// balloon size.
	/// </summary>
	private float getTextHeight(string text, ChatWindowLogObject logObject, bool isAllowSingleLine)
	{
		// 計算用オブジェクトに表示オブジェクトのパラメータをコピー
		e_CulcCommentText.font = logObject.e_CommentText.font;
		e_CulcCommentText.fontStyle = logObject.e_CommentText.fontStyle;
		e_CulcCommentText.fontSize = logObject.e_CommentText.fontSize;
		e_CulcCommentText.lineSpacing = logObject.e_CommentText.lineSpacing;
		e_CulcCommentText.supportRichText = logObject.e_CommentText.supportRichText;
		e_CulcCommentText.alignment = logObject.e_CommentText.alignment;
		e_CulcCommentText.alignByGeometry = logObject.e_CommentText.alignByGeometry;
		e_CulcCommentText.horizontalOverflow = logObject.e_CommentText.horizontalOverflow;
		e_CulcCommentText.verticalOverflow = logObject.e_CommentText.verticalOverflow;
		e_CulcCommentText.resizeTextForBestFit = logObject.e_CommentText.resizeTextForBestFit;
		e_CulcCommentText.color = logObject.e_CommentText.color;
		e_CulcCommentText.material = logObject.e_CommentText.material;
		e_CulcCommentText.raycastTarget = logObject.e_CommentText.raycastTarget;
		// The template's own text is measured first, as the baseline that the template's log
		// height was laid out for.
		e_CulcCommentText.text = logObject.e_CommentText.text;

		// 計算用オブジェクトをテキスト枠に合わせる
		e_CulcCommentRect.sizeDelta = logObject.e_BalloonRootRect.sizeDelta;

		// 現在の高さを取っておく
		float oldTH = logObject.e_LogRect.rect.height;

		// 現在のテキスト枠高
		float adjTH1 = LayoutUtility.GetPreferredHeight(e_CulcCommentRect);

		// 表示テキストの高さ
		e_CulcCommentText.text = text;
		float adjTH2 = LayoutUtility.GetPreferredHeight(e_CulcCommentRect);
		// The measuring text is emptied afterwards so that it keeps no content between calls.
		e_CulcCommentText.text = string.Empty;

		// 必要枠高
		var adjTH = (adjTH2 - adjTH1);
		// Growth is always added, but shrinking applies only when isAllowSingleLine is true, as it
		// is for system text. Example: template log 120, baseline 40 and new text 100 gives 180;
		// new text of 20 gives 100 for system text but stays 120 otherwise.
		if (adjTH > 0.0f || isAllowSingleLine) {
			oldTH += adjTH;
		}
		return oldTH;
	}

	private void addLog(ChatLogData logData)
	{
		// ログを格納
		var newData = new ChatWindowLog();
		var th = 0f;
		// UserStamp and any other event type keep a null template and a height of 0.
		switch (logData.Event)
		{
			case ChatLogData.EventType.UserText:
				newData.m_SettingBaseLogObj = e_BaseMyselfLogObjectScript;
				th = getTextHeight(logData.Payload.ToUserTextPayload().Text, newData.m_SettingBaseLogObj, false);
				break;
			case ChatLogData.EventType.OtherText:
				newData.m_SettingBaseLogObj = e_BaseOtherLogObjectScript;
				th = getTextHeight(logData.Payload.ToUserTextPayload().Text, newData.m_SettingBaseLogObj, false);
				break;
			case ChatLogData.EventType.SystemText:
				newData.m_SettingBaseLogObj = e_BaseSystemLogObjectScript;
				th = getTextHeight(logData.Payload.ToSystemTextPayload().Text, newData.m_SettingBaseLogObj, true);				
				break;
			case ChatLogData.EventType.UserStamp:
				break;
		}
		// Inserting at the front keeps the newest-first order, so feeding room data from oldest to
		// newest leaves the latest entry at index 0.
		m_logs.Insert(0, newData);
		var maxLogNum = GameConstantDataManager.Get("MAX_CHAT_MSG_NUM").intValue;
		// A limit of zero or less disables trimming. Otherwise the oldest record, the last one, is
		// dropped and its view object is returned to the pool.
		if (m_logs.Count > maxLogNum && maxLogNum > 0)
		{
			// 削る
			var removeTarget = m_logs[m_logs.Count - 1];
			if (removeTarget.m_LogObj != null)
			{
				removeTarget.m_LogObj.gameObject.SetActive(false);
				removeTarget.m_LogObj = null;
			}
			m_logs.Remove(removeTarget);
		}

		// ログの高さ計算を行う
		newData.m_Pos = 0;
		newData.m_Height = th;
		newData.m_Data = logData;
		var logHeightSum = th;
		// Positions are rebuilt from the newest record outward, each starting after the previous
		// one's height plus the gap. Example: heights 60, 80 and 100 give positions 0, 80 and 180
		// and a total of 280; a single record's total is just its own height.
		for (var i = 1; i < m_logs.Count; i++)
		{
			// 一つ前の言葉によって高さが変わる
			var preIdx = i - 1;
			m_logs[i].m_Pos = m_logs[preIdx].m_Pos + m_logs[preIdx].m_Height + COMMENT_INTERVAL_HEIGHT;
			logHeightSum = m_logs[i].m_Pos + m_logs[i].m_Height;
		}

		// 高さの総和を記録する
		m_nowLogSumHeight = logHeightSum;
	}

	/// <summary>
	/// Attaches, keeps or releases a view object for one record, then fills that object from the
	/// record's data.
	/// </summary>
	private void setupObject(ChatWindowLog log)
	{
		// ビューの外？
		if (!checkInViewRangeLogObj(log))
		{
			// オブジェクトを持っているなら、解放しておく
			if (log.m_LogObj != null)
			{
				log.m_LogObj.gameObject.SetActive(false);
				log.m_LogObj = null;
			}
			return;
		}

		// ビューの中なので、ログオブジェクトを用意する（とっておけるならとっておく）
		var logObj = log.m_LogObj;
		// A held object is kept only while it is still active; one deactivated by a bulk hide
		// counts as lost.
		if ((logObj == null) || (!logObj.isActiveAndEnabled))
		{
			// 捨てられるログオブジェクトを探す
			logObj = m_logObjects.Find(x => !x.gameObject.activeSelf);
			if (logObj == null)
			{
				// すでに避難しているオブジェクトがないか探してみる
				var transfarLog = m_logs.Find(x => (x.m_LogObj != null) && !checkInViewRangeLogObj(x));
				if (transfarLog != null && transfarLog.m_LogObj != null)
				{
					// 見つかったので、そのオブジェクトここに移動。
					logObj = transfarLog.m_LogObj;
					transfarLog.m_LogObj = null;
					
				}
				else
				{
					return;
				}
			}

			// 拾ったオブジェクトは、使い回されている可能性があるので、回収する
			var robInfo = m_logs.FindAll(x => (x.m_LogObj != null) && x.m_LogObj.Equals(logObj));
			robInfo.ForEach(x => x.m_LogObj = null);

			// 設定しておく
			log.m_LogObj = logObj;
		}

		// 表示を許可する
		logObj.gameObject.SetActive(true);
		// クロン元よりパラメータを複製する
		logObj.CopySettings(log.m_SettingBaseLogObj);
		// 各パラメータを更新する
		logObj.gameObject.transform.localPosition = new Vector3(0, log.m_Pos, 0);
		logObj.e_LogRect.sizeDelta = new Vector2(logObj.e_LogRect.sizeDelta.x, log.m_Height);

		// 以降、ログの種類によって設定を変更する
		switch (log.m_Data.Event)
		{
			case ChatLogData.EventType.UserText:
				{
					var payload = log.m_Data.Payload.ToUserTextPayload();
					logObj.e_TimeStampText.text = A.CommonUtil.Format(TextDataManager.Change("MSG_CHAT_T_LOGDAY"), new object[] { log.m_Data.TimeStampText });
					logObj.e_CommentText.text = payload.Text;
					logObj.m_IsViewNewIcon = log.m_Data.IsUnread;
					logObj.e_NewIconObj.SetActive(logObj.m_IsViewNewIcon && m_isFlushNewIcon);
					break;
				}

			case ChatLogData.EventType.OtherText:
				{
					var payload = log.m_Data.Payload.ToUserTextPayload();
					var eid = payload.Eid;
					var clubName = payload.ClubName;
					var chatName = payload.ChatName;
					// Current user data from ChatData, when present, replaces the emblem and names
					// stored in the payload.
					var partner = Singleton<ChatData>.Instance.GetUser(log.m_Data.Uid);
					if (partner != null)
					{
						eid = partner.emblem_item_id;
						clubName = partner.club_name;
						chatName = partner.short_club_name;
					}
					GameCommonManager.SetEmblemItemImage(logObj.e_EmblemRect.gameObject, eid, true); 
					logObj.e_ClubNameText.text = A.CommonUtil.Format(TextDataManager.Change("MSG_CHAT_T_LOGNAME"), new object[] { clubName });
					// The name line is the club name followed by the chat name, each formatted
					// separately.
					logObj.e_ClubNameText.text += A.CommonUtil.Format(TextDataManager.Change("MSG_CHAT_T_LOGCHATNAME"), new object[] { chatName });
					logObj.e_TimeStampText.text = A.CommonUtil.Format(TextDataManager.Change("MSG_CHAT_T_LOGDAY"), new object[] { log.m_Data.TimeStampText });
					logObj.e_CommentText.text = payload.Text;
					logObj.m_IsViewNewIcon = log.m_Data.IsUnread;
					logObj.e_NewIconObj.SetActive(logObj.m_IsViewNewIcon && m_isFlushNewIcon);
					break;
				}

			case ChatLogData.EventType.SystemText:
				{
					var payload = log.m_Data.Payload.ToSystemTextPayload();
					logObj.e_TimeStampText.color = payload.Color;
					logObj.e_CommentText.color = payload.Color;
					logObj.e_TimeStampText.text = A.CommonUtil.Format(TextDataManager.Change("MSG_CHAT_T_LOGDAY"), new object[] { log.m_Data.TimeStampText });
					logObj.e_CommentText.text = payload.Text;
					// System messages never show the unread icon.
					logObj.m_IsViewNewIcon = false;
					logObj.e_NewIconObj.SetActive(logObj.m_IsViewNewIcon);
					break;
				}

			default:
				break;
		}
	}

	/// <summary>
	/// A record counts as in view when its centre lies within half the mask height plus its full
	/// height of the viewport centre. Example: a mask of 400 at offset 0 has its centre at 200. A
	/// record at 300 with height 100 has its centre at 350, a distance of 150 under the limit of
	/// 300, so it is in view; at 600 the distance is 450 and it is not.
	/// </summary>
	private bool checkInViewRangeLogObj(ChatWindowLog log)
	{
		var windowH = e_ScrollWindowMaskRect.rect.height;
		var mePos = nowScrollPosY + (windowH / 2);
		var eachH = log.m_Height * 2f;
		var targetLogPos = log.m_Pos + (log.m_Height / 2f);
		return Mathf.Abs(mePos - targetLogPos) < ((windowH + eachH) / 2);
	}
}
