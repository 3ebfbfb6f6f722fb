/*
 * Fills the stock panel's info for one player. It writes the level line, the total and the
 * allocation badge, and sets the ignore flags. It hides the release text, hides the cancel button
 * when there is NG text, and then refreshes the front text. Owned-footballer data is looked up in
 * the stockyard store.
 */
using UnityEngine;
using UnityEngine.UI;

public class StockPanelInfo : PanelInfo {
	public override void SetPlayerParams(Player _player) {
		base.SetPlayerParams(_player);

		if(eLv != null) {
			string format = TextDataManager.Change("MSG_CLUBHOUSE_T_PLAYER_INFO_02_NUM");
			// The _NUM key is used as a format string that receives the current level, and it is
			// appended to the level prefix text.
			eLv.text = TextDataManager.Change("MSG_CLUBHOUSE_T_PLAYER_INFO_02") + string.Format(format, _player.mCurrentLevel.ToString());
		}

		setTotal(_player);
		setAllocateBadge(_player);

		// Of the four ignore flags, only m_isTradingIgnore is set to false; they are set before
		// updateFrontText runs at the end.
		m_isTradingIgnore = false;
		m_isStudyingAbroadIgnore = true;
		m_isCanSellIgnore = true;
		m_isProtectIgnore = true;

		if(eReleaseText != null) {
			eReleaseText.gameObject.SetActive(false);
		}

		if(eCancelBtn != null) {
			// The cancel button is hidden only when getNgPlayerText is non-empty; otherwise its
			// state is left as it was.
			if(!string.IsNullOrEmpty(getNgPlayerText())) {
				eCancelBtn.SetActive(false);	// 放出ボタン
			}
		}

		updateFrontText();
	}

	/// <summary>
	/// Looks up data by owned ID in StockyardDataManager instead of in the owned-footballer data.
	/// </summary>
	protected override OwnedFootballerData getOwnedFootballerData(Player _player) {
		return StockyardDataManager.mInstance.Get(_player.m_OwnedFootballerID);
	}
}
