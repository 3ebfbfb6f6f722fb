/*
 * Builds one player panel in a list: it shows the player's level, total, awake level and
 * allocatable points, plus an NG message when the player cannot be picked. SetPlayerParams fills
 * everything for a newly assigned player, and updateFrontText then asks getNgPlayerText for the
 * blocking reason. Two flags hold state across calls: mHasFrontNgText records that an NG message
 * is on screen, and mIsDisabled records that the panel is disabled. updateIndexText and
 * setPanelActive read both flags and leave the NG display alone while it applies, so they should
 * run after SetPlayerParams.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PanelInfo : ProfileInfo {

	public Text eLv;		// Lv.
	public Text eTotal;		// Total.
	public Text eAwake;     // 覚醒演出時プレイヤー能力表示用
	public CountBadge eBadge;	// ポイント表示用
	public GameObject eFrontParts;	// NG表示用
	public GameObject e_SelectFrame;// 選択枠

	public Text eNgText;	// NG表示用
	public Text eSelectText;// 選択表示用
    /// <summary>
    /// getNgPlayerText recomputes this on every call. setPanelActive can also force it true or set
    /// it from its active argument.
    /// </summary>
    public bool mIsDisabled = false;
	/// <summary>
	/// This is true only when updateFrontText actually shows an NG message, which needs both
	/// eFrontParts and eNgText to be present.
	/// </summary>
	public bool	mHasFrontNgText = false;

    public Text eReleaseText; //解散表示用
    public GameObject eCancelBtn;  //キャンセルボタン

	// 放出系のダイアログモードなら、放出を無視する.
	protected bool m_isTradingIgnore = false;	// 契約更新中を無視.
	/// <summary>
	/// Each ignore flag skips only its own check in getNgPlayerText. The starting-member check has
	/// no such flag.
	/// </summary>
	protected bool m_isStudyingAbroadIgnore = false;	// 留学を無視.
	protected bool m_isCanSellIgnore = false;	// 放出不可を無視.
	protected bool m_isProtectIgnore = false;	// プロテクトを無視.
	
	protected override void OnDestroy()
	{
		eLv			= null;
		eTotal		= null;
		eAwake      = null;
		eBadge		= null;
		eFrontParts	= null;
		eNgText		= null;
		base.OnDestroy();
	}

	// 名前の表示.
	protected override void SetName()
	{
		if (eNameText == null) {
			return;
		}

		string nameTmp		= TextDataManager.Change("MSG_COMMON_T_PLAYERNAME");
		// The user-given footballer name is used over mName when set. Either name is formatted
		// with mPlayingYear into the same template.
		if (m_player.mUserFootballerName != null) {
			eNameText.text = A.CommonUtil.Format(nameTmp, m_player.mUserFootballerName, m_player.mPlayingYear);
		}
		else {
			eNameText.text = A.CommonUtil.Format(nameTmp, m_player.mName, m_player.mPlayingYear);
		}
	}

	// 詳細情報セット.
	public override void SetPlayerParams(Player _player)
	{
		// プレイヤーが変わっているかもしれないので更新.
		base.SetPlayerParams(_player);
			
		// レベル.
		setLvText(_player);
		
		setTotal(_player);

        // 上昇した能力値
        setAwake(_player);

		// 割り振りポイント
		setAllocateBadge(_player);

		// 保留中表示.
		updateFrontText();

		// The selection frame starts hidden for each newly assigned player. updateIndexText with
		// _disp true or setPanelActive(true) turn it on again.
		if (e_SelectFrame != null) {
			e_SelectFrame.SetActive(false);
		}
	}

	// レベル.
	protected virtual void setLvText(Player _player)
	{
		if (eLv == null) {
			return;
		}		

		string nameTmp		= TextDataManager.Change("MSG_PLAYERLIST_T_PLAYER_INFO_02_NUM");
		eLv.text = TextDataManager.Change("MSG_PLAYERLIST_T_PLAYER_INFO_02") + A.CommonUtil.Format(nameTmp, _player.mCurrentLevel.ToString());
	}

	// トータル値表示.
	protected void setTotal(Player _player)
	{
		string total = string.Empty;
		if (eTotal != null)
		{
			// Field players show PlayerPower and goalkeepers show Total. Any other Player type
			// leaves total empty, so eTotal keeps its previous text.
			FieldPlayer fPlayer = _player as FieldPlayer;
			if (fPlayer != null)
			{
				total = fPlayer.PlayerPower.ToString();
			}
			else
			{
				GoalKeeper gPlayer = _player as GoalKeeper;
				if (gPlayer != null)
				{
					total = gPlayer.Total.ToString();
				}
			}

			// トータルありなら表示.
			if (total.Length > 0)
			{
				string nameFoward = TextDataManager.Change("MSG_PLAYERLIST_T_PLAYER_INFO_06");
				eTotal.text = A.CommonUtil.Format(nameFoward, total);
			}
		}
	}

    protected virtual void setAwake(Player _player)
    {
        if (eAwake != null)
        {
			string nameFoward = TextDataManager.Change("MSG_PLAYERLIST_T_PLAYER_INFO_AWAKE");
			eAwake.text = A.CommonUtil.Format(nameFoward, _player.mAwakeLevel.ToString());
			// The text is written even at awake level 0, but the label is only shown for a
			// positive level.
			eAwake.gameObject.SetActive(_player.mAwakeLevel > 0);
		}
	}

	// 割り振りバッジ.
	protected void setAllocateBadge(Player _player)
	{
		if(_player != null && eBadge != null)
		{
			var userFootballer = getOwnedFootballerData(_player);
			if(userFootballer != null)
			{
				int badgeValue = userFootballer.ability_bonus_point;
				bool active = (badgeValue > 0) && true;
				// The count is set even when it is zero, but the badge is only shown for a
				// positive ability_bonus_point.
				eBadge.SetCount(badgeValue, A.PointColors.ALLOCATABLE_POINT_COLOR, false);
				eBadge.gameObject.SetActive(active);
			}
		}
	}

	// OwnedFootballerDataを取得.
	protected virtual OwnedFootballerData getOwnedFootballerData(Player _player)
	{
		if (_player == null)
		{
			return null;
		}

		return GameStateManager.mOwnedFootballerData.mValue[_player.m_OwnedFootballerID];
	}

	// updateFrontText.
	protected void updateFrontText()
	{
		// The flag is reset first so a reused panel does not keep an old NG state. When eNgText is
		// null the flag stays false even if a message exists.
		mHasFrontNgText = false;
		if (eFrontParts != null)
		{
			string str = getNgPlayerText();
			if (string.IsNullOrEmpty(str))
			{
				eFrontParts.SetActive(false);
			}
			else
			{
				if (eNgText != null)
				{
					mHasFrontNgText = true;
					eFrontParts.SetActive(true);
					eNgText.gameObject.SetActive(true);
					eNgText.text = str;
				}
			}
		}
	}

	// 選択不可な選手のテキストを取得.
	protected string getNgPlayerText()
	{
		string ret = string.Empty;

		if (m_player == null)
		{
			return ret;
		}

		// The checks run in a fixed priority and only the first match is returned: starting
		// member, trading, studying abroad, not sellable, protected.
		List<int> jobList = TeamManager.CheckStartingMemberPlayer(m_player);

		if (jobList != null)
		{
			// スタメン選出中(再トレード中等).
			ret = TextDataManager.Change("MSG_PLAYERLIST_D_INFO_01");
		}
		else if (m_isTradingIgnore == false && TeamManager.IsTrading(m_player, false))
		{
			// 交渉中.
			ret = TextDataManager.Change("MSG_PLAYERLIST_D_INFO_02");
		}
		else if (m_isStudyingAbroadIgnore == false && TeamManager.IsStudyingAbroad(m_player))
		{
			// 留学.
			ret = TextDataManager.Change("MSG_PLAYERLIST_D_INFO_03");
		}
		else if (m_isCanSellIgnore == false && !TeamManager.IsCanSell(m_player))
		{
			// 放出不可.
			ret = TextDataManager.Change("MSG_PLAYERLIST_D_INFO_04");
		}
		else if (m_isProtectIgnore == false && TeamManager.IsProtect(m_player))
		{
			// プロテクト.
			ret = TextDataManager.Change("MSG_PLAYERLIST_D_INFO_05");
		}

		// As a side effect, every call refreshes mIsDisabled, so callers that only want the text
		// still change the disabled state.
		if (string.IsNullOrEmpty(ret) == false)
		{
			mIsDisabled = true;
		}
		else
		{
			mIsDisabled = false;
		}

		return ret;
	}

	// 番号のテキスト更新.
	public void updateIndexText(bool _disp, string text)
	{
		if (eFrontParts != null && eSelectText != null)
		{
			// テキストが入っているならそちらを優先.
			if (mHasFrontNgText || mIsDisabled)
			{
				if (string.IsNullOrEmpty(text))
				{
					eSelectText.gameObject.SetActive(false);
					eSelectText.text = string.Empty;
				}
				
				return;
			}

			eFrontParts.SetActive(_disp);

			// Showing the index hides the NG and release texts, so only the selection text and
			// frame appear on the front parts.
			if (_disp)
			{
				// どっちか片方だけ表示.
				eNgText.gameObject.SetActive(false);
				if (this.eReleaseText != null)
					this.eReleaseText.gameObject.SetActive(false);

				eSelectText.gameObject.SetActive(true);
				e_SelectFrame.gameObject.SetActive(true);
			}

			eSelectText.text = text;
		}
	}

	// アクティブにセット.
	public void setPanelActive(bool active)
	{
		// NG文言判定を見直し.
		if (mHasFrontNgText || !string.IsNullOrEmpty(getNgPlayerText()))
		{
			// The getNgPlayerText call above runs only when mHasFrontNgText is false, so only then
			// is mIsDisabled recomputed before a deactivation forces it true.
			if (!active)
			{
				mIsDisabled = true;
			}
			

			if (eSelectText != null)
			{
				eSelectText.gameObject.SetActive(false);
			}
			return;
		}

		if (eFrontParts == null)
		{
			return;
		}

		// 特殊表示中により何もしない.
		if (eSelectText == null || eSelectText.text.Length > 0)
		{
			return;
		}

		// This point is reached only with no NG state and an empty select text. The front parts
		// are shown when the panel is inactive and hidden when it is active, while the frame and
		// NG text follow the active flag.
		mIsDisabled = !active;

        eFrontParts.SetActive(!active);
        e_SelectFrame.SetActive(active);
		eNgText.gameObject.SetActive(active);

        if (this.eReleaseText != null && !active)
            this.eReleaseText.gameObject.SetActive(active);

        if (!active)
            this.eSelectText.gameObject.SetActive(active);

        if (this.eCancelBtn != null && !active)
            this.eCancelBtn.SetActive(active);
	}

	// 放出可能絞り込みを無視するか.
	public void SetSellIgnore(bool _canSellIgnore)
	{
		// The new value takes effect at the next getNgPlayerText call, such as from
		// SetPlayerParams or setPanelActive. It does not refresh the panel by itself.
		m_isCanSellIgnore = _canSellIgnore;
	}

	// プロテクト絞り込みを無視するか.
	public void SetProtectIgnore(bool _isProtectIgnore)
	{
		m_isProtectIgnore = _isProtectIgnore;
	}
}
