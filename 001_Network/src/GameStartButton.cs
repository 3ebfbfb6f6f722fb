/*
 * Runs the start of a match from the formation screen, from the pre-checks through saving the deck
 * to handling the server's reply. Init keeps the game and builds a DeckLimit whose cup fields
 * depend on the match type; StartTheGame checks the match day, the deck limits and, for arena
 * matches, an optional regulation confirmation, and then on the first half calls saveTeam.
 * saveTeam stores per-cup deck numbers, may ask to save an edited deck through MessageSaveUserTeam
 * with callbackMessage as the reply handler, and ends in GameStart, which records last-played data
 * and asks TheGame to start with StartGameAfter as the reply handler.
 * GameStateManager.IsStartMatchNetwork is raised at the start and lowered with
 * eStartBtn.CancelLock on the cancel paths of the pre-checks and the save; failures that abandon
 * the match go through destroyMatchGameData.
 */
using UnityEngine;
using System.Collections.Generic;
using A;

public class GameStartButton : MonoBehaviour
{
	/// <summary>
	/// Set by Init and cleared by destroyMatchGameData; IsStartBtn reports whether it is set.
	/// </summary>
	private TheGame game;
	private TeamManager teamManager;

	public FormationMenu.FormationEditMenu eEditMenu;
	public FormationMenu.StartButton eStartBtn;

	/// <summary>
	/// Built fresh by each Init that has a game, and read again in StartTheGame and when wording
	/// regulation violations.
	/// </summary>
	public DeckLimit deckLimit;

	// Use this for initialization
	public void Init ( TheGame _game )
	{
		// Init must run before StartTheGame; a null game leaves deckLimit unbuilt and IsStartBtn
		// false.
		game = _game;

		if ( game != null )
		{
			game.m_IsStarting = false;

			deckLimit = new DeckLimit();
			deckLimit.matchType = game.m_MatchType;

			// Friendly and guild matches leave the cup fields unset, representation games copy
			// both the schedule value and the cup type, regulation games fill only the regulation
			// schedule value, and both career types use the league id as the schedule value; other
			// types set nothing.
			switch ( game.m_MatchType )
			{
			case TheGame.MatchType.FriendlyMatch:
            case TheGame.MatchType.GuildMatch:
				break;

			case TheGame.MatchType.RepresentationGame:
				deckLimit.cupScheduleValue = GameStateManager.mCurrentCupData.cup_schedule_value;
				deckLimit.cupType = GameStateManager.mCurrentCupData.cup_type;
				break;

			case TheGame.MatchType.RegulationRepresentationGame:
				deckLimit.regulationCupScheduleValue = GameStateManager.mCurrentCupData.cup_schedule_value;
				break;

			case TheGame.MatchType.CareerMatch:
            case TheGame.MatchType.CareerRaidMatch:
                deckLimit.cupScheduleValue = CareerDataManager.Instance.GetLeagueId();
				break;
			}

			// Setup runs only after matchType and the cup fields are in place.
			deckLimit.Setup(false);
		}
		
		teamManager = TeamManager.mInstance;
	}

	public bool IsStartBtn()
	{
		if ( game == null ) return false;
		return true;
	}

	//- 試合開始前の日付チェック.
	private bool checkDayOver(TheGame.MatchType _type )
	{
		// true means the match day rules block the start, and the caller then unlocks the button
		// while the dialog is still open.
		bool f = false;

		if (_type == TheGame.MatchType.RepresentationGame){
			//主催大会は出場枠を獲得しているかチェックしているので考慮しない.
		}
		else if( _type == TheGame.MatchType.GuildMatch) {
            // 組合総力戦
            UnionCupDataManager cup_data_mgr = UnionCupDataManager.GetInstance();
            int day = cup_data_mgr.GetGuildCupDay();
			// 他の場所では試合終了日のみチェックしているが、ここは試合日以外は対戦できないのでday=0でチェックする.
			if(day == 0) {
				// 開催期間ではないのでここから進めない
				DialogManager.mInstance.CallAppliDialogBase
				(
					TextDataManager.Change ("MSG_ERROR_97"),
					BaseDialog.ButtonType.Ok,
					(dialog,result) => { destroyMatchGameData();eEditMenu.UpdateScene( true , UnionCupDataManager.mUnionCupTopMenuFromScene ); },
					true);
				// Blocking here leaves the teardown to the dialog's OK handler, which destroys the
				// match data and updates the scene to
				// UnionCupDataManager.mUnionCupTopMenuFromScene.
				f = true;
			}
		}
		// デュエルは常に可能なのでチェック不要
        else if( _type == TheGame.MatchType.ArenaMatch ) {

        }
		return f;
	}
    // 試合スタート
    public void StartTheGame()
    {
        // Raised before any check; the paths that cancel a start lower it again together with
        // eStartBtn.CancelLock.
        GameStateManager.IsStartMatchNetwork = true;
        // game is a UnityEngine.Object, so this test also fails once its object has been
        // destroyed.
        if (game)
        {
			if( checkDayOver(game.m_MatchType) ) {
				GameStateManager.IsStartMatchNetwork = false;
				eStartBtn.CancelLock();
				return;
			}

            // Both representation types pass true as the second argument of CheckEntry.
            bool is_re = false;
            switch (game.m_MatchType)
            {
                case TheGame.MatchType.RepresentationGame:
                case TheGame.MatchType.RegulationRepresentationGame:
                    is_re = true;
                    break;
            }
            // The lambda is handed to CheckEntry; when called it runs CheckEntryCupLimit, lowers
            // the network flag and unlocks the button. A false result stops the start here.
            if (!deckLimit.CheckEntry(false, is_re, false, () =>
            {
                CheckEntryCupLimit(game.m_MatchType);
                GameStateManager.IsStartMatchNetwork = false;
                eStartBtn.CancelLock();
            }, true
            ))
            {
                return;
            }

            // Only the first half saves the deck; in the second half the edit flag is dropped and
            // the match starts with the team as it stands.
            if (!game.m_Is2ndHalf)
            {
                // Example: a representation game whose current cup type is CHALLENGE maps to
                // CupType.CHALLENGE, any other cup type there maps to SCHEDULE, a regulation game
                // maps to REGULATION, and every other match type keeps NONE.
                CupType cup_type = CupType.NONE;
                if (game.m_MatchType == TheGame.MatchType.RepresentationGame)
                {
                    if (GameStateManager.mCurrentCupData.cup_type == CupType.CHALLENGE)
                    {
                        cup_type = CupType.CHALLENGE;
                    }
                    else
                    {
                        cup_type = CupType.SCHEDULE;
                    }
                }
                else if (game.m_MatchType == TheGame.MatchType.RegulationRepresentationGame)
                {
                    cup_type = CupType.REGULATION;
                }

                //- 決闘の場合は主催大会支援フォーメーションを使った時にダイアログを表示する.
                if (game.m_MatchType == TheGame.MatchType.ArenaMatch && Arena.ArenaDataManager.IsTargetConfirmEntryAward())
                {
                    // A confirmation appears only when the rule book text marks the deck as a
                    // target and is non-empty; Yes (result 1) saves and starts, and any other
                    // answer cancels the start.
                    bool isTarget = false;
                    string msg = new RegulationLogic().GetRuleBookText(TheGame.MatchType.ArenaMatch, deckLimit.cupScheduleValue, deckLimit.cupType, true, is_re, ref isTarget, false, true, false);
                    if (isTarget && msg.Length > 0)
                    {
                        string check_msg = TextDataManager.Change("MSG_ARENA_D_FORMATION_REGULATION_03");
                        check_msg += TextDataManager.Change("MSG_ARENA_D_FORMATION_CONFIRM_ENTRY_AWARD");
                        check_msg += TextDataManager.Change("MSG_ARENA_D_FORMATION_REGULATION_03");
                        check_msg += TextDataManager.Change("MSG_ARENA_D_FORMATION_REGULATION_03");
                        check_msg += msg;
                        DialogManager.mInstance.CallAppliDialogBase(
                            check_msg,
                            BaseDialog.ButtonType.YesNo, (dialog, result) =>
                            {
                                if (result == 1)
                                {
                                    saveTeam(cup_type);
                                }
                                else
                                {
                                    GameStateManager.IsStartMatchNetwork = false;
                                    eStartBtn.CancelLock();
                                }
                            }, true);
                    }
                    else
                    {
                        saveTeam(cup_type);
                    }
                }
                else
                {
                    saveTeam(cup_type);
                }
            }
            else
            {
                TeamManager.mInstance.mEditTeam.m_IsEditing = false;
                GameStart();
            }
        }
    }

    /// <summary>
    /// Returns false only when the edit team's registered cup is a schedule or regulation cup and
    /// that cup's deck limit check fails; it returns true early when eStartBtn reports no entry
    /// info or the match itself is a representation game.
    /// </summary>
    private bool CheckEntryCupLimit(TheGame.MatchType _type)
    {
        int entryType = 0;

        if (eStartBtn != null)
        {
            if (!eStartBtn.GetEntryCupInfo(ref entryType))
            {
                return true;
            }
        }
        
        switch (_type)
        {
            case TheGame.MatchType.RepresentationGame:
            case TheGame.MatchType.RegulationRepresentationGame:
                {
                    return true;
                }
        }

        EditTeamData data = TeamManager.mInstance.mEditTeam;

        int type = data.mEntryCupType;
        if (type == (int)CupType.SCHEDULE || type == (int)CupType.REGULATION)
        {
            int value = data.mEntryScheduleValue.Value;

            // This DeckLimit describes the registered cup rather than the current match: SCHEDULE
            // becomes a representation game with cupScheduleValue set, REGULATION a regulation
            // game with regulationCupScheduleValue set.
            DeckLimit limit = new DeckLimit();

            switch (type)
            {
                case (int)CupType.SCHEDULE:
                    limit.matchType = TheGame.MatchType.RepresentationGame;
                    limit.cupScheduleValue = value;
                    break;

                case (int)CupType.REGULATION:
                    limit.matchType = TheGame.MatchType.RegulationRepresentationGame;
                    limit.regulationCupScheduleValue = value;
                    break;

                default:
                    return true;
            }

            limit.Setup(false);

            if (!limit.CheckEntry(false, true, true, null, false))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Stores the deck number under the cup kind, then either asks whether to save the edited deck
    /// or starts straight away.
    /// </summary>
    private void saveTeam(CupType cup_type = CupType.NONE)
    {
        EditTeamData edit = TeamManager.mInstance.mEditTeam;

        int friend_footballer_num = TeamManager.mInstance.mPlayerTeam.GetSettingFriendPlayerNum();

        // With CupType.NONE, the default, no save data is written here.
        if (cup_type == CupType.CHALLENGE||
            cup_type == CupType.SCHEDULE||
            cup_type == CupType.REGULATION)
        {
            switch (cup_type)
            {
                case CupType.CHALLENGE:
                    SaveDataManager.Data.m_Challenge_cup_main_deck_num = edit.m_CurrentTeamData.deck_num;
                    break;

                case CupType.SCHEDULE:
                    SaveDataManager.Data.m_Cup_main_deck_num = edit.m_CurrentTeamData.deck_num;
                    break;

                case CupType.REGULATION:
                    SaveDataManager.Data.m_Regulation_cup_main_deck_num = edit.m_CurrentTeamData.deck_num;
                    break;
            }
            
            // 編集したフォーメーションを主催フォーメーションとして保存する
            if (cup_type == CupType.SCHEDULE || cup_type == CupType.REGULATION)
            {
                CurrentCup data = GameStateManager.mCurrentCupData.entry_cup.GetEntryCup((int)GameStateManager.mCurrentCupData.cup_type);
                int m_value = (int)data.target_schedule_value;
                SaveDataManager.Data.m_Regist_deck_num_cup_schedule_id = m_value;
            }
            SaveDataManager.Save();
        }

        // Stays null outside the Arena and Guild game modes; it is passed through to
        // MessageSaveUserTeam.
        int? deck_type = null;
        if (GameStateManager.mGameMode == GameStateManager.GameMode.Arena)
        {
            deck_type = GameConstantDataManager.Get("DECK_TYPE_ARENA_FORMATION").intValue;
        }
        else if (GameStateManager.mGameMode == GameStateManager.GameMode.Guild)
        {
            deck_type = GameConstantDataManager.Get("DECK_TYPE_GUILD_CUP").intValue;
        }
        // The confirmation appears only for an edited deck with no friend players set; otherwise
        // the team data is refreshed and the match starts at once.
        if (edit.m_IsEditing && friend_footballer_num == 0)
        {
            string confirmMessage = TextFormatter.Format(TextDataManager.Change("MSG_FORMATION_D_DECKCHECK_BEFORE_MATCH"), edit.m_CurrentTeamData.deck_name);
            DialogManager.mInstance.CallAppliDialogBase(
                confirmMessage,
                BaseDialog.ButtonType.YesNoClose, (dialog, result) => {
                    // Yes re-checks the registered cup limit and then saves the deck on the
                    // server, where callbackMessage continues to GameStart on success.
                    if (result == 1)
                    {
                        if (!CheckEntryCupLimit(game.m_MatchType))
                        {
                            GameStateManager.IsStartMatchNetwork = false;
                            eStartBtn.CancelLock();
                            return;
                        }
                        else
                        {
                            teamManager.mPlayerTeam.UpdateTeamData();
                            TeamData team_data = edit.m_CurrentTeamData;

                            if (friend_footballer_num > 0)
                            {
                                GameStart();
                            }
                            else
                            {
                                new Network.MessageSaveUserTeam(callbackMessage, deck_type, team_data.deck_num,
                                            team_data, cup_type: (int)cup_type).Request();
                            }
                        }
                    }
                    else if (result == (int)BaseDialog.Result.No)
                    {
                        // No drops the edit and starts the match without sending the deck to the
                        // server.
                        edit.m_IsEditing = false;
                        teamManager.mPlayerTeam.UpdateTeamData();
                        GameStart();
                    }
                    else
                    {
                        // Closing cancels the start and keeps the edit.
                        GameStateManager.IsStartMatchNetwork = false;
                        eStartBtn.CancelLock();
                    }
                }, true);
        }
        else
        {
            teamManager.mPlayerTeam.UpdateTeamData();
            GameStart();
        }
    }

	/// <summary>
	/// On the first half, stores data per match type before handing StartGameAfter to
	/// TheGame.StartingGame as the reply handler. Career, guild and arena matches store the current
	/// time as a string, and representation games store the next phase id.
	/// </summary>
	private void GameStart()
    {
		if ( !game.m_Is2ndHalf )
		{
			if( game.m_MatchType == TheGame.MatchType.CareerMatch)
			{
				// キャリアの挑戦時間計算用
				System.DateTime current_time = GameStateManager.GetCurrentTime();
				SaveDataManager.Data.m_CareerLastPlayed = current_time.ToString();
				SaveDataManager.Save();
			}
			else if( game.m_MatchType == TheGame.MatchType.RepresentationGame ||
			         game.m_MatchType == TheGame.MatchType.RegulationRepresentationGame)
            {
				// Only runs when an entry cup is recorded with a non-zero target schedule value;
				// the phase id stays 0 if the current cup data or its next game info is missing.
				if(SaveDataManager.Data.m_EntryCupType != (int)CupType.NONE &&
				   SaveDataManager.Data.m_EntryTargetScheduleValue != 0)
                {
					int nextphaseid = 0;
					if(GameStateManager.mCurrentCupData != null &&
					   GameStateManager.mCurrentCupData.next_game_info != null)
                    {
                        if (GameStateManager.mCurrentCupData.next_game_info.target_phase_id != null && 
                            GameStateManager.mCurrentCupData.next_game_info.target_phase_id != null)
                        {
							nextphaseid = GameStateManager.mCurrentCupData.next_game_info.target_phase_id.Value;
						}
					}
					// SCHEDULE and REGULATION entries store the same value; other cup types save
					// nothing.
					switch(SaveDataManager.Data.m_EntryCupType)
                    {
                        case (int)CupType.SCHEDULE:
							SaveDataManager.Data.m_CupLastPhaseId = nextphaseid;
							SaveDataManager.Save();
							break;
							
						case (int)CupType.REGULATION:
							SaveDataManager.Data.m_CupLastPhaseId = nextphaseid;
							SaveDataManager.Save();
							break;
					}
				}
			}
			else if( game.m_MatchType == TheGame.MatchType.GuildMatch)
			{
				System.DateTime current_time = GameStateManager.GetCurrentTime();
				SaveDataManager.Data.m_UnionLastPlayed = current_time.ToString();
				SaveDataManager.Save();
			}
            else if (game.m_MatchType == TheGame.MatchType.ArenaMatch)
            {
                System.DateTime current_time = GameStateManager.GetCurrentTime();
                SaveDataManager.Data.m_ArenaLastPlayed = current_time.ToString();
                SaveDataManager.Save();
            }
		}

		game.StartingGame(StartGameAfter);
	}

    //試合開始時点でのサーバー側の応答チェック.
	bool StartGameAfter(bool _result, Network.ResponseMessage _message = null)
    {
		// Success ends the formation menu with the GAMEEND state; on failure the reply's status
		// code picks the error text, whether the scene changes and to where, and a dialog shows it
		// unless a case returns first.
		if(_result == true ) {
			if(eEditMenu != null) {
				eEditMenu.ForceEnd(FormationMenu.Base.STATE.GAMEEND);
			}
		} else {
			string _error_text = string.Empty;
			bool _sceneChange = false;
			SceneChanger.SceneName _next = SceneChanger.SceneName.INVALID;

			// With no message the error text stays empty and the dialog leads to UpdateScene(true,
			// INVALID).
			if(_message == null) {
				//とりあえず試合終了画面に流す.
				_sceneChange = true;
			} else {
				// Not enough match points offers a match item instead of an error; the item stacks
				// are fetched first when they are not loaded yet, and the method returns true
				// without the error dialog.
				if(_message.statusCode == Network.StatusCode.NOT_ENOUGH_MATCH_POINT){
					
					if(GameStateManager.mItemStack.mValue == null){
						//- 情報取得前のタイミングで来るパターン.
						ItemManager.mInstance.GetItemStacks(ItemCategoryId.FOR_MATCH, (success) => {
							if( success ) {
								ItemStack stack = ItemManager.mInstance.GetUseItemCategory(ItemCategoryId.FOR_MATCH);
								ItemData data = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(stack.item_id);
								CallUseItemDialog(data);
							}
						});
					}else{
						//- 情報取得後のパターン
						ItemStack stack = ItemManager.mInstance.GetUseItemCategory(ItemCategoryId.FOR_MATCH);
						ItemData data = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(stack.item_id);
						CallUseItemDialog(data);
					}
					eStartBtn.CancelLock();
					return true;
				}
				else if(_message.statusCode == Network.StatusCode.CUP_REGULATION_VIOLATION){
					_error_text = TextDataManager.Change("MSG_COMMON_D_REGULATION");
					List<RegulationCheck> rcs = null;
					Network.MessageStartArenaMatch _api = _message as Network.MessageStartArenaMatch;
					if(_api != null)
					{
						rcs = _api.mRegulationCheck;
					}
					// Violation details are added only for match start replies that carry the regulation check.
					if(rcs != null)
                    {
						_error_text += DeckLimit.GetViolationText(rcs, game.m_MatchType, deckLimit.cupType, (game.m_MatchType == TheGame.MatchType.RegulationRepresentationGame) ? deckLimit.regulationCupScheduleValue : deckLimit.cupScheduleValue);
					}
				} else {
					// The cases below decide the final value.
					_sceneChange = true;

					switch(_message.statusCode){
					case Network.StatusCode.INVALID_REQUEST_BODY:
						_sceneChange = false;
						destroyMatchGameData();
						return false;

                    // Like INVALID_REQUEST_BODY and the default, these statuses destroy the match
                    // data and return false without showing a dialog.
                    case Network.StatusCode.GUILD_CUP_DAY_NOT_MATCH:
                    case Network.StatusCode.TRANSACTION_NOT_FOUND:
                    case Network.StatusCode.TRANSACTION_ALREADY_COMMITTED:
                    case Network.StatusCode.INVALID_TRANSACTION_STATE:
                    case Network.StatusCode.CUP_SCHEDULE_NOT_FOUND:
                    case Network.StatusCode.CUP_NOT_OPEN:
                    case Network.StatusCode.CUP_USER_NOT_JOINED:
					case Network.StatusCode.CAREER_RAID_EXPIRED:
					case Network.StatusCode.CAREER_RAID_STAY_TIME_OVER:
                    case Network.StatusCode.USER_NOT_FOUND:
                    case Network.StatusCode.NOT_PHASE_OPEN:
                    case Network.StatusCode.CUP_GAMES_OVER:
                    case Network.StatusCode.MATCH_LOGIC_NOT_MATCH:
                        _sceneChange = false;
                        destroyMatchGameData();
                        return false;

                    case Network.StatusCode.GUILD_NOT_BELONG:
                        _sceneChange = false;
                        destroyMatchGameData();
                        return false;
                        
					//組合総力戦
					case Network.StatusCode.GUILD_CUP_NOT_JOIN:
						_sceneChange = true;
						destroyMatchGameData();
						//遷移先は総力戦トップ限定.
						_next = UnionCupDataManager.mUnionCupTopMenuFromScene;
						_error_text = TextDataManager.Change("MSG_ERROR_130");
						break;
					case Network.StatusCode.GUILD_CUP_NOT_OPEN:
						_sceneChange = true;
						destroyMatchGameData();
						//遷移先は総力戦トップ.
						_next = UnionCupDataManager.mUnionCupTopMenuFromScene;
						_error_text = TextDataManager.Change("MSG_ERROR_97");
						break;
					// Point and daily limit errors keep the scene and the match data, showing only
					// a message.
					case Network.StatusCode.NOT_ENOUGH_GUILD_POINT:
						_sceneChange = false;
						_error_text = TextDataManager.Change("MSG_GUILDCUP_D_GUILDCUPUSERMAIN3");
						break;
					case Network.StatusCode.GUILD_CUP_UPPER_LIMIT_TODAY_MATCH:
						_sceneChange = false;
						_error_text = TextDataManager.Change("MSG_CUPTOP_D_02");
						break;
					// The career event case keeps the scene change with _next left INVALID, and
					// removes the fader before the dialog.
					case Network.StatusCode.CAREER_EVENT_AREA_EXPIRED:
						destroyMatchGameData();
						//キャリア簡易メッセージ起動フラグ
						CareerDataManager.Instance.mIsLeagueClear = true;
						_error_text = TextDataManager.Change("MSG_GAME_D_FINISHEVENT");
						FaderGame.ForceDestroy();
						break;
                    // Both arena ranking expirations return false with the match data left in
                    // place.
                    case Network.StatusCode.ARENA_RANKING_MATCH_EXPIRED:
                        return false;
                    case Network.StatusCode.ARENA_RANKING_MATCH_EXPIRED_SWITCH_LEAGUE:
                        return false;
                    default:
						destroyMatchGameData();
						return false;
					}
				}
			}
			
			// Reached by the cases that fall out of the switch; OK moves the menu per _sceneChange
			// and _next and fades in when a fader exists.
			DialogManager.mInstance.CallAppliDialogBase( 
				_error_text,
				BaseDialog.ButtonType.Ok,
				(dialog,result) => {
					eEditMenu.UpdateScene( _sceneChange , _next );
					if(FaderGame.IsInstance) {
						FaderGame.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f);
					}
				},
				true
			);
		}
		return true;
	}

	/// <summary>
	/// Tears down what was built for the match: finish pattern objects and motion, the game result
	/// and object, a changed or friend-filled player team, the stadium, the opposing team and a
	/// guild uniform.
	/// </summary>
	private void destroyMatchGameData()
	{
		if ( TheGame.DestroyFinishPatternObjects() )
		{
			TheGame.DestroyMotion();
		}

		if ( game != null )
		{
			// game is nulled after its object is destroyed, so IsStartBtn reports false
			// afterwards.
			game.m_GameResult.Init();
            Object.Destroy(game.gameObject);
            game = null;
		}

        Team team = TeamManager.mInstance.mPlayerTeam;
        EditTeamData edit = TeamManager.mInstance.mEditTeam;
        // Reloading the default team discards unsaved edits and any friend players.
        if (!edit.IsEqualsOriginalTeamData() ||
            team.GetSettingFriendPlayerNum() != 0)
        {
            TeamManager.mInstance.LoadDefaultPlayerTeam();
        }

        StadiumManager.DestroyStadium();
		TeamManager.mInstance.DestroyOpposingTeam();

		//ここで組合ユニフォームを破壊しないと紙ふぶきが呼ばれなくて準備が出来ず落ちる.
		if(TeamManager.mInstance.mPlayerTeam.mIsUseGuildUniform){
			GameStateManager.mGuild.ClearGuildUniform();
			TeamManager.mInstance.mPlayerTeam.mIsUseGuildUniform = false;
			// The uniform update runs as a coroutine on this component.
			StartCoroutine(TeamManager.mInstance.UpdateTeamUniform ());
		}
    }

	private void CallUseItemDialog(ItemData data)
	{
		if(data == null) { return; }

		string message = TextDataManager.Change("MSG_MATCH_BEFORE_D_USE_ITEM_CHECK1");
		message = TextFormatter.Format(message, data.name);
		DialogManager.mInstance.CallAppliDialogBase( 
		    message,
		    BaseDialog.ButtonType.YesNo,
		    (dialog,result) => {
		        if( result == 1 )
		        {
		            // Yes uses one match item; the callback ignores the result and the start is
		            // not retried here.
		            ItemManager.mInstance.ItemUseCategory( ItemCategoryId.FOR_MATCH, (flg) => {} );
		        }
		    },
		    true
		);
	}

	/// <summary>
	/// Handles the save reply: success refreshes the stored teams, reloads the edit and starts the
	/// match after an OK dialog; failure resets the edit, lowers the network flag, unlocks the
	/// button and lets eStartBtn.SaveTeamError give the result.
	/// </summary>
	private bool callbackMessage(Network.MessageBase message)
	{
		EditTeamData edit = TeamManager.mInstance.mEditTeam;

		if (message.IsSuccess())
        {
			Network.MessageSaveUserTeam api = message as Network.MessageSaveUserTeam;
			GameStateManager.UpdateTeamData(api.mUserTeams);
			edit.Reload();

			//チーム変更したときはトップのヘッダー更新しましょ.
			DialogManager.mInstance.CallAppliDialogBase(
				TextDataManager.Change("MSG_FORMATION_D_DECKCHECK_05"),BaseDialog.ButtonType.Ok,
				(_dialog, _result) =>
				{
					TopScene.UpdateMaxTeamPower();
					GameStart();
				},
			    true);
			return true;
		}
		
		edit.Reset();
		GameStateManager.IsStartMatchNetwork = false;

		if(eStartBtn != null)
		{
			eStartBtn.CancelLock();
			return eStartBtn.SaveTeamError(message);
		}
		return false;
	}

}
