/*
 * Controls one study abroad slot card, showing its player, lock state and remaining time.
 * SlotSetup sets Lock when the user level is below the slot's unlock constant, and NoSelect
 * otherwise. PlayerDataInit loads a player and an end time and sets Selected, or Result if that
 * time has already passed. PlayerDataReset returns the slot to NoSelect. ChangeDispType maps the
 * status onto which titles, texts, buttons and timer are visible, and Update recounts remaining
 * seconds from the end time each frame, switching to Result when they run out. Click handlers set
 * flags that GetSettingButton and GetResultButton report once and clear, so the owning code polls
 * them.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using A;

public class StudyAbroadPlayerData : TrainingPlayerDetail
{
	/// <summary>
	/// Passed to GetUnlockLevel. The default -1, or any value outside 0 to 2, gives unlock level 0.
	/// </summary>
	public	int		e_SlotNo = -1;	//0～ 3封入時用のスロットNo.
	/// <summary>
	/// Remaining seconds. A positive value drives the countdown in Update, and zero with a player
	/// present means the result is waiting.
	/// </summary>
	public	float	e_AbroadTimeSec;
	//留学系
	public	Text	e_CourseText;		//留学先
	public	Text	e_ReturnText;		//選手復帰まで
	public	Text	e_AvailableText;
	public	Text	e_SettingButtonText;
	public	Text	e_ResultButtonText;
	
	public	LockButton	e_SettingButton;
	public	GameObject	e_ReturnButton;
	public	GameObject	e_TimeCounter;
	public	GameObject	e_TitleBlue;
	public	GameObject	e_TitleBlack;
	public	GameObject	e_PlayerDisable;
	private StudyAbroadScene.AbroadType m_abroadType = StudyAbroadScene.AbroadType.INVALID;

	public StudyAbroadScene.AbroadType AbroadType
	{
		get { return m_abroadType; }
	}
	/// <summary>
	/// Drives ChangeDispType and is changed only by SlotSetup, PlayerDataInit, PlayerDataReset and
	/// Update.
	/// </summary>
	private Status		e_Status;
	/// <summary>
	/// Compared against GameStateManager's local time in CalcAbroadTime.
	/// </summary>
	DateTime			e_EndTime;
	/// <summary>
	/// These two one-shot click flags are set by the click handlers and cleared by the getters,
	/// OnEnable and SetDisable.
	/// </summary>
	bool m_is_setting;
	bool m_is_result;
	/// <summary>
	/// One key per slot, for slots 0 to 2, indexed by slot number.
	/// </summary>
	private static readonly string[] m_unlockLevelKey = {
		"ABROAD_RELEASE_LEVEL_SLOT_1",
		"ABROAD_RELEASE_LEVEL_SLOT_2",
		"ABROAD_RELEASE_LEVEL_SLOT_3"
	};


	public override void Awake() {
		base.Awake();
		
		string str = string.Empty;
		//設定ボタン
		if (e_SettingButtonText != null) {
			str = "MSG_STUDYABROAD_B_SETTING";
			str = TextDataManager.Change (str);
			e_SettingButtonText.text = str;
		}
		
		//結果ボタン
		if (e_ResultButtonText != null) {
			str = "MSG_STUDYABROAD_B_RESULT";
			str = TextDataManager.Change (str);
			e_ResultButtonText.text = str;
		}


		//帰還まで
		if (e_ReturnText != null) {
			str = "MSG_STUDYABROAD_T_COMEBACK";
			str = TextDataManager.Change (str);
			e_ReturnText.text = str;
		}
		if (e_AvailableText != null) {
			str = "MSG_STUDYABROAD_T_BEABLE";
			str = TextDataManager.Change (str);
			e_AvailableText.text = str;
		}
		
		
	}

	public override void OnEnable() {
		base.OnEnable();
		
		// Cleared on enable so that a click from an earlier activation is not reported later.
		m_is_setting = false;
		m_is_result = false;
		
		// Sets the render motion and camera type the base class uses for the player model.
		m_renderMotion = "StatusStandB";
		m_renderCameraType = RenderPlayer.CameraType.ABROAD;
	}

	public override void SetDisable() {
		base.SetDisable();
		
		m_is_setting = false;
		m_is_result = false;
	}
	
	protected override void SetName() {
		if( eNameText == null )
			return;

		string str = TextDataManager.Change ("MSG_COMMON_T_PLAYERNAME");

		//名前と年齢		
		if (m_player.mUserFootballerName != null ) {
			// Uses the user-set footballer name when it is not null, and otherwise the player's
			// name, both formatted with mPlayingYear.
			eNameText.text = A.CommonUtil.Format (str, m_player.mUserFootballerName, m_player.mPlayingYear);
		} else {
			eNameText.text = A.CommonUtil.Format (str, m_player.mName, m_player.mPlayingYear);
		}
	}
	
	public void ClickSettingButton() {
		// If the global exclusive lock cannot be taken, the click is dropped and no flag is set.
		if (!ButtonExclusiveControl.GetInstance().Lock(ButtonExclusiveControl.Layer.Global) ) {
			return;
		}

		m_is_setting = true;
		Sound.PlayDecideSE();
	}
	
	public void ClickResultButton() {
		if (!ButtonExclusiveControl.GetInstance().Lock(ButtonExclusiveControl.Layer.Global) ) {
			return;
		}

		m_is_result = true;
		Sound.PlayDecideSE();
	}

	public override void SetNoPlayer() {
		base.SetNoPlayer();
		
		if (e_PlayerDisable != null) {
			e_PlayerDisable.SetActive (true);
		}
	}
	
	public override void SetPlayerParams(Player _player) {
		base.SetPlayerParams(_player);
		
		if (e_PlayerDisable != null) {
			e_PlayerDisable.SetActive (false);
		}
	}
	
	public void SlotSetup(int slotno) {
		e_SlotNo = slotno;
		GameObject obj = gameObject;
		// Activates the card before the status is decided.
		obj.SetActive(true);
		
		//適性派遣枠なしとする
		e_Status = Status.NoSelect;

		int unlockLevel = GetUnlockLevel(e_SlotNo);
		
		UserData userdata = GameStateManager.mUserData.mValue;
		// Example: if slot 1's constant is 10 and the user level is 8, the slot shows as Lock.
		if (userdata.level < unlockLevel) {
			e_Status = Status.Lock;
		}

		ChangeDispType();
	}
	
	public bool IsPlayer() {
		// m_PlayerId is zero both after PlayerDataReset and before any player is loaded.
		if (m_PlayerId == 0) {
			return false;
		}
		return true;
	}
	
	public Player GetPlayerParams() {
		return m_playerData;
	}
	
	public bool GetSettingButton() {
		// Reading clears the flag, so each accepted click is reported once.
		bool ret = m_is_setting;
		m_is_setting = false;
		return ret;
	}
	
	public bool GetResultButton() {
		bool ret = m_is_result;
		m_is_result = false;
		return ret;
	}

	private void ChangeDispType() {
		switch (e_Status) {
		// Lock shows the black title and the unlock-level text, with the setting button visible
		// but locked.
		case Status.Lock:
			SetNoPlayer();
			
			e_TitleBlue.SetActive (false);
			e_TitleBlack.SetActive (true);
			
			int level = GetUnlockLevel(e_SlotNo);
			string str = "MSG_STUDYABROAD_T_OPENLEVEL";
			str = A.CommonUtil.Format (TextDataManager.Change (str), level);
			e_CourseText.text = str;
			e_CourseText.gameObject.SetActive (true);
			
			e_ReturnText.gameObject.SetActive (false);
			e_AvailableText.gameObject.SetActive(false);
			e_SettingButton.gameObject.SetActive(true);
			e_ReturnButton.SetActive (false);
			e_TimeCounter.SetActive (false);
			e_SettingButton.mLocked = true;
			
			break;
		// NoSelect shows the blue title and the available text, with the setting button enabled.
		case Status.NoSelect:
			SetNoPlayer();
			
			e_TitleBlue.SetActive (true);
			e_TitleBlack.SetActive (false);
			
			e_CourseText.gameObject.SetActive (false);
			e_ReturnText.gameObject.SetActive (false);
			e_AvailableText.gameObject.SetActive(true);
			e_SettingButton.gameObject.SetActive(true);
			e_ReturnButton.SetActive (false);
			e_TimeCounter.SetActive (false);
			e_SettingButton.mLocked = false;
			
			break;
		// Selected shows the course text and the countdown timer, and hides both buttons.
		case Status.Selected:
			SetPlayerParams(m_playerData);
			
			e_TitleBlue.SetActive (true);
			e_TitleBlack.SetActive (false);
			
			e_CourseText.gameObject.SetActive (true);
			e_ReturnText.gameObject.SetActive (false);
			e_AvailableText.gameObject.SetActive(false);
			e_SettingButton.gameObject.SetActive(false);
			e_ReturnButton.SetActive (false);
			e_TimeCounter.SetActive (true);
			
			break;
		// Result hides the timer and shows the return text and the return button.
		case Status.Result:
			SetPlayerParams(m_playerData);
			
			e_TitleBlue.SetActive (true);
			e_TitleBlack.SetActive (false);
			
			e_CourseText.gameObject.SetActive (false);
			e_ReturnText.gameObject.SetActive (true);
			e_AvailableText.gameObject.SetActive(false);
			e_SettingButton.gameObject.SetActive(false);
			e_ReturnButton.SetActive (true);
			e_TimeCounter.SetActive (false);
			
			break;
		}
	}
	
	public int GetUnlockLevel(int slotno) {
		int ret = 0;
		
		// Slot numbers outside the key table give 0 rather than reading past the array.
		if (slotno >= 0 && slotno < m_unlockLevelKey.Length) {
			ret = GameConstantDataManager.Get(m_unlockLevelKey[slotno]).intValue;
		}
		return ret;
	}

	public void Update() {
		// Example: with the end 100 s away, calcSec is 100 and subtracting a 0.016 s frame gives
		// 99.984. Once the clock reaches the end time, calcSec is 0, the subtraction goes
		// negative, and the card switches to Result.
		if (e_AbroadTimeSec > 0.0f) {
			int calcSec = CalcAbroadTime();
			// Recomputed from the clock each frame, so the shown time tracks real time instead of
			// summing frame deltas.
			e_AbroadTimeSec = calcSec;
			e_AbroadTimeSec-= Time.unscaledDeltaTime;		//点滅がunscaledTime準拠だからこっち
				
			if (e_AbroadTimeSec < 0.0f) {
				//Result状態に遷移
				e_AbroadTimeSec = 0.0f;
				e_Status = Status.Result;
				ChangeDispType();				
			}
			
			//留学時間more
			SetAbroadTimeText();
		} else if (m_PlayerId != 0) {
			//Result状態に遷移
			if (e_Status != Status.Result) {
				e_Status = Status.Result;
				ChangeDispType();
			}
			
		}
	}

	public void PlayerDataReset() {
		m_PlayerId = 0;
		e_AbroadTimeSec = 0.0f;
		e_Status = Status.NoSelect;
		ChangeDispType();
	}
	
	public void PlayerDataInit(Player _player, DateTime endtime, StudyAbroadScene.AbroadType abroadType, string typestr = "") {
		m_playerData = _player;
		m_PlayerId = m_playerData.m_OwnedFootballerID;
		m_abroadType = abroadType;
		
		bool bsetuped = false;
		// Only a positive owned footballer id loads a player. Zero or negative leaves the slot in
		// NoSelect.
		if (m_PlayerId > 0) {
			SetPlayerParams(m_playerData);
			bsetuped = true;
		}
		
		if (bsetuped) {
			e_CourseText.text = typestr;
			
			//終了時間
			e_EndTime = endtime;
			int calcSec = CalcAbroadTime();
			
			e_AbroadTimeSec = calcSec;
			SetAbroadTimeText();
			
			//Selected 状態に遷移
			e_Status = Status.Selected;
			// An end time already past clamps to 0 seconds, so the slot goes straight to Result.
			if (e_AbroadTimeSec == 0.0f) {
				e_Status = Status.Result;
			}
		} else {
			//留学しているプレイヤー無し
			e_Status = Status.NoSelect;
		}
		
		ChangeDispType();
	}

	private int CalcAbroadTime() {
		DateTime now = GameStateManager.GetTimeZoneTypeTime(0);	//ローカルタイムにする
		TimeSpan ts = e_EndTime - now;
		// The cast truncates, so 59.9 s gives 59. Negative results are clamped to 0.
		int sec = (int)ts.TotalSeconds;
		
		if (sec < 0) {
			sec = 0;
		}
		
		return sec;
	}

	private void SetAbroadTimeText() {
		// The countdown is written into a child object named "Text2" under e_TimeCounter, which
		// must exist.
		GameObject timecounter = e_TimeCounter.transform.Find("Text2").gameObject;
		Text time = timecounter.GetComponent<Text>();
		// Formats whole seconds using the DETAIL_DAY_2 type.
		string str = RemainingTime.GetString( RemainingTime.RemainingType.DETAIL_DAY_2, (int)e_AbroadTimeSec, null, null, null );
		time.text = str;
	}
	
	public bool IsSlotStatusLock() {
		return (e_Status == Status.Lock);
	}

	private enum Status
	{
		NoSelect,
		Selected,
		Result,
		Lock,
	};
}
