/*
 * Runs the dialog for using a skill-ball item. It has two modes: a scrollable list of owned
 * footballers (or of their skills) to pick from, or one footballer's five skill slots with OK
 * buttons enabled according to which slots the item can fill. Callers fill it through
 * SetParameterOwnedFootballerDataList or SetParameterOwnedFootballerData. A click records the
 * choice and starts the Out animation. Update then moves through In, Normal and Out, and calls
 * Finish with the stored result once Out's animation is done or no AnimationControler exists. The
 * caller reads the choice back with GetSelectId, GetOwnedFootballerData or
 * GetOwnedFootballerSkillList.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DataBase;


public class SkillBallDialog : Dialog
{
	// ダイアログが閉じた時の結果
	public enum Result
	{
		/// <summary>
		/// These values are cast to int and passed to Finish, so their order is the result
		/// contract; Kind is only the initial mResult and no button sets it.
		/// </summary>
		Footballer = 0,
		Skill,
		Close,
		Kind,
	}

	// ダイアログのタイプ
	public enum ButtonType
	{
		/// <summary>
		/// SystemNotSet and Kind leave the close button hidden and ignore the back button, while
		/// FootballerClose, SkillClose and Close show it and let back close the dialog.
		/// </summary>
		SystemNotSet = -1,

		FootballerClose = 0,
		SkillClose,
		Close,
		Kind,
	}

	// 状態
	enum Status
	{
		/// <summary>
		/// None does nothing in Update, In waits for the open animation, Normal routes the back
		/// button, and Out waits for the close animation before calling Finish.
		/// </summary>
		None = 0,
		In,
		Normal,
		Out,
	}

	public enum SkillSlot
	{
		/// <summary>
		/// Slot index shared by the slot panel array, the item-id arrays in
		/// SetParameterOwnedFootballerData and GetOwnedFootballerSkillList, whose array Max (5)
		/// sizes.
		/// </summary>
		Logic01 = 0,
		Logic02,
		Logic03,
		Setplay,
		Passive,
		Max,
	}

	/** メッセージ */
	public static int ErrorInvalidArguments;
	public static int ErrorLevelDeficit;
	public static int ErrorInvalidTargetPlayer;
	public static int ErrorInvalidDuplicateTactics;

	// 状態
	Status state;

	// OKボタン
	[SerializeField]
	GameObject eButtonClose;

	// タイトルテキスト;
	[SerializeField]
	Text eTitleText;

	// メッセージテキスト
	[SerializeField]
	Text eMessageInfoText;

	// リストウィンドウ
	[SerializeField]
	GameObject eListWindow;

	// 選手パネルPrefab
	[SerializeField]
	GameObject eItemUseSkillBallPanelPrefab;

	// 加工選手設定用 選手パネルPrefab
	[SerializeField]
	GameObject eItemUseMisaEraserPanelPrefab;

	// 選手パネル
	[SerializeField]
	GameObject eItemUseSkillBallPanel;

	// 加工選手設定用 選手パネル
	[SerializeField]
	GameObject eItemUseMisaEraserPanel;

	// リストウィンドウタイトル
	[SerializeField]
	Text eTextListWindow;

	// スキルボールスキル決定ウィンドウ
	[SerializeField]
	GameObject eUseSkillBall;

	// 選手情報(加工選手設定用)
	[SerializeField]
	ItemUseMisaEraserPanel ePlayerInfo;

	// 選手セットテキスト(加工選手設定用)
	[SerializeField]
	Text ePlayerTextTitle;

	// スキルスロットパネル
	[SerializeField]
	ItemUseSkillBallSkillPanel[] eItemUseSkillBallSkillPanel = new ItemUseSkillBallSkillPanel[3];

	// 一覧スクロールウィンドウ
	[SerializeField]
	GameObject eScrollWindow;

	// 一覧スクロールマスク
	[SerializeField]
	GameObject eScrollMask;

	// ボタンタイプ
	ButtonType mButtonType = ButtonType.SystemNotSet;

	/// <summary>
	/// Fetched lazily from eScrollMask; ResetObject and the AddObject methods dereference it, so
	/// eScrollMask needs a ScrollRect before any list is built.
	/// </summary>
	ScrollRect scrollRect;

	// 選手パネルリスト
	List<GameObject> mPanelList = new List<GameObject>();

	// ダイアログ結果
	int mResult = (int)Result.Kind;

	// 自身の位置
	RectTransform scrollRectTransform;

	// 選択された所有選手データリスト
	OwnedFootballerData[] mFootballerDataList;

	// 選択された所有選手データ（加工選手設定用）
	OwnedFootballerData mFootballerData;

	// GridLayoutGroup
	GridLayoutGroup mGridLayoutGroup = null;

	// In/Outアニメ
	private Animator m_Anim;
	/// <summary>
	/// When present, its m_IsFinish flag gates the In to Normal and Out to Finish steps; Start and
	/// SetResult clear it before triggering an animation so the flag from the previous one isn't
	/// read as done.
	/// </summary>
	private AnimationControler m_AnimCtrl;

	/**	選手設定　選択idx */
	private int		mSelectId	= 0;

	// 事前にメッセージをセットする
	public void SetMessage(string message)
	{
		// Falls back to the child named InfoText when the serialized reference is unassigned, and
		// keeps it for later calls.
		if (eMessageInfoText == null) {
			eMessageInfoText = transform.Find ("InfoText").gameObject.GetComponent<Text> ();
		}
		if (eMessageInfoText != null) {
			eMessageInfoText.text = message;
		}
	}

	// タイトルをセットする
	public void SetTitleText(string title)
	{
		if (eTitleText != null) 
		{
			eTitleText.text = title;
		}
	}

	// 引数設定（所有選手リスト）
	public void SetParameterOwnedFootballerDataList(ButtonType type, OwnedFootballerData[] data, int itemId)
	{
		// パラメータ受け取り
		SetButtonType (type);
		// Kept so OnButtonClickFootballer can find the clicked footballer by id.
		mFootballerDataList = data;

		// リストウィンドウを表示
		eListWindow.SetActive (true);
		if (eUseSkillBall != null) 
		{
			eUseSkillBall.SetActive (false);
		}
		// リストを生成
		ResetObject ();
		// Only the two list types build panels; any other type leaves the list empty.
		switch (type) 
		{
		case ButtonType.FootballerClose:
			foreach (OwnedFootballerData footballer in mFootballerDataList) 
			{
				AddObjectFootballer (footballer);
			}
			break;
		case ButtonType.SkillClose:
			foreach (OwnedFootballerData skill in mFootballerDataList) 
			{
				AddObjectSkill (skill);
			}
			break;
		}

		// スクロールポジションリセット
		if (scrollRect != null) 
		{
			// Jumps back to the top and stops inertia so a rebuilt list doesn't keep the old
			// scroll offset.
			scrollRect.content.anchoredPosition3D = new Vector3(0,0,0);
			scrollRect.velocity = new Vector2(0,0);
			RectTransform rect = scrollRect.content.GetComponent<RectTransform>();
			rect.anchoredPosition3D = new Vector3(0,0,0);
		}

		// リストウィンドウタイトル
		if (eTextListWindow != null) 
		{
			eTextListWindow.text = TextDataManager.Change ("MSG_ITEM_T_PLAYERLIST");
		}
		// コメントを設定する
		string messageInfo = string.Empty;
		messageInfo = TextDataManager.Change ("MSG_COMMON_T_USETARGETPLAYER");
		// The localized template receives the item name as {0}.
		messageInfo = string.Format (messageInfo, GameCommonManager.GetItemName (itemId));
		SetMessage (messageInfo);
	}

	// スキルボール設定用
	public void SetParameterOwnedFootballerData(ButtonType type, OwnedFootballerData data, int itemId)
	{
		// Stored so GetOwnedFootballerData and GetOwnedFootballerSkillList report this footballer.
		mFootballerData = data;
		ePlayerInfo.SetParam (this, mFootballerData);

		// コメントを設定する
		string messageInfo = string.Empty;
		messageInfo = TextDataManager.Change ("MSG_ITEM_T_SKILLBALLGUID2");
		messageInfo = string.Format (messageInfo, GameCommonManager.GetItemName (itemId));
		SetMessage (messageInfo);
		// The four active slots in SkillSlot order, three logic slots then setplay; a failed
		// lookup gives that slot an empty label.
		SkillData[] skillData = new SkillData[4]
		{
			DataBase.ManagerBase<SkillDataManager,SkillData>.Get(data.skill_id1), 
			DataBase.ManagerBase<SkillDataManager,SkillData>.Get(data.skill_id2),
			DataBase.ManagerBase<SkillDataManager,SkillData>.Get(data.skill_id3),
			DataBase.ManagerBase<SkillDataManager,SkillData>.Get(data.setplay_skill_id)
		};
		for (int i = 0;i < skillData.Length;i++)
		{
			// The panel array needs at least five entries: indices 0 to 3 here and
			// SkillSlot.Passive (4) below.
			eItemUseSkillBallSkillPanel[i].SetParam (this,i,skillData[i] == null ? "" : skillData[i].name);
		}

		PassiveSkillData passiveSkillData = DataBase.ManagerBase<PassiveSkillDataManager,PassiveSkillData>.Get(data.passive_skill_id);
		eItemUseSkillBallSkillPanel[(int)SkillSlot.Passive].SetParam( this, (int)SkillSlot.Passive, passiveSkillData == null ? "" : passiveSkillData.name );

		ItemData itemInfo = DataBase.ManagerBase<ItemDataManager,ItemData>.Get (itemId);
		// もしも込めたら
		if( itemInfo.category == ItemCategoryId.SKILL_SPOIT ) 
		{
			// For the SKILL_SPOIT category, a slot's OK button is enabled only when the slot holds
			// a skill and that skill has a non-zero skill-ball item id; a setplay skill with
			// setplay_skill_ball_item_id 0 stays disabled.
			for (int i = 0;i < eItemUseSkillBallSkillPanel.Length;i++)
			{
				eItemUseSkillBallSkillPanel[i].DisableErrorText();
				Button okButton = eItemUseSkillBallSkillPanel[i].eBtnOk.GetComponent<Button> ();
				if (okButton != null) 
				{
					// Indices 0 to 3 check the active skill, and any higher index checks the
					// passive skill.
					okButton.interactable = i < skillData.Length ? !( skillData[i] == null ) : !( passiveSkillData == null );
					if (okButton.interactable) 
					{
						int[] itemIds = new int[] {
							data.skill_ball_item_id1,
							data.skill_ball_item_id2,
							data.skill_ball_item_id3,
							data.setplay_skill_ball_item_id,
							data.passive_skill_ball_item_id
						};
						okButton.interactable = itemIds [i] != 0;
					}
				}
			}
		} else
		{
			int overrideIndex = 0;
			// A negative result disables every slot, 0 enables the three logic slots only, and n
			// above 0 enables only slot n-1; for example 4 enables index 3 (Setplay) alone.
			int useableSlot = CheckUseableSkillBall (data, itemId, out overrideIndex);
			for (int i = 0;i < eItemUseSkillBallSkillPanel.Length;i++)
			{
				eItemUseSkillBallSkillPanel[i].DisableErrorText();
				Button okButton = eItemUseSkillBallSkillPanel[i].eBtnOk.GetComponent<Button> ();
				if (useableSlot < 0) {
					okButton.interactable = false;
				} else if (useableSlot == 0 && 0 <= i && i < (int)SkillSlot.Setplay) {
					okButton.interactable = true;
				} else {
					okButton.interactable = (useableSlot - 1 == i);
				}
			}
			// 現在装着されているスキルが入手済みの物より低い場合はエラーメッセージ
			if (useableSlot == -4) {
				// -4 gets a tactics-specific message and any other negative result gets the
				// generic level message, both replacing the guidance text set above.
				eMessageInfoText.text = TextDataManager.Change ("MSG_ERROR_LEVEL_DEFICTIT_SKILLBALL_TACTICS");
			} else if( useableSlot < 0 ) {
				eMessageInfoText.text = TextDataManager.Change ("MSG_ERROR_LEVEL_DEFICTIT_SKILLBALL");
			}
		}

		for (int i = 0; i < eItemUseSkillBallSkillPanel.Length; i++)
		{
			int[] skillItemIds = new int[5]{ data.skill_ball_item_id1, data.skill_ball_item_id2, data.skill_ball_item_id3, data.setplay_skill_ball_item_id, data.passive_skill_ball_item_id };
			// A non-zero skill-ball item id marks a slot filled by a skill ball, and its name is
			// drawn with an outline.
			bool isOwn = skillItemIds [i] != 0;
			eItemUseSkillBallSkillPanel[i].EnableSkillNameOutline (isOwn);
		}

		// ボタンステート反映
		SetButtonType(type);

		if (eUseSkillBall != null) 
		{
			// Shows the slot window; the list window's active state isn't changed here.
			eUseSkillBall.SetActive (true);
		}

		// 選手設定テキスト
		if (ePlayerTextTitle != null) 
		{
			ePlayerTextTitle.text = TextDataManager.Change("MSG_ITEM_T_PLAYERSET");
		}
		// スキル選択テキスト
		if (eTextListWindow != null)
		{
			eTextListWindow.text = TextDataManager.Change("MSG_ITEM_T_SKILLLISTTITLE");
		}
	}

	// ボタンのタイプをセットする
	public void SetButtonType(ButtonType type)
	{
		mButtonType = type;
		UpdateButtonType();
	}

	// ボタンの表示と表示位置更新
	void UpdateButtonType()
	{
		ButtonType type = mButtonType;

		if (eButtonClose != null)
		{
			// Everything is hidden first, so the switch only turns on what the current type needs.
			GameStateManager.DeactivateChildren(eButtonClose.gameObject , false);
			eButtonClose.gameObject.SetActive(false);
		}

		// タイプ別に読み込むオブジェクトを切り替える
		switch (type)
		{
		case ButtonType.SystemNotSet:
			{
			}
			break;
		case ButtonType.FootballerClose:
		case ButtonType.SkillClose:
		case ButtonType.Close:
			{
				// ボタン表示
				if (eButtonClose != null)
				{
					GameStateManager.DeactivateChildren(GetButton(Result.Close).gameObject, true);
					GetButton(Result.Close).gameObject.SetActive(true);
				}
			}
			break;
		default:
			break;
		}
	}

	// ボタン取得
	GameObject GetButton(Result idnt)
	{ 
		// Only Close maps to a button; Footballer and Skill give null, and Kind falls through to
		// the exception.
		switch (idnt)
		{
		case Result.Footballer:
			return null;
		case Result.Skill:
			return null;
		case Result.Close:
			return eButtonClose;
		}
		throw new Exception("wrong button idnt=" + idnt);
	}

	// ダイアログ結果を設定し、閉じる
	void SetResult(int result)
	{
		// In/Out開始
		if (m_AnimCtrl != null) {
			// Cleared before triggering Out so Update waits for this animation rather than the
			// flag left by In.
			m_AnimCtrl.m_IsFinish = false;
		}

		// Held until Update sees Out finish, then passed to Finish.
		mResult = (int)result;

		// 指定された終了時のフェードモードでバトル終了
		state = Status.Out;

		if (m_Anim != null) {
			m_Anim.SetTrigger ("Out");
		}
	}

	// 所有選手ボタンのクリック
	public void OnButtonClickFootballer(int id)
	{
		Sound.PlayDecideSE();
		mSelectId = id;
		// If no footballer matches the id, mFootballerData keeps its previous value.
		foreach (OwnedFootballerData footballerData in mFootballerDataList)
		{
			if (mSelectId == footballerData.id) 
			{
				mFootballerData = footballerData;
				break;
			}
		}
		SetResult( (int)Result.Footballer );
	}

	// スキル選択ボタンのクリック
	public void OnButtonClickSkill(int id)
	{
		Sound.PlayDecideSE();
		// Stored as-is for GetSelectId; unlike a footballer click, mFootballerData is left
		// unchanged.
		mSelectId = id;
		SetResult( (int)Result.Skill );
	}

	// 閉じるボタンのクリック
	public void OnButtonClickClose()
	{
		Sound.PlayCancelSE();
		SetResult( (int)Result.Close );
	}

	// パネルをすべて破棄
	void ResetObject()
	{
		foreach (GameObject panelObject in mPanelList)
		{
			GameObject.Destroy(panelObject);
		}
		mPanelList.Clear();

		// スクロールウィンドウ取得
		if ( eScrollMask != null && scrollRect == null)
		{
			scrollRect = eScrollMask.GetComponent<ScrollRect>();
		}

		RectTransform contentRect = scrollRect.content.GetComponent<RectTransform> ();
		// Content height restarts at 0, and each AddObject call grows it to fit the panels added
		// so far.
		contentRect.sizeDelta = new Vector2( ( this.GetComponent<RectTransform>().sizeDelta.x), 0);
	}

	// 所有選手データからパネルを追加
	public void AddObjectFootballer(OwnedFootballerData data)
	{
		// パネル作成

		GameObject added_object = GameObject.Instantiate( eItemUseMisaEraserPanelPrefab ) as GameObject;
		ItemUseMisaEraserPanel panel = added_object.GetComponent<ItemUseMisaEraserPanel>();

		// リストに保存
		mPanelList.Add(added_object);

		// スクロールウィンドウ取得
		if ( eScrollWindow != null && scrollRectTransform == null)
		{
			scrollRectTransform = eScrollWindow.GetComponent<RectTransform>();
		}

		// スクロールウィンドウ取得
		if ( eScrollMask != null && scrollRect == null)
		{
			scrollRect = eScrollMask.GetComponent<ScrollRect>();
		}
		// Passing false keeps the prefab's local layout under the scroll content instead of its
		// world position.
		added_object.transform.SetParent(scrollRect.content.transform, false);
		float gridSpace = 0;

		if ( mGridLayoutGroup == null )
		{
			mGridLayoutGroup = scrollRect.content.transform.GetComponent<GridLayoutGroup>();
		}

		if ( mGridLayoutGroup != null )
		{
			gridSpace = mGridLayoutGroup.spacing.y;
		}


		// 位置調節

		RectTransform rect = added_object.GetComponent<RectTransform>();
		float baseY = rect.rect.height;
		// Panels stack downward by their own height, and spacing isn't used for position: with
		// 100-unit panels the third one added sits at y = -200.
		float height = baseY * (mPanelList.Count - 1);
		rect.anchoredPosition = new Vector2(0, (-height ) );
		// Content height counts spacing once per panel, so three 100-unit panels with 10 spacing
		// give 330.
		height = (baseY * mPanelList.Count) + (gridSpace * mPanelList.Count);
		// スクロール範囲を変更
		RectTransform contentRect = scrollRect.content.GetComponent<RectTransform> ();
		contentRect.sizeDelta = new Vector2( ( this.GetComponent<RectTransform> ().sizeDelta.x), height);

		// Filled only after placement, with this dialog and the footballer data.
		panel.SetParam (this, data);
	}

	// 所有スキルデータからパネルを追加
	public void AddObjectSkill(OwnedFootballerData data)
	{
		// パネル作成

		GameObject added_object = GameObject.Instantiate( eItemUseSkillBallPanelPrefab ) as GameObject;
		// Uses the same placement as AddObjectFootballer and shares mPanelList and the cached grid
		// with it, but builds from the skill panel prefab.
		ItemUseSkillBallPanel panel = added_object.GetComponent<ItemUseSkillBallPanel>();

		// リストに保存
		mPanelList.Add(added_object);
		// スクロールウィンドウ取得
		if ( eScrollWindow != null && scrollRectTransform == null)
		{
			scrollRectTransform = eScrollWindow.GetComponent<RectTransform>();
		}

		// スクロールウィンドウ取得
		if ( eScrollMask != null && scrollRect == null)
		{
			scrollRect = eScrollMask.GetComponent<ScrollRect>();
		}
		added_object.transform.SetParent(scrollRect.content.transform, false);
		float gridSpace = 0;

		if ( mGridLayoutGroup == null )
		{
			mGridLayoutGroup = scrollRect.content.transform.GetComponent<GridLayoutGroup>();
		}

		if ( mGridLayoutGroup != null )
		{
			gridSpace = mGridLayoutGroup.spacing.y;
		}

		// 位置調節
		RectTransform rect = added_object.GetComponent<RectTransform>();
		float baseY = rect.rect.height;
		float height = baseY * (mPanelList.Count - 1);
		rect.anchoredPosition = new Vector2(0, (-height ) );
		height = (baseY * mPanelList.Count) + (gridSpace * mPanelList.Count);
		// スクロール範囲を変更
		RectTransform contentRect = scrollRect.content.GetComponent<RectTransform> ();
		contentRect.sizeDelta = new Vector2( ( this.GetComponent<RectTransform> ().sizeDelta.x), height);

		panel.SetParam (this, data);
	}

	public int GetSelectId()
	{
		// Holds the footballer id after a footballer click, or the raw value from a skill click;
		// it is 0 before any click.
		return mSelectId;
	}

	public OwnedFootballerData GetOwnedFootballerData()
	{
		return mFootballerData;
	}

	public int[] GetOwnedFootballerSkillList()
	{
		// Indexed by SkillSlot; all zeros when no footballer is set.
		int[] skillList = new int[(int)SkillSlot.Max];
		if (mFootballerData != null) 
		{
			skillList[(int)SkillSlot.Logic01] = mFootballerData.skill_id1;
			skillList[(int)SkillSlot.Logic02] = mFootballerData.skill_id2;
			skillList[(int)SkillSlot.Logic03] = mFootballerData.skill_id3;
			skillList[(int)SkillSlot.Setplay] = mFootballerData.setplay_skill_id;
			skillList[(int)SkillSlot.Passive] = mFootballerData.passive_skill_id;
		}
		return skillList;
	}

	public static int CheckUseableSkillBall(OwnedFootballerData data,int skillBallItemID ,out int overrideSlot)
	{
		SkillBallData skillBall = SkillBallDataManager.GetFromSkillBallItemId (skillBallItemID);
		// Returns -1 with overrideSlot 0 when the footballer is null or the item id has no
		// skill-ball data; otherwise it passes on SkillBallDataManager's slot result.
		if (data == null || skillBall == null) 
		{
			overrideSlot = 0;
			return -1;
		}
		return SkillBallDataManager.CheckSkillBallUseableSlot (skillBallItemID, data, out overrideSlot);
	}

	// 開始
	public override void Start()
	{
		base.Start();

		// In/Outアニメ
		m_Anim = this.GetComponent<Animator>();
		m_AnimCtrl = GetComponent<AnimationControler> ();
		if (m_AnimCtrl != null) {
			m_AnimCtrl.m_IsFinish = false;
		}

		// Centres the dialog in its parent by zeroing local x and y, keeping z.
		var v = this.transform.localPosition;
		v.x = 0.0f;
		v.y = 0.0f;
		this.transform.localPosition = v;

		if( eItemUseSkillBallPanel != null ) {
			eItemUseSkillBallPanel.SetActive (false);
		}
		if( eItemUseMisaEraserPanel != null ) {
			eItemUseMisaEraserPanel.SetActive (false);
		}

		// Status starts at In here, so Update only begins routing the back button after the open
		// animation ends.
		state = Status.In;

		if (m_Anim != null) {
			m_Anim.SetTrigger ("In");
		}
	}

	// 時間更新
	void Update()
	{
		switch( state )
		{
		case Status.None:
			break;

		case Status.In:
			// Without an AnimationControler the state moves on at the next frame.
			if (m_AnimCtrl == null) {
				state = Status.Normal;
			} else {
				if (m_AnimCtrl.m_IsFinish) {
					state = Status.Normal;
				}
			}
			break;

		case Status.Normal:
			// While Normal, the back button is offered to this dialog every frame and routed to
			// OnButtonTypeClose.
			BackButtonManager.Instance.BackButtonProc (gameObject, OnButtonTypeClose);
			break;

		case Status.Out:
			if (m_AnimCtrl == null) {
				Finish (mResult);
			} else {
				if (m_AnimCtrl.m_IsFinish) {
					Finish (mResult);
				}
			}
			break;
		}
	}

	void OnButtonTypeClose()
	{
		// Back closes the dialog only for the three close types; SystemNotSet and Kind ignore it.
		switch (mButtonType) {
		case ButtonType.FootballerClose:
		case ButtonType.SkillClose:
		case ButtonType.Close:
			OnButtonClickClose ();
			break;
		default:
			break;
		}
	}
}
