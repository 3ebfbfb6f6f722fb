/*
 * Guides the player through a fixed gacha tutorial, choosing each step from saved tutorial event
 * flags. TUTORIAL_DATA maps flag keys to stages, and getTutorialState picks the furthest stage
 * whose flag is set. Callers pass the current sub-screen to TutorialLock and TutorialProc, which
 * cache the stage and screen, adjust menus and open secretary dialogs. Update then reapplies
 * screen locks every frame from that cached pair. Dialog callbacks clear the mask, set further
 * flags and may send save data, and IsSendUserSaveData reports when that send has finished.
 */
using UnityEngine;
using UnityEngine.UI;
using Utage;

namespace Scout
{
	public class ScoutTutorial : MonoBehaviour
	{
		public ScoutScene eScoutScene;

		public Image eMaskImage;

		public Animator eCursorAnimator;

		/// <summary>
		/// Signature of the close handlers passed to setSecretary; each one runs after the
		/// secretary dialog closes.
		/// </summary>
		public delegate void Callback();

		/// <summary>
		/// The numeric values follow the order of progress. Only NON has no flag key in
		/// TUTORIAL_DATA.
		/// </summary>
		private enum TutorialState
		{
			NON = -1,
			FIRST_SCOUT_BEFORE = 0, //ガチャ説明'０'
			FIRST_SCOUT = 1, //デモ本戦番組へ出向するよう指示'１'
			FIRST_SCOUT_END = 2, //ゲーム：１回目オフラインデモ本戦終了'２'
			SECOND_SCOUT_BEFORE = 3, //有償ガチャの説明１'３'
			SECOND_SCOUT_DESCRIPTION = 4, //有償ガチャの説明２'４'
			SECOND_SCOUT_END = 5, //ゲーム：リザルトの後の出場履歴画面'５'
			SCOUT_TUTORIAL_END = 6, //リトライガチャ説明'６'
		}

		/// <summary>
		/// Pairs a tutorial stage with the save-data event flag key that marks it as reached.
		/// </summary>
		private class ScoutTutorialInfo
		{
			public TutorialState state;
			public string key;

			public ScoutTutorialInfo(TutorialState _state, string _key)
			{
				state = _state;
				key = _key;
			}
		}

		/// <summary>
		/// Set once a stage's dialog has been shown, so TutorialProc does not open it again.
		/// Cleared when the stage changes, by some dialog callbacks, by OnEnable, and when a
		/// pending save send completes.
		/// </summary>
		private bool m_isTutorial = false;
		/// <summary>
		/// Stage last computed by TutorialLock or TutorialProc; Update reads it but never
		/// recomputes it.
		/// </summary>
		private TutorialState m_tutorialState = TutorialState.NON;
		/// <summary>
		/// Sub-screen last passed in by the caller; Update uses it to choose which screen's locks
		/// to reapply.
		/// </summary>
		private ScoutScene.State m_sceneState = ScoutScene.State.NON;

		/// <summary>
		/// Order matters: getTutorialState scans from the end, and getTutorialStateKey returns the
		/// first match. Two keys map to SCOUT_TUTORIAL_END, so
		/// getTutorialStateKey(SCOUT_TUTORIAL_END) always returns the earlier of them.
		/// </summary>
		private readonly ScoutTutorialInfo[] TUTORIAL_DATA =
			{
				new ScoutTutorialInfo(TutorialState.NON, null),
				new ScoutTutorialInfo(TutorialState.FIRST_SCOUT_BEFORE,		"TUTORIAL_STATUS_SIGN_UP"),
				new ScoutTutorialInfo(TutorialState.FIRST_SCOUT,			"TUTORIAL_STATUS_ADVERTISE_DEMO_OPEN"),
				new ScoutTutorialInfo(TutorialState.FIRST_SCOUT_END,		"TUTORIAL_STATUS_PLAY_GACHA_1"),
				new ScoutTutorialInfo(TutorialState.SECOND_SCOUT_BEFORE,	"TUTORIAL_STATUS_MATCH_1_END"),
				new ScoutTutorialInfo(TutorialState.SECOND_SCOUT_DESCRIPTION,	"TUTORIAL_STATUS_RECEIVE_ACHIEVEMENT_AWARD"),
				new ScoutTutorialInfo(TutorialState.SECOND_SCOUT_END,		"TUTORIAL_STATUS_PLAY_GACHA_2"),
				new ScoutTutorialInfo(TutorialState.SCOUT_TUTORIAL_END,		"TUTORIAL_STATUS_SAVE_DAILY_TRAINING"),
				new ScoutTutorialInfo(TutorialState.SCOUT_TUTORIAL_END,		"TUTORIAL_STATUS_COMPULSORY_END"),
			};

		/// <summary>
		/// Reapplies locks every frame, because the screens may reset their buttons between calls.
		/// It depends on the stage and screen cached by the last TutorialLock or TutorialProc call.
		/// </summary>
		private void Update()
		{
			switch (m_tutorialState)
			{
				case TutorialState.NON:
				case TutorialState.SECOND_SCOUT_BEFORE:
				case TutorialState.SCOUT_TUTORIAL_END:
					break;

				case TutorialState.FIRST_SCOUT_BEFORE:
				case TutorialState.FIRST_SCOUT:
					if (m_sceneState == ScoutScene.State.INTRO)
					{
						if (eScoutScene != null)
						{
							if (eScoutScene.GetScoutTop() != null)
							{
								eScoutScene.GetScoutTop().LockTutorial(ScoutScene.TutorialFiveGachaScheduleId);
							}
						}
					}
					break;

				case TutorialState.FIRST_SCOUT_END:
					break;

				case TutorialState.SECOND_SCOUT_DESCRIPTION:
					if(m_sceneState == ScoutScene.State.INTRO)
					{
						if (eScoutScene != null)
						{
							if (eScoutScene.GetScoutTop() != null)
							{
								eScoutScene.GetScoutTop().LockTutorial(ScoutScene.TutorialRetryGachaScheduleId);
							}
						}
					}
					break;

				// On the top screen this stage locks through three calls: the id-specific lock,
				// the general LockTutorial, and Lock with the retry id from the block below. On
				// the result screen it darkens the result status panel instead.
				case TutorialState.SECOND_SCOUT_END:
					if (m_sceneState == ScoutScene.State.INTRO)
					{
						if (eScoutScene != null)
						{
							if (eScoutScene.GetScoutTop() != null)
							{
								eScoutScene.GetScoutTop().LockTutorial(ScoutScene.TutorialRetryGachaScheduleId);
								if (m_tutorialState == TutorialState.SECOND_SCOUT_END)
								{
									eScoutScene.GetScoutTop().LockTutorial();
								}
							}
						}
					}
					else if (m_sceneState == ScoutScene.State.RESULT)
					{
						if (eScoutScene != null)
						{
							if (eScoutScene.GetScoutResult() != null)
							{
								if(eScoutScene.GetScoutResult().eScoutResultStatus != null)
								{
									//ガチャ暗転処理
									eScoutScene.GetScoutResult().eScoutResultStatus.LockTutorialSecondScoutEnd();
								}
							}
						}
					}
					// Runs after the branch above, so on the intro screen Lock is applied on top
					// of the tutorial locks every frame.
					if (m_tutorialState == TutorialState.SECOND_SCOUT_END)
					{
						if (m_sceneState == ScoutScene.State.INTRO)
						{
							if (eScoutScene != null)
							{
								if (eScoutScene.GetScoutTop() != null)
								{
									eScoutScene.GetScoutTop().Lock(ScoutScene.TutorialRetryGachaScheduleId);
								}
							}
						}
					}
					break;
			}
		}

		/// <summary>
		/// 暗転の初期化
		/// </summary>
		private void OnEnable()
		{
			// The mask starts hidden; setSecretary shows it again when a dialog opens.
			eMaskImage.gameObject.SetActive(false);

			m_isTutorial = false;

			// Resets the cursor, top-screen locks, tutorial manager mask and button, and the back
			// button each time the object is enabled.
			ScreenOff();
		}

		/// <summary>
		/// チュートリアルモードのチェック
		/// </summary>
		private TutorialState getTutorialState()
		{
			// Walks from the most advanced entry backward, so the latest reached flag wins.
			// Example: if the flags for FIRST_SCOUT_BEFORE and FIRST_SCOUT_END are both set, the
			// result is FIRST_SCOUT_END. The null key on the NON entry is skipped, and NON is
			// returned when no flag is set.
			for (int i = TUTORIAL_DATA.Length - 1; i >= 0; i--)
			{
				if (!string.IsNullOrEmpty(TUTORIAL_DATA[i].key))
				{
					if (SaveDataManager.Data.m_TutorialEventData.GetEventFlag(TUTORIAL_DATA[i].key))
					{
						return TUTORIAL_DATA[i].state;
					}
				}
			}

			return TutorialState.NON;
		}

		/// <summary>
		/// チュートリアルステートについているキー取得
		/// </summary>
		private string getTutorialStateKey(TutorialState state)
		{
			// Returns the key of the first entry with this stage; NON yields null.
			for (int i = 0; i < TUTORIAL_DATA.Length; i++)
			{
				if (state == TUTORIAL_DATA[i].state)
				{
					return TUTORIAL_DATA[i].key;
				}
			}

			return null;
		}

		/// <summary>
		/// チュートリアル開始時の初期設定
		/// </summary>
		public void TutorialLock(ScoutScene.State state)
		{
			// The stage is recomputed from save data on every call, so flags set elsewhere take
			// effect here.
			TutorialState tutorialState = getTutorialState();

			// A new stage means its dialog has not been shown yet, so the guard is cleared.
			if (m_tutorialState != tutorialState)
			{
				m_isTutorial = false;
			}

			m_tutorialState = tutorialState;
			m_sceneState = state;

			switch (m_tutorialState)
			{
				case TutorialState.NON:
				case TutorialState.SECOND_SCOUT_BEFORE:
				case TutorialState.SCOUT_TUTORIAL_END:
					break;

				// Footer changes apply only while no dialog has been shown for this stage.
				case TutorialState.FIRST_SCOUT_BEFORE:
				case TutorialState.FIRST_SCOUT:
					if (m_sceneState == ScoutScene.State.INTRO)
					{
						if (!m_isTutorial)
						{
							MenuCommon.Instance.setFooterBtnDisable(false);
							MenuCommon.Instance.DisableFooterMenu();
						}
					}
					break;

				case TutorialState.FIRST_SCOUT_END:
					if (m_sceneState == ScoutScene.State.INTRO)
					{
						//フッター誘導
						inductionFooter();
					}
					else if (m_sceneState == ScoutScene.State.DETAIL || m_sceneState == ScoutScene.State.RESULT || m_sceneState == ScoutScene.State.HISTORY)
					{
						//裏面の戻る誘導
						inductionBack();
					}
					break;

				// Darkens the top screen and disables the footer and header gauge before
				// TutorialProc sets the retry button.
				case TutorialState.SECOND_SCOUT_DESCRIPTION:
					if (m_sceneState == ScoutScene.State.INTRO)
					{
						if (!m_isTutorial)
						{
							if (eScoutScene != null)
							{
								if (eScoutScene.GetScoutTop() != null)
								{
									eScoutScene.GetScoutTop().LockTutorial();
								}
							}
							MenuCommon.Instance.setFooterBtnDisable(false);
							MenuCommon.Instance.DisableFooterMenu();
							MenuCommon.Instance.SetHeaderGaugeEnable(false);
						}
					}
					break;

				case TutorialState.SECOND_SCOUT_END:
					if (m_sceneState == ScoutScene.State.INTRO)
					{
						//フッター誘導
						inductionFooter();
					}
					else if (m_sceneState == ScoutScene.State.DETAIL || m_sceneState == ScoutScene.State.RESULT || m_sceneState == ScoutScene.State.HISTORY)
					{
						//裏面の戻る誘導
						inductionBack();
					}
					break;
			}
		}

		/// <summary>
		/// チュートリアル処理
		/// </summary>
		public void TutorialProc(ScoutScene.State state)
		{
			// Same stage refresh as TutorialLock; either method may be the first call after a flag
			// changes.
			TutorialState tutorialState = getTutorialState();

			if (m_tutorialState != tutorialState)
			{
				m_isTutorial = false;
			}

			m_tutorialState = tutorialState;
			m_sceneState = state;

			switch (m_tutorialState)
			{
				case TutorialState.NON:
				case TutorialState.SECOND_SCOUT_BEFORE:
				case TutorialState.SCOUT_TUTORIAL_END:
					break;

				case TutorialState.FIRST_SCOUT_BEFORE:
				case TutorialState.FIRST_SCOUT:
					// Opens the introductory dialog once and leaves the back button in the state
					// SetBackButtonEnable(true,false) gives it. The detail dialog below needs
					// m_isTutorial already true, so it appears only after this dialog was shown,
					// and it does not set the flag itself.
					if (m_sceneState == ScoutScene.State.INTRO)
					{
						if (!m_isTutorial)
						{
							string[] message =
							{
								"MSG_TUTORIAL_S_SECRETARY00020",
								"MSG_TUTORIAL_S_SECRETARY00021",
								"MSG_TUTORIAL_S_SECRETARY00022",
							};
							setSecretary(message, firstScoutTop);
							m_isTutorial = true;
							//戻れないように
							MenuCommon.Instance.SetBackButtonEnable(true,false);
						}
					}
					else if (m_sceneState == ScoutScene.State.DETAIL)
					{
						// This branch leaves m_isTutorial unchanged, so the detail dialog may open
						// again on a later call.
						if (m_isTutorial)
						{
							string[] message =
							{
								"MSG_TUTORIAL_S_SECRETARY00030",
							};
							setSecretary(message, firstScoutDetail);
						}
					}
					break;

				case TutorialState.FIRST_SCOUT_END:
					// The dialog waits until the result list is closed. After it is shown,
					// m_isTutorial is true, so a later RESULT call falls through to the final
					// branch and starts the back-button guidance. The dialog callback,
					// firstScoutResult, clears the flag again.
					if (m_sceneState == ScoutScene.State.RESULT && !m_isTutorial)
					{
						//ガチャ誘導
						if (eScoutScene != null)
						{
							if (eScoutScene.GetScoutResult() != null)
							{
								if (!eScoutScene.GetScoutResult().IsOpenList())
								{
									string[] message =
									{
										"MSG_TUTORIAL_S_SECRETARY00040",
										"MSG_TUTORIAL_S_SECRETARY00041",
										"MSG_TUTORIAL_S_SECRETARY00042",
										"MSG_TUTORIAL_S_SECRETARY00043",
									};
									setSecretary(message, firstScoutResult);
									m_isTutorial = true;
								}
							}
						}
					}
					else if (m_sceneState == ScoutScene.State.INTRO)
					{
						//ヘッダー誘導をロック
						MenuCommon.Instance.SetHeaderGaugeEnable(false);
						//ライブラリーはタップ出来なくする
						MenuCommon.Instance.SetEmblemButtonEnable(false,false);
					}
					else if (m_sceneState == ScoutScene.State.DETAIL || m_sceneState == ScoutScene.State.RESULT || m_sceneState == ScoutScene.State.HISTORY)
					{
						//裏面の戻る誘導
						inductionBack();
					}
					break;

				case TutorialState.SECOND_SCOUT_DESCRIPTION:
					if (m_sceneState == ScoutScene.State.INTRO)
					{
						if (!m_isTutorial)
						{
							if (eScoutScene != null)
							{
								if (eScoutScene.GetScoutTop() != null)
								{
									//5回引くガチャ暗転
									eScoutScene.GetScoutTop().LockTutorial();
									//リトライガチャ
									eScoutScene.GetScoutTop().SetButton(ScoutScene.TutorialRetryGachaScheduleId);
								}
							}
						}
					}
					else if (m_sceneState == ScoutScene.State.DETAIL)
					{
						if (!m_isTutorial)
						{
							string[] message =
							{
								"MSG_TUTORIAL_S_SECRETARY00110",
							};
							setSecretary(message, secondScoutDescription);
							m_isTutorial = true;
						}
					}
					break;

				case TutorialState.SECOND_SCOUT_END:
					if (m_sceneState == ScoutScene.State.INTRO)
					{
						//フッター誘導
						inductionFooter();
					}
					else
					{
						// On the step-up or bonus screen, before any dialog, the result is
						// darkened and the whole switch is exited. The RESULT checks below are
						// skipped for this call.
						if (m_sceneState == ScoutScene.State.STEP_UP || m_sceneState == ScoutScene.State.BONUS)
						{
							if (!m_isTutorial)
							{
								//ガチャ暗転処理
								if (eScoutScene != null)
								{
									if (eScoutScene.GetScoutResult() != null)
									{
										eScoutScene.GetScoutResult().LockTutorialSecondScoutEnd();
									}
								}
								break;
							}
						}

						if (m_sceneState == ScoutScene.State.RESULT)
						{
							if (!m_isTutorial)
							{
								//リトライ誘導
								if (eScoutScene != null)
								{
									// A dialog appears only when IsRetryScout is false; otherwise
									// the result screen is darkened with no dialog.
									if (!eScoutScene.IsRetryScout())
									{
										string[] message =
										{
											"MSG_TUTORIAL_S_SECRETARY00130",
										};
										setSecretary(message, secondScout);
										m_isTutorial = true;
									}
									else if (eScoutScene.GetScoutResult() != null)
									{
										//ガチャ暗転処理
										eScoutScene.GetScoutResult().LockTutorialSecondScoutEnd();
									}
								}
							}
						}
						else if (m_sceneState == ScoutScene.State.DETAIL || m_sceneState == ScoutScene.State.HISTORY)
						{
							//裏面の戻る誘導
							inductionBack();
						}
					}
					break;
			}
		}

		/// <summary>
		/// ガチャ中かチェック
		/// </summary>
		public bool IsTutorialPlayGacha()
		{
			// True between the start of the first gacha (FIRST_SCOUT_BEFORE flag set) and its
			// finish (FIRST_SCOUT_END flag set).
			if (!SaveDataManager.Data.m_TutorialEventData.GetEventFlag(getTutorialStateKey(TutorialState.FIRST_SCOUT_END)))
			{
				if (SaveDataManager.Data.m_TutorialEventData.GetEventFlag(getTutorialStateKey(TutorialState.FIRST_SCOUT_BEFORE)))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// リザルトのガチャ時の誘導かチェック
		/// </summary>
		public bool IsTutorialPremiumGachaDescription()
		{
			if (!SaveDataManager.Data.m_TutorialEventData.GetEventFlag(getTutorialStateKey(TutorialState.SECOND_SCOUT_END)))
			{
				if (SaveDataManager.Data.m_TutorialEventData.GetEventFlag(getTutorialStateKey(TutorialState.SECOND_SCOUT_DESCRIPTION)))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// トップのリトライガチャ時の誘導かチェック
		/// </summary>
		public bool IsTutorialRetryGachaDescription()
		{
			// True whenever SECOND_SCOUT_END is unset, including before any tutorial flag has been
			// set.
			if (!SaveDataManager.Data.m_TutorialEventData.GetEventFlag(getTutorialStateKey(TutorialState.SECOND_SCOUT_END)))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// ゲストガチャ中かチェック
		/// </summary>
		public bool IsTutorialRetryGacha()
		{
			// True from the SECOND_SCOUT_END flag until the earlier SCOUT_TUTORIAL_END key is set.
			if (!SaveDataManager.Data.m_TutorialEventData.GetEventFlag(getTutorialStateKey(TutorialState.SCOUT_TUTORIAL_END)))
			{
				if (SaveDataManager.Data.m_TutorialEventData.GetEventFlag(getTutorialStateKey(TutorialState.SECOND_SCOUT_END)))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// ゲストガチャか
		/// </summary>
		public bool IsFirstScout()
		{
			// True from FIRST_SCOUT_BEFORE until SECOND_SCOUT_BEFORE is set.
			if (!SaveDataManager.Data.m_TutorialEventData.GetEventFlag(getTutorialStateKey(TutorialState.SECOND_SCOUT_BEFORE)))
			{
				if (SaveDataManager.Data.m_TutorialEventData.GetEventFlag(getTutorialStateKey(TutorialState.FIRST_SCOUT_BEFORE)))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// プレミアムガチャか
		/// </summary>
		public bool IsSecondScout()
		{
			// True from SECOND_SCOUT_DESCRIPTION until the earlier SCOUT_TUTORIAL_END key is set.
			if (!SaveDataManager.Data.m_TutorialEventData.GetEventFlag(getTutorialStateKey(TutorialState.SCOUT_TUTORIAL_END)))
			{
				if (SaveDataManager.Data.m_TutorialEventData.GetEventFlag(getTutorialStateKey(TutorialState.SECOND_SCOUT_DESCRIPTION)))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// ガチャチュートリアルが終わったか
		/// </summary>
		public bool IsTutorialEnd()
		{
			// Checks only the first SCOUT_TUTORIAL_END key from TUTORIAL_DATA; the second key with
			// that stage is not consulted here.
			return SaveDataManager.Data.m_TutorialEventData.GetEventFlag(getTutorialStateKey(TutorialState.SCOUT_TUTORIAL_END));
		}

		/// <summary>
		/// プレミアムガチャへ進む時の開演
		/// </summary>
		public void TutorialStartPremiumGachaFinish()
		{
			//各ロック解除
			ScreenOff();

			//スタミナが足りないガチャへ進む
			string[] message =
			{
				"MSG_TUTORIAL_S_SECRETARY00130",
			};
			// Closing this dialog runs secondScout, which sets the SECOND_SCOUT_END flag through
			// SecondScoutPlay.
			setSecretary(message, secondScout);
			m_isTutorial = true;
		}

		/// <summary>
		/// 秘書メッセージ設定
		/// </summary>
		private void setSecretary(string[] message, Callback callback)
		{
			//ブラックアウトさせる
			eMaskImage.gameObject.SetActive(true);
			// The mask stays shown until the callback hides it through OnButtonClickAreaSecretary.
			// The dialog's result code is ignored, so any way of closing it runs the callback.
			DialogManager.mInstance.CallSecretaryDialogClear
				(TextDataManager.Change("MSG_TOP_S_ADVICE")
					, GameCommonManager.SecretaryMessageConcat(message)
					, (Dialog d, int r) =>
					{
						callback();
					}
				, false
				);
		}

		/// <summary>
		/// 秘書ボタン押した時
		/// </summary>
		private void OnButtonClickAreaSecretary()
		{
			eMaskImage.gameObject.SetActive(false);
		}

		/// <summary>
		/// チュートリアル：トップ説明
		/// </summary>
		private void firstScoutTop()
		{
			// Hides the mask first, then darkens the top screen and disables the footer again
			// after the dialog.
			OnButtonClickAreaSecretary();

			if (eScoutScene != null)
			{
				if (eScoutScene.GetScoutTop() != null)
				{
					//5回引くガチャ暗転
					eScoutScene.GetScoutTop().LockTutorial();
					MenuCommon.Instance.DisableFooterMenu();
				}
			}
		}

		/// <summary>
		/// チュートリアル：詳細説明
		/// </summary>
		private void firstScoutDetail()
		{
			OnButtonClickAreaSecretary();

			if (eScoutScene != null)
			{
				if (eScoutScene.GetScoutDetail() != null)
				{
					//5回引くガチャ暗転
					eScoutScene.GetScoutDetail().LockTutorial();
				}
			}
		}

		/// <summary>
		/// チュートリアル：リザルト説明
		/// </summary>
		private void firstScoutResult()
		{
			// Clears the guard after the result dialog so the back-button guidance in TutorialProc
			// can run, then unlocks the top screen.
			OnButtonClickAreaSecretary();
			m_isTutorial = false;

			if (eScoutScene != null)
			{
				if (eScoutScene.GetScoutTop() != null)
				{
					eScoutScene.GetScoutTop().UnlockTutorial();
				}
			}

			MenuCommon.Instance.SetBackButtonTapCursor(true);
		}

		/// <summary>
		/// チュートリアル：リザルト後の履歴
		/// </summary>
		private void secondScoutDescription()
		{
			OnButtonClickAreaSecretary();
			m_isTutorial = false;

			if (eScoutScene != null)
			{
				if (eScoutScene.GetScoutDetail() != null)
				{
					//5回引くガチャ暗転
					eScoutScene.GetScoutDetail().LockTutorial();

				}
			}
		}

		/// <summary>
		/// チュートリアル：リザルト後の履歴
		/// </summary>
		private void retryScoutDescription()
		{
			// Hides the mask and darkens the result screen the same way the SECOND_SCOUT_END
			// result branch does.
			OnButtonClickAreaSecretary();

			if (eScoutScene != null)
			{
				if (eScoutScene.GetScoutResult() != null)
				{
					//ガチャ暗転処理
					eScoutScene.GetScoutResult().LockTutorialSecondScoutEnd();
				}
			}
		}



		/// <summary>
		/// チュートリアル：履歴のガチャ説明
		/// </summary>
		private void secondScout()
		{
			// Marks the second gacha finished, and may start a save send, before unlocking the top
			// screen and showing the back-button cursor.
			OnButtonClickAreaSecretary();
			m_isTutorial = false;

			SecondScoutPlay();

			if (eScoutScene != null)
			{
				if (eScoutScene.GetScoutTop() != null)
				{
					//フッターのチュートリアルモード終了
					eScoutScene.GetScoutTop().UnlockTutorial();
				}
			}
			MenuCommon.Instance.SetBackButtonTapCursor(true);
		}

		/// <summary>
		/// フッターボタン誘導を終われせる
		/// </summary>
		void inductionFooter()
		{
			// Ends the tutorial manager's button guidance only when an instance exists.
			if (TutorialManager.IsExistInstance)
			{
				TutorialManager tu = TutorialManager.GetInstance();
				tu.EndButton();
			}
		}

		/// <summary>
		/// 戻るボタン誘導
		/// </summary>
		void inductionBack()
		{
			// Hides this component's cursor before the menu shows its own back-button guidance.
			if (eCursorAnimator != null)
			{
				eCursorAnimator.gameObject.SetActive(false);
			}
			MenuCommon.Instance.SetTutorialBackButton();
		}

		/// <summary>
		/// チュートリアル：リザルトフッター誘導終了
		/// </summary>
		public void FirstScoutPlay()
		{
			// Sets both first-gacha flags together, so getTutorialState moves straight to
			// FIRST_SCOUT_END.
			SaveDataManager.Data.m_TutorialEventData.SetEventFlag(getTutorialStateKey(TutorialState.FIRST_SCOUT));
			SaveDataManager.Data.m_TutorialEventData.SetEventFlag(getTutorialStateKey(TutorialState.FIRST_SCOUT_END));
			//サーバーにデータを送る
			if (!TutorialData.Define.SERVER_SAVE)
			{
				// Marks the send as pending; IsSendUserSaveData reports it until the save data
				// manager says it has finished.
				SaveDataManager.Data.m_TutorialEventData.SendUserSaveData();
				m_isSend = true;
			}
			MenuCommon.Instance.SetHeaderGaugeEnable(false);
			MenuCommon.Instance.setFooterBtnDisable(false);
		}

		/// <summary>
		/// チュートリアル：最後の方のリザルトのガチャ説明
		/// </summary>
		public void SecondScoutPlay()
		{
			SaveDataManager.Data.m_TutorialEventData.SetEventFlag(getTutorialStateKey(TutorialState.SECOND_SCOUT_END));
			//サーバーにデータを送る
			if (!TutorialData.Define.SERVER_SAVE)
			{
				SaveDataManager.Data.m_TutorialEventData.SendUserSaveData();
				m_isSend = true;
			}
		}

		/// <summary>
		/// チュートリアル：終了処理
		/// </summary>
		public void ScreenOff()
		{
			// Undoes every lock this component applies. The tutorial manager's mask and button are
			// ended only if this component set them, tracked by m_isMask and m_isSetButton.
			if (eCursorAnimator != null)
			{
				eCursorAnimator.gameObject.SetActive(false);
			}
			if (eScoutScene != null)
			{
				if (eScoutScene.GetScoutTop() != null)
				{
					eScoutScene.GetScoutTop().UnlockTutorial();
				}
			}
			if (m_isMask)
			{
				if (TutorialManager.GetInstance().IsSetMask())
				{
					TutorialManager.GetInstance().EndMask();
				}
				m_isMask = false;
			}
			if (m_isSetButton)
			{
				if (TutorialManager.GetInstance().IsSetButton())
				{
					TutorialManager.GetInstance().EndButton();
				}
				m_isSetButton = false;
			}
			// Guarded because this also runs from OnEnable, when the menu instance may not exist
			// yet.
			if (MenuCommon.IsInstance)
			{
				 MenuCommon.Instance.SetBackButtonEnable(true,false);
			}
		}

		private bool m_isSend = false;
		/// <summary>
		/// サーバーにデータ送ってるか
		/// </summary>
		public bool IsSendUserSaveData()
		{
			// Returns true while a send started by FirstScoutPlay or SecondScoutPlay is still
			// running. The first call after it finishes clears m_isSend and m_isTutorial, so the
			// next stage's dialog can open, and returns false.
			bool is_send = false;
			if (m_isSend)
			{
				if (SaveDataManager.Data.m_TutorialEventData.IsEndSendUserSaveData())
				{
					m_isTutorial = false;
					m_isSend = false;
				}
				else
				{
					is_send = true;
				}
			}
			return is_send;
		}


		/// <summary>
		/// Tells ScreenOff whether it must end the tutorial manager's mask.
		/// </summary>
		private bool m_isMask = false;

		private bool m_isSetButton = false;
		/// <summary>
		/// チュートリアルのボタン設定
		/// </summary>
		public GameObject SetButton(GameObject button, Canvas canvas = null, bool is_tap = false)
		{
			// The tutorial manager returns the highlight object, which may be null. m_isSetButton
			// is set either way, so ScreenOff will later check and end the button.
			GameObject obj = null;
			obj = TutorialManager.GetInstance().SetButton(button, true);
			if (obj != null && canvas != null)
			{
				obj.SetActive(true);
				// Moves the highlight from the canvas's local space into its parent's. Example: a
				// highlight at (100, 50, 0) under a canvas at (20, 10, 0) ends at (80, 40, 0).
				Vector3 vec = obj.transform.localPosition;
				vec -= canvas.transform.localPosition;
				obj.transform.localPosition = vec;

				//押してってタップ
				if (is_tap)
				{
					// Shows the "TapHere" child only if it exists; a highlight without that child
					// stays as it is.
					Transform tapTransform = obj.transform.Find("TapHere");
					GameObject tap = tapTransform != null ? tapTransform.gameObject : null;
					if (tap != null)
					{
						tap.SetActive(true);
					}
				}
			}
			m_isSetButton = true;
			return obj;
		}
	}
}
