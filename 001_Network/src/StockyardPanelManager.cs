/*
 * Builds the stockyard list panels, using the sell-panel prefab or the stock-panel prefab
 * according to the sell-mode flag. SetPlayer adds a single player. SetListData is a coroutine: it
 * instantiates hidden panels up to the scroll's limit count, hands any remaining players to the
 * scroll without creating panels, then shows and fills the created panels one per frame. eScroll
 * and ePlayerPanel come from the base class. mIsModeSell must be set before either method runs,
 * because the prefab is chosen as each panel is created. Once every panel is shown, the selection
 * manager refreshes its panels' active status.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class StockyardPanelManager : PlayerPanelManager
{
	/// <summary>
	/// Read only when a panel is created, so changing it later does not convert panels already in
	/// the scroll.
	/// </summary>
	private	bool	m_isModeSell	= false;
	
	[SerializeField]
	public GameObject eSellPlayerPanel			= null;
	[SerializeField]
	public SellListManager	eSellManager		= null;

	[SerializeField]
	public PlayerListSelectionManager eSelectionMgr = null;

	public bool mIsModeSell
	{
		get {
			return this.m_isModeSell;
		}
		set {
			this.m_isModeSell = value;
		}
	}

	/// <summary>
	/// 破棄直前の処理
	/// </summary>
	protected override void OnDestroy()
	{
		this.eSellPlayerPanel	= null;
		this.eSellManager		= null;
		base.OnDestroy();
	}
	
	/// <summary> （大量に) 追加 </summary>
	public override void	SetPlayer	( Player _player )
	{
		GameObject work_panel_gameobj	= null;

		// Once the scroll reports its panel limit reached, further players are only registered
		// with it and no panel object is instantiated.
		if (this.eScroll.IsPanelLimitOver())
		{
			//残りの分はカードを使った瞬間にスクロールバー等が動かないように事前生成しないで登録のみ行う
			this.eScroll.AddPlayer(_player);
		}
		else
		{
			//販売モードと通常モードではPrefabを入れ替える
			if (mIsModeSell)
			{
				work_panel_gameobj = (GameObject)Instantiate(this.eSellPlayerPanel);
				// Sell panels get the sell list manager through SetAddInfo before SetPlayer. The
				// stock branch below has no such step.
				PlayerSellPanel sellPanel = work_panel_gameobj.GetComponent<PlayerSellPanel>();

				// リストマネージャーを登録
				sellPanel.SetAddInfo(this.eSellManager, true);

				// 基底の初期化処理を呼ぶ
				sellPanel.SetPlayer(_player, PlayerPanelBase.Category.Invalid, true);

				// リストに登録
				this.eScroll.AddPanel(sellPanel);
			}
			else
			{
				//宿舎のリスト用のプレハブを使う
				work_panel_gameobj = (GameObject)Instantiate(this.ePlayerPanel);
				StockPanel stockPanel = work_panel_gameobj.GetComponent<StockPanel>();

				// 基底の初期化処理を呼ぶ
				stockPanel.SetPlayer(_player, PlayerPanelBase.Category.Invalid, true);

				// リストに登録
				this.eScroll.AddPanel(stockPanel);
			}
		}
	}

	//====================================================
	//====================================================
	/// <summary>
	/// リストデータセット.
	/// </summary>
	/// <param name="_list">データリスト.</param>
	public IEnumerator SetListData( List<Player> _list )
	{
		// Null or empty input ends the coroutine at once, so the selection manager refresh at the
		// end is skipped as well.
		if (_list == null || _list.Count == 0)
		{
			yield break;
		}

		GameObject fp_panel;

		List<GameObject> _panelObjList	= new List<GameObject>();
		List<PlayerSellPanel> sellPanel	= new List<PlayerSellPanel>();
		List<StockPanel> stockPanel		= new List<StockPanel>();

		// 次処理用に限界数を計算しておく
		int work_displimit = (_list.Count > this.eScroll.eLimitCount) ? this.eScroll.eLimitCount : _list.Count;

		// 生成
		fp_panel = null;
		// Example: with 50 players and an eLimitCount of 20, indices 0 to 19 get hidden panels and
		// indices 20 to 49 only go to AddPlayer.
		for( int i=0; i<_list.Count; i++ )
		{
			// Panels in this range get only SetPlayerOnly here. Their displayed values are filled
			// later, in the activation loop.
			if (i < work_displimit)
			{
				//初期生成上限以下は制限なし
				if (this.mIsModeSell)
				{
					fp_panel = (GameObject)Instantiate(this.eSellPlayerPanel);
					// The object list and the mode's panel list both grow once per created panel,
					// so both share the index i that the activation loop uses. Only the list for
					// the current mode is filled.
					_panelObjList.Add(fp_panel);
					PlayerSellPanel work_panel		= fp_panel.GetComponent<PlayerSellPanel>();
					sellPanel.Add(work_panel);

					// リストマネージャーを登録
					work_panel.SetAddInfo(this.eSellManager, true);

					// 最初は非表示
					fp_panel.SetActive(false);

					// 基底の初期化処理を呼ぶ
					work_panel.SetPlayerOnly(_list[i], PlayerPanelBase.Category.Invalid);

					// リストに登録
					this.eScroll.AddPanel(work_panel);
				}
				else
				{
					fp_panel = (GameObject)Instantiate(this.ePlayerPanel);
					_panelObjList.Add(fp_panel);
					StockPanel work_panel = fp_panel.GetComponent<StockPanel>();
					stockPanel.Add(work_panel);

					// 最初は非表示
					fp_panel.SetActive(false);

					// 基底の初期化処理を呼ぶ
					work_panel.SetPlayerOnly(_list[i], PlayerPanelBase.Category.Invalid);

					// リストに登録
					this.eScroll.AddPanel(work_panel);
				}
			}
			else
			{
				// Players past the limit get no panel object from this method.
				this.eScroll.AddPlayer(_list[i]);
			}
		}

		//仕方ないね
		for( int i=0; i<work_displimit; i++ )
		{
			// One panel is activated and filled per frame because of the yield below, so 20
			// created panels take 20 frames to appear.
			_panelObjList[i].SetActive(true);
			if (this.mIsModeSell)
			{
				// mIsModeSell is read again on every frame. It must stay as it was when the loop
				// above ran, so the index lands in the list that was actually filled.
				sellPanel[i].SetDispPlayerParams();
			}
			else
			{
				stockPanel[i].SetDispPlayerParams();
			}
			yield return null;
		}
		_panelObjList.Clear();
		_panelObjList = null;

		sellPanel.Clear();
		sellPanel = null;
		stockPanel.Clear();
		stockPanel = null;

		// Runs only after every created panel has been activated and filled.
		this.eSelectionMgr.UpdatePanelsActiveStatus();
	}

	/// <summary>
	/// スクロール位置のリセット.
	/// </summary>
	public void ResetScrollPosition()
	{
		this.eScroll.ResetPosition();
	}
}
