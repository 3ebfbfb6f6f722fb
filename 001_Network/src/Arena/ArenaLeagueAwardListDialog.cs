/*
 * Shows the arena reward lists in a dialog, in one of two modes. Init(scheduleId) builds a single
 * ranking panel from that schedule's rank-band awards, grouped by RearrangeRankingAwards, and
 * hides the tab toggles. The two-list Init fills a participation tab and a promotion tab. Both
 * modes start a coroutine that waits one frame, fills the pages in m_panels, and calls OpenPanel.
 * OpenPanel shows one page and points the scroll view and shadow controller at the matching entry
 * of m_panelContents. Update drives a small state machine that handles the back button and ends
 * the dialog with Finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Arena;
using System.Linq;

namespace Arena
{
	public class ArenaLeagueAwardListDialog : Dialog
	{
		public enum PanelType {
			JoinAward = 0,		// 参加賞
			PromotionAward = 1,	// 昇格賞
			MAX
		}

		#region ************************* public member variable

		public enum Result {
			Ok,		// 確定
			Close,	// 戻る
			Kind,
		}

		public GameObject eButtonClose;
		public UnityEngine.UI.Text eTitleText;
		public UnityEngine.UI.Text eTextListName;

		public ArenaLeagueAwardPanel ePanelPrefab;
		public GameObject eBodyObject;
		public ScrollRect eScroll;
		public ListShadowController eShadowController;

		/// <summary>
		/// Both arrays are indexed by PanelType, in step with m_panels and m_panelContents. Those
		/// lists need at least PanelType.MAX entries, because OpenPanel loops over that many.
		/// </summary>
		public LabelToggle[] e_LabelToggles = new LabelToggle[(int)PanelType.MAX];
		public Toggle[] e_btnToggles = new Toggle[(int)PanelType.MAX];
		#endregion

		#region ************************* private member variable
		/// <summary>
		/// Set only by the ranking Init. While it is true, OpenPanel keeps the schedule name in
		/// eTextListName instead of writing a tab title over it.
		/// </summary>
		private bool m_isRanking = false;

		private PanelType m_panelType = PanelType.JoinAward;
		private Dictionary<PanelType, List<List<AwardItem>>> m_allLists;
		private List<ArenaRankingAwardsClusteredData> m_rankList;

		public Scrollbar eScrollbar;

		private int m_result = (int)Result.Ok;
		/// <summary>
		/// Cleared while initToggle sets isOn in code. That setter raises the toggles'
		/// value-changed events, and OnClickToggle must ignore them.
		/// </summary>
		private bool m_canClickToggle = true;
		#endregion

		#region ************************* public function
		private enum Status
		{
			None,
			In,
			Normal,
			Out,
		}
		private Status state;

		public List<ArenaLeagueAwardDialogPage> m_panels;
		public List<RectTransform> m_panelContents;

		#endregion

		// Unity Function
		//---------------------------------------------------------------

		// Start
		//---------------------------------------------------------------
		public override void Start()
		{
			// Places the dialog at local x=0, y=0, keeps z, and registers it with
			// BackButtonManager so Update can poll the back button.
			base.Start();

			var pos = transform.localPosition;
			pos.x = 0;
			pos.y = 0;
			transform.localPosition = pos;
			state = Status.In;

			BackButtonManager.Instance.AddList(gameObject, false);
		}

		// OnClickToggle
		public void OnClickToggle(int index)
		{
			if(!m_canClickToggle)
			{
				return;
			}

			// Switching tabs raises an event for each toggle. Only the one turning on for a
			// different panel acts here, so the off event and a repeat click are ignored.
			if(e_btnToggles[index].isOn
				&& (int)m_panelType != index)
			{
				Sound.PlayDecideSE();
				m_panelType =  (PanelType)index;
				OpenPanel(m_panelType);
				for(int i = 0; i < (int)PanelType.MAX; ++i)
				{
					e_LabelToggles[i].UpdateView();
				}
			}
		}

		/// <summary>
		/// Returns an empty list for empty input. A new sorted list is built, so the caller's list
		/// keeps its order.
		/// </summary>
		public static List<ArenaRankingAwardsClusteredData> RearrangeRankingAwards(List<ArenaRankingAwardsData> awards)
		{
			var clusteredLists = new List<ArenaRankingAwardsClusteredData>();

			if (awards.Count <= 0)
			{
				return clusteredLists;
			}

			//extensionsにて、ある順序でリストをソートした結果から、条件ごとにリストをグループ化
			awards = awards.OrderBy(x => x.condition_min).ThenBy(x => x.condition_max).ToList();
			// Entries are grouped by runs of equal condition_min and condition_max after sorting.
			// For example, (1,1),(1,1),(2,3) give two clusters, the first holding two items.
			var clusterData = ArenaRankingAwardsClusteredData.GetClusterData(awards[0]);

			for (int i = 0; i < awards.Count; i++)
			{
				//グループ化するための条件チェック
				var data = awards[i];
				// When the range changes, the finished cluster is added and a new one is started
				// from the current entry. The new cluster does not go through the else branch that
				// adds an item.
				if (data.condition_min != clusterData.start || data.condition_max != clusterData.end)
				{
					//個人賞が入っていた場合は先頭にもってくる
					int itemIndex = -1;
					for (var j = 0; j < clusterData.items.Count; j++)
					{
						var item = clusterData.items[j];
						if (item.target_type == 4)
						{
							itemIndex = j;
							break;
						}
					}

					// An item with target_type 4 is swapped into slot 0 only when it is not
					// already there. This swap runs only when a range ends inside the loop.
					if (itemIndex > 0)
					{
						var firstItem = clusterData.items[0];
						clusterData.items[0] = clusterData.items[itemIndex];
						clusterData.items[itemIndex] = firstItem;
					}
					//順位帯のパネルを一つ追加してた
					clusteredLists.Add(clusterData);
					//次の報酬リストを用意
					clusterData = ArenaRankingAwardsClusteredData.GetClusterData(data);
				}
				else
				{
					//順位帯のリストに報酬を追加
					clusterData.add(ArenaRankingAwardsDataManager.GetAwardItem(data));
				}
			}
			// Adds the cluster that is still open when the loop ends, so every input row belongs
			// to a returned cluster.
			clusteredLists.Add(clusterData);

			return clusteredLists;
		}

		/// <summary>
		/// Returns early, with no panels built, when the schedule or its award group cannot be
		/// found.
		/// </summary>
		public void Init(int scheduleId)
		{
			m_canClickToggle = true;

			var scheduleData = ArenaRankingScheduleDataManager.Get(scheduleId);
			if(scheduleData == null)
			{
				return;
			}

			var awards = ArenaRankingAwardsDataManager.GetArenaRankingAwardsDataGroup(scheduleData.ranker_award_group);
			if(awards == null)
			{
				return;
			}

			m_rankList = RearrangeRankingAwards(awards);
			m_isRanking = true;

			foreach(var toggle in e_btnToggles)
			{
				toggle.gameObject.SetActive(false);
			}

			eTitleText.text = TextDataManager.Change("MSG_ARENA_T_RANKING_AWARDS_DIALOG_TITLE");
			eTextListName.text = scheduleData.name;

			// The ranking panels go only into m_panels[0], which OpenPanel(JoinAward) then shows.
			StartCoroutine(CreateRankingPanels());
		}


		public void Init(List<List<AwardItem>> joinAwards, List<List<AwardItem>> classAwards)
		{
			m_canClickToggle = true;

			m_allLists = new Dictionary<PanelType, List<List<AwardItem>>>
			{
				{ PanelType.JoinAward, joinAwards },
				{ PanelType.PromotionAward, classAwards },
			};
			// The promotion tab opens first, and initToggle turns its toggle on to match.
			m_panelType = PanelType.PromotionAward;

			eTitleText.text = TextDataManager.Change("MSG_ARENA_T_AWARD_LIST");
			eTextListName.text = TextDataManager.Change("MSG_ARENA_T_LEAGUE_PROMOTE_AWARD_LIST");

			StartCoroutine(CreatePanels());
		}

		private IEnumerator CreateRankingPanels()
		{
			// Waits one frame before the pages are filled and opened.
			yield return null;

			m_panels[0].Init(ePanelPrefab, m_rankList);
			m_panels[0].gameObject.SetActive(false);
			OpenPanel(PanelType.JoinAward);
		}

		private IEnumerator CreatePanels()
		{
			initToggle();

			yield return null;

			for(int i = 0; i < (int)PanelType.MAX; i++)
			{
				m_panels[i].Init(ePanelPrefab, m_allLists[(PanelType)i]);
				m_panels[i].gameObject.SetActive(false);
			}

			OpenPanel(m_panelType);
		}

		void initToggle()
		{
			if(e_btnToggles == null
				|| e_LabelToggles == null)
			{
				return;
			}

			m_canClickToggle = false;
			for(int i = 0; i < e_btnToggles.Length; i++)
			{
				if(e_btnToggles[i] == null
					|| e_LabelToggles.Length <= i
					|| e_LabelToggles[i] == null)
				{
					continue;
				}

				// Turns exactly one toggle on, the one matching m_panelType. Slots with a missing
				// toggle or label are skipped.
				if(i == (int)m_panelType)
				{
					e_btnToggles[i].isOn = true;
				}
				else
				{
					e_btnToggles[i].isOn = false;
				}
				e_LabelToggles[i].UpdateView();
			}
			m_canClickToggle = true;
		}

		/// <summary>
		/// Does the same as OpenPanel(PanelType.JoinAward), except that it leaves the list title
		/// alone.
		/// </summary>
		public void OpenRankingPanel()
		{
			for (int i = 0; i < (int)PanelType.MAX; i++)
			{
				m_panels[i].gameObject.SetActive(false);
			}
			m_panels[0].gameObject.SetActive(true);
			eShadowController.eScrollTrans = m_panelContents[0];
			eScroll.content = m_panelContents[0];

		}

		public void OpenPanel(PanelType pType)
		{
			for(int i = 0; i < (int)PanelType.MAX; i++)
			{
				m_panels[i].gameObject.SetActive(false);
			}

			m_panels[(int)pType].gameObject.SetActive(true);
			eShadowController.eScrollTrans = m_panelContents[(int)pType];
			eScroll.content = m_panelContents[(int)pType];

			if(m_isRanking)
			{
				return;
			}

			if (pType == PanelType.JoinAward)
			{
				eTextListName.text = TextDataManager.Change("MSG_ARENA_T_LEAGUE_PLAY_AWARD_LIST");
			}
			else
			{
				eTextListName.text = TextDataManager.Change("MSG_ARENA_T_LEAGUE_PROMOTE_AWARD_LIST");
			}

		}

		/// <summary>
		/// Windowの表示・非表示
		/// </summary>
		/// <param name="flg"></param>
		void SetWindowEnabled(bool flg)
		{
			if(eBodyObject != null)
			{
				eBodyObject.SetActive(flg);
			}
		}

		// Update
		//---------------------------------------------------------------
		void Update()
		{
			switch (state) {
				case Status.None:
					break;
				// Waits one frame in In before back-button handling starts.
				case Status.In:
					state = Status.Normal;
					break;
				case Status.Normal:
					// 戻る
					BackButtonManager.Instance.BackButtonProc(gameObject, () =>
					{
						OnButtonClickClose();
					});

					break;
				case Status.Out:
					// Out is reached only through SetResult and reports the stored result.
					Finish(m_result);
					break;
			}
		}

		void SetResult(int result) {
			m_result = result;
			state = Status.Out;
		}

		// ボタン押したとき
		public void OnButtonClickClose()
		{
			// Ignores clicks until the dialog is in Normal and after closing has started. The
			// dialog leaves the back-button list, and its result is always Ok.
			if (state != Status.Normal)
				return;
			BackButtonManager.Instance.DeleteList(gameObject);
			SetResult((int)Result.Ok);
			Sound.PlayCancelSE();

			return;
		}
	}
}
