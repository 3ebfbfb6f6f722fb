/*
 * A second-half variant of the starting-order tutorial. It reuses the base sequence but targets a
 * different field slot, always runs the swap step, and adds a highlight pause and an extra dialog
 * before the drag instruction. Pressing kickoff starts the game directly, without the base class's
 * team save and flag save.
 */
using FormationMenu;
using FormationMenu.Tutorial;
using UnityEngine;

/// <summary>
/// ハーフタイム選手位置変更チュートリアル
/// </summary>
class HalfTimeOrderTutorial : StartingOrderTutorial
{
	protected static float HILIGHT_PLAYER_TIME = 3.0f;
	protected static float FORCE_STAMINA_DISPLAY_VALUE = 0.3f;

	protected HalfTimeOrderTutorial( FormationTutorialParam param ) : base( param ) { }

	public new static FormationTutorial Create( FormationTutorialParam param )
	{
		FormationTutorial tutorial = null;
		// Hides the base Create. This one accepts only a non-null game that is in its second half.
		if ( FormationTutorial.isTutorial() && param.Game != null && param.Game.m_Is2ndHalf == true )
		{
			tutorial = new HalfTimeOrderTutorial( param );
		}

		return tutorial;
	}



	/// <summary>フィールドメンバースワップ対象インデックス</summary>
	protected override int SwapForwardStartingMemberIndex{ get{ return 8; } }

	/// <summary>選手交代はスキップしない</summary>
	protected override bool IsSkipSwapPlayer { get { return false; } }

	/// <summary>プレイヤー交代メッセージID</summary>
	protected override string SWAP_PLAYER_MESSAGE { get { return "MSG_TUTORIAL_S_SECRETARY00220"; } }

	/// <summary>試合開始メッセージID</summary>
	protected virtual string KICKOFF_MESSAGE { get { return "MSG_TUTORIAL_S_SECRETARY00221"; } }


	protected override void setup()
	{
		base.setup();


		//強制的にスタミナを回復させる
		PlayerPanel startingPanel = this.StartingMembers[ this.SwapTargetStartingMemberIndex ].GetComponent<PlayerPanel>();
		Player      startingPlayer = startingPanel.mPlayer;
		
		if ( startingPlayer != null )
		{
			startingPanel.UpdateParam();
			// Runs after base.setup has chosen SwapTargetStartingMemberIndex, so the forced gauge
			// lands on the slot the player will be asked to replace.
			startingPanel.SetForceGauge( 0.3f );
		}	
	}


	/// <summary>
	/// タップレスポンス指示終了 => 「前半のスタミナを残している選手に交代しよう」
	/// </summary>
	protected void swapPlayerStartMessage()
	{
		//選手をハイライトする処理を止める
		this.Param.TutorialCanvas.DisableHilightPlayer();


		//「前半のスタミナを残している選手に交代しよう」のダイアログ設置
		DialogManager.GetInstance().CallSecretaryDialog(
			AssistantDataManager.GetFromItemId( GameStateManager.mUserData.mValue.assistant_item_id).name, 
			GameStateManager.GetAssistantMessage( KICKOFF_MESSAGE ), 
			( Dialog dialog, int result ) =>
			{
				// Deliberately calls the base version, because the override would restart the
				// highlight and the wait and loop back here.
				base.onSwapPlayerMessage();
			},
			false,
			false
		);


		// waitTime made this method the current sequence, so without switching to wait, Update
		// would open this dialog again on every call.
		this.m_Sequence = this.wait;
	}

	protected override void onSwapPlayerMessage()
	{                                              
		//ハイライト付与
		this.Param.TutorialCanvas.EnableHilightPlayer( this.StartingMembers[ this.SwapTargetStartingMemberIndex ].transform.position );


		//プレイヤーをハイライトし3秒後に下記ダイアログを発行
		startWait( 3f, this.swapPlayerStartMessage );
	}


	protected override void OnDragEnd(TutorialDragAction.DragParam param)
	{
		base.OnDragEnd( param );

		//強制的にスタミナを回復させる
		PlayerPanel startingPanel = this.BenchMembers[this.SwapTargetBenchMemberIndex].GetComponent<PlayerPanel>();
			
		// BenchMembers still holds this panel at the same index after OnDragStart moved it under
		// the tutorial canvas.
		startingPanel.UpdateParam();
		startingPanel.SetForceGauge( 0.3f );
	}

	protected override void onClickKickoffButton()
	{
		//ゲーム開始を促す
		this.Param.MenuRoot.GetComponentInChildren<GameStartButton>().StartTheGame();

		//「試合開始」ボタン不可視化
		this.Param.TutorialCanvas.DisableKickoffTaphere();


		//チュートリアル終了
		this.m_Sequence = this.cleanup;
	}
}
