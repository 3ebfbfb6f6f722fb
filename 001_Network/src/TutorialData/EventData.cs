/*
 * Keeps tutorial progress and one-off guide completion as bitfields of uint words, indexed by the
 * ordinals and label positions in Define, and syncs them with the server. Event flags are read and
 * written by name, enum or index. SendUserSaveData reports only the highest set flag as a
 * tutorial_status id, and ReceiveUserSaveData rebuilds the bits from such an id by setting every
 * flag up to it. Guide flags travel as a single Int64 game_status packed from the words. Both
 * sends go through MessageSaveUser and share one stored callback and the send-state booleans that
 * IsEndSendUserSaveData reads.
 */
using System;
using DataBase;
using TutorialData;

namespace TutorialData
{
	[Serializable]
	public class EventData
	{
		[NonSerialized]
		private static int BITFIELD_SIZE;

		/// <summary>
		/// These public arrays are the serialized state: flag n is bit n % 32 of word n / 32. The
		/// properties below replace them wholesale.
		/// </summary>
		public uint[] m_EventFlag;
		public uint[] m_FirstFlag;

		[NonSerialized]
		private bool m_is_message_success = false;
		[NonSerialized]
		private bool m_is_message_send_now = false;

		[NonSerialized]
		private Callback m_callback;

		/// <summary>
		/// Sizes each array as All / 32 + 1 words (71 event flags give 3 words, 15 guide flags give
		/// 1 word), then clears every bit.
		/// </summary>
		public EventData()
		{
			// イベント用フラグ
			int    size = sizeof(uint)*8;	// サイズ指定
			var    num  = ( (int)Define.EventFlag.All / size ) + 1;
			
			// ファーストプレイチュートリアル用
			int    size1 = sizeof(uint)*8;	// サイズ指定
			var    num1  = ( (int)Define.FirstFlag.All / size1 ) + 1;
			
			// 初期化
			m_EventFlag = new uint[num];
			m_FirstFlag = new uint[num1];


			ResetAllData();
		}

		public uint[] mEventFlag
		{
			get
			{
				return m_EventFlag;
			}
			set
			{
				m_EventFlag = value;
			}
		}

		public uint[] mFirstFlag
		{
			get
			{
				return m_FirstFlag;
			}
			set
			{
				m_FirstFlag = value;
			}
		}

		//	全てのデータをリセット
		public void ResetAllData()
		{
			EventFlagResetAll();
			FirstFlagResetAll();
		}

		//	全てのフラグをリセット
		public void EventFlagResetAll()
		{
			for ( int no=0; no<m_EventFlag.Length; ++no)
			{
				m_EventFlag[no] = 0;
			}
		}

		//	全てのフラグをセットする
		public void EventFlagSetAll()
		{
			for ( int no=0; no<m_EventFlag.Length; ++no)
			{
				m_EventFlag[no] = UInt32.MaxValue;
			}
		}

		// FlagLabel配列の順番から、ビットフィールドの配列位置を取得
		private int GetEventFlagOffset(string str)
		{
			// A name counts only when TutorialsDataManager knows it and it also appears in
			// EventFlagLabel. The returned index is the bit number; -1 makes callers return false
			// or do nothing.
			if(TutorialsDataManager.GetIdFromName(str) != -1)
			{
				for ( int i=0; i<Define.EventFlagLabel.Length; ++i )
				{
					if( Define.EventFlagLabel[i] == str )
					{
						return i;
					}
				}
			}

			return -1;
		}

		//	フラグを持っているかどうか判定
		public bool GetEventFlag(string keystr)
		{
			int no = GetEventFlagOffset(keystr);
			
			if( no != -1 ) 
			{
				return GetEventFlag(no);
			}

			return false;
		}

		//	フラグを持っているかどうか判定
		public bool GetEventFlag( Define.EventFlag _flag)
		{
			return GetEventFlag((int)_flag);
		}

		//	フラグを持っているかどうか判定
		public bool GetEventFlag(int _no)
		{
			// Indexes outside 0 to All - 1 read as unset instead of throwing. For example, index
			// 34 sits in word 1 at bit 2.
			if ( _no < 0 || _no >= (int)Define.EventFlag.All )
			{
				return false;
			}

			int array_no = _no / (sizeof(uint)*8);	// フラグが格納されている配列の位置 
			int bit_no   = _no % (sizeof(uint)*8);	// どのビットかの指定

			bool ret = ( ( ( m_EventFlag[array_no] >> bit_no ) & 1 ) == 1 ) && (true);
			return ret;
		}

		//	フラグをセットする
		public void SetEventFlag(string keystr)
		{
			int no = GetEventFlagOffset(keystr);
			
			if( no != -1 )
			{
				SetEventFlag(no);
				return;
			}

			return;
		}

		//	フラグをセットする
		public void SetEventFlag( Define.EventFlag _flag )
		{
			SetEventFlag((int)_flag);
		}

		//	フラグをセットする
		public void SetEventFlag(int _no)
		{
			if ( _no < 0 || _no >= (int)Define.EventFlag.All )
			{
				return;
			}

			int array_no = _no / (sizeof(uint)*8);	// フラグが格納されている配列の位置 
			int bit_no   = _no % (sizeof(uint)*8);	// どのビットかの指定

			// Sets only this bit; earlier flags stay as they are, and nothing is saved or sent.
			m_EventFlag[array_no] |= 1U << bit_no;
		}

		//	フラグをリセット
		public void ResetEventFlag(string keystr)
		{
			int no = GetEventFlagOffset(keystr);
			
			if( no != -1 )
			{
				ResetEventFlag(no);
				return;
			}
			
			return;
		}
		
		//	フラグをリセットする
		public void ResetEventFlag(Define.EventFlag _flag )
		{
			ResetEventFlag((int)_flag);
		}

		//	フラグをリセットする
		public void ResetEventFlag(int _no)
		{
			if ( _no < 0 || _no >= (int)Define.EventFlag.All )
			{
				return;
			}
			
			int array_no = _no / (sizeof(uint)*8);	// フラグが格納されている配列の位置 
			int bit_no   = _no % (sizeof(uint)*8);	// どのビットかの指定

			m_EventFlag[array_no] &= ~(1U << bit_no);
		}

		//	送信するイベントIDを取得

		public int GetSendEventId()
		{
			// Finds the highest set index by scanning all of them and keeping the last hit. With
			// no bit set, it falls back to index 0, the START label. The result is the manager's
			// id for that label, or -1 if the manager does not know it. For example, with bits 0
			// to 8 set, index 8 gives TUTORIAL_STATUS_MATCH_1_END.
			int ret = 0;
			for ( int no = 0 ; no < (int)Define.EventFlag.All; ++no)
			{
				if( GetEventFlag( no ) )
				{
					ret = no;
				}
			}

			string str = Define.EventFlagLabel[ret];
			int id = 0;
			id = TutorialsDataManager.GetIdFromName(str);

			return id;
		}

		//	進行状況の通知
		public bool SendUserSaveData(Callback _callback = null)
		{
			// The callback is stored before the id check, so it stays set even when nothing is
			// sent and false is returned.
			m_callback = _callback;

			int id = GetSendEventId();

			if ( id != -1 )
			{
				UserData userData = GameStateManager.mUserData.mValue;
				userData.tutorial_status = id;

				m_is_message_send_now = true;
				m_is_message_success  = false;

				var msg = new Network.MessageSaveUser( CallbackMessageSaveUser, userData.tutorial_status, null );
				msg.Send();

				return true;
			}

			return false;
		}

		private bool CallbackMessageSaveUser( Network.MessageBase message )
		{
			var ret = (Network.MessageSaveUser)message;

			// The user callback runs before the send flags change, so inside it
			// IsEndSendUserSaveData still reports the send as pending.
			if( m_callback != null)
			{
				m_callback( message );
			}

			// Both flags are updated whether or not the message failed; only the return value
			// reflects isFailed.
			m_is_message_send_now = false;
			m_is_message_success  = true;

			if( ret.isFailed == false)
			{
				return true;
			}

			return false;
		}

		public bool IsEndSendUserSaveData()
		{
			// While a send is outstanding, m_is_message_success is still false, so this returns
			// false until CallbackMessageSaveUser clears the pending flag.
			if( m_is_message_send_now == false )
			{
				return true;
			}
			
			return m_is_message_success;
		}

		//	親フラグを取得する
		public void ReceiveUserSaveData(int id)
		{
			// Every event bit is cleared first, so id 0, an unknown id, or a parameter_name
			// missing from EventFlagLabel leaves no flag set.
			EventFlagResetAll();

			if ( id == 0 ) return;

			int no = -1;
			var data = TutorialsDataManager.Get(id);
			if (data != null)
			{
				no = GetEventFlagOffset( data.parameter_name );
			}

			if ( no != -1 )
			{
				// Progress is cumulative: every flag up to and including the found index is set.
				// For example, a name at index 3 (TUTORIAL_STATUS_SIGN_UP) sets bits 0 to 3.
				for ( int i = 0; i <= no ; ++i)
				{
					SetEventFlag(i);
				}
			}
		}

		public void FirstFlagResetAll()
		{
			for ( int no=0; no<m_FirstFlag.Length; ++no)
			{
				m_FirstFlag[no] = 0;
			}
		}
		
		//	全てのフラグをセットする
		public void FirstFlagSetAll()
		{
			for ( int no=0; no<m_FirstFlag.Length; ++no)
			{
				m_FirstFlag[no] = UInt32.MaxValue;
			}
		}

		// FlagLabel配列の順番から、ビットフィールドの配列位置を取得
		public int GetFirstFlagOffset(string str)
		{
			// Unlike GetEventFlagOffset, this needs no TutorialsDataManager entry; only
			// FirstFlagLabel is searched.
			for ( int i=0; i<Define.FirstFlagLabel.Length; ++i )
			{
				if( Define.FirstFlagLabel[i] == str )
				{
					return i;
				}
			}
			return -1;
		}

		//	フラグを持っているかどうか判定
		public bool GetFirstFlag(string keystr)
		{
			int no = GetFirstFlagOffset(keystr);
			
			if( no != -1 ) 
			{
				return GetFirstFlag(no);
			}
			
			return false;
		}

		//	フラグを持っているかどうか判定
		public bool GetFirstFlag(int _no)
		{
			if ( _no < 0 || _no >= (int)Define.FirstFlag.All )
			{
				return false;
			}
			
			int array_no = _no / (sizeof(uint)*8);	// フラグが格納されている配列の位置 
			int bit_no   = _no % (sizeof(uint)*8);	// どのビットかの指定
			
			bool ret = ( ( ( m_FirstFlag[array_no] >> bit_no ) & 1 ) == 1 ) && (true);
			return ret;
		}

		//	フラグをセットする
		public void SetFirstFlag(string keystr)
		{
			int no = GetFirstFlagOffset(keystr);
			
			if( no != -1 )
			{
				SetFirstFlag(no);
				return;
			}
			
			return;
		}

		//	フラグをセットする
		public void SetFirstFlag(int _no)
		{
			if ( _no < 0 || _no >= (int)Define.FirstFlag.All )
			{
				return;
			}
			
			int array_no = _no / (sizeof(uint)*8);	// フラグが格納されている配列の位置 
			int bit_no   = _no % (sizeof(uint)*8);	// どのビットかの指定
			
			// After the bit is set, the save data is written locally and the packed guide flags
			// are sent, so each call costs a save and a network message. SetFirstFlagNoSave only
			// changes the bit.
			m_FirstFlag[array_no] |= 1U << bit_no;
			
			SaveDataManager.Save();

			SendFirstFlagData();
		}

		public void SendFirstFlagData()
		{
			// 3つのUInt32を64に
			Int64 send_data = 0;

			// 長さが3以上あったらスキップで
			if( m_FirstFlag.Length >= 3 )
			{
				return;
			}

			// Word i fills bits 32*i to 32*i+31 of the result, so with the single word the
			// constructor makes, game_status equals word 0. Three or more words cannot fit in 64
			// bits, which is why that case returned above without sending.
			int shift_num = 0;
			for( int i=0; i<m_FirstFlag.Length; ++i )
			{
				UInt64 now = m_FirstFlag[i];
				Int64 t = (Int64)(now<<shift_num);
				send_data |= t;
				
				//32Bitシフト
				shift_num += 32;
			}

			UserData userData = GameStateManager.mUserData.mValue;
			userData.game_status = send_data;

			m_is_message_send_now = true;
			m_is_message_success  = false;

			// This shares the send-state flags and stored callback with SendUserSaveData, so a
			// callback left from an earlier call also runs for this reply.
			var msg = new Network.MessageSaveUser( CallbackMessageSaveUser, null, userData.game_status );
			msg.Send();
		}

		public void ReceiveFirstFlagData( Int64 data )
		{
			int shift_num = 0;
			for( int i=0; i<m_FirstFlag.Length; ++i )
			{
				// Reverses SendFirstFlagData by shifting word i's slice down and masking it to 32
				// bits; the mask also drops sign bits brought in by the arithmetic shift. For
				// example, data 5 sets bits 0 and 2 (COMMENT_000 and COMMENT_002). Nothing is
				// saved or sent.
				UInt32 now = (UInt32)(data>>shift_num&UInt32.MaxValue);
				m_FirstFlag[i] = now;

				//32Bitシフト
				shift_num += 32;
			}
		}

		//	フラグをセットする
		public void SetFirstFlagNoSave(string keystr)
		{
			int no = GetFirstFlagOffset(keystr);
			
			if( no != -1 )
			{
				SetFirstFlagNoSave(no);
				return;
			}
			
			return;
		}
		
		//	フラグをセットする
		public void SetFirstFlagNoSave(int _no)
		{
			if ( _no < 0 || _no >= (int)Define.FirstFlag.All )
			{
				return;
			}
			
			int array_no = _no / (sizeof(uint)*8);	// フラグが格納されている配列の位置 
			int bit_no   = _no % (sizeof(uint)*8);	// どのビットかの指定
			
			m_FirstFlag[array_no] |= 1U << bit_no;
		}

		//	フラグをリセット
		public void ResetFirstFlag(string keystr)
		{
			int no = GetFirstFlagOffset(keystr);
			
			if( no != -1 )
			{
				ResetFirstFlag(no);
				return;
			}
			
			return;
		}
		
		//	フラグをリセットする
		public void ResetFirstFlag(int _no)
		{
			if ( _no < 0 || _no >= (int)Define.FirstFlag.All )
			{
				return;
			}
			
			int array_no = _no / (sizeof(uint)*8);	// フラグが格納されている配列の位置 
			int bit_no   = _no % (sizeof(uint)*8);	// どのビットかの指定
			
			m_FirstFlag[array_no] &= ~(1U << bit_no);
		}

		/// <summary>
		/// Clears the callback shared by both send paths, so a later reply does not invoke it.
		/// </summary>
		public void ResetCallBack()
		{
			m_callback = null;
		}

		public void SetCallback(Callback _callback= null)
		{
			m_callback = _callback;
		}

		public delegate void Callback( Network.MessageBase msg );
	}
}
