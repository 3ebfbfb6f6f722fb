/*
 * Sets up the inherited item list screen to give items to another user. Init records the target
 * user's id and club name, opens the list in dialog mode, and starts on the item tab with toggles
 * 0 and 1 turned off. Each tab handler acts only if its toggle is now on: it turns the other
 * toggles off and re-enables them, and disables its own so clicking it again does nothing. It then
 * sets the list's draw type and asks for a reload. The tab label and guide text are updated on
 * every click.
 */
using UnityEngine;
using UnityEngine.UI;

/** <summary>
 * アイテム送付シーン.
 * </summary> */ 
public class ItemPresentScene : ItemBaseScene 
{
	/// <summary>
	/// Guide text set by setInfoText; when it is unassigned, guide updates are skipped.
	/// </summary>
	public Text e_TextInfo;	// 案内文
	
	#region シーン表示関連
	/**
	 * シーンの初期化.
	 */
	public void Init(OtherUser otherUser)
	{
		mIsDialog = true;
		
		// フレンドコードから場合に保持
		m_targetUserId		= otherUser.user_id;
		m_targetClubName 	= otherUser.club_name;
		
		// Called before the texts and toggles below, so the base setup cannot override them.
		Init(ItemCategoryId.NONE);
		if (eTitleText.text != null){
			eTitleText.text = TextDataManager.Change("MSG_FRIENDSHIP_T_PRESENT_TITLE");
		}
		if (eInfoText != null) {
			eInfoText.gameObject.SetActive (true);
			eInfoText.text = TextDataManager.Change("MSG_FRIENDSHIP_T_GUIDE01");
		}
		SetEmptyText(TextDataManager.Change("MSG_FRIENDSHIP_T_NOITEM"));
		setInfoText(TextDataManager.Change("MSG_FRIENDSHIP_T_PRESENTITEMGUID"));

		if(eToggle[0] != null){
			eToggle[0].isOn = false;
			eToggle[0].enabled = false;
		}
		if(eToggle[1] != null){
			eToggle[1].isOn = false;
			eToggle[1].enabled = false;
		}
		// The item tab starts selected and disabled, matching mDrawType set below; indices 2 to 5
		// are used without null checks.
		eToggle[2].isOn = true;
		eToggle[3].isOn = false;
		eToggle[4].isOn = false;
		eToggle[5].isOn = false;
		eToggle[2].enabled = false;
		eToggle[3].enabled = true;
		eToggle[4].enabled = true;
		eToggle[5].enabled = true;

		mDrawType = DrawType.PresentItem;
	}
	#endregion
	
	/*
	 * 「アイテム」のタブのボタンを押した時
	 */
	public void OnButtonClickTogglePresentItem()
	{
		// When the toggle is not on, the layout is left alone, but the label and guide text are
		// still refreshed.
		if (onButtonClickTogglePresent(TOGGLE_TYPE.PRESENT_ITEM)){
			updateLayout(DrawType.PresentItem);
		}
		if (eLabelToggle [2] != null) {
			eLabelToggle [2].UpdateView ();
		}
		setInfoText(TextDataManager.Change("MSG_FRIENDSHIP_T_PRESENTITEMGUID"));
	}
	
	/*
	 * 「アバター」のタブのボタンを押した時
	 */
	public void OnButtonClickTogglePresentAvatarFP()
	{
		if (onButtonClickTogglePresent(TOGGLE_TYPE.PRESENT_AVATAR_FP)){
			updateLayout(DrawType.PresentAvatarFP);
		}
		if (eLabelToggle [3] != null) {
			eLabelToggle [3].UpdateView ();
		}
		setInfoText(TextDataManager.Change("MSG_FRIENDSHIP_T_PRESENTITEMGUID03"));
	}

	/*
	 * 「GKアバター」のタブのボタンを押した時
	 */
	public void OnButtonClickTogglePresentAvatarGK()
	{
		if (onButtonClickTogglePresent(TOGGLE_TYPE.PRESENT_AVATAR_GK)){
			updateLayout(DrawType.PresentAvatarGK);
		}
		if (eLabelToggle [4] != null) {
			eLabelToggle [4].UpdateView ();
		}
		setInfoText(TextDataManager.Change("MSG_FRIENDSHIP_T_PRESENTITEMGUID03"));
	}
	
	/*
	 * 「エンブレム」のタブのボタンを押した時
	 */
	public void OnButtonClickTogglePresentEmblem()
	{
		if (onButtonClickTogglePresent(TOGGLE_TYPE.PRESENT_EMBLEM)){
			updateLayout(DrawType.PresentEmblem);
		}
		if (eLabelToggle [5] != null) {
			eLabelToggle [5].UpdateView ();
		}
		setInfoText(TextDataManager.Change("MSG_FRIENDSHIP_T_PRESENTITEMGUID02"));
	}
	
	/// <summary>
	/// レイアウトの更新.
	/// </summary>
	/// <param name="drawType">表示する種類</param>
	void updateLayout(DrawType drawType)
	{
		mDrawType = drawType;
		// Returning to State.Init makes the base scene reload master data and the list for the new
		// draw type.
		mState = State.Init;	// 更新あるのでマスタ再取得
		
		SetGridLayoutGroup(true);
		mScrollInit = true;
	}
	
	/*
	 * トグルを押した時の共通の処理
	 */
	bool onButtonClickTogglePresent(TOGGLE_TYPE toggleType)
	{
		if (isOn(toggleType)){
			switchToggle(toggleType);
			// Disabling the selected toggle keeps one tab always selected, since it cannot be
			// clicked off.
			eToggle[(int)toggleType].enabled = false;
			return true;
		}

		return false;
	}
	

	bool isOn(TOGGLE_TYPE toggleType)
	{
		bool checkValue = true;
		return (eToggle[(int)toggleType] != null) && (eToggle[(int)toggleType].isOn == checkValue);
	}

	void switchToggle(TOGGLE_TYPE toggleType)
	{
		cancelToggleOther(toggleType);
	}

	void cancelToggleOther(TOGGLE_TYPE validToggleType)
	{
		// Covers toggle indices 0 to 5.
		for(int i = 0; i < 6; i++){
			if(eToggle[i] == null){
				continue;
			}
			if(i == (int)validToggleType){
				continue;
			}
			eToggle[i].isOn = false;
			eToggle[i].enabled = true;
		}
	}

	/** <summary>案内文の設定.</summary> */
	void setInfoText(string text)
	{
		if (e_TextInfo != null) {
			e_TextInfo.text = text;
		}
	}
}
