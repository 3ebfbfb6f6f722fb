/*
 * A dialog that shows secretary messages split into pages, optionally with award item frames shown
 * in batches of up to five. SetAwardItemData copies the awards and builds the first batch hidden;
 * setLoadData arms a one-second wait in unscaled time. LateUpdate then activates and animates the
 * frames, and once every frame's AnimationControler reports finish it waits for the button (OK
 * type) or a touch. OnButtonClick first walks the remaining pages, then loads the next award
 * batch, which restarts the wait. After that it calls the callback or finishes with OK. m_state,
 * m_page and m_itemOffset carry this progress between calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SecretaryWindow : Dialog {
	/// <summary>
	/// Only OK leads to showing eButton; any other value, including the unset default, waits for a
	/// touch instead.
	/// </summary>
	public enum ButtonType{
		SYSTEM_NOT_SET = -1,
		OK,
		TOUCH,
		KIND
	}
	
	public enum Result {
		OK, KIND,
	}
	/// <summary>
	/// WAIT counts down before the frames appear, ITEM_IN waits for their animations, and the last
	/// two wait for input.
	/// </summary>
	private enum State {
		NONE,WAIT,ITEM_IN,BUTTON_WAIT,TOUCH_WAIT
	}

  public Text eTitleText;
  //アイテム表示対応用
  public GameObject eLayoutPanel;
  public GameObject eItemFramePrefab;

	public GameObject eButton;
	public GameObject eDown;
	public Text eSecretaryText;
	public Text eSecretaryTextItem; //アイテム出してるとき使うことにする

	private State m_state = State.NONE;
	private float m_waitTime = 0.0f;

	private struct AnimeData{
		public GameObject mObj;
		public LeagueItemFrame mLeagueItemFrame;
		public Animator mAnim;
		public AnimationControler mAnimCtrl;
	};
	/// <summary>
	/// Frames of the batch currently on screen; setLoadData destroys them before building the next
	/// batch.
	/// </summary>
	private List<AnimeData> m_leagueAnimeDataList = new List<AnimeData>();

	public delegate void Callback();
	private ButtonType m_buttonType = ButtonType.SYSTEM_NOT_SET;
	private Callback m_callback = null;

	private string[] m_messages = null;
	private int m_page = 0;

	//=========================================================
	//メッセージバッチ表示用
	private static float ITEM_IN_WAIT = 0.0f;
	private static int ITEM_DRAW_NUM;

	private List<AwardItem> m_awardDataList = new List<AwardItem>();
	/// <summary>
	/// Index of the next award to build. Loading continues while it is below the award count.
	/// </summary>
	private int m_itemOffset = 0; //ロードのオフセット

	private string m_pageMessage = string.Empty;

	/// <summary>
	/// Resets the wait, hides the button and hides any frames; LateUpdate shows them again after
	/// one second.
	/// </summary>
	public void StartAnimation() {
		m_state = State.WAIT;
		m_waitTime = 1.0f;
		if( eButton != null )
		{
			eButton.SetActive(false);
		}

		setData();
	}

	/// <summary>
	/// Builds up to five frames starting at m_itemOffset. For example, 12 awards give the batches
	/// 0–4, 5–9 and 10–11.
	/// </summary>
	private void setLoadData()
	{
		m_state = State.WAIT;
		m_waitTime = 1.0f;

		//前のデータは全て削除
		{
			int count = m_leagueAnimeDataList.Count;
			for(int i=0;i<count;i++)
			{
				// Always takes index 0, because each pass removes an entry; count was captured
				// before the loop.
				AnimeData data = m_leagueAnimeDataList[0];
				// Detaching first takes the frame out of the layout at once, since Destroy only
				// takes effect at the end of the frame.
				data.mObj.transform.SetParent( null );
				GameObject.Destroy( data.mObj );
				m_leagueAnimeDataList.Remove(data);
			}
		}

		//既存パネルに追加表示
		if(eLayoutPanel != null && eItemFramePrefab != null ){
			for(int i=0;i< 5 && m_itemOffset < m_awardDataList.Count ;i++)
			{
				AwardItem data = m_awardDataList[ m_itemOffset ];

				GameObject obj = GameObject.Instantiate( eItemFramePrefab ) as GameObject;
				LeagueItemFrame it = obj.GetComponent<LeagueItemFrame>();

				AnimeData animeData = new SecretaryWindow.AnimeData();
				animeData.mObj = obj;
				animeData.mLeagueItemFrame = it;
				animeData.mAnim = obj.GetComponent<Animator>();
				animeData.mAnimCtrl = obj.GetComponent<AnimationControler>();

				it.SetData(data.target_type, data.target_value, data.cnt);

				// Keeps the prefab's scale across reparenting and places the frame at the panel
				// origin.
				Vector3 scale = obj.transform.localScale;
				obj.transform.SetParent( eLayoutPanel.transform, false );
				obj.transform.localScale = scale;
				Vector3 localPos = obj.transform.localPosition;
				localPos.x = 0;
				localPos.y = 0;
				obj.transform.localPosition = localPos;

				obj.SetActive(false);

				m_leagueAnimeDataList.Add( animeData );
				++m_itemOffset;
			}
		}
	}

	private void setData()	{
		foreach (AnimeData data in m_leagueAnimeDataList) {
			if(data.mObj)
			{
				data.mObj.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Copies the list, so later changes to the caller's list have no effect here; null leaves no
	/// awards.
	/// </summary>
	public void SetAwardItemData( List<AwardItem> list ){
		m_awardDataList.Clear();
		if( list != null ){
			foreach( AwardItem it in list ){
				m_awardDataList.Add(it);
			}
		}
		m_itemOffset = 0;
		
		//最初の配置
		setLoadData();
	}
	
	private void LateUpdate() {
		switch (m_state) {
		case State.NONE:
			break;
			
		case State.WAIT:
			{
				// Unscaled time lets the countdown run even when Time.timeScale is zero.
				m_waitTime -= Time.unscaledDeltaTime;
				if(m_waitTime <= 0) {
					m_state = State.ITEM_IN;
				foreach(AnimeData it in m_leagueAnimeDataList){
					it.mObj.SetActive(true);
					it.mAnim.enabled = true;
					it.mAnim.Play("ItemFrameIn");
					it.mAnimCtrl.m_IsFinish = false;
				}
				if( m_leagueAnimeDataList.Count > 0 ){
					//効果音
					Sound.Play(Sound.SE.ID_003);
				}
			}
		}
			break;

		case State.ITEM_IN:
		{
			// With no frames this stays true, so the state moves on in the next frame.
			bool bAllFinish = true;
			foreach(AnimeData it in m_leagueAnimeDataList){
				if(!it.mAnimCtrl.m_IsFinish){
					bAllFinish = false;
					break;
				}
			}
			if(bAllFinish){
				if( m_buttonType == ButtonType.OK )
				{
					m_state = State.BUTTON_WAIT ;
					if( eButton != null )
					{
						eButton.SetActive(true);
					}
				}
				else
				{
					m_state = State.TOUCH_WAIT ;
				}
			}

		}
			break;

		case State.BUTTON_WAIT:
			BackButtonManager.Instance.BackButtonProc(gameObject, OnButtonClick);
			break;

		case State.TOUCH_WAIT:
			// A touch that just began counts as pressing the button.
			if(isTouchBegan()){
				OnButtonClick();
			}else{
				BackButtonManager.Instance.BackButtonProc(gameObject, OnButtonClick);
			}
			break;
		}
	}
	
	public void OnButtonClick()
	{
		Sound.PlayDecideSE();

		// Order of precedence: remaining pages, then the remaining award batches, then the
		// callback or Finish. With 2 pages and 7 awards, the first click shows page 2, the second
		// loads awards 5–6, and the third closes the dialog.
		if( m_messages != null ) {
			if( m_page < m_messages.Length-1 ) {
				setPage(m_page+1);
			} else {
				//バッチ表示チェック
				if( m_itemOffset < m_awardDataList.Count ){
					if( eButton != null )
					{
						eButton.SetActive(false);
					}
					setLoadData();
				} else if( m_callback == null ) {
					Finish( (int)Result.OK );
				} else {
					m_callback();
				}
			}
		} else {
			if( m_callback == null ) {
				Finish( (int)Result.OK );
			} else {
				m_callback();
			}
		}
	}
	
	/// <summary>
	/// Only the first touch is checked.
	/// </summary>
	bool isTouchBegan(){
		bool ret = false;
		if (Input.touchCount > 0){
			if (Input.GetTouch(0).phase == TouchPhase.Began){
				ret = true;
			}
		}
		return ret;
	}

	public void SetTitle(string title){
		if(eTitleText != null){
			eTitleText.text = title;
		}
	}

	/// <summary>
	/// Splits the text on CODE_NEW_PAGE, keeping empty pages; a null message shows empty text. It
	/// also sets the global touch flag.
	/// </summary>
	public void SetMessage(string message)
	{
		GameStateManager.m_CanTouchSecretaryWindow = true;

		if(message != null) {
			m_messages = message.Split(new string[]{ SecretaryManager.CODE_NEW_PAGE }, System.StringSplitOptions.None );
		} else {
			m_messages = null;
		}
		m_page = 0;
		setMessageProcess( m_messages != null ? m_messages[m_page] : string.Empty );
	}

	//メッセージをワンクッションおいて設定
	private void setMessageProcess( string message ){
		m_pageMessage = message;
		updateMessage();
	}

	private void updateMessage(){
		// Chooses the item text whenever awards are present, so SetAwardItemData must be called
		// before SetMessage to get the item layout.
		if( m_awardDataList.Count > 0 ){
			//アイテム配布の時は専用のテキストをオンにする
			eSecretaryTextItem.gameObject.SetActive(true);
			if(eSecretaryText != null){
				eSecretaryText.gameObject.SetActive(false);
			}
			eSecretaryTextItem.text = m_pageMessage;
		}else{
			//アイテムがない時は通常のテキスト
			if( eSecretaryTextItem != null ){
				eSecretaryTextItem.gameObject.SetActive(false);
			}
			eSecretaryText.gameObject.SetActive(true);
			eSecretaryText.text = m_pageMessage;
		}
	}

	/// <summary>
	/// Writes the text without changing which Text is active. eDown is shown only while later pages
	/// remain: with 3 pages, pages 0 and 1 show it and page 2 hides it.
	/// </summary>
	private void setPage(int page) {
		m_page = page;

		if(m_messages != null ) {
			m_pageMessage = m_messages[m_page];

			if( m_awardDataList.Count > 0 ){
				//アイテム配布の時は専用のテキストをオンにする
				if(eSecretaryTextItem != null){
					eSecretaryTextItem.text = m_pageMessage;
				}
				if(eSecretaryText != null){
					eSecretaryText.text = string.Empty;
				}
			}else{
				//アイテムがない時は通常のテキスト
				if(eSecretaryText != null){
					eSecretaryText.text = m_pageMessage;
				}
				if(eSecretaryTextItem != null){
					eSecretaryTextItem.text = string.Empty;
				}
			}

			if( m_messages.Length == 1 || m_page == m_messages.Length-1 ) {
				eDown.SetActive(false);
			} else {
				eDown.SetActive(true);
			}
		} else {
			eDown.SetActive(false);
		}
	}
	
	/// <summary>
	/// Unlike SetMessage, this also updates eDown for the first page.
	/// </summary>
	public void InitPage()
	{
		setPage(0);
	}
	
	public void SetCallback(Callback call)
	{
		m_callback = call;
	}
	
	public void SetButtonType(ButtonType type)
	{
		m_buttonType = type;
	}
	
	public void Close(){
		Finish((int)Result.OK);
	}
}
