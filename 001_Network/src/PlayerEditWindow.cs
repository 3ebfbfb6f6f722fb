/*
 * Drives a window that edits one owned player's display name and uniform number. After
 * InstantiatePlayerEditWindow, Init registers the window with BackButtonManager and chooses the
 * editable or read-only layout from the player's PcFootballerData.other_can_rename flag. It also
 * loads NG words if none are loaded, marks uniform numbers already used by team members, and
 * starts a coroutine that builds one number button per slot. OnClickOk validates the name, asks
 * for confirmation when the chosen number is taken, and then saveUserFootballer sends
 * MessageSaveUserFootballer. callbackMessage applies the reply to the Player and closes the
 * window; each delete path calls Release before Destroy to undo what Init registered.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

using DataBase;
using Network;
using System.Linq;

public class PlayerEditWindow : MonoBehaviour {

	// Prefab
	[SerializeField] public GameObject eNumberListPrefab;

	// プレイヤー名 Text新規
	[SerializeField] public Text eTextNameText;

	// 改名できない場合文言Text新規
	[SerializeField] public Text eCannotChangeText;

	// 改名ルールText新規
	[SerializeField] public Text eTextNameRuleText;

	// 選手名InputField
	[SerializeField] public InputField eInputFieldFootballerName;

	// 年Text
	[SerializeField] public Text eTextYearText;

	// オリジナル選手名Text
	[SerializeField] public Text eTextDefaultFootballerName;

	// 選手名初期化ボタンButton
	[SerializeField] public Button eButtonResetFootballerName;

	// 背番号入力InputFiled
	[SerializeField] public InputField eInputFieldUniformNumber;

	/// <summary>
	/// Resources path cloned by InstantiatePlayerEditWindow; the prefab must carry a
	/// PlayerEditWindow component or the factory returns null.
	/// </summary>
	private static readonly string PlayerEditWindowPrefabName = "Scene/Formation/Window/PlayerEditWindowNew";
	/// <summary>
	/// Resources path of the number button that createUniformNumberObject clones once for each
	/// entry of m_uniformNumberList.
	/// </summary>
	private static readonly string NumberPrefabName = "Scene/Formation/Window/Number";

	/// <summary>
	/// Player being edited, set by Init; every handler reads it, so they all assume Init has
	/// already run.
	/// </summary>
	private Player m_player = null;
	/// <summary>
	/// Profile window that Release reactivates and notifies; when it is null, Release skips that
	/// step.
	/// </summary>
	private ProfileWindow m_profileWindow = null;
	/// <summary>
	/// Index n is true when uniform number n+1 is already worn by a team member; sized to
	/// UNIFORM_NUMBER_MAX by setUniformNumberListInit.
	/// </summary>
	private List<bool> m_uniformNumberList = new List<bool>();

	///<summary>
	/// インスタンス化
	///</summary>
	public static PlayerEditWindow InstantiatePlayerEditWindow()
	{
		// Each call loads and clones the prefab again, so two calls produce two independent
		// windows.
		GameObject obj = Instantiate (Resources.Load(PlayerEditWindowPrefabName)) as GameObject;
		PlayerEditWindow comp = obj.GetComponent<PlayerEditWindow>();
		return comp;
	}
		
	///<summary>
	/// インスタンスの破棄(クラスメソッド版)
	///</summary>
	public static void DeletePlayerEditWindow()
	{
		// FindObjectsOfTypeAll also returns inactive objects, so hidden windows are released and
		// destroyed too.
		Object[] comps = Resources.FindObjectsOfTypeAll(typeof(PlayerEditWindow)) as Object[];
		if (comps != null)
		{
			for (int i = 0; i < comps.Length; i++)
			{
				PlayerEditWindow comp = comps[i] as PlayerEditWindow;
				if (comp != null)
				{
					comp.Release();
					Destroy(comp.gameObject);
				}
			}
		}
	}

	// インスタンスの破棄(メソッド版)
	public static void DeletePlayerEditWindow(PlayerEditWindow obj)
	{
		// Release runs first because Destroy only takes effect at the end of the frame, and the
		// back-button entry and profile window should be restored right away.
		obj.Release();
		Destroy(obj.gameObject);
	}

	public void Release()
	{
		// Removes the entry that Init added with AddList.
		BackButtonManager.Instance.DeleteList (this.gameObject);
		if (m_profileWindow != null)
		{
			m_profileWindow.gameObject.SetActive (true);
			m_profileWindow.EndPlayerEdit();
		}
		// Resets NG word data only when something is loaded; Init loads it only when Count is
		// zero, so the two calls pair up.
		if (NgWordDataManager.Count != 0) {
			NgWordDataManager.Instance.Reset ();
		}
		if (eInputFieldFootballerName != null) {
			// Detaches the validator that Init installed on the name field.
			eInputFieldFootballerName.onValidateInput = null;
		}
	}

	// 初期化
	public void Init(Player _player, ProfileWindow _profileWindow)
	{
		BackButtonManager.Instance.AddList (this.gameObject, false);
		m_player = _player;
		m_profileWindow = _profileWindow;

		// 監督選手名可変チェック
		PcFootballerData pcFootballerData = PcFootballerDataManager.Get (m_player.m_PcFootballerID);
		// A value of 0 selects the read-only layout: it shows the formatted fixed name and the
		// cannot-change text and hides every name-editing control.
		if (pcFootballerData.other_can_rename == 0) {
			if (eTextNameText != null) {
				eTextNameText.gameObject.SetActive (true);
				eTextNameText.text = TextDataManager.Change ("MSG_COMMON_T_PLAYERNAME").FormatWith (m_player.mName, m_player.mPlayingYear);
			}
			if (eCannotChangeText != null) {
				eCannotChangeText.gameObject.SetActive (true);
			}
			if (eTextNameRuleText != null) {
				eTextNameRuleText.gameObject.SetActive (false);
			}
			if (eInputFieldFootballerName != null) {
				eInputFieldFootballerName.gameObject.SetActive (false);
			}
			if (eTextYearText != null) {
				eTextYearText.gameObject.SetActive (false);
			}
			if (eTextDefaultFootballerName != null) {
				eTextDefaultFootballerName.gameObject.SetActive (false);
			}
			if (eButtonResetFootballerName != null) {
				eButtonResetFootballerName.gameObject.SetActive (false);
			}
		} else {
			if (eTextNameText != null) {
				eTextNameText.gameObject.SetActive (false);
			}
			if (eCannotChangeText != null) {
				eCannotChangeText.gameObject.SetActive (false);
			}
			if (eTextNameRuleText != null) {
				eTextNameRuleText.gameObject.SetActive (true);
				eTextNameRuleText.text = TextDataManager.Change ("MSG_PLAYEREDIT_T_PLAYERNAME_LENGTH");
			}
			if (eInputFieldFootballerName != null) {
				eInputFieldFootballerName.gameObject.SetActive (true);
				// Prefills the field with the player's custom name, falling back to the original
				// name when none is set.
				if (m_player.mUserFootballerName != null) {
					eInputFieldFootballerName.text = m_player.mUserFootballerName;
				} else {
					eInputFieldFootballerName.text = m_player.mName;
				}
				// LanguageDataManager.Trim4ByteValidateInput now filters each typed character
				// until Release clears it.
				eInputFieldFootballerName.onValidateInput = LanguageDataManager.Trim4ByteValidateInput;
			}
			if (eTextYearText != null) {
				eTextYearText.text = m_player.mPlayingYear;
			}
			if (eTextDefaultFootballerName != null) {
				eTextDefaultFootballerName.text = TextDataManager.Change ("MSG_PLAYEREDIT_T_PLAYERNAME_ORIGINAL").FormatWith (m_player.mName, m_player.mPlayingYear);
			}
			if (eButtonResetFootballerName != null) {
				eButtonResetFootballerName.gameObject.SetActive (true);
			}
		}

		// Loads the NG word list once, so that both name checks in this window have data.
		if (NgWordDataManager.Count == 0) {
			NgWordDataManager.Instance.Load (-1);
		}

		// 背番号の表示
		setUniformNumberListInit ();
		if (eInputFieldUniformNumber != null) {
			// プレイヤーが背番号の指定をしている場合は入力してやる
			int uniform_nambar = m_player.mOtherUniformNumber;
			// A stored number below UNIFORM_NUMBER_MIN, such as the -1 that saveUserFootballer
			// sends for no number, leaves the field empty.
			if (uniform_nambar >= PlayerAvatar.AvatarDefine.UNIFORM_NUMBER_MIN) {
				eInputFieldUniformNumber.text = uniform_nambar.ToString ();
			}
		}

		StartCoroutine(createUniformNumberObject());
	}
		
	protected virtual void OnDestory()
	{
		Release();
	}

	private void Update()
	{
		DialogManager dialogMana = DialogManager.mInstance;

		// The back input closes this window through OnClickClose only while no dialog is shown.
		if (!dialogMana.IsExistDialogAll)
		{
			BackButtonManager.Instance.BackButtonProc (this.gameObject, OnClickClose);
		}
	}

	/*
	 * 背番号リストの初期化、今もってるプレイヤーが背番号を利用しているかどうか
	 * 
	 */
	private void setUniformNumberListInit ()
	{
		List<long> members = new List<long> ();

		TeamData teamData = TeamManager.mInstance.mEditTeam.m_CurrentTeamData;
		// Starts with every slot false; only numbers found on team members below are set to true.
		for (var i = 0; i < PlayerAvatar.AvatarDefine.UNIFORM_NUMBER_MAX; ++i) {
			m_uniformNumberList.Add (false);
		}
		members.Clear ();
		// Collects the goalkeeper, ten field players, the substitutes up to the first empty slot,
		// and every reserve.
		members.Add (teamData.goalKeeper);
		for (var i = 0; i < 10; ++i) {
			members.Add (teamData.fieldPlayers [i]);
		}
		for (var i = 0; i < 7; ++i) {
			// A substitute ID of 0 ends the scan, so subs after an empty slot are not counted.
			if (teamData.subPlayers [i] == 0) {
				break;
			}
			members.Add (teamData.subPlayers [i]);
		}
		for (var i = 0; i < teamData.reserves.Length; ++i) {
			members.Add (teamData.reserves [i]);
		}
		// Members without owned data keep -1, and a number of 0 or less marks nothing; for
		// example, a member wearing 10 sets index 9.
		for (var i = 0; i < members.Count; ++i) {
			int uniformNumber = -1;
			if (GameStateManager.mOwnedFootballerData.mValue.ContainsKey (members [i])) {
				uniformNumber = GameStateManager.mOwnedFootballerData.mValue [members [i]].other_uniform_number;
			}
			if (uniformNumber - 1 >= 0) {
				m_uniformNumberList [uniformNumber - 1] = true;
			}
		}
	}

	/*
	 * 背番号のオブジェクトを作成
	 * 
	 */
	IEnumerator createUniformNumberObject ()
	{
		GameObject loadedPrefab = Resources.Load (NumberPrefabName) as GameObject;
		for (int i = 0; i < m_uniformNumberList.Count; ++i) {
			GameObject obj = (GameObject)Instantiate (loadedPrefab);
			// Passing false keeps the prefab's local layout under the container; position and
			// scale are then reset explicitly.
			obj.transform.SetParent (eNumberListPrefab.transform, false);
			obj.transform.localPosition = new Vector3 (0, 0, 0);
			obj.transform.localScale = new Vector3 (1, 1, 1);
			// Button i shows number i+1 and whether that number is already taken.
			obj.GetComponent<PlayerEditUniformNumber> ().Init (i + 1, m_uniformNumberList [i]);
		}
		yield return true;
	}
		
	public void OnClickClose()
	{
		Sound.PlayCancelSE();
		DeletePlayerEditWindow(this);
	}

	// 選手名リセットボタン
	public void OnClickResetFootballerName()
	{
		Sound.PlayDecideSE();
		// Choosing Yes (result 1) only puts the original name back in the field; nothing is saved
		// until OnClickOk.
		string text = TextDataManager.Change ("MSG_PLAYEREDIT_D_PLAYERNAME_RESET_CHECK").FormatWith (m_player.mName, m_player.mPlayingYear);
		DialogManager.mInstance.CallAppliDialogBase(text, BaseDialog.ButtonType.YesNoClose,
			delegate(Dialog dialog, int result)
			{
				if (result == 1)
				{
					eInputFieldFootballerName.text = m_player.mName;

				}
			}
		);
	}

	public void OnClickResetUniformNumber()
	{
		Sound.PlayDecideSE();
		// An empty field makes saveUserFootballer send -1.
		eInputFieldUniformNumber.text = string.Empty;
	}

	public void EndInputFieldUniformNumber()
	{
		// Normalizes the entered number: a lone "-" is cleared, values below the minimum or above
		// the maximum are clamped, and a value such as "007" becomes "7".
		if (!string.IsNullOrEmpty (eInputFieldUniformNumber.text)) {
			if (eInputFieldUniformNumber.text == "-") {
				eInputFieldUniformNumber.text = string.Empty;
			} else if (int.Parse (eInputFieldUniformNumber.text) < PlayerAvatar.AvatarDefine.UNIFORM_NUMBER_MIN) {
				eInputFieldUniformNumber.text = PlayerAvatar.AvatarDefine.UNIFORM_NUMBER_MIN.ToString();
			} else if (int.Parse (eInputFieldUniformNumber.text) > PlayerAvatar.AvatarDefine.UNIFORM_NUMBER_MAX) {
				eInputFieldUniformNumber.text = PlayerAvatar.AvatarDefine.UNIFORM_NUMBER_MAX.ToString ();
			} else {
				eInputFieldUniformNumber.text = int.Parse (eInputFieldUniformNumber.text).ToString ();
			}
		}
	}

	public void InputFieldFootballerNameOnEndEdit(string name)
	{
		// The passed name is ignored; the field's text is converted and checked instead.
		PcFootballerData pcFootballerData = PcFootballerDataManager.Get (m_player.m_PcFootballerID);
		if (pcFootballerData != null) {
			if (pcFootballerData.other_can_rename == 0) {
				// 改名不可能なので戻る
				return;
			}

			name = GameCommonManager.ConvertFootballerNameString (eInputFieldFootballerName.text);

			// NGワードIDチェック
			if (!NgWordDataManager.IsValid (name.Replace ("\r", string.Empty).Replace ("\n", string.Empty))) {
				string msg = TextDataManager.Change ("MSG_COMMON_NGWORD").FormatWith ();
				DialogManager.mInstance.CallAppliDialogBase (msg, BaseDialog.ButtonType.Ok,
					delegate(Dialog dialog, int result) {
					});
				return;
			}

			// NGワード簡易チェック
			if (!GameCommonManager.IsStringWordCheck (name)) {
				string msg = TextDataManager.Change ("MSG_COMMON_D_NGWORD_02").FormatWith ();
				DialogManager.mInstance.CallAppliDialogBase (msg, BaseDialog.ButtonType.Ok,
					delegate(Dialog dialog, int result) {
					});
				return;
			}

			eInputFieldFootballerName.text = name;
		}
	}

	// 作成ボタン
	public void OnClickOk()
	{
		Sound.PlayDecideSE();
		// 選手名変更可否をPcFootballerDataの other_can_rename
		PcFootballerData pcFootballerData = PcFootballerDataManager.Get (m_player.m_PcFootballerID);
		if (pcFootballerData != null) {
			if (pcFootballerData.other_can_rename == 0) {
				// 改名不可能なので保存に進めてOK
				// 背番号の保存を開始する
				if (!string.IsNullOrEmpty (eInputFieldUniformNumber.text) && m_player.mOtherUniformNumber != int.Parse (eInputFieldUniformNumber.text) && m_uniformNumberList [int.Parse (eInputFieldUniformNumber.text) - 1]) {
					DialogManager.mInstance.CallAppliDialogBase (TextDataManager.Change ("MSG_PLAYEREDIT_D_OVERLAP"), BaseDialog.ButtonType.YesNoClose,
						delegate(Dialog dialog, int result) {
							if (result == 1){
								// 保存を開始する
								saveUserFootballer();
							}
						}
					);
				} else {
					saveUserFootballer();
				}
				return;
			}

			// Repeats the end-edit validation, so OK still rejects a bad name even if end-edit
			// never ran.
			string name = GameCommonManager.ConvertFootballerNameString (eInputFieldFootballerName.text);

			// NGワードIDチェック
			if (!NgWordDataManager.IsValid (name.Replace ("\r", string.Empty).Replace ("\n", string.Empty))) {
				string msg = TextDataManager.Change ("MSG_COMMON_NGWORD").FormatWith ();
				DialogManager.mInstance.CallAppliDialogBase (msg, BaseDialog.ButtonType.Ok,
					delegate(Dialog dialog, int result) {
					});
				return;
			}

			// NGワード簡易チェック
			if (!GameCommonManager.IsStringWordCheck (name)) {
				string msg = TextDataManager.Change ("MSG_COMMON_D_NGWORD_02").FormatWith ();
				DialogManager.mInstance.CallAppliDialogBase (msg, BaseDialog.ButtonType.Ok,
					delegate(Dialog dialog, int result) {
					});
				return;
			}

			// When pcFootballerData is null, the name checks are skipped and saving continues
			// below with the same number-overlap rule.
			eInputFieldFootballerName.text = name;
		}

		// 背番号の保存を開始する
		if (!string.IsNullOrEmpty (eInputFieldUniformNumber.text) && m_player.mOtherUniformNumber != int.Parse (eInputFieldUniformNumber.text) && m_uniformNumberList [int.Parse (eInputFieldUniformNumber.text) - 1]) {
			DialogManager.mInstance.CallAppliDialogBase (TextDataManager.Change ("MSG_PLAYEREDIT_D_OVERLAP"), BaseDialog.ButtonType.YesNoClose,
				delegate(Dialog dialog, int result) {
					if (result == 1){
						// 保存を開始する
						saveUserFootballer();
					}
				}
			);
		} else {
			saveUserFootballer();
		}
	}

	private void saveUserFootballer()
	{
		string name = null;
		PcFootballerData pcFootballerData = PcFootballerDataManager.Get (m_player.m_PcFootballerID);
		// The name sent is null when renaming is not allowed, an empty string when the field
		// equals the original name, and otherwise the field text.
		if (pcFootballerData.other_can_rename == 0) {
			name = null;
		} else if (m_player.mName == eInputFieldFootballerName.text) {
			name = string.Empty;
		} else {
			name = eInputFieldFootballerName.text;
		}
		// -1 is sent when the number field is empty.
		int? uniformNumber = -1;
		if (!string.IsNullOrEmpty (eInputFieldUniformNumber.text)) {
			uniformNumber = int.Parse (eInputFieldUniformNumber.text);
		}
		// 保存を開始する
		new MessageSaveUserFootballer (callbackMessage, m_player.m_OwnedFootballerID, name, uniformNumber, null).Send ();
	}

	/// <summary>
	/// 通信Callback
	/// </summary>
	private bool callbackMessage(Message message)
	{
		bool isSuccess = false;

		// Only SAVE_USERFOOTBALLER is handled; any other api or a failed reply returns false and
		// leaves the window open.
		switch (message.api) {

			case MessageType.SAVE_USERFOOTBALLER:
				if (message.Success) {
					var msg = (message as MessageSaveUserFootballer);
					// OwnedFootballerDataの再登録
					GameStateManager.OwnedFootballerDataReSetup(msg.mUserFootballers.ToDictionary (data => data.id, data => data));

					// プレイヤーの名前を上書き
					// プレイヤーの背番号を上書き
					// 背番号が設定されていたら反映させる
					// 再度トレーニング掲示板とフォーメーションのところの背番号を更新する
					Team team = TeamManager.GetInstance ().mPlayerTeam;
					// Mirrors the name rule in saveUserFootballer: a field equal to the original
					// name clears the custom name, and an empty field leaves it unchanged.
					if (!string.IsNullOrEmpty (eInputFieldFootballerName.text) && m_player.mName != eInputFieldFootballerName.text) {
						m_player.mUserFootballerName = eInputFieldFootballerName.text;
					} else if (m_player.mName == eInputFieldFootballerName.text) {
						m_player.mUserFootballerName = null;
					}

					{
						// Uses the same -1-for-empty rule as saveUserFootballer, so the local
						// value matches what was sent.
						int uniformNumber = -1;
						if (!string.IsNullOrEmpty (eInputFieldUniformNumber.text)) {
							uniformNumber = int.Parse (eInputFieldUniformNumber.text);
						}
						m_player.mOtherUniformNumber = uniformNumber;
					}

					// Refreshes field and substitute uniform numbers only when a player team
					// exists.
					if (team != null) {
						StartCoroutine (team.UpdateFieldAndSubUniformNumber ());
					}
					DeletePlayerEditWindow(this);

					isSuccess = true;
				}
				break;
		}

		return isSuccess;
	}
}
