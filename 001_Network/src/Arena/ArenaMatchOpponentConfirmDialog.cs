/*
 * Shows the chosen opponent's starting lineup so the player can confirm the match.
 * SetParameterArenaMatchOpponentConfirm hides the team info and lineup panels, sets the localized
 * texts, gets the starters from ArenaUtility, and re-shows each panel only when its init step
 * returns true. initTeamInfo writes team cost against the player's own total cost, the formation
 * name, and team weight against the player's weight cap. initFootballerList clones a hidden
 * template item for each starter, gives it that footballer's passive skill, and layoutFormation
 * places it on a fixed pitch grid. The yes and cancel callbacks latch m_result and pass it to
 * Finish.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

namespace Arena
{
	/// <summary>
	/// アリーナマッチ相手確定確認ダイアログ.
	/// </summary>
	public class ArenaMatchOpponentConfirmDialog : Dialog
	{
		// フォーメーションレイアウト情報.
		private static float FORMATION_LAYOUT_BASE_X = 700f;
		/// <summary>
		/// A slot's position is the base plus margin times its column and row; column 1, row 0
		/// gives (700 - 252, -433) = (448, -433).
		/// </summary>
		private static float FORMATION_LAYOUT_BASE_Y = -433f;
		private static float FORMATION_LAYOUT_MARGIN_X = -252f;
		private static float FORMATION_LAYOUT_MARGIN_Y = 104f;
		// ゴールキーパーの配置.
		private static int FORMATION_LAYOUT_GK_COL = -1;
		/// <summary>
		/// Slot 0 uses this goalkeeper cell instead of a layout entry: column -1, row 2 gives (700
		/// + 252, -433 + 208) = (952, -225).
		/// </summary>
		private static int FORMATION_LAYOUT_GK_ROW = 2;

		[SerializeField]
		private Text e_yesButtonText;
		[SerializeField]
		private Text e_cancelButtonText;
		[SerializeField]
		private Text e_confirmText;
		[SerializeField]
		private Text e_costText;
		[SerializeField]
		private Text e_formationText;
		[SerializeField]
		private Text e_weightText;
		[SerializeField]
		private GameObject e_teamInfo;
		[SerializeField]
		private GameObject e_scrollView;
		[SerializeField]
		private Transform e_scrollT;
		[SerializeField]
		private ArenaFootballerItem e_footballerItemBase;

		/// <summary>
		/// 内部リザルト.
		/// </summary>
		private Result m_result = Result.NONE;

		public override void Start()
		{
			base.Start();

			// A RectTransform is centred by anchoredPosition, which is relative to its anchors;
			// other transforms fall back to zeroing local x and y.
			RectTransform rect = transform as RectTransform;
			if (rect != null)
			{
				rect.anchoredPosition = Vector2.zero;
				return;
			}
			Vector3 pos = transform.localPosition;
			pos.x = 0.0f;
			pos.y = 0.0f;
			transform.localPosition = pos;
		}

		private void Update()
		{
			// The back key is routed to cancel; this dialog has no separate close result.
			BackButtonManager.Instance.BackButtonProc(gameObject, OnClickButtonCancel);
		}
			
		/// <summary>
		/// パラメータを指定してアリーナマッチ確認(相手確認)ウィンドウを設定する.
		/// </summary>
		/// <param name="opponent">対戦相手データ.</param>
		/// <param name="texture_dict_param">テクスチャ辞書管理用構造体.</param>
		public void SetParameterArenaMatchOpponentConfirm(Opponent opponent, ArenaFootballerItem.TextureDictParam texture_dict_param)
		{
			// Clears the latch so a reused dialog accepts a button again.
			m_result = Result.NONE;

			// Both panels start hidden, so an empty lineup or a failed init step never leaves a
			// half-filled panel visible.
			if (e_teamInfo != null)
			{
				e_teamInfo.SetActive(false);
			}
			if (e_scrollView != null)
			{
				e_scrollView.SetActive(false);
			}

			string confirm_info = TextDataManager.Change("MSG_ARENA_D_MATCH_OPPONENT_CONFIRM");

			// はいボタン(主にボタンのテキストを変更するのみに使用).
			if (e_yesButtonText != null)
			{
				e_yesButtonText.text = TextDataManager.Change("MSG_ARENA_B_MATCH_OPPONENT_DECISION");
			}

			// いいえボタン(主にボタンのテキストを変更するのみに使用).
			if (e_cancelButtonText != null)
			{
				e_cancelButtonText.text = TextDataManager.Change("MSG_COMMON_B_CANCEL");
			}

			// 確認テキスト.
			if (e_confirmText != null)
			{
				e_confirmText.text = confirm_info;
			}

			List<OwnedFootballerData> footballer_data_list = ArenaUtility.GetStarterFootballerList(opponent);
			// With no starters the method stops here: only the button and confirmation texts are
			// set, and both panels stay hidden.
			if (footballer_data_list == null || footballer_data_list.Count <= 0)
			{
				return;
			}

			// The two init steps are independent; a team info failure does not stop the lineup
			// from being built.
			bool result;
			result = initTeamInfo(opponent, footballer_data_list);
			if (result && e_teamInfo != null)
			{
				e_teamInfo.SetActive(true);
			}

			result = initFootballerList(opponent, footballer_data_list, texture_dict_param);
			if (result && e_scrollView != null)
			{
				e_scrollView.SetActive(true);
			}
		}

		/// <summary>
		/// チーム情報を初期化する.
		/// </summary>
		/// <returns><c>true</c>成功, <c>false</c>失敗.</returns>
		/// <param name="opponent">対戦相手データ.</param>
		/// <param name="footballer_data_list">選手データリスト.</param>
		private bool initTeamInfo(Opponent opponent, List<OwnedFootballerData> footballer_data_list)
		{
			// チームコストの初期化.
			if (e_costText == null)
			{
				return false;
			}
			// Each label is cleared as soon as it is found, so text from a previous opponent does
			// not survive a later early return.
			e_costText.text = string.Empty;

			// 戦術情報の初期化.
			if (e_formationText == null)
			{
				return false;
			}
			e_formationText.text = string.Empty;

			// チーム重量の初期化.
			if (e_weightText == null)
			{
				return false;
			}
			e_weightText.text = string.Empty;

			// The opponent is checked only after the labels are cleared, so a null opponent leaves
			// all three blank.
			if (opponent == null)
			{
				return false;
			}

			int user_total_cost = GlobalVariables.Instance.MyTeamTotalCost; // 最大値が知りたいとのこと.
			int team_total_cost = ArenaUtility.GetTotalCost(footballer_data_list);
			// The format receives the opponent's total first, then the player's own total cost.
			e_costText.text = TextFormatter.Format(TextDataManager.Change("MSG_FORMATION_T_HEADER_SUM_TEAMRARE_01_TOTAL"), team_total_cost, user_total_cost);

			// 戦術名は‰を加えない名称にすることとの事.
			string formation_name = ArenaUtility.GetFormationName(opponent);
			e_formationText.text = formation_name;

			int my_weight_cap = GlobalVariables.Instance.MyTeamWeightCap;
			string my_weight_cap_string = string.Empty;
			// A cap of zero or less counts as no limit and shows the NO_DATA text instead of a
			// number.
			if (my_weight_cap <= 0)
			{
				// 制限なしはNO_DATAという仕様でTOPICSと同じにするとのこと.
				my_weight_cap_string = TextDataManager.Change("MSG_COMMON_T_TEAM_WEIGHT_NO_DATA");
			}
			else
			{
				// その他の場合は最大値を表示する.
				my_weight_cap_string = my_weight_cap.ToString();
			}
			int team_weight = ArenaUtility.GetTotalWeight(footballer_data_list);
			e_weightText.text = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_T_TEAM_WEIGHT_TOTAL"), team_weight, my_weight_cap_string);

			return true;
		}

		/// <summary>
		/// 選手コマを初期化する.
		/// </summary>
		/// <returns><c>true</c>成功, <c>false</c>失敗.</returns>
		/// <param name="opponent">対戦相手データ.</param>
		/// <param name="footballer_data_list">選手データリスト.</param>
		/// <param name="texture_dict_param">テクスチャ辞書管理用構造体.</param>
		private bool initFootballerList(Opponent opponent, List<OwnedFootballerData> footballer_data_list, ArenaFootballerItem.TextureDictParam texture_dict_param)
		{
			// ベースUIの存在チェック.
			if (e_footballerItemBase == null)
			{
				return false;
			}

			// ベースUIは非表示にしておく.
			e_footballerItemBase.CachedG.SetActive(false);

			// 親トランスフォームの存在チェック.
			if (e_scrollT == null)
			{
				return false;
			}

			// 相手がいるかチェック.
			if (opponent == null)
			{
				return false;
			}

			// 選手データリストがあるかチェック.
			if (footballer_data_list == null)
			{
				return false;
			}

			// フォーメーション.
			ArenaFormationLayoutData formation_layout_data = ArenaFormationLayoutDataManager.GetArenaFormationLayoutData(opponent.user_team.formation_id);
			// An invalid layout returns false before any item is created, so the lineup panel
			// stays hidden.
			if (!ArenaFormationLayoutDataManager.IsValidFormationLayout(formation_layout_data))
			{
				return false;
			}

			// アクティブ・パッシブスキル(必要ならユーザーチームでの発動を行わない版のメソッドを使う).
			IEnumerable<PassiveSkill> passive_skill_list = opponent.user_team.PassiveSkillsOnThePitch(footballer_data_list);

			// The index starts at -1 and is incremented before the null check, so it keeps
			// matching the list position even when an entry is skipped; position 0 becomes the
			// goalkeeper slot in layoutFormation.
			int footballer_index = (-1);
			foreach (OwnedFootballerData footballer_data in footballer_data_list)
			{
				// 選手データが無ければ次
				footballer_index++;
				if (footballer_data == null)
				{
					continue;
				}

				// スキルリスト.
				PassiveSkill skill = passive_skill_list.First(s => s.OwnerFootballerID == footballer_data.OwnedFootballerID);

				// 選手コマ.
				ArenaFootballerItem footballer_item = Instantiate<ArenaFootballerItem>(e_footballerItemBase);

				// つけ(作成したコマをセットする).
				footballer_item.CachedT.SetParent(e_scrollT, false);

				// コマのデータセット.
				footballer_item.SetFootballerParams(opponent.user_team, footballer_data, skill, texture_dict_param);

				// コマを表示状態にしておく.
				footballer_item.CachedG.SetActive(true);

				// フォーメーション.
				if (!layoutFormation(formation_layout_data.arena_field_layout.field_layout, footballer_index, footballer_item.eFootballerItemRectTrans))
				{
					// Returning here stops the loop; items created in earlier passes stay parented
					// under e_scrollT.
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// フォーメーションのレイアウトを設定する.
		/// </summary>
		/// <returns><c>true</c>成功,<c>false</c>失敗.</returns>
		/// <param name="layout_formation">レイアウトされたフォーメーション.</param>
		/// <param name="field_layout_id">フィールドレイアウト.</param>
		/// <param name="rect_trans">レイアウト設定を行うゲームオブジェクトの座標.</param>
		private bool layoutFormation(List<ArenaFormationLayout.LayoutInfo> layout_formation, int field_layout_id, RectTransform rect_trans)
		{
			// 存在チェック.
			if (layout_formation == null)
			{
				return false;
			}

			ArenaFormationLayout.LayoutInfo layout_info = null;
			// Slot 0 is the goalkeeper. Any other slot n reads entry n - 1, so slot 3 reads
			// layout_formation[2], and a 10-entry layout covers slots 1 to 10; slot 11 returns
			// false.
			if (field_layout_id == 0)
			{
				// ゴールキーパー用のハードコーディング.
				layout_info = new ArenaFormationLayout.LayoutInfo();
				layout_info.col = FORMATION_LAYOUT_GK_COL;
				layout_info.row = FORMATION_LAYOUT_GK_ROW;
			}
			else
			{
				int layout_index = (field_layout_id - 1);
				if (layout_formation.Count <= layout_index)
				{
					return false;
				}

				layout_info = layout_formation[layout_index];
			}

			// The transform is checked only after the layout lookup, so a bad slot returns false
			// before this check is reached.
			if (rect_trans == null)
			{
				return false;
			}

			// HACK: (1980x1080)と(1280x720)での効果.
			// 制作者間の調整上UI仕様にも関わらず座標が異なるのは予想外だったのでしばらく固定とする.
			float pos_x = FORMATION_LAYOUT_BASE_X + FORMATION_LAYOUT_MARGIN_X * layout_info.col;
			float pos_y = FORMATION_LAYOUT_BASE_Y + FORMATION_LAYOUT_MARGIN_Y * layout_info.row;
			rect_trans.anchoredPosition = new Vector2(pos_x, pos_y);

			return true;
		}

		/// <summary>
		/// [ボタンコールバック]はいボタンクリック.
		/// </summary>
		public void OnClickButtonYes()
		{
			// 処理中なら早期リターン
			if (m_result != Result.NONE)
			{
				return;
			}

			Sound.PlayDecideSE();
			setResult(Result.YES);
		}

		/// <summary>
		/// [ボタンコールバック]いいえボタンクリック.
		/// </summary>
		public void OnClickButtonCancel()
		{
			// 処理中なら早期リターン
			if (m_result != Result.NONE)
			{
				return;
			}

			Sound.PlayCancelSE();
			setResult(Result.CANCEL);
		}

		/// <summary>
		/// ダイアログの結果を設定する.
		/// </summary>
		/// <param name="result">結果.</param>
		private void setResult(Result result)
		{
			// The result is stored before Finish, so later clicks or back-key presses fail the
			// NONE check.
			m_result = result;
			Finish((int)result);
		}

		/// <summary>
		/// 結果値フラグ.
		/// </summary>
		public enum Result
		{
			/// <summary>
			/// Unlike ArenaMatchConfirmDialog.Result, YES is 0 and CANCEL is 1 here, so callers
			/// reading the int from Finish must use this enum.
			/// </summary>
			NONE = -1,
			YES = 0,
			CANCEL = 1,
			KIND = 2,
		}
	}
}
