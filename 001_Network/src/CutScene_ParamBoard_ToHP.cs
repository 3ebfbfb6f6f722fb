/*
 * Stacks the parameter boards shown for each side, keeping at most eParamBoardValidCount per side.
 * A board equal to the newest one refreshes that board's timer instead of being added, and a
 * different board evicts the oldest. New boards are placed below the previous one. On camera
 * changes, boards past the elapsed time threshold are removed and destroyed, and ClearParamBoards
 * empties everything.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class CutScene : MonoBehaviour
{
	#region Parameter

    private List<ShowingParameter> mPlayerParamBoards = new List<ShowingParameter>();
	private List<ShowingParameter> mOpponentParamBoards = new List<ShowingParameter>();

	/// <summary>
	/// Maximum number of boards per side, 1 unless set in the inspector.
	/// </summary>
	[SerializeField]
	private int eParamBoardValidCount = 1;

	// パラメータボードが画面から外れるまでの時間
	public static readonly float PARAM_BOARD_ACTIVE_TIME = 1.4f;

	// パラメータボードが画面から外れるまでの移動速度
	public static readonly float PARAM_BOARD_MOVE_SPEED = 20.0f;

	/// <summary>
	/// On a camera change, boards whose ElapsedTime exceeds 0.6 are removed.
	/// </summary>
	private static readonly float PARAM_BOARD_ELAPSED_TIME_THRESHOLD = 0.6f;
	#endregion
	#region Method

	public bool AddParamBoard(ShowingParameter board)
	{
		if (board != null) {
			List<ShowingParameter> param_boards = (board.IsPlayerTeam) ? mPlayerParamBoards : (mOpponentParamBoards);

			// While the skip button is pressed, the new board is destroyed and rejected.
			if(SceneSkipButton.pushed) {
				board.DestroyAll();
				return false;
			}
			// A full list either refreshes its newest board or frees a slot by destroying the
			// oldest.
			if(param_boards.Count >= eParamBoardValidCount) {
				ShowingParameter last = param_boards[param_boards.Count - 1]	;
				if(equalParamBoards(last, board)) {
					last.ElapsedTime = 0.0f;
					board.DestroyAll();
					return false;
				} else {
					ShowingParameter first = param_boards[0]	;
					param_boards.Remove(first);
					first.DestroyAll();
				}
			}
			// The new board is placed one board height below the last. With the last at y = -100
			// and height 80, the new one sits at -180.
			if(param_boards.Count > 0) { 
				RectTransform base_obj = (RectTransform)param_boards[param_boards.Count-1].gameObject.transform;
				RectTransform target_obj = (RectTransform)board.gameObject.transform;
				target_obj.anchoredPosition = new Vector2(base_obj.anchoredPosition.x,
														  base_obj.anchoredPosition.y - base_obj.sizeDelta.y);
			}
			param_boards.Add(board);
		}
		// Also returns true for a null board.
		return true;
	}

	/// <summary>
	/// Removes the board from its list without destroying it.
	/// </summary>
	public void RemoveParamBoard(ShowingParameter board)
	{
		if (board != null) {
			List<ShowingParameter> param_boards = (board.IsPlayerTeam) ? mPlayerParamBoards : (mOpponentParamBoards);
			if(param_boards.Contains(board)) {
				param_boards.Remove(board);
			}
		}

	}
	// ElapsedTimeのオフから一定時間が経過したパラメータボードを対象に画面から削除する
	public void ClearParamBoardsAtCameraChange()
	{
		clearParamBoardsAtCameraChangeDetail(mPlayerParamBoards);
		clearParamBoardsAtCameraChangeDetail(mOpponentParamBoards);
	}



	private void clearParamBoardsAtCameraChangeDetail(List<ShowingParameter> param_boards) {
		// Iterates backwards because RemoveParamBoard removes entries from this same list.
		for(int i = (param_boards.Count - 1); i >= 0; --i) {
			ShowingParameter board = param_boards[i];
			// ElapsedTimeがオフの状態から一定時間が経過した場合は画面から外れているのでClear処理を実施
			if(board.ElapsedTime > PARAM_BOARD_ELAPSED_TIME_THRESHOLD) {
				RemoveParamBoard(board);
				board.DestroyAll();
			}
		}
	}


	public void ClearParamBoards()
	{
		foreach (ShowingParameter board in mPlayerParamBoards) {
			board.DestroyAll();
		}
		foreach (ShowingParameter board in mOpponentParamBoards) {
			board.DestroyAll();
		}
		mPlayerParamBoards.Clear();
		mOpponentParamBoards.Clear();
	}

	#endregion
}
