using UnityEngine;
using Phoenix;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// チャットシステム通信を管理
/// </summary>
public class ChatManager : BellevoSingletonMonoBehaviour<ChatManager>
{
    #region Types
    // イベント名
    private enum EventType
    {
        /// <summary>
        /// NewMessage and AsyncNewMessage share the label "new:message". The same event name is
        /// pushed when sending and subscribed to for incoming messages, so changing one label
        /// affects the other.
        /// </summary>
        [LabelAttribute("new:message")] NewMessage,         // ユーザーが新規テキストメッセージ送信
        /// <summary>
        /// The get:messages push sends a null start_key, which requests the log from the beginning.
        /// </summary>
        [LabelAttribute("get:messages")] GetMessages,       // ユーザーがメッセージを最初から取得
        [LabelAttribute("new:message")] AsyncNewMessage,    // 非同期イベント:新規メッセージ
        [LabelAttribute("add:room_state")] AsyncAddRoomState,           // 非同期イベント:ルームチャンネル追加
        [LabelAttribute("update:room_state")] AsyncUpdateRoomState,     // 非同期イベント:ルームチャンネル情報更新
    }
    #endregion // Types

    #region Variables & Proterties

    // Websocket再接続間隔（ミリ秒）
    private static readonly int AUTO_RECONNECT_TIME = 30000;
    // Phoenix サーバの API バージョン
    private static readonly string PHOENIX_VSN = "1.0.0";

    // コントロールチャンネルに接続する際のタイトルフォーマット
    private static readonly string CONTROL_CHANNEL_TOPIC_FORMAT = "control:{0}";
    // ルームチャンネルに接続する際のタイトルフォーマット
    private static readonly string ROOM_CHANNEL_TOPIC_FORMAT = "room:{0}";

    private static Socket s_socket = null;              // Websocket
    private Timer m_autoReconnectTimer;                 // Websocket自動接続タイマー

    private Channel m_controlChannel;                   // コントロールチャンネル
    private Channel m_roomChannel;                      // ルームチャンネル

    /// <summary>
    /// Socket replies arrive off the Unity main thread. Every handler is queued under this lock and
    /// run in Update, so ChatData and the screen callbacks are only touched on the main thread.
    /// </summary>
    private object m_unityActionQueueLock = new object();   // unityActionの排他制御用オブジェクト
    private Queue<Action> m_unityActionQueue = new Queue<Action>( );        // アップデード時に実行するアクションキュー

    /// <summary>
    /// INVALID means no error. Any other value makes GetLatestMsgs and SendText refuse until
    /// ResetError or Connect clears it.
    /// </summary>
    private ChatError.Type m_nowError = ChatError.Type.INVALID;     // コールバック途中でエラー発生した場合に保持するエラー情報

    // =========================================================
    // 通信コールバック
    // （チャット更新が行われた場合に画面を更新するイベントを登録する）
    // =========================================================
    // 汎用エラー発生時に通知
    public static Action<ChatError.Type> OnCommonFailureCallback = x => { };
    // コントロールチャンネル接続時に通知
    public static Action OnJoinControlCallback = ( ) => { };
    // ルームチャンネルメッセージ取得時に通知
    public static Action OnGetLatestMsgsCallback = ( ) => { };
    // メッセージ送信時に通知
    public static Action OnSendTextCallback = ( ) => { };

    // =========================================================
    // 非同期イベント通知コールバック
    // （チャット更新が行われた場合に画面を更新するイベントを登録する）
    // =========================================================
    // 非同期メッセージ受信時に通知
    public static Action OnAsyncNewMessageCallback = ( ) => { };
    // 非同期ルーム追加時に通知
    public static Action OnAsyncAddRoomStateCallback = ( ) => { };
    // 非同期ルーム情報更新時に通知
    public static Action OnAsyncUpdateRoomCallback = ( ) => { };

    // チャットデータ
    private static ChatData chatData
    {
        get
        {
            return Singleton<ChatData>.Instance;
        }
    }

    // ユーザーデータ
    private UserData userData
    {
        get
        {
            return GameStateManager.mUserData.mValue;
        }
    }

    // Websocketが接続されているか
    public bool IsConnected
    {
        get
        {
            return s_socket != null && s_socket.state == Socket.State.Open;
        }
    }

    // コントロールチャンネルに参加しているか
    public bool IsJoinedControlChannel
    {
        get
        {
            return IsConnected && m_controlChannel != null && m_controlChannel.state == Channel.State.Joined;
        }
    }
    #endregion

    #region SingletonMonoBehaviour
    // アプリケーション終了時
    public void OnDestroy( )
    {
        // 通知処理を抜ける
        lock ( m_unityActionQueueLock )
        {
            // Pending actions are dropped before the lock object is nulled. After that,
            // queueUnityAction sees the null lock and ignores late socket callbacks.
            m_unityActionQueue.Clear( );
        }
        m_unityActionQueueLock = null;

        // 自動接続タイマー停止
        if ( m_autoReconnectTimer != null )
        {
            // Stop the period before disposing so the timer cannot call Reconnect on a destroyed
            // object.
            m_autoReconnectTimer.Change( -1, -1 );
            m_autoReconnectTimer.Dispose( );
            m_autoReconnectTimer = null;
        }

        // サーバ切断
        disconnectWebsocket( );
    }

    // Homeボタン or 電源ボタンが押下された場合はWebsocketを切る、戻ってきた時は接続しなおす
    public void OnApplicationPause( bool isPause )
    {
        // Pausing closes the socket and resuming opens it again. Connect returns early if a socket
        // is already open or opening.
        if ( isPause )
        {
            Disconnect( );
        }
        else
        {
            Connect( );
        }
    }

    // フレーム更新ごとにアクションキューチェック
    public void Update( )
    {
        lock ( m_unityActionQueueLock )
        {
            // The lock is held while actions run. Monitor locks are reentrant, so an action that
            // queues another one (for example an error report) adds to the same queue, and this
            // loop runs it in the same frame.
            while ( m_unityActionQueue.Count > 0 )
            {
                m_unityActionQueue.Dequeue( ).Invoke( );
            }
        }
    }
    #endregion // SingletonMonoBehaviour

    // =========================================================
    // チャットアプリケーションの処理
    // =========================================================
    #region public ChatAppProc

    // チャット接続
    public void Connect( )
    {
        // エラー状態をリセット
        ResetError( );

        // 接続状態でなければ接続する
        if ( s_socket != null && s_socket.state != Socket.State.Closed )
        {
            // Any state other than Closed (Connecting, Open, Closing) counts as already
            // connecting, so repeated calls do not create a second control channel.
            return;
        }

        // 接続URL、セッションキーが不明な場合は接続しない
        if ( String.IsNullOrEmpty( NetworkManager.Instance.WebsocketUrl ) )
        {
            // The URL and token are checked before a socket is made. A missing value reports an
            // error and leaves no socket or timer running.
            onCommonFailureCallback( ChatError.Type.JOINCONTROL_INVALID_URL );
            return;
        }

        if ( String.IsNullOrEmpty( GameStateManager.mWebsocketJwt ) )
        {
            onCommonFailureCallback( ChatError.Type.JOINCONTROL_INVALID_JWT );
            return;
        }

        // Websocketサーバに接続
        connectWebsocket( );

        // Phoenix チャンネル作成
        m_controlChannel = null;
        m_roomChannel = null;
        // connectWebsocket has just created s_socket if it was null, so it is non-null here even
        // when the connect is still in progress.
        m_controlChannel = s_socket.MakeChannel(
            String.Format( CONTROL_CHANNEL_TOPIC_FORMAT, userData.user_id )
        );

        // Join replies are handled by status. Error and Timeout record a critical error, and Ok
        // builds the room list from the reply.
        var push = m_controlChannel.Join( );
        push.Receive( Reply.Status.Error, reply =>
        {
            onCommonFailureCallback( ChatError.Type.JOINCONTROL_OTHER, push, reply );   // critical
        } ).Receive( Reply.Status.Timeout, reply =>
        {
            onCommonFailureCallback( ChatError.Type.JOINCONTROL_TIMEOUT, push, reply ); // critical
        } ).Receive( Reply.Status.Ok, reply =>
        {
            onJoinControlChannelCallback( reply, m_controlChannel );
        } );

        // 自動接続タイマー開始
        startReconnectTimer( );
    }

    // チャット切断
    public void Disconnect( )
    {
        // 自動接続タイマー停止
        stopReconnectTimer( );

        // 繋がっていない場合は切断処理を行わない
        if ( s_socket == null || s_socket.state == Socket.State.Closed )
        {
            return;
        }

        // 全ルームチャンネルを切断
        LeaveRooms( );

        // コントロールチャンネル切断
        if ( m_controlChannel != null )
        {
            // Handlers are removed before Leave so no add or update event is applied after the
            // channel is dropped.
            m_controlChannel.Off( (EventType.AsyncAddRoomState).GetLabel( ) );
            m_controlChannel.Off( (EventType.AsyncUpdateRoomState).GetLabel( ) );
            m_controlChannel.Leave( );
            m_controlChannel = null;
        }

        // 通知処理を抜ける
        lock ( m_unityActionQueueLock )
        {
            // Actions already queued from this connection are discarded, so stale replies are not
            // applied after a disconnect.
            m_unityActionQueue.Clear( );
        }

        // サーバ切断
        disconnectWebsocket( );
    }

    // チャット再接続
    public void Reconnect( )
    {
        // Reconnect is also called from the timer thread, not only from the main thread.
        Disconnect( );
        Connect( );
    }

    // 全ルームチャンネルを切断
    public void LeaveRooms( )
    {
        if ( m_roomChannel != null )
        {
            m_roomChannel.Off( (EventType.AsyncNewMessage).GetLabel( ) );
            m_roomChannel.Leave( );
            m_roomChannel = null;
        }

        if ( chatData.m_JoinRoomData != null )
        {
            // Unread marks of the room being left are cleared before its reference is dropped.
            chatData.m_JoinRoomData.ClearLogUnread( );
            chatData.m_JoinRoomData = null;
            chatData.m_JoinRoomId = string.Empty;
        }
    }

    // ログ取得処理
    public void GetLatestMsgs( string rid , bool isAutoOpen = false )
    {
        // エラーが既に発生している場合を抜ける
        if ( m_nowError != ChatError.Type.INVALID )
        {
            // Once any error is recorded, log fetching stops until the error is reset.
            onCommonFailureCallback( ChatError.Type.GETLATESTMSGS_ALREADY_ERROR );
            return;
        }

        // 参加しているルーム一覧に対象チャンネルがない場合
        // 指定したルームに接続する
        if ( !chatData.m_JoinRoomId.Contains( rid ) )
        {
            // 一度すべての部屋情報を削除
            LeaveRooms( );
            // Switching rooms clears the remembered and forced room ids, so they no longer point
            // at the previous room.
            chatData.m_LastJoinRoomId = string.Empty;  // 自動再接続用ルームIDは消す
            chatData.m_ForceJoinRoomId = string.Empty; // 強制入室情報は消す

            var channel = s_socket.MakeChannel(
                String.Format( ROOM_CHANNEL_TOPIC_FORMAT , rid )
            );

            var push = channel.Join( );
            push.Receive( Reply.Status.Error , reply =>
            {
                onCommonFailureCallback( ChatError.Type.JOINROOM_OTHER , push , reply );    // critical
            } ).Receive( Reply.Status.Timeout , reply =>
            {
                onCommonFailureCallback( ChatError.Type.JOINROOM_TIMEOUT , push , reply );  // critical
            } ).Receive( Reply.Status.Ok , reply =>
            {
                onJoinRoomChannelCallback( reply , rid , channel , isAutoOpen );
            } );
        }
        else
        {
            // ログを再取得する
            if ( chatData.m_JoinRoomData == null )
            {
                // 参加しているルーム一覧に対象チャンネルがない場合
                onCommonFailureCallback( ChatError.Type.GETLATESTMSGS_NOTFOUND_ROOM_BEFORE );
                return;
            }

            // すでにルームに接続されている状態であればログ再取得
            if ( !m_roomChannel.canPush )
            {
                // メッセージプッシュチェック
                onCommonFailureCallback( ChatError.Type.GETLATESTMSGS_CANNOT_PUSH );
                return;
            }

            try
            {
                // A null start_key requests the whole log.
                var payload = new Dictionary<string , object>( )
                {
					{
						"start_key" , null
					}
                };

                var push = m_roomChannel.Push( EventType.GetMessages.GetLabel( ) , payload );
                push.Receive( Reply.Status.Error , reply =>
                {
                    onCommonFailureCallback( ChatError.Type.GETLATESTMSGS_OTHER , push , reply );   // critical
                } ).Receive( Reply.Status.Timeout , reply =>
                {
                    onCommonFailureCallback( ChatError.Type.GETLATESTMSGS_TIMEOUT , push , reply ); // critical
                } ).Receive( Reply.Status.Ok , reply =>
                {
                    onGetLatestMsgsCallback( reply , rid , isAutoOpen );
                } );
            }
            catch ( Exception )
            {
                onCommonFailureCallback( ChatError.Type.GETLATESTMSGS_EXCEPTION );
            }
        }
    }

    // メッセージ送信処理
    public void SendText( string rid , string msg )
    {
        // エラーが既に発生している場合を抜ける
        if ( m_nowError != ChatError.Type.INVALID )
        {
            onCommonFailureCallback( ChatError.Type.SENDTEXT_ALREADY_ERROR );
            return;
        }

        // 参加しているルーム一覧に対象チャンネルがない場合
        if ( !chatData.m_JoinRoomId.Contains( rid ) )
        {
            onCommonFailureCallback( ChatError.Type.SENDTEXT_NOTFOUND_ROOM );
            return;
        }
        if ( !m_roomChannel.canPush )
        {
            // メッセージプッシュチェック
            onCommonFailureCallback( ChatError.Type.SENDTEXT_CANNOT_PUSH );
            return;
        }

        try
        {
            var data = new Dictionary<string , object>( )
            {
                { // クラブ名
                    "club_name" , userData.club_name
                } ,
                {
                    "chat_name" , userData.short_club_name
                } ,
                {
                    "eid" , userData.emblem_item_id        // エンブレム画像入力
                } ,
                {
                   "text" , msg          // 入力したクラブメッセージ
                }
            };

            // The server expects a wrapper with "event":"text" and the club fields plus the text
            // under "data".
            var payload = new Dictionary<string , object>( )
            {
                {
                    "event" , "text"
                } ,
                {
                    "data" , data
                }
            };

            var push = m_roomChannel.Push( EventType.NewMessage.GetLabel( ) , payload );
            push.Receive( Reply.Status.Error , reply =>
            {
                onCommonFailureCallback( ChatError.Type.SENDTEXT_OTHER , push , reply );    // critical
            } ).Receive( Reply.Status.Timeout , reply =>
            {
                onCommonFailureCallback( ChatError.Type.SENDTEXT_TIMEOUT , push , reply );  // critical
            } ).Receive( Reply.Status.Ok , reply =>
            {
                onSendTextCallback( reply , rid );
            } );
        }
        catch ( Exception )
        {
            onCommonFailureCallback( ChatError.Type.SENDTEXT_EXCEPTION );
        }
    }

    // エラーステータスをリセット
    public void ResetError( )
    {
        m_nowError = ChatError.Type.INVALID;
    }
    #endregion

    // =========================================================
    // 内部メソッド
    // =========================================================
    #region Private Methond
    // websocket接続 
    private void connectWebsocket( )
    {
        // Handlers are attached once, only when the socket is created. A socket reset to null by
        // disconnectWebsocket gets a fresh instance here.
        if ( s_socket == null )
        {
            s_socket = ChatWebsocketHelper.CreateWebsocket( );
            s_socket.OnOpen = ( ) =>
            {
            };
            s_socket.OnClose = ( v1 , v2 ) =>
            {
            };
            s_socket.OnMessage = ( x ) =>
            {
            };

            s_socket.OnError = ( x ) =>
            {
            };
        }

        // 切断状態でない場合は処理をぬける
        if ( s_socket.state != Socket.State.Closed )
        {
            return;
        }

        // 接続に必要なデータを引っ張ってきて接続
        var url = NetworkManager.Instance.WebsocketUrl;
        // The Phoenix protocol version and the JWT are sent as connect query parameters.
        var p = new Dictionary<string , string>( )
        {
            {
                "vsn" , PHOENIX_VSN
            } ,
            {
                "token" , GameStateManager.mWebsocketJwt
            } ,
        };
        s_socket.Connect( url , p );
    }

    // websocket切断
    private void disconnectWebsocket( )
    {
        if ( s_socket != null && s_socket.state != Socket.State.Closed )
        {
            s_socket.Disconnect( );
        }

        // The static socket is always cleared, so the next Connect builds a new one.
        s_socket = null;
    }

    // websocket定期再接続開始
    private void startReconnectTimer( )
    {
        if ( m_autoReconnectTimer == null )
        {
            // The timer is created disarmed (Infinite) and only starts when Change is called
            // below.
            m_autoReconnectTimer = new Timer(
                state =>
                {
                    // This runs on a thread-pool thread. A socket still Connecting when the timer
                    // fires is also torn down and reconnected.
                    if ( s_socket == null || s_socket.state == Socket.State.Closed || s_socket.state == Socket.State.Connecting )
                    {
                        Reconnect( );
                    }
                } , null , Timeout.Infinite , Timeout.Infinite );
        }

        // Both the first fire and the period are 30000 ms, so each Connect restarts the 30-second
        // countdown.
        m_autoReconnectTimer.Change( AUTO_RECONNECT_TIME , AUTO_RECONNECT_TIME );
    }

    // websocket定期再接続終了
    private void stopReconnectTimer( )
    {
        if ( m_autoReconnectTimer != null )
        {
            m_autoReconnectTimer.Change( Timeout.Infinite , Timeout.Infinite );
        }
    }

    // コールバック時にキューイング用
    private void queueUnityAction( Action action )
    {
        // A null lock means OnDestroy has run, and the action is dropped.
        if ( m_unityActionQueueLock != null && action != null )
        {
            lock ( m_unityActionQueueLock )
            {
                m_unityActionQueue.Enqueue( action );
            }
        }
    }

    // 通信コールバックログ共通処理
    private void pushCallbackLog( string @event , JObject response )
    {
    }

    // 共通エラー処理
    private void onCommonFailureCallback( ChatError.Type errorType , Push push = null , Reply reply = default( Reply ) )
    {
        // エラーステータス保持用
        m_nowError = errorType;

        try
        {
            // With the default Reply, or a response without reason/code, this throws and the catch
            // keeps errorType as passed.
            var reason = reply.response[ "reason" ].ToString();
            var code = (ChatError.Code)reply.response[ "code" ].Value<int>( );
            if ( code == ChatError.Code.MESSAGE_CONTAINS_NGWORDS )
            {
                // A server NG-word code replaces the reported type, so the screen can show the
                // NG-word message instead of a generic failure.
                errorType = ChatError.Type.SENDTEXT_NGWORD_01;
            }
        }
        catch ( Exception )
        {
            // レスポンスにエラーコードが入っていない場合は無視
        }

        queueUnityAction( ( ) =>
        {
            OnCommonFailureCallback( errorType );
        } );
    }
    #endregion

    // =========================================================
    // 通信コールバック
    // =========================================================
    #region Callback

    // コントロールチャンネルに接続できた場合のコールバック
    // （コントロールチャンネルからは新規ルームの追加、ルーム情報の更新が通知される）
    private void onJoinControlChannelCallback( Reply reply , Channel channel )
    {
        pushCallbackLog( channel.topic , reply.response );

        queueUnityAction( ( ) =>
        {
            // レスポンスがない場合は抜ける
            if( reply.response == null )
            {
                onCommonFailureCallback( ChatError.Type.JOINCONTROL_EMPTY_RESPONSE );
                return;
            }
            // ルーム情報一覧を取得
            JToken container = null;
            if ( reply.response == null
            || !reply.response.TryGetValue( "room_states" , out container ) )
            {
                onCommonFailureCallback( ChatError.Type.JOINCONTROL_INVALID_FORMAT );
                return;
            }

            // ルーム情報からルームデータを作成
            chatData.m_FriendRoomData.Clear( );
            chatData.m_UnionRoomData.Clear( );

            ChatRoomData data = null;
            foreach ( var rawData in container )
            {
                try
                {
                    data = new ChatRoomData( rawData );
                }
                catch ( Exception )
                {
                    onCommonFailureCallback( ChatError.Type.JOINCONTROL_INVALID_FORMAT );
                    return;
                }
                chatData.AddRoom( data );
            }

            // イベントハンドラ登録
            m_controlChannel.On( (EventType.AsyncAddRoomState).GetLabel( ) , onAsyncAddRoomStateCallback );
            m_controlChannel.On( (EventType.AsyncUpdateRoomState).GetLabel( ) , onAsyncUpdateRoomStateCallback );

            // 通知イベント側実行
            OnJoinControlCallback( );
        } );
    }

    // ルームチャンネルに接続できた場合のコールバック
    private void onJoinRoomChannelCallback( Reply reply , string rid , Channel channel , bool isAutoOpen )
    {
        pushCallbackLog( channel.topic , reply.response );

        queueUnityAction( ( ) =>
        {
            // データチェック
            chatData.m_JoinRoomId = rid;
            // m_LastJoinRoomId is kept for automatic rejoin and is cleared only when switching
            // rooms.
            chatData.m_LastJoinRoomId = rid;
            m_roomChannel = channel;
            chatData.m_JoinRoomData = chatData.GetRoom( rid );
            if ( chatData.m_JoinRoomData == null )
            {
                onCommonFailureCallback( ChatError.Type.JOINROOM_NOTFOUND_ROOM );
                return;
            }

            // イベントハンドラの登録
            m_roomChannel.On( (EventType.AsyncNewMessage).GetLabel( ) , onAsyncNewMessageCallback );

            // The room is now in m_JoinRoomId, so this call fetches the log instead of joining
            // again.
            GetLatestMsgs( rid , isAutoOpen );
        } );
    }

    // ログ取得通信完了コールバック
    private void onGetLatestMsgsCallback( Reply reply , string rid , bool isAutoOpen )
    {
        pushCallbackLog( EventType.GetMessages.GetLabel( ) , reply.response );

        queueUnityAction( ( ) =>
        {
            // 取得したログにデータがない場合
            if( reply.response == null )
            {
                onCommonFailureCallback( ChatError.Type.GETLATESTMSGS_EMPTY_RESPONSE );
                return;
            }

            // レスポンス確認
            var rd = chatData.GetRoom( rid );
            if ( rd == null )
            {
                onCommonFailureCallback( ChatError.Type.GETLATESTMSGS_NOTFOUND_ROOM_AFTER );
                return;
            }

            // 取得データコンテナから取得データを取得する
            JToken container = null;
            if ( !reply.response.TryGetValue( "messages" , out container ) )
            {
                onCommonFailureCallback( ChatError.Type.GETLATESTMSGS_INVALID_FORMAT );
                return;
            }

            // ログ取得（new:messageで送信されているので、同じ形式）
            rd.ClearLog( );

            var erorrStatus = ChatError.Type.INVALID;

            ChatLogData logData = null;
            foreach ( var rawData in container )
            {
                // ログデータを作成
                try
                {
                    logData = new ChatLogData( rawData , false );
                }
                catch ( Exception )
                {
                    // GETLATESTMSGS_INVALID_FORMATだとEvent系のJsonのログが取得できなかったらダメになるのでエラー受け取りだけにする
                    erorrStatus = ChatError.Type.GETLATESTMSGS_INVALID_FORMAT;
                    // A bad entry is skipped and the rest are kept. The error is reported only
                    // after the screens have been updated.
                    continue;
                }

                rd.AddLog( logData , false );
            }

            // 取得データはログ投稿時間が新しいのが後ろに格納されているため、並べなおす
            // これをしておかないと、リバースやアンリード「n」件目移動がうまく動かない
            rd.LogDatas.Sort( ( a , b ) =>
            {
                // Sorted ascending by timestamp, so the newest entry is last. The unread marking
                // below depends on this order.
                return a.TimeStamp > b.TimeStamp ? 1 : ( a.TimeStamp < b.TimeStamp ? -1 : 0 );
            } );

            // 自動オープンかチェック
            if ( isAutoOpen )
            {
                // 扱いやすく変数に格納
                int nSize = rd.LogDatas.Count;
                // Example: with 10 logs and Unread 3, indices 7, 8 and 9 are marked unread. With
                // Unread 0 none are marked, and with Unread at or above 10 all are marked.
                int nUnread = rd.Unread;

                // 未読フラグ設定
                for ( int i = 0 ; i < nSize ; ++i )
                {
                    // 最終位置から未読件数分だけフラグを立てる
                    rd.LogDatas [ i ].IsUnread = ( ( i >= ( nSize - nUnread ) ) ? true : false );
                }
            }
            else
            {
                // 要素一件ごとにチェックをはずす
                rd.LogDatas.ForEach( delegate ( ChatLogData x ) { x.IsUnread = false; } );
            }


            // 最終更新時間を記録
            logData = rd.LastLogData;
            if ( logData != null )
            {
                // Passing 0 sets the room's unread count to zero after viewing.
                rd.UpdateRoom( logData.TimeStamp , 0 );
            }

            // 通知イベント側実行
            OnGetLatestMsgsCallback( );

            // エラーで途切れていた場合はそこで終了
            if ( erorrStatus != ChatError.Type.INVALID )
            {
                // This is reported after OnGetLatestMsgsCallback, so the partial log is shown
                // before the error.
                onCommonFailureCallback( erorrStatus );
            }
        } );
    }

    // new:message通信完了コールバック
    private void onSendTextCallback( Reply reply , string rid )
    {
        pushCallbackLog( ( EventType.NewMessage ).GetLabel( ) , reply.response );

        // 送信成功コールバック
        queueUnityAction( ( ) =>
        {
            OnSendTextCallback( );
        } );
    }

    // 非同期new:message受信通知コールバック
    private void onAsyncNewMessageCallback( Message message )
    {
        pushCallbackLog( "async " + ( EventType.AsyncNewMessage ).GetLabel( ) , message.payload );

        queueUnityAction( ( ) =>
        {
            // レスポンスがない場合は抜ける
            if( message.payload == null )
            {
                onCommonFailureCallback( ChatError.Type.NEWMESSAGE_EMPTY_RESPONSE );
                return;
            }

            // レスポンスから新規メッセージを作成
            ChatLogData logData = null;
            try
            {
                logData = new ChatLogData( message.payload , true );
            }
            catch ( Exception )
            {
                onCommonFailureCallback( ChatError.Type.NEWMESSAGE_INVALID_FORMAT );
                return;
            }

            // Incoming messages are routed by the rid in the payload, not by the joined room, so
            // messages for other known rooms are stored too.
            var rd = chatData.GetRoom( logData.Rid );
            if ( rd == null )
            {
                onCommonFailureCallback( ChatError.Type.NEWMESSAGE_OTHER );
                return;
            }

            // ログデータ更新
            rd.AddLog( logData , false );

            // 通知イベント側の実行
            OnAsyncNewMessageCallback( );
        } );
    }

    // 非同期new:room_state受信通知コールバック
    // 非同期的に新しいルーム情報が送られた場合（後から参加するルームなど）
    private void onAsyncAddRoomStateCallback( Message message )
    {
        pushCallbackLog( "async " + ( EventType.AsyncAddRoomState ).GetLabel( ) , message.payload );

        queueUnityAction( ( ) =>
        {
            // レスポンスがない場合は抜ける
            if( message.payload == null )
            {
                onCommonFailureCallback( ChatError.Type.NEWROOM_EMPTY_RESPONSE );
                return;
            }

            // ルーム情報からルームデータを作成
            ChatRoomData data = null;
            try
            {
                data = new ChatRoomData( message.payload );
            }
            catch ( Exception )
            {
                onCommonFailureCallback( ChatError.Type.NEWROOM_INVALID_FORMAT );
                return;
            }

            chatData.AddRoom( data );

            // 通知イベント側実行
            OnAsyncAddRoomStateCallback( );
        } );
    }

    // 非同期update:room_state受信通知コールバック
    private void onAsyncUpdateRoomStateCallback( Message message )
    {
        pushCallbackLog( "async " + ( EventType.AsyncUpdateRoomState ).GetLabel( ) , message.payload );

        queueUnityAction( ( ) =>
        {
            // レスポンスがない場合は抜ける
            if( message.payload == null )
            {
                onCommonFailureCallback( ChatError.Type.UPDATEROOM_EMPTY_RESPONSE );
                return;
            }
            string rid = string.Empty;
            int unread = 0;
            long time = 0;

            try
            {
                // All three fields are required. A missing one throws, and the whole update is
                // rejected.
                rid = message.payload[ "rid" ].ToString( );
                unread = message.payload[ "unread" ].ToObject< int >( );
                time = message.payload[ "timestamp" ].ToObject< long >( );
            }
            catch ( Exception )
            {
                onCommonFailureCallback( ChatError.Type.UPDATEROOM_INVALID_FORMAT );
                return;
            }
            var rd = chatData.GetRoom( rid ); 

            // ルームにコールバック通知
            if ( rd == null )
            {
                onCommonFailureCallback( ChatError.Type.UPDATEROOM_OTHER );
                return;
            }

            // The received timestamp and unread count are applied as given.
            rd.UpdateRoom( time , unread );

            // 通知イベント側実行
            OnAsyncUpdateRoomCallback( );
        } );
    }
    #endregion

}
