/*
 * Drives a single chat window loaded from a Resources prefab. Open activates it, and OnEnable then
 * drops any earlier chat connection, subscribes to ChatManager's static callbacks and sends a
 * member request. When that request succeeds, the guild and friend lists are stored in the shared
 * ChatData and ChatManager reconnects. The join callback then builds the tabs and may auto-select
 * the forced or last room. A private State gates user actions: buttons act only in IDLE, each
 * request sets a waiting state, and the matching callback returns to IDLE. Close leaves the rooms,
 * marks CLOSE and destroys the object, so a later Instance access builds a new window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChatWindow : MonoBehaviour
{
    // =========================================================================
    // Enum

    private enum State
    {
        IDLE,

        MESSAGE_GET_CHAT_MEMBER_WAIT,
        JOIN_CHAT_WAIT,
        GET_LATEST_MSGS_WAIT,
        SEND_TEXT_WAIT,

        OPEN,
        CLOSE,

        NUM,
        INVALID = -1,
    }

    // =========================================================================
    // const

    private static readonly string PREFAB_NAME = "Common/MenuCommon/Chat";

    // =========================================================================
    // var

    [SerializeField]
    public ChatWindowUnionField e_UnionField;
    [SerializeField]
    public ChatWindowFriendField e_FriendField;
    [SerializeField]
    public ChatWindowLogField e_LogField;
    [SerializeField]
    public ChatWindowInputField e_InputField;

    [SerializeField]
    public Text e_SendButtonText;
    [SerializeField]
    public LockButton e_SendButtonLock;
    [SerializeField]
    public Text e_TitleText;

    [SerializeField]
    public HelpOpenButton e_HelpOpenButton;

    /// <summary>
    /// Assigned only by the Instance getter and cleared in OnDestroy. While it is null, the next
    /// Instance access loads and instantiates the prefab.
    /// </summary>
    private static ChatWindow s_instance;

    public static ChatWindow Instance
    {
        get
        {
            if (s_instance == null)
            {
                // Awake's duplicate check compares against s_instance, which is assigned only
                // after Instantiate returns, so this first copy is not destroyed by its own Awake.
                var obj = Resources.Load(PREFAB_NAME);
                var go = UnityEngine.Object.Instantiate(obj) as GameObject;
                go.name = obj.name;
                s_instance = go.GetComponent<ChatWindow>();
                CommonObject.Instance.Attach(go);
            }
            return s_instance;
        }
    }

    public static bool IsInstance
    {
        get { return s_instance != null; }
    }

    public static bool IsOpened
    {
        get
        {
            return IsInstance
                && (s_instance.m_state != State.INVALID)
                && (s_instance.m_state != State.CLOSE)
                ;
        }
    }

    /// <summary>
    /// A window that exists but is still INVALID counts as neither opened nor closed, so Open and
    /// Close both return early for it.
    /// </summary>
    public static bool IsClosed
    {
        get
        {
            return (IsInstance == false) || (s_instance.m_state == State.CLOSE);
        }
    }

    private static ChatData chatData
    {
        get { return Singleton<ChatData>.Instance; }
    }

    private State m_state = State.INVALID;

    private UserData userData
    {
        get { return GameStateManager.mUserData.mValue; }
    }

    // =========================================================================
    // function

    private void Awake()
    {
        // A second copy created while one is registered destroys itself, leaving s_instance
        // pointing at the first window.
        if (s_instance != null)
        {
            GameObject.Destroy(gameObject);
            return;
        }

    }

    private void OnDestroy()
    {
        // Clearing the reference lets the next Instance access create a fresh window after Close
        // destroys this one; a duplicate's destroy leaves the first window's reference.
        if (s_instance == this) s_instance = null;
    }

    private void OnEnable()
    {
        // 前回の回線が残っていたら切る
        BellevoSingletonMonoBehaviour<ChatManager>.Instance.Disconnect();

        // Each subscription is paired with a removal in OnDisable. Because Close deactivates the
        // window before destroying it, the handlers are detached before destruction, and
        // re-enabling does not add them twice.
        ChatManager.OnCommonFailureCallback += onChatCommonFailureCallback;
        ChatManager.OnJoinControlCallback += onChatJoinControlCallback;
        ChatManager.OnGetLatestMsgsCallback += onChatGetLatestMsgsCallback;
        ChatManager.OnSendTextCallback += onChatSendTextCallback;
        ChatManager.OnAsyncNewMessageCallback += onChatAsyncNewMessageCallback;
        ChatManager.OnAsyncAddRoomStateCallback += onChatAsyncAddRoomStateCallback;
        ChatManager.OnAsyncUpdateRoomCallback += onChatAsyncUpdateRoomCallback;

        // Runs after the subscriptions, so the join result that the member request eventually
        // triggers finds this window listening.
        initializeWindow();
    }

    private void OnDisable()
    {
        ChatManager.OnCommonFailureCallback -= onChatCommonFailureCallback;
        ChatManager.OnJoinControlCallback -= onChatJoinControlCallback;
        ChatManager.OnGetLatestMsgsCallback -= onChatGetLatestMsgsCallback;
        ChatManager.OnSendTextCallback -= onChatSendTextCallback;
        ChatManager.OnAsyncNewMessageCallback -= onChatAsyncNewMessageCallback;
        ChatManager.OnAsyncAddRoomStateCallback -= onChatAsyncAddRoomStateCallback;
        ChatManager.OnAsyncUpdateRoomCallback -= onChatAsyncUpdateRoomCallback;
    }

    private void Update()
    {
        if (m_state == State.IDLE)
        {
            // Back-button handling runs only in IDLE, so the back key cannot close the window
            // while a request is outstanding.
            BackButtonManager.Instance.BackButtonProc(gameObject, Close);
        }
    }

    // -------------------------------------------------------------------------

    public static void Open(string forceOpenRoomId = "")
    {
        // Opens only when there is no window or the last one is CLOSE. The global button lock
        // taken here is released later by the member failure path, the join callback or the common
        // failure callback.
        if (IsClosed == false)          return;
        if (ButtonExclusiveControl.GetInstance().Lock(ButtonExclusiveControl.Layer.Global) == false) return;

        // An empty argument keeps any forced room id ChatData already holds rather than clearing
        // it.
        if (string.IsNullOrEmpty(forceOpenRoomId) == false)
        {
            chatData.m_ForceJoinRoomId = forceOpenRoomId;
        }
        Instance.gameObject.SetActive(true);
        BackButtonManager.Instance.AddList(Instance.gameObject, false);

        Sound.PlayDecideSE();
        // OnEnable has already run by this point, during Instantiate or SetActive. So OPEN
        // replaces the MESSAGE_GET_CHAT_MEMBER_WAIT state that initializeWindow set, until the
        // member response sets JOIN_CHAT_WAIT or IDLE.
        Instance.m_state = State.OPEN;
    }

    public static void Close()
    {
        // Deactivating first runs OnDisable, which unsubscribes the callbacks before ChatManager
        // leaves the rooms. OnDestroy later clears s_instance.
        if (IsOpened == false) return;

        BackButtonManager.Instance.DeleteList(Instance.gameObject);
        Instance.gameObject.SetActive(false);

        BellevoSingletonMonoBehaviour<ChatManager>.Instance.LeaveRooms();
        // Marking CLOSE makes IsOpened false, so a repeated Close returns at once, and IsClosed
        // becomes true for the next Open.
        Instance.m_state = State.CLOSE;

        GameObject.Destroy(Instance.gameObject);
    }

    // -------------------------------------------------------------------------

    public void SetSendLockButton(bool isLock)
    {
        e_SendButtonLock.InitColor(Color.white);
        e_SendButtonLock.mLocked = isLock;
    }

    // -------------------------------------------------------------------------

    public void OnSelectChatFriend(OtherUser friendData, bool isAutoOpen = false)
    {
        // A user tap acts only in IDLE, while the auto-open path from the join callback skips this
        // check.
        if ((m_state != State.IDLE) && (isAutoOpen == false)) return;

        e_UnionField.UnselectPanel();
        e_FriendField.SelectPanel(friendData, isAutoOpen);
        // A direct room shows the friend's club name with a member count of 0.
        e_LogField.Initialize(friendData.club_name, 0);
        SetSendLockButton(false);

        // Requests the friend's room by its room number. isAutoOpen is passed through to
        // ChatManager and also suppresses the decide sound below.
        BellevoSingletonMonoBehaviour<ChatManager>.Instance.GetLatestMsgs(friendData.friend_chat_room_no, isAutoOpen);
        m_state = State.GET_LATEST_MSGS_WAIT;
        if (isAutoOpen == false)
        {
            Sound.PlayDecideSE();
        }
    }

    public void OnSelectChatGuild(bool isAutoOpen = false)
    {
        // Unlike the friend tab, this check also applies to auto-open. The join callback sets IDLE
        // just before calling here, so that path passes.
        if (m_state != State.IDLE) return;

        e_FriendField.UnselectPanel(false);
        e_UnionField.SelectPanel();
        // The header count is the number of guild members stored by the member response.
        e_LogField.Initialize(userData.guild_name, chatData.m_UnionMemberList.Count);
        SetSendLockButton(false);

        BellevoSingletonMonoBehaviour<ChatManager>.Instance.GetLatestMsgs(userData.guild_chat_room_no, isAutoOpen);
        m_state = State.GET_LATEST_MSGS_WAIT;
        if (isAutoOpen == false)
        {
            Sound.PlayDecideSE();
        }
    }

    public void OnSendText()
    {
        if (m_state != State.IDLE) return;

        // Nothing is sent while no room is current.
        if (chatData.GetCurrentRoom() == null) return;

        // Empty input goes through the common failure path. While the window is active and no
        // error dialog is up, that path shows the dialog, sets IDLE and releases the global lock.
        if (string.IsNullOrEmpty(e_InputField.e_InputText.text))
        {
            onChatCommonFailureCallback(ChatError.Type.SENDTEXT_NGWORD_02);
            return;
        }
        var text = e_InputField.e_InputText.text;
        e_InputField.e_InputField.text = string.Empty;

        // SEND_TEXT_WAIT blocks further sends and tab switches until a callback sets IDLE again.
        BellevoSingletonMonoBehaviour<ChatManager>.Instance.SendText(chatData.m_JoinRoomId, text);
        m_state = State.SEND_TEXT_WAIT;

        Sound.PlayDecideSE();
    }

    public void OnCloseWindow()
    {
        if (m_state != State.IDLE) return;

        Sound.PlayCancelSE();
        Close();
    }

    public void OnButtonClickHelp()
    {
        int helpIndex = 160;
        e_HelpOpenButton.OnClick(helpIndex);
    }

    // -------------------------------------------------------------------------
    // 初期化

    private void initializeWindow()
    {
        // データ初期化
        chatData.m_UnionMemberList.Clear();
        // Both lists live in the shared ChatData singleton and are cleared so that earlier entries
        // are not shown while the member request is pending.
        chatData.m_FriendList.Clear();

        e_InputField.e_InputText.text = string.Empty;
        e_TitleText.text = TextDataManager.Change("MSG_CHAT_T_TITLE");
        e_SendButtonText.text = TextDataManager.Change("MSG_CHAT_B_MSGSEND");

        // The union tab stays hidden until the join callback knows whether any guild members
        // exist.
        e_UnionField.gameObject.SetActive(false);
        e_FriendField.gameObject.SetActive(true);
        e_LogField.gameObject.SetActive(true);

        // Sending stays locked until a room is selected; both select methods unlock it.
        SetSendLockButton(true);

        // 構成員
        new Network.MessageGetChatMember((Network.Message message) =>
        {
            // Returns true without changing state when the window has been disabled or an error
            // dialog is already showing.
            if (isActiveAndEnabled == false)   return true;
            if (DialogManager.mInstance.IsExistErrorDialog)   return true;

            var mes = (Network.MessageGetChatMember)message;
            var isSuccess = true;

            if (mes.IsSuccess())
            {
                // Guild members are taken as the response's list object, while friends are copied
                // one by one into the list that was just cleared.
                chatData.m_UnionMemberList = mes.mGuildMembers;
                mes.mFriends.ForEach(x => chatData.m_FriendList.Add(x.other_user));

                // Reconnect leads to either the join callback or the common failure callback, and
                // whichever runs removes the network-access indicator added next.
                BellevoSingletonMonoBehaviour<ChatManager>.Instance.Reconnect();

                DialogManager.mInstance.AddNetworkAccess();
                m_state = State.JOIN_CHAT_WAIT;
            }
            else
            {
                // On failure the lock taken in Open is released and the window goes IDLE without
                // connecting.
                ButtonExclusiveControl.GetInstance().Unlock(ButtonExclusiveControl.Layer.Global);
                m_state = State.IDLE;
                isSuccess = false;
            }
            return isSuccess;
        }
        ).Send();
        m_state = State.MESSAGE_GET_CHAT_MEMBER_WAIT;
    }

    // =========================================================================
    // callback

    private void onChatCommonFailureCallback(ChatError.Type errorType)
    {
        // Ignored while inactive or while another error dialog is open, so only one error dialog
        // appears and state is not touched in that case.
        if (isActiveAndEnabled == false)           return;
        if (DialogManager.mInstance.IsExistErrorDialog)   return;

        if (DialogManager.mInstance.IsNetworkAccess) DialogManager.mInstance.SubNetworkAccess();
        // When the dialog callback runs, the listed join, fetch, send and async-event errors clear
        // the remembered room ids and close the window. Other types, such as SENDTEXT_NGWORD_02,
        // leave it open. ResetError runs for every type.
        ChatError.OpenErrorDialog(errorType, (dialog, result) =>
        {
            switch (errorType)
            {
                case ChatError.Type.JOINCONTROL_OTHER:
                case ChatError.Type.JOINCONTROL_INVALID_URL:
                case ChatError.Type.JOINCONTROL_INVALID_JWT:
                case ChatError.Type.JOINCONTROL_EMPTY_RESPONSE:
                case ChatError.Type.JOINCONTROL_INVALID_FORMAT:
                case ChatError.Type.JOINCONTROL_NOTFOUND_ROOM:
                case ChatError.Type.JOINROOM_OTHER:
                case ChatError.Type.JOINROOM_OLD_FRIEND_LIST:
                case ChatError.Type.JOINROOM_NOTFOUND_ROOM:

                // 想定外のエラー発生時は再生成 or チャットの再起動を促す
                case ChatError.Type.GETLATESTMSGS_OTHER:
                case ChatError.Type.GETLATESTMSGS_ALREADY_ERROR:
                case ChatError.Type.GETLATESTMSGS_NOTFOUND_ROOM_BEFORE:
                case ChatError.Type.GETLATESTMSGS_NOTFOUND_ROOM_AFTER:
                case ChatError.Type.GETLATESTMSGS_CANNOT_PUSH:
                case ChatError.Type.GETLATESTMSGS_EXCEPTION:
                case ChatError.Type.GETLATESTMSGS_EMPTY_RESPONSE:
                case ChatError.Type.GETLATESTMSGS_INVALID_FORMAT:
                case ChatError.Type.SENDTEXT_OTHER:
                case ChatError.Type.SENDTEXT_ALREADY_ERROR:
                case ChatError.Type.SENDTEXT_NOTFOUND_ROOM:
                case ChatError.Type.SENDTEXT_CANNOT_PUSH:
                case ChatError.Type.SENDTEXT_EXCEPTION:
                case ChatError.Type.NEWMESSAGE_OTHER:
                case ChatError.Type.NEWMESSAGE_EMPTY_RESPONSE:
                case ChatError.Type.NEWMESSAGE_INVALID_FORMAT:
                case ChatError.Type.NEWROOM_OTHER:
                case ChatError.Type.NEWROOM_EMPTY_RESPONSE:
                case ChatError.Type.NEWROOM_INVALID_FORMAT:
                case ChatError.Type.UPDATEROOM_OTHER:
                case ChatError.Type.UPDATEROOM_EMPTY_RESPONSE:
                case ChatError.Type.UPDATEROOM_INVALID_FORMAT:
                    chatData.m_LastJoinRoomId = string.Empty;
                    chatData.m_ForceJoinRoomId = string.Empty;
                    ChatWindow.Close();
                    break;
            }

            BellevoSingletonMonoBehaviour<ChatManager>.Instance.ResetError();
        }
        );

        // State and lock are reset as soon as the dialog is opened, not when its callback runs.
        m_state = State.IDLE;
        ButtonExclusiveControl.GetInstance().Unlock(ButtonExclusiveControl.Layer.Global);
    }

    private void onChatJoinControlCallback()
    {
        if (isActiveAndEnabled == false) return;

        if (DialogManager.mInstance.IsNetworkAccess) DialogManager.mInstance.SubNetworkAccess();
        m_state = State.IDLE;
        ButtonExclusiveControl.GetInstance().Unlock(ButtonExclusiveControl.Layer.Global);

        // フレンドメンバーリストとチャットサーバの友だちが一致しない場合は、エラーダイアログを挙げる
        if (chatData.CheckFriendMemberCompatible() == false)
        {
            // This error is in the closing group of the failure callback, so a mismatched friend
            // list ends with the window closed and the remembered rooms cleared.
            onChatCommonFailureCallback(ChatError.Type.JOINROOM_OLD_FRIEND_LIST);
            return;
        }

        // ★ユニオン登録者を元にユニオンタブを表示
        var isUnion = (chatData.m_UnionMemberList.Count > 0);
        e_UnionField.gameObject.SetActive(isUnion);
        e_UnionField.Initialize(isUnion);

        e_FriendField.Initialize(chatData.m_FriendList);

        // 強制OPEN指定 or 前回TABから取得
        // 強制OPEN指定は、存在しない可能性もある為、エラーチェックに利用する
        var isForceOpenRoom = (string.IsNullOrEmpty(chatData.m_ForceJoinRoomId) == false);
        // A forced id takes priority over the last joined id. For example, with no forced id and
        // the last id set to a direct room, that room is reopened. Both ids are cleared right
        // away, so each applies to one join only.
        var roomId = (isForceOpenRoom) ? chatData.m_ForceJoinRoomId : chatData.m_LastJoinRoomId;

        chatData.m_LastJoinRoomId = string.Empty;
        chatData.m_ForceJoinRoomId = string.Empty;

        if (string.IsNullOrEmpty(roomId) == false)
        {
            // 保管してチャットルームオブジェクトが存在していなければエラー(チャットサーバと不整合を起こしている可能性)
            var room_data = chatData.GetRoom(roomId);
            // A missing room is an error only for a forced id. A missing remembered room just
            // leaves no tab selected.
            if ((room_data == null) && (isForceOpenRoom == true))
            {
                onChatCommonFailureCallback(ChatError.Type.JOINCONTROL_NOTFOUND_ROOM);
            }
            else if ((room_data != null) && (room_data.TargetType == ChatRoomData.RoomType.Group))
            {
                OnSelectChatGuild(true);
            }
            else if ((room_data != null) && (room_data.TargetType == ChatRoomData.RoomType.Direct))
            {
                // タイプと対話相手のIDで絞る
                var friend = chatData.m_FriendList.Find(x => (x.user_id == room_data.TargetId));
                // A direct room whose target id matches no friend's user_id selects nothing.
                if (friend != null)
                {
                    OnSelectChatFriend(friend, true);
                }
            }
        }
    }

    private void onChatGetLatestMsgsCallback()
    {
        if (isActiveAndEnabled == false) return;

        // Refreshes the whole log and the tab info, clears the union arrival marker and allows
        // input again.
        e_LogField.UpdateAllMessage();
        e_UnionField.ClearAraival();
        e_FriendField.UpdateInfo(false);
        m_state = State.IDLE;
    }

    private void onChatSendTextCallback()
    {
        // 特にViewの調整は不要
        m_state = State.IDLE;
    }

    private void onChatAsyncNewMessageCallback()
    {
        if (isActiveAndEnabled == false) return;

        e_LogField.UpdateNewMessage();
        e_UnionField.UpdateInfo();
        e_FriendField.UpdateInfo(false);
        // Sets IDLE even when no request is pending, so a message arriving during any waiting
        // state also ends that wait.
        m_state = State.IDLE;
    }

    private void onChatAsyncAddRoomStateCallback()
    {
        if (isActiveAndEnabled == false) return;

        // Only unblocks input; no view is redrawn here.
        m_state = State.IDLE;
    }

    private void onChatAsyncUpdateRoomCallback()
    {
        if (isActiveAndEnabled == false) return;

        e_UnionField.UpdateInfo();
        // Passes true to the friend field, whereas the other refreshes in this class pass false.
        e_FriendField.UpdateInfo(true);
        m_state = State.IDLE;
    }
}
