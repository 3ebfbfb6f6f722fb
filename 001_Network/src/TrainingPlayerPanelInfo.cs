/*
 * Fills one panel of the training player list with the player's name, level, total, awakening
 * level, experience and experience gauge, and passes a click on to a callback. The values come
 * from the owned-footballer entry whose id matches the player's owned id, together with the level
 * table entry for its rarity and level. A panel accepts one click, and SetPlayerParams re-arms it;
 * this also happens when the list reuses the panel for another player.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrainingPlayerPanelInfo : ProfileInfo
{
	/// <summary>
	/// Index into the owning list's panel data. The list compares it to decide whether a reused
	/// panel must be refilled.
	/// </summary>
	public int eListNo;         //パネル位置座標

	public Text eTotalLabel = null;

	public Text eTotal = null;

	public Text eLv = null;

	public Text eNowExp = null;

	public Text eNextLvExpLabel = null;
	
	public Text eNextLvExp = null;
	
	public Text eAwake = null;
	
	public Image eExpGuage = null;
	
	//override 各Textへ変数代入
	protected override void SetName()
	{
		if(eNameText==null)return;
		string format = TextDataManager.Change("MSG_COMMON_T_PLAYERNAME");
		// A set footballer name takes priority over the base name.
		if (m_player.mUserFootballerName != null)
		{
		    eNameText.text = string.Format(format, m_player.mUserFootballerName, m_player.mPlayingYear);
		}else{
		    eNameText.text = string.Format(format, m_player.mName, m_player.mPlayingYear);
		}
	}

	// パネル位置座標変更
	private RectTransform m_RectTransform;
	public void SetPos(float x, float y)
	{
		if (m_RectTransform == null)
		{
			// The RectTransform is fetched on the first call and cached.
			m_RectTransform = this.gameObject.GetComponent<RectTransform>();
		}
		m_RectTransform.localPosition = new Vector2(x, y);
	}

	// データ代入
	private Player m_PlayerData = null;

	public override void SetPlayerParams(Player _player)
	{
		m_PlayerData = _player;

		base.SetPlayerParams(_player);

		string sText = string.Empty;
		string sFormat = string.Empty;

		// Linear search over the owned footballers. If none matches, every label keeps its
		// previous text and the gauge keeps its fill.
		foreach (OwnedFootballerData footballerData in GameStateManager.mOwnedFootballerData.mValue.Values)
		{
			if (footballerData.id == _player.m_OwnedFootballerID)
			{
				//int
				int next_experience = 0;
				int level_experience = 0;
				//float
				float exp_gauge_persent = 0;
				//int
				int next_lv_experience = 0;

				FootballerLevelData levelData = FootballerLevelDataManager.Get(footballerData.commonData.rarity_id, footballerData.level);

				next_lv_experience = levelData.experience;
				level_experience = footballerData.level_experience;
				if (next_lv_experience != 0)
				{
					// The gauge fill is the experience earned in this level divided by the
					// experience needed for it; for example, 150 of 600 gives 0.25. A requirement
					// of 0 leaves the fill at 0.
					exp_gauge_persent = (float)level_experience / (float)next_lv_experience;
				}

				// LvTextを代入する場合
				if (eLv != null)
				{
					sText = "MSG_COMMON_T_LEVEL";
					sText = TextDataManager.Change(sText);
					sFormat = "MSG_COMMON_T_LEVELNUM";
					sFormat = TextDataManager.Change(sFormat);
					// The label and the number format are joined before formatting, so the level
					// value fills the placeholder in the combined string.
					sText += sFormat;
					sText = string.Format(sText, footballerData.level);
					eLv.text = sText;
				}
				// トータルTextを代入する場合
				if (eTotalLabel != null)
				{
					sText = "MSG_COMMON_T_PARAM";
					sText = TextDataManager.Change(sText);
					eTotalLabel.text = sText;
				}
				// トータルTextを代入する場合
				if (eTotal != null)
				{
					int dTotal = footballerData.GetTotal();
					sText = "MSG_COMMON_T_PARAM_NUM";
					sText = TextDataManager.Change(sText);
					sText = string.Format(sText, dTotal);
					eTotal.text = sText;
				}
				
				if (eAwake != null)
				{
					int awake_level = footballerData.awake_level;
					sText = "MSG_COMMON_T_PLAYER_AWAKE";
					sText = TextDataManager.Change(sText);
					sText = string.Format(sText, awake_level);
					eAwake.text = sText;
					// The awakening label is shown only for an awakening level above 0.
					eAwake.gameObject.SetActive(footballerData.awake_level > 0);
				}
				
				// 現在の経験値を代入する場合
				if (eNowExp != null)
				{
					sText = "MSG_COMMON_T_NOWEXP";
					sText = TextDataManager.Change(sText);
					string sPartition = "MSG_COMMON_T_PARTITION4INDEX";
					sPartition = TextDataManager.Change(sPartition);
					sFormat = "MSG_COMMON_T_NOWEXP_NUM";
					sFormat = TextDataManager.Change(sFormat);
					sText += (sPartition + sFormat);
					sText = string.Format(sText, level_experience);
					eNowExp.text = sText;
				}

				// 次の経験値Label　代入する場合
				if (eNextLvExpLabel != null)
				{
					sText = "MSG_COMMON_T_NEXTEXP";
					sText = TextDataManager.Change(sText);
					eNextLvExpLabel.text = sText;
				}

				// 最大経験値を代入する場合
				if (eNextLvExp != null)
				{
					sFormat = "MSG_COMMON_T_NEXTEXP_NUM";
					sFormat = TextDataManager.Change(sFormat);
					// Remaining experience, clamped at 0 so that earned experience above the
					// requirement never shows as a negative value.
					next_experience = next_lv_experience - level_experience;
					if (next_experience < 0)
					{
						next_experience = 0;
					}
					sFormat = string.Format(sFormat, next_experience);
					eNextLvExp.text = sFormat;
				}

				// Exp Bar Gauge
				if (eExpGuage != null)
				{
					eExpGuage.fillAmount = exp_gauge_persent;
				}
				break;
			}
		}
		// Reset here so a panel refilled for another player can be clicked again.
		m_button_press = 0;
	}

	public delegate void buttonEvent(Player _player);
	//--------------------------------
	int m_button_press = 0;
	public virtual void OnClickButton()
	{
		// Only the first click after SetPlayerParams is handled. The decide sound plays even when
		// no callback is set.
		if (m_button_press > 0)
		{
			return;
		}
		if (m_button_event != null)
		{
			m_button_event(m_PlayerData);
		}
		Sound.PlayDecideSE();
		m_button_press++;
	}

	//--------------------------------
	private buttonEvent m_button_event = null;
	public void SetButtonEvent(buttonEvent eventMethod)
	{
		m_button_event = eventMethod;
	}
}
