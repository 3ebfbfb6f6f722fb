/*
 * A footer submenu for the training section that decides which buttons show a badge, whether the
 * badge animates, and which buttons are locked. UpdateBadgeInfo fills m_badgeDisplayFlags, indexed
 * like eSubMenu, from campaign schedules and the daily-training save data. UpdateLockInfo enables
 * every button and locks only the Abroad entry. showBadge and showBadgeNoAnimation split the
 * flagged badges between them through isBadgeAnimation, so each flagged badge is shown once,
 * either with Show or by plain activation.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrainingSubMenu : FooterSubMenu
{
	// ボタンの並び（日課練、コーチング、海外挑戦）
	public enum eSubMenu { NormalDaily, Coaching, Abroad, Max }
	/// <summary>
	/// Uses the same order as eSubMenu, so one index addresses the badge, lock object, button and
	/// filter of a submenu.
	/// </summary>
	public enum eBackButton { NormalDaily, Coaching, Abroad, Max }

	public Sprite e_BadgeNormalBackground;
	public Sprite e_BadgeBeginnerBackground;
	public Sprite e_BadgeNormalIcon;
	public Sprite e_BadgeBeginnerIcon;
	public Sprite e_BadgeDailyIcon;

	public string e_DailyBadgeNormalKey;
	public string e_DailyBadgeBeginnerKey;
	public string e_AbroadBadgeKey;
	// プリバイ用：ロック表示用オブジェクト
	public GameObject[] e_LockObject;

	/// <summary>
	/// Only the NormalDaily and Abroad entries are written in this class; Coaching stays false, so
	/// its badge is never shown here.
	/// </summary>
	private bool[] m_badgeDisplayFlags = new bool[(int)eSubMenu.Max];

	// 切り替えボタンキャッシュ用
	public Button[] e_ButtonCache = new Button[(int)eBackButton.Max];

	private bool[] m_ButtonEnableFlags = new bool[(int)eBackButton.Max];

	// 切り替えボタン用のフィルターキャッシュ用
	public ButtonFilter[] e_ButtonFilters = new ButtonFilter[(int)eBackButton.Max];

	//----------------------------------------------
	// メソッド定義:バッジの情報を初期化します.
	//----------------------------------------------
	protected override void initBadge()
	{
		base.initBadge();

		m_badges[(int)eSubMenu.Abroad].SetText(TextDataManager.Change(e_AbroadBadgeKey));
	}

	//----------------------------------------------
	// メソッド定義:バッジの表示情報を更新します.
	//----------------------------------------------
	public override void UpdateBadgeInfo()
	{
		updateDailyBadge();
		updateAbroadBadge();
	}

	//----------------------------------------------
	// キャンペーンによって、通常日課キャンペーンのバッジ表示アイコンと背景を切り替えます.
	// フーターメニュー内.
	//----------------------------------------------
	private void updateDailyBadge()
	{
		bool isBeginnerCampaignTarget = GameStateManager.IsBeginnerCampaignTarget();
		bool isBadgeValidate = false;
		string textKey = string.Empty;
		Sprite badgeIcon = null;
		Sprite badgeBackground = null;

		foreach (int campaignType in CampaignSchedulesDataManager.GetDailyTrainingNormalCampaignTypeList())
		{
			if (!CampaignSchedulesDataManager.IsOpeningCampaign(campaignType))
			{
				continue;
			}

			badgeIcon = e_BadgeNormalIcon;
			badgeBackground = e_BadgeNormalBackground;
			textKey = e_DailyBadgeNormalKey;
			isBadgeValidate = true;
			break;
		}

		// Checked after the normal list, so for targeted users an open beginner campaign overrides
		// an open normal one.
		if (isBeginnerCampaignTarget)
		{
			foreach (int campaignType in CampaignSchedulesDataManager.GetDailyTrainingBeginnerCampaignTypeList())
			{
				if (!CampaignSchedulesDataManager.IsOpeningCampaign(campaignType))
				{
					continue;
				}

				badgeIcon = e_BadgeBeginnerIcon;
				badgeBackground = e_BadgeBeginnerBackground;
				textKey = e_DailyBadgeBeginnerKey;
				isBadgeValidate = true;
				break;
			}
		}

		// 日課練はキャンペーン関係なく「NEW」を表示する
		if (GameStateManager.IsOtherLoginDay(SaveDataManager.Data.m_DailyTrainingLastPlayed))
		{
			badgeIcon = e_BadgeDailyIcon;
		}

		int badgeIndex = (int)eSubMenu.NormalDaily;

		// A badge is shown whenever an icon was chosen; with no campaign and no new day the flag
		// is cleared and SetView is skipped.
		bool isBadgeDisplay = badgeIcon != null;
		m_badgeDisplayFlags[badgeIndex] = isBadgeDisplay;

		if (!isBadgeDisplay)
		{
			return;
		}

		var text = string.Empty;
		if(!string.IsNullOrEmpty(textKey)){
			text = TextDataManager.Change(textKey);
		}
		m_badges[badgeIndex].SetView(text, badgeIcon, badgeBackground, isBadgeValidate);
	}

	//----------------------------------------------
	// 海外大陸への挑戦キャンペーンのバッジ表示状態を更新します.
	//----------------------------------------------
	private void updateAbroadBadge()
	{
		int campaignTimeReductionType = GameConstantDataManager.Get("CAMPAIGN_TYPE_ABROAD_TIME_REDUCTION").intValue;
		int campaignMoneyType = GameConstantDataManager.Get("CAMPAIGN_TYPE_CAREER_CLUB_MONEY").intValue;
		// Abroad only updates its flag here, because its text was set once in initBadge.
		m_badgeDisplayFlags[(int)eSubMenu.Abroad] = CampaignSchedulesDataManager.IsOpeningCampaign(campaignTimeReductionType, campaignMoneyType);
	}



	//----------------------------------------------
	// 指定ボタンのバッジのアニメーション再生の有無を返す
	//----------------------------------------------
	private bool isBadgeAnimation(int index)
	{
		// 表示が無い場合は、アニメしないで終了する
		if (!m_badgeDisplayFlags[index])
		{
			return false;
		}

		// ロックされている場合は、アニメしないで終了する
		if (e_LockObject[index].activeSelf)
		{
			return false;
		}

		// ボタンが押せない場合は、アニメしないで終了する
		return m_ButtonEnableFlags[index];

	}

	//----------------------------------------------
	// メソッド定義:バッジを表示します.
	//----------------------------------------------
	protected override void showBadge()
	{
		for (int i = 0; i < m_badges.Length; ++i)
		{
			var badge = m_badges[i];

			// 表示が無い場合はバッジを表示しない
			if (!m_badgeDisplayFlags[i])
			{
				continue;
			}

			// 押せない場合はアニメしない.
			if (!isBadgeAnimation(i))
			{
				continue;
			}
			badge.Show(null);
		}

	}

	// 上記showBadgeで表示されたバッジ以外を表示する
	protected override void showBadgeNoAnimation()
	{
		for (int i = 0; i < m_badges.Length; ++i)
		{
			var badge = m_badges[i];

			// 表示が無い場合はバッジを表示しない
			if (!m_badgeDisplayFlags[i])
			{
				continue;
			}

			// 押せる場合はアニメしているので、無視する.
			if (isBadgeAnimation(i))
			{
				continue;
			}
			// Plain activation without Show's animation, used for flagged badges that fail
			// isBadgeAnimation.
			badge.gameObject.SetActive(true);
		}

	}

	//----------------------------------------------
	// メソッド定義:バッジを非表示にします.
	//----------------------------------------------
	protected override void hideBadge()
	{
		foreach (FooterSubMenuBadge badge in m_badges)
		{
			badge.gameObject.SetActive(false);
		}
	}

	//----------------------------------------------
	// メソッド定義:サブメニューをクリックしたときの動作
	//----------------------------------------------
	public void OnClickSubMenu(int index)
	{
		MenuCommon.Instance.OnButtonClickTraining(index);
	}
	//----------------------------------------------
	// メソッド定義:ロック状態を更新します.
	//----------------------------------------------
	public override void UpdateLockInfo()
	{
		base.UpdateLockInfo();

		SaveData saveData = SaveDataManager.Data;
		TutorialData.EventData tutorialData = saveData.m_TutorialEventData;

		foreach (GameObject lockObj in e_LockObject)
		{
			lockObj.SetActive(false);
		}

		// The enable flags are reset on every call, so no earlier state carries over.
		for (int i = 0; i < m_ButtonEnableFlags.Length; i++)
		{
			m_ButtonEnableFlags[i] = true;
		}

		// 解放条件を満たしているかどうか
		e_LockObject[2].SetActive(BelleVoUtility.IsLockedAbroad());

		// Every flag was set to true above, so all buttons and filters end up enabled.
		for (int i = 0; i < (int)eBackButton.Max; i++)
		{
			e_ButtonCache[i].enabled = m_ButtonEnableFlags[i];
			e_ButtonFilters[i].enabled = m_ButtonEnableFlags[i];
		}

	}
}
