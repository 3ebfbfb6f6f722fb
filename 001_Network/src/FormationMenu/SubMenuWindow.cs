/*
 * Runs the formation menu's sub menu: it is hidden on Awake, shown by Init and registered with the
 * back-button manager while open. Update steps a small state machine. IN settles to WAIT on the
 * next frame. OnClickClose or a finished club house action sets OUT, which removes the back-button
 * registration and returns to WAIT. The club house button may first save the deck through the
 * linked StartButton's regulation check and SaveTeam, or confirm discarding edits, before running
 * the club house callback. Entry cancellation asks for confirmation, sends a cancel request and
 * then clears the cup entry from the edit team and local save data.
 */
using System;
using System.Collections.Generic;
using DataBase;
using UnityEngine;

namespace FormationMenu{
	public class SubMenuWindow : MonoBehaviour {

		//	変数
		public StartButton e_StartButton;
		public TacticalManager e_TacticalList;
		
		public LockButton eClubHouseBtn;
		public LockButton eSendClubHouseBtn;
		public LockButton eEntryCancelBtn;
		public LockButton eDeckInitBtn;

		/// <summary>
		/// Invoked after the sub menu is set to OUT by the club house actions, whether the deck was
		/// saved, discarded or unedited.
		/// </summary>
		private CallBackChange m_clubHouseCallBack;
		/// <summary>
		/// Set to IN by Init and to OUT by close or club house actions. Update turns both into
		/// WAIT.
		/// </summary>
		private State m_state;
		
		Type m_editType;

		private enum State
		{
			IN = 0,
			WAIT,
			OUT,
		};
		
		/// <summary>
		/// Tracks whether Init registered the window, so Exit removes it at most once.
		/// </summary>
		private bool m_isAddBackButton = false;
		/// <summary>
		/// True only when the player team has no friend players set. Otherwise the club house flow
		/// skips the save offer.
		/// </summary>
		private bool m_isCheckSave = true;

		public delegate void CallBackChange();

		//-------------------------------------------------------------------------
		private void Awake()
		{
			// Starts hidden, so the window appears only through Init.
			gameObject.SetActive(false);
		}
		
		//-------------------------------------------------------------------------
		private void OnEnable()
		{
			// Refreshes the cancel button each time the window is shown, since the entry may have
			// changed while it was hidden.
			SetEntryCancelBtn();
		}

		//-------------------------------------------------------------------------
		// サブメニューの初期化
		//-------------------------------------------------------------------------
		public void Init(bool _clubhouse_active, Type _type, CallBackChange _club)
		{
			m_clubHouseCallBack = _club;
			m_editType = _type;

			m_state = State.IN;
			gameObject.SetActive(true);

			// An inactive club house locks both club house buttons.
			eClubHouseBtn.mLocked = !_clubhouse_active;

			m_isCheckSave = TeamManager.mInstance.mPlayerTeam.GetSettingFriendPlayerNum() == 0 ? true : false;

			eSendClubHouseBtn.mLocked = !_clubhouse_active;

			SetEntryCancelBtn();

			// Registering with the back-button manager lets Update route the back action to
			// OnClickClose.
			BackButtonManager.Instance.AddList(gameObject);
			m_isAddBackButton = true;
		}

		//-------------------------------------------------------------------------
		private void SetEntryCancelBtn()
		{
			// mLocked gets is_active, so the cancel button is locked except in Entry mode with a
			// nonzero entry cup type.
			bool is_active = true;
			if(m_editType == Type.Entry
			&& TeamManager.mInstance.mEditTeam.mEntryCupType != 0)
			{
				is_active = false;
			}

			eEntryCancelBtn.mLocked = is_active;
		}

		//-------------------------------------------------------------------------
		// サブメニューの終了
		//-------------------------------------------------------------------------
		public void Exit()
		{
			// The flag guards against removing the back-button registration twice.
			if(m_isAddBackButton)
			{
				BackButtonManager.Instance.DeleteList(gameObject);
				m_isAddBackButton = false;
			}
			gameObject.SetActive(false);
		}

		//-------------------------------------------------------------------------
		public void LockInitDeckButton(bool isLock)
		{
			eDeckInitBtn.mLocked = isLock;
		}

		//-------------------------------------------------------------------------
		// 更新
		//-------------------------------------------------------------------------
		void Update()
		{
			// SubMenu を表示中に Dialog が表示される事はないはずだが、念のため *
			if(!DialogManager.mInstance.IsExistDialogAll
			&& m_state != State.OUT)
			{
				// Back input is handled only while no dialog is open and the window is not
				// closing.
				BackButtonManager.Instance.BackButtonProc(gameObject, OnClickClose);
			}
			switch(m_state)
			{
			case State.IN:
				// IN lasts a single frame before the window settles.
				m_state = State.WAIT;
				break;
					
			case State.OUT:
				// Closing removes the back-button registration, then waits again.
				m_state = State.WAIT;
				BackButtonManager.Instance.DeleteList(gameObject);
				break;
			default:
				break;
			};
		}

		//-------------------------------------------------------------------------
		// 'ClossSbuMenu' 閉じるボタンをクリック
		//-------------------------------------------------------------------------
		public void OnClickClose()
		{
			Sound.PlayCancelSE();
			// Only the state changes here. The back-button removal happens on the next Update.
			m_state = State.OUT;
		}

		//-------------------------------------------------------------------------
		// 'ClubHouse'ボタンをクリック
		//-------------------------------------------------------------------------
		public void OnClickClubHouse()
		{
			Sound.PlayDecideSE();

			if(TeamManager.mInstance.mEditTeam.m_IsEditing)
			{
				// With unsaved edits, a friendly-player-free team gets the save prompt: result 1
				// saves, result 2 goes to the discard confirmation. Otherwise only the discard
				// confirmation is offered.
				if(m_isCheckSave)
				{
					string _comment = TextDataManager.Change("MSG_FORMATION_D_DECKCHECK_01");
				
					DialogManager.mInstance.CallAppliDialogBase(_comment, BaseDialog.ButtonType.YesNoClose, (dialog1, dialog1_result) =>
					{
						if(dialog1_result == 1)
						{
							int cupFlag = -1;
							bool entry_change = false;
							// A failed regulation check stops the flow with the window still open.
							if(!e_StartButton.CheckRegulationBeforeSaveTeam(out entry_change, out cupFlag))
							{
								return;
							}

							// Unlike StartButton's save button, the cup flag is passed on, so cup
							// decks keep their cup deck type.
							e_StartButton.SaveTeam(entry_change, cupFlag, (save_result) =>
							{
								if(save_result)
								{
									m_state = State.OUT;
									if(m_clubHouseCallBack != null)
									{
										m_clubHouseCallBack();
									}
								}
							});
						}
						else if(dialog1_result == 2)
						{
							// Declining the save leads to the discard confirmation instead of
							// closing.
							comfirmDeleteDeck();
						}
					});
				}
				else
				{
					// With friend players set, saving is not offered.
					comfirmDeleteDeck();
				}
			}
			else
			{
				// Nothing is unsaved, so the window closes and the callback runs directly.
				m_state = State.OUT;
				if(m_clubHouseCallBack != null)
				{
					m_clubHouseCallBack();
				}
			}
		}

		/// <summary>
		/// デッキを破棄して、クラブハウスに行くかどうか.
		/// </summary>
		public void comfirmDeleteDeck() {

			// Only result 1 closes the window and runs the club house callback, leaving the edits
			// unsaved.
			string _comment2 = TextDataManager.Change("MSG_FORMATION_D_DECKCHECK_02");
			DialogManager.mInstance.CallAppliDialogBase(_comment2, BaseDialog.ButtonType.YesNoClose, (dialog, result) =>
			{
				if(result == 1)
				{
					m_state = State.OUT;
					if(m_clubHouseCallBack != null)
					{
						m_clubHouseCallBack();
					}
				}
			});
		}

		//-------------------------------------------------------------------------
		// 'EntryCancel'ボタンをクリック
		//-------------------------------------------------------------------------
		public void OnClickEntryCancel()
		{
			// ダイアログ表示中なら無視する。
			if(DialogManager.mInstance.IsExistDialogAll)
			{
				// Ignoring taps while any dialog is open prevents stacked confirmations.
				return;
			}

			Sound.PlayDecideSE();

			string msg = "MSG_FORMATION_D_CANCEL_CHECK";

			EditTeamData team = TeamManager.mInstance.mEditTeam;
			// The schedule id sent to the server starts as the team's stored value.
			int cup_type = team.mEntryCupType;
			int? schedule_id = team.mEntryScheduleValue;
			// シナリオ大会であれば、ギルド大会を参照する必要がある。
			if (cup_type == 1)
			{
				// 現在保持しているシナリオ大会を取得する。該当する予定値を取得する。
				List<CurrentCup> _current_cup_data = GameStateManager.GetEntryCupData();
				// For cup type 1, the first held current cup of type 1 supplies the schedule id.
				foreach (CurrentCup _current_cup in _current_cup_data)
				{
					if (_current_cup.cup_type == 1)
					{
						// Stays null if that cup has no target schedule value, like the HasValue
						// check in IsEntryCheck.
						schedule_id = _current_cup.target_schedule_value;
						break ;
					}
				}
			}

			// エントリーしているスケジュールIDからグレード情報を取得し、グレードに応じてダイアログを切り替える *
			if (cup_type == 1 && schedule_id.HasValue) {
				// Grades 2 and 3 of world_cup_type switch to a different confirmation message.
				CupScheduleData _schedule_data = CupScheduleDataManager.Get(schedule_id.Value);
				if (_schedule_data != null) {
					if (_schedule_data.world_cup_type == 2 ||
						_schedule_data.world_cup_type == 3) {
						msg = "MSG_FORMATION_D_CANCEL_CHECK_GRADE";
					}
				}
			}

			DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change(msg), BaseDialog.ButtonType.YesNoClose,
			(dialog, result) => {
				if(result == 1)
				{
                    // The request uses the schedule id resolved above, which may differ from the
                    // team's stored value.
                    cupEntryCancel( schedule_id );
				}
			});
		}

		//-------------------------------------------------------------------------
		private void cupEntryCancel(int? schedule_id)
		{
			int cup_type = 0;

			EditTeamData team = TeamManager.mInstance.mEditTeam;
			cup_type = team.mEntryCupType;

			// A null schedule id sends nothing, so the entry stays in place.
			if(schedule_id != null)
			{
				new Network.MessageCancelCupEntry(callBackMessage, cup_type, schedule_id.Value).Send();
			}
		}
		
		//-------------------------------------------------------------------------
		//	メッセージが帰ってきたら
		//-------------------------------------------------------------------------
		private bool callBackMessage( Network.MessageBase _message )
		{
			
			// The failure result returns false, and nothing is cleared or shown here.
			if( _message.success )
			{
				EditTeamData team = TeamManager.mInstance.mEditTeam;

		// ローカルで持っている大会情報を破棄する。
				if (GameStateManager.mCurrentCupData != null && GameStateManager.mCurrentCupData.currentCups != null)
				{
					// Runs before mEntryCupType and mEntryScheduleValue are cleared below, because
					// it reads them.
					GameStateManager.mCurrentCupData.currentCups.CancelCurrentCups(team.mEntryCupType, team.mEntryScheduleValue);
				}

				Network.MessageCancelCupEntry cancelEntryCup = _message as Network.MessageCancelCupEntry;
				if(cancelEntryCup != null)
				{
					// エントリーキャンセルの通信仕様がタイプ毎のユーザー情報で返してくるので、各情報をローカルに反映する。
					GameStateManager.UpdateUserDeckFlag(cancelEntryCup.mUserTeams);
					// The returned user teams update both the game state's deck flags and the edit
					// team's, and then the tactical list shows the current team data.
					team.UpdateUserDeckFlag();

					if(e_TacticalList != null)
					{
						e_TacticalList.SetDeckInfo(team.m_CurrentTeamData);
					}

				// end if cancelEntryCup != null
				}

				// Clearing the entry before SetEntryCancelBtn relocks the cancel button.
				team.mEntryCupType = 0;
				team.mEntryScheduleValue = null;

				SetEntryCancelBtn();

				// Local save data is zeroed to match, so a restart does not restore the cancelled
				// entry.
				SaveDataManager.Data.m_EntryCupType             = 0;
				SaveDataManager.Data.m_EntryTargetScheduleValue = 0;
				SaveDataManager.Data.m_CupLastPhaseId           = 0;
				SaveDataManager.Data.m_IsLostEntryCup           = false;
				SaveDataManager.Save();
				
				return true;
			}
				
			return false;
		}
		
	// class

	}

// namespace FormationMenu
}
