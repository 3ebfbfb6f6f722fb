/*
 * Shows every result of the last gacha draw as a grid of footballer or item panels. The heading
 * text depends on whether the results are all players, all items or a mixture. generate clears any
 * previous panels and works out is_limit from the Messanger's retry state and the schedule's
 * retry_num. It then instantiates one panel per entry of mGachaResults, passing each its count,
 * result, is_limit and index. The grid is sized much like the addition view, and during the
 * tutorial the Ok button's TapHere child is turned on. Ok clicks hide the object, end the tutorial
 * button step and may start the scene's review.
 */
namespace Scout
{
	using UnityEngine;
	using System.Collections.Generic;

	public class ScoutResultEleven : ScoutBase
	{
		public ScoutScene			eScoutScene;

		public UnityEngine.UI.Text	eTitleText;
		public UnityEngine.UI.Text	eText;
		public UnityEngine.UI.Text	eTextSubTitle;
		public UnityEngine.UI.Scrollbar	eScrollbar;
		public UnityEngine.UI.ScrollRect	eScrollRect;
		public UnityEngine.UI.GridLayoutGroup	eLayout;

		public GameObject[]			ePanels;
		public GameObject 			eButtonOK;
		private List<ScoutBase>		m_elevenPanel;
		private readonly int		LAYOUT_POS_CORECTION = 2;


		private void Awake()
		{
			m_elevenPanel = null;
		}

		private void OnEnable()
		{
			generate();
		}

		public override void SetActive(bool active)
		{
			base.SetActive(active);
			if (!active)
			{
				clear();
			}
		}

		public void ClickOkButton()
		{
			Sound.PlayDecideSE();
			// Unlike the addition view, the panels are not cleared here; they stay until the next
			// generate or SetActive(false).
			gameObject.SetActive(false);
			clickOkButton();
		}

		public void ClickBackOkButton()
		{
			gameObject.SetActive(false);
			clickOkButton();
		}

		private void clickOkButton()
		{
            // Called on every Ok click, before the review check.
            TutorialManager.GetInstance().EndButton();

            if (eScoutScene != null && !eScoutScene.RetryScoutReturn() && eScoutScene.m_elevenScoutReview)
			{
				eScoutScene.StartReview(false, true, false);
				eScoutScene.m_elevenScoutReview	= false;	// eleven画面に戻ってきた時用。
			}
		}

		public void Refresh()
		{
			generate();
		}

		private void generate()
		{
			// Clearing first means that re-enabling or calling Refresh replaces the panels instead
			// of adding more.
			clear();
			if (eScoutScene == null)
			{
				return;
			}

			ScoutScene	scene	= eScoutScene;
			if (scene == null)
			{
				return;
			}

			Messanger	mes		= scene.GetMessanger();
			bool		is_limit	= false;
			if (mes != null && mes.mUserGachas != null && mes.mUserGachas.Count > scene.mGachaId && mes.mUserGachas[scene.mGachaId] != null)
			{
				GachaSchedulesData	gachascheduledata	= GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(mes.mUserGachas[scene.mGachaId].gacha_schedule_id);
				System.TimeSpan		time				= mes.TimerGetElapsedLimit();
				// is_limit is false only when a transaction key exists, mRetryNum is below
				// retry_num and the elapsed limit is non-zero. For example, a key, 1 of 3 retries
				// used and 5 seconds give false, while 3 of 3 retries give true.
				is_limit								= (null != mes.mTransactionKey && mes.mRetryNum < gachascheduledata.retry_num && System.TimeSpan.Compare(time, System.TimeSpan.Zero) != 0) ? false : true;
				gachascheduledata						= null;
			}
			if (mes != null && mes.mGachaResults != null)
			{
				if (eTitleText != null)
				{
					eTitleText.text = TextDataManager.Change("MSG_GACHA_LIST_01");
				}
				if (eText != null)
				{
					// If none of the three cases matches, eText stays empty from clear.
					if (ScoutScene.IsGachaResultAllPlayer(mes.mGachaResults))
					{
						eText.text = TextDataManager.Change("MSG_GACHARESULT_D_CHECK17").Fmt(mes.mGachaResults.Count.ToString());
					}
					else if (ScoutScene.IsGachaResultAllItem(mes.mGachaResults))
					{
						eText.text = TextDataManager.Change("MSG_GACHARESULT_D_CHECK17_ITEM").Fmt(mes.mGachaResults.Count.ToString());
					}
					else if (ScoutScene.IsGachaResultMixture(mes.mGachaResults))
					{
						eText.text = TextDataManager.Change("MSG_GACHARESULT_D_CHECK17_MIX").Fmt(ScoutScene.GetGachaResultPlayerCount(mes.mGachaResults).ToString(), ScoutScene.GetGachaResultItemCount(mes.mGachaResults).ToString());
					}
				}
				if (eTextSubTitle != null)
				{
					eTextSubTitle.text = TextDataManager.Change("MSG_GACHA_LIST_02");
				}

				m_elevenPanel = new List<ScoutBase>();
				for (int i = 0; i < mes.mGachaResults.Count; ++i)
				{
					// target_type indexes ePanels for every result, whether footballer or item.
					GameObject obj = GameObject.Instantiate<GameObject>(ePanels[mes.mGachaResults[i].target_type]);
					obj.transform.SetParent(eLayout.transform);

					// Footballer categories are tested through IsCategoryFootballer, while items
					// need the exact TargetTypeItem.
					if (ScoutScene.IsCategoryFootballer(mes.mGachaResults[i].target_type))
					{
						ElevenFootballer panel = obj.GetComponent<ElevenFootballer>();
						OwnedFootballerData player_data = ScoutScene.GetOwnedFootballerData(mes.mGachaResults[i], eScoutScene.m_UsedMyTicket, mes.mIsDayFree);
						if (panel != null && player_data != null)
						{
							player_data.SetupMyTeam(mes.mGachaResults[i].cnt);
							// i is the result's index in mGachaResults, passed along with
							// is_limit.
							panel.Init(ref player_data, mes.mGachaResults[i].cnt, mes.mGachaResults[i].gacha_result, is_limit, i);
							m_elevenPanel.Add(panel);
						}
						panel = null;
						if (player_data != null)
						{
							player_data.pcData			= null;
							player_data.commonData		= null;
							player_data.dynamicData		= null;
							player_data.levelData		= null;
							player_data					= null;
						}
					}
					else if (mes.mGachaResults[i].target_type == ScoutScene.TargetTypeItem)
					{
						ElevenItem panel = obj.GetComponent<ElevenItem>();
						ItemData item_data = ScoutScene.GetItemData(mes.mGachaResults[i]);
						if (panel != null && item_data != null)
						{
							panel.Init(ref item_data, mes.mGachaResults[i].cnt, mes.mGachaResults[i].gacha_result, is_limit, i);
							m_elevenPanel.Add(panel);
						}
						panel		= null;
						item_data	= null;
					}

					RectTransform rect	= obj.transform.GetComponent<RectTransform>();
					rect.localPosition	= new Vector3(rect.localPosition.x, rect.localPosition.y, 0.0f);
					rect.localScale		= Vector3.one;
				}

				float height = 0;
				RectTransform grid_rect = eLayout.GetComponent<RectTransform>();
				RectTransform scr_rect = eScrollRect.GetComponent<RectTransform>();
				if (grid_rect != null && scr_rect != null)
				{
					// Same row formula as the addition view; for example, 11 results at 3 per row
					// give 4 rows.
					height			= ((int)eLayout.cellSize.y * ((m_elevenPanel.Count + (eLayout.constraintCount - 1)) / eLayout.constraintCount))
						+ (((int)eLayout.spacing.y * ((m_elevenPanel.Count + (eLayout.constraintCount - 1)) / eLayout.constraintCount)) - 1)
						+ (eLayout.padding.top + eLayout.padding.bottom);
					grid_rect.sizeDelta = new Vector2(grid_rect.sizeDelta.x, height);

					// The grid is offset by half its difference from the scroll view, so a view of
					// 600 and a grid of 800 give y = -100.
					float	rect_y	= (scr_rect.sizeDelta.y - height) / LAYOUT_POS_CORECTION;
					grid_rect.localPosition = new Vector3(grid_rect.localPosition.x, rect_y, grid_rect.localPosition.z);
					eScrollRect.vertical = true;
					// A grid shorter than the view is stretched to the view height, loses
					// scrolling and is placed at y 0.
					if (height < scr_rect.sizeDelta.y)
					{
						height = scr_rect.sizeDelta.y;
						eScrollRect.vertical = false;
						grid_rect.sizeDelta = new Vector2(grid_rect.sizeDelta.x, height);
						grid_rect.localPosition = new Vector3(grid_rect.localPosition.x, 0.0f, grid_rect.localPosition.z);
					}
				}

				eScrollbar.gameObject.SetActive((eScrollRect.GetComponent<RectTransform>().sizeDelta.y < eLayout.GetComponent<RectTransform>().sizeDelta.y) ? true : false);
			}
			mes		= null;

			// Runs even when no results were built, and eButtonOK must have a TapHere child.
			if( ScoutScene.IsTutorial )
			{
				// チュートリアル中
				Transform	hundposition	= eButtonOK.transform.Find("TapHere");
				hundposition.gameObject.SetActive(true);
			}
		}

		private void clear()
		{
			if (eTitleText != null)
			{
				eTitleText.text = string.Empty;
			}
			if (eText != null)
			{
				eText.text = string.Empty;
			}
			if (eTextSubTitle != null)
			{
				eTextSubTitle.text = string.Empty;
			}
			// Panel objects are destroyed and the list is dropped, so the next generate starts
			// empty.
			if (m_elevenPanel != null)
			{
				for (int i = 0; i < m_elevenPanel.Count; ++i)
				{
					if (m_elevenPanel[i] != null)
					{
						m_elevenPanel[i].SetActive(false);
						Destroy(m_elevenPanel[i].gameObject);
						m_elevenPanel[i] = null;
					}
				}
				m_elevenPanel = null;
			}
		}
	}
}
