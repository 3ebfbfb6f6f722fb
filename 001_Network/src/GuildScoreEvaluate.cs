/*
 * Shows the guild cup score breakdown of a match as a table whose rows appear one at a time. The
 * prefab is loaded once into a lazily created singleton. On each enable, Init fills every row's
 * title, result and point text from the point data in MatchSceneData and hides all rows, and
 * Update then reveals one row per interval with a sound. OnClick skips the animation and shows
 * everything at once. IsAllShowEvaluate tells callers when the reveal is finished. Points come
 * from game constants whose keys are picked by indexing the tables below with the match's counts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GuildScoreEvaluate : MonoBehaviour
{
	/// <summary>
	/// Column indices into each line's eText. NUM (3) is the count and matches the default size of
	/// GuildScoreEvaluateLine.eText.
	/// </summary>
	public enum COLUMN
	{
		TITLE = 0,
		RESULT,
		POINT,
		NUM
	}

	/** 行 */
	public enum ROW
	{
		/// <summary>
		/// Row order is both the display order and the index into eEvaluateLine and
		/// MESSAGE_ID_TITLE. NUM (11) is the row count, and reaching it ends the reveal.
		/// </summary>
		PARTICIPANT = 0,
		RESULT,
		SCORE,
		GOAL_DIFFERENCE,
		POSSESSION,
		WIN_STREAK,
		SCORE_CONTINUE,
		SCORELESS,
		LOSE_STREAK_ESCAPE,
		LEVEL_DIFFERENCE,
		TOTAL,
		NUM
	}

	/// <summary>
	/// Resources path that CreateInstance loads the prefab from.
	/// </summary>
	private static readonly string PREFAB_NAME = "Scene/Match/Prefab/GuildScoreEvaluate_New";

	private static int INTERBVAL_RATE;
	
	//===============================================================//
	// define
	//===============================================================//
	public GuildScoreEvaluateLine[]	eEvaluateLine	= new GuildScoreEvaluateLine[(int)ROW.NUM];
	
	/// <summary>
	/// Shared instance set by CreateInstance. It stays null if the prefab cannot be loaded.
	/// </summary>
	private static GuildScoreEvaluate m_instance;
	
	/// <summary>
	/// Seconds between row reveals. OnEnable overwrites it from a game constant, so 1.0 is only the
	/// starting value.
	/// </summary>
	[Range(0.1f, 5.0f)]
	private float m_intervalTime	= 1.0f;
	/// <summary>
	/// Time since the last reveal. It is reset to zero after each reveal, on enable and on click.
	/// </summary>
	private float m_elapsed_time;
	/// <summary>
	/// Index of the next row to reveal, which equals the number of rows already handled. Reaching
	/// ROW.NUM stops the reveal.
	/// </summary>
	private int m_visible_no;
	

	//===============================================================//
	// Singleton
	//===============================================================//
	public static void CreateInstance( Transform parent = null )
	{
		// Runs only once. After the instance exists, later calls do nothing, including applying a
		// new parent.
		if( m_instance == null )
		{
			GameObject go	= Instantiate( Resources.Load( PREFAB_NAME ) ) as GameObject;
			
			// The as cast yields null when the loaded asset is not a GameObject, and in that case
			// nothing is set.
			if( go != null )
			{
				m_instance		= go.GetComponent<GuildScoreEvaluate>();
				go.name			= "GuildScoreEvaluate_New";
				
				if( parent != null )
				{
					// Assigning transform.parent keeps the object's world position.
					go.transform.parent	= parent;
				}
			}
		}
	}
	
	
	public static GuildScoreEvaluate Instance
	{
		get
		{
			// Creates the instance on demand without a parent. A caller that wants it parented
			// must call CreateInstance(parent) before the first use of Instance.
			CreateInstance();
			return m_instance;
		}
	}

	public static bool IsInstance
	{
		// Checks for an instance without creating one, unlike Instance.
		get{ return ( m_instance != null ); }
	}


	//===============================================================//
	// MonoBehaviour methods
	//===============================================================//
	void OnApplicationQuit()
	{
		// Destroys only this component when the application quits.
		Destroy( this );
	}
	
	void OnEnable()
	{
		// Init runs first so every text is filled while the rows are still hidden. The match data
		// must already be in MatchSceneData before the object is enabled.
		Init();
		
		// 非表示にしておく
		if( eEvaluateLine != null )
		{
			for( int i = 0; i < eEvaluateLine.Length; ++i )
			{
				if( eEvaluateLine[i] != null )
				{
					eEvaluateLine[i].gameObject.SetActive( false );
				}
			}
		}
		
		// Every enable restarts the reveal from the first row.
		m_elapsed_time		= 0.0f;
		m_visible_no		= 0;

		// The constant is in hundredths of a second. The default of 100 gives 1.0 s when the key
		// is missing, and a value of 75 gives 0.75 s.
		float now_time		= 100.0f;
		if( DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.ContainsId( "GUILD_CUP_SCORE_LIST_WAIT_TIME" ) == true )
		{
			now_time		= GameConstantDataManager.Get( "GUILD_CUP_SCORE_LIST_WAIT_TIME" ).intValue;
		}
		m_intervalTime		= now_time / 100.0f;
	}
	
	void Update()
	{
		// Time stops accumulating once every row has been handled.
		if( m_visible_no < (int)ROW.NUM )
		{
			m_elapsed_time		+= Time.deltaTime;
			// At most one row is revealed per frame, and time left over past the interval is
			// discarded because the timer resets to zero rather than subtracting.
			if( m_elapsed_time >= m_intervalTime )
			{
				// 行を表示
				if( eEvaluateLine[m_visible_no] != null )
				{
					eEvaluateLine[m_visible_no].gameObject.SetActive( true );
					Sound.Play( Sound.SE.ID_003 );
				}
				
				m_elapsed_time		= 0.0f;
				m_visible_no++;
			}
		}
	}
	
	//===============================================================//
	//  methods
	//===============================================================//
	public void OnClick()
	{
		// Acts only while the reveal is running. Once all rows are shown, a click does nothing and
		// plays no sound.
		if( m_visible_no < (int)ROW.NUM )
		{
			// Loops up to eEvaluateLine.Length while the counter jumps to ROW.NUM. These agree
			// when the array keeps its default size of one line per row.
			for( int i = m_visible_no; i < eEvaluateLine.Length; i++ )
			{
				if( eEvaluateLine[i] != null )
				{
					eEvaluateLine[i].gameObject.SetActive( true );
				}
			}

			m_elapsed_time		= 0.0f;
			// Setting the counter to NUM stops Update and makes IsAllShowEvaluate return true.
			m_visible_no		= (int)ROW.NUM;

			Sound.PlayDecideSE();
		}
	}
	
	/// <summary>
	/// True once every row has been handled, either by Update or by OnClick.
	/// </summary>
	public bool IsAllShowEvaluate()
	{
		return m_visible_no == (int)ROW.NUM;
	}

	/// <summary>
	/// Fills the texts of every line and leaves visibility unchanged. MatchSceneData is read on
	/// each call, so calling again refreshes the values. Each line's eText needs at least three
	/// entries.
	/// </summary>
	public void Init()
	{
		if( eEvaluateLine != null )
		{
			for( int i = 0; i < eEvaluateLine.Length; ++i )
			{
				if( eEvaluateLine[i] != null )
				{
					// テキスト
					if( eEvaluateLine[i].eText[(int)COLUMN.TITLE] != null )
					{
						eEvaluateLine[i].eText[(int)COLUMN.TITLE].text	= get_title( (ROW)i );
					}
					
					// リザルト
					if( eEvaluateLine[i].eText[(int)COLUMN.RESULT] != null )
					{
						eEvaluateLine[i].eText[(int)COLUMN.RESULT].text	= this.get_result_text( (ROW)i );
					}
					
					// 獲得ポイント
					if( eEvaluateLine[i].eText[(int)COLUMN.POINT] != null )
					{
						eEvaluateLine[i].eText[(int)COLUMN.POINT].text	= this.get_result_point( (ROW)i );
					}
				}
			}
		}
	}



	/// <summary>
	/// Title message IDs in ROW order, one per row including TOTAL, indexed by the row value.
	/// </summary>
	private readonly string[]	MESSAGE_ID_TITLE		=
	{
		"MSG_GUILDCUP_T_GAMEENTER", 
		"MSG_GUILDCUP_T_DECISION",
		"MSG_GUILDCUP_T_SCORE",
		"MSG_GUILDCUP_T_SCORECOUNT",
		"MSG_GUILDCUP_T_POSSESSION",
		"MSG_GUILDCUP_T_CONSECUTIVEVICTORIES",
		"MSG_GUILDCUP_T_SERIESSCORE",
		"MSG_GUILDCUP_T_SERIESPOINTLOSTNOT",
		"MSG_GUILDCUP_T_SUCCESSIVEDEFEATSESCAPE",
		"MSG_GUILDCUP_T_LEVELDIFFERENCE",
		"MSG_GUILDCUP_T_TOTAL",
	};

	/// <summary>
	/// The participant row always shows this one fixed text, whatever match_join is.
	/// </summary>
	private readonly string 	MESSAGE_ID_PARTICIPANT	= "MSG_GUILDCUP_T_GAMEENTER02";
	/// <summary>
	/// Indexed by match_result, where 0 is a loss, 1 a draw and 2 a win. GAME_CONSTANTS_RESULT uses
	/// the same order.
	/// </summary>
	private readonly string[]	MESSAGE_ID_RESULT		=
	{
		"MSG_GUILDCUP_T_LOSE", 
		"MSG_COMMON_T_DRAW01",
		"MSG_GUILDCUP_T_WIN",
	};
	private readonly string[]	MESSAGE_ID_SCORE		=
	{
		"MSG_GUILDCUP_T_SCORE2",
	};
	/// <summary>
	/// In each two-entry table, entry 0 is the fixed text used below the threshold and entry 1 is
	/// the text formatted with the value; get_result_text chooses between them.
	/// </summary>
	private readonly string[]	MESSAGE_ID_GOAL_DIFFERENCE	=
	{
		"MSG_GUILDCUP_T_SCORECOUNT3",
		"MSG_GUILDCUP_T_SCORECOUNT2",
	};
	private readonly string[]	MESSAGE_ID_POSSESSION	=
	{
		"MSG_GUILDCUP_T_POSSESSION3",
		"MSG_GUILDCUP_T_POSSESSION2",
	};
	/// <summary>
	/// Three entries: no streak, exactly one win, and a count of two or more.
	/// </summary>
	private readonly string[]	MESSAGE_ID_WIN_STREAK	=
	{
		"MSG_GUILDCUP_T_CONSECUTIVEVICTORIES3",
		"MSG_GUILDCUP_T_CONSECUTIVEVICTORIES4",
		"MSG_GUILDCUP_T_CONSECUTIVEVICTORIES2",
	};
	private readonly string[]	MESSAGE_ID_SCORE_CONTINUE	=
	{
		"MSG_GUILDCUP_T_SERIESSCORE3",
		"MSG_GUILDCUP_T_SERIESSCORE2",
	};
	private readonly string[]	MESSAGE_ID_SCORELESS	=
	{
		"MSG_GUILDCUP_T_SERIESPOINTLOSTNOT3",
		"MSG_GUILDCUP_T_SERIESPOINTLOSTNOT2",
	};
	private readonly string[]	MESSAGE_ID_LOSE_STREAK_ESCAPE	=
	{
		"MSG_GUILDCUP_T_SUCCESSIVEDEFEATSESCAPE2",
		"MSG_GUILDCUP_T_SUCCESSIVEDEFEATSESCAPE3",
	};
	/// <summary>
	/// Three entries: no level difference, a level range, and the capped maximum.
	/// </summary>
	private readonly string[]	MESSAGE_ID_LEVEL_DIFFERENCE	=
	{
		"MSG_GUILDCUP_T_LEVELDIFFERENCE3",
		"MSG_GUILDCUP_T_LEVELDIFFERENCE2",
		"MSG_GUILDCUP_T_LEVELDIFFERENCE4",
	};



	/// <summary>
	/// The index is match_join, 0 or 1.
	/// </summary>
	private readonly string[]	GAME_CONSTANTS_PARTICIPANT	=
	{
		"GUILD_CUP_MATCH_JOIN_0",
		"GUILD_CUP_MATCH_JOIN_1",
	};
	/// <summary>
	/// The GAME_CONSTANTS_* arrays are indexed directly by the match counters in get_result_point.
	/// A counter past the last entry throws IndexOutOfRangeException, so counts must stay within 0
	/// to 2 here and 0 to 10 in the tables that follow.
	/// </summary>
	private readonly string[]	GAME_CONSTANTS_RESULT	=
	{
		"GUILD_CUP_MATCH_RESULT_LOSE",
		"GUILD_CUP_MATCH_RESULT_DRAW",
		"GUILD_CUP_MATCH_RESULT_WIN",
	};
	private readonly string[]	GAME_CONSTANTS_SCORE	=
	{
		"GUILD_CUP_MATCH_SCORE_0",
		"GUILD_CUP_MATCH_SCORE_1",
		"GUILD_CUP_MATCH_SCORE_2",
		"GUILD_CUP_MATCH_SCORE_3",
		"GUILD_CUP_MATCH_SCORE_4",
		"GUILD_CUP_MATCH_SCORE_5",
		"GUILD_CUP_MATCH_SCORE_6",
		"GUILD_CUP_MATCH_SCORE_7",
		"GUILD_CUP_MATCH_SCORE_8",
		"GUILD_CUP_MATCH_SCORE_9",
		"GUILD_CUP_MATCH_SCORE_10",
	};
	private readonly string[]	GAME_CONSTANTS_GOAL_DIFFERENCE	=
	{
		"GUILD_CUP_MATCH_GOAL_DIFF_0",
		"GUILD_CUP_MATCH_GOAL_DIFF_1",
		"GUILD_CUP_MATCH_GOAL_DIFF_2",
		"GUILD_CUP_MATCH_GOAL_DIFF_3",
		"GUILD_CUP_MATCH_GOAL_DIFF_4",
		"GUILD_CUP_MATCH_GOAL_DIFF_5",
		"GUILD_CUP_MATCH_GOAL_DIFF_6",
		"GUILD_CUP_MATCH_GOAL_DIFF_7",
		"GUILD_CUP_MATCH_GOAL_DIFF_8",
		"GUILD_CUP_MATCH_GOAL_DIFF_9",
		"GUILD_CUP_MATCH_GOAL_DIFF_10",
	};
	private readonly string[]	GAME_CONSTANTS_POSSESSION	=
	{
		"GUILD_CUP_MATCH_POSSESSION_0",
		"GUILD_CUP_MATCH_POSSESSION_1",
		"GUILD_CUP_MATCH_POSSESSION_2",
		"GUILD_CUP_MATCH_POSSESSION_3",
		"GUILD_CUP_MATCH_POSSESSION_4",
		"GUILD_CUP_MATCH_POSSESSION_5",
		"GUILD_CUP_MATCH_POSSESSION_6",
		"GUILD_CUP_MATCH_POSSESSION_7",
		"GUILD_CUP_MATCH_POSSESSION_8",
		"GUILD_CUP_MATCH_POSSESSION_9",
		"GUILD_CUP_MATCH_POSSESSION_10",
	};
	private readonly string[]	GAME_CONSTANTS_WIN_STREAK	=
	{
		"GUILD_CUP_MATCH_CONSECUTIVE_VICTORY_0",
		"GUILD_CUP_MATCH_CONSECUTIVE_VICTORY_1",
		"GUILD_CUP_MATCH_CONSECUTIVE_VICTORY_2",
		"GUILD_CUP_MATCH_CONSECUTIVE_VICTORY_3",
		"GUILD_CUP_MATCH_CONSECUTIVE_VICTORY_4",
		"GUILD_CUP_MATCH_CONSECUTIVE_VICTORY_5",
		"GUILD_CUP_MATCH_CONSECUTIVE_VICTORY_6",
		"GUILD_CUP_MATCH_CONSECUTIVE_VICTORY_7",
		"GUILD_CUP_MATCH_CONSECUTIVE_VICTORY_8",
		"GUILD_CUP_MATCH_CONSECUTIVE_VICTORY_9",
		"GUILD_CUP_MATCH_CONSECUTIVE_VICTORY_10",
	};
	private readonly string[]	GAME_CONSTANTS_SCORE_CONTINUE	=
	{
		"GUILD_CUP_MATCH_CONSECUTIVE_SCORE_0",
		"GUILD_CUP_MATCH_CONSECUTIVE_SCORE_1",
		"GUILD_CUP_MATCH_CONSECUTIVE_SCORE_2",
		"GUILD_CUP_MATCH_CONSECUTIVE_SCORE_3",
		"GUILD_CUP_MATCH_CONSECUTIVE_SCORE_4",
		"GUILD_CUP_MATCH_CONSECUTIVE_SCORE_5",
		"GUILD_CUP_MATCH_CONSECUTIVE_SCORE_6",
		"GUILD_CUP_MATCH_CONSECUTIVE_SCORE_7",
		"GUILD_CUP_MATCH_CONSECUTIVE_SCORE_8",
		"GUILD_CUP_MATCH_CONSECUTIVE_SCORE_9",
		"GUILD_CUP_MATCH_CONSECUTIVE_SCORE_10",
	};
	private readonly string[]	GAME_CONSTANTS_SCORELESS	=
	{
		"GUILD_CUP_MATCH_CONSECUTIVE_SCORELESS_0",
		"GUILD_CUP_MATCH_CONSECUTIVE_SCORELESS_1",
		"GUILD_CUP_MATCH_CONSECUTIVE_SCORELESS_2",
		"GUILD_CUP_MATCH_CONSECUTIVE_SCORELESS_3",
		"GUILD_CUP_MATCH_CONSECUTIVE_SCORELESS_4",
		"GUILD_CUP_MATCH_CONSECUTIVE_SCORELESS_5",
		"GUILD_CUP_MATCH_CONSECUTIVE_SCORELESS_6",
		"GUILD_CUP_MATCH_CONSECUTIVE_SCORELESS_7",
		"GUILD_CUP_MATCH_CONSECUTIVE_SCORELESS_8",
		"GUILD_CUP_MATCH_CONSECUTIVE_SCORELESS_9",
		"GUILD_CUP_MATCH_CONSECUTIVE_SCORELESS_10",
	};
	/// <summary>
	/// This table has indices 0 to 10, the same as the other streak tables.
	/// </summary>
	private readonly string[]	GAME_CONSTANTS_LOSE_STREAK_ESCAPE	=
	{
		"GUILD_CUP_MATCH_CONSECUTIVE_DEFEATS_0",
		"GUILD_CUP_MATCH_CONSECUTIVE_DEFEATS_1",
		"GUILD_CUP_MATCH_CONSECUTIVE_DEFEATS_2",
		"GUILD_CUP_MATCH_CONSECUTIVE_DEFEATS_3",
		"GUILD_CUP_MATCH_CONSECUTIVE_DEFEATS_4",
		"GUILD_CUP_MATCH_CONSECUTIVE_DEFEATS_5",
		"GUILD_CUP_MATCH_CONSECUTIVE_DEFEATS_6",
		"GUILD_CUP_MATCH_CONSECUTIVE_DEFEATS_7",
		"GUILD_CUP_MATCH_CONSECUTIVE_DEFEATS_8",
		"GUILD_CUP_MATCH_CONSECUTIVE_DEFEATS_9",
		"GUILD_CUP_MATCH_CONSECUTIVE_DEFEATS_10",
	};
	/// <summary>
	/// The first index is match_result (lose, draw, win) and the second is match_level_diff from 0
	/// to 5. The same level gap can therefore score differently depending on the outcome.
	/// </summary>
	private readonly string[][]	GAME_CONSTANTS_LEVEL_DIFFERENCE	=
	{
		new string[]
		{
			"GUILD_CUP_MATCH_LEVEL_DIFF_LOSE_0",
			"GUILD_CUP_MATCH_LEVEL_DIFF_LOSE_1",
			"GUILD_CUP_MATCH_LEVEL_DIFF_LOSE_2",
			"GUILD_CUP_MATCH_LEVEL_DIFF_LOSE_3",
			"GUILD_CUP_MATCH_LEVEL_DIFF_LOSE_4",
			"GUILD_CUP_MATCH_LEVEL_DIFF_LOSE_5",
		},
		new string[]
		{
			"GUILD_CUP_MATCH_LEVEL_DIFF_DRAW_0",
			"GUILD_CUP_MATCH_LEVEL_DIFF_DRAW_1",
			"GUILD_CUP_MATCH_LEVEL_DIFF_DRAW_2",
			"GUILD_CUP_MATCH_LEVEL_DIFF_DRAW_3",
			"GUILD_CUP_MATCH_LEVEL_DIFF_DRAW_4",
			"GUILD_CUP_MATCH_LEVEL_DIFF_DRAW_5",
		},
		new string[]
		{
			"GUILD_CUP_MATCH_LEVEL_DIFF_WIN_0",
			"GUILD_CUP_MATCH_LEVEL_DIFF_WIN_1",
			"GUILD_CUP_MATCH_LEVEL_DIFF_WIN_2",
			"GUILD_CUP_MATCH_LEVEL_DIFF_WIN_3",
			"GUILD_CUP_MATCH_LEVEL_DIFF_WIN_4",
			"GUILD_CUP_MATCH_LEVEL_DIFF_WIN_5",
		},
	};

	private string get_title( ROW row )
	{
		// Casts the row to an index, so this array must stay aligned with ROW.
		return TextDataManager.Change( MESSAGE_ID_TITLE[(int)row] );
	}
	
	private string get_result_text( ROW row )
	{
		// Rows without a case here, namely TOTAL, return empty text.
		string text = string.Empty;

		switch( row )
		{
			case ROW.PARTICIPANT:
					text	= TextDataManager.Change( MESSAGE_ID_PARTICIPANT );
				break;
			case ROW.RESULT:
					text	= TextDataManager.Change( MESSAGE_ID_RESULT[ (int)MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_result ] );
				break;
			case ROW.SCORE:
					text	= TextDataManager.Change( MESSAGE_ID_SCORE[0] ).Fmt( MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_score  );
				break;
			case ROW.GOAL_DIFFERENCE:
					if( MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_goal_diff  < 1 )
					{
						text	= TextDataManager.Change( MESSAGE_ID_GOAL_DIFFERENCE[0] );
					}
					else
					{
						text	= TextDataManager.Change( MESSAGE_ID_GOAL_DIFFERENCE[1] ).Fmt( MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_goal_diff  );
					}
				break;
			case ROW.POSSESSION:
					if( MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_possession  < 1 )
					{
						text	= TextDataManager.Change( MESSAGE_ID_POSSESSION[0] );
					}
					else
					{
						// Possession is stored in tens, so a stored 6 is shown as 60.
						int possession	= MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_possession * 10;
						text	= TextDataManager.Change( MESSAGE_ID_POSSESSION[1] ).Fmt( possession );
					}
				break;
			case ROW.WIN_STREAK:
					if( MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_consecutive_victory  < 1 )
					{
						text	= TextDataManager.Change( MESSAGE_ID_WIN_STREAK[0] );
					}
					else if( MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_consecutive_victory  == 1 )
					{
						text	= TextDataManager.Change( MESSAGE_ID_WIN_STREAK[1] );
					}
					else
					{
						text	= TextDataManager.Change( MESSAGE_ID_WIN_STREAK[2] ).Fmt( MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_consecutive_victory  );
					}
				break;
			case ROW.SCORE_CONTINUE:
					// A count below 2 shows the fixed text, so a single scoring match is not shown
					// as a streak. The point lookup still uses the raw count as its index.
					if( MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_consecutive_score  < 2 )
					{
						text	= TextDataManager.Change( MESSAGE_ID_SCORE_CONTINUE[0] );
					}
					else
					{
						text	= TextDataManager.Change( MESSAGE_ID_SCORE_CONTINUE[1] ).Fmt( MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_consecutive_score  );
					}
				break;
			case ROW.SCORELESS:
					if( MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_consecutive_scoreless  < 2 )
					{
						text	= TextDataManager.Change( MESSAGE_ID_SCORELESS[0] );
					}
					else
					{
						text	= TextDataManager.Change( MESSAGE_ID_SCORELESS[1] ).Fmt( MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_consecutive_scoreless  );
					}
				break;
			case ROW.LOSE_STREAK_ESCAPE:
					// Any count of 1 or more uses the formatted message.
					if( MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_consecutive_defeats  < 1 )
					{
						text	= TextDataManager.Change( MESSAGE_ID_LOSE_STREAK_ESCAPE[0] );
					}
					else
					{
						text	= TextDataManager.Change( MESSAGE_ID_LOSE_STREAK_ESCAPE[1] ).Fmt( MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_consecutive_defeats  );
					}
				break;
			case ROW.LEVEL_DIFFERENCE:
					int unit	= GameConstantDataManager.GetConstantData( "GUILD_CUP_MATCH_LEVEL_DIFF_UNIT" ).intValue;		// レベル差の単位
					int max		= GameConstantDataManager.GetConstantData( "GUILD_CUP_MATCH_LEVEL_DIFF_MAX" ).intValue;			// レベル差の上限値
					// For example, a unit of 5 and a maximum of 20 give max_no 4, and a maximum of
					// 22 gives ceil(4.4) = 5.
					int max_no	= (int)Mathf.Ceil( (float)max / (float)unit );
					int now		= MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_level_diff;
					// Zero or a negative difference shows the fixed text.
					if( now <= 0 )
					{
						text	= TextDataManager.Change( MESSAGE_ID_LEVEL_DIFFERENCE[0] );
					}
					else if( now >= max_no )
					{
						// At or beyond the last bucket, only the maximum itself is shown, for
						// example 20.
						text	= TextDataManager.Change( MESSAGE_ID_LEVEL_DIFFERENCE[2] ).Fmt( max );
					}
					else
					{
						// Bucket now covers (now-1)*unit+1 through now*unit. For example, a unit
						// of 5 and now 2 give 6 to 10.
						int now_max		= now * unit;
						int now_min		= (now-1) * unit + 1;
						text	= TextDataManager.Change( MESSAGE_ID_LEVEL_DIFFERENCE[1] ).Fmt( now_min, now_max );
					}
				break;
			case ROW.TOTAL:
				break;
		}

		return text;
	}

	private string get_result_point( ROW row )
	{
		// Every row has a case, so point is always replaced.
		int point	= 0;
		switch( row )
		{
			case ROW.PARTICIPANT:
					// match_join selects key 0 or 1, and any other value throws.
					point	= GameConstantDataManager.Get( this.GAME_CONSTANTS_PARTICIPANT[ MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_join ] ).intValue;
				break;
			case ROW.RESULT:
					point	= GameConstantDataManager.Get( this.GAME_CONSTANTS_RESULT[ MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_result ] ).intValue;
				break;
			case ROW.SCORE:
					point	= GameConstantDataManager.Get( this.GAME_CONSTANTS_SCORE[ MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_score ] ).intValue;
				break;
			case ROW.GOAL_DIFFERENCE:
					point	= GameConstantDataManager.Get( this.GAME_CONSTANTS_GOAL_DIFFERENCE[ MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_goal_diff ] ).intValue;
				break;
			case ROW.POSSESSION:
					point	= GameConstantDataManager.Get( this.GAME_CONSTANTS_POSSESSION[ MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_possession ] ).intValue;
				break;
			case ROW.WIN_STREAK:
					point	= GameConstantDataManager.Get( this.GAME_CONSTANTS_WIN_STREAK[ MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_consecutive_victory ] ).intValue;
				break;
			case ROW.SCORE_CONTINUE:
					point	= GameConstantDataManager.Get( this.GAME_CONSTANTS_SCORE_CONTINUE[ MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_consecutive_score ] ).intValue;
				break;
			case ROW.SCORELESS:
					point	= GameConstantDataManager.Get( this.GAME_CONSTANTS_SCORELESS[ MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_consecutive_scoreless ] ).intValue;
				break;
			case ROW.LOSE_STREAK_ESCAPE:
					point	= GameConstantDataManager.Get( this.GAME_CONSTANTS_LOSE_STREAK_ESCAPE[ MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_consecutive_defeats ] ).intValue;
				break;
			case ROW.LEVEL_DIFFERENCE:
					point	= GameConstantDataManager.Get( this.GAME_CONSTANTS_LEVEL_DIFFERENCE[ MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_result ][ MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_level_diff ] ).intValue;
				break;
			case ROW.TOTAL:
					// The total re-reads all ten constants and adds them, rather than reusing the
					// values shown in the rows above. Changing any row's lookup means changing the
					// matching term here as well.
					point	= GameConstantDataManager.Get( this.GAME_CONSTANTS_PARTICIPANT[ MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_join ] ).intValue + 
							  GameConstantDataManager.Get( this.GAME_CONSTANTS_RESULT[ MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_result ] ).intValue + 
							  GameConstantDataManager.Get( this.GAME_CONSTANTS_SCORE[ MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_score ] ).intValue +
							  GameConstantDataManager.Get( this.GAME_CONSTANTS_GOAL_DIFFERENCE[ MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_goal_diff ] ).intValue +
							  GameConstantDataManager.Get( this.GAME_CONSTANTS_POSSESSION[ MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_possession ] ).intValue +
							  GameConstantDataManager.Get( this.GAME_CONSTANTS_WIN_STREAK[ MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_consecutive_victory ] ).intValue +
							  GameConstantDataManager.Get( this.GAME_CONSTANTS_SCORE_CONTINUE[ MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_consecutive_score ] ).intValue +
							  GameConstantDataManager.Get( this.GAME_CONSTANTS_SCORELESS[ MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_consecutive_scoreless ] ).intValue +
							  GameConstantDataManager.Get( this.GAME_CONSTANTS_LOSE_STREAK_ESCAPE[ MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_consecutive_defeats ] ).intValue +
							  GameConstantDataManager.Get( this.GAME_CONSTANTS_LEVEL_DIFFERENCE[ MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_result ][ MatchSceneData.GetInstance().mGuildCupResultGetPoint.match_level_diff ] ).intValue;
				break;
		}

		// The point is formatted into a common message for every row, including TOTAL.
		return TextDataManager.Change( "MSG_GUILD_T_GUILDCUPPOINT" ).Fmt( point );
	}
}
