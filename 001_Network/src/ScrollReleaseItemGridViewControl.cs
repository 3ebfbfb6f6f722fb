/*
 * Release grid that builds a panel per ReleasePlayer from a prefab and lets taps toggle players
 * into an ordered selection. The selection is kept as two parallel lists, item IDs and players,
 * whose ID order numbers the selected panels. Every toggle refreshes all pooled panels and locks
 * unselected ones once the selection reaches the limit from GameConstantData. It then raises
 * OnChangeReleasePlayer with count, medal and price summed from master data. Long press opens a
 * profile window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static UserBoxScene;

public class ScrollReleaseItemGridViewControl : ScrollContentsGridViewControl<ReleaseItemPanel, ReleasePlayer>
{
	#region Event

	/// <summary>
	/// Receives the totals from GetSellPrice each time the selection changes.
	/// </summary>
	public delegate void OnChangeReleasePlayerEventHandler(int count, int medal, int price);

	public event OnChangeReleasePlayerEventHandler OnChangeReleasePlayer;

	#endregion

	#region Serialize Field

	[Tooltip("パネルプレハブ")]
	[SerializeField]
	protected ReleaseItemPanel ePanelPrefab;
	#endregion

	#region Field

	// 選択中のItemID
	protected List<int> m_ReleaseFootballerIDs = new List<int>();
	// 選択されたプレイヤー
	protected List<ReleasePlayer> m_ReleaseFootballers = new List<ReleasePlayer>();

	#endregion

	#region Property

	/// <summary>
	/// 現在の選択リストを取得する
	/// </summary>
	public ReleasePlayer[] SelecteList
	{
		// Returns a copy, so callers cannot change the selection through it.
		get { return m_ReleaseFootballers.ToArray(); }
	}

	/// <summary>
	/// 選択可能上限数
	/// </summary>
	public int SelectedLimitCount
	{
		get
		{
			// Read on every access; a missing constant gives 0, which locks every unselected
			// panel.
			GameConstantData data = GameConstantDataManager.Get("MAX_PLAYSELL_SELECTION_NUM");
			return data == null ? 0 : data.intValue;
		}
	}

	#endregion

	public override bool Add(ReleasePlayer content)
	{
		ReleaseItemPanel panel = Instantiate(ePanelPrefab);
		if (panel == null)
		{
			return false;
		}

		AddPanel(panel);
		updatePanel(panel);

		// Panel taps and long presses feed back into this control's selection and profile
		// handlers.
		panel.OnClickPanel += onClickPanel;
		panel.OnLongPressPanel += onLongPressPanel;

		return true;
	}

	protected override void updatePanel(ReleaseItemPanel panel)
	{
		base.updatePanel(panel);

		if (panel.Content != null)
		{
			// Selected panels show their 1-based place in the selection; IDs [42, 7] mark itemID 7
			// as 2. Other panels are locked at the limit, or else unlocked (or reset if not
			// locked).
			bool overLimitFlag = m_ReleaseFootballerIDs.Count >= SelectedLimitCount;

			if (m_ReleaseFootballerIDs.Contains(panel.Content.itemID))
			{
				panel.Infomation.ChoiceEntry(m_ReleaseFootballerIDs.IndexOf(panel.Content.itemID) + 1);
			}
			else if (overLimitFlag)
			{
				panel.Infomation.Lock();
			}
			else
			{
				if (panel.Infomation.IsLock == true)
					panel.Infomation.UnLock();
				else
					panel.Infomation.ChoiceReset();
			}
		}
	}

	public void ClearSelect()
	{
		m_ReleaseFootballers.Clear();
		m_ReleaseFootballerIDs.Clear();

		foreach (ReleaseItemPanel panel in m_PanelList)
		{
			updatePanel(panel);
		}
        
        onChangeReleasePlayer();
	}

	/// <summary>
	/// Players without PcFootballerData are skipped and not counted, so count can be lower than the
	/// selection size.
	/// </summary>
	public void GetSellPrice(out int count, out int medal, out int price)
	{
		count = 0;
		medal = 0;
		price = 0;

		foreach (ReleasePlayer release in m_ReleaseFootballers)
		{
			PcFootballerData pcFootData = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(release.pcFootballerID);
			if (pcFootData != null)
			{
				medal += pcFootData.other_sell_medal;
				price += pcFootData.other_sell_price;
				count++;
			}
		}
	}


	#region Panel Function


	protected virtual void onClickPanel(ReleaseItemPanel panel)
	{
		// The flag is true when the item is already selected; a tap then removes it, otherwise it
		// adds it.
		bool overLimitFlag = m_ReleaseFootballerIDs.Contains(panel.Content.itemID);
		if (!overLimitFlag)
		{
			m_ReleaseFootballerIDs.Add(panel.Content.itemID);
			m_ReleaseFootballers.Add(panel.Content);
		}
		else
		{
			m_ReleaseFootballerIDs.Remove(panel.Content.itemID);
			// Removes every player with that itemID.
			m_ReleaseFootballers.RemoveAll(release => (panel.Content.itemID == release.itemID));
		}

		// All pooled panels are refreshed because selection numbers and locks change on other
		// panels too.
		foreach (ReleaseItemPanel releasePanel in m_PanelList)
		{
			updatePanel(releasePanel);
		}

		onChangeReleasePlayer();
	}

	protected virtual void onLongPressPanel(ReleaseItemPanel panel)
	{
		if (panel.Content.userBox.target_type == 1 || 
			panel.Content.userBox.target_type == 3)
		{
			// プレゼント画面からプロフィールを開く場合は贈り物返却を封じる必要があるため
			// プレゼント削除時用の選手プロフィールを開くようにする
			bool isRename = false;
			PresentReasonsData pres_reasons_data = DataBase.ManagerBase<PresentReasonsDataManager, PresentReasonsData>.Get(panel.Content.userBox.present_reason_id);
			if (pres_reasons_data != null && pres_reasons_data.can_gift == 0)
			{
				isRename = true; // 選手名を非表示
			}

			ProfileWindow profile_window = null;
			profile_window = ProfileWindow.InstantiateProfileWindow();
			if (profile_window != null)
			{
				profile_window.gameObject.SetActive(true);
				profile_window.Init(panel.Content.userBox.target_type, panel.Content.userBox.target_value, panel.Content.userBox.cnt, (Player player) =>
					{
						// プロフィールを閉じる
						ProfileWindow.DeleteProfileWindow(profile_window);
					}, ProfileWindow.Type.PRESENT_BOX, isRename, panel.Content.userBox);
			}
		}
	}

	/// <summary>
	/// 選択したプレイヤー状況が変化した
	/// </summary>
	protected virtual void onChangeReleasePlayer()
	{
		int count, medal, price;

		GetSellPrice(out count, out medal, out price);

		// Locking uses the priced count from GetSellPrice, not the size of the ID list.
		bool overLimitFlag = count >= SelectedLimitCount;
		foreach (ReleaseItemPanel panel in m_PanelList)
		{
			// 選択されていないものを判定
			if (panel.Content != null && !m_ReleaseFootballerIDs.Contains(panel.Content.itemID))
			{
				if (overLimitFlag)
				{
					panel.Infomation.Lock();
				}
				else
				{
					panel.Infomation.UnLock();
				}
			}
		}


        // Raised only when a listener is attached.
        if (OnChangeReleasePlayer != null) OnChangeReleasePlayer(count, medal, price);
	}

	#endregion
	#region MonoBehaviour

	#endregion
}
