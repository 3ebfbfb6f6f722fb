/*
 * Footer sub-menu for game panels that decides, per panel, whether a notice badge shows and
 * whether the panel is locked. Flags, lock objects, buttons, filters and tap-here markers are
 * parallel arrays indexed by MenuCommon.SUBMENU_GAME_PANELS values, with the union slot fixed at
 * 4. UpdateBadgeInfo fills the badge flags and UpdateLockInfo sets the lock objects. Both should
 * run before the base Show or ForceShow calls showBadgeNoAnimation and showBadge, which read them.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSubMenu : FooterSubMenu {
	
	#region property
	
	public string e_CareerBadgeKey;
	public string e_CupBadgeRegisterKey;
	public string e_CupBadgeOpenKey;
	public string e_UnionBadgeOpenKey;
	public GameObject[] e_LockObject;
	/// <summary>
	/// Holds one flag per panel; the badge loops index it with the base badge array, so e_Buttons
	/// must not hold more entries than NUM.
	/// </summary>
	bool[] m_badgeDisplayFlags = new bool[(int)MenuCommon.SUBMENU_GAME_PANELS.NUM];
	
	public Button[] e_ButtonCache = new Button[(int)MenuCommon.SUBMENU_GAME_PANELS.NUM];
	public ButtonFilter[] e_ButtonFilters = new ButtonFilter[(int)MenuCommon.SUBMENU_GAME_PANELS.NUM];
	
	public GameObject[] e_TutorialTapHeres = new GameObject[(int)MenuCommon.SUBMENU_GAME_PANELS.NUM];
	
	static int OPEN;

	/// <summary>
	/// ユニオンボタンのインデックス
	/// </summary>
	const int UNION_INDEX = 4;
	
	#endregion
	
	#region init
	/// <summary>
	/// バッジの初期化
	/// </summary>
	protected override void initBadge() {
		base.initBadge();
		
		m_badges[(int)MenuCommon.SUBMENU_GAME_PANELS.CAREER].SetText(TextDataManager.Change(e_CareerBadgeKey));
		// The career and union texts are set once here; the cup text changes with the badge state
		// in updateCupBadge.
		m_badges[UNION_INDEX].SetText(TextDataManager.Change(e_UnionBadgeOpenKey));
	}
	#endregion
	
	#region BadgeInfo
	
	/// <summary>
	/// バッジの情報
	/// </summary>
	public override void UpdateBadgeInfo(){
		//キャリアボタン
		updateCareerBadge();

		//ユニオンボタン
		updateUnionBadge();
		
		//今後他のアイコンを追加する場合はここから増やして下さい
		updateCupBadge();
	}
	
	/// <summary>
	/// キャリアボタンのバッジの様子の更新
	/// </summary>
	private void updateCareerBadge() {
		//データチェック
		if (CareerAreasDataManager.Count == 0) CareerAreasDataManager.Instance.Load();
		if (CareerLeaguesDataManager.Count == 0) CareerLeaguesDataManager.Instance.Load();
		if (CampaignSchedulesDataManager.Count == 0) CampaignSchedulesDataManager.Instance.Load();

        //キャリアのインスタンス取得（これがないと１つめのTOPの時にキャリア選手が表示されない
        CareerDataManager.GetInstance();

		// Stays false while the event area is locked, which hides the career badge regardless of
		// events or campaigns.
		var start_flag = false;

		if (!BelleVoUtility.IsLockedEventArea())
		{
			// The non-short-circuit | evaluates both checks every time.
			start_flag = CareerAreasDataManager.IsCareerAreaEventOpen() | 
                CampaignSchedulesDataManager.IsCareerCampaign();
		}

		//キャリア表示
		m_badgeDisplayFlags[(int)MenuCommon.SUBMENU_GAME_PANELS.CAREER] = start_flag;
	}
	
	/// <summary>
	/// カップのバッジ表示
	/// </summary>
	private void updateCupBadge(){
		// Later checks overwrite earlier ones, so the last flag set wins; for example,
		// is_regulation_cup_open and is_cup_entry_open both at 1 yield the register key.
		var badgeKey = string.Empty;
		if (GameStateManager.mUserBadge.is_challenge_cup_open == 1) {
			badgeKey = e_CupBadgeOpenKey;
		}
		
		//通常カップのエントリー開始
		if (GameStateManager.mUserBadge.is_regulation_cup_entry_open == 1) {
			badgeKey = e_CupBadgeRegisterKey;
		}
		
		//通常カップの本戦開始
		if (GameStateManager.mUserBadge.is_regulation_cup_open == 1) {
			badgeKey = e_CupBadgeOpenKey;
		}
		
		//チャレンジカップのエントリー開始
		if (GameStateManager.mUserBadge.is_cup_entry_open == 1) {
			badgeKey = e_CupBadgeRegisterKey;
		}
		
		//チャレンジカップの本戦開始
		if (GameStateManager.mUserBadge.is_cup_open == 1) {
			badgeKey = e_CupBadgeOpenKey;
		}
		
		var index = (int)MenuCommon.SUBMENU_GAME_PANELS.CUP;
		// When no flag matches, the key stays empty and the cup badge is hidden; the text changes
		// only when a key is chosen.
		if (string.IsNullOrEmpty(badgeKey)) {
			m_badgeDisplayFlags[index] = false;
		} else {
			m_badgeDisplayFlags[index] = true;
			m_badges[index].SetText(TextDataManager.Change(badgeKey));
		}
	}

	/// <summary>
	/// ユニオンのバッジ表示
	/// </summary>
	private void updateUnionBadge() {
		m_badgeDisplayFlags[UNION_INDEX] = GameStateManager.mUserBadge.is_guild_cup_open == 1;
	}
	#endregion
	#region showBadge
	/// <summary>
	/// Badgeを表示する
	/// </summary>
	protected override void showBadge() {
		for (int i = 0; i < m_badges.Length; i++) {
			var badge = m_badges[i];
			if (!m_badgeDisplayFlags[i]) {
				continue;
			}
			
			// Animated badges appear only on unlocked panels.
			if (e_LockObject[i].activeSelf) {
				continue;
			}
			
			badge.Show();
		}
	}
	
	/// <summary>
	/// Badgeを演出なしで表示する
	/// </summary>
	protected override void showBadgeNoAnimation() {
		for (int i = 0; i < m_badges.Length; i++) {
			var badge = m_badges[i];
			if (!m_badgeDisplayFlags[i]) {
				continue;
			}
			
			// This pass activates badges only where the lock object is active, the reverse of
			// showBadge.
			if (!e_LockObject[i].activeSelf) {
				continue;
			}
			
			badge.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Badgeを非表示にする
	/// </summary>
	protected override void hideBadge() {
		// Hides every badge regardless of its flag.
		foreach (var badge in m_badges) {
			badge.gameObject.SetActive(false);
		}
	}
	
	#endregion

	#region tap
	public void OnClickSubMenu( int index )
	{
		MenuCommon.Instance.OnButtonClickGame(index);
	}
	#endregion
	
	#region Lock Info
	/// <summary>
	/// 情報の更新
	/// </summary>
	public override void UpdateLockInfo(){
		base.UpdateLockInfo();
		
		updateLockInfo();
		updateButtonFilters();
	}

	/// <summary>
	/// ロック情報の更新
	/// </summary>
	void updateLockInfo() {
		//データはこちら
		var data = SaveDataManager.Data;
		
		// Every lock, button and tap-here is reset first, so only the checks below decide the
		// final state.
		foreach (var l in e_LockObject) {
			l.SetActive(false);
		}
		
		foreach(var button in e_ButtonCache) {
			button.enabled = true;
		}
		
		//チュートリアルタップヒア
		foreach(var t in e_TutorialTapHeres) {
			if (t != null) {
				t.SetActive(false);
			}
		}

		//カップ
		e_LockObject[(int)MenuCommon.SUBMENU_GAME_PANELS.CUP].SetActive(BelleVoUtility.IsLockedCup());

		//ユニオン
		e_LockObject[UNION_INDEX].SetActive(BelleVoUtility.IsLockedUnion());
		
		//アリーナ
		e_LockObject[(int)MenuCommon.SUBMENU_GAME_PANELS.ARENA].SetActive(BelleVoUtility.IsLockedArena());
		
		var is_tutorial_tap = false;
		
		var tutorial_status = GameStateManager.mUserData.mValue.v260_tutorial_status;
		// During the gacha tutorial step, the tap-here in slot 0 is shown.
		if (tutorial_status == TutorialsDataManager.GetIdFromName(TutorialData.Define.V260_TUTORIAL_STATUS_PLAY_GACHA)) {
			//ガチャ
			var tap_here = e_TutorialTapHeres[0];
			if (tap_here != null) {
				tap_here.SetActive(true);
				is_tutorial_tap = true;
			}
		}
		
		if (is_tutorial_tap) {
			// While a tap-here is shown, only panels whose tap-here is active stay tappable;
			// panels without one are disabled.
			for (var i = 0; i < (int)MenuCommon.SUBMENU_GAME_PANELS.NUM; ++i) {
				if (e_TutorialTapHeres[i] == null) {
					e_ButtonCache[i].enabled = false;
				}else{
					e_ButtonCache[i].enabled = e_TutorialTapHeres[i].activeSelf;
				}
			}
		}
	}
	
	private void updateButtonFilters()
	{
		for(var i = 0; i < (int)MenuCommon.SUBMENU_GAME_PANELS.NUM; ++i) {
			// Filters mirror the button enabled state that updateLockInfo sets, so this must run
			// after it.
			e_ButtonFilters[i].enabled = e_ButtonCache[i].enabled;
		}
	}
	#endregion
}
