/*
 * Plays back the results of finished guild cups one at a time. For each entry of
 * mFinishedGuildCupResults it may first load and play the championship scene, then shows the rank,
 * a praise message and the guild, individual and participation reward items, and finally calls
 * GoToMenu. Update drives two state levels: the outer STATE picks the screen, and INTERNAL_STATE
 * runs that screen's setup, per-frame work and teardown. A screen asks for another by writing
 * m_next_state, and Update then runs its TERM branch once before switching. IDLE is a shared wait
 * screen: pages store their follow-up in m_request_state, and an OK press sends control there
 * while advancing m_award_no.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GuildCup
{
	/// <summary>
	/// Every inspector reference below is dereferenced without null checks, and Init reads
	/// mFinishedGuildCupResults.Count directly, so both must be set before the component is
	/// enabled.
	/// </summary>
	public class GuildCupReward : MonoBehaviour {

		// 内部ステート.
		private enum INTERNAL_STATE
		{
			/// <summary>
			/// INIT runs once on entering a screen. MAIN runs every frame until the screen writes a
			/// different m_next_state. TERM runs once more in the frame before Update switches
			/// screens.
			/// </summary>
			INIT = 0,   // 初期化中.
			MAIN,   	// メイン.
			TERM,      	// 終了中.
			NUM,
		};
		
		// 状態
		enum STATE
		{
			/// <summary>
			/// IDLE is both the start state after OnEnable and the shared wait-for-OK screen
			/// between the result, comment and reward pages.
			/// </summary>
			IDLE = 0,			    // 待機.
			INIT,					// 初期化
			PRODUCTION,				// 演出
			RESULT,					// リザルト
			COMMENT,				// コメント
			GUILD_REWARD,			// 報酬(ギルド)
			INDIVIDUAL_REWARD,		// 報酬(個人)
			JOIN_REWARD,			// 報酬(参加賞)
			END,					// 終了
			NUM,
		};
		STATE m_now_state;          // 現在の状態.
		STATE m_next_state;         // 次の状態.
		/// <summary>
		/// This is the screen IDLE moves to once OK is pressed; every page writes it together with
		/// m_next_state = IDLE.
		/// </summary>
		STATE m_request_state;		// 次の次の状態
		INTERNAL_STATE m_internal_state;			// 内部ステート

		public GuildEventScene eGuildEvent;
		public Camera          eMainCamera;
		public Camera          eFrontCamera;
		public Image           eBlackScreen;
		public Image           eWindow;
		public Text			   eTextTitle;
		public GameObject	   eRankObject;
		public Image		   eImage1st;
		public Image		   eImage2nd;
		public Image		   eImage3rd;
		public Text		       eTextRank;
		public Text			   eTextGuildRank;
		public GameObject	   eReward;
		public Image		   eImageFrame;
		public RawImage		   eItemImage;
		public Text			   eItemImageText;
		public RawImage        eSecretary;
		public Image           eMessageImage;
		public Text            eMessageText;
		public Button          eBtnOk;

		/// <summary>
		/// A result whose guild_ranking is at or below this value plays the championship scene
		/// first. With the default 3, ranks 1 to 3 play it and rank 4 goes straight to the result
		/// page.
		/// </summary>
		[Range(1, 100)]
		[SerializeField]
		public int eProductionDisplayRank = 3;			// 演出を再生するランキング
		/// <summary>
		/// Among played results, a guild_ranking at or below this value uses PART.A and anything
		/// higher uses PART.B; with the default 1, only rank 1 gets PART.A.
		/// </summary>
		[Range(1, 100)]
		[SerializeField]
		public int eAPartDisplayRank = 1;				// Aパートに進出するランキング

		/// <summary>
		/// Number of seconds the result page waits, counted from its INIT, before the OK button
		/// appears.
		/// </summary>
		[Range( 0, 20 )]
		[SerializeField]
		public float        eResultAnimationTime  = 2;    // リザルトアニメーション時間.

		
		/// <summary>
		/// Set by ClickOk and read only by proc_idle. Each page clears it in INIT, so a press left
		/// over from an earlier page is dropped.
		/// </summary>
		private bool m_push_ok;  // OKボタン押したかどうか
		/// <summary>
		/// Index into mFinishedGuildCupResults. It is advanced only when the participation rewards
		/// of the current result run out.
		/// </summary>
		private int m_result_no;	// 何番目のギルドカップ結果か
		/// <summary>
		/// Index into the current award list. proc_idle adds one after every OK, and the guild,
		/// individual and participation lists each begin at 0.
		/// </summary>
		private int m_award_no;		// 何番目の報酬か
		/// <summary>
		/// Added to in Update before the fade and connection check, so time spent fading or
		/// connecting still counts toward eResultAnimationTime.
		/// </summary>
		private float m_elapsed_time;  // 経過時間.

		/// <summary>
		/// Set once the object returned by GetScene has a ChampionshipController. The production
		/// TERM branch clears it, so the next played result looks it up and initialises it again.
		/// </summary>
		private ChampionshipController m_championship_ctrl;		// チャンピオンシップコントローラ
		
		private void OnApplicationQuit()
		{
			// Destroys only this component, not its GameObject.
			Destroy(this);
		}
		
		void OnEnable()
		{
			// Starts from IDLE with INIT requested. Because the internal state is INIT rather than
			// MAIN, the switch takes two frames: the first moves IDLE to MAIN, and the second
			// turns it to TERM and switches.
			m_now_state = STATE.IDLE;
			m_next_state = STATE.IDLE;
			m_internal_state = INTERNAL_STATE.INIT;
			
			// Hides every overlay so only the main camera view shows until the result page turns
			// the overlays on.
			eMainCamera.gameObject.SetActive(true);
			eFrontCamera.gameObject.SetActive(false);
			eBlackScreen.gameObject.SetActive(false);
			eWindow.gameObject.SetActive(false);
			eTextTitle.gameObject.SetActive(false);
			eRankObject.gameObject.SetActive(false);
			eTextGuildRank.gameObject.SetActive(false);
			eReward.gameObject.SetActive(false);
			eMessageImage.gameObject.SetActive(false);
			eBtnOk.gameObject.SetActive(false);

			// Playback restarts from the first finished result each time the component is enabled.
			m_result_no = 0;
			m_award_no  = 0;
			m_next_state = STATE.INIT;
		}
		
		// Update is called once per frame
		void Update()
		{
			m_elapsed_time += Time.deltaTime;

			// フェード中は無反応.
			if(Fader.Instance.IsFade() == true ||
			   eGuildEvent.mMessanger.IsConnect() == true )
			{
				// Returning here halts the whole state machine, so no page advances while the
				// fader runs or the messenger is connecting.
				return;
			}
			
			// First half of a screen change: a pending change moves a running MAIN to TERM, so
			// this frame's proc call runs its TERM branch.
			if(m_now_state != m_next_state)
			{
				if(m_internal_state == INTERNAL_STATE.MAIN)
				{
					m_internal_state = INTERNAL_STATE.TERM;
				}
			}

			switch(m_now_state)
			{
			case STATE.IDLE:    proc_idle();   break;
			case STATE.INIT:	proc_init();   break;
			case STATE.PRODUCTION:  proc_production();   break;
			case STATE.RESULT:		proc_result();   break;
			case STATE.COMMENT:		proc_comment();   break;
			case STATE.GUILD_REWARD:		proc_guild_reward();   break;
			case STATE.INDIVIDUAL_REWARD:		proc_individual_reward();   break;
			case STATE.JOIN_REWARD:		proc_join_reward();   break;
			case STATE.END:		proc_end();   break;
			}
			
			// Second half: once TERM has run, the new screen begins at INIT on the next frame.
			// Pages that set TERM themselves during INIT switch in this same frame.
			if(m_now_state != m_next_state)
			{
				if(m_internal_state == INTERNAL_STATE.TERM)
				{
					m_now_state = m_next_state;
					m_internal_state = INTERNAL_STATE.INIT;
				}
			}
		}
		
		/// <summary>
		/// Leaves all state fields as they are, so the screen logic carries on at the next Update
		/// while the component stays enabled.
		/// </summary>
		public void Exit()
		{
			eFrontCamera.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// OKボタンを押す
		/// </summary>
		public void ClickOk()
		{
			// Only records the press. proc_idle acts on it in a later frame, and the other screens
			// ignore it.
			m_push_ok = true;
			Sound.PlayDecideSE();
		}
		
		/// <summary>
		/// 何もしない
		/// </summary>
		private void proc_idle()
		{
			switch(m_internal_state)
			{
			// 初期化.
			case INTERNAL_STATE.INIT:
				// IDLE has no setup, so it goes straight to waiting.
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
				
			// メイン.
			case INTERNAL_STATE.MAIN:
				if (m_push_ok == true)
				{
					// Hides OK at once, so a second tap has no button to hit while the switch to
					// the requested screen is under way.
					eBtnOk.gameObject.SetActive(false);
					m_push_ok = false;
					m_next_state    = m_request_state;
					// Example: the comment page sets m_award_no to -1 and requests GUILD_REWARD,
					// so this OK makes it 0 and the first guild award is shown. After the result
					// page, this increment is overwritten by the comment page.
					m_award_no++;
				}
				break;
				
			// 終了.
			case INTERNAL_STATE.TERM:
				break;
			}			
		}
		
		/// <summary>
		/// 初期化処理
		/// </summary>
		private void proc_init()
		{
			switch(m_internal_state)
			{
			// 初期化.
			case INTERNAL_STATE.INIT:
				// Fade Out.
				if (eGuildEvent.mMessanger.mFinishedGuildCupResults[m_result_no].guild_ranking <= eProductionDisplayRank)
				{
					// Fades out only when the championship scene will play; the matching fade-in
					// comes from the production TERM branch.
					Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f, false);
				}
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
				
			// メイン.
			case INTERNAL_STATE.MAIN:
				// The scene load starts here and is awaited in proc_production. A lower-placed
				// result skips the scene and goes straight to the result page, with no fade.
				if (eGuildEvent.mMessanger.mFinishedGuildCupResults[m_result_no].guild_ranking <= eProductionDisplayRank)
				{
					eFrontCamera.gameObject.SetActive(false);
					SceneChanger.Instance.SceneLoad(SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER);
					m_next_state    = STATE.PRODUCTION;
				}
				else 
				{
					m_next_state    = STATE.RESULT;
				}
				break;
				
			// 終了.
			case INTERNAL_STATE.TERM:
				break;
			}			
		}
		
		/// <summary>
		/// 演出処理
		/// </summary>
		private void proc_production()
		{
			switch(m_internal_state)
			{
			// 初期化.
			case INTERNAL_STATE.INIT:
				// リザルトがない場合、リザルト表示へ
				if (eGuildEvent.mMessanger.mFinishedGuildCupResults == null ||
			    	m_result_no >= eGuildEvent.mMessanger.mFinishedGuildCupResults.Count)
				{
					m_next_state = STATE.RESULT;
				}
				else 
				{
					// シーンロード待ち
					if (SceneChanger.Instance.IsLoaded (SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER) != true)
					{
						// Stays in INIT and retries every frame until the SceneLoad started by
						// proc_init has finished.
						break;
					}
					
					// シーンを有効化
					if (SceneChanger.Instance.IsActive (SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER) != true)
					{
					    SceneChanger.Instance.SceneSetActive (SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER, true);
					}
					
					// チャンピオンシップコントローラ初期化
					if (m_championship_ctrl != null) 
					{
						// 初期化完了待ち
						if (m_championship_ctrl.IsInitEnd () != true) 
						{
							// Waits here each frame until the controller reports that its Init is
							// done; only then are the overlays hidden.
							break;
						}
					}
					else 
					{
						var scne = SceneChanger.Instance.GetScene(SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER);
						
						if (scne != null) 
						{
							m_championship_ctrl = scne.GetComponent<ChampionshipController>();

							if (m_championship_ctrl != null)
							{
								// Example with eAPartDisplayRank at 1: a guild_ranking of 1 stays
								// PART.A, while 2 or 3 becomes PART.B.
								ChampionshipController.PART part = ChampionshipController.PART.A;

								// アウェイチームはBパートで見させる
								if( eGuildEvent.mMessanger.mFinishedGuildCupResults[m_result_no].guild_ranking > eAPartDisplayRank )
								{
									part = ChampionshipController.PART.B;
								}

								// スケジュールIDから試合の演出パターンとか解説とかを入れておく
								int schedule_id = eGuildEvent.mMessanger.mCurrentGuildCupScheduleId == null ? 0 : (int)eGuildEvent.mMessanger.mCurrentGuildCupScheduleId;
								// A null schedule id becomes 0. When no schedule row exists, the
								// call below falls back to stadium type 1 and the generic
								// cup-close text.
								var schedule_data = GuildCupSchedulesDataManager.Get( schedule_id );

								// Init is called only on the frame the controller is first found;
								// later frames take the IsInitEnd branch above.
								// ChampionshipEndCallback is how the controller ends the
								// production.
								m_championship_ctrl.Init(ChampionshipEndCallback, eGuildEvent.mMessanger.mFinishedGuildCupResults[m_result_no].guild_ranking, part,
								                       schedule_data==null ? 1 : schedule_data.stadium_type,
								                       schedule_data==null ? TextDataManager.Change("MSG_GUILDCUP_B_GUILDCUPCLOSE2") : schedule_data.name,
								                       eGuildEvent.mMessanger.mGuild.field_guild_uniform_items,
								                       eGuildEvent.mMessanger.mGuild.keeper_guild_uniform_items);
							}
						}
						// Leaves the frame whether or not the controller was found; the next frame
						// tries again or waits for its init.
						break;
					}
					
					// Hides the black screen and window, which may still be on from a previous
					// result's reward pages, so they do not cover the scene.
					eBlackScreen.gameObject.SetActive(false);
					eWindow.gameObject.SetActive(false);
					m_internal_state = INTERNAL_STATE.MAIN;
					break;
				}
				break;
			// メイン.
			case INTERNAL_STATE.MAIN:
				// Nothing to do while the match plays. ChampionshipEndCallback sets m_next_state
				// to RESULT, which moves this screen to TERM.
				break;
			// 終了.
			case INTERNAL_STATE.TERM:
				// Runs once on leaving: it deactivates the championship scene, fades back in after
				// the fade-out from proc_init, and drops the controller so the next played result
				// fetches it again.
				SceneChanger.Instance.SceneSetActive (SceneChanger.SceneName.CHAMPIONSHIP_CONTROLLER, false);
				Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f, false);
				m_championship_ctrl = null;
				break;
			}			
		}

		/// <summary>
		/// 試合結果表示処理
		/// </summary>
		private void proc_result()
		{
			switch(m_internal_state)
			{
			// 初期化.
			case INTERNAL_STATE.INIT:
				// Turns the front camera back on, because proc_init turned it off before loading
				// the championship scene.
				eFrontCamera.gameObject.SetActive(true);
				// Fills the title, rank display, member rank and praise message for m_result_no.
				// The message stays hidden until the comment page shows eMessageImage.
				Init();
				eBlackScreen.gameObject.SetActive(true);
				eTextTitle.gameObject.SetActive(true);
				eRankObject.gameObject.SetActive(true);
				eTextGuildRank.gameObject.SetActive(true);
				eReward.gameObject.SetActive(false);
				eMessageImage.gameObject.SetActive(false);
				eBtnOk.gameObject.SetActive(false);
				m_push_ok = false;
				eWindow.gameObject.SetActive(true);
				// Restarts the timer here, so eResultAnimationTime counts from this page and not
				// from when the component was enabled.
				m_elapsed_time = 0.0f;
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
				
			// メイン.
			case INTERNAL_STATE.MAIN:
				// 演出終了
				if (m_elapsed_time >= eResultAnimationTime)
				{
					// With the default of 2 seconds, OK appears two seconds after INIT. Setting
					// m_next_state here sends the page through TERM to IDLE, which waits for OK
					// and then opens COMMENT.
					eBtnOk.gameObject.SetActive(true);
					m_next_state    = STATE.IDLE;
					m_request_state = STATE.COMMENT;
				}
				break;
				
			// 終了.
			case INTERNAL_STATE.TERM:
				break;
			}			
		}
		
		
		/// <summary>
		/// メッセージ表示処理
		/// </summary>
		private void proc_comment()
		{
			switch(m_internal_state)
			{
			// 初期化.
			case INTERNAL_STATE.INIT:
				eBlackScreen.gameObject.SetActive(true);
				eTextTitle.gameObject.SetActive(false);
				eRankObject.gameObject.SetActive(false);
				eTextGuildRank.gameObject.SetActive(false);
				eReward.gameObject.SetActive(false);
				eMessageImage.gameObject.SetActive(true);
				eBtnOk.gameObject.SetActive(false);
				m_push_ok = false;
				eWindow.gameObject.SetActive(true);
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
				
			// メイン.
			case INTERNAL_STATE.MAIN:
				// Shows OK on the first MAIN frame and asks for the IDLE wait straight away;
				// eMessageText was already filled by Init on the result page.
				eBtnOk.gameObject.SetActive(true);
				m_next_state    = STATE.IDLE;
				m_request_state = STATE.GUILD_REWARD;
				m_award_no  = -1;	// 待機状態で加算されて0になる
				break;
				
			// 終了.
			case INTERNAL_STATE.TERM:
				break;
			}			
		}
		
		/// <summary>
		/// ギルド報酬表示処理
		/// </summary>
		private void proc_guild_reward()
		{
			switch(m_internal_state)
			{
			// 初期化.
			case INTERNAL_STATE.INIT:
				// Moves on to individual rewards when the list is missing, empty or fully shown.
				// Example with two guild awards: m_award_no goes 0, 1, 2 through IDLE, and at 2
				// this check passes.
				if (eGuildEvent.mMessanger.mFinishedGuildCupResults == null ||
				    m_result_no >= eGuildEvent.mMessanger.mFinishedGuildCupResults.Count ||
				    eGuildEvent.mMessanger.mFinishedGuildCupResults [m_result_no].guild_award_items == null ||
				    eGuildEvent.mMessanger.mFinishedGuildCupResults [m_result_no].guild_award_items.Count <= 0 ||
				    m_award_no >= eGuildEvent.mMessanger.mFinishedGuildCupResults [m_result_no].guild_award_items.Count)
				{
					eBtnOk.gameObject.SetActive(false);
					m_next_state    = STATE.INDIVIDUAL_REWARD;
					// Setting TERM here directly lets Update switch to INDIVIDUAL_REWARD in this
					// same frame.
					m_internal_state = INTERNAL_STATE.TERM;
					// Individual rewards begin at index 0 without passing through IDLE, so the OK
					// that ended the guild list shows the first individual item directly.
					m_award_no  = 0;
				}
				else 
				{
					eBlackScreen.gameObject.SetActive(true);
					eTextTitle.gameObject.SetActive(false);
					eRankObject.gameObject.SetActive(false);
					eTextGuildRank.gameObject.SetActive(false);
					eReward.gameObject.SetActive(true);
					eMessageImage.gameObject.SetActive(false);
					eBtnOk.gameObject.SetActive(false);
					m_push_ok = false;
					eWindow.gameObject.SetActive(true);
					// init reads m_now_state, which is GUILD_REWARD here, to pick
					// guild_award_items[m_award_no].
					init();
					m_internal_state = INTERNAL_STATE.MAIN;
					break;
				}
				break;
			// メイン.
			case INTERNAL_STATE.MAIN:
				// Requests this same screen again through IDLE, so each OK shows the next guild
				// award until the INIT check above runs out.
				eBtnOk.gameObject.SetActive(true);
				m_next_state    = STATE.IDLE;
				m_request_state = STATE.GUILD_REWARD;
				break;
			// 終了.
			case INTERNAL_STATE.TERM:
				break;
			}			
		}
		
		
		/// <summary>
		/// 個人報酬表示処理
		/// </summary>
		private void proc_individual_reward()
		{
			switch(m_internal_state)
			{
			// 初期化.
			case INTERNAL_STATE.INIT:
				// Same skip rule as the guild list, except that it moves on to the participation
				// rewards.
				if (eGuildEvent.mMessanger.mFinishedGuildCupResults == null ||
				    m_result_no >= eGuildEvent.mMessanger.mFinishedGuildCupResults.Count ||
				    eGuildEvent.mMessanger.mFinishedGuildCupResults [m_result_no].individual_award_items == null ||
				    eGuildEvent.mMessanger.mFinishedGuildCupResults [m_result_no].individual_award_items.Count <= 0 ||
				    m_award_no >= eGuildEvent.mMessanger.mFinishedGuildCupResults [m_result_no].individual_award_items.Count)
				{
					eBtnOk.gameObject.SetActive(false);
					m_next_state    = STATE.JOIN_REWARD;
					m_internal_state = INTERNAL_STATE.TERM;
					m_award_no  = 0;
				}
				else 
				{
					eBlackScreen.gameObject.SetActive(true);
					eTextTitle.gameObject.SetActive(false);
					eRankObject.gameObject.SetActive(false);
					eTextGuildRank.gameObject.SetActive(false);
					eReward.gameObject.SetActive(true);
					eMessageImage.gameObject.SetActive(false);
					eBtnOk.gameObject.SetActive(false);
					m_push_ok = false;
					eWindow.gameObject.SetActive(true);
					init();
					m_internal_state = INTERNAL_STATE.MAIN;
					break;
				}
				break;
			// メイン.
			case INTERNAL_STATE.MAIN:
				eBtnOk.gameObject.SetActive(true);
				m_next_state    = STATE.IDLE;
				// Loops through IDLE on this screen, like the guild rewards, showing one item per
				// OK.
				m_request_state = STATE.INDIVIDUAL_REWARD;
				break;
			// 終了.
			case INTERNAL_STATE.TERM:
				break;
			}			
		}
		
		/// <summary>
		/// 参加賞報酬表示処理
		/// </summary>
		private void proc_join_reward()
		{
			switch(m_internal_state)
			{
			// 初期化.
			case INTERNAL_STATE.INIT:
				// When the participation list is missing, empty or used up, the current result is
				// finished.
				if (eGuildEvent.mMessanger.mFinishedGuildCupResults == null ||
				    m_result_no >= eGuildEvent.mMessanger.mFinishedGuildCupResults.Count ||
				    eGuildEvent.mMessanger.mFinishedGuildCupResults [m_result_no].join_award_items == null ||
				    eGuildEvent.mMessanger.mFinishedGuildCupResults [m_result_no].join_award_items.Count <= 0 ||
				    m_award_no >= eGuildEvent.mMessanger.mFinishedGuildCupResults [m_result_no].join_award_items.Count)
				{
					eBtnOk.gameObject.SetActive(false);
					// Example with two finished results: after the first, m_result_no becomes 1
					// and INIT replays the flow for it. After the second it becomes 2, equal to
					// Count, and END follows.
					m_result_no++;
					// 終了
					if (m_result_no < eGuildEvent.mMessanger.mFinishedGuildCupResults.Count)
					{
						m_next_state    = STATE.INIT;
					}
					else
					{
						m_next_state    = STATE.END;
					}
					m_internal_state = INTERNAL_STATE.TERM;
					m_award_no  = 0;
				}
				else 
				{
					eBlackScreen.gameObject.SetActive(true);
					eTextTitle.gameObject.SetActive(false);
					eRankObject.gameObject.SetActive(false);
					eTextGuildRank.gameObject.SetActive(false);
					eReward.gameObject.SetActive(true);
					eMessageImage.gameObject.SetActive(false);
					eBtnOk.gameObject.SetActive(false);
					m_push_ok = false;
					eWindow.gameObject.SetActive(true);
					init();
					m_internal_state = INTERNAL_STATE.MAIN;
					break;
				}
				break;
			// メイン.
			case INTERNAL_STATE.MAIN:
				eBtnOk.gameObject.SetActive(true);
				m_next_state    = STATE.IDLE;
				m_request_state = STATE.JOIN_REWARD;
				break;
			// 終了.
			case INTERNAL_STATE.TERM:
				break;
			}			
		}
		
		/// <summary>
		/// 終了処理
		/// </summary>
		private void proc_end()
		{
			switch(m_internal_state)
			{
			// 初期化.
			case INTERNAL_STATE.INIT:
				// Hides the front camera and the OK button before leaving; the menu call comes in
				// MAIN on the next frame.
				eFrontCamera.gameObject.SetActive(false);
				eBtnOk.gameObject.SetActive(false);
				m_push_ok = false;
				m_internal_state = INTERNAL_STATE.MAIN;
				break;
				
			// メイン.
			case INTERNAL_STATE.MAIN:
				// Called on every frame this branch runs, because MAIN never changes m_next_state.
				eGuildEvent.GoToMenu();
				break;
				
			// 終了.
			case INTERNAL_STATE.TERM:
				break;
			}
			
		}
		
		/// <summary>
		/// 初期化
		/// </summary>
		public void Init()
		{
			// Does nothing once every result has been shown. The title keeps its old text when the
			// schedule id has no data.
			if (m_result_no < eGuildEvent.mMessanger.mFinishedGuildCupResults.Count)
			{
				// スケジュール情報取得
				int schedule_id = eGuildEvent.mMessanger.mCurrentGuildCupScheduleId == null ? 0 : (int)eGuildEvent.mMessanger.mCurrentGuildCupScheduleId;
				var schedule_data = GuildCupSchedulesDataManager.Get( schedule_id );

				if (schedule_data != null)
				{
					eTextTitle.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_GUILDCUPTITLE"), schedule_data.name);
				}

				// ギルド戦の順位を表示
				int rank = eGuildEvent.mMessanger.mFinishedGuildCupResults[m_result_no].guild_ranking;
				// Ranks 1 to 3 show one medal image and hide the numeric text. A rank of 0 or
				// below hides all three images and the text.
				if(rank < 4)
				{
					eImage1st.gameObject.SetActive(rank == 1);
					eImage2nd.gameObject.SetActive(rank == 2);
					eImage3rd.gameObject.SetActive(rank == 3);
					eTextRank.gameObject.SetActive(false);
				}
				else
				{
					eImage1st.gameObject.SetActive(false);
					eImage2nd.gameObject.SetActive(false);
					eImage3rd.gameObject.SetActive(false);
					eTextRank.gameObject.SetActive(true);
					// Ranks of 4 or more show the number followed by the suffix from
					// GameCommonManager.GetRankEndString for that rank.
					eTextRank.text = rank.ToString() + GameCommonManager.GetRankEndString(rank);
				}

				// 代表戦の順位を表示
				eTextGuildRank.text = string.Format(TextDataManager.Change("MSG_GUILDCUP_T_GUILDMEMBERRANK"),  eGuildEvent.mMessanger.mFinishedGuildCupResults[m_result_no].in_guild_ranking.ToString());
				
				// 順位に応じたメッセージ
				GuildCupPraiseTextsData data = GuildCupPraiseTextsDataManager.GetRankData(rank);
				// When no praise row exists for this rank, eMessageText keeps whatever it held
				// from an earlier result.
				if(data != null)
				{
					// Only ranks 2 and 3 pass the rank as a second format argument; rank 1 and
					// ranks of 4 or more pass only the guild name.
					if (rank > 1 && rank < 4)
					{
						eMessageText.text = string.Format(GameStateManager.GetAssistantMessage(data.text_key), eGuildEvent.mMessanger.mGuild.guild_name, rank.ToString());
					}
					else
					{
						eMessageText.text = string.Format(GameStateManager.GetAssistantMessage(data.text_key), eGuildEvent.mMessanger.mGuild.guild_name);
					}
				}
			}
		}
		
		/// <summary>
		/// 初期化
		/// </summary>
		private void init()
		{
			// The reward screens call this while they are the current state, so m_now_state picks
			// which list to read. m_award_no indexes into that list.
			if (m_result_no < eGuildEvent.mMessanger.mFinishedGuildCupResults.Count &&
				eGuildEvent.mMessanger.mFinishedGuildCupResults [m_result_no] != null)
			{
				switch (m_now_state)
				{
				case STATE.GUILD_REWARD:
					if (m_award_no < eGuildEvent.mMessanger.mFinishedGuildCupResults [m_result_no].guild_award_items.Count &&
					    eGuildEvent.mMessanger.mFinishedGuildCupResults [m_result_no].guild_award_items [m_award_no] != null)
					{
						set_guild_award (eGuildEvent.mMessanger.mFinishedGuildCupResults [m_result_no].guild_award_items [m_award_no]);
					}
					break;
				case STATE.INDIVIDUAL_REWARD:
					if (m_award_no < eGuildEvent.mMessanger.mFinishedGuildCupResults [m_result_no].individual_award_items.Count &&
					    eGuildEvent.mMessanger.mFinishedGuildCupResults [m_result_no].individual_award_items [m_award_no] != null)
					{
						set_award (eGuildEvent.mMessanger.mFinishedGuildCupResults [m_result_no].individual_award_items [m_award_no]);
					}
					break;
				case STATE.JOIN_REWARD:
					if (m_award_no < eGuildEvent.mMessanger.mFinishedGuildCupResults [m_result_no].join_award_items.Count &&
					    eGuildEvent.mMessanger.mFinishedGuildCupResults [m_result_no].join_award_items [m_award_no] != null)
					{
						set_award (eGuildEvent.mMessanger.mFinishedGuildCupResults [m_result_no].join_award_items [m_award_no]);
					}
					break;
				}
			}
		}
		
		
		/// <summary>
		/// ギルド報酬を表示設定
		/// </summary>
		/// <param name="award">Award.</param>
		private void set_guild_award(AwardGuildItem award)
		{
			// If no guild item data exists for the id, the image and text from the previous item
			// stay on screen.
			GuildItemsData itemData = GuildItemsDataManager.Get( award.guild_item_id );
			if (itemData != null)
			{
				eImageFrame.gameObject.SetActive(true);
				eItemImage.texture = itemData.LoadImage();
				// Disables the RawImage when LoadImage returns null, so it is not drawn without a
				// texture.
				eItemImage.enabled = eItemImage.texture != null;
				eItemImageText.text = string.Format(GameStateManager.GetAssistantMessage("MSG_GUILDCUP_S_GUILDCUPREWORDITEM"), itemData.name, award.cnt.ToString());
				eItemImageText.text = itemData.name;
			}
		}
		
		/// <summary>
		/// 個人報酬を表示設定
		/// </summary>
		/// <param name="award">Award.</param>
		private void set_award(AwardItem award)
		{
			// 選手
			if (award.target_type == GuildCupCommonDefine.AwardType.Footballer) 
			{
				// The footballer is built with target_value as its id, and award.cnt is passed to
				// SetupMyTeam.
				OwnedFootballerData footballer = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, award.target_value);
				footballer.SetupMyTeam(award.cnt);
				if (footballer != null)
				{
					// Footballer rewards hide eImageFrame and leave eItemImage untouched.
					eImageFrame.gameObject.SetActive(false);
					eItemImageText.text = string.Format(GameStateManager.GetAssistantMessage("MSG_GUILDCUP_S_GUILDCUPREWORDPLAYER"), footballer.commonData.name);
					eItemImageText.text = footballer.commonData.name;
				}
			}
			// 道具
			else if (award.target_type == GuildCupCommonDefine.AwardType.Item)
			{
				var data = ItemDataManager.Get( award.target_value );
				if (data != null)
				{
					eImageFrame.gameObject.SetActive(true);
					// Regular items use LoadIcon, whereas guild items use LoadImage.
					eItemImage.texture = data.LoadIcon();
					eItemImage.enabled = eItemImage.texture != null;
					eItemImageText.text = string.Format(GameStateManager.GetAssistantMessage("MSG_GUILDCUP_S_GUILDCUPREWORDITEM"), data.name, award.cnt.ToString());
					eItemImageText.text = data.name;
				}
			}
			// マキシマム選手
			else if (award.target_type == GuildCupCommonDefine.AwardType.Max_Footballer)
			{
				// The max footballer row is looked up first. The displayed footballer is then
				// built from its pc_footballer_id and set up from the row itself.
				MaxFootballerData data = MaxFootballerDataManager.Get( award.target_value );
				if( data != null )
				{
					OwnedFootballerData footballer = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, data.pc_footballer_id);
					footballer.SetupMaxFootballer( data );
					if (footballer != null)
					{
						eImageFrame.gameObject.SetActive(false);
						eItemImageText.text = string.Format(GameStateManager.GetAssistantMessage("MSG_GUILDCUP_S_GUILDCUPREWORDPLAYER"), footballer.commonData.name);
						eItemImageText.text = footballer.commonData.name;
					}
				}
			}
		}

		/// <summary>
		/// チャンピオンシップ終了コールバック
		/// </summary>
		private void ChampionshipEndCallback()
		{
			// Called by the championship controller. While production is in MAIN, this moves it to
			// TERM on the next Update, which deactivates the scene and fades in before the result
			// page opens.
			m_next_state = STATE.RESULT;
		}
	}
}
