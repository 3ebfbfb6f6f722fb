/*
 * Drives the formation menu's action buttons: showing the button for the current edit type,
 * starting a match, entering the player's team into a cup, and saving or creating decks through
 * server requests. Init must run first, because it picks the visible button from eButtons by the
 * edit type and builds the entry limit only in Entry mode. Every save goes through
 * MessageSaveUserTeam. Its success path updates the game state's team data and reloads the edit
 * team. Its failure path hands off to SaveTeamError. Results come back asynchronously through
 * SaveAfter callbacks, often after a dialog is closed, so a caller's follow-up belongs in that
 * callback and not in the return value.
 */
using System;
using System.Collections.Generic;
using Common;
using DataBase;
using UnityEngine;
using UnityEngine.UI;

namespace FormationMenu
{
	public class StartButton : MonoBehaviour
	{
		//=========================================================================================
		//	public member variables
		//=========================================================================================

		public Button[] eButtons = new Button[7];
		/// <summary>
		/// Used only by sceneChangeCup to refresh the menu after the current cup data is reloaded.
		/// </summary>
		public FormationEditMenu eEditMenu;

		//=========================================================================================
		//	public member functions
		//=========================================================================================

		//-------------------------------------------------------------------------
		public bool mIsCompletedEntry
		{
			get
			{
				// Set to true by entryCup only after its success dialog, and any campaign item
				// dialog, has closed. Init resets it to false.
				return m_isCompletedEntry;
			}
			set
			{
				m_isCompletedEntry = value;
			}
		}

		//-------------------------------------------------------------------------
		public GameObject GetGameStart()
		{
			// Slot 1 of eButtons, which Awake hides until Init activates the slot matching the
			// edit type.
			if(eButtons[1] != null)
			{
				return eButtons[1].gameObject;
			}
			return null;
		}
		//-------------------------------------------------------------------------

		//=========================================================================================
		//	private member variables
		//=========================================================================================

		private Type m_type;
		/// <summary>
		/// Taken from eButtons[3] in Awake. Init forwards the game to it, and its deckLimit
		/// supplies the cost labels in game menu mode.
		/// </summary>
		private GameStartButton m_startBtn;

		/// <summary>
		/// Created only in Init's Entry branch. EntryAction returns false while it is still null.
		/// </summary>
		DeckLimit entryLimit;
		
		/// <summary>
		/// Deck type constant sent with the entry save: the cup or regulation cup value, or 0 for
		/// any other cup type.
		/// </summary>
		int m_entry_flag = 0;

		TheGame m_game = null;

		bool m_isCompletedEntry = false;
		
		//=========================================================================================
		//	private member functions
		//=========================================================================================

		//-------------------------------------------------------------------------
		private void Awake()
		{
			// Fetching the component before hiding the buttons leaves m_startBtn ready for Init,
			// even though its button starts inactive.
			m_startBtn = eButtons[3].GetComponent<GameStartButton>();
			foreach(Button b in eButtons)
			{
				if(b != null)
				{
					b.gameObject.SetActive(false);
				}
			}
		}

		//-------------------------------------------------------------------------
		public void Init(TheGame _game, Type _type)
		{
			// Hiding first, with the old m_type, turns off the button shown by a previous Init.
			// Showing after the assignment activates the one for the new type, so only one type's
			// button stays visible across repeated calls.
			SetDisp(false);
			m_type = _type;
			SetDisp(true);
			m_startBtn.Init(_game);

			m_game = _game;
			m_isCompletedEntry = false;
			// Totals are recomputed before any SetTeamCostLabel call below, so the labels reflect
			// the current team.
			Team team = TeamManager.mInstance.mPlayerTeam;
			if(team != null)
			{
				team.SumTheTotal();
			}

			// タイプによってボタンのステータスを変更する *
			// 予選エントリー
			if(m_type == Type.Entry)
			{
				// The cup type picks the deck flag, the match type and which schedule field
				// receives the current schedule value. A cup of any other type falls back to a
				// flag of 0 with the representation match type and no schedule.
				entryLimit = new DeckLimit();

				switch(GameStateManager.mCurrentCupData.cupType)
				{
				case CupType.Cup:
					m_entry_flag = GameConstantDataManager.Get("DECK_TYPE_CUP").intValue;
					entryLimit.matchType = TheGame.MatchType.RepresentationGame;
					entryLimit.cupScheduleValue = GameStateManager.mCurrentCupData.scheduleValue;
					break;
				case CupType.RegulationCup:
					m_entry_flag = GameConstantDataManager.Get("DECK_TYPE_REGULATION_CUP").intValue;
					entryLimit.matchType = TheGame.MatchType.RegulationRepresentationGame;
					entryLimit.regulationCupScheduleValue = GameStateManager.mCurrentCupData.scheduleValue;
					break;
				default:
					m_entry_flag = 0;
					entryLimit.matchType = TheGame.MatchType.RepresentationGame;
					break;
				}

				// Setup runs after the match type and schedule are set, and the result feeds the
				// player team's cost label.
				entryLimit.Setup(false);
				team.SetTeamCostLabel(entryLimit, true);
			}
			// ゲームメニューの場合
			else if(m_game != null)
			{
				// With a game present, both the player team and the opposing team get labels from
				// the start button's deck limit, each with its own side flag.
				team.SetTeamCostLabel(m_startBtn.deckLimit, true);
				team = TeamManager.mInstance.mOpposingTeam;
				team.SetTeamCostLabel(m_startBtn.deckLimit, false);
			}
			// メンバーリストメニューの場合
			else
			{
				// With neither entry mode nor a game, the label is set without any deck limit.
				team.SetTeamCostLabel(null, true);
			}
		}
		//-------------------------------------------------------------------------
		public void CancelLock()
		{
			// Undoes the locks taken in OnClickGameStartBtn: it re-enables the type's button,
			// restores drag state, re-enables the header and back buttons, and releases the global
			// exclusive lock.
			setTouchable(true);
			DragAndDrop.StateBack();
			MenuCommon.Instance.SetHeaderCoinChatButtonEnable(true, false);
			MenuCommon.Instance.SetBackButtonEnable(true, false);
			ButtonExclusiveControl.GetInstance().Unlock(ButtonExclusiveControl.Layer.Global);
		}

		//-------------------------------------------------------------------------
		private void SetDisp(bool on)
		{
			// The edit type's integer value indexes eButtons directly, so each Type value needs a
			// matching slot. Null slots are skipped.
			var button = eButtons[(int)m_type];
			if(button != null)
			{
				button.enabled = on;
				button.gameObject.SetActive(on);
			}
		}

		//-------------------------------------------------------------------------
		private void setTouchable(bool on)
		{
			// Unlike SetDisp, only the Button component is toggled and the object stays visible.
			var button = eButtons[(int)m_type];
			if(button != null)
			{
				button.enabled = on;
			}
		}

		//-------------------------------------------------------------------------
		// 'GameStart'ボタンを押したとき
		//-------------------------------------------------------------------------
		public void OnClickGameStartBtn()
		{
			// A failed Lock means another global action already holds the lock, so a repeated tap
			// is ignored.
			if(ButtonExclusiveControl.GetInstance().Lock(ButtonExclusiveControl.Layer.Global) == false)
			{
				return;
			}

			MenuCommon.Instance.SetHeaderCoinChatButtonEnable(false, false);
			MenuCommon.Instance.SetBackButtonEnable(false, false);
			Sound.PlayDecideSE();

			// 前半だけで終わる場合 *
			if(!m_game.m_Is2ndHalf && MatchSettings.GetInstance().IsFirstHalfOnly())
			{
				// When the match ends after the first half and this is not the second half, the
				// match objects, the opposing team and the game object are destroyed instead of
				// starting play.
				if(TheGame.DestroyFinishPatternObjects() == true)
				{
					TheGame.DestroyMotion();
				}
				TeamManager.GetInstance().DestroyOpposingTeam();
				Destroy(m_game.gameObject);
			}
			else
			{
				// Turning off the button and drag-and-drop input before StartTheGame blocks any
				// further edits or taps while the match starts. CancelLock restores them.
				setTouchable(false);
				DragAndDrop.mClickable = false;
				DragAndDrop.mDraggable = false;
				m_startBtn.StartTheGame();
			}
		}
		//-------------------------------------------------------------------------
		// 'エントリー'ボタンを押したとき
		//-------------------------------------------------------------------------
		public bool EntryAction(SaveAfter _after = null)
		{
			// Returns false without saving unless Init ran in Entry mode.
			if(entryLimit == null)
			{
				return false;
			}

			// Schedule and cup type are re-read from the current cup data at click time, since it
			// may have changed after Init.
			entryLimit.cupScheduleValue = GameStateManager.mCurrentCupData.scheduleValue;
			entryLimit.cupType = GameStateManager.mCurrentCupData.cupType;
		
			// Returning false here sends nothing to the server and never calls _after.
			if(!entryLimit.CheckEntry(true, false, false, null, false))
			{
				return false;
			}
		
			CupScheduleData cup_data = CupScheduleDataManager.Get(GameStateManager.mCurrentCupData.scheduleValue);

			// 中途参戦フラグ
			bool is_middle_entry = false;
			// A missing schedule record counts as a normal entry rather than a mid-way entry.
			if(cup_data != null)
			{
				is_middle_entry = cup_data.IsMiddleEntry();
			}

			// The save carries the cup deck flag. Its SaveAfter result is routed into entryCup
			// together with the mid-way entry flag, so the cup registration happens only after the
			// server answers.
			SaveTeam
			(
				false,
				m_entry_flag,
				is_info => entryCup(is_info, is_middle_entry, _after)
			);

			// True only means the save request was sent. The real outcome reaches _after through
			// entryCup.
			return true;
		}
		//-------------------------------------------------------------------------
		// 'エントリー'ボタンを押したとき
		//-------------------------------------------------------------------------
		public void OnClickEntryBtn()
		{
			Sound.PlayDecideSE();

			// The return value is discarded, so a failed entry check gives no feedback from this
			// method.
			EntryAction();
		}

		//	大会にエントリー
		private void entryCup( bool _result , bool _middle_entry, SaveAfter _after = null )
		{
			// エントリー成功
			if( _result )
			{
				// Stays empty for cup types other than the two handled below, and the formatted
				// message then gets an empty name.
				string comp_name = string.Empty;
				switch (GameStateManager.mCurrentCupData.cupType) {
					case CupType.Cup:
					{
						CupScheduleData _cup_data = CupScheduleDataManager.Get(GameStateManager.mCurrentCupData.scheduleValue);
						comp_name = _cup_data.name;
						break;
					}
					case CupType.RegulationCup:
					{
						RegulationCupScheduleData _regulation_cup_data = RegulationCupScheduleDataManager.Get(GameStateManager.mCurrentCupData.scheduleValue);
						comp_name = _regulation_cup_data.name;
						break;
					}
				}
				string msg = StringUtil.Format(TextDataManager.Change("MSG_FORMATION_D_MATCH_ENTRY_02"), comp_name);

				// ダイアログのマネージャー
				DialogManager dialogManager = DialogManager.mInstance;

				// All local bookkeeping waits until the player dismisses the success dialog, so
				// nothing below runs while it is open.
				dialogManager.CallAppliDialogBase(msg, BaseDialog.ButtonType.Ok, (dialog, result) => {
					// Registers the cup locally and on the edit team, so later checks such as
					// IsEntryCheck and the sub menu's cancel button see the entry.
					GameStateManager.mCurrentCupData.currentCups.RegistCurrentCups((int)GameStateManager.mCurrentCupData.cupType, GameStateManager.mCurrentCupData.scheduleValue);
					EditTeamData team = TeamManager.mInstance.mEditTeam;
					team.mEntryCupType = (int)GameStateManager.mCurrentCupData.cupType;
					team.mEntryScheduleValue = GameStateManager.mCurrentCupData.scheduleValue;

					// 次フェーズのIDを登録する *
					int cup_data_id    = GameStateManager.mCurrentCupData.scheduleValue;
					// Stays 0 unless this is a mid-way entry with phase data found for this
					// schedule and index 1.
					int cup_phase_id   = 0;
					if (_middle_entry)
					{
						CupPhaseData _cup_phase_data = CupPhaseDataManager.GetData(cup_data_id, 1);
						if (_cup_phase_data != null)
						{
							cup_phase_id = _cup_phase_data.id;
						}
					}

					// The entry is written to local save data with the lost-entry flag cleared, so
					// it persists across restarts.
					SaveDataManager.Data.m_EntryCupType             = (int)GameStateManager.mCurrentCupData.cupType;
					SaveDataManager.Data.m_EntryTargetScheduleValue = cup_data_id;
					SaveDataManager.Data.m_CupLastPhaseId           = cup_phase_id;
					SaveDataManager.Data.m_IsLostEntryCup           = false;
					SaveDataManager.Save();

					// Holds the items that SaveTeam stored from the save response. When items
					// exist, completion waits for their dialog to close and then clears them.
					List<GetCampaignItem> _award = MatchSceneData.GetInstance().mGetCampaignItems;
					if(_award != null)
					{
						StartCoroutine
						(
							dialogManager.CallCampaignItemDialog
							(
								_award,
								(_dialogAward,_resultAward) => { },
								"MSG_RESULT_T_TITLE",
								() =>
								{
									MatchSceneData.GetInstance().mGetCampaignItems = null;
									mIsCompletedEntry = true;
									if(_after != null)
									{
										_after(_result);
									}
								}
							)
						);
					}
					else
					{
						// Without campaign items the entry completes right after the success
						// dialog.
						mIsCompletedEntry = true;
						if(_after != null)
						{
							_after(_result);
						}
					}
				}, true);
			}
			else
			{
				// A failed save forwards the false result directly, with no dialog from this
				// method.
				if(_after != null)
				{
					_after(_result);
				}
			}

		// end entryCup()
		}
		//-------------------------------------------------------------------------
		// 大会にエントリーできるかを判定する
		public bool IsEntryCheck(int _cupflag)
		{		
			// Checks whether the edit team's existing cup entry is still valid for the deck type
			// in _cupflag. It returns false when there is no positive schedule value or the flag
			// matches neither cup constant.
			EditTeamData team = TeamManager.mInstance.mEditTeam;
		
			bool result = false;
			if(team.mEntryScheduleValue != null && team.mEntryScheduleValue > 0)
			{
				// 代表戦にのみシナリオ大会を引き継ぐ *
				if(_cupflag == GameConstantDataManager.Get("DECK_TYPE_CUP").intValue)
				{
					// Starts from the team's stored schedule value, but a held current cup with
					// cup_type 1 and a target schedule value replaces it.
					int element = team.mEntryScheduleValue.Value;
						// 現在保持しているシナリオ大会を取得する。該当する予定値を取得する。
						List<CurrentCup> _current_cup_data = GameStateManager.GetEntryCupData();
					if(_current_cup_data != null)
						{
							foreach (CurrentCup _current_cup in _current_cup_data)
							{
								if (_current_cup.cup_type == 1 && _current_cup.target_schedule_value.HasValue)
								{
									element = _current_cup.target_schedule_value.Value;
									break ;
								}
							}
					// if
					}

					// A throwaway limit describing the stored entry, checked with different
					// CheckEntry arguments from EntryAction's.
					DeckLimit wCheck = new DeckLimit();
					wCheck.matchType = TheGame.MatchType.RepresentationGame;
					wCheck.cupScheduleValue = element;
					wCheck.cupType = (CupType)team.mEntryCupType;
					if(wCheck.CheckEntry(false, true, false, null, false))
					{
						result = true;
					}
				}
				else if(_cupflag == GameConstantDataManager.Get("DECK_TYPE_REGULATION_CUP").intValue)
				{
					// The regulation cup uses the team's stored schedule value directly, without
					// the current cup lookup.
					DeckLimit wCheck = new DeckLimit();
					wCheck.matchType  = TheGame.MatchType.RegulationRepresentationGame;
					wCheck.regulationCupScheduleValue = team.mEntryScheduleValue.Value;
					if(wCheck.CheckEntry(false, true, false, null, false))
					{
						result = true;
					}
				}
			}
		
			return result;
		}

		//現在のスケジュール情報を元にプレイヤーチームに応じたエントリー制約を返す。
		public bool GetEntryCupInfo(ref int _cupflag)
		{
			// The cup deck type is tested before the regulation cup type, so a deck matching both
			// reports the cup flag. With no origin team, or no match, _cupflag is left unchanged
			// and false is returned.
			TeamData team = TeamManager.mInstance.mEditTeam.m_OriginTeamData;
			if(team != null)
			{
				int cup_type = GameConstantDataManager.Get("DECK_TYPE_CUP").intValue;
				if(team.CheckDeckType(cup_type))
				{
					_cupflag = cup_type;
					return true;
				}
			
				int regulation_cup_type = GameConstantDataManager.Get("DECK_TYPE_REGULATION_CUP").intValue;
				if(team.CheckDeckType(regulation_cup_type))
				{
					_cupflag = regulation_cup_type;
					return true;
				}
			}
			return false;
		}

		//レギュレーションチェック
		public bool CheckRegulationBeforeSaveTeam(out bool entry_change, out int cup_flag)
		{
			// The -1 default reaches cup_flag when the deck is of neither cup type. SaveTeam
			// treats -1 as no deck flag.
			int cupflag = -1;
			entry_change = GetEntryCupInfo(ref cupflag);
			cup_flag = cupflag;
			if(entry_change)
			{
				// A cup deck must still satisfy its current entry.
				if(!IsEntryCheck(cupflag))
				{
					return false;
				}
			}
			else
			{
				// Any other deck must satisfy the player's general regulation.
				DeckLimit playerRegulation = new DeckLimit();
				playerRegulation.Setup(false);
				if(!playerRegulation.IsSatisfied())
				{
					return false;
				}
			}
			return true;
		}

		//-------------------------------------------------------------------------
		// 'Save'ボタンを押したとき
		//-------------------------------------------------------------------------
		public void OnClickSaveBtn()
		{
			Sound.PlayDecideSE();
			
			DialogManager dialogManager = DialogManager.mInstance;
			TeamManager TeamMan = TeamManager.mInstance;
			EditTeamData pTeam = TeamMan.mEditTeam;
			
			// Unsaved edits get a regulation check and a confirmation. Without edits, only the
			// informational message is shown.
			if(pTeam.m_IsEditing)
			{
				bool entry_change = false;
				int cupFlag = -1;
				if(!CheckRegulationBeforeSaveTeam(out entry_change, out cupFlag))
				{
					return;
				}

				// Only result 1 saves. The cup flag is not passed, so SaveTeam uses its -1
				// default, and the deck type comes only from the Arena or Guild mode.
				DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_FORMATION_D_DECKCHECK_01"), BaseDialog.ButtonType.YesNoClose,
				(dialog, result) => {
					if(result == 1)
					{
						SaveTeam(entry_change);
					}				
				});
			}
			else
			{
				// The same message id that SaveTeam shows after a save that did not change an
				// entry.
				string msg = "MSG_FORMATION_D_DECKCHECK_05";
				dialogManager.CallAppliDialogBase(TextDataManager.Change(msg), BaseDialog.ButtonType.Ok, (dialog, result) => {});
			}
		}

		//-------------------------------------------------------------------------
		// デッキを作成する
		public void CreateTeam(int deck_num, SaveAfter after = null, string teamname = null, bool force_main = false)
		{
			// The source deck is the current main deck, or the arena main deck in Arena mode
			// unless force_main is set.
			int main_deck_num = GameStateManager.GetCurrentMainDeckNum();
			if(!force_main && GameStateManager.mGameMode == GameStateManager.GameMode.Arena)
			{
				main_deck_num = GameStateManager.GetCurrentArenaMainDeckNum();
			}
			TeamData _origin_team_data = GameStateManager.GetTeamData(main_deck_num);
			if(_origin_team_data == null)
			{
				return;
			}
			// The new deck is a clone of that source, renumbered to deck_num and named teamname or
			// the default name for that number.
			TeamData _team = _origin_team_data.Clone() as TeamData;
			_team.deck_num = deck_num;
			_team.deck_name = teamname ?? EditTeamData.GetDefaultDeckName(deck_num);
			// Every designation flag is zeroed, so the copy carries none of the source deck's
			// main, cup, guild or spare flags.
			_team.main_deck_flag = 0;
			_team.cup_deck_flag = 0;
			_team.regulation_cup_deck_flag = 0;
			_team.guild_cup_deck_flag = 0;
			_team.spare_deck_flag1 = 0;
			_team.spare_deck_flag2 = 0;
			_team.spare_deck_flag3 = 0;
			_team.spare_deck_flag4 = 0;
			_team.spare_deck_flag5 = 0;
			_team.spare_deck_flag6 = 0;

			_team.AfterSetup();

			// Stays null outside Arena and Guild modes, and the request carries 0 as its cup type.
			int? deck_cup_type = null;
			if(GameStateManager.mGameMode == GameStateManager.GameMode.Arena)
			{
				deck_cup_type = GameConstantDataManager.Get("DECK_TYPE_ARENA_FORMATION").intValue;
			}
			if(GameStateManager.mGameMode == GameStateManager.GameMode.Guild)
			{
				deck_cup_type = GameConstantDataManager.Get("DECK_TYPE_GUILD_CUP").intValue;
			}

			new Network.MessageSaveUserTeam(
				(message) =>
				{
					Network.MessageSaveUserTeam msg = message as Network.MessageSaveUserTeam;
					// A missing source deck returns early without calling after, and neither does
					// this path on success until the data is reloaded.
					if(msg.success)
					{
						MatchSceneData.GetInstance().mGetCampaignItems = msg.mGetCampaignItems;

						GameStateManager.UpdateTeamData(msg.mUserTeams);
						TeamManager.mInstance.mEditTeam.Reload();
						if(after != null)
						{
							after(true);
						}
						return true;

					}
					else
					{
						// Failures use the shared error handling, which calls after(false) unless
						// it routes back to the cup menu.
						return SaveTeamError(message, after);
					}
				},
				deck_cup_type,
				_team.deck_num,
				_team,
				0
			).Send();
		}

		//-------------------------------------------------------------------------
		// チーム登録
		//-------------------------------------------------------------------------
		public bool SaveTeam(bool _is_entry_change, int _flag = -1, SaveAfter _after = null, bool display_saved_dialog = true)
		{
			TeamManager TeamMan = TeamManager.mInstance;
			DialogManager dialogManager = DialogManager.mInstance;

			// These stay at 0 and null unless _flag is one of the two cup deck types.
			int cup_type = 0;
			int? target_schedule_value = null;

			int? deck_cup_type = null;
			// A caller-given flag is used first. Arena or Guild mode then replaces it with its own
			// deck type, so those modes ignore _flag.
			if(_flag != -1)
			{
				deck_cup_type = _flag;
			}
			if(GameStateManager.mGameMode == GameStateManager.GameMode.Arena)
			{
				deck_cup_type = GameConstantDataManager.Get("DECK_TYPE_ARENA_FORMATION").intValue;
			}
			if(GameStateManager.mGameMode == GameStateManager.GameMode.Guild)
			{
				deck_cup_type = GameConstantDataManager.Get("DECK_TYPE_GUILD_CUP").intValue;
			}

			int entry_cup_type = GameConstantDataManager.Get("DECK_TYPE_CUP").intValue;
			int regulation_cup_type = GameConstantDataManager.Get("DECK_TYPE_REGULATION_CUP").intValue;
			// Only cup saves carry the current cup's type and schedule, which is how EntryAction's
			// save doubles as the entry request.
			if(_flag == entry_cup_type || _flag == regulation_cup_type)
			{
				cup_type = (int)GameStateManager.mCurrentCupData.cupType;
				target_schedule_value = GameStateManager.mCurrentCupData.scheduleValue;
			}

			// The player team's on-screen state is copied into the team data before the edit
			// team's current data is read as the save payload.
			TeamMan.mPlayerTeam.UpdateTeamData();
			EditTeamData team = TeamManager.mInstance.mEditTeam;
			TeamData playerSavePreset = team.m_CurrentTeamData;

			// チーム登録
			new Network.MessageSaveUserTeam(
				(message) =>
				{
					// The handler's return value is returned to the message.
					if(message.success)
					{
						Network.MessageSaveUserTeam msg = message as Network.MessageSaveUserTeam;
						// Campaign items are stored here for entryCup to show after the entry
						// dialog.
						MatchSceneData.GetInstance().mGetCampaignItems = msg.mGetCampaignItems;

						// チームを保存して Reload する。 *
						GameStateManager.UpdateTeamData(msg.mUserTeams);
						team.Reload();

						TopScene.UpdateMaxTeamPower();

						// callback
						if (!display_saved_dialog)
						{
							// With the saved dialog suppressed, _after(true) runs immediately
							// after the reload.
							if(_after != null)
							{
								_after(true);
							}
						}
						else
						{
							// The message depends on whether the save changed a cup entry, and
							// _after runs after the dialog closes.
							string mes_id = _is_entry_change ? "MSG_FORMATION_D_SAVE_DECK_01" : "MSG_FORMATION_D_DECKCHECK_05";
							dialogManager.CallAppliDialogBase(TextDataManager.Change(mes_id), BaseDialog.ButtonType.Ok, (_dialog, _result) => {
								if(_after != null)
								{
									_after(true);
								}
							});
						}
						return true;
				
					}//if if success
				
					// On failure the edit team is reset before the error handling runs.
					team.Reset();
					return SaveTeamError(message, _after);
				},
				deck_cup_type,
				playerSavePreset.deck_num,
				playerSavePreset,
				cup_type,
				target_schedule_value
			).Send();

			// Returns true as soon as the request is sent. The outcome arrives only through
			// _after.
			return true;
		}
		//-------------------------------------------------------------------------
		public bool SaveTeamError( Network.MessageBase _message , SaveAfter _after = null )
		{
			// A null message returns false without calling _after.
			if( _message == null )
			{
				return false;
			}
			
			bool is_dialog_ok = true;
			string errorcode = string.Empty;

			bool returnToCup = false;

			// Only the regulation violation and award cases set a message. The other listed codes,
			// and any unlisted code, leave errorcode empty and fall to the no-dialog branch below.
			switch (_message.statuscode) {
				//エントリー条件を満たしていないのでアウト、そのあとダイアログ
				case Network.StatusCode.CUP_REGULATION_VIOLATION:
					errorcode = TextDataManager.Change("MSG_FORMATION_D_MATCH_ENTRY_01");

					// The violation detail is appended only when the message is a save-team
					// response.
					Network.MessageSaveUserTeam msg1 = _message as Network.MessageSaveUserTeam;
					if (msg1 != null)
					{
						// 大会のレギュレーション情報を参照してエントリーできない理由を取得する。
						TheGame.MatchType matchType = TheGame.MatchType.FriendlyMatch;
						// For cup types other than the two handled below, the violation text is
						// requested with the friendly match type and a schedule of -1.
						CupType cupType = GameStateManager.mCurrentCupData.cupType;
						int _schedule_value = -1;
						switch (cupType) {
							case CupType.Cup:
							{
								matchType = TheGame.MatchType.RepresentationGame;
								_schedule_value = GameStateManager.mCurrentCupData.scheduleValue;
								break;
							}
							case CupType.RegulationCup:
								{
									matchType = TheGame.MatchType.RegulationRepresentationGame;
									_schedule_value = GameStateManager.mCurrentCupData.scheduleValue;
									break;
								}
				
						}
						errorcode += DeckLimit.GetViolationText(msg1.mRegulationCheck, matchType, cupType, _schedule_value);
				
					}
					// if
					break;

				// 大会賞を受賞できていなかったので、大会にアウト、そのあとダイアログ
				case Network.StatusCode.CUP_AWARD_NOT_RECEIVED_JOIN:
					// This case marks the award as not received and, once the dialog closes,
					// reloads the cup menu instead of calling _after.
					errorcode = TextDataManager.Change("MSG_PHASEMENU_D_02");
					GameStateManager.mCurrentCupData.isAwardNotReceived = true;
					returnToCup = true;
					break;
				// 大会エントリー期間外(アウト)
				case Network.StatusCode.CUP_ENTRY_OUT_OF_PERIOD:
					break;
				// 渡航中(アウト)
				case Network.StatusCode.CANNOT_TEAM_SAVE_ON_ABROAD:
					break;
				// 移籍市場(アウト)
				case Network.StatusCode.CANNOT_TEAM_SAVE_ON_TRADE:
					break;
				// クラブハウス(アウト)
				case Network.StatusCode.CANNOT_TEAM_SAVE_ON_CLUBHOUSE:
					break;
			}

			
			// エラーメッセージの表示
			if(errorcode.Length > 0)
			{
				// After the dialog closes, either the cup menu is reloaded or _after(false) runs,
				// never both.
				DialogManager.mInstance.CallAppliDialogBase(errorcode, BaseDialog.ButtonType.Ok,
				(dialog, result) => {
					if(returnToCup)
					{
						sceneChangeCup();
					}
					else if(_after != null)
					{
						_after(false);
					}
				});

			}
			else
			{
				// 原因不明
				is_dialog_ok = false;
				// Without a message, _after(false) runs at once and the method returns false.
				if(_after != null)
				{
					_after(false);
				}
			}
		
		
			// True means an error dialog was shown.
			return is_dialog_ok;
		}
		
		//-------------------------------------------------------------------------
		// シーンを大会メニューに飛ばす
		//-------------------------------------------------------------------------
		private void sceneChangeCup()
		{
			// Reloads the current cup data from the server and refreshes the edit menu. On failure
			// nothing changes here.
			new Network.MessageGetPossibilityCup((message) =>
			{
				Network.MessageGetPossibilityCup msg = message as Network.MessageGetPossibilityCup;
				if(msg != null && msg.success)
				{
					GameStateManager.SetCurrentCupData(msg);
					eEditMenu.UpdateScene(true);
					return true;
				}
				return false;
			}).Send();
		}

		//-------------------------------------------------------------------------
		public delegate void SaveAfter(bool _result);
		
	}

}
