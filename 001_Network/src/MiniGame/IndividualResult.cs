/*
 * Drives the result screen after an individual training session as a state machine that Update
 * runs each frame. Init stores the result values and starts the flow. The score step builds one
 * panel per ShowType and opens the training result dialog, and its OK callback moves the flow to
 * the level-up report. When that report finishes, the flow moves to CONTINUE, where the player is
 * asked whether to train again for a cost. Dialog and report callbacks write m_state directly, so
 * the WAIT states just idle, and IsEnd/IsContinue expose the outcome once END is reached.
 */
using UnityEngine;
using System.Collections.Generic;


namespace MiniGame
{
	// 個別練習結果
	public class IndividualResult : MonoBehaviour
	{
		/// <summary>
		/// Filled by the caller before Init. getResultParamValue reads the panel values from here,
		/// and the two footballer snapshots feed the level-up report.
		/// </summary>
		public class ResultParam
		{
			public OwnedFootballerData m_UserFootballer;			// 選手
			/// <summary>
			/// Must be set whenever m_UserFootballer is, because procLevelUp reads its id, name,
			/// level and experience fields directly to compare them with the new snapshot.
			/// </summary>
			public OwnedFootballerData m_UserFootballerOld;			// 選手 結果反映前
			public int m_Score;										// スコア
			public int m_Cost;										// コスト
			public int m_TrainingNum;								// トレーニング回数
			/// <summary>
			/// Kept scaled by 10000: getPanelValueText divides it before formatting, so 12370 is
			/// shown as 1.237.
			/// </summary>
			public int m_LevelRate;									// 選手Lvボーナス倍率
			/// <summary>
			/// Any value other than 1 makes the RATE panel animate. The default of 1 shows it
			/// without animation.
			/// </summary>
			public int m_Rate = 1;									// 倍率 1：x1.0 , 2：x2.0
			public int m_FootballerExp;								// 選手経験値
			public int m_ClubExp;									// サポーター経験値
			public int m_GuildPoint;								// 連合ポイント
		}

		// 表示するパネルの種類
		private enum ShowType
		{
			SCORE = 0,			// スコア
			COST,				// 消費トレポイ
			TRANING_NUM,		// 練習回数
			LEVEL_RATE,			// 選手Lv倍率
			RATE,				// 倍率
			EXPERIENCE,			// 選手経験値
			SUPPORTER,			// サポーター経験値
			UNION_POINT,		// 連合ポイント

			NUM
		}
		
		// ステート
		private enum State
		{
			NONE = 0,
			SCORE_DISP_START,		// スコア表示開始
			SCORE_DISP_WAIT,		// スコア表示待ち
			LEVEL_UP_START,			// 選手Lvアップ表示開始
			LEVEL_UP_WAIT,			// 選手Lvアップ表示待ち
			CONTINUE, 				// 継続確認
			ITEM_WAIT,
			END,

			NUM
		}

		// メッセージリソース
		private static readonly string[] PANEL_TITLE_MSG_ID_TABLE = {
			"MSG_PERSONALTRAINING_T_POINT",			// ポイントゲット
			null, 									// ※整形してから読み込む
			"MSG_PERSONALTRAINING_T_TRAINING_TIMES",// 間に合ったぞ回数
			"MSG_PERSONALTRAINING_T_LEVEL_COEFFICIENT",	// 成長度補正
			"MSG_PERSONALTRAINING_T_MAGNIFICATION",		// 倍率
			"MSG_PERSONALTRAINING_T_LIFTINGPOINT",		// 選手経験値
			"MSG_PERSONALTRAINING_T_GETSUPPORTER",		// サポーターゲット
			"MSG_PERSONALTRAINING_T_UNIONTICKET"		// 連合ポイント
		};
		/// <summary>
		/// Value message IDs per ShowType, formatted with the matching ResultParam value. In the
		/// title table the COST slot is null, so getPanelTitleText returns null for that panel's
		/// title.
		/// </summary>
		private static readonly string[] PANEL_VALUE_MSG_ID_TABLE = {
			"MSG_PERSONALTRAINING_T_POINTNUMBER",	// 5555
			"MSG_PERSONALTRAINING_T_COSTNUMBER",	// 2222
			"MSG_PERSONALTRAINING_T_TRAINING_TIMES_NUM",// 1
			"MSG_PERSONALTRAINING_T_LEVEL_COEFFICIENT_NUM",// 123.7%
			"MSG_COMMON_T_RATENUM",					// X1.5
			"MSG_PERSONALTRAINING_T_GETEXPNUMBER",	// 2350
			"MSG_PERSONALTRAINING_T_GETSUPPORTERNUMBER",// 31
			"MSG_PERSONALTRAINING_T_UNIONTICKETNUMBER"	// 14
		};
		/// <summary>
		/// Panel style per ShowType: the five figures use NORMAL and the three gains use GET_INFO.
		/// </summary>
		private static readonly TrainingResultCommonWindow.PanelInfoType[] PANEL_TYPE_TABLE = {
			TrainingResultCommonWindow.PanelInfoType.NORMAL,		// スコア
			TrainingResultCommonWindow.PanelInfoType.NORMAL,		// 消費トレポイ
			TrainingResultCommonWindow.PanelInfoType.NORMAL,		// 練習回数
			TrainingResultCommonWindow.PanelInfoType.NORMAL,		// 成長度補正
			TrainingResultCommonWindow.PanelInfoType.NORMAL,		// 倍率
			TrainingResultCommonWindow.PanelInfoType.GET_INFO,		// 選手経験値
			TrainingResultCommonWindow.PanelInfoType.GET_INFO,		// サポーター経験値
			TrainingResultCommonWindow.PanelInfoType.GET_INFO,		// 連合ポイント
		};

		/// <summary>
		/// Set when the flow stops without continuing, by declining, closing or hitting max level.
		/// Read only through IsEnd.
		/// </summary>
		private bool m_isEnd;												// 完了してるか
		/// <summary>
		/// Set only in checkContinue, after the continue cost was deducted successfully.
		/// </summary>
		private bool m_isContinue;											// 継続するか
		
		private ResultParam m_resultParam = new ResultParam();				// 表示に必要な情報
		private State m_state;												// ステート
		
		// 終了しているか
		public bool IsEnd()
		{
			// Both flags report false until m_state reaches END, so a caller polling earlier sees
			// neither outcome.
			bool ret = false;
			if( m_state == State.END ){
				ret = m_isEnd;
			}
			return ret;
		}

		// 継続か
		public bool IsContinue()
		{
			bool ret = false;
			if( m_state == State.END ){
				ret = m_isContinue;
			}
			return ret;
		}
		
		// 初期化
		public void Init( ResultParam result_param )
		{
			// A null argument keeps the previous ResultParam and leaves the state as it was, so
			// nothing starts.
			if( result_param != null )
			{
				m_resultParam = result_param;
				m_state = State.SCORE_DISP_START;
			}
		}
		
		// 毎フレーム呼びなよ
		void Update ()
		{
			// procContinue does not change the state itself. It relies on the open-dialog check to
			// avoid opening a new prompt every frame while one is showing.
			switch( m_state )
			{
			case State.NONE:
			break;
			
			case State.SCORE_DISP_START:
				procScoreDispStart();
			break;
			
			case State.SCORE_DISP_WAIT:
				// なんもせんでよい
			break;
			
			case State.LEVEL_UP_START:
				procLevelUp();
			break;
			
			case State.LEVEL_UP_WAIT:
				// なんもせんでよい
			break;
			
			case State.CONTINUE:
				procContinue();
			break;
			
			case State.ITEM_WAIT:
				// なんもせんでよい
			break;
			
			case State.END:
			break;
			}
		}

		// スコア表示開始
		private void procScoreDispStart()
		{
			if( m_resultParam == null ){
				return;
			}

			// ダイアログ起動
			if( !DialogManager.GetInstance().IsExistTrainingResultDialog ){
				string title = TextDataManager.Change( "MSG_PERSONALTRAINING_T_RESULT" );
				string subtitle = TextDataManager.Change( "MSG_PERSONALTRAINING_T_TRAINING_RESULT" );
				// パネル情報を生成
				List<TrainingResultCommonWindow.PanelParam> show_panel_param_list = new List<TrainingResultCommonWindow.PanelParam>();
				// One entry per ShowType in enum order. Hidden panels add null, so list positions
				// stay aligned with ShowType values.
				for( int i = 0; i < (int)ShowType.NUM; ++i ){
					ShowType show_type = (ShowType)i;
					TrainingResultCommonWindow.PanelParam show_panel_param = getShowPanelParam( show_type );
					show_panel_param_list.Add( show_panel_param );
				}
				DialogManager.GetInstance().CallTrainingResultDialog( title, subtitle, show_panel_param_list, clickOkProcess );
			}
			// Cleared at each start so a reused component does not report the previous run's
			// outcome.
			m_isEnd = false;
			m_isContinue = false;
			
			// The training data is loaded here when the manager holds no entries.
			if( IndividualTrainingDataManager.Count == 0 ){
				IndividualTrainingDataManager.Instance.Load();
			}
			m_state = State.SCORE_DISP_WAIT;
		}
		
		// Lvアップ処理
		private void procLevelUp()
		{
			// With no footballer there is nothing to report, so the flow goes straight to the
			// continue prompt.
			if( m_resultParam == null || m_resultParam.m_UserFootballer == null ){
				m_state = State.CONTINUE;
				return;
			}
			
			// Set before the report starts so Update does not start a second one. The report's
			// completion callback then moves to CONTINUE.
			m_state = State.LEVEL_UP_WAIT;
			
			// 経験値獲得
			string exp_msg = "MSG_PERSONALTRAINING_T_LEVELUP_1";
			exp_msg = TextFormatter.Format(TextDataManager.Change( exp_msg ) );
			
			// クラブレベルアップ
			UserData pre_value = GameStateManager.mUserData.mPrevValue;
			UserData now_value = GameStateManager.mUserData.mValue;
			
			// パラメータ選手Lv
			OwnedFootballerData player_pre_param = m_resultParam.m_UserFootballerOld;
			OwnedFootballerData player_now_param = m_resultParam.m_UserFootballer;
			
			// レポート生成	
			LevelUpReportList level_up = new LevelUpReportList();
			// The club entry is built from the stored previous and current user data. The
			// footballer entry below compares the old and new snapshots.
			level_up.AutoAddClubLevelUp( pre_value , now_value );
			
			// レポート生成 : 選手Lv
			LevelUpReportData report = LevelUpReportData.CreateFootballerLevelUp( exp_msg ,
			                                                                         player_pre_param.footballer_id , player_pre_param.commonData.name ,
			                                                                         player_pre_param.level ,player_now_param.level ,
			                                                                         (int)player_pre_param.experience , (int)player_now_param.experience ,
			                                                                         player_pre_param.level_experience , player_now_param.level_experience );
			level_up.Add( report );
			level_up.SetTitle(TextDataManager.Change("MSG_COACHING_T_RESULT_TITLE"));
			level_up.StartReport( delegate{
				m_state = State.CONTINUE;
			});
			
			// 選手Lv反映
			GameStateManager.OverwriteOwnedFootballerData( player_now_param );
		}

		// 継続
		private void procContinue()
		{
			// ダイアログ起動
			if( !DialogManager.mInstance.IsExistDialogAll ){

				// 2回目以降の時はダイアログ表示
				string msg = "MSG_PERSONALTRAINING_D_CONTINUE";
				msg = TextDataManager.Change(msg);

				UserData user = GameStateManager.mUserData.mValue;
				// Cost to train this footballer again, from the shared coefficient. It is shown in
				// the prompt and passed on to checkContinue.
				int cost = IndividualTrainingScene.GetTrainingCostMyPlayer( GameStateManager.mIndividualTrainingCoefficeient , m_resultParam.m_UserFootballer.id );

				if( user == null ){
					return;
				}

				// At max level no further training is offered. An OK-only dialog ends the flow and
				// clears the stored individual training footballer id.
				if( m_resultParam.m_UserFootballer.level == m_resultParam.m_UserFootballer.levelMax ){
					DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_COACHING_D_LVMAX"),BaseDialog.ButtonType.Ok,
				                                           delegate(Dialog dialog, int result) {
					                                           
					                                           // 終了
					                                           m_isEnd = true;
					                                           m_state = State.END;
					                                           GameStateManager.mIndividualTrainingPlayerId = 0;
				                                           });
					return;
				}

				// The prompt shows the cost and the available points, which are the normal pool
				// plus the overflow pool, for example 80 + 20 is shown as 100.
				msg = TextFormatter.Format(msg, cost, user.training_point + user.training_point_over_flow );
				DialogManager.mInstance.CallAppliDialogBase( msg, BaseDialog.ButtonType.YesNoClose,
				                                            delegate(Dialog dialog, int result) {
					// Any answer other than Yes, including Close, ends the flow without
					// continuing.
					if( result == (int)(BaseDialog.Result.Yes) )
					{
						// アイテム使用
						checkContinue( cost );
					}
					else
					{
						// 終了
						m_isEnd = true;
						m_state = State.END;
					}
				});
			}
		}

		// 継続チェック
		private void checkContinue( int cost )
		{
			// ITEM_WAIT keeps Update idle while the payment or the item dialog is pending.
			m_state = State.ITEM_WAIT;
			// Passes a negative amount to deduct the cost. On success the continue outcome is set
			// and the training data manager, if one exists, is reset for the next run. On failure
			// the player is offered a training item.
			if( GameStateManager.UserDataAddCostTraining( -cost , true ))
			{
				// 特別トレーニング
				m_isContinue = true;
				m_state = State.END;
				if( IndividualTrainingDataManager.IsExistInstance ){
					IndividualTrainingDataManager.Instance.Reset();
				}
			}
			else
			{
				callUseItemDialog();
			}
		}

		// アイテム使用ダイアログを呼ぶ
		private void callUseItemDialog()
		{
			// If an item was used, the cost is recomputed and payment retried, which reopens this
			// dialog if points are still short. Otherwise the flow returns to CONTINUE and asks
			// again at once.
			ItemManager.mInstance.ItemUseCategory(ItemCategoryId.FOR_TRAINING,
			                                      delegate(bool flg) {

				if( flg )
				{
					int cost = IndividualTrainingScene.GetTrainingCostMyPlayer( GameStateManager.mIndividualTrainingCoefficeient , m_resultParam.m_UserFootballer.id );
					checkContinue( cost );
				}
				else
				{
					m_state = State.CONTINUE;
					procContinue();
				}
			});
		}
		
		// OK処理
		private void clickOkProcess( Dialog dialog , int result )
		{
			// OK on the score dialog makes the next frame start the level-up report.
			m_state = State.LEVEL_UP_START;
		}

		// 表示用パネル情報取得
		private TrainingResultCommonWindow.PanelParam getShowPanelParam( ShowType show_type )
		{
			// Stays null for hidden panels, and that null is still added to the dialog's list.
			TrainingResultCommonWindow.PanelParam result = null;

			// 表示するパネルかどうか
			if( isPanelVisible( show_type ) )
			{
				string title = getPanelTitleText( show_type );
				string text = getPanelValueText( show_type );
				TrainingResultCommonWindow.PanelInfoType type = getPanelInfoType( show_type );
				bool is_animation = isPanelAnimation( show_type );

				result = new TrainingResultCommonWindow.PanelParam( title, text, type, is_animation );
			}

			return result;
		}

		// パネルタイトル文字取得
		private string getPanelTitleText( ShowType show_type )
		{
			string result = null;

			// 表示名取得
			if( (int)show_type >= 0 && (int)show_type < (int)ShowType.NUM )
			{
				result = PANEL_TITLE_MSG_ID_TABLE[(int)show_type];
			}
			// 翻訳
			if( result != null )
			{
				result = TextDataManager.Change( result );
			}

			return result;
		}

		// パネルvalue文字取得
		private string getPanelValueText( ShowType show_type )
		{
			string result = null;

			// 表示名取得
			if( (int)show_type >= 0 && (int)show_type < (int)ShowType.NUM )
			{
				result = PANEL_VALUE_MSG_ID_TABLE[(int)show_type];
			}
			// 翻訳
			if( result != null )
			{
				result = TextDataManager.Change( result );
				// パラメータ代入
				int param = getResultParamValue( show_type );
				if( show_type == ShowType.LEVEL_RATE ){
					// LEVEL_RATE is the one float display, for example 12370 / 10000 gives 1.237.
					float gain_on_exp_disp = (float)param / 10000.0f;
					result = TextFormatter.Format(result, gain_on_exp_disp );
				}
				else{
					result = TextFormatter.Format(result, param );
				}
			}

			return result;
		}

		// パネルの種類
		private TrainingResultCommonWindow.PanelInfoType getPanelInfoType( ShowType show_type )
		{
			TrainingResultCommonWindow.PanelInfoType result = TrainingResultCommonWindow.PanelInfoType.NORMAL;

			// 種類取得
			if( (int)show_type >= 0 && (int)show_type < (int)ShowType.NUM )
			{
				result = PANEL_TYPE_TABLE[(int)show_type];
			}

			return result;
		}

		// 表示するパネルかどうか
		private bool isPanelVisible( ShowType show_type )
		{
			// Only UNION_POINT can be hidden, when union features are disabled or the user's
			// guild_id is 0.
			bool result = true;

			if( show_type == ShowType.UNION_POINT )
			{
				// 連合関連から無効もしくは連合に未加入の場合は非表示にする
				result = !GameStateManager.DISABLE_UNION_FLG && ( GameStateManager.mUserData.mValue.guild_id != 0 );
			}

			return result;
		}

		// コインアニメーションさせるかどうか
		private	bool isPanelAnimation( ShowType show_type )
		{
			bool result = false;

			// COST animates with the special cost flag. RATE animates when its multiplier is not
			// 1, so m_Rate 2 animates and 1 does not.
			if( show_type == ShowType.COST )
			{
				result = GameStateManager.mIndividualTrainingSpecialCostFlag;
			}
			else if( show_type == ShowType.RATE )
			{
				result = ( getResultParamValue( show_type ) != 1 );
			}

			return result;
		}

		// パネルで表示するパラメータを取得
		private int getResultParamValue( ShowType show_type )
		{
			// Returns 0 when there is no ResultParam or for a type with no case, such as NUM.
			int result = 0;

			if( m_resultParam != null )
			{
				switch( show_type )
				{
				case ShowType.SCORE:		result = m_resultParam.m_Score;			break;
				case ShowType.COST:			result = m_resultParam.m_Cost;			break;
				case ShowType.TRANING_NUM:	result = m_resultParam.m_TrainingNum;	break;
				case ShowType.LEVEL_RATE:	result = m_resultParam.m_LevelRate;		break;
				case ShowType.RATE:			result = m_resultParam.m_Rate;			break;
				case ShowType.EXPERIENCE:	result = m_resultParam.m_FootballerExp;	break;
				case ShowType.SUPPORTER:	result = m_resultParam.m_ClubExp;		break;
				case ShowType.UNION_POINT:	result = m_resultParam.m_GuildPoint;	break;
				}
			}

			return result;
		}
	}
}
