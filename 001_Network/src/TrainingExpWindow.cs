/*
 * Shows how much experience a training gives one owned footballer and which level it would reach.
 * SetExpWindowValue stores the player id and the gained experience, walks the level table to find
 * the resulting level, then calls UpdateExpWindow. UpdateExpWindow reads those fields and the
 * owned-footballer data in GameStateManager to fill the texts and the two gauges. Awake only sets
 * the fixed subtitle and arrow labels. A player id of 0 means no player is selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrainingExpWindow : MonoBehaviour
{
	public Text e_SubTitle;		// サブタイトルText
	public Text e_ExpText;		// 取得経験値Text
	public Text e_LevelText;	// レベルText
	public Text e_LevelUpText;	// 上がるレベルText
	public Text e_LevelArrow;	// レベル矢印Text
	public GameObject e_ExpGuageBase;	// 経験値ゲージ
	public Image e_ExpGuageNow;	// 現在獲得経験値ゲージ
	public Image e_ExpGuageUp;	// 増加後獲得経験値ゲージ
	public long e_PlayerId;		// プレイヤーID
	private int m_GetExp;		// 取得したEXP
	/// <summary>
	/// 0 when no experience was given or the id was not found. Otherwise it is at least the current
	/// level, so it is nonzero even when no level is actually gained.
	/// </summary>
	private int m_UpLevel;		// 上がったレベル

	// Use this for initialization
	public virtual void Awake()
	{
		string buf = string.Empty;

		if(e_SubTitle != null)
		{
			buf = "MSG_COMMON_T_TRAININGGEFFECT";
			buf = TextDataManager.Change(buf);
			e_SubTitle.text = buf;
		}
		if(e_LevelArrow != null)
		{
			buf = "MSG_COMMON_T_LV_BEFORE_AFTER";
			buf = TextDataManager.Change(buf);
			e_LevelArrow.text = buf;
		}
	}

	// 経験値ウィンドウ情報のセット
	public void SetExpWindowValue(long playerid, int expval)
	{
		e_PlayerId = playerid;
		m_GetExp = expval;
		int uplevel = 0;

		// 経験値が0より大きい場合は経験値増加したレベルを求める
		if(expval > 0)
		{
			foreach(OwnedFootballerData ownedFootballerData in GameStateManager.mOwnedFootballerData.mValue.Values)
			{
				if(ownedFootballerData.id == e_PlayerId)
				{
					// アップしたときのレベルを調べる
					int maxlevel = FootballerLevelDataManager.GetLevelMax(ownedFootballerData.commonData.rarity_id, ownedFootballerData.limit_break);
					int checklevel = ownedFootballerData.level;
					int exprest = expval;
					int levelexp = ownedFootballerData.level_experience;

					// Walks from the current level up to and including the cap. The first step
					// needs only the rest of the current level (needexp - levelexp); later steps
					// need the full table value. Example: level 3 with 40 of 100 earned, level 4
					// needing 150, gain 200: 200-60=140 carries over, then 140-150<0 stops with
					// uplevel 4. If every level is paid for, uplevel ends at maxlevel.
					for(int level = checklevel; level < maxlevel+1; ++level)
					{
						FootballerLevelData Data = FootballerLevelDataManager.Get(ownedFootballerData.commonData.rarity_id, level);
						int needexp = Data.experience;

						// Set before the check, so a break leaves uplevel at the level where the
						// experience ran out.
						uplevel = level;
						int checkrest = exprest - (needexp - levelexp);
						if(checkrest >= 0)
						{
							// レベルアップ
							exprest = checkrest;
							levelexp = 0;
						}
						else
						{
							break;
						}
					}
					break;
				}
			}
		}
		m_UpLevel = uplevel;

		UpdateExpWindow();
	}

	// 経験値ウィンドウ表示情報更新
	public virtual void UpdateExpWindow()
	{
		// プレイヤー未選択の場合
		if(e_PlayerId == 0)
		{
			// 経験値がないとき
			if(e_ExpText != null)
			{
				// With no player selected, the window shows only a fixed message and an empty
				// gauge, and all level labels are hidden.
				string buf = TextDataManager.Change("MSG_COMMON_T_GAMEPOINT4");
				e_ExpText.text = buf;
			}
			// プレイヤーがいないのでレベル表示なし
			if(e_LevelText != null)
			{
				e_LevelText.gameObject.SetActive(false);
			}
			if(e_LevelUpText != null)
			{
				e_LevelUpText.gameObject.SetActive(false);
			}
			if(e_LevelArrow != null)
			{
				e_LevelArrow.gameObject.SetActive(false);
			}

			if(e_ExpGuageBase != null)
			{
				e_ExpGuageBase.SetActive(true);		// ゲージは表示しておく
				if(e_ExpGuageNow != null)
				{
					e_ExpGuageNow.fillAmount = 0.0f;
				}
				if(e_ExpGuageUp!= null)
				{
					e_ExpGuageUp.fillAmount = 0.0f;
				}
			}
		}
		else
		{
			// Only the entry whose id matches e_PlayerId is drawn. If none matches, the widgets
			// keep what they showed before.
			foreach(OwnedFootballerData ownedFootballerData in GameStateManager.mOwnedFootballerData.mValue.Values)
			{
				if(ownedFootballerData.id == e_PlayerId)
				{
					// 取得経験値
					if(e_ExpText != null)
					{
						string buf = TextDataManager.Change("MSG_COMMON_T_GETEXP_NUM");
						e_ExpText.text = TextFormatter.Format(buf, m_GetExp);
					}
					// レベル
					if(e_LevelText != null)
					{
						e_LevelText.gameObject.SetActive(true);
						string buf = "MSG_COMMON_T_LEVEL";
						buf = TextDataManager.Change(buf);
						string buf2 = "MSG_COMMON_T_LEVELNUM";
						buf += TextFormatter.Format(TextDataManager.Change(buf2), ownedFootballerData.level);
						e_LevelText.text = buf;
					}
					// レベルアップ
					if(e_LevelUpText != null && e_LevelArrow != null)
					{
						// m_UpLevel is 0 only when no experience was given or the player was
						// missing. Otherwise the target level is shown, even when it equals the
						// current one.
						if(m_UpLevel > 0)
						{
							e_LevelArrow.gameObject.SetActive(true);
							e_LevelUpText.gameObject.SetActive(true);
							string buf = "MSG_COMMON_T_LEVEL";
							buf = TextDataManager.Change(buf);
							string buf2 = "MSG_COMMON_T_LEVELNUM";
							buf += TextFormatter.Format(TextDataManager.Change(buf2), m_UpLevel);
							e_LevelUpText.text = buf;
						}
						else
						{
							e_LevelArrow.gameObject.SetActive(false);
							e_LevelUpText.gameObject.SetActive(false);
						}
					}
					// 経験値ゲージ
					if(e_ExpGuageBase != null)
					{
						e_ExpGuageBase.SetActive(true);
						int nowexp = 0;		// 現在のレベルでの経験値
						int needexp = 0;	// 次のレベルに必要な経験値
						float nowrate = 0;	// 獲得経験値のゲージ量
						float uprate = 0;	// 増加後のゲージ量
						
						// レベルアップ条件
						FootballerLevelData Data = FootballerLevelDataManager.Get(ownedFootballerData.commonData.rarity_id, ownedFootballerData.level);
						needexp = Data.experience;
						nowexp = ownedFootballerData.level_experience;

						// A zero requirement leaves both rates at 0 instead of dividing by zero.
						// Only the after-gain rate is clamped: 40 of 100 earned plus 200 gained
						// gives 0.4 and 2.4, drawn as 0.4 and 1.0.
						if(needexp != 0)
						{
							nowrate = (float)nowexp/(float)needexp;
							uprate = (float)(m_GetExp+ownedFootballerData.level_experience)/(float)needexp;

							if(uprate > 1.0f)
							{
								uprate = 1.0f;
							}
						}

						if(e_ExpGuageNow != null)
						{
							e_ExpGuageNow.fillAmount = nowrate;
						}
						if(e_ExpGuageUp!= null)
						{
							e_ExpGuageUp.fillAmount = uprate;
						}
					}
					break;
				}
			}
		}
	}
}
