/*
 * Keeps union cup state across scene changes. A lazily created singleton component owns a
 * Messanger, and static fields take a snapshot of match data in GoToMatch so that the match scene
 * can read it after the switch. Entering the cup from the menu first checks master data versions,
 * then waits in a coroutine for any master update, and only then fetches cup info. The cup info
 * response picks one outcome: load the reward scene, open the top menu, or show a dialog. Enabling
 * the object loads three data managers when they are empty, and SetActive(false) resets them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Network;
using UnionCup;

public class UnionCupDataManager : MonoBehaviour
{
	/// <summary>
	/// Keys for level-gap buckets 0 to 5, indexed by GetWinLvBonus; any larger bucket is clamped to
	/// the last key.
	/// </summary>
	private static readonly string[]	GAME_CONSTANTS_LEVEL_DIFFERENCE =
	{
		"GUILD_CUP_MATCH_LEVEL_DIFF_WIN_0",
		"GUILD_CUP_MATCH_LEVEL_DIFF_WIN_1",
		"GUILD_CUP_MATCH_LEVEL_DIFF_WIN_2",
		"GUILD_CUP_MATCH_LEVEL_DIFF_WIN_3",
		"GUILD_CUP_MATCH_LEVEL_DIFF_WIN_4",
		"GUILD_CUP_MATCH_LEVEL_DIFF_WIN_5",
	};

	public delegate void CallBackSceneChange();

	/// <summary>
	/// Assigned in Awake rather than in GetInstance, and cleared in OnDestroy only while it still
	/// points to the component being destroyed.
	/// </summary>
	static UnionCupDataManager		s_instance = null;
	UnionCup.Messanger				m_essanger;
	public Messanger mMessanger { get { return m_essanger; } private set { m_essanger = value; } }

	// マッチ制御用変数
	static bool						m_goToMatch = false;
	static SceneChanger.SceneName	m_unionCupTopMenuFromScene = SceneChanger.SceneName.TOP;
	public static bool mGoToMatch { get { return m_goToMatch; } set { m_goToMatch = value; } }
	public static SceneChanger.SceneName mUnionCupTopMenuFromScene { get { return m_unionCupTopMenuFromScene; } set { m_unionCupTopMenuFromScene = value; } }
	static bool						m_finishMatch = false;
	public static bool mFinishMatch { get { return m_finishMatch; } set { m_finishMatch = value; } }

	// マッチデータ
	static Opponent					m_opponent;
	public static Opponent mOpponent { get { return m_opponent; } private set { m_opponent = value; } }
	
	static FieldGuildUniformItems	m_opponentFieldGuildUniformItems;
	static KeeperGuildUniformItems	m_opponentKeeperGuildUniformItems;
	public static FieldGuildUniformItems mOpponentFieldGuildUniformItems { get { return m_opponentFieldGuildUniformItems; } set { m_opponentFieldGuildUniformItems = value; } }
	public static KeeperGuildUniformItems mOpponentKeeperGuildUniformItems { get { return m_opponentKeeperGuildUniformItems; } set { m_opponentKeeperGuildUniformItems = value; } }

	static FieldGuildUniformItems	m_fieldGuildUniformItems;
	static KeeperGuildUniformItems	m_keeperGuildUniformItems;
	public static FieldGuildUniformItems mFieldGuildUniformItems { get { return m_fieldGuildUniformItems; } set { m_fieldGuildUniformItems = value; } }
	public static KeeperGuildUniformItems mKeeperGuildUniformItems { get { return m_keeperGuildUniformItems; } set { m_keeperGuildUniformItems = value; } }

	/// <summary>
	/// Null until GoToMatch runs; GoToMatch stores 0 for the own value when there is no user
	/// result.
	/// </summary>
	static int?						m_weekMaxPoint = null;
	static int?						m_opponentWeekMaxPoint = null;
	public static int? mWeekMaxPoint { get { return m_weekMaxPoint; } private set { m_weekMaxPoint = value; } }
	public static int? mOpponentWeekMaxPoint { get { return m_opponentWeekMaxPoint; } private set { m_opponentWeekMaxPoint = value; } }

	static int?						m_guildRanking = null;
	static int?						m_opponentGuildRanking = null;
	public static int? mGuildRanking { get { return m_guildRanking; } private set { m_guildRanking = value; } }
	public static int? mOpponentGuildRanking { get { return m_opponentGuildRanking; } private set { m_opponentGuildRanking = value; } }

	/// <summary>
	/// Stays -1 until GetGuildCupDay or GoToMatch assigns it.
	/// </summary>
	static int						m_guildCupDay = -1;
	public static int mGuildCupDay { get { return m_guildCupDay; } private set { m_guildCupDay = value; } }
	
	static int						m_matchCount = -1;
	public static int mMatchCount { get { return m_matchCount; } private set { m_matchCount = value; } }

	static GuildCupSchedulesData	m_schedule;
	public static GuildCupSchedulesData mSchedule { get { return m_schedule; } private set { m_schedule = value; } }

	static string	m_transactionKey;
	public static string mTransactionKey { get { return m_transactionKey; } private set { m_transactionKey = value; } }

	//----------------------------------------------------------------------

	public static UnionCupDataManager GetInstance()
	{
		// Unity runs Awake inside AddComponent on an active object, so s_instance is already set
		// when this returns.
		if( s_instance == null )
		{
			GameObject instanceObject = new GameObject();
			UnionCupDataManager instanceScript = instanceObject.AddComponent<UnionCupDataManager>();
			instanceObject.name = instanceScript.GetType().Name;
			CommonObject.Instance.Attach(instanceObject);
		}
		return s_instance;
	}

	public static bool HasInstance()
	{
		// Reports whether an instance exists without creating one the way GetInstance does.
		return ( s_instance != null ) && ( true );
	}

	private void Awake()
	{
		s_instance = this;
		// Each Awake creates a fresh Messanger, so a new instance starts with no cached cup
		// responses.
		mMessanger = new Messanger();
	}

	void OnApplicationQuit()
	{
		//アプリケーション終了時に破棄する
		Destroy( this );
	}

	void OnDestroy()
	{
		//破棄できるタイミングで処理されているなら、静的変数をクリアする
		if( s_instance == this )
		{
			// The check stops the destruction of an older component from clearing a newer
			// instance.
			s_instance = null;
		}
	}

	void OnEnable()
	{
		// Each manager loads only when its Count is 0, so enabling the object again does not
		// reload data that is already present.
		if( MaxFootballerDataManager.Count == 0 )
		{
			MaxFootballerDataManager.Instance.Load();
		}
		if( GuildCupPraiseTextsDataManager.Count == 0 )
		{
			GuildCupPraiseTextsDataManager.Instance.Load();
		}
		if( NickNameDataManager.Count == 0 )
		{
			NickNameDataManager.Instance.Load();
		}
	}

	public void SetActive( bool active )
	{
		gameObject.SetActive( active );
		if( !active )
		{
			// Only managers that already have an instance are reset, so disabling the object
			// creates none.
			if( NickNameDataManager.IsExistInstance )
			{
				NickNameDataManager.Instance.Reset();
			}
			if( GuildCupPraiseTextsDataManager.IsExistInstance )
			{
				GuildCupPraiseTextsDataManager.Instance.Reset();
			}
			if( MaxFootballerDataManager.IsExistInstance )
			{
				MaxFootballerDataManager.Instance.Reset();
			}
		}
	}

	// ギルドカップで使うレベル差ボーナスの取得
	public static int GetWinLvBonus( int player_lv, int opponent_lv )
	{
		int unit = GameConstantDataManager.GetConstantData( "GUILD_CUP_MATCH_LEVEL_DIFF_UNIT" ).intValue;
		// Returning early when unit is 0 avoids dividing by zero below.
		if( unit == 0 )
		{
			return 0;
		}

		int max = GameConstantDataManager.GetConstantData( "GUILD_CUP_MATCH_LEVEL_DIFF_MAX" ).intValue;
		// A lower-level opponent gives a negative gap, which is clamped to 0 and selects bucket 0.
		int diff = opponent_lv - player_lv;
		if( diff < 0 )
		{
			diff = 0;
		}
		else if( diff > max )
		{
			diff = max;
		}

		// 1.2以上は設定するGame_CONSTANTSを個別で指定
		int lv_diff_key_ber = ( int )Mathf.Ceil( diff / ( float )unit );
		int use_data_length = GAME_CONSTANTS_LEVEL_DIFFERENCE.Length;
		if( lv_diff_key_ber >= use_data_length )
		{
			lv_diff_key_ber = use_data_length - 1;
		}
		int data = GameConstantDataManager.GetConstantData( GAME_CONSTANTS_LEVEL_DIFFERENCE[lv_diff_key_ber] ).intValue;
		return data;
	}

	//ギルドカップ開催日数を取得
	public int GetGuildCupDay()
	{
		if( mMessanger != null )
		{
			// A missing schedule id is passed to the Messanger as 0.
			int schedule_id = ( mMessanger.mCurrentGuildCupScheduleId != null ) ? mMessanger.mCurrentGuildCupScheduleId.Value : 0;
			mGuildCupDay = mMessanger.GetGuildCupDay( schedule_id );
		}
		// Without a Messanger this returns the last stored day, which starts at -1.
		return mGuildCupDay;
	}

	//遷移先がTOPSceneを含めてギルドカップ日付を取得
	public int GetNextGuildCupDay()
	{
		// SceneChange前なので、mWeekMaxPointから次スケジュールの特定は出来ない
		if( mMessanger != null )
		{
			int schedule_id = ( mMessanger.mCurrentGuildCupScheduleId != null ) 
								? mMessanger.mCurrentGuildCupScheduleId.Value : 0;
			mGuildCupDay = mMessanger.GetGuildCupDay( schedule_id );
			return mGuildCupDay + 1;
		}
		// Unlike GetGuildCupDay, the missing-Messanger case returns 0 here, not the stored day.
		return 0;
	}

	// マッチの呼び出し
	public void GoToMatch()
	{
		// 戦績情報の保存
		mGoToMatch = true;
		mFinishMatch = false;
		// The values are copied into statics because the scene change below leaves this screen.
		mOpponent = mMessanger.mOpponent;
		// A missing user result becomes 0, but a missing cup result leaves the own ranking null.
		mWeekMaxPoint = ( mMessanger.mCurrentUserGuildCupResult != null )
						? mMessanger.mCurrentUserGuildCupResult.week_max_point : 0;

		mOpponentWeekMaxPoint = mMessanger.mOpponentWeekMaxPoint;
		mGuildRanking = ( mMessanger.mCurrentGuildCupResult == null )
						? null : mMessanger.mCurrentGuildCupResult.guild_ranking;

		// The opponent's ranking is kept only when the opponent belongs to a guild with a nonzero
		// id; otherwise it is null.
		bool use_opponent_guild_data =
			mMessanger.mOpponent != null
			&& mMessanger.mOpponent.other_user != null
			&& mMessanger.mOpponent.other_user.guild_id != 0;
		mOpponentGuildRanking = use_opponent_guild_data
								? mMessanger.mOpponentGuildRanking : null;

		mGuildCupDay = GetGuildCupDay();
		// The count plus one stands for the match that is about to be played.
		mMatchCount = mMessanger.GetMatchCount() + 1;
		// With no current schedule id, mSchedule keeps whatever value it held before.
		if( mMessanger.mCurrentGuildCupScheduleId != null )
		{
			mSchedule = GuildCupSchedulesDataManager.Get( mMessanger.mCurrentGuildCupScheduleId.Value );
		}
		mTransactionKey = mMessanger.mTransactionKey;

		// The opponent user is handed to MatchSceneData before the scene change is requested.
		MatchSceneData.GetInstance().m_OpponentOtherUser = mMessanger.mOpponent.other_user;
		
		SceneChanger.Instance.SceneChange( SceneChanger.SceneName.MATCH, true );

		GameStateManager.mGameMode = GameStateManager.GameMode.Guild;
	}

	/// <summary>
	/// Refreshes only the opponent snapshot, using the same guild rule as GoToMatch; the day, match
	/// count and own values stay unchanged.
	/// </summary>
	public void UpdateChangeOpponent()
	{
		mOpponent = mMessanger.mOpponent;
		mOpponentWeekMaxPoint = mMessanger.mOpponentWeekMaxPoint;

		bool use_opponent_guild_data =
			mMessanger.mOpponent != null
			&& mMessanger.mOpponent.other_user != null
			&& mMessanger.mOpponent.other_user.guild_id != 0;
		mOpponentGuildRanking = use_opponent_guild_data
								? mMessanger.mOpponentGuildRanking : null;
		MatchSceneData.GetInstance().m_OpponentOtherUser = mMessanger.mOpponent.other_user;
	}

	public void GoToUnionCupSceneFromMenu()
	{
		// Master versions are checked before any cup request, and callbackMessageMasterCheck
		// continues the flow from there.
		MessageGetVersions executableMasterCheck = new MessageGetVersions(callbackMessageMasterCheck, SceneDefine.GetGuildEventSceneMasterCheckList(), false);
		executableMasterCheck.Send();
	}

	public void GoToUnionCupSceneFromResult()
	{
		SceneChanger sceneChanger = SceneChanger.Instance;
		// The reward scene is hidden and then deleted before any navigation below.
		sceneChanger.SceneSetActive( SceneChanger.SceneName.UNION_CUP_REWARD, false );
		sceneChanger.DeleteScene( SceneChanger.SceneName.UNION_CUP_REWARD );

		if( sceneChanger.GetNowScene() == SceneChanger.SceneName.TOP )
		{
			MenuCommon.Instance.SetFooterSubMenuState( MenuCommon.FOOTER_SUB_MENU_STATE.ENABLE );
		}

		UnionCupDataManager instance = UnionCupDataManager.GetInstance();
		Messanger messanger = instance.mMessanger;
		// Acts on the status of the Messanger's last request; any other status only removes the
		// reward scene.
		if( messanger.mStatusCode == Network.StatusCode.OK )
		{
			if( isInsession() )
			{
				sceneChanger.SceneChange( SceneChanger.SceneName.UNION_CUP_TOP_MENU, true );
			}
			else
			{
				DialogManager.mInstance.CallAppliDialogBase( TextDataManager.Change( "MSG_GUILDCUP_B_NEXTWAIT" ), BaseDialog.ButtonType.Ok, null, true );
				// Returns to the scene recorded in mUnionCupTopMenuFromScene, which defaults to
				// TOP.
				sceneChanger.SceneChange( mUnionCupTopMenuFromScene, true );
			}
		}
		else if( messanger.mStatusCode == Network.StatusCode.GUILD_NOT_BELONG )
		{
			DialogManager.mInstance.CallAppliDialogBase( TextDataManager.Change( "MSG_ERROR_33" ).ReplaceMessage(), BaseDialog.ButtonType.Ok, null, true );
		}
		else if( messanger.mStatusCode == Network.StatusCode.GUILD_CUP_NOT_JOIN )
		{
			DialogManager.mInstance.CallAppliDialogBase( TextDataManager.Change( "MSG_GUILDCUP_D_GUILDCUPBEFORE4" ).ReplaceMessage(), BaseDialog.ButtonType.Ok, null, true );
		}
	}

	private bool callbackMessageMasterCheck( MessageBase message )
	{
		// Returns false for a null or failed message and true once the flow goes on.
		bool result = false;
		if( message == null )
		{
			return result;
		}

		MessageGetVersions masterCheckMessage = message as MessageGetVersions;
		if( masterCheckMessage != null && masterCheckMessage.IsSuccess() == true )
		{
			if( masterCheckMessage.mVersionsList != null )
			{
				// 接続先のマスターとデータベースのalphabetがMasterVersionManagerで保管されている物と違う場合はマスターデータマネージャーを更新する
				GameTotalDataManager.mInstance.SetupAll( masterCheckMessage.mVersionsList, true );

				// 更新完了まで待機
				StartCoroutine( checkUpdateMaster() );
			}
			else
			{
				// Without a versions list no master update runs, so cup info is requested at once.
				mMessanger.GetGuildCupInfo( callbackGetUnionCupInfo );
			}

			result = true;
		}

		return result;
	}

	private IEnumerator checkUpdateMaster()
	{
		// Once the dialog has been raised, the cup info request after the loop is skipped and the
		// dialog's OK leads to the title screen instead.
		bool isOpenDialog = false;

		// The dialog is raised once while the download flag holds. Its OK sends
		// the player to the title screen.
		while( !GameTotalDataManager.mInstance.IsSetupSuccess() )
		{
			if( GameTotalDataManager.mInstance.mIsDlAstMaster && !isOpenDialog )
			{
				isOpenDialog = true;
				{
					DialogManager.mInstance.CallAppliDialogBase( TextDataManager.Change( "MSG_COMMON_D_VER_UP_02" ), BaseDialog.ButtonType.Ok, delegate ( Dialog dialog, int result )
					{
						if( result == 0 )
						{
							GameStateManager.GotoTitle( false, false );
						}
					}, true );
				}
			}
			// Yields each frame until the master setup reports success.
			yield return true;
		}

		if( !isOpenDialog )
		{
			mMessanger.GetGuildCupInfo( callbackGetUnionCupInfo );
		}
	}

	private bool callbackGetUnionCupInfo( MessageBase message )
	{
		// The Messanger parses the response first, so every field read below reflects this
		// message.
		mMessanger.callbackGetGuildCupInfo( message );

		bool result = false;
		// A finished cup result takes priority over the status code: the reward scene is loaded,
		// and awardSceneLoadWaiting activates it once it is ready.
		if( mMessanger.mFinishedGuildCupResult != null )
		{
			SceneChanger.Instance.SceneLoad( SceneChanger.SceneName.UNION_CUP_REWARD );
			StartCoroutine( awardSceneLoadWaiting() );
			result = true;
		}
		else if( mMessanger.mStatusCode == Network.StatusCode.OK )
		{
			// 取得したスケジュールがnull場合やギルドがギルドカップの開催対象外の場合のメッセージ
			if( mMessanger.mCurrentGuildCupScheduleId == null )
			{
				// With no schedule, OK (button 0) either re-enables the footer on TOP or goes back
				// to TOP from the login bonus scene.
				DialogManager.mInstance.CallAppliDialogBase( TextDataManager.Change( "MSG_GUILDCUP_B_NEXTWAIT" ), BaseDialog.ButtonType.Ok, ( Dialog dialog, int button_result ) =>
				{
					if( button_result == 0 )
					{
						if( SceneChanger.Instance.GetNowScene() == SceneChanger.SceneName.TOP )
						{
							MenuCommon.Instance.SetFooterSubMenuState( MenuCommon.FOOTER_SUB_MENU_STATE.ENABLE );
						}
						if( SceneChanger.Instance.GetNowScene() == SceneChanger.SceneName.LOGIN_BONUS )
						{
							SceneChanger.Instance.SceneChange( SceneChanger.SceneName.TOP, true );
						}
					}
				}, true );
			}
			else
			{
				SceneChanger.Instance.SceneChange( SceneChanger.SceneName.UNION_CUP_TOP_MENU, true );
			}
			result = true;
		}
		else
		{
			// Error path: the footer is re-enabled on TOP before any dialog appears.
			if( SceneChanger.Instance.GetNowScene() == SceneChanger.SceneName.TOP)
			{
				MenuCommon.Instance.SetFooterSubMenuState( MenuCommon.FOOTER_SUB_MENU_STATE.ENABLE );
			}
			if( SceneChanger.Instance.GetNowScene() == SceneChanger.SceneName.LOGIN_BONUS)
			{
				// From the login bonus scene only these two codes are handled, each returning to
				// TOP on OK; any other code returns false.
				if( mMessanger.mStatusCode == Network.StatusCode.GUILD_NOT_BELONG )
				{
					DialogManager.mInstance.CallAppliDialogBase( TextDataManager.Change( "MSG_GUILDCUP_D_GUILDCUPBEFORE1" ), BaseDialog.ButtonType.Ok, ( Dialog dialog, int button_result ) =>
					{
						if( button_result == 0 )
						{
							SceneChanger.Instance.SceneChange( SceneChanger.SceneName.TOP, true );
						}
					}, true );
					result = true;
				}
				else if( mMessanger.mStatusCode == Network.StatusCode.GUILD_CUP_NOT_JOIN )
				{
					DialogManager.mInstance.CallAppliDialogBase( TextDataManager.Change( "MSG_GUILDCUP_D_GUILDCUPBEFORE4" ), BaseDialog.ButtonType.Ok, ( Dialog dialog, int button_result ) =>
					{
						if( button_result == 0 )
						{
							SceneChanger.Instance.SceneChange( SceneChanger.SceneName.TOP, true );
						}
					}, true );
					result = true;
				}
			}
			else if( message.mStatusCode == Network.StatusCode.GUILD_NOT_BELONG )
			{
				DialogManager.mInstance.CallAppliDialogBase( TextDataManager.Change( "MSG_GUILDCUP_D_GUILDCUPBEFORE1" ).ReplaceMessage(), BaseDialog.ButtonType.Ok, null, true );
				result = true;
			}
			else if( message.mStatusCode == Network.StatusCode.GUILD_CUP_NOT_JOIN)
			{
				DialogManager.mInstance.CallAppliDialogBase( TextDataManager.Change( "MSG_GUILDCUP_D_GUILDCUPBEFORE4" ).ReplaceMessage(), BaseDialog.ButtonType.Ok, null, true );
				result = true;
			}
		}
		return result;
	}

	// 大会が開催されているか？判定します
	// GetGuildCupInfoで取得した情報より判定しますと時間外にKに入られた場合、GetGuildCupInfoつ時点:開催してなくて
	// その後、時間内にKに入った場合、大会がOpenになったがGetGuildCupInfoを再呼び出ししてないと開催していない判定されてしまうので
	// データベースから検索する形に変更
	private bool			isInsession()
	{
		// True whenever the master table has a row for the id; a null id is looked up as 0.
		int schedule_id = ( mMessanger.mCurrentGuildCupScheduleId != null ) ? mMessanger.mCurrentGuildCupScheduleId.Value : 0;
		GuildCupSchedulesData data = GuildCupSchedulesDataManager.Get(schedule_id);

		if( data != null )
		{
			return true;
		}
		return false;
	}

	private IEnumerator awardSceneLoadWaiting()
	{
		// Polls every frame until the reward scene has loaded, then activates it.
		while( !SceneChanger.Instance.IsLoaded( SceneChanger.SceneName.UNION_CUP_REWARD ) )
		{
			yield return 0;
		}

		SceneChanger.Instance.SceneSetActive( SceneChanger.SceneName.UNION_CUP_REWARD, true );
		yield return true;
	}
}
