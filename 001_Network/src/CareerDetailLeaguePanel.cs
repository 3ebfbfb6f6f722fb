/*
 * Fills a league detail panel with its prize icons, the player's rank and the played,
 * win/draw/loss and goal-difference figures. SetDetail drives the work. It first lets the base
 * class fill in the panel, then turns the league's JSON drop list into award items in
 * CareerDataManager's shared list. It then draws the prize icons from that list and the rank and
 * standings from CareerDataManager. The chosen item panel is kept so the rank button can pass its
 * click back to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using UnityEngine.UI;

public class CareerDetailLeaguePanel : CareerDetailPanel
{
	public void OnClickDetailButton()
	{
		// The decide sound plays even when there is no area object to pass the click to.
		Sound.PlayDecideSE();
		if (this.m_currAreaObj != null)
		{
			this.m_currAreaObj.OnClickButtonMission();
		}
	}

	public void OnClickRankButton()
	{
		// m_item_panel stays null until SetDetail has run, so clicks before then do nothing.
		if (this.m_item_panel != null)
		{
			this.m_item_panel.OnClickRankButton();
		}
	}

	public override void SetDetail(CareerAreaItemPanel item_panel, AreaObject.AreaParam area_param, AreaObject area_obj)
	{
		base.SetDetail(item_panel, area_param, area_obj);
		// The award data must be loaded before setDetailAward, which reads the same shared list.
		// The retire button being active in the hierarchy is the flag that decides whether the
		// player's league figures are shown.
		this.setAwardData(area_param);
		this.setDetailAward();
		this.setDetailRank(item_panel.eRetireButton.gameObject.activeInHierarchy);
		this.m_item_panel = item_panel;
	}

	private void setAwardData(AreaObject.AreaParam area_param)
	{
		// The shared list is emptied first, so a league with no data or no drop list leaves no
		// prizes from a previous league.
		CareerDataManager.Instance.mDropAwardItemList.Clear();
		CareerLeaguesData data = CareerLeaguesDataManager.Get(area_param.mId);
		if (data == null)
		{
			return;
		}
		string drop_award_items = data.drop_award_items;
		if (drop_award_items != null)
		{
			IList result_list = (IList)Json.Deserialize(drop_award_items);
			if (result_list != null)
			{
				CareerDataManager.Instance.mDropAwardItemList.Clear();
				// A null entry or one that fails to parse ends the whole load, keeping only the
				// items added before it.
				foreach (IDictionary dictionary in result_list)
				{
					if (dictionary == null)
					{
						return;
					}
					CareerDataManager.DropAwardItems award_item;
					if (!JsonHelper.FromJson<CareerDataManager.DropAwardItems>(dictionary, out award_item, null))
					{
						return;
					}
					AwardItem awardItem = new AwardItem();
					awardItem.target_type = award_item.target_type;
					awardItem.target_value = award_item.target_value;
					awardItem.cnt = award_item.cnt;
					// The parsed item may be swapped for whatever GetSubsutituteAwardItem returns
					// before it is stored.
					awardItem = GameCommonManager.GetSubsutituteAwardItem(awardItem);
					CareerDataManager.Instance.mDropAwardItemList.Add(awardItem);
				}
			}
		}
	}

	private void setDetailAward()
	{
		CareerDataManager.PanelData selectLeagueData = CareerDataManager.Instance.GetSelectLeagueData(true);
		// One slot per icon. Slots past the end of the list are disabled, so with 3 icons and 2
		// items the third is turned off.
		for (int i = 0; i < this.ePrizeIcon.Length; i++)
		{
			if (i >= CareerDataManager.Instance.mDropAwardItemList.Count)
			{
				this.ePrizeIcon[i].SetEnable(false);
			}
			else
			{
				AwardItem awardItem = CareerDataManager.Instance.mDropAwardItemList[i];
				this.ePrizeIcon[i].SetParam(awardItem);
				Text componentInChildren = this.ePrizeIcon[i].GetComponentInChildren<Text>();
				if (componentInChildren != null)
				{
					string text = string.Format(TextDataManager.Change("MSG_CAREER_T_AWARD_COUNT"), awardItem.cnt);
					// For target types 1 and 3, the count text is replaced by the footballer's
					// rarity text, but only when the footballer data is found.
					if (awardItem.target_type == 1 || awardItem.target_type == 3)
					{
						int footballerId = base.exchangeSubstituteFootballer(awardItem.target_value, awardItem.target_type == 3);
						CommonFootballerData commonFootballerData = PcFootballerDataManager.Get(footballerId);
						if (commonFootballerData != null)
						{
							text = string.Format(TextDataManager.Change("MSG_COMMON_T_REALITY_STAR"), commonFootballerData.rarity_id);
						}
					}
					componentInChildren.text = text;
				}
				bool active = false;
				// The child image is shown only when IsNoFlag reports true for this slot index in
				// the selected league's drops.
				if (selectLeagueData != null && selectLeagueData.league_drops != null && CareerDataManager.IsNoFlag(selectLeagueData.league_drops, i))
				{
					active = true;
				}
				if (this.ePrizeIcon[i].eIcon != null)
				{
					Image componentInChildren2 = this.ePrizeIcon[i].eIcon.GetComponentInChildren<Image>();
					if (componentInChildren2 != null)
					{
						componentInChildren2.gameObject.SetActive(active);
					}
				}
			}
		}
	}

	private void setDetailRank(bool is_entrying)
	{
		UserCareerLeagueResult mUserCareerLeagueResult = CareerDataManager.Instance.mUserCareerLeagueResult;
		this.eRankImage.gameObject.SetActive(true);
		if (!is_entrying)
		{
			// When the player has not entered, the stored result is ignored, so the rank and the
			// figures below fall back to the hidden or zero displays.
			mUserCareerLeagueResult = null;
		}
		if (mUserCareerLeagueResult != null)
		{
			Texture texture = null;
			string text = string.Empty;
			// With a result, rank 0 shows texture 0 and a hyphen. A rank below the texture count
			// uses its own texture: with 4 textures, rank 2 uses texture 2. A higher rank, such as
			// 5, shows texture 0 plus the rank string.
			if (CareerDataManager.Instance.mRank == 0)
			{
				texture = this.eRankTexture[0];
				text = TextDataManager.Change("MSG_COMMON_T_HYPHEN");
			}
			else if (CareerDataManager.Instance.mRank < this.eRankTexture.Length)
			{
				texture = this.eRankTexture[CareerDataManager.Instance.mRank];
				text = string.Empty;
			}
			else
			{
				texture = this.eRankTexture[0];
				text = GameCommonManager.GetRankString(CareerDataManager.Instance.mRank);
			}
			this.eRankImage.texture = texture;
			this.eRankText.text = text;
		}
		else if (!is_entrying)
		{
			this.eRankImage.gameObject.SetActive(false);
			this.eRankText.text = string.Empty;
		}
		else if (CareerDataManager.Instance.mRank < this.eRankTexture.Length)
		{
			this.eRankImage.texture = this.eRankTexture[CareerDataManager.Instance.mRank];
			this.eRankText.text = string.Empty;
		}
		else
		{
			this.eRankImage.gameObject.SetActive(false);
			this.eRankText.text = GameCommonManager.GetRankString(CareerDataManager.Instance.mRank);
		}
		int playedCount = 0;
		int mLeagueStepMax = 0;
		int win_count = 0;
		int draw_count = 0;
		int lose_count = 0;
		int num2 = 0;
		string goal_diff_str = "0";
		int winPoint = 0;
		if (is_entrying)
		{
			playedCount = CareerDataManager.Instance.mLeagueStepNum;
			// The step number is lowered by one to count finished matches, and held at zero or
			// more: a step of 3 shows 2, and a step of 0 shows 0.
			playedCount = Mathf.Clamp(playedCount - 1, 0, playedCount);
			mLeagueStepMax = CareerDataManager.Instance.mLeagueStepMax;
			// The result here may still be null, in which case the helpers read
			// CareerDataManager's own counters.
			this.getScore(mUserCareerLeagueResult, out win_count, out draw_count, out lose_count);
			this.getGd(mUserCareerLeagueResult, out goal_diff_str, out winPoint);
		}
		this.eSituationMatchText.text = string.Format(TextDataManager.Change("MSG_CAREER_T_INFO_MATCH"), playedCount, mLeagueStepMax);
		this.eSituationScoreText.text = string.Format(TextDataManager.Change("MSG_CAREER_T_INFO_SCORE"), win_count, draw_count, lose_count);
		this.eSituationGdText.text = string.Format(TextDataManager.Change("MSG_CAREER_T_INFO_GD"), goal_diff_str, winPoint);
		this.eRankButton.gameObject.SetActive(is_entrying);
	}

	private void getScore(UserCareerLeagueResult league_result, out int win_count, out int draw_count, out int lose_count)
	{
		// Each count is zero unless the result carries a value; a null result uses the manager's
		// mWin, mDraw and mLose instead.
		win_count = 0;
		draw_count = 0;
		lose_count = 0;
		if (league_result != null)
		{
			if (league_result.win != null)
			{
				int? win = league_result.win;
				win_count = win.GetValueOrDefault();
			}
			if (league_result.draw != null)
			{
				int? draw = league_result.draw;
				draw_count = draw.GetValueOrDefault();
			}
			if (league_result.lose != null)
			{
				int? lose = league_result.lose;
				lose_count = lose.GetValueOrDefault();
			}
		}
		else
		{
			win_count = CareerDataManager.Instance.mWin;
			draw_count = CareerDataManager.Instance.mDraw;
			lose_count = CareerDataManager.Instance.mLose;
		}
	}

	private void getGd(UserCareerLeagueResult league_result, out string goal_diff_str, out int win_point)
	{
		goal_diff_str = string.Empty;
		win_point = 0;
		if (league_result != null)
		{
			int goalDiff = 0;
			if (league_result.goal_diff != null)
			{
				int? goal_diff = league_result.goal_diff;
				goalDiff = goal_diff.GetValueOrDefault();
			}
			// Only positive differences get a sign added: 3 gives "+3", 0 gives "0" and -2 gives
			// "-2".
			if (goalDiff > 0)
			{
				goal_diff_str = "+" + goalDiff.ToString();
			}
			else
			{
				goal_diff_str = goalDiff.ToString();
			}
			if (league_result.point != null)
			{
				int? point = league_result.point;
				win_point = point.GetValueOrDefault();
			}
		}
		else
		{
			int mGoalDiff = CareerDataManager.Instance.mGoalDiff;
			if (mGoalDiff > 0)
			{
				goal_diff_str = "+" + mGoalDiff.ToString();
			}
			else
			{
				goal_diff_str = mGoalDiff.ToString();
			}
			win_point = CareerDataManager.Instance.mPoint;
		}
	}

	public Button eRankButton;

	public RawImage eRankImage;

	public Text eRankText;

	public Text eSituationMatchText;

	public Text eSituationScoreText;

	public Text eSituationGdText;

	/// <summary>
	/// Prize slots, filled in order from the shared drop award list.
	/// </summary>
	public AwardIcon[] ePrizeIcon = new AwardIcon[0];

	/// <summary>
	/// Indexed by rank, and texture 0 also serves ranks without their own texture.
	/// </summary>
	public Texture[] eRankTexture = new Texture[0];

	private CareerAreaItemPanel m_item_panel;
}
