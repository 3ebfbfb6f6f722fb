/*
 * Runs a first-time formation tutorial as a small state machine: m_Sequence holds the current
 * step, and Update runs it each time it is called while the loading image is hidden. The usual
 * path is setup, a dialog, a guided drag of one bench player onto one field slot checked by
 * swapPlayerMonitor, a kickoff prompt, a network team save, a tutorial flag save and game start,
 * ending in cleanup. Steps that wait for a dialog, coroutine, drag or network reply park the
 * sequence on wait, and the callback sets the next step. Menu buttons and drag components stay
 * disabled until cleanup.
 */
using FormationMenu;
using FormationMenu.Tutorial;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 初回フィールド選手位置変更チュートリアル
/// </summary>
class StartingOrderTutorial : FormationTutorial
{
	/// <summary>
	/// フィーリド上の選手プレイヤーを入れ替えすメンバー区別するインデックス
	/// </summary>
	/// <remarks>
	/// 0 : GK
	/// 1 : DF右
	/// 2 : DF左
	/// 3 : DMF右
	/// 4 : DMF左
	/// 5 : CMF
	/// 6 : AMF
	/// 7 : FW右
	/// 8 : FW左
	/// 9 : FW中央
	/// </remarks>
	static int ForceSwapBenchMemberIndex = 0;

	/// <summary>プレイヤー交代フラグ名</summary>
	protected virtual string SkipSwapFlagName { get{ return TutorialData.Define.V260_TUTORIAL_STATUS_SAVE_USER_TEAM; } }

	/// <summary>プレイヤー交代メッセージID</summary>
	protected virtual string SWAP_PLAYER_MESSAGE { get { return "MSG_TUTORIAL_S_SECRETARY00073"; } }


	/// <summary>フィールドメンバースワップ対象インデックス</summary>
	protected virtual int SwapForwardStartingMemberIndex { get{ return 9; } }

	/// <summary>フィールドメンバースワップ対象インデックス</summary>
	/// <remarks>控え選手がMFの場合はこちらを対象にする</remarks>
	protected int SwapMidfeilderStartingMemberIndex { get{ return 7; } }

	/// <summary>フィールドメンバースワップ対象インデックス</summary>
	protected int SwapTargetStartingMemberIndex { get; set; }

	/// <summary>
	/// The bench slot to drag from. It is index 4 when there are more than four bench members,
	/// otherwise the last one (three members give 2), and -1 while BenchMembers is unset.
	/// </summary>
	protected int SwapTargetBenchMemberIndex
	{ 
		get
		{
			if (this.BenchMembers != null)
			{
				if(this.BenchMembers.Length > 4)
				{
					return 4;
				}
				else
				{
					return this.BenchMembers.Length - 1;
				}
			}

			return -1;
		} 
	}


	/// <summary>
	/// 入れ替え可能なスタメンメンバーリスト
	/// </summary>
	/// <remarks>
	/// 選手配置の順番で格納する
	/// </remarks>
	protected DragAndDrop[] StartingMembers { get; set; }


	/// <summary>
	/// 入れ替え可能なベンチ内メンバーリスト
	/// </summary>
	/// <remarks>
	/// 選手配置の順番で格納する
	/// </remarks>
	protected DragAndDrop[] BenchMembers { get; set; }


	/// <summary>フォーメーションチュートリアルで無効化したボタンリスト</summary>
	protected Button[] DisabledButtons { get; set; }

	/// <summary>シーケンス</summary>
	protected SequenceProc m_Sequence;

	/// <summary>ドラック開始時の選手情報</summary>
	protected Player m_BeginSwapPlayer;


	protected delegate void SequenceProc();

	/// <summary>
	/// Starts on setup, which the first Update after the loading image disappears will run.
	/// </summary>
	protected StartingOrderTutorial( FormationTutorialParam param )
	{
		this.Param		= param;
		this.m_Sequence	= this.setup; 
	}



	/// <summary>
	/// Returns null outside the tutorial or in a second half; HalfTimeOrderTutorial.Create is the
	/// one that accepts the second-half case.
	/// </summary>
	public static FormationTutorial Create( FormationTutorialParam param )
	{
		FormationTutorial tutorial = null;

		if ( FormationTutorial.isTutorial() )
		{
			//初回フィールドメンバー選出
			if ( (param.Game == null) || ( param.Game.m_Is2ndHalf == false ) )
			{
				tutorial = new StartingOrderTutorial( param );
			}
		}

		return tutorial;
	}


	public override bool IsTutorial
	{
		get
		{
			// Becomes false once Update has run cleanup and cleared m_Sequence.
			return ( FormationTutorial.isTutorial() && (this.m_Sequence != null) );
		}
	}

	protected virtual bool IsSkipSwapPlayer
	{
		get
		{
			int step = GameStateManager.mUserData.mValue.v260_tutorial_status;
			int flagId = TutorialsDataManager.GetIdFromName( this.SkipSwapFlagName );

			// フィールドメンバーの選抜保存は配置変更前に保存しているため、フラグが発っていればスキップ処理
			if ( (flagId >= 0) && ( step >= flagId ) )
			{
				return true;
			}

			return false;
		}
	}


	public override bool Update()
	{
		// No step runs while the loading image is showing.
		if (!NowLoadingImage.Instance.IsEnable())
		{
			//シーケンス初回起動
			if ( this.m_Sequence == new SequenceProc( this.setup ) )
			{
				// Delegate equality compares target and method, so this matches while m_Sequence
				// points at setup. setup replaces m_Sequence, and the block below runs that next
				// step in the same call.
				this.setup();
			}

			//動作処理
			if ( this.m_Sequence != null )
			{
				//アイテム引き込みを制御
				DragAndDrop.mClickable = false;

				//シーケンス起動
				this.m_Sequence();
			}

			//シーケンス終了
			if ( this.m_Sequence == new SequenceProc( this.cleanup ) )
			{
				//クリーンアップ
				this.cleanup(); 
				this.m_Sequence = null;
			}
		}

		// A step that switches to cleanup, as startGame does, is finished within the same call,
		// and the method then returns true.
		return (IsTutorial == false);
	}




	/// <summary>
	/// 指定した時間、処理をストップする
	/// </summary>
	/// <param name="time">待機時間(秒)</param>
	/// <param name="nextSequence">待機後に実行するシーケンス</param>
	protected virtual void startWait( float time, SequenceProc nextSequence )
	{
		// Parks on wait first, so Update does nothing until the coroutine on SceneRoot assigns
		// nextSequence after the delay.
		this.m_Sequence = this.wait;
		this.Param.SceneRoot.StartCoroutine( this.waitTime( time, nextSequence ) );
	}

	protected IEnumerator waitTime( float time, SequenceProc nextSequence )
	{
		yield return new WaitForSeconds(time);
		this.m_Sequence = nextSequence;
	}


	protected virtual void setup()
	{
		//スワップ対象設定
		this.SwapTargetStartingMemberIndex = this.SwapForwardStartingMemberIndex;


		//ヘッダメニュー無効化
		MenuCommon.Instance.SetBackButtonEnable(false, false);

		//フッタメニュー無効化
		MenuCommon.Instance.DisableFooterMenu();


		//フォーメーションチュートリアル用ボタンイベント停止
		List<Button> buttonList = new List<Button>();
		// Only buttons that were enabled are disabled and recorded, so cleanup re-enables exactly
		// these and leaves already-disabled ones off.
		foreach ( Button button in Param.MenuRoot.GetComponentsInChildren<Button>() )
		{
			if ( button.enabled == true )
			{
				buttonList.Add( button );
				button.enabled = false;
			}
		}
		this.DisabledButtons = buttonList.ToArray();


		//スワップ対象メンバーリストを取得
		this.BenchMembers	 = this.Param.BenchRoot.GetComponentsInChildren<DragAndDrop>(); 

		//Player & GK
		this.StartingMembers = new DragAndDrop[this.Param.StartingManager.ePlayer.Length + 1]; // フィールドプレイヤー + GK
		// Field players fill indexes 0 to ePlayer.Length - 1, and the goalkeeper takes the extra
		// last slot.
		for( int i=0; i<this.Param.StartingManager.ePlayer.Length; i++ )
		{
			this.StartingMembers[i] = this.Param.StartingManager.ePlayer[i].GetComponent<DragAndDrop>();
		}
		this.StartingMembers[this.Param.StartingManager.ePlayer.Length] = this.Param.StartingManager.eGoalKeeper.GetComponent<DragAndDrop>();

		//保留ドラッグアンドドロップ機能制御
		foreach ( var item in this.StartingMembers )
		{
			item.enabled = false;
		}

		foreach ( var item in this.BenchMembers )
		{
			item.enabled = false;
		}


		// ポジションがMFの場合は交代方法を変える
		PlayerPanel benchPanel = this.BenchMembers[this.SwapTargetBenchMemberIndex].GetComponent<PlayerPanel>();
		// If the bench player at the drag slot is a midfielder, the field target moves from
		// SwapForwardStartingMemberIndex to index 7.
		Player swapPlayer            = benchPanel != null ? benchPanel.mPlayer : null;

		if ( (swapPlayer != null) && ( swapPlayer.mPositionCategory == (int)Player.Category.MF ) ) // 入れ替えるのは控え選手
		{
			this.SwapTargetStartingMemberIndex = this.SwapMidfeilderStartingMemberIndex;
		}


		//シーケンス => 選手入れ替え指示
		this.m_Sequence = this.swapPlayerMessage;
		// When the swap is skipped, onSwapedPlayer runs at once and sets wait, replacing
		// swapPlayerMessage before it ever runs.
		if( IsSkipSwapPlayer == true )
		{
			this.onSwapedPlayer();
		}
	}



	/// <summary>
	/// チュートリアルシーケンス => 選手交代指示
	/// </summary>
	protected virtual void swapPlayerMessage()
	{
		// The dialog's callback moves on to onSwapPlayerMessage. Until then the sequence waits, so
		// the dialog opens only once.
		DialogManager.mInstance.CallSecretaryDialog( 
			AssistantDataManager.GetFromItemId( GameStateManager.mUserData.mValue.assistant_item_id ).name, 
			GameStateManager.GetAssistantMessage( this.SWAP_PLAYER_MESSAGE ), 
			delegate( Dialog dialog, int result )
			{
				this.onSwapPlayerMessage();
			},
			false,
			false
		);
	
		//シーケンス => 選手入れ替え監視
		this.m_Sequence = this.wait;
	}




	/// <summary>
	/// チュートリアルシーケンス => 選手交代監視
	/// </summary>
	protected virtual void swapPlayerMonitor()
	{
		//交代対象の選手を取得
		DragAndDrop swapTarget = this.StartingMembers[ this.SwapTargetStartingMemberIndex ];
		// m_BeginSwapPlayer stays null until the first OnDragStart, so nothing is checked before a
		// drag begins. A difference in any of the three IDs counts as a completed swap.
		PlayerPanel playerPanel = swapTarget.GetComponent<PlayerPanel>();

		//選手が入れ替わったか監視する
		if ( this.m_BeginSwapPlayer != null )
		{
		   //選手が変更されているか 
			if (
				( playerPanel.mPlayer.m_OwnedFootballerID != this.m_BeginSwapPlayer.m_OwnedFootballerID )
				|| ( playerPanel.mPlayer.m_PcFootballerID != this.m_BeginSwapPlayer.m_PcFootballerID )
				|| ( playerPanel.mPlayer.m_NpcFootballerID != this.m_BeginSwapPlayer.m_NpcFootballerID )
			)
			{
				//選手交代後イベント
				this.onSwapedPlayer();
			}
		}
	}

	protected virtual void wait()
	{
		// do nothing.
	}



	///<summary>
	/// チュートリアルシーケンス => チュートリアルフラグ保存
	/// </summary>
	protected virtual void saveTutorialFlag()
    {
        //既に選手交代シーケンスを終了していれば処理をスキップ
        if (GameStateManager.mUserData.mValue.v260_tutorial_status >= TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_SAVE_USER_TEAM.ToID())
        {
            // The status is already at or past the flag, so no save is sent and the game starts
            // next.
            this.m_Sequence = this.startGame;
            return;
        }

        // Otherwise the flag is set and sent, and the sequence waits until the send's callback
        // switches it to startGame.
        TutorialData.EventData e = SaveDataManager.Data.m_TutorialEventData;
        e.SetEventFlag(TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_SAVE_USER_TEAM);
        e.SendUserSaveData(
            m =>
            {
                this.m_Sequence = this.startGame;
                return;
            });
        this.m_Sequence = this.wait;
        return;
	}


    ///<summary>
    /// チュートリアルシーケンス => ゲーム開始
    /// </summary>
    protected void startGame()
	{
		//ゲーム開始
		this.Param.MenuRoot.GetComponentInChildren<GameStartButton>().StartTheGame();

		//シーケンス => チュートリアル終了
		this.m_Sequence = this.cleanup;
	}



	/// <summary>
	/// チュートリアルシーケンス => 終了処理
	/// </summary>
	protected virtual void cleanup()
	{
		//保留ドラッグアンドドロップ機能制御

		foreach ( var item in this.StartingMembers )
		{
			// Re-enables every drag component gathered in setup.
			item.enabled = true;
		}

		foreach ( var item in this.BenchMembers )
		{
			item.enabled = true;
		}
		


		//フィーリドプレイヤーのドラッグアンドドロップ許可
		DragAndDrop.mClickable = true;


		//フォーメーションチュートリアル用メニューのイベント再有効化
		if ( this.DisabledButtons != null )
		{
			foreach ( Button button in this.DisabledButtons )
			{
				button.enabled = true;
			}
		}
	}



	#region Event Method.
	/// <summary>
	/// プレイヤー入れ替え文言終了時イベント
	/// </summary>
	protected virtual void onSwapPlayerMessage()
	{
		//交代対象の選手を取得
		DragAndDrop benchPlayer    = this.BenchMembers[ this.SwapTargetBenchMemberIndex ];
		// Only the bench player is enabled here. The field target stays disabled until OnDragStart
		// enables it.
		DragAndDrop startingPlayer = this.StartingMembers[ this.SwapTargetStartingMemberIndex ];

		//ベンチ内選手の操作を許可する
		benchPlayer.enabled = true;

		//ドラックイベント検知ハンドラ
		if ( benchPlayer.GetComponent<TutorialDragAction>() == null )
		{
			//ベンチ内選手のドラッグアクションを取得
			TutorialDragAction tutorialDragAction = benchPlayer.gameObject.AddComponent<TutorialDragAction>() as TutorialDragAction;
			// Added only when absent, so a repeated call does not subscribe the handlers twice.
			tutorialDragAction.OnBeginDragEvent += OnDragStart;
			tutorialDragAction.OnEndDragEvent	+= OnDragEnd;
		}


		//選手交代用矢印
		this.Param.TutorialCanvas.EnableDragArrow( benchPlayer.gameObject, startingPlayer.gameObject, false, true );


		//シーケンス => 選手入れ替え監視
		this.m_Sequence = this.swapPlayerMonitor;
	}

	/// <summary>
	/// 選手交代完了後
	/// </summary>
	protected virtual void onSwapedPlayer()
	{
		//選手交代用矢印 => 消す
		this.Param.TutorialCanvas.DisableDragArrow();


		//全操作対象を封じる
		foreach ( var item in this.StartingMembers )
		{
			item.enabled = false;
		}

		foreach ( var item in this.BenchMembers )
		{
			item.enabled = false;
		}


		//ドラッグチュートリアル
		if ( this.BenchMembers[ this.SwapTargetBenchMemberIndex ].GetComponent<TutorialDragAction>() != null )
		{
			// Removing the helper component stops later drags of this bench player from reaching
			// OnDragStart and OnDragEnd.
			GameObject.Destroy( this.BenchMembers[ this.SwapTargetBenchMemberIndex ].GetComponent<TutorialDragAction>() );
		}

		// データ反映
		TeamManager.mInstance.mEditTeam.m_IsEditing = false;

		//「試合開始」ボタン請求
		this.Param.TutorialCanvas.EnableKickoffTaphere( true, new UnityAction[]{ this.onClickKickoffButton } );


		//キックオフ決め打ち誘導文言再生中はここでストップさせる
		this.m_Sequence = this.wait;
	}


	/// <summary>
	/// ドラッグ開始処理
	/// </summary>
	/// <param name="param"></param>
	protected virtual void OnDragStart(TutorialDragAction.DragParam param)
	{
		//スワップ対策を *配置を維持したまま* 操作可能にする
		this.StartingMembers[ this.SwapTargetStartingMemberIndex ].enabled = true;

		//開始時点のプレイヤーを取得
		this.m_BeginSwapPlayer = this.StartingMembers[ this.SwapTargetStartingMemberIndex ].GetComponent<PlayerPanel>().mPlayer;


		//スワップ対象をヒエラルキーから外すことで一時的にドラッグ対象から外す
		//- DragAndDrop内のドラッグ処理がParam.BenchRootの下にいるのが前提条件になっている -
		this.BenchMembers[this.SwapTargetBenchMemberIndex].transform.SetParent( this.Param.TutorialCanvas.transform );
	}

	/// <summary>
	/// ドラッグ終了処理
	/// </summary>
	/// <param name="param"></param>
	protected virtual void OnDragEnd(TutorialDragAction.DragParam param)
	{
		// 現在のメスト先発メンバーを操作不能にする(配置を確定される為)
		this.StartingMembers[this.SwapTargetStartingMemberIndex].enabled = false;
	}



	/// <summary>
	/// 「試合開始」ボタンを押した際の処理
	/// </summary>
	protected virtual void onClickKickoffButton()
	{
		//- 選手交代の通信を開始 -

		//編集中のチームを保存
		TeamData currentTeamData = TeamManager.mInstance.mEditTeam.m_CurrentTeamData;

		// Sends the edited team under its deck number, and onSavedUserTeam receives the reply.
		new Network.MessageSaveUserTeam( 
			new Network.MessageBase.CallbackDelegate( this.onSavedUserTeam ), 
			null, 
			currentTeamData.deck_num,
			currentTeamData,
			0,
			null
		).Send();


		//キックオフボタンを不可視にする - 通信中はここで止める -
		this.Param.TutorialCanvas.DisableKickoffTaphere();
	}

	/// <summary>
	/// ユーザチーム保存
	/// </summary>
	/// <param name="message"></param>
	/// <returns></returns>
	protected virtual bool onSavedUserTeam( Network.MessageBase message )
	{
		//成功した場合のみ反映する
		if ( message.IsSuccessful == true )
		{
			Network.MessageSaveUserTeam teamMessage = message as Network.MessageSaveUserTeam;


			//メッセージ反映 1 => セーブデータ更新
			GameStateManager.UpdateTeamData( teamMessage.mUserTeams ); 


			//メッセージ反映 2 => TeamManager再構築
			TeamManager.mInstance.mEditTeam.Reload();


			//チュートリアルフラグ保存処理
			this.m_Sequence = this.saveTutorialFlag;
		}


		// On failure, neither the save data nor m_Sequence changes, so the tutorial stays on wait
		// with the kickoff prompt hidden.
		return message.IsSuccessful;
	}
	#endregion
}
