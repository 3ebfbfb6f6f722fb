/*
 * Scene singleton that fronts the chat service: callers go through Instance, which loads and
 * instantiates a prefab on first access, and Awake destroys any later copy. Initialize must run
 * before room operations, since it finds the native-message and result-receiver child components
 * and initializes the Android chat backend. Most public methods forward straight to that backend;
 * some first reset the matching result slot on the receiver, and the room-scoped message calls
 * drop invalid room ids.
 */
using UnityEngine;
using System;

public class KonnectChat : MonoBehaviour
{
    KonnectChatNativeMessage m_nativeMessage;
    KonnectChatResultReceiver m_resultReceiver;

    /// <summary>
    /// Child object names that Initialize looks up under this transform; if either is missing, Find
    /// returns null and the GetComponent call throws.
    /// </summary>
    static readonly string NATIVE_MESSAGE_OBJECT_NAME = "KonnectChatNativeMessage";
    static readonly string RESULT_RECEIVER_OBJECT_NAME = "KonnectChatResultReceiver";

    public KonnectChatNativeMessage NativeMessage
    {
        get { return m_nativeMessage; }
    }

    public KonnectChatResultReceiver ResultReceiver
    {
        get { return m_resultReceiver; }
    }

    /// <summary>
    /// The backend is fixed to the Android implementation and created with the component, before
    /// Initialize runs.
    /// </summary>
    KonnectChatBase m_chatBase = new KonnectChatAndroid();

    public void Initialize()
    {
        // Guarded so repeated calls neither look up the children again nor re-initialize the
        // backend.
        if(m_isInitialized == false)
        {
            m_nativeMessage = transform.Find(NATIVE_MESSAGE_OBJECT_NAME).GetComponent<KonnectChatNativeMessage>();
            m_resultReceiver = transform.Find(RESULT_RECEIVER_OBJECT_NAME).GetComponent<KonnectChatResultReceiver>();

            m_nativeMessage.DebugFunc();
            m_resultReceiver.DebugFunc();

            m_chatBase.Initialize();
            m_isInitialized = true;
        }
    }

    public void SetAccount(string uid, string pass)
    {
		// Credentials are stored on the shared ChatData instance as well as passed to the backend.
		ChatData.Instance.m_UserId = uid;
		ChatData.Instance.m_Password = pass;
		m_chatBase.SetAccount(uid, pass);
    }

    public void Connect()
    {
        m_chatBase.Connect();
    }

    public void Disconnect()
    {
        m_chatBase.Disconnect();
    }

    public string Create11PrivateRoom(string otherUserId, string world)
    {
        // The receiver's result for this request is reset before the request starts; the returned
        // string comes from the backend.
        m_resultReceiver.Create11PrivateRoom.Reset();
        return m_chatBase.Create11PrivateRoom(otherUserId, world);
    }

    public string CreateGroupPrivateRoom(string otherUserId, string world)
    {
        m_resultReceiver.CreateGroupPrivateRoom.Reset();
        return m_chatBase.CreateGroupPrivateRoom(otherUserId, world);
    }

    public void Invite(string roomId, string inviteUserId)
    {
        m_chatBase.Invite(roomId, inviteUserId);
    }

    public void LeaveFromRoomWithId()
    {
        m_chatBase.LeaveFromRoomWithId();
    }

    public void GetAllRooms()
    {
        m_chatBase.GetAllRooms();
    }

    public void RoomWithRoomId()
    {
        m_chatBase.RoomWithRoomId();
    }

    public void GetMembersInRoom()
    {
        m_chatBase.GetMembersInRoom();
    }

    public void ReadMsgsInRoom()
    {
        m_chatBase.ReadMsgsInRoom();
    }

	public void ClearUnreadCountForRoom(string roomId)
	{
		m_chatBase.ClearUnreadCountForRoom(roomId);
	}

    public void AlreadyHasLatestMsgs()
    {
        m_chatBase.AlreadyHasLatestMsgs();
    }

    public void GetLatestMsgs(string roomId)
    {
        // An invalid room id is ignored without any error, and the result slot is left untouched.
        if (!KonnectDefine.IsValidRoomId(roomId)) { return; }

        m_resultReceiver.GetLatestMsgs.Reset();
        m_chatBase.GetLatestMsgs(roomId);
    }

    public void OfflineGetMsgs()
    {
        m_chatBase.OfflineGetMsgs();
    }

    public void SendText(string roomId, string msg, bool isSystemMsg = false, bool isLeaveMsg = false)
    {
        if (!KonnectDefine.IsValidRoomId(roomId)) { return; }

        // The current room's log is cleared before the user-data check, so it is cleared even when
        // nothing ends up being sent.
        ChatData.Instance.GetCurrentRoom().ClearLog();

        m_resultReceiver.SendText.Reset();

        UserData userData = GameStateManager.mUserData.mValue;
        // Without user data nothing is sent, although the log and the SendText result slot have
        // already been cleared.
        if (userData == null)
        {
            return;
        }

        var team_name = userData.club_name;
        var short_team_name = userData.short_club_name;
        var sendMsg = string.Empty;

        // Null or empty messages are sent as an empty string; otherwise semicolons become colons,
        // so a;b is sent as a:b.
        if (msg != null && msg.Length > 0) {
            sendMsg = msg.Replace(';', ':');
        }

        m_chatBase.SendText(roomId, sendMsg, team_name, short_team_name, isSystemMsg, isLeaveMsg);
    }

    public void LogOut()
    {
        m_chatBase.LogOut();
    }

    public void ResendPendingMsg()
    {
        m_chatBase.ResendPendingMsg();
    }

    public void GetPendingMsgs()
    {
        m_chatBase.GetPendingMsgs();
    }

    public void DeletePendingMsg()
    {
        m_chatBase.DeletePendingMsg();
    }

    public int GetUnreadCount(string roomId)
    {
        return m_chatBase.GetUnreadCount(roomId);
    }

    public void GetRoomsInfo(string roomId)
    {
        m_chatBase.GetRoomsInfo(roomId);
    }

    public void GetRoomsInfoAll(string roomId)
    {
        m_chatBase.GetRoomsInfoAll(roomId);
    }

    void Awake()
    {
        // A later copy destroys its own GameObject and the first instance stays registered.
        if (m_instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            m_instance = this;
        }
    }

    private bool m_isInitialized;

    #region シングルトン

    private static KonnectChat m_instance;

    static readonly string PREFAB_NAME = "Common/MenuCommon/KonnectChat";
    static readonly string TRUE_NAME = "KonnectChat";

    /// <summary>
    /// インスタンスの作成
    /// </summary>
    public static void CreateInstance()
    {
        if (m_instance == null)
        {
            // m_instance is not set here; it is assigned by the new object's Awake, which runs
            // during Instantiate when the prefab is active.
            GameObject go = Instantiate(Resources.Load(PREFAB_NAME)) as GameObject;
            if (go != null)
            {
                // Renaming removes the (Clone) suffix Unity appends to instantiated objects.
                go.name = TRUE_NAME;
            }
        }
    }

    /// <summary>
    /// インスタンスの取得
    /// </summary>
    /// <returns>インスタンス</returns>
    public static KonnectChat Instance
    {
        get
        {
            // Reading Instance creates the object when needed, whereas HasInstance only checks and
            // never creates.
            CreateInstance();
            return m_instance;
        }
    }

    /// <summary>
    /// インスタンスがあるか取得
    /// </summary>
    /// <returns>有無</returns>
    public static bool HasInstance
    {
        get { return (m_instance != null); }
    }
    #endregion
}
