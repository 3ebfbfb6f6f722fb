/*
 * Static helpers for the arena screens. The scene-change methods first return if the messenger
 * reports a connection in progress. They then send a request through ArenaDataManager's messenger
 * and change scene only from the reply callback, after checking is_success and the stored data.
 * EntryArenaMatch checks dialogs and tickets, may ask for confirmation, and then calls
 * extractArenaMatchOpponents, which either opens a match directly or fetches an opponent list. The
 * JSON setters turn parsed dictionaries into opponent, cached-opponent and ranking objects. The
 * remaining helpers compute team rarity cost, team weight, formation names, award types, local
 * dates and field-effect values from master data.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Arena
{
	using MessageObject = Network.Message;

	/// <summary>
	/// Arenaユーティリティー
	/// 全てスタティック関数
	/// </summary>
	public static class ArenaUtility
	{
		/// <summary>
		/// アリーナクラス画面に遷移
		/// </summary>
		public static void SceneChangeArenaLeague()
		{
			// Returns at once while the messenger reports a connection in progress, so a repeated
			// tap cannot start a second overlapping request; most entry points below open with the
			// same guard.
			if (ArenaDataManager.Instance.mMessenger.IsConnect() == true) return;
			// Practice-opponent history is dropped before the request, so returning here never
			// reuses a list kept from an earlier visit.
			ArenaDataManager.ClearPracticeMatchOpponentsHistory();

			// Everything in this delegate runs only after the arena info reply arrives, so the
			// table loads and the scene choice below see the fresh server state.
			ArenaDataManager.Instance.GetArenaInfo(delegate (MessageObject msg)
			{
				// A failed reply leaves the current scene as it is, and none of the master tables
				// below are loaded.
				if (msg.is_success == false) return;

				// Each master table is loaded only when it is not yet set up, so coming back to
				// this screen does not reload them, and all of them are ready before any arena
				// scene opens.
				if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.IsSetup() == false) DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Instance.Load(-1);
				if (DataBase.ManagerBase<TextDataManager, TextData>.IsSetup() == false) DataBase.ManagerBase<TextDataManager, TextData>.Instance.Load(-1);
				if (DataBase.ManagerBase<ItemDataManager, ItemData>.IsSetup() == false) DataBase.ManagerBase<ItemDataManager, ItemData>.Instance.Load(-1);
				if (DataBase.ManagerBase<NickNameDataManager, NickNameData>.IsSetup() == false) DataBase.ManagerBase<NickNameDataManager, NickNameData>.Instance.Load(-1);
				if (DataBase.ManagerBase<TutorialsDataManager, TutorialsData>.IsSetup() == false) DataBase.ManagerBase<TutorialsDataManager, TutorialsData>.Instance.Load(-1);
				if (DataBase.ManagerBase<SimpleTutorialsDataManager, SimpleTutorialsData>.IsSetup() == false) DataBase.ManagerBase<SimpleTutorialsDataManager, SimpleTutorialsData>.Instance.Load(-1);

				if (DataBase.ManagerBase<ArenaClassesDataManager, ArenaClassData>.IsSetup() == false) DataBase.ManagerBase<ArenaClassesDataManager, ArenaClassData>.Instance.Load(-1);
				if (DataBase.ManagerBase<ArenaClassAwardsDataManager, ArenaClassAwardsData>.IsSetup() == false) DataBase.ManagerBase<ArenaClassAwardsDataManager, ArenaClassAwardsData>.Instance.Load(-1);

				if (DataBase.ManagerBase<ArenaNpcClubDataManager, ArenaNpcClubData>.IsSetup() == false) DataBase.ManagerBase<ArenaNpcClubDataManager, ArenaNpcClubData>.Instance.Load(-1);
				if (DataBase.ManagerBase<ArenaFormationLayoutDataManager, ArenaFormationLayoutData>.IsSetup() == false) DataBase.ManagerBase<ArenaFormationLayoutDataManager, ArenaFormationLayoutData>.Instance.Load(-1);

				if (DataBase.ManagerBase<ArenaRankingScheduleDataManager, ArenaRankingScheduleData>.IsSetup() == false) DataBase.ManagerBase<ArenaRankingScheduleDataManager, ArenaRankingScheduleData>.Instance.Load(-1);
				if (DataBase.ManagerBase<ArenaRankingAwardsDataManager, ArenaRankingAwardsData>.IsSetup() == false) DataBase.ManagerBase<ArenaRankingAwardsDataManager, ArenaRankingAwardsData>.Instance.Load(-1);

				if (DataBase.ManagerBase<ArenaBannerTypesDataManager, ArenaBannerTypesData>.IsSetup() == false) DataBase.ManagerBase<ArenaBannerTypesDataManager, ArenaBannerTypesData>.Instance.Load(-1);

				if (DataBase.ManagerBase<FieldEffectsDataManager, FieldEffectsData>.IsSetup() == false) DataBase.ManagerBase<FieldEffectsDataManager, FieldEffectsData>.Instance.Load(-1);
				if (DataBase.ManagerBase<FieldEffectConditionsDataManager, FieldEffectConditionsData>.IsSetup() == false) DataBase.ManagerBase<FieldEffectConditionsDataManager, FieldEffectConditionsData>.Instance.Load(-1);

				// Even on a successful reply, nothing opens when no arena info was stored.
				if (ArenaDataManager.HasArenaInfo() == false) return;

				// Cached state decides where the player resumes: a selected opponent goes straight
				// to the match with its cached league type, a kept opponent list reopens that
				// list, and otherwise the league screen opens.
				if (ArenaDataManager.HasCachedSelectedOpponent() == true)
				{
					SceneChangeMatch(ArenaDataManager.Instance.mCachedSelectedOpponent.opponent, ArenaDataManager.GetCachedLeagueType());
				}
				else if(ArenaDataManager.HasCachedOpponentList() == true)
				{
					SceneChanger.Instance.SceneChange(SceneChanger.SceneName.ARENA_OPPONENT_LIST, true);
				}
				else
				{
					SceneChanger.Instance.SceneChange(SceneChanger.SceneName.ARENA_LEAGUE, true);
				}
			});

		}

		/// <summary>
		/// アリーナランキング画面に遷移
		/// </summary>
		public static void SceneChangeArenaRanking()
		{
			// The same in-progress guard prevents a second ranking request.
			if (ArenaDataManager.Instance.mMessenger.IsConnect() == true) return;

			ArenaDataManager.Instance.mMessenger.GetArenaRanking(delegate(MessageObject msg)
			{
				if (msg.is_success == false) return;
				// Both a successful reply and stored ranking data are required before the ranking
				// scene opens.
				if (ArenaDataManager.HasArenaRankingData() == false) return;

				SceneChanger.Instance.SceneChange(SceneChanger.SceneName.ARENA_RANKING, true);
			});
		}

		/// <summary>
		/// アリーナスカウト画面に遷移
		/// </summary>
		public static void SceneChangeArenaScout()
		{
			if (ArenaDataManager.Instance.mMessenger.IsConnect() == true) return;

			// The requested scout schedule id comes from the arena info reply and is kept on the
			// messenger, so the second delegate below can overwrite it with the id the server
			// reports.
			ArenaDataManager.Instance.mMessenger.m_arenaScoutScheduleId = ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_ArenaGachaSheduleId;
			// Two delegates are passed: the first opens the scout scene on a successful reply, and
			// the second inspects the reply's status code.
			ArenaDataManager.Instance.mMessenger.GetArenaGachaInfo(ArenaDataManager.Instance.mMessenger.m_arenaScoutScheduleId, delegate (MessageObject msg)
			{
				if (msg.is_success == false) return;

				SceneChanger.Instance.SceneChange(SceneChanger.SceneName.ARENA_SCOUT, true);
			}, delegate (MessageObject msg)
			{
				// Only the schedule-id mismatch status is handled here; any other status returns
				// and no scene opens.
				switch (msg.status_code)
				{
					case Network.StatusCode.ARENA_GACHA_SCHEDULE_ID_NOT_MATCH:
						break;
					default:
						return;
				}

				// The schedule id from the gacha info data replaces the requested one and is saved
				// as read under the area-dependent scout view type. The scout scene then opens
				// from that save reply without checking its success.
				ArenaDataManager.Instance.mMessenger.m_arenaScoutScheduleId = ArenaDataManager.Instance.mMessenger.mGachaInfoData.mGachaScheduleId;
				ArenaDataManager.Instance.mMessenger.SaveArenaInfoAlreadyRead((int)ArenaGachaNoticeViewData.ViewType.ARENA_SCOUT_DEPEND_AREA, ArenaDataManager.Instance.mMessenger.m_arenaScoutScheduleId, delegate (MessageObject msg2)
				{
					SceneChanger.Instance.SceneChange(SceneChanger.SceneName.ARENA_SCOUT, true);
				});
			});
		}

		
		/// <summary>
		/// アリーナ試合履歴画面に遷移
		/// </summary>
		public static void SceneChangeArenaMatchHistories()
		{
			// The guard keeps a second history request from starting while one is in flight.
			if (ArenaDataManager.Instance.mMessenger.IsConnect() == true) return;

			// A null is passed as the second delegate, so only the success path has a handler
			// here.
			ArenaDataManager.Instance.mMessenger.GetArenaMatchResultHistories(delegate (MessageObject msg)
			{
				if (msg.is_success == false) return;

				SceneChanger.Instance.SceneChange(SceneChanger.SceneName.ARENA_MATCH_HISTORY, true);
			}, null);
		}


		/// <summary>
		/// チームエディタに遷移
		/// 主に試合画面で使用
		/// </summary>
		public static void SceneChangeMatch(Opponent opponent, GameStateManager.ArenaMatchType arena_match_type)
		{
			// When ArenaDataManager rejects the opponent, the method returns before the match
			// type, opponent or game mode are touched.
			if (ArenaDataManager.IsEnableOpponent(opponent) == false) return;

			// The match type and the opponent are stored on the shared managers before the scene
			// change, so the match scene can read them.
			GameStateManager.mArenaMatchType = arena_match_type;
			ArenaDataManager.Instance.SetOpponent(opponent);

			// The opponent's other_user is handed to the match scene data. The game mode is set to
			// Arena right after the scene change call.
			MatchSceneData.GetInstance().m_OpponentOtherUser = opponent.other_user;
			SceneChanger.Instance.SceneChange(SceneChanger.SceneName.MATCH, true);
			GameStateManager.mGameMode = GameStateManager.GameMode.Arena;
		}

		/// <summary>
		/// With is_use_history set, the opponent list reopens straight from the kept history and no
		/// request is sent. Otherwise the history is cleared, and opponents are fetched for the
		/// current ranking, or for the next ranking when there is no current one.
		/// </summary>
		public static void SceneChangePracticeMatchOpponents(bool is_use_history = false)
		{
			if (ArenaDataManager.Instance.mMessenger.IsConnect() == true) return;
			if (ArenaDataManager.HasArenaInfo() == false) return;


			if (is_use_history == true)
			{
				SceneChanger.Instance.SceneChange(SceneChanger.SceneName.ARENA_OPPONENT_LIST, true);
				return;
			}

			ArenaDataManager.ClearPracticeMatchOpponentsHistory();

			// Example: a current id of 0 and a next id of 7 gives 7. When both ids are 0 the value
			// stays 0, and the no-ranking branch below is taken.
			int ranking_id = 0;

			if(ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_CurrentRankingId > 0)
			{
				ranking_id = ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_CurrentRankingId;
			}
			else if(ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_NextRankingId > 0)
			{
				ranking_id = ArenaDataManager.Instance.mMessenger.mResponseArenaInfo.m_NextRankingId;
			}

			// With no ranking, cached data with the practice type and ranking id 0 is stored, and the list
			// opens without a server request (its search dialog opens by itself).
			if(ranking_id <= 0)
			{
				CachedOpponentData cached_data = new CachedOpponentData();
				cached_data.league_type = (int)GameStateManager.ArenaMatchType.Practice;
				cached_data.arena_ranking_id = 0;

				ArenaDataManager.Instance.SetCachedOpponentData(cached_data);

				SceneChanger.Instance.SceneChange(SceneChanger.SceneName.ARENA_OPPONENT_LIST, true);
			}
			else
			{
				// The callback runs only after a successful reply, so a failed fetch leaves the
				// scene unchanged. The history is cleared again there, just before the list opens.
				CallGetArenaPracticeMatchOpponents(ranking_id, delegate ()
				{
					ArenaDataManager.ClearPracticeMatchOpponentsHistory();
					SceneChanger.Instance.SceneChange(SceneChanger.SceneName.ARENA_OPPONENT_LIST, true);
				});
			}


		}

		/// <summary>
		/// アリーナマッチの開始
		/// </summary>
		public static void EntryArenaMatch(GameStateManager.ArenaMatchType arena_match_type)
		{
			// Entry is refused while any dialog is shown, so the ticket and confirmation dialogs
			// below never stack on top of another dialog.
			if (DialogManager.mInstance.IsExistDialogAll == true) return;
			if (ArenaDataManager.Instance.mMessenger.IsConnect() == true) return;

			// The match type is stored before the ticket check, so it is already set even when the
			// not-enough-tickets dialog stops the flow.
			GameStateManager.mArenaMatchType = arena_match_type;

			// Without enough tickets for this match type, an OK-only dialog explains this and no
			// opponents are fetched.
			if (ArenaDataManager.HasRequiredArenaTicket(arena_match_type) == false)
			{
				DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_ARENA_D_NOT_ENOUGH_TICKETS")
															, BaseDialog.ButtonType.Ok
															, null
															, true
															, null
															, false
															, TextAnchor.UpperCenter
															);

				return;
			}

			// is_check_request chooses the confirmation dialog. Promotion and practice never use
			// it, and other types use it only when they cost at least one ticket. Example: a
			// league match needing 2 tickets shows the confirm dialog, while one needing 0 falls
			// through to the start caption below.
			var is_check_request = true;

			switch (arena_match_type)
			{
				case GameStateManager.ArenaMatchType.Promotion:
				case GameStateManager.ArenaMatchType.Practice:
					is_check_request = false;
					break;

				default:
					if (ArenaDataManager.GetRequiredArenaTicket(arena_match_type) <= 0) is_check_request = false;
					break;
			}

			//対戦相手取り直し
			if (is_check_request == true)
			{
				// Opponents are extracted only when the confirm dialog returns Yes; any other
				// result does nothing.
				DialogManager.mInstance.CallArenaMatchConfirmDialog(arena_match_type, delegate (Dialog dialog, int result)
				{
					switch (result)
					{
						case (int)BaseDialog.Result.Yes:
							extractArenaMatchOpponents(arena_match_type);
							break;

						default:
							break;
					}
				});

				return;
			}

			//修正作業６で、練習試合はダイアログ表示をスキップされることがあるため、
			//上記に必要チケット数判定を追加し、練習試合だけスキップ
			if (arena_match_type == GameStateManager.ArenaMatchType.Practice)
			{
				extractArenaMatchOpponents(arena_match_type);
				return;	
			}

			//初回
			string caption = string.Empty;

			switch (arena_match_type)
			{
				case GameStateManager.ArenaMatchType.League:
					caption = TextDataManager.Change("MSG_ARENA_D_LEAGUE_MATCH_START");
					break;

				case GameStateManager.ArenaMatchType.Ranking:
					caption = TextDataManager.Change("MSG_ARENA_D_RANKING_MATCH_START");
					break;

				case GameStateManager.ArenaMatchType.Promotion:
					caption = TextDataManager.Change("MSG_ARENA_D_PROMOTION_MATCH_START");
					break;

			}

			DialogManager.mInstance.CallAppliDialogBase(caption
														, BaseDialog.ButtonType.YesNo
														, delegate (Dialog dialog, int result)
														{
															// Only a Yes answer extracts opponents; No closes
															// the dialog with nothing else done.
															if (result == (int)BaseDialog.Result.Yes)
															{
																extractArenaMatchOpponents(arena_match_type);
															}
														}
														, true
														, null
														, false
														, TextAnchor.UpperCenter
														);
		}


		/// <summary>
		/// 対戦相手リストの抽出
		/// </summary>
		static void extractArenaMatchOpponents(GameStateManager.ArenaMatchType arena_match_type)
		{
			// Every branch below reads arena state, so the method does nothing when no arena info
			// is stored.
			if (ArenaDataManager.HasArenaInfo() == false) return;

			switch(arena_match_type)
			{
				// Promotion needs no server list: the opponent is built from the player's current
				// class data using its promotion opponent id, and the match opens directly. A
				// missing class row or opponent stops the flow silently.
				case GameStateManager.ArenaMatchType.Promotion:
					ArenaClassData data = ArenaDataManager.GetArenaClassData();
					if (data == null) return;

					Opponent opponent = ArenaClassesDataManager.GetOpponent(data, ArenaClassesDataManager.ArenaNpcType.Promotion, data.promotion_opponent_id);
					if (opponent == null) return;

					SceneChangeMatch(opponent, GameStateManager.ArenaMatchType.Promotion);

					break;

				case GameStateManager.ArenaMatchType.Practice:
					// Practice goes through the same path as the practice button, so a fresh
					// opponent fetch replaces any kept history.
					SceneChangePracticeMatchOpponents();
					break;

				default:
				{
    				// The enum value is sent as the arena type. Only ranking sends the current
    				// ranking id, and other types send 0. Example: ranking with current id 5 sends
    				// (Ranking, 5), while league sends (League, 0).
    				int arena_type = (int)arena_match_type;
					int arena_ranking_id = 0;
    				if (arena_match_type == GameStateManager.ArenaMatchType.Ranking)
					{
    					arena_ranking_id = ArenaDataManager.Instance.mResponseArenaInfo.m_CurrentRankingId;
					}
					else
					{
    					arena_ranking_id = 0;
					}

					ArenaDataManager.Instance.mMessenger.GetArenaMatchOpponents(arena_type, arena_ranking_id, delegate (MessageObject msg)
					{
						if (msg.is_success == false) return;

						// The opponent list opens only after a successful reply, which is where
						// the fetched opponents become available.
						SceneChanger.Instance.SceneChange(SceneChanger.SceneName.ARENA_OPPONENT_LIST, true);
					});
				}
				break;
			}
		}

		/// <summary>
		/// 練習試合対戦相手の取得
		/// </summary>
		/// <param name="arena_ranking_id">対象ランキングid</param>
		public static void CallGetArenaPracticeMatchOpponents(int arena_ranking_id, System.Action callback_after_message = null)
		{
			// A ranking id alone is sent with all three filter limits set to 0.
			CallGetArenaPracticeMatchOpponents(arena_ranking_id, 0, 0, 0, callback_after_message);
		}

		/// <summary>
		/// 練習試合対戦相手の取得
		/// </summary>
		/// <param name="result_selected_values">アリーナ対戦相手検索ダイアログからの入力結果</param>
		public static void CallGetArenaPracticeMatchOpponents(ArenaOpponentSearchDialog.ResultSelectedValues result_selected_values, System.Action callback_after_message = null)
		{
			// Search-dialog limits are sent with ranking id 0, so these results are filtered by
			// rarity and weight rather than tied to a ranking schedule.
			CallGetArenaPracticeMatchOpponents(0, result_selected_values.mMaxRarity, result_selected_values.mMaxTotalRarity, result_selected_values.mMaxTotalWeight, callback_after_message);
		}

		/// <summary>
		/// 練習試合対戦相手の取得
		/// </summary>
		/// <param name="arena_ranking_schedules_id">現在対象ランキング（汎用スケジュールテーブル.id）　直接指定するときはこっちを使う　非推奨</param>
		/// <param name="max_rarity">レア度の範囲（最大）</param>
		/// <param name="max_total_rarity">合計レア度の範囲（最大）</param>
		/// <param name="max_total_weight">合計体重の範囲（最大）</param>
		public static void CallGetArenaPracticeMatchOpponents(int arena_ranking_schedules_id, int max_rarity, int max_total_rarity, int max_total_weight, System.Action callback_after_message = null)
		{
			// callback_after_message is optional and runs only on a successful reply; a failed
			// reply ends the chain with nothing else done.
			ArenaDataManager.Instance.mMessenger.GetArenaPracticeMatchOpponents(arena_ranking_schedules_id, max_rarity, max_total_rarity, max_total_weight, delegate (MessageObject msg)
			{
				if (msg.is_success == false) return;

				if (callback_after_message != null) callback_after_message();
			});
		}

		/// <summary>
		/// リーグ報酬ダイアログ表示
		/// </summary>
		public static void ShowLeagueRewardDialog(Dialog.Callback callback)
		{
			// Two parallel lists are built, each holding one award list per class level from the
			// highest level down, so index i of both lists refers to the same level.
			List<List<AwardItem>> play_awards = new List<List<AwardItem>>();
			List<List<AwardItem>> promotion_awards = new List<List<AwardItem>>();

			// The class table must hold at least one row, because Enumerable.Max throws on an
			// empty sequence; a non-positive maximum returns with no dialog shown.
			int max_level = DataBase.ManagerBase<ArenaClassesDataManager, ArenaClassData>.AllDataToArray.Max(x => x.level);
			if (max_level <= 0) return;

			// The first level carrying top_level_flag caps the range. Example: a maximum of 10
			// with the flag on level 8 lists levels 8 down to 1, and levels 9 and 10 are left out.
			for (int i = 1; i <= max_level; i++)
			{
				var data = ArenaClassesDataManager.GetDataByLevel(i);
				if (data.top_level_flag > 0)
				{
					max_level = i;
					break;
				}
			}

			for (int lv = max_level; lv > 0; lv--)
			{
				var play_award = ArenaClassesDataManager.GetArenaClassPlayAwards(lv);
				// A missing play-award set for any level stops the whole method, and no dialog
				// opens.
				if (play_award == null) return;

				var play_awards_per_level = new List<AwardItem>();
				foreach (var item in play_award)
				{
					play_awards_per_level.Add(ArenaClassAwardsDataManager.GetAwardItem(item));
				}

				play_awards.Add(play_awards_per_level);

				var promotion_award = ArenaClassesDataManager.GetArenaClassPromotionAwards(lv);
				// A missing promotion-award set also stops the method, after that level's play
				// awards were already added.
				if (promotion_award == null) return;

				var promotion_awards_per_level = new List<AwardItem>();
				foreach (var item in promotion_award)
				{
					promotion_awards_per_level.Add(ArenaClassAwardsDataManager.GetAwardItem(item));
				}

				// The first title-type award is swapped into slot 0 so that it leads the level's
				// list. When it is already first, or none is found (position -1), the order is
				// kept. Example: [item, footballer, title] becomes [title, footballer, item].
				int InsertPos = -1;
				for (int i = 0; i < promotion_awards_per_level.Count; i++)
				{
					if (promotion_awards_per_level[i].target_type == GameConstantDataManager.Get("TARGET_TYPE_TITLE").intValue)
					{
						InsertPos = i;
						break;
					}
				}

				if (InsertPos > 0)
				{
					AwardItem tmp = promotion_awards_per_level[0];
					promotion_awards_per_level[0] = promotion_awards_per_level[InsertPos];
					promotion_awards_per_level[InsertPos] = tmp;
				}

				promotion_awards.Add(promotion_awards_per_level);
			}

			// The two lists are passed in the same order, so the dialog can pair each level's play
			// and promotion awards.
			DialogManager.mInstance.CallArenaLeagueAwardListDialog(play_awards, promotion_awards, callback);
		}

		/// <summary>
		/// ランキング報酬ダイアログ表示
		/// </summary>
		public static void ShowRankingRewardDialog(int scheduleId, Dialog.Callback callback)
		{
			// The ranking award list is built by the dialog itself from the schedule id.
			DialogManager.mInstance.CallArenaRankingAwardListDialog(scheduleId, callback);
		}

		/// <summary>
		/// スタメンの選手データ取得
		/// </summary>
		public static List<OwnedFootballerData> GetStarterFootballerList(Opponent opponent)
		{
			// Any missing part of the opponent returns null rather than a partial lineup.
			if (opponent == null || opponent.user_team == null || opponent.user_team.fieldPlayers == null || opponent.user_footballers == null) return null;

			var footballer_list = new List<OwnedFootballerData>();

			// ゴールキーパーデータ追加
			var goal_keeper = opponent.user_footballers.FirstOrDefault(data => data.id == opponent.user_team.goalKeeper);
			// The goalkeeper is always first in the result; an id not found among the owned
			// footballers gives null.
			if (goal_keeper == null) return null;
			footballer_list.Add(goal_keeper);

			// フィールドプレイヤー追加
			foreach (var footballer_id in opponent.user_team.fieldPlayers)
			{
				var fieldPlayer = opponent.user_footballers.FirstOrDefault(data => data.id == footballer_id);
				// Field players follow in the team's own order, and one unknown id discards the
				// whole list.
				if (fieldPlayer == null) return null;
				footballer_list.Add(fieldPlayer);
			}

			return footballer_list;
		}

		/// <summary>
		/// スタメンのレア度の合計を求める
		/// </summary>
		public static int GetStarterTotalCost(Opponent opponent)
		{
			// A null lineup from an incomplete opponent flows into GetTotalCost and becomes 0.
			return GetTotalCost(GetStarterFootballerList(opponent));
		}

		/// <summary>
		/// レア度の合計を求める
		/// </summary>
		public static int GetTotalCost(List<OwnedFootballerData> footballer_list)
		{
			// The rarity row's id is used as the cost and summed. Null entries are skipped, but
			// one unknown rarity makes the whole result 0. Example: rarity ids 3, 2 and 2 give a
			// total of 7.
			if(footballer_list == null) return 0;

			int total = 0;

			foreach (var footballer in footballer_list)
			{
				if (footballer == null) continue;

				var rarity = RarityDataManager.Get(footballer.commonData.rarity_id);
				if (rarity == null) return 0;

				total += rarity.id;
			}

			return total;
		}


		/// <summary>
		/// 体重の合計を求める
		/// </summary>
		public static int GetTotalWeight(List<OwnedFootballerData> footballer_list)
		{
			// Null list gives 0, and null entries are skipped. Example: weights 70, 80 and 75 give
			// 225.
			if (footballer_list == null) return 0;

			int total = 0;

			foreach (var footballer in footballer_list)
			{
				if (footballer == null) continue;

				total += footballer.commonData.weight;
			}

			return total;
		}

		/// <summary>
		/// フォーメーション名取得
		/// </summary>
		public static string GetFormationName(TeamData user_team)
		{
			if (user_team == null) return string.Empty;

			// formation_id is 1-based against mNames. Example: an id of 1 reads mNames[0], while
			// an id of 0 or one past the array end returns an empty string.
			var index = user_team.formation_id - 1;

			if (index < 0 || index >= Formation.mNames.Length) return string.Empty;

			//念のため
			if (Formation.mInstance == null) return string.Empty;

			// The formation name is inserted into the localized template.
			return string.Format(TextDataManager.Change("MSG_FORMATION_B_NOW_FORMATION"), Formation.mNames[index]);
		}

		/// <summary>
		/// フォーメーション名取得
		/// </summary>
		public static string GetFormationName(Opponent opponent)
		{
			// A null opponent gives an empty string, as does a null user team in the overload it
			// forwards to.
			if (opponent == null) return string.Empty;

			return GetFormationName(opponent.user_team);
		}

		/// <summary>
		/// Json形式のデータをCachedOpponentDataに設定
		/// </summary>
		public static bool SetCachedOpponentDataFromJson(System.Collections.IDictionary data, out CachedOpponentData ret, object key)
		{
			// The JSON setters share one convention. False means a lookup on an existing
			// dictionary failed. True with a null result means the input or its keyed
			// sub-dictionary was null or empty.
			ret = null;

			if (data == null || data.Count <= 0) return true;

			System.Collections.IDictionary cs_data = null;
			// The cached data is nested under key; the lookup must succeed, but the nested
			// dictionary may be empty.
			if (A3Dictionary.GetValueIDictionary(data, key, out cs_data) == false) return false;

			if (cs_data == null || cs_data.Count <= 0) return true;

			ret = new CachedOpponentData();

			// ret is already allocated at this point, so a failure from here on returns false with
			// a partly filled object. Callers must test the return value, not ret.
			if (A3Dictionary.GetValueInt(cs_data, "league_type", out ret.league_type) == false) return false;
			if (A3Dictionary.GetValueInt(cs_data, "arena_ranking_id", out ret.arena_ranking_id) == false) return false;

			// The opponent list and the selected opponent each sit under their own key, and either
			// may come back null without failing.
			if (SetArenaOpponentListFromJson(cs_data, out ret.arena_opponent_list, "arena_opponent_list") == false) return false;
			if (SetArenaOpponentFromJson(cs_data, out ret.selected_arena_opponent, "selected_arena_opponent") == false) return false;

			return true;
		}

		/// <summary>
		/// Json形式のデータをArenaOpponentに設定
		/// </summary>
		public static bool SetArenaOpponentFromJson(System.Collections.IDictionary data, out ArenaOpponent ret, object key = null)
		{
			ret = null;

			if (data == null || data.Count <= 0) return true;

			// A null key means data is already the opponent's own dictionary, which is how list
			// elements are parsed.
			if (key != null)
			{
				// The data parameter is replaced by the nested dictionary, so the reads below work
				// on the opponent itself.
				if (A3Dictionary.GetValueIDictionary(data, key, out data) == false) return false;

				if (data == null || data.Count <= 0) return true;
			}

			ret = new ArenaOpponent();

			if (A3Dictionary.GetValueInt(data, "opponent_type", out ret.opponent_type) == false) return false;
			if (A3Dictionary.GetValueInt(data, "opponent_id", out ret.opponent_id) == false) return false;
			if (SetOpponentFromJson(data, out ret.opponent, "opponent") == false) return false;
			// match_result may be absent or empty, which leaves it at its default instead of
			// failing.
			if (SetDataOrNullFromJson(data, out ret.match_result, "match_result") == false) return false;

			return true;
		}


		/// <summary>
		/// Json形式のデータをArenaOpponentListに設定
		/// </summary>
		public static bool SetArenaOpponentListFromJson(System.Collections.IDictionary data, out ArenaOpponentList ret, object key = null)
		{
			ret = null;

			if (data == null || data.Count <= 0) return true;

			if (key != null)
			{
				if (A3Dictionary.GetValueIDictionary(data, key, out data) == false) return false;

				if (data == null || data.Count <= 0) return true;
			}

			ret = new ArenaOpponentList();

			List<object> arena_opponents = null;
			// A null list stays null. Otherwise each element is parsed with no key. An element
			// that is not a dictionary becomes null through the as cast, the parse returns true,
			// and a null item is added to the list.
			if (A3Dictionary.GetValueList(data, "arena_opponents", out arena_opponents) == false) return false;
			if (arena_opponents == null)
			{
				ret.arena_opponents = null;
			}
			else
			{
				ret.arena_opponents = new List<ArenaOpponent>();
				foreach (var arena_opponent in arena_opponents)
				{
					System.Collections.IDictionary arena_opponent_dic = arena_opponent as System.Collections.IDictionary;

					ArenaOpponent item = null;

					if (SetArenaOpponentFromJson(arena_opponent_dic, out item) == false) return false;

					ret.arena_opponents.Add(item);
				}
			}

			// cost is read only after every opponent parses, so any element failure leaves it
			// unread.
			if (A3Dictionary.GetValueInt(data, "cost", out ret.cost) == false) return false;

			return true;
		}

		/// <summary>
		/// Json形式のデータをOpponentに設定
		/// </summary>
		public static bool SetOpponentFromJson(System.Collections.IDictionary data, out Opponent ret, object key)
		{
			ret = null;

			System.Collections.IDictionary opponent_dic = null;
			if (A3Dictionary.GetValueIDictionary(data, key, out opponent_dic) == false) return false;

			// An empty opponent dictionary gives a null opponent with success.
			if (opponent_dic == null || opponent_dic.Count <= 0) return true;

			ret = new Opponent();

			// Each of the three parts may independently come back null or empty without failing
			// the opponent.
			if (SetDataOrNullFromJson(opponent_dic, out ret.other_user, "other_user") == false) return false;
			if (SetDataOrNullFromJson(opponent_dic, out ret.user_team, "user_team") == false) return false;
			if (SetListDataOrNullFromJson(opponent_dic, out ret.user_footballers, "user_footballers") == false) return false;

			return true;
		}

		/// <summary>
		/// Json形式のデータを指定の型に設定
		/// </summary>
		public static bool SetDataOrNullFromJson<T>(System.Collections.IDictionary data, out T ret, object key = null)
		{
			// The key check only confirms that a non-empty sub-dictionary exists. The conversion
			// itself is done by JsonHelper.FromJson on the original data, with the key as a
			// string, or null when no key is given.
			ret = default(T);

			if (data == null || data.Count <= 0) return true;

			if (key != null)
			{
				System.Collections.IDictionary data_info = null;
				if (A3Dictionary.GetValueIDictionary(data, key, out data_info) == false) return false;

				if (data_info == null || data_info.Count <= 0) return true;
			}

			if (JsonHelper.FromJson(data, out ret, key != null ? key.ToString() : null) == false) return false;

			return true;
		}

		/// <summary>
		/// Json形式のデータを指定の型のListに設定
		/// </summary>
		public static bool SetListDataOrNullFromJson<T>(System.Collections.IDictionary data, out List<T> ret, object key)
		{
			// A null or empty dictionary, or a null list under key, gives a null list with
			// success.
			ret = null;

			if (data == null || data.Count <= 0) return true;

			List<object> datas = null;
			if (A3Dictionary.GetValueList(data, key, out datas) == false) return false;

			if (datas == null) return true;

			ret = new List<T>();

			foreach (var data_info in datas)
			{
				// Elements are converted with no key. An element that is not a dictionary becomes
				// default(T) and is still added, so list length matches the JSON.
				System.Collections.IDictionary data_info_no_listkey = data_info as System.Collections.IDictionary;

				T item = default(T);
				if (SetDataOrNullFromJson(data_info_no_listkey, out item) == false) return false;

				ret.Add(item);
			}

			return true;
		}

		/// <summary>
		/// Json形式のデータをArenaRankingに設定
		/// </summary>
		public static bool SetArenaRankingFromJson(System.Collections.IDictionary data, out ArenaRanking ret, object key)
		{
			// The fields are read in order: schedule_id, then the top and rival lists, then rank.
			// A failing list returns before rank is read.
			ret = null;

			if (data == null || data.Count <= 0) return true;

			System.Collections.IDictionary ranking_info = null;
			if (A3Dictionary.GetValueIDictionary(data, key, out ranking_info) == false) return false;

			if (ranking_info == null || ranking_info.Count <= 0) return true;

			ret = new ArenaRanking();

			if (A3Dictionary.GetValueInt(ranking_info, "schedule_id", out ret.schedule_id) == false) return false;

			if (SetArenaRankingValuesListFromJson(ranking_info, out ret.top, "top") == false) return false;
			if (SetArenaRankingValuesListFromJson(ranking_info, out ret.rival, "rival") == false) return false;

			if (A3Dictionary.GetValueInt(ranking_info, "rank", out ret.rank) == false) return false;

			return true;
		}
		
		/// <summary>
		/// Json形式のデータをArenaRankingValuesに設定
		/// </summary>
		public static bool SetArenaRankingValuesFromJson(System.Collections.IDictionary data, out ArenaRankingValues ret, object key = null)
		{
			// This follows the same keyed or unkeyed pattern as SetArenaOpponentFromJson: with a
			// null key, data is already one ranking row.
			ret = null;

			if (data == null || data.Count <= 0) return true;

			if (key != null)
			{
				if (A3Dictionary.GetValueIDictionary(data, key, out data) == false) return false;

				if (data == null || data.Count <= 0) return true;
			}

			ret = new ArenaRankingValues();

			// Each integer field is read in turn; the first failure returns false and leaves the
			// rest at their defaults.
			if (A3Dictionary.GetValueInt(data, "rank", out ret.rank) == false) return false;
			if (A3Dictionary.GetValueInt(data, "win", out ret.win) == false) return false;
			if (A3Dictionary.GetValueInt(data, "lose", out ret.lose) == false) return false;
			if (A3Dictionary.GetValueInt(data, "draw", out ret.draw) == false) return false;
			if (A3Dictionary.GetValueInt(data, "goal_diff", out ret.goal_diff) == false) return false;
			if (A3Dictionary.GetValueInt(data, "point", out ret.point) == false) return false;
			if (A3Dictionary.GetValueInt(data, "total_goal", out ret.total_goal) == false) return false;
			if (SetDataOrNullFromJson(data, out ret.other_user, "other_user") == false) return false;

			return true;
		}

		/// <summary>
		/// Json形式のデータをArenaRankingValuesのListに設定
		/// </summary>
		public static bool SetArenaRankingValuesListFromJson(System.Collections.IDictionary data, out List<ArenaRankingValues> ret, object key)
		{
			ret = null;

			if (data == null || data.Count <= 0) return true;

			List<object> values = null;
			if (A3Dictionary.GetValueList(data, key, out values) == false) return false;

			// A missing list is allowed and stays null. Each element is parsed with no key, and a
			// non-dictionary element adds null.
			if (values == null) return true;

			ret = new List<ArenaRankingValues>();

			foreach (var value in values)
			{
				System.Collections.IDictionary value_info = value as System.Collections.IDictionary;

				ArenaRankingValues item = null;
				if (SetArenaRankingValuesFromJson(value_info, out item) == false) return false;

				ret.Add(item);
			}

			return true;
		}

		/// <summary>
		/// 報酬タイプの取得
		/// </summary>
		public static AwardItemTargetType GetAwardItemTargetType(AwardItem award_item)
		{
			// The target type is compared with the constants in a fixed order and the first match
			// wins. Each comparison reads its constant from GameConstantDataManager anew, and no
			// match gives None.
			if (award_item == null) return AwardItemTargetType.None;

			if (award_item.target_type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue) return AwardItemTargetType.PC_FOOTBALLER;
			if (award_item.target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue) return AwardItemTargetType.ITEM;
			if (award_item.target_type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue) return AwardItemTargetType.MAX_FOOTBALLER;
			if (award_item.target_type == GameConstantDataManager.Get("TARGET_TYPE_TITLE").intValue) return AwardItemTargetType.TITLE;
			if (award_item.target_type == GameConstantDataManager.Get("TARGET_TYPE_FORMATION").intValue) return AwardItemTargetType.FORMATION;

			return AwardItemTargetType.None;
		}

		/// <summary>
		/// 報酬タイプがPCフットボーラーか
		/// </summary>
		public static bool IsAwardItemPcFootballer(AwardItem award_item)
		{
			// This check and the four that follow only compare the result of
			// GetAwardItemTargetType, so a null award is always false.
			return GetAwardItemTargetType(award_item) == AwardItemTargetType.PC_FOOTBALLER;
		}


		/// <summary>
		/// 報酬タイプがアイテムか
		/// </summary>
		public static bool IsAwardItemItem(AwardItem award_item)
		{
			return GetAwardItemTargetType(award_item) == AwardItemTargetType.ITEM;
		}

		/// <summary>
		/// 報酬タイプがMAXフットボーラーか
		/// </summary>
		public static bool IsAwardItemMaxFootballer(AwardItem award_item)
		{
			return GetAwardItemTargetType(award_item) == AwardItemTargetType.MAX_FOOTBALLER;
		}

		/// <summary>
		/// 報酬タイプが称号か
		/// </summary>
		public static bool IsAwardItemTitle(AwardItem award_item)
		{
			return GetAwardItemTargetType(award_item) == AwardItemTargetType.TITLE;
		}

		/// <summary>
		/// 報酬タイプがフォーメーションか
		/// </summary>
		public static bool IsAwardItemFormation(AwardItem award_item)
		{
			return GetAwardItemTargetType(award_item) == AwardItemTargetType.FORMATION;
		}

		/// <summary>
		/// 得失点差のテキスト取得
		/// </summary>
		public static string GetGoalDiffText(int goal_diff)
		{
			// Example: 3 gives "+3", 0 gives "0", and -2 gives "-2", since negative numbers
			// already carry their sign.
			return goal_diff > 0 ? "+" + goal_diff.ToString() : goal_diff.ToString();
		}

		/// <summary>
		/// UTCの時間文字列をローカル時間に変換
		/// </summary>
		public static System.DateTime GetLocalTimeZone(string utc_time_string)
		{
			// The string is parsed with DateTime.Parse under the current culture and then
			// converted by LocalTimeZone. Any exception from either step reaches the caller.
			DateTime datetime = new DateTime();

			try
			{
				DateTime work = System.DateTime.Parse(utc_time_string);

				datetime = LocalTimeZone.ConvertToLocalTime(work);
			}
			catch (Exception ex)
			{
				throw ex;
			}

			return datetime;
		}

		/// <summary>
		/// UTCの時間文字列をローカル時間の時間文字列に変換
		/// </summary>
		public static string GetLocalDateTimeString(string utc_time_string)
		{
			// Parse or conversion failure gives an empty string instead of an exception. The date,
			// with day of week, and the time are formatted separately and placed into the text
			// template.
			DateTime datetime = new DateTime();

			try
			{
				datetime = GetLocalTimeZone(utc_time_string);
			}
			catch (Exception)
			{
				return string.Empty;
			}

			string ymd_string = datetime.ToString(GameCommonManager.GetYMD(GameCommonManager.YMDType.ADD_DAY_OF_WEEK));
			string hms_string = datetime.ToString(GameCommonManager.GetHMS(true));

			return string.Format(TextDataManager.Change("MSG_ARENA_T_DATE_TIME"), ymd_string, hms_string);
		}

		/// <summary>
		/// フィールド効果のテキストリスト取得
		/// </summary>
		public static List<string> GetFieldEffectTextListByRankingId(int arena_ranking_id)
		{
			// Non-positive ids and unknown schedules give null rather than an empty list.
			if (arena_ranking_id <= 0) return null;

			var dat = DataBase.ManagerBase<ArenaRankingScheduleDataManager, ArenaRankingScheduleData>.Get(arena_ranking_id);
			if (dat == null) return null;

			return GetFieldEffectTextListByGroup(dat.field_effect_group);
		}

		/// <summary>
		/// フィールド効果のテキストリスト取得
		/// </summary>
		public static List<string> GetFieldEffectTextListByGroup(int field_effect_group)
		{
			// The conditions table is loaded if it is still empty before the effects are turned
			// into text.
			FieldEffectConditionsDataManager.LoadIfEmpty(-1);

			var dats = FieldEffectsDataManager.GetFieldEffectsByGroup(field_effect_group);

			if (dats == null) return null;

			var text_list = new List<string>();

			foreach (var dat in dats)
			{
				if (dat == null) continue;

				// Null effects are skipped, and each remaining effect becomes one line from its
				// condition text and effect size.
				text_list.Add(string.Format(TextDataManager.Change("MSG_ARENA_T_FIELD_EFFECT_TEXT"), dat.GetConditionText(), dat.GetEffectSizeText()));
			}

			return text_list;
		}


		/// <summary>
		/// フィールド効果が展開できているかチェック
		/// </summary>
		public static bool HasFieldEffect(int arena_ranking_id, PcFootballerData pc_data, TeamData team_data)
		{
			// 100 is the neutral value that ApplyFieldEffect returns when nothing applies, so any
			// other value means a player-power effect is active. An effect whose size is exactly
			// 100 therefore also reads as none.
			var result = ApplyFieldEffect(arena_ranking_id, pc_data, team_data);

			return result != 100;
		}

		/// <summary>
		/// PCフットボーラーの強さにフィールド効果を展開
		/// </summary>
		public static int ApplyFieldEffect(int arena_ranking_id, PcFootballerData pc_data, TeamData team_data)
		{
			// Returns 100 when an input is missing, the schedule is unknown, its effect group is
			// not positive, no effect matches the player and team, or none of the matching effects
			// is player power. Otherwise it returns that effect's size. Example: a matching power
			// effect of 120 returns 120.
			int ret = 100;

			if (arena_ranking_id <= 0 || pc_data == null || team_data == null) return ret;

			var schedule_data = DataBase.ManagerBase<ArenaRankingScheduleDataManager, ArenaRankingScheduleData>.Get(arena_ranking_id);
			if(schedule_data == null) return ret;

			var field_effect_group = schedule_data.field_effect_group;
			if(field_effect_group <= 0) return ret;

			// The conditions table is loaded before GetEnableFieldEffects evaluates the effects
			// against the player and team.
			if (DataBase.ManagerBase<FieldEffectConditionsDataManager, FieldEffectConditionsData>.IsSetup() == false) DataBase.ManagerBase<FieldEffectConditionsDataManager, FieldEffectConditionsData>.Instance.Load(-1);

			var dic = FieldEffectsDataManager.GetEnableFieldEffects(field_effect_group, pc_data, team_data);

			if (dic == null || dic.Count <= 0) return ret;

			FieldEffectResultData field_effect_result_data;
			if (dic.TryGetValue(FieldEffectsData.EffectType.PLAYER_POWER, out field_effect_result_data))
			{
				ret = field_effect_result_data.GetEffectSize();
			}

			return ret;
		}

		/// <summary>
		/// フィールド効果が展開できているかチェック
		/// </summary>
		public static bool HasFieldEffectOmitTeam(int arena_ranking_id, PcFootballerData pc_data)
		{
			// Uses the same lookup as ApplyFieldEffect but passes null for the team, and it
			// reports false rather than 100 for missing input, unknown schedules or an empty
			// group.
			if (arena_ranking_id <= 0 || pc_data == null) return false;

			var schedule_data = DataBase.ManagerBase<ArenaRankingScheduleDataManager, ArenaRankingScheduleData>.Get(arena_ranking_id);
			if (schedule_data == null) return false;

			var field_effect_group = schedule_data.field_effect_group;
			if (field_effect_group <= 0) return false;

			if (DataBase.ManagerBase<FieldEffectConditionsDataManager, FieldEffectConditionsData>.IsSetup() == false) DataBase.ManagerBase<FieldEffectConditionsDataManager, FieldEffectConditionsData>.Instance.Load(-1);

			var dic = FieldEffectsDataManager.GetEnableFieldEffects(field_effect_group, pc_data, null);

			if (dic == null || dic.Count <= 0) return false;

			FieldEffectResultData field_effect_result_data;
			if (dic.TryGetValue(FieldEffectsData.EffectType.PLAYER_POWER, out field_effect_result_data))
			{
				// A player-power effect counts only when its size differs from the neutral 100.
				return (100 != field_effect_result_data.GetEffectSize());
			}

			return false;
		}

		/// <summary>
		/// 報酬タイプ
		/// </summary>
		public enum AwardItemTargetType : int
		{
			/// <summary>
			/// None is the result for a null award or a target type matching no constant; each
			/// other value is returned by exactly one check in GetAwardItemTargetType.
			/// </summary>
			None = 0,
			PC_FOOTBALLER = 1,
			ITEM = 2,
			MAX_FOOTBALLER = 3,
			TITLE = 4,
			FORMATION = 5,
		}
	}
}
