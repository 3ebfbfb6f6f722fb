/*
 * Decides from saved tutorial flags and the current screen type whether a formation-screen
 * tutorial applies, and plays its secretary messages. TutorialCheck picks the screen case, seeds
 * or keeps the three step sequences, and fills the message list through setupMessage from a fixed
 * table of message runs. TutorialMsgProc then plays that list one dialog at a time, returning true
 * until it is played out. StepUpTutorial moves whichever sequence is still open to its next step.
 * The public sequence fields persist between calls, so a later TutorialCheck resumes at the
 * message run matching the stored step.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class FormationSceneTutorial
{
	/// <summary>
	/// These step fields outlive each TutorialCheck call. TutorialCheck and StepUpTutorial both
	/// read and write them, and their values choose which messages are set up.
	/// </summary>
	public FormationMenu.ForceTutorialSeq	m_force_tutorial_seq;
	public FormationMenu.ChangeTutorialSeq	m_change_tutorial_seq;
	public FormationMenu.FirstTutorialSeq	m_first_tutorial_seq;
	public FormationMenu.FirstEntryTutorialSeq	m_first_entry_tutorial_seq;

	/// <summary>
	/// Starts as All, which matches no case in TutorialCheck, so a first call without a type
	/// returns false.
	/// </summary>
	private FormationMenu.Type	m_type = FormationMenu.Type.All;
	private FormationMenu.TutorialSeq m_tutorial_seq = FormationMenu.TutorialSeq.INIT;
	private bool					m_isLockRegulationBtn			= false;
	/// <summary>
	/// Index of the next message in m_tutorial_msg_list. It is reset in the INIT stage and advanced
	/// only by the dialog callback.
	/// </summary>
	private int m_tutorial_msg_cnt = 0;
	private bool m_is_tutorial = false;
	private List<MessageInfo> m_tutorial_msg_list = new List<MessageInfo>();

	/// <summary>
	/// One table entry. state marks whether a run of messages starts, continues or ends there,
	/// show_next_icon is passed to the dialog, and clear_mask makes TutorialMsgProc end the
	/// tutorial button and mask before showing it.
	/// </summary>
	private struct MessageInfo
	{
		public string	msg;
		public State	state;
		public Boolean	show_next_icon;
		public Boolean	clear_mask;

		public enum State
		{
			Start,
			Continue,
			End,
		}

		public MessageInfo( string _msg, State _state, bool _show_next, bool  _clear_mask = false )
		{
			msg = _msg;
			state = _state;
			show_next_icon = _show_next;
			clear_mask = _clear_mask;
		}
	}

	/// <summary>
	/// Indexed by the offsets passed to setupMessage. A run extends from the given entry through
	/// the next End entry, and a lone End entry is a one-message run. For example, offset 0 covers
	/// indices 0 to 5, offset 28 covers 28 to 31, and offset 8 is index 8 alone. The last entry is
	/// End, so every run stops inside the array.
	/// </summary>
	private static readonly MessageInfo[] tutorial_secretary_msg = new MessageInfo[]
	{
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY00064" , MessageInfo.State.Start , true ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY00065" , MessageInfo.State.Continue , true ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY00070" , MessageInfo.State.Continue , true ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY00071" , MessageInfo.State.Continue , true ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY00072" , MessageInfo.State.Continue , true ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY01002" , MessageInfo.State.End , false , true ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY01003" , MessageInfo.State.Start , true ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY00073" , MessageInfo.State.End , false ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY00074" , MessageInfo.State.End , false ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY00080" , MessageInfo.State.Start , true ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY00081" , MessageInfo.State.End , false , true ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY79010" , MessageInfo.State.End , false ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY00200" , MessageInfo.State.End , false ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY00201" , MessageInfo.State.Start , true ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY00202" , MessageInfo.State.End , false ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY00203" , MessageInfo.State.End , false ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY00204" , MessageInfo.State.Start , true ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY00205" , MessageInfo.State.End , false ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY00210" , MessageInfo.State.Start , true ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY00211" , MessageInfo.State.Continue , true ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY00220" , MessageInfo.State.End , false ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY00221" , MessageInfo.State.Start , true ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY00222" , MessageInfo.State.Continue , true ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY00230" , MessageInfo.State.End , false ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY00400" , MessageInfo.State.End , false ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY00410" , MessageInfo.State.End , false ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY00421" , MessageInfo.State.Start , true ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY00420" , MessageInfo.State.End , false ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY70000" , MessageInfo.State.Start , true ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY70001" , MessageInfo.State.Continue , true ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY70010" , MessageInfo.State.Continue , true ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY70011" , MessageInfo.State.End , false ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY70020" , MessageInfo.State.End , false ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY70030" , MessageInfo.State.End , false ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY70040" , MessageInfo.State.End , false ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY70050" , MessageInfo.State.End , false ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY70060" , MessageInfo.State.End , false ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY70070" , MessageInfo.State.Start , true ),
		new MessageInfo("MSG_TUTORIAL_S_SECRETARY70080" , MessageInfo.State.End , false ),
	};
	
	// ------ POSITIVE METHODS ------

	public bool IsLockRegulationBtn()
	{
		return m_isLockRegulationBtn;
	}

	/// <summary>
	/// 強制チュートリアルのフラグ保存宣言
	/// </summary>
	public void	SaveForceTutorialFlag()
	{
		// Only the three listed steps record a flag, and any other step does nothing. The
		// team-save flags set here are read by TutorialCheck's Select case, so a fresh sequence
		// starts at the ready message instead of the INIT step.
		if( m_force_tutorial_seq == FormationMenu.ForceTutorialSeq.FIRST_MATCH_DRAG_AFTER_WAIT )
		{
			SaveDataManager.Data.m_TutorialEventData.SetEventFlag( "TUTORIAL_STATUS_SAVE_USER_TEAM_1" );
			if ( !TutorialData.Define.SERVER_SAVE )
			{	//サーバ側に送る時はメインからの送信に任せる
				SaveDataManager.Data.m_TutorialEventData.SendUserSaveData( null );
			}
		}
		else if( m_force_tutorial_seq == FormationMenu.ForceTutorialSeq.SECOND_MATCH_DRAG_AFTER_WAIT )
		{
			SaveDataManager.Data.m_TutorialEventData.SetEventFlag( "TUTORIAL_STATUS_SAVE_USER_TEAM_2" );
			if ( !TutorialData.Define.SERVER_SAVE )
			{	//サーバ側に送る時はメインからの送信に任せる
				SaveDataManager.Data.m_TutorialEventData.SendUserSaveData( null );
			}
		}
		else if( m_force_tutorial_seq == FormationMenu.ForceTutorialSeq.FINAL_MATCH_APEAR_START_BTN )
		{
			// This branch always sends the save data, regardless of SERVER_SAVE.
			SaveDataManager.Data.m_TutorialEventData.SetEventFlag( "TUTORIAL_STATUS_FORMATION_END" );
			SaveDataManager.Data.m_TutorialEventData.SendUserSaveData( null );
		}
	}


	/// <summary>
	/// チュートリアル判定
	/// </summary>
	public bool TutorialCheck(FormationMenu.Type _type = FormationMenu.Type.All)
	{
		// An All argument keeps the stored type, so a caller can re-check the same screen without
		// passing it again.
		if (_type != FormationMenu.Type.All)
		{
			m_type = _type;
		}

		// Every call starts with an empty list, no tutorial and an unlocked regulation button.
		// Only the matching branch below turns them back on.
		m_tutorial_msg_list.Clear();
		m_is_tutorial = false;
		m_isLockRegulationBtn			= false;
		bool	flag = true;

		switch (m_type)
		{
			case FormationMenu.Type.Edit:
				// While this first flag is unset, the other two sequences are closed, so
				// StepUpTutorial advances only m_first_tutorial_seq. Each pair of steps maps to
				// the run that starts there; for example, SHOW_DECK_NAME or FORMATION_MSG_3 shows
				// offset 33.
				flag	= SaveDataManager.Data.m_TutorialEventData.GetFirstFlag( "member_edit_guide_end" );
				if( flag == false )
				{
					m_force_tutorial_seq = FormationMenu.ForceTutorialSeq.END;
					m_first_entry_tutorial_seq	= FormationMenu.FirstEntryTutorialSeq.END;
					m_tutorial_seq = FormationMenu.TutorialSeq.INIT;
					m_is_tutorial = true;
					switch( m_first_tutorial_seq )
					{
						case FormationMenu.FirstTutorialSeq.INIT:
						case FormationMenu.FirstTutorialSeq.FORMATION_MSG_1:
							setupMessage( 28 );
							break;
						case FormationMenu.FirstTutorialSeq.SHOW_DECK_CHANGE:
						case FormationMenu.FirstTutorialSeq.FORMATION_MSG_2:
							setupMessage( 32 );
							break;
						case FormationMenu.FirstTutorialSeq.SHOW_DECK_NAME:
						case FormationMenu.FirstTutorialSeq.FORMATION_MSG_3:
							setupMessage( 33 );
							break;
						case FormationMenu.FirstTutorialSeq.SHOW_DECK_ICON:
						case FormationMenu.FirstTutorialSeq.FORMATION_MSG_4:
							setupMessage( 34 );
							break;
						case FormationMenu.FirstTutorialSeq.SHOW_REGULATION_BTN:
						case FormationMenu.FirstTutorialSeq.FORMATION_MSG_5:
							setupMessage( 35 );
							break;
						case FormationMenu.FirstTutorialSeq.SHOW_RESERVE_BTN:
						case FormationMenu.FirstTutorialSeq.FORMATION_MSG_6:
							setupMessage( 36 );
							break;
						case FormationMenu.FirstTutorialSeq.SHOW_RESERVE_PANEL:
						case FormationMenu.FirstTutorialSeq.FORMATION_MSG_7:
							setupMessage( 37 );
							break;
						case FormationMenu.FirstTutorialSeq.END:
							// A guide already at END records the flag and returns false directly,
							// skipping the final return.
							SaveDataManager.Data.m_TutorialEventData.SetFirstFlag( "member_edit_guide_end" );
							return false;
					}
				}
				break;

			case FormationMenu.Type.Select:
				// Match end flags are tested in order 1, 2, 3. The first unset one decides which
				// match's pre-match steps apply, and only the forced sequence stays open.
				m_tutorial_seq = FormationMenu.TutorialSeq.INIT;
				m_first_tutorial_seq = FormationMenu.FirstTutorialSeq.END;
				m_first_entry_tutorial_seq = FormationMenu.FirstEntryTutorialSeq.END;
				flag	= SaveDataManager.Data.m_TutorialEventData.GetEventFlag( "TUTORIAL_STATUS_MATCH_1_END" );
                if ( !flag )
				{
					//チュートリアル戦前メッセージ
					m_is_tutorial = true;
					// A fresh INIT sequence is seeded from the first team-save flag. If it is
					// unset, the sequence goes to FIRST_MATCH_INIT, which has no case below and
					// leaves the list empty. If it is set, the sequence goes to
					// FIRST_MATCH_READY_MSG, which shows offset 8.
					if( m_force_tutorial_seq == FormationMenu.ForceTutorialSeq.INIT )
					{
						flag	= SaveDataManager.Data.m_TutorialEventData.GetEventFlag( "TUTORIAL_STATUS_SAVE_USER_TEAM_1" );
						if( flag == false )
						{
							m_force_tutorial_seq = FormationMenu.ForceTutorialSeq.FIRST_MATCH_INIT;
						}
						else
						{
							m_force_tutorial_seq = FormationMenu.ForceTutorialSeq.FIRST_MATCH_READY_MSG;
						}
                    }

                    // A step without a case shows nothing on this call.
                    switch( m_force_tutorial_seq )
					{
						case FormationMenu.ForceTutorialSeq.FIRST_MATCH_START_MSG:
							setupMessage( 0 );
							break;
						case FormationMenu.ForceTutorialSeq.FIRST_MATCH_START_MSG_2:
							setupMessage( 6 );
							break;
						case FormationMenu.ForceTutorialSeq.FIRST_MATCH_READY_MSG:
							setupMessage( 8 );
							break;
						default:
							break;
					}
				}
				else
				{
					flag	= SaveDataManager.Data.m_TutorialEventData.GetEventFlag( "TUTORIAL_STATUS_MATCH_2_END" );
					if( !flag )
					{
						//チュートリアル戦前メッセージ
						m_is_tutorial = true;
						// Seeding works as for the first match, keyed on the second team-save
						// flag. For example, SECOND_MATCH_DRAG_AFTER_WAIT shows offset 15.
						if( m_force_tutorial_seq == FormationMenu.ForceTutorialSeq.INIT )
						{
							flag	= SaveDataManager.Data.m_TutorialEventData.GetEventFlag( "TUTORIAL_STATUS_SAVE_USER_TEAM_2" );
							if( flag == false )
							{
								m_force_tutorial_seq = FormationMenu.ForceTutorialSeq.SECOND_MATCH_INIT;
							}
							else
							{
								m_force_tutorial_seq = FormationMenu.ForceTutorialSeq.SECOND_MATCH_READY_MSG;
							}
						}

						switch( m_force_tutorial_seq )
						{
							case FormationMenu.ForceTutorialSeq.SECOND_MATCH_START_MSG:
							case FormationMenu.ForceTutorialSeq.INIT:
								setupMessage( 12 );
								break;
							case FormationMenu.ForceTutorialSeq.SECOND_MATCH_SHOW_RESERVE_BTN:
							case FormationMenu.ForceTutorialSeq.SECOND_MATCH_RESERVE_MSG:
								setupMessage( 13 );
								break;
							case FormationMenu.ForceTutorialSeq.SECOND_MATCH_DRAG_AFTER_WAIT:
							case FormationMenu.ForceTutorialSeq.SECOND_MATCH_CHANGED_MSG:
								setupMessage( 15 );
								break;
							case FormationMenu.ForceTutorialSeq.SECOND_MATCH_READY_MSG:
								setupMessage( 16 );
								break;
							default:
								break;
						}
					}
					else
					{
						// The third match sets up no messages. It only marks the tutorial active,
						// locks the regulation button and seeds THIRD_MATCH_INIT.
						bool bFlag = SaveDataManager.Data.m_TutorialEventData.GetEventFlag( "TUTORIAL_STATUS_MATCH_3_END" );
						if( !bFlag )
						{
							//チュートリアル戦前メッセージ
							m_is_tutorial = true;

							//戦力外チュートリアル結果を見るために、作戦ボタン操作を無効
							m_isLockRegulationBtn			= true;

							if( m_force_tutorial_seq == FormationMenu.ForceTutorialSeq.INIT )
							{
								m_force_tutorial_seq = FormationMenu.ForceTutorialSeq.THIRD_MATCH_INIT;
							}
						}
						else
						{
							bool	flag1 = SaveDataManager.Data.m_TutorialEventData.GetEventFlag( "TUTORIAL_STATUS_COMPULSORY_END" );
							flag	= SaveDataManager.Data.m_TutorialEventData.GetEventFlag( "TUTORIAL_STATUS_FORMATION_END" );
							// This branch runs only after the compulsory flag is set and before
							// the formation-end flag, which SaveForceTutorialFlag sets at
							// FINAL_MATCH_APEAR_START_BTN.
							if( flag1 && !flag )
							{
								//チュートリアル戦前メッセージ
								m_is_tutorial = true;

								//戦力外チュートリアル結果を見るために、作戦ボタン操作を無効
								m_isLockRegulationBtn			= true;

								if( m_force_tutorial_seq == FormationMenu.ForceTutorialSeq.INIT )
								{
									m_force_tutorial_seq = FormationMenu.ForceTutorialSeq.FINAL_MATCH_START_MSG;
								}

								switch( m_force_tutorial_seq )
								{
									case FormationMenu.ForceTutorialSeq.FINAL_MATCH_START_MSG:
									case FormationMenu.ForceTutorialSeq.INIT:
										setupMessage( 24 );
										break;
									case FormationMenu.ForceTutorialSeq.FINAL_MATCH_SHOW_ENEMY_BTN:
									case FormationMenu.ForceTutorialSeq.FINAL_MATCH_ENEMY_MSG:
										setupMessage( 25 );
										break;
									case FormationMenu.ForceTutorialSeq.FINAL_MATCH_SHOW_HOME_BTN:
									case FormationMenu.ForceTutorialSeq.FINAL_MATCH_FORMATION_MSG:
										setupMessage( 26 );
										break;
									default:
										break;
								}
							}
							else
							{
								//ここまででチュートリアルは終了
								m_force_tutorial_seq = FormationMenu.ForceTutorialSeq.END;
								bool	flag2 = SaveDataManager.Data.m_TutorialEventData.GetEventFlag( "TUTORIAL_STATUS_EXCELLENCE_AREA_END" );
								if( !flag2 && GameStateManager.mGameMode == GameStateManager.GameMode.Career )
								{
									m_is_tutorial = true;
									m_isLockRegulationBtn			= true;
								}
							}
						}
					}
				}
				break;

			case FormationMenu.Type.Briefing:
				// Briefing never sets m_is_tutorial, so it returns false. It only disables the
				// back button for a TUTORIAL_1 cup schedule whose cup-match flag is unset.
				if( GameStateManager.mGameMode == GameStateManager.GameMode.Cup )
				{
					if( GameStateManager.mCurrentCupData != null
						&& GameStateManager.mCurrentCupData.m_type == ScheduleType.TUTORIAL_1 )
					{
						bool	flag2 = SaveDataManager.Data.m_TutorialEventData.GetEventFlag( "TUTORIAL_STATUS_TUTORIAL_CUP_MATCH_1_1_END" );
						if( !flag2 )
						{
							MenuCommon.Instance.SetBackButtonEnable(false, true);
						}
					}
				}
				break;

			case FormationMenu.Type.Entry:
				// The single message at offset 11 is set up, and only m_first_entry_tutorial_seq
				// stays open for StepUpTutorial.
				flag	= SaveDataManager.Data.m_TutorialEventData.GetFirstFlag( "advanced_registration_guide_end" );
				if( flag == false )
				{
					setupMessage( 11 );
					m_first_entry_tutorial_seq = FormationMenu.FirstEntryTutorialSeq.INIT;
					m_force_tutorial_seq = FormationMenu.ForceTutorialSeq.END;
					m_first_tutorial_seq = FormationMenu.FirstTutorialSeq.END;
					m_tutorial_seq = FormationMenu.TutorialSeq.INIT;
					m_is_tutorial = true;
				}
				break;

			case FormationMenu.Type.Score:
				// The seeding call shows nothing. The next call at FIRST_MATCH_HALF_MSG shows
				// offset 9, which is indices 9 and 10.
				m_tutorial_seq = FormationMenu.TutorialSeq.INIT;
				m_first_tutorial_seq = FormationMenu.FirstTutorialSeq.END;
				m_first_entry_tutorial_seq = FormationMenu.FirstEntryTutorialSeq.END;
				flag	= SaveDataManager.Data.m_TutorialEventData.GetEventFlag( "TUTORIAL_STATUS_MATCH_1_END" );
				if ( !flag )
				{
					//戦前かメッセージ
					m_is_tutorial = true;

					//ハーフタイムメッセージ
					if( m_force_tutorial_seq == FormationMenu.ForceTutorialSeq.INIT )
					{
						m_force_tutorial_seq = FormationMenu.ForceTutorialSeq.FIRST_MATCH_HALF_INIT;
					}
					else if( m_force_tutorial_seq == FormationMenu.ForceTutorialSeq.FIRST_MATCH_HALF_MSG )
					{
						setupMessage( 9 );
					}
				}
				else
				{
					flag	= SaveDataManager.Data.m_TutorialEventData.GetEventFlag( "TUTORIAL_STATUS_MATCH_2_END" );
					if( !flag )
					{
						//チュートリアル戦前メッセージ
						m_is_tutorial = true;

						// The sequence starts directly at SECOND_MATCH_HALF_MSG, so the first call
						// already shows offset 18, three messages ending at index 20.
						if( m_force_tutorial_seq == FormationMenu.ForceTutorialSeq.INIT )
						{
							m_force_tutorial_seq = FormationMenu.ForceTutorialSeq.SECOND_MATCH_HALF_MSG;
						}
						switch( m_force_tutorial_seq )
						{
							case FormationMenu.ForceTutorialSeq.SECOND_MATCH_HALF_MSG:
								setupMessage( 18 );
								break;
							case FormationMenu.ForceTutorialSeq.SECOND_MATCH_SHOW_FIELD:
							case FormationMenu.ForceTutorialSeq.SECOND_MATCH_HALF_MSG_2:
								setupMessage( 21 );
								break;
							default:
								break;
						}
					}
					else
					{
						bool	flag1 = SaveDataManager.Data.m_TutorialEventData.GetEventFlag( "TUTORIAL_STATUS_MATCH_3_END" );
						if( !flag1 )
						{
							m_is_tutorial = true;

							if( m_force_tutorial_seq == FormationMenu.ForceTutorialSeq.INIT )
							{
								m_force_tutorial_seq = FormationMenu.ForceTutorialSeq.THIRD_MATCH_HALF_INIT;
							}
						}
						else
						{
							// In Career mode with the excellence-area flag unset, the forced
							// sequence closes and both buttons are locked. Otherwise, only a
							// TUTORIAL_1 cup schedule disables the back button.
							bool	flag2 = SaveDataManager.Data.m_TutorialEventData.GetEventFlag( "TUTORIAL_STATUS_EXCELLENCE_AREA_END" );
							if( !flag2  && GameStateManager.mGameMode == GameStateManager.GameMode.Career)
							{
								m_is_tutorial = true;
								m_force_tutorial_seq = FormationMenu.ForceTutorialSeq.END;
								MenuCommon.Instance.SetBackButtonEnable(false, true);
								m_isLockRegulationBtn			= true;
							}
							else
							{
								if( GameStateManager.mGameMode == GameStateManager.GameMode.Cup )
								{
									if( GameStateManager.mCurrentCupData != null
										&& GameStateManager.mCurrentCupData.m_type == ScheduleType.TUTORIAL_1 )
									{
										MenuCommon.Instance.SetBackButtonEnable(false, true);
									}
								}
							}
						}
					}
				}
				break;

			case FormationMenu.Type.Survey:
				break;
		}

		return m_is_tutorial;
	}

	/// <summary>
	/// Replaces the list with the run starting at _offset. An out-of-range offset leaves the list
	/// empty, which TutorialMsgProc finishes at once.
	/// </summary>
	private void	setupMessage(int _offset)
	{
		m_tutorial_msg_list.Clear();

		if( _offset < 0 || _offset >= tutorial_secretary_msg.Length )
		{
			return;
		}

		MessageInfo	info = tutorial_secretary_msg[_offset];
		m_tutorial_msg_list.Add( info );
		if( info.state == MessageInfo.State.End )
		{
			return;
		}
		int	offset = 0;
		while( info.state != MessageInfo.State.End )
		{
			++offset;
			info = tutorial_secretary_msg[ _offset + offset ];
			m_tutorial_msg_list.Add( info );
		}
	}

	/// <summary>
	/// Stepを進める
	/// </summary>
	public bool StepUpTutorial()
	{
		// Only one sequence advances per call, in the priority order forced, first, then
		// first-entry; each ++ moves to the next declared enum value. The result is false when the
		// forced sequence reaches END or a listed boundary value, or when a guide reaches END,
		// which also records its first flag. If every sequence is at END, it returns true and
		// changes nothing.
		bool	flag = true;

		if( m_force_tutorial_seq != FormationMenu.ForceTutorialSeq.END )
		{
			m_force_tutorial_seq++;

			if ( m_force_tutorial_seq == FormationMenu.ForceTutorialSeq.END
				|| m_force_tutorial_seq == FormationMenu.ForceTutorialSeq.FIRST_HALF_END
				|| m_force_tutorial_seq == FormationMenu.ForceTutorialSeq.FIRST_END
				|| m_force_tutorial_seq == FormationMenu.ForceTutorialSeq.SECOND_MATCH_HALF_END
				|| m_force_tutorial_seq == FormationMenu.ForceTutorialSeq.SECOND_END
				|| m_force_tutorial_seq == FormationMenu.ForceTutorialSeq.FINAL_MATCH_HALF_END )
			{
				flag = false;
			}
		}
		else if( m_first_tutorial_seq != FormationMenu.FirstTutorialSeq.END )
		{
			m_first_tutorial_seq++;

			if ( m_first_tutorial_seq == FormationMenu.FirstTutorialSeq.END )
			{
				SaveDataManager.Data.m_TutorialEventData.SetFirstFlag( "member_edit_guide_end" );
				flag = false;
			}
		}
		else if( m_first_entry_tutorial_seq != FormationMenu.FirstEntryTutorialSeq.END )
		{
			m_first_entry_tutorial_seq++;

			if ( m_first_entry_tutorial_seq == FormationMenu.FirstEntryTutorialSeq.END )
			{
				SaveDataManager.Data.m_TutorialEventData.SetFirstFlag( "advanced_registration_guide_end" );
				flag = false;
			}
		}
		return flag;
	}

	/// <summary>
	/// チュートリアルメッセージ処理
	/// </summary>
	public bool TutorialMsgProc()
	{
		if(!m_is_tutorial)
		{
			return false;
		}

		// INIT rewinds the counter. MSG_SET opens a dialog for the current message and waits in
		// MSG_WAIT until the callback advances the counter. An exhausted list moves to END, where
		// the next call clears m_is_tutorial and returns false. For example, a three-message list
		// runs INIT, three dialog rounds, one MSG_SET that moves to END, then a final call that
		// returns false.
		switch (m_tutorial_seq)
		{
			case FormationMenu.TutorialSeq.INIT:
				m_tutorial_msg_cnt = 0;
				m_tutorial_seq = FormationMenu.TutorialSeq.MSG_SET;
				break;
			case FormationMenu.TutorialSeq.MSG_SET:
				if( m_tutorial_msg_list.Count > m_tutorial_msg_cnt )
				{
					MessageInfo	info = m_tutorial_msg_list[ m_tutorial_msg_cnt ];
					// Table entries 5 and 10 are the ones that set clear_mask.
					if( info.clear_mask )
					{
						TutorialManager.GetInstance().EndButton();
						TutorialManager.GetInstance().EndMask();
					}
					var assistant = info.msg;
					assistant = GameStateManager.GetAssistantMessage(assistant);

					DialogManager.mInstance.CallSecretaryDialogClear(TextDataManager.Change("MSG_TOP_S_ADVICE"), assistant,
						(Dialog dialog, int result) =>
						{
							m_tutorial_msg_cnt++;
							m_tutorial_seq = FormationMenu.TutorialSeq.MSG_SET;
						}, info.show_next_icon);
					m_tutorial_seq = FormationMenu.TutorialSeq.MSG_WAIT;
				}
				else
				{
					m_tutorial_seq = FormationMenu.TutorialSeq.END;
				}
				break;
			// Calls made while a dialog is open return true and change nothing.
			case FormationMenu.TutorialSeq.MSG_WAIT:
				break;
			case FormationMenu.TutorialSeq.END:
				m_is_tutorial = false;
				break;
		}

		return m_is_tutorial;
	}
}
