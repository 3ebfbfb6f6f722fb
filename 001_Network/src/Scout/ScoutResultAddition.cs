/*
 * Shows the bonus items attached to the current gacha step as a scrollable grid of panels. The
 * grid is built each time the object is enabled and torn down when the object is hidden or
 * dismissed. generate reads the user's gacha at mGachaId from the scene's Messanger, looks up the
 * step by schedule id and mStepId, and instantiates one panel prefab per addition item. It then
 * sizes the grid and decides whether scrolling is needed. clear empties the texts and destroys the
 * tracked panels, and both buttons hide the object, clear, and may start the scene's review.
 */
namespace Scout
{
	using UnityEngine;
	using System.Collections.Generic;

	public class ScoutResultAddition : ScoutBase
	{
		public ScoutScene			eScoutScene;

		public UnityEngine.UI.Text	eTitleText;
		public UnityEngine.UI.Text	eText;
		public UnityEngine.UI.Text	eTextSubTitle;
		public UnityEngine.UI.Scrollbar	eScrollbar;
		public UnityEngine.UI.ScrollRect	eScrollRect;
		public UnityEngine.UI.GridLayoutGroup	eLayout;

		public GameObject[] ePanels;

		/// <summary>
		/// Panels built by the last generate; null before the first build and after clear. Only
		/// panels whose component and data were both found are added.
		/// </summary>
		private List<ScoutBase>		m_additionPanel;
		/// <summary>
		/// Divisor that halves the grid height when the grid's local y is offset in generate.
		/// </summary>
		private readonly int		LAYOUT_POS_CORECTION = 2;


		private void Awake()
		{
			m_additionPanel = null;
		}

		private void OnEnable()
		{
			// generate does not clear first, so it relies on clear having run through
			// SetActive(false) or one of the buttons when the object was last hidden.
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
			// Deactivating the GameObject directly does not go through the SetActive override, so
			// clear is called explicitly afterwards.
			gameObject.SetActive(false);
			clear();
			clickOkButton();
		}

		public void ClickBackOkButton()
		{
			gameObject.SetActive(false);
			clear();
			clickOkButton();
		}

		private void clickOkButton()
		{
			// Review starts only when a scene is set, RetryScoutReturn() returns false and
			// m_additionScoutReview is set; the flag itself is left unchanged here.
			if (eScoutScene != null && !eScoutScene.RetryScoutReturn() && eScoutScene.m_additionScoutReview)
			{
				eScoutScene.StartReview(false, false, true);
			}
		}

		private void generate()
		{
			if (eScoutScene == null)
			{
				return;
			}

			if (eTitleText != null)
			{
				eTitleText.text = TextDataManager.Change("MSG_GACHARESULT_T_CHECK44");
			}
			if (eText != null)
			{
				eText.text = TextDataManager.Change("MSG_GACHARESULT_D_CHECK23");
			}
			if (eTextSubTitle != null)
			{
				eTextSubTitle.text = TextDataManager.Change("MSG_GACHARESULT_T_CHECK45");
			}

			ScoutScene	scene	= eScoutScene;
			if (scene == null)
			{
				return;
			}
			Messanger mes = scene.GetMessanger();
			// mGachaId must index a non-null entry of mUserGachas; otherwise nothing is built and
			// the scrollbar keeps its current state.
			if (mes != null && mes.mUserGachas != null && mes.mUserGachas.Count > scene.mGachaId && mes.mUserGachas[scene.mGachaId] != null)
			{
				GachaSchedulesData gachascheduledata = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(mes.mUserGachas[scene.mGachaId].gacha_schedule_id);
				GachaStepsData gachastepdata = GachaStepsDataManager.GetGachaStepsDataWithGroupId(mes.mUserGachas[scene.mGachaId].gacha_schedule_id, mes.mStepId);
				// Panels are built only when both the schedule and the step exist and the step has
				// addition items; otherwise the scrollbar is hidden.
				if (gachascheduledata != null && gachastepdata != null && gachastepdata.addition_item_data != null && gachastepdata.addition_item_data.Count > 0)
				{
					m_additionPanel = new List<ScoutBase>();
					for (int i = 0; i < gachastepdata.addition_item_data.Count; ++i)
					{
						AwardItem award_item = gachastepdata.addition_item_data[i];
						// target_type indexes ePanels directly, so every type in the data needs a
						// prefab slot. The instance is parented to the grid before its kind is
						// checked.
						GameObject obj = GameObject.Instantiate<GameObject>(ePanels[award_item.target_type]);
						obj.transform.SetParent(eLayout.transform);

						// The substitute item supplies the target_value for the footballer and
						// item lookups, while counts come from the original award item.
						AwardItem subs_awarditem = GameCommonManager.GetSubsutituteAwardItem(award_item);

						if (award_item.target_type == ScoutScene.TargetTypePcFootballer)
						{
							AdditionFootballer panel = obj.GetComponent<AdditionFootballer>();
							OwnedFootballerData player_data = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, subs_awarditem.target_value);
							if (panel != null && player_data != null)
							{
								player_data.SetupMyTeam(gachastepdata.addition_item_data[i].cnt);
								panel.Init(ref player_data, gachastepdata.addition_item_data[i].cnt);
								m_additionPanel.Add(panel);
								player_data.pcData = null;
								player_data.commonData = null;
								player_data.dynamicData = null;
								player_data.levelData = null;
							}
							panel = null;
							if (player_data != null)
							{
								player_data.pcData = null;
								player_data.commonData = null;
								player_data.dynamicData = null;
								player_data.levelData = null;
								player_data = null;
							}
						}
						else if (award_item.target_type == ScoutScene.TargetTypeItem)
						{
							AdditionItem panel = obj.GetComponent<AdditionItem>();
							ItemData item_data = ItemDataManager.Get(subs_awarditem.target_value);
							if (panel != null && item_data != null)
							{
								panel.Init(ref item_data, award_item.cnt);
								m_additionPanel.Add(panel);
							}
							panel = null;
							item_data = null;
						}
						else if (award_item.target_type == ScoutScene.TargetTypeMaxFootballer)
						{
							AdditionFootballer panel = obj.GetComponent<AdditionFootballer>();
							// The max footballer record is found by the original target_value and
							// the displayed footballer by the substitute one; the panel is given
							// max_data.level as its number.
							MaxFootballerData max_data = MaxFootballerDataManager.Get(award_item.target_value);
							if (max_data != null)
							{
								OwnedFootballerData player_data = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, subs_awarditem.target_value);
								if (panel != null && player_data != null)
								{
									player_data.SetupMaxFootballer(max_data);
									panel.Init(ref player_data, max_data.level);
									m_additionPanel.Add(panel);
									player_data.pcData = null;
									player_data.commonData = null;
									player_data.dynamicData = null;
									player_data.levelData = null;
								}
								panel = null;
								if (player_data != null)
								{
									player_data.pcData = null;
									player_data.commonData = null;
									player_data.dynamicData = null;
									player_data.levelData = null;
									player_data = null;
								}
							}
							max_data = null;
						}

						RectTransform rect = obj.transform.GetComponent<RectTransform>();
						// Zeroing z and resetting the scale keep the new child flat and unscaled
						// under the grid after reparenting.
						rect.localPosition = new Vector3(rect.localPosition.x, rect.localPosition.y, 0.0f);
						rect.localScale = Vector3.one;
					}

					float height = 0;
					RectTransform grid_rect = eLayout.GetComponent<RectTransform>();
					RectTransform scr_rect = eScrollRect.GetComponent<RectTransform>();
					if (grid_rect != null && scr_rect != null)
					{
						// Rows are the panel count divided by constraintCount and rounded up, so
						// constraintCount must be positive. Example: 5 panels at 2 per row, cell
						// 100, spacing 10 and padding 10+10 give 3 rows and a height of 300 + (30
						// - 1) + 20 = 349.
						height = ((int)eLayout.cellSize.y * ((m_additionPanel.Count + (eLayout.constraintCount - 1)) / eLayout.constraintCount))
							+ (((int)eLayout.spacing.y * ((m_additionPanel.Count + (eLayout.constraintCount - 1)) / eLayout.constraintCount)) - 1)
							+ (eLayout.padding.top + eLayout.padding.bottom);
						grid_rect.sizeDelta = new Vector2(grid_rect.sizeDelta.x, height);
						// The grid is moved down by half its height, so a height of 349 gives y =
						// -174.5.
						grid_rect.localPosition = new Vector3(grid_rect.localPosition.x, -(height / LAYOUT_POS_CORECTION), grid_rect.localPosition.z);
						
						eScrollRect.vertical = true;
						// A grid shorter than the scroll view is stretched to the view's height.
						// Scrolling is then turned off and the grid is placed at y 0.
						if (height < scr_rect.sizeDelta.y)
						{
							height = scr_rect.sizeDelta.y;
							eScrollRect.vertical = false;
							grid_rect.sizeDelta = new Vector2(grid_rect.sizeDelta.x, height);
							grid_rect.localPosition = new Vector3(grid_rect.localPosition.x, 0.0f, grid_rect.localPosition.z);
						}
					}

					// The scrollbar shows only when the grid ends up taller than the scroll view.
					eScrollbar.gameObject.SetActive((eScrollRect.GetComponent<RectTransform>().sizeDelta.y < eLayout.GetComponent<RectTransform>().sizeDelta.y) ? true : false);
				}
				else
				{
					eScrollbar.gameObject.SetActive(false);
				}
				gachascheduledata = null;
				gachastepdata = null;
			}
			mes = null;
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
			// Each panel's own SetActive(false) runs before its GameObject is destroyed. The list
			// is then dropped so that the next generate starts a new one.
			if (m_additionPanel != null)
			{
				for (int i = 0; i < m_additionPanel.Count; ++i)
				{
					if (m_additionPanel[i] != null)
					{
						m_additionPanel[i].SetActive(false);
						Destroy(m_additionPanel[i].gameObject);
						m_additionPanel[i] = null;
					}
				}
				m_additionPanel = null;
			}
		}
	}
}
