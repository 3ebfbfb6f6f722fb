/*
 * Shows a scrollable column of number toggles for choosing one integer between a start and an end
 * value, using a fixed pool of cells rather than one per number. init validates the range, sizes
 * the scroll content to one cell height per number and calls refresh, which lays the pool out from
 * a given number and relabels it. As the content scrolls, OnScrollValueChanged moves cells between
 * the ends of the deque and renumbers them. When the view jumps past the pool, it falls back to
 * OnScrollLargeStep and a full refresh. The selection is kept as a string that UpdateToggle marks
 * and OnClickToggle changes before notifying mOnNumValueChange.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 任意数選択ウィンドウ
/// </summary>
public class NumSelectWindow : MonoBehaviour
{
	/// <summary>
	/// このコンポーネントの数値が変更された時のデリゲート
	/// </summary>
	/// <param name="value">更新後の数値</param>
	public delegate void OnNumValueChange(int value);

	/// <summary>
	/// Content Tansform
	/// </summary>
	public RectTransform eContentTrans;
	/// <summary>
	/// ToggleGroupのRectTransform
	/// </summary>
	public RectTransform eToggleGroupTrans;
	/// <summary>
	/// 表示する数字の数
	/// </summary>
	public int eShowCellNum;
	/// <summary>
	/// 数字ウィンドウとして表示する全てのToggleのTransform
	/// </summary>
	public RectTransform[] eCellTrans;
	/// <summary>
	/// 数字ウィンドウとして表示する全てのToggleのTextコンポーネント
	/// </summary>
	public Text[] eCellTexts;
	/// <summary>
	/// 数字ウィンドウとして表示する全てのToggle
	/// </summary>
	public Toggle[] eToggles;
	/// <summary>
	/// 枠線付きToggleのスクリプト
	/// </summary>
	public LabelToggle[] eLabelToggles;
	/// <summary>
	/// 数字ウィンドウとして表示する全てのToggleのスペーシング
	/// </summary>
	public float eCellSpacing;
	/// <summary>
	/// スクローラバー
	/// </summary>
	public Scrollbar eScrollbar;

	/// <summary>
	/// 雑多の為の変数
	/// </summary>
	private class QueueCell
	{
		/// <summary>
		/// Index into eCellTrans and eCellTexts; it stays fixed while the cell's position and label
		/// change.
		/// </summary>
		public int m_index;
		public RectTransform m_trans;

		public QueueCell(int index, RectTransform cellTrans)
		{
			this.m_index = index;
			this.m_trans = cellTrans;
		}
	}

	/// <summary>
	/// キューによって表示スロットを翻訳する
	/// </summary>
	System.Collections.Generic.Deque<QueueCell> m_cells = null;

	// サーバで定義された最大値/最小値
	private int m_startNum;
	private int m_endNum;
	// 最大数
	private int m_totNum;
	// 現在位置
	private int m_currNum;
	// バッファー数
	private int m_buffNum;

	// ビューの高さ
	private float m_winHeight;
	// セルの高さ
	private float m_cellHeight;
	// 表示上限
	private float m_topY;
	// 表示下限
	private float m_bottomY;
	// フレーム毎の位置監視に用いる
	private float m_prevPosition = 0.0f;
	// Unity定義の行数（最小7 最大11）
	private int m_availCellNum = 0;
	// 選択中の数字
	private string m_currSelNumStr;
	// Toggle更新中判定
	private bool m_isToggleUpdating = false;
	// Unity上で設定された表示する数字の数
	private int m_origShowCellNum;

	/// <summary>
	/// スクローラーを更新したとき
	/// </summary>
	public OnNumValueChange mOnNumValueChange;

	/// <summary>
	/// 初期化
	/// </summary>
	public bool init(int startNum, int endNum, int currNum)
	{
		// オブジェクトの管理状態
		if (m_cells == null)
		{
			// The deque and the inspector value of eShowCellNum are captured on the first call
			// only, and every handler needs this deque, so init must run first.
			m_cells = new System.Collections.Generic.Deque<QueueCell>();
			m_isToggleUpdating = false;
			m_origShowCellNum = eShowCellNum;
		}
		// Restored first because init may lower it and the buffer and window height below depend
		// on it: with 11 cells and 7 shown, m_buffNum is 2 spare rows above and below the window.
		eShowCellNum = m_origShowCellNum;

		// These fields are assigned before validation, so a false return still leaves them
		// changed.
		m_startNum = startNum;
		m_endNum = endNum;
		m_currNum = currNum;

		// スクロールバーの準備
		m_availCellNum = eCellTrans.Length;
		// 表示外の上下に置くセルの数
		m_buffNum = ((m_availCellNum - eShowCellNum) / 2);

		// セルの1行辺りの高さを木めいておく
		m_cellHeight = eCellTrans[0].sizeDelta.y + eCellSpacing;
		// ウィンドウの高さ
		m_winHeight = m_cellHeight * eShowCellNum;

		m_currSelNumStr = m_currNum.ToString();

		// 設定の条件を見ていく
		if (eShowCellNum > eCellTrans.Length)
		{
			// Rejected when more rows should show than cells exist; the checks below reject end
			// below start and currNum outside the range.
			return false;
		}

		if (m_endNum < m_startNum)
		{
			return false;
		}

		// Inclusive count of selectable numbers: start 1 and end 20 give 20.
		m_totNum = (m_endNum - m_startNum) + 1;

		if (currNum < startNum || currNum > endNum)
		{
			return false;
		}

		// All cells are reactivated first so a previous, smaller range does not leave cells
		// hidden.
		for (int i = 0; i < eCellTrans.Length; ++i)
		{
			eCellTrans[i].gameObject.SetActive(true);
		}

		// Unity上でセルを増やしているが決められた所以外非表示にするので制限をつける
		if (endNum - startNum + 1 < eCellTrans.Length)
		{
			// For a range shorter than the pool, surplus cells are hidden and dropped from
			// m_availCellNum: range 1 to 3 with 11 cells keeps 3, and eShowCellNum is then clamped
			// to 3.
			for (int i = (endNum - startNum + 1); i < eCellTrans.Length; ++i )
			{
				eCellTrans[i].gameObject.SetActive(false);
				m_availCellNum -= 1;
			}
		}

		// Unity上で7行くらいが適量なので調整する
		if (eShowCellNum > m_availCellNum)
		{
			eShowCellNum = m_availCellNum;
		}

		// 高さ（上限）を決める
		if (m_endNum - m_currNum + 1 < eShowCellNum)
		{
			// Keeps a full window below the top row: start 1, end 20, 7 shown and currNum 18 gives
			// 3 rows, so the top becomes 14 and rows 14 to 20 show; the selection string keeps 18.
			m_currNum = (m_endNum - eShowCellNum + 1);
		}

		if (m_currNum < m_startNum)
		{
			// Needed when the range is shorter than the window, where the line above can fall
			// below start.
			m_currNum = m_startNum;
		}

		// Toggle 位置取り
		float ContentHeight = m_cellHeight * m_totNum;
		// Content and toggle group get the full virtual height, so the scrollbar covers every
		// value though only the pooled cells exist.
		eToggleGroupTrans.sizeDelta = eContentTrans.sizeDelta = new Vector2(eContentTrans.sizeDelta.x, ContentHeight);

		// 後は表示
		refresh(m_currNum);

		return true;
	}

	/// <summary>
	/// 表示切替 Scrollbar使用時以外では再構成しないこと
	/// </summary>
	/// <param name="currNum">あるべき位置（数値）</param>
	/// <param name="offset">セルの細かな位置調整（スクロールスナップを実装するならevalue=0相当でしか呼ばないがドラッグ実装で再利用する事になるので）</param>
	public void refresh(int currNum,float offset = 0.0f)
	{
		m_currNum = currNum;

		// 見た目上のバッファを考慮する
		int sIndex = currNum - m_buffNum;

		// The first pooled label sits m_buffNum rows above currNum but never above start: start 1,
		// buffer 2 and currNum 10 give 8.
		if (sIndex <= m_startNum)
		{
			sIndex = m_startNum;
		}

		// スクロールバーの高さを基準の位置から計算する
		eContentTrans.localPosition = new Vector2(0, ((m_currNum - m_startNum) * m_cellHeight) + offset);

		m_prevPosition = 0;
		// With cell height 100 and first label 8, the pool spans 700 to 700 + 100 × m_availCellNum
		// in content space, while the content moves to 900 so row 10 is at the top.
		m_topY = (sIndex - m_startNum) * m_cellHeight;
		m_bottomY = m_topY + (m_cellHeight * m_availCellNum);

		// 再利用の為に状態を初期化しておく
		m_cells.Clear();

		// スロットの表示数だけRectTransformを呼び出して値を変更する（＝同じRectTransformを使って模様替えしていく）
		for (int i = 0;i < m_availCellNum;++i, ++sIndex)
		{
			// セルの配置を画面上部から詰める
			eCellTrans[i].localPosition = new Vector2(0, -m_topY - (m_cellHeight * i));

			// The deque is rebuilt in top-to-bottom order, which the scroll handler relies on to
			// read the first and last labels.
			m_cells.AddBack(new QueueCell(i,eCellTrans[i]));

			// Cell内のToggleのLabelを更新する。
			eCellTexts[i].text = sIndex.ToString();
		}

		// Toggleを更新する
		UpdateToggle();
	}

	/// <summary>
	/// 大きなステップをスクロールしたとき
	/// </summary>
	public void OnScrollLargeStep(float value)
	{
		// 最大量を考慮する
		float offsetY = ((1.0f - value) * (eContentTrans.sizeDelta.y - m_winHeight));
		// Scrollbar value 1 is the top: value 0.5, content 2000, window 700 and cell 100 give
		// offsetY 650, so 6 rows above, offset 50 and a refresh from start + 6.
		int aboveNum = (int)Mathf.Floor(offsetY / m_cellHeight);
		float offset = offsetY - (aboveNum * m_cellHeight);
		int index = m_startNum + aboveNum;

		refresh(index, offset);
	}
	/// <summary>
	/// スクロールバーが何かしらされた時
	/// </summary>
	public void OnScrollValueChanged(float value)
	{
		// スクロールを監視するのに
		value = eScrollbar.value;
		// The argument is replaced by the scrollbar's current value; a larger content y than last
		// time means later numbers are coming into view.
		float curPosition =  eContentTrans.localPosition.y;  // コンテンツの位置#localPositionと同じ

		// スロット数分下がった時に最上段のRectTransformを最下段に持っていって値を更新する
		if (curPosition > m_prevPosition)
		{
			// 0がバッファの終了点となる
			int offsetNum = (int) Mathf.Floor((m_bottomY - curPosition - m_winHeight) / m_cellHeight);

			// 範囲外なら再構成してreturnする
			if (offsetNum < 0)
			{
				// offsetNum counts pooled rows left below the window: bottom 1800, window 700,
				// cell 100 and y 1050 give 0. A negative count means the view is past the pool, so
				// it is relaid from the scrollbar value.
				OnScrollLargeStep(value);
				return;
			}

			// New labels continue from the last cell's text, so labels must stay numeric.
			int endNum = int.Parse(eCellTexts[m_cells.Get(m_cells.Count - 1).m_index].text);

			if (offsetNum < m_buffNum)
			{
				// Moves m_buffNum - offsetNum cells from top to bottom to restore the spare rows;
				// in the example above, 2 cells.
				for (int i = 0; i < (m_buffNum - offsetNum); ++i)
				{
					QueueCell cell = m_cells.RemoveFront();

					// The cell takes the old bottom edge before the bounds shift by one cell,
					// matching the refresh layout.
					cell.m_trans.localPosition = new Vector2(0, -m_bottomY);

					// 最終段のCellから上方向に数字を足して行く
					eCellTexts[cell.m_index].text = (++endNum).ToString();

					m_topY    += m_cellHeight;
					m_bottomY += m_cellHeight;

					m_cells.AddBack(cell);
				}
			}
		}
		// 上にスクロールした時
		else if (curPosition < m_prevPosition)
		{
			int offsetNum = (int) Mathf.Floor((curPosition - m_topY) / m_cellHeight);

			// 範囲外ならreturn
			if (offsetNum < 0)
			{
				// Here offsetNum counts pooled rows above the visible top; a negative count means
				// the view jumped above the pool.
				OnScrollLargeStep(value);
				return;
			}

			// Labels count down from the first cell's text.
			int startNum = int.Parse(eCellTexts[m_cells.Get(0).m_index].text);

			if (offsetNum < m_buffNum)
			{
				for (int i = 0; i < (m_buffNum - offsetNum); ++i)
				{
					QueueCell cell = m_cells.RemoveBack();

					// Placed one cell above the current top, after which the bounds shift up by
					// one cell.
					cell.m_trans.localPosition = new Vector2(0, -(m_topY - (1 * m_cellHeight)));

					// 目の前の数字に継続して数字を足して行く
					eCellTexts[cell.m_index].text = (--startNum).ToString();

					m_topY    -= m_cellHeight;
					m_bottomY -= m_cellHeight;

					m_cells.AddFront(cell);
				}
			}
		}
		// Stored so the next call can tell the scroll direction.
		m_prevPosition = curPosition;

		// Toggleを更新する
		UpdateToggle();
	}

	//=================================================================================
	/// <summary>
	/// Toggleの値を取得する
	/// </summary>
	public int getSelectNum()
	{
		// Holds init's currNum until a toggle is clicked.
		return int.Parse(m_currSelNumStr);
	}

	/// <summary>
	/// Toggleの値を更新する
	/// </summary>
	private void UpdateToggle()
	{
		// Makes any OnClickToggle call raised while isOn is set below return at once.
		m_isToggleUpdating = true;

		// もしToggleのm_currSelNumStrと同じ値の候補があったなら、
		int length = eCellTexts.Length;
		// Loops over every text, hidden ones included, so eToggles and eLabelToggles must be at
		// least as long as eCellTexts.
		for (int i = 0; i < length; ++i)
		{
			if (eCellTexts[i].text == m_currSelNumStr)
			{
				eToggles[i].isOn = true;
				// The selected toggle is disabled so clicking it cannot turn it off; the others
				// are re-enabled.
				eToggles[i].enabled = false;
			}
			else
			{
				eToggles[i].isOn = false;
				eToggles[i].enabled  = true;
			}
			// Toggleの状態に応じて、枠付きToggleのsprite画像も更新する
			eLabelToggles[i].UpdateView();
		}

		m_isToggleUpdating = false;
	}

	/// <summary>
	/// Toggleが押された時に呼ばれる（OnClickイベントでこれが登録されているのは非表示も含めたすべてのToggle）
	/// </summary>
	/// <param name="text">Toggleのそれぞれの子要素のTextの値</param>
	public void OnClickToggle(Text text)
	{
		if (m_isToggleUpdating)
		{
			return;
		}

		string value = text.text;
		// Clicking the current value does nothing and calls no listener.
		if (value == m_currSelNumStr)
		{
			return;
		}
		m_currSelNumStr = value;

		// Toggleの状態を更新する
		UpdateToggle();

		// Toggleの値をOnNumValueChangeの引数として、リスナーを呼ぶ
		if (mOnNumValueChange != null)
		{
			// The listener gets the label parsed as an int, after the toggles are updated.
			mOnNumValueChange(int.Parse(value));
		}
	}
}
