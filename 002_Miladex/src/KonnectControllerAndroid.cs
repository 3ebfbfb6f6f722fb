/*
 * Bridges Unity to a Java chat module over JNI. Initialize loads the Java class, stores it in the
 * static s_chatmodule and initializes it with the application context and server host. Each later
 * wrapper forwards its arguments to a static Java method of the same name. Every call attaches the
 * current thread, pushes a local reference frame and pops it in finally, so local references are
 * released even when the call throws. Exceptions are logged and swallowed, and while s_chatmodule
 * is null the wrappers skip the Java call. Initialize must run first, then SetAccount and Connect,
 * before any room or message call reaches Java.
 */
using UnityEngine;
using System;

public class KonnectControllerAndroid : KonnectChatBase
{
	/***************************************
		use const value
	****************************************/
	private static readonly string KONNECT_SERVER = "konnect-server.example";

	//=========== AndroidJavaObject Valiables ===========
	private static AndroidJavaObject s_context		=	null;
	/// <summary>
	/// Set only by Initialize and shared by every wrapper; it stays null if the Java class cannot
	/// be loaded, which turns every later call into a no-op.
	/// </summary>
	private static AndroidJavaClass s_chatmodule	=	null;


	//main entry
	//チャットモジュールを初期化します
	//主要な初期化はこのメソッドで実行してください
	public void Initialize()
	{
		//call Konnect java module
		Debug.Log("KONNECT Initialize1");
		// A thread must be attached to the JVM before any JNI call, and the frame pushed here is
		// popped in finally so it is balanced on every path.
		AndroidJNI.AttachCurrentThread();
		AndroidJNI.PushLocalFrame(0);
		Debug.Log("KONNECT Initialize2");
		// Stays empty if loading or initialize throws, so the log in finally then prints an empty
		// version.
		String version = String.Empty;

		try
        {
			// Assigned before initialize is called, so if initialize throws, s_chatmodule is
			// already set and later wrappers still call into the class.
			s_chatmodule = new AndroidJavaClass("jp.co.miladex.bellevo.chatmodule.BellevoChatModule");
			if( s_chatmodule != null ) 
			{
				Debug.Log("KONNECT Initialize3");

				// The application context is passed rather than the activity, and it is kept in a
				// static field.
				s_context	= NativeUtility.GetUnityActivity().Call<AndroidJavaObject>("getApplicationContext");
				// Passes the context, the server host constant and false, in that order.
				s_chatmodule.CallStatic("initialize",s_context,KONNECT_SERVER,false );
				version = s_chatmodule.CallStatic<string>("getVersion");
			}
		}
        catch (Exception e)
        {
			Debug.LogError( "" + e.Message );
		}
		finally
        {
			AndroidJNI.PopLocalFrame (IntPtr.Zero);
			Debug.Log( "konnect.getVersion() : " + version );
		}
		Debug.Log( "KONNECT Initialize end" );
	}

	//main entry
	//UIDとアクセストークン情報をセットします。
	public void SetAccount( string uid, string pass )
	{
		Debug.Log( "KonnectController.SetAccount" );
		AndroidJNI.AttachCurrentThread();
		AndroidJNI.PushLocalFrame (0);
		try
        {
			if ( s_chatmodule != null )
            {
				s_chatmodule.CallStatic("setAccount", uid, pass);
			}
			// Printed even when s_chatmodule is null and no Java call was made, so it does not
			// prove the account reached the module.
			Debug.Log( "SetAccount succeeded" );
		}
        catch (Exception e)
        {
			Debug.LogError ("" + e.Message);
		}
		finally
        {
			AndroidJNI.PopLocalFrame (IntPtr.Zero);
		}
	}

	//main entry
	//サーバーに接続します。
	public void Connect()
	{
		AndroidJNI.AttachCurrentThread();
		AndroidJNI.PushLocalFrame (0);
		Boolean bRet = false;
		try
        {
			if ( s_chatmodule != null )
            {
				// The result is only logged, never returned; it stays false when the module is
				// null or the call throws.
				bRet = s_chatmodule.CallStatic<Boolean> ("connect");
			}
		}
        catch (Exception e)
        {
			Debug.LogError ("" + e.Message);
		}
		finally
        {
			AndroidJNI.PopLocalFrame (IntPtr.Zero);
			Debug.Log( "s_chatmodule.connect() : " + bRet );
		}
	}

	//main entry
	public void Disconnect()
    {
		AndroidJNI.AttachCurrentThread ();
		AndroidJNI.PushLocalFrame (0);
		try {
			if ( s_chatmodule != null ) {
				// Unlike initialize, disconnect receives the current Unity activity.
				s_chatmodule.CallStatic("disconnect", NativeUtility.GetUnityActivity() );
			}
		} catch (Exception e) {
			Debug.LogError ("" + e.Message);
		} finally {
			AndroidJNI.PopLocalFrame (IntPtr.Zero);
			Debug.Log( "s_chatmodule.disconnect()" );
		}
	}
	
	//main entry
	//1対1チャットを行えるprivateルームを新規作成
	public string Create11PrivateRoom( string otherUserId, string world )
	{
		AndroidJNI.AttachCurrentThread();
		AndroidJNI.PushLocalFrame(0);
		try
		{
			if( s_chatmodule != null )
			{
				// Java receives world first and otherUserId second, the reverse of this method's
				// parameter order.
				s_chatmodule.CallStatic("create11PrivateRoom", world, otherUserId );
			}
		}
		catch (Exception e)
		{
			Debug.LogError ("" + e.Message);
		}
		finally
		{
			AndroidJNI.PopLocalFrame (IntPtr.Zero);
			Debug.Log( "Bellevo_chatmodule.create11PrivateRoom()" );
		}
		// The Java call's result is not read, so this always returns the placeholder id, which
		// KonnectDefine.IsValidRoomId rejects.
		return KonnectDefine.m_DummyRoomId;
	}

	//main entry
	public string CreateGroupPrivateRoom( string otherUserId, string world )
	{
		AndroidJNI.AttachCurrentThread();
		AndroidJNI.PushLocalFrame(0);
		try
		{
			if( s_chatmodule != null )
			{
				// Same argument order as create11PrivateRoom: world, then otherUserId.
				s_chatmodule.CallStatic("createGroupPrivateRoom", world, otherUserId );
			}
		}
		catch (Exception e)
		{
			Debug.LogError ("" + e.Message);
		}
		finally
		{
			AndroidJNI.PopLocalFrame (IntPtr.Zero);
			Debug.Log( "Bellevo_chatmodule.createGroupPrivateRoom()" );
		}
		// Always the placeholder id, as with Create11PrivateRoom.
		return KonnectDefine.m_DummyRoomId;
	}

	//main entry
	//  Roomに招待するイベント通知を出す
	public void Invite( string roomId, string inviteUserId )
    {
		// Logged before the thread is attached, so it is printed even if the JNI call fails.
		Debug.Log( roomId );
		AndroidJNI.AttachCurrentThread();
		AndroidJNI.PushLocalFrame(0);
		try
        {
			if ( s_chatmodule != null )
            {
				s_chatmodule.CallStatic ("invite", roomId, inviteUserId);
			}
		}
        catch (Exception e)
        {
			Debug.LogError ("" + e.Message);
		}
		finally
        {
			AndroidJNI.PopLocalFrame (IntPtr.Zero);
			Debug.Log( "Bellevo_chatmodule.createGroupPrivateRoom()" );
		}
	}


	//main entry
	public void LeaveFromRoomWithId()
	{
	}

	public void GetAllRooms()
	{
	}

    public void RoomWithRoomId()
	{
	}

	public void GetMembersInRoom()
	{
	}

	public void ReadMsgsInRoom()
	{
	}

	/// <summary>
	///  指定したルームの未読数をクリアする
	/// </summary>
	/// <param name="roomId">Room identifier.</param>
	public void ClearUnreadCountForRoom( string roomId )
	{
		AndroidJNI.AttachCurrentThread();
		AndroidJNI.PushLocalFrame(0);
		try
        {
			if ( s_chatmodule != null )
            {
				s_chatmodule.CallStatic("clearUnreadCountForRoom", roomId );
			}
		}
        catch (Exception e)
        {
			Debug.LogError ("" + e.Message);
		}
        finally
        {
            AndroidJNI.PopLocalFrame(IntPtr.Zero);
            Debug.Log("Bellevo_chatmodule.getLatestMsgs");
        }
	}

    public void AlreadyHasLatestMsgs()
	{
	}

	/// <summary>
	/// 指定したルームの一番新しいメッセージを取得する
	/// </summary>
	/// <param name="roomId">Room identifier.</param>
	public void GetLatestMsgs( string roomId )
	{
		AndroidJNI.AttachCurrentThread();
		AndroidJNI.PushLocalFrame(0);
		try
		{
			if ( s_chatmodule != null )
            {
				s_chatmodule.CallStatic( "getLatestMsgs", roomId );
			}
		}
		catch (Exception e)
        {
			Debug.LogError ("" + e.Message );
		}
		finally
		{
			AndroidJNI.PopLocalFrame (IntPtr.Zero);
			Debug.Log( "Bellevo_chatmodule.getLatestMsgs" );
		}
	}

	public void OfflineGetMsgs()
	{
	}

	/// <summary>
	///  テキストメッセージを送信する
	/// </summary>
	/// <param name="roomId">Room identifier.</param>
	/// <param name="msg">Message.</param>
	public void SendText( string roomId, string msg,string clubName, string chatName, Boolean isSystemMsg, Boolean isLeaveMsg  )
    {
		AndroidJNI.AttachCurrentThread();
		AndroidJNI.PushLocalFrame(0);
		try
        {
			if( s_chatmodule != null )
            {
                // The two Boolean flags go through as Java boolean arguments after the four
                // strings, in this exact order.
                s_chatmodule.CallStatic("sendText", roomId, msg, clubName, chatName, isSystemMsg, isLeaveMsg );
			}
		}
		catch (Exception e)
        {
			Debug.LogError ("" + e.Message);
		}
		finally
        {
			AndroidJNI.PopLocalFrame (IntPtr.Zero);
			Debug.Log( "Bellevo_chatmodule.sendText" );
		}
	}

	public void LogOut()
	{
	}

    public void ResendPendingMsg()
	{
	}

    public void GetPendingMsgs()
	{
	}

    public void DeletePendingMsg()
	{
    }

	/// <summary>
	/// Roomの未読数を取得する
	/// </summary>
	public int GetUnreadCount( string roomId )
	{
		// Returned unchanged when the module is null or the call throws, so 0 also stands for
		// failure, not only for no unread messages.
		int result = 0;
        AndroidJNI.AttachCurrentThread();
        AndroidJNI.PushLocalFrame(0);
        try
        {
            if (s_chatmodule != null)
            {
				// Expects the Java method to return an int.
				result = s_chatmodule.CallStatic<int> ("getUnreadCount", roomId);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("" + e.Message);
        }
        finally
        {
            AndroidJNI.PopLocalFrame(IntPtr.Zero);
            Debug.Log("Bellevo_chatmodule.GetUnreadCount");
        }
		return result;
	}

    public void GetRoomsInfo( string roomId )
	{
		AndroidJNI.AttachCurrentThread();
		AndroidJNI.PushLocalFrame(0);
		try
		{
			if ( s_chatmodule != null )
            {
				// Nothing is read back from the Java side.
				s_chatmodule.CallStatic ("getRoomsInfo", roomId );
			}
		}
		catch (Exception e)
		{
			Debug.LogError ("" + e.Message);
		}
		finally
		{
			AndroidJNI.PopLocalFrame (IntPtr.Zero);
			Debug.Log( "Bellevo_chatmodule.getRoomsInfo" );
		}
	}

	//main entry
	public void GetRoomsInfoAll( string roomId )
	{
		AndroidJNI.AttachCurrentThread();
		AndroidJNI.PushLocalFrame(0);
		try
		{
			if ( s_chatmodule != null )
			{
				// Like getRoomsInfo, nothing is read back.
				s_chatmodule.CallStatic ("getRoomsInfoAll", roomId );
			}
		}
		catch (Exception e)
		{
			Debug.LogError ("" + e.Message);
		}
		finally
		{
			AndroidJNI.PopLocalFrame (IntPtr.Zero);
			Debug.Log( "Bellevo_chatmodule.getRoomsInfoAll" );
		}
	}
}
