/*
 * Plays an arena gacha draw for a schedule ID and fills a single ArenaPlayGachaData with the draw
 * results, bonus rewards, ticket counts, flags and effect type. Besides a successful call, two
 * failure statuses, expired and schedule mismatch, also fall through to the parse, so their
 * response bodies are read too.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	// アリーナガチャプレイ
	// POST "/user/play_arena_gacha"
	public class MessagePlayArenaGacha : MessageBase
	{
		private int						m_gachaId;						//ガチャID
		private int						m_isMoreThanOnce;				//1回ガチャか10回ガチャか

		public ArenaPlayGachaData		m_playGachaResult;				//ガチャ結果


		public MessagePlayArenaGacha( MessageCallback.Callback callback, MessageCallback.CallbackError callbackErrorDialog,  int gacha_id, int is_more_than_once )
			: base( ProtocolDef.URL_ARENA_GACHA_PLAY, callback, callbackErrorDialog)
		{
			m_gachaId				= gacha_id;
			m_isMoreThanOnce		= is_more_than_once;
			// Created once here so the parser can write straight into its fields; it is filled
			// rather than replaced.
			m_playGachaResult		= new ArenaPlayGachaData();
		}


		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url		= UriSSL;
			data	= CreateSendDataDictionary();

			if( null != data )
			{
				data.Add("arena_gacha_schedule_id", m_gachaId);
				data.Add("is_more_than_once", m_isMoreThanOnce);
			}

			return true;
		}


		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				switch ( statusCode )
				{
					case StatusCode.ARENA_GACHA_EXPIRED:
						// 終了しました
						break;

					case StatusCode.ARENA_GACHA_SCHEDULE_ID_NOT_MATCH:
						// データを再取得します。
						break;

					default:
						return false;
				};
			}

			//ガチャ結果取得
			List<object> datas;
			if ( !GetData( data, "gacha_results", out datas ) )
				 return false;

			if ( datas != null )
			{
				// Created only when gacha_results is non-null; a failed element returns false with
				// the list partly filled.
				m_playGachaResult.mGachaResults = new List<GachaResult>();

				for ( int i = 0; i < datas.Count; i++ )
				{
					IDictionary childData = datas[i] as IDictionary;
					GachaResult work;

					if ( false == JsonHelper.FromJson( childData, out work ) )
					{
						return false;
					}

					m_playGachaResult.mGachaResults.Add( work );
				}
			}


			//追加報酬結果取得
			if ( !GetData( data, "arena_gacha_results", out datas ) )
				return false;

			if ( datas != null )
			{
				m_playGachaResult.mGachaAwardList = new List<ArenaGachaResult>();

				for ( int i = 0; i < datas.Count; i++ )
				{
					IDictionary childData = datas[i] as IDictionary;
					ArenaGachaResult work;

					if ( false == JsonHelper.FromJson( childData, out work ) )
					{
						return false;
					}

					m_playGachaResult.mGachaAwardList.Add( work );
				}
			}

			// The remaining scalar fields are all required. The first unreadable one aborts the
			// parse with the results above already stored.
			if ( !GetData( data, "ticket_cost", out m_playGachaResult.mTicketCost ) )				{				return false;				}
			if ( !GetData( data, "ticket_id", out m_playGachaResult.mTicketId ) )					{				return false;				}
			if ( !GetData( data, "ticket_hold_count", out m_playGachaResult.mTicketHoldCount ) )	{				return false;				}
			if ( !GetData( data, "new_flag", out m_playGachaResult.mNewFlag ) )						{				return false;				}
			if ( !GetData( data, "badge_count", out m_playGachaResult.mBadgeCount ) )				{				return false;				}

			if ( !GetData( data, "effect_type", out m_playGachaResult.mEffectType ) )				{				return false;				}

			//フロントエンド用演出爽快
			if ( m_playGachaResult.mEffectType < 0 || m_playGachaResult.mEffectType > 2 )	{	m_playGachaResult.mEffectType = 0;	}
			m_playGachaResult.mEffectType = m_playGachaResult.mEffectType - 1;

			// The schedule ID and quantity are read after the effect adjustment; either one
			// failing still returns false.
			if ( !GetData( data, "arena_gacha_schedule_id", out m_playGachaResult.mGachaScheduleId ) )	{				return false;				}

			if ( !GetData( data, "quantity", out m_playGachaResult.mQuantity ) )						{				return false;				}


			return true;

		}
	};
} // namespace Network
