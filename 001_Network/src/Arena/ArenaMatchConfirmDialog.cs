/*
 * Sets up a yes/cancel confirmation shown before an arena match of League or Ranking type.
 * SetParameterArenaMatchConfirm fills the labels with localized text: the tickets held, the
 * tickets left after paying (never below zero) and, for the chosen match type, the ticket cost.
 * The close, yes and cancel callbacks, and the back key via Update, each play a sound and pass a
 * Result to Finish as an int. m_result latches the first choice, so later clicks are ignored until
 * the dialog is set up again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Arena
{
	/// <summary>
	/// アリーナマッチ確認ダイアログ.
	/// </summary>
	public class ArenaMatchConfirmDialog : Dialog
	{
		[SerializeField]
		Text e_yesButtonText;
		[SerializeField]
		Text e_cancelButtonText;
		[SerializeField]
		Text e_costText;
		[SerializeField]
		Text e_confirmText;

		/// <summary>
		/// 内部リザルト.
		/// </summary>
		private Result m_result = Result.NONE;

		/// <summary>
		/// Zeroes local x and y after the base setup so the dialog sits at its parent's origin; z
		/// is kept.
		/// </summary>
		public override void Start()
		{
			base.Start();

			Vector3 pos = transform.localPosition;
			pos.x = 0.0f;
			pos.y = 0.0f;
			transform.localPosition = pos;
		}

		void Update()
		{
			// Runs every frame and passes OnClickButtonClose as the back-key handler, so the back
			// key takes the same path as the close button.
			BackButtonManager.Instance.BackButtonProc(gameObject, OnClickButtonClose);
		}
			
		/// <summary>
		/// パラメータを指定してアリーナマッチ確認ウィンドウを設定する.
		/// </summary>
		/// <param name="arena_match_type">アリーナのマッチタイプ.</param>
		public void SetParameterArenaMatchConfirm(GameStateManager.ArenaMatchType arena_match_type)
		{
			// Clears the latch so a reused dialog accepts a button again.
			m_result = Result.NONE;

			string cost_info = string.Empty;
			int required_arena_ticket = ArenaDataManager.GetRequiredArenaTicket(arena_match_type);
			// Remaining tickets are floored at zero: holding 5 with 3 required shows 2, and
			// holding 1 with 3 required shows 0 rather than -2.
			int calculated_arena_ticket = Mathf.Max(0, ArenaDataManager.Instance.mArenaTicket - required_arena_ticket);

			cost_info = TextFormatter.Format(TextDataManager.Change("MSG_ARENA_D_USE_TICKETS"), ArenaDataManager.Instance.mArenaTicket, calculated_arena_ticket);

			string confirm_info = string.Empty;

			// A match type other than League or Ranking leaves the confirmation text empty.
			switch (arena_match_type)
			{
				case GameStateManager.ArenaMatchType.League:
					// リーグマッチ.
					confirm_info = TextFormatter.Format(TextDataManager.Change("MSG_ARENA_D_LEAGUE_MATCH_CONFIRM"), required_arena_ticket);
					break;

				case GameStateManager.ArenaMatchType.Ranking:
					// ランキングマッチ.
					confirm_info = TextFormatter.Format(TextDataManager.Change("MSG_ARENA_D_RANKING_MATCH_CONFIRM"), required_arena_ticket);
					break;
			}

			// はいボタン(主にボタンのテキストを変更するのみに使用).
			if (e_yesButtonText != null)
			{
				e_yesButtonText.text = TextDataManager.Change("MSG_COMMON_B_YES");
			}

			// いいえボタン(主にボタンのテキストを変更するのみに使用).
			if (e_cancelButtonText != null)
			{
				e_cancelButtonText.text = TextDataManager.Change("MSG_COMMON_B_CANCEL");
			}

			// コスト情報(チケット数).
			if (e_costText != null)
			{
				e_costText.text = cost_info;
			}

			// 確認テキスト.
			if (e_confirmText != null)
			{
				e_confirmText.text = confirm_info;
			}
		}

		/// <summary>
		/// [ボタンコールバック]閉じるボタンクリック.
		/// </summary>
		public void OnClickButtonClose()
		{
			// 処理中なら早期リターン
			if (m_result != Result.NONE)
			{
				return;
			}

			Sound.PlayCancelSE();
			setResult(Result.CLOSE);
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
		private void setResult(ArenaMatchConfirmDialog.Result result)
		{
			// The result is stored before Finish, so any click arriving afterwards fails the NONE
			// check in the callbacks.
			m_result = result;
			Finish((int)result);
		}

		/// <summary>
		/// 結果値フラグ.
		/// </summary>
		public enum Result
		{
			/// <summary>
			/// These values reach Finish as ints (CLOSE 0, YES 1, CANCEL 2); NONE is only the
			/// unanswered state, because setResult is only called with the other three.
			/// </summary>
			NONE = -1,											/// <summary>無し.</summary>
			CLOSE = 0,											/// <summary>閉じる.</summary>
			YES = 1,											/// <summary>はい.</summary>
			CANCEL = 2,											/// <summary>いいえ.</summary>
			KIND = 3,
		}
	}
}
