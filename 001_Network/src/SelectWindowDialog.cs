/*
 * Shows a dialog with a scrollable list of single-choice entries and OK/Close buttons. Callers
 * create entries through AddObjectParam or AddObject, and pick the buttons and titles with
 * SetButtonType and SetTitleType. SetTitleType(Language) must come before the entries are added if
 * the initially selected entry should set the titles. Each SelectToggle calls back into
 * SetToggleType, which turns the other entries off and refreshes the language texts. A button
 * press or the device back button stores a result and moves the Update state machine to Out, and
 * the next frame hands that result to Finish. GetToggleId then reads which entry is on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

/**
* @file SelectWindowDialog.cs
* @brief 選択式ダイアログ 
*/
public class SelectWindowDialog : Dialog
{
	/// <summary>
	/// GetButton only returns eButtonOk or eButtonClose, and SetButtonTypeProcess uses both without
	/// null checks, so both must be assigned.
	/// </summary>
	public GameObject eButtonOk;    /**< OKボタン */
	public Text eButtonOkText;	/**< OKボタンテキスト */
	public GameObject eButtonClose; /**< キャンセルボタン */
    /// <summary>
    /// Shown only when the list holds more than three entries.
    /// </summary>
    public Scrollbar eScrollbar; /**<　スクロールバー */

    /** オブジェクトを設置するパネルを設定 */
    public GameObject eContentsPanel;

    /** SelectObject用のスクロール */
    public ScrollRect eScroll;

    /** prefabを入れておく */
    public GameObject ePrefab;

    /** 返り値 */
    private int mResult;

    /** オブジェクトの全体高さ */
    private float totalHeight = 0f;

    /** タイトルテキスト */
    public Text eTitleText;

    /** 言語テキスト */
    public Text eLanguageText;

    /** 言語タイトルテキスト */
    public Text eLanguageTitleText;

	/** 選ばれたボタン */
	private ButtonType buttonType = ButtonType.SystemNotSet;

    /// <summary>
    /// One list entry. Its id keys mLanguageCodes, so ids must be unique within one dialog.
    /// </summary>
    public class DataParam
    {
        public int id;
        public string name;
        public string text;

        /// <summary> 言語コード </summary>
        public string language_code;
    }

	/** SelectWindowのボタンタイプ */
	public enum ButtonType{
		/// <summary>
		/// SystemNotSet and Kind both leave every button hidden in SetButtonTypeProcess. The
		/// back-button handler in Update reacts only to Ok and OkClose.
		/// </summary>
		SystemNotSet = -1,
		Ok,
		OkClose,
		Kind,
	}

	/** SelectWindowの戻り値 */
	public enum Result
	{
		/// <summary>
		/// Cast to int and passed to Finish: Ok is 0, Close is 1, Back is 2. Nothing in this class
		/// produces Kind.
		/// </summary>
		Ok,		/**< OKボタンが押された */
		Close,      /**< キャンセルボタンが押された */
        Back,       /**< 端末の戻るボタンが押された */
        Kind,
	}
	
	/// <summary>
	/// In lasts a single Update before Normal. Out hands mResult to Finish.
	/// </summary>
	private enum Status
	{
		None,
		In,
		Normal,
		Out,
	}

    /// <summary> タイトルタイプ </summary>
    public enum TitleType
    {
        /// <summary>
        /// In setLanguageText, only Language lets the selected entry drive the title texts. Num is
        /// the default and means SetTitleType was never called.
        /// </summary>
        Language,
        Nationality,
        City,
        Hometown,
        DeviceChangeSelect,
        Free,
        Num
    }

	/// <summary>
	/// Defaults to None, so Update does nothing until Start sets In.
	/// </summary>
	private Status state;

    /// <summary> 登録された Object のリスト </summary>
    private List<SelectToggle> objectList = new List<SelectToggle>();

    /// <summary> タイトルタイプ </summary>
    private TitleType mTitleType = TitleType.Num;

    /// <summary> 設定した言語のコードリスト </summary>
    private Dictionary<int, string> mLanguageCodes = new Dictionary<int, string>(); 

	/**
	* 初期化
	*/
	public override void Start()
	{
		base.Start();

		// Centres the dialog in its parent while keeping the local z.
		Vector3	pos = transform.localPosition;
		pos.x = 0.0f;
		pos.y = 0.0f;
		transform.localPosition = pos;

		if( eButtonOkText != null ){
			eButtonOkText.text = TextDataManager.Change( "MSG_COMMON_B_OK" );
		}
		// Arms the state machine. Input is only handled once Update has moved on to Normal.
		state = Status.In;
	}

	/**
    * ステータス分岐
	*/
	private void Update()
	{
		switch (state)
		{
			case Status.None:
				break;
			case Status.In:
				state = Status.Normal;
				break;
			case Status.Normal:
                // With Ok buttons, the back button only closes the dialog on the TITLE scene. With
                // OkClose it acts as Close. Every other button type ignores it.
                BackButtonManager.Instance.BackButtonProc( this.gameObject, delegate()
                {
                    switch (this.buttonType)
                    {
                        case ButtonType.Ok:
                            if (SceneChanger.Instance.GetNowScene() == SceneChanger.SceneName.TITLE)
                            {
                                OnBackButton();
                            }
                            break;
						case ButtonType.OkClose:
							OnButtonClickClose();
							break;
                    }
                } );
				break;
			case Status.Out:
				// If GetClose() is true, the state stays Out and Finish runs again on each Update.
				// If it is false, as OnBackButton leaves it, the flag is restored and input
				// handling resumes in Normal.
				Finish(mResult);
				if (!GetClose())
				{
					SetClose(true);
					state = Status.Normal;
				}
				break;
		}
	}

    /**
	* ボタン取得
	*/
	private GameObject GetButton( Result idnt )
	{
		switch( idnt ){
			case Result.Ok:
				return eButtonOk;
			case Result.Close:
				return eButtonClose;
		}
		// Any Result other than Ok or Close has no button and throws.
		throw new Exception( "wrong button idnt="+idnt );
	}

    /// <summary>
    /// Only records the result. Finish is called from Update on the next frame.
    /// </summary>
    private void SetResult(int result)
    {
        mResult = result;
        state = Status.Out;
    }

	/**
    * OKボタン押した時の挙動
	*/
	public void OnButtonClickOk()
	{
		Sound.PlayDecideSE();
        SetResult((int)Result.Ok);
	}

	/**
    * キャンセルボタン押した時の挙動
	*/
	public void OnButtonClickClose()
	{
		Sound.PlayCancelSE();
        SetResult((int)Result.Close);
    }

    /**
	* 端末のバックボタン押した時の挙動
	*/
	public void OnBackButton()
	{
		Sound.PlayCancelSE();
        SetResult((int)Result.Back);
        SetClose(false);
	}

    /// <summary> リスト追加 </summary>
    public void AddObjectParam(DataParam param, bool isOn)
    {
		// The prefab must carry a SelectToggle, because AddObject calls Init on it without a null
		// check.
		GameObject ret_object = GameObject.Instantiate(ePrefab) as GameObject;

		AddObject( ret_object, param, isOn );
    }

	/// <summary> リスト追加 </summary>
	public void AddObject(GameObject obj, DataParam param, bool isOn)
	{
        // A null object or null param adds nothing. The object created by AddObjectParam is then
        // left outside the panel.
        if (obj == null || param == null)
        {
            return;
        }
        // コンテンツパネルを取得
        RectTransform	contents = eContentsPanel.GetComponent<RectTransform>();

        Vector3 localScale = obj.transform.localScale;
        // SetParent keeps world transforms by default, which can alter localScale, so the prefab's
        // own local scale is put back.
        obj.transform.SetParent(eContentsPanel.transform);
        obj.transform.localScale = localScale;

        SelectToggle select = obj.GetComponent<SelectToggle>();
        // Passes SetToggleType so that switching any entry on turns the others off.
        select.Init(param.id, param.name, param.text, isOn, SetToggleType);

		// 生成したオブジェクトをリストに追加する
		this.objectList.Add(select);

        // 言語コードの登録
        this.mLanguageCodes.Add(param.id, param.language_code);

        // An entry added as on immediately sets the language text. The titles change only if the
        // title type is already Language.
        if (isOn)
        {
            setLanguageText(param.text, param.language_code);
        }

        // オブジェクトの縦の大きさを取得
        float objectHeight = obj.GetComponent<RectTransform>().rect.height;
        // ２つ目のオブジェクト以後のYの差分を取得
		if (this.objectList.Count > 1) {
            // From the second entry on, the step is the grid cell height plus spacing, for example
            // 80 + 10 = 90. The first entry uses its own rect height.
            GridLayoutGroup grid = eContentsPanel.GetComponent<GridLayoutGroup>();

			objectHeight = grid.cellSize.y + grid.spacing.y;
        }
        // 選択されているオブジェクトをContentpanelの中央にもってくる
		if (isOn)
        {
			
            // Scrolls the content up by this entry's offset. For example, the third entry added as
            // on with a step of 90 gives moveHeight -180, so the anchored y becomes 180.
            float	moveHeight = -(objectHeight * (this.objectList.Count - 1));
			contents.anchoredPosition3D = new Vector2(0f, -moveHeight);
        }

        // 指定の位置に設置
        // 横
        float			posX = 0;
        // 縦
        RectTransform	rectTrans = obj.GetComponent<RectTransform>();
        // Entries stack downward from the top. Each one sits at minus the height accumulated
        // before it, and the content panel grows to the total.
        rectTrans.localPosition = new Vector2(posX, -this.totalHeight);
        // 縦の大きさをオブジェクトに加算
        this.totalHeight += objectHeight;

        // Contentpanelの高さを足した高さに合わせる
        contents.sizeDelta = new Vector2(contents.sizeDelta.x, this.totalHeight);

        // 設置したオブジェクトが3より多ければスクロール、それ以下はスクロールしない
        if (this.objectList.Count <= 3)
        {
            // With three or fewer entries, vertical scrolling is disabled and the scrollbar is
            // hidden.
            eScroll.vertical = false;
            eScrollbar.gameObject.SetActive(false);
        }
        else
        {
            eScroll.vertical = true;
            eScrollbar.gameObject.SetActive(true);
        }

    }

    /// <summary> ボタンタイプ設定 </summary>
    public void SetButtonType( ButtonType type ){
		// Stores the type and applies it at once, so it can be called again to switch buttons.
		buttonType = type;
		UpdateButtonType();
    }

    /// <summary> ボタンタイプ設定を反映 </summary>
    private void UpdateButtonType(){
        ButtonType		type;
        type = this.buttonType;
        SetButtonTypeProcess(type);
    }
    
    /// <summary> ボタンタイプ設定を反映 </summary>
    private void SetButtonTypeProcess(ButtonType type)
    {
        // Both buttons and their children are hidden first, so switching types never leaves a
        // button from the previous type showing.
        GameStateManager.DeactivateChildren(this.eButtonOk.gameObject, false);
        GameStateManager.DeactivateChildren( this.eButtonClose.gameObject, false );

        this.eButtonOk.gameObject.SetActive( false );
		this.eButtonClose.gameObject.SetActive( false );

        switch( type ){
            case ButtonType.SystemNotSet:
                break;
            case ButtonType.Ok:
				GameStateManager.DeactivateChildren( this.GetButton(Result.Ok).gameObject, true );

				this.GetButton( Result.Ok ).gameObject.SetActive( true );
                break;
			case ButtonType.OkClose:
				GameStateManager.DeactivateChildren( this.GetButton(Result.Ok).gameObject, true );
				this.GetButton( Result.Ok ).gameObject.SetActive( true );
                GameStateManager.DeactivateChildren(this.GetButton(Result.Close).gameObject, true);
                this.GetButton( Result.Close ).gameObject.SetActive( true );
				break;
        }
    }

    /// <summary> 選択可能オブジェクトの On,Off を一つだけにする </summary>
    private void SetToggleType( Int32 _id, Boolean _isOn )
    {
        // Only switching an entry on is handled. Switching one off leaves the others as they are,
        // so no entry may end up on.
        if( _isOn == true )
        {
            foreach( var data in this.objectList )
            {
                // The entry that was switched on keeps its state and updates the language texts
                // from its stored code. Every other entry is forced off.
                if( data.m_id == _id )
                {
                    String langCode = null;
                    if( this.mLanguageCodes.TryGetValue( _id, out langCode ) == true )
                    {
                        setLanguageText(data.GetText(), langCode);
                    }
                    continue;
                }

                data.Change( false );
            }
        }
    }

    /// <summary> 現在有効の ID 取得 </summary>
    public Int32 GetToggleId()
    {
        // Returns the id of the first entry that is on, or 0 when none is on.
        Int32 id = 0;
        foreach (var data in this.objectList)
        {
            if(data.IsOn()){
                id = data.m_id;
                break;
            }
        }
        return id;
    }

    /// <summary> 言語テキストの設定 </summary>
    private void setLanguageText(String language_text, String language_code)
    {
        if (this.eLanguageText != null)
        {
            this.eLanguageText.text = language_text;
        }
        // Builds text keys from the upper-cased code, for example "ja" gives
        // "MSG_LANGUAGE_T_TITLE_JA". An empty or null code leaves the titles unchanged.
        if (this.mTitleType == TitleType.Language && !String.IsNullOrEmpty(language_code))
        {
            String lang_code_upper = language_code.ToUpper();
            if (this.eTitleText != null)
            {
                this.eTitleText.text = TextDataManager.ChangeLanguage("MSG_LANGUAGE_T_TITLE_" + lang_code_upper);
            }
            if (this.eLanguageTitleText != null)
            {
                this.eLanguageTitleText.text = TextDataManager.ChangeLanguage("MSG_LANGUAGE_T_SUBTITLE_" + lang_code_upper);
            }
        }
    }

    /// <summary> タイトルタイプの設定 </summary>
    public void SetTitleType(TitleType type, string title = null, string sub_title = null ){
        // Language and Num set no text here. With Free, a null title or subtitle keeps the
        // existing text.
        this.mTitleType = type;
        switch (type)
        {
            case TitleType.Nationality:
                if (this.eTitleText != null)
                {
                    this.eTitleText.text = TextDataManager.ChangeLanguage("MSG_REGIONSELECT_T_TITLE");
                }
                if (this.eLanguageTitleText != null)
                {
                    this.eLanguageTitleText.text = TextDataManager.ChangeLanguage("MSG_REGIONSELECT_T_002");
                }
                break;
            case TitleType.City:
                if (this.eTitleText != null)
                {
                    this.eTitleText.text = TextDataManager.ChangeLanguage("MSG_DIVSELECT_T_01");
                }
                if (this.eLanguageTitleText != null)
                {
                    this.eLanguageTitleText.text = TextDataManager.ChangeLanguage("MSG_DIVSELECT_T_03");
                }
                break;
            case TitleType.Hometown:
                if (this.eTitleText != null)
                {
                    this.eTitleText.text = TextDataManager.ChangeLanguage("MSG_DIVSELECT_T_05");
                }
                if (this.eLanguageTitleText != null)
                {
                    this.eLanguageTitleText.text = TextDataManager.ChangeLanguage("MSG_DIVSELECT_T_07");
                }
                break;
            case TitleType.DeviceChangeSelect:
                if (this.eTitleText != null)
                {
                    this.eTitleText.text = TextDataManager.ChangeLanguage("MSG_LANGUAGE_T_TITLE");
                }
                if (this.eLanguageTitleText != null)
                {
                    this.eLanguageTitleText.text = TextDataManager.ChangeLanguage("MSG_LANGUAGE_T_SUBTITLE");
                }
                break;
            case TitleType.Free:
                if (this.eTitleText != null && title != null)
                {
                    this.eTitleText.text = title;
                }
                if (this.eLanguageTitleText != null && sub_title != null)
                {
                    this.eLanguageTitleText.text = sub_title;
                }
                break;
        }
    }


}
