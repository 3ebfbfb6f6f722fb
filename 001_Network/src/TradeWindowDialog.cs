/*
 * Item picker for a trade: it lists tradeable avatars and emblems in the inherited item grid,
 * marks items already chosen for the trade, and records the item id and quantity the user
 * confirms. Init loads the shared selected texture through TradeUtil and OnDestroy clears it, so
 * the texture lasts as long as the dialog. Four tab handlers change mDrawType and reset the state,
 * and SetParam switches on mDrawType to choose which filter builds the list. Callers read the
 * result through GetItemId and GetItemNum, which stay 0 when nothing was confirmed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TradeWindowDialog : ItemBaseScene{
	/// <summary>
	/// Both stay 0 unless the item dialog confirms a choice; see OnButtonClick.
	/// </summary>
	private int mSelectItemId;
	private int mSelectItemNum;
	public Text eTextMessage;       //表示するテキスト.
	public GameObject eMessageText;

	//選択したアイテム情報
	private List<UserTradeItem> mUserTradeItemList = new List<UserTradeItem>();

	public void Init(ItemCategoryId focusItemCategoryId, UserTradeItem[] list) {
		TradeUtil.LoadLanguageTexture();
		Init (focusItemCategoryId);
		if( eTitleText.text != null) {
			eTitleText.text = TextDataManager.Change( "MSG_TRADE_T_TITLE_ITEM");
		}
		if (eInfoText != null) {
            eInfoText.gameObject.SetActive(true);
            eInfoText.text = TextDataManager.Change ("MSG_FRIENDSHIP_T_GUIDE02");
        }
		setUserTradeItem (list);
		// Disables toggle 2, the same step OnButtonClickToggleTradeItem takes for the tab it
		// activates, so the item tab cannot be clicked when the dialog opens.
		eToggle [2].enabled = false;
	}
	
	protected virtual void OnDestroy()
	{
		TradeUtil.Clear();
	}
	

	protected override void SetParam() {
		ItemStack[] stacks = null;
		AllHideObject();
		bool isActive = false;
		// Orders stacks by each item's seq, ascending: seq 2 sorts before seq 5 because 2 - 5 is
		// negative.
		mItems.Sort(delegate(ItemStack a, ItemStack b) {
			ItemData a1 = ItemDataManager.Get(a.item_id);
			ItemData b1 = ItemDataManager.Get(b.item_id);
			return a1.seq - b1.seq;
		});
		switch( mDrawType)
		{
		case DrawType.Item:
		{
			ItemCategoryId[] categorys ={
				ItemCategoryId.AVATAR,	ItemCategoryId.EMBLEM
			};
			stacks = getFilterItems(null, categorys, null, false);
		}
			break;
		// FP
		case DrawType.PresentAvatarFP:
		{
			ItemCategoryId[] categorys ={
				ItemCategoryId.AVATAR
			};
			PlayerAvatarType[] avatars = {
				default(PlayerAvatarType),
			};
			stacks = getFilterItems(categorys, null, avatars, true);
		}
			break;
		// GK
		case DrawType.PresentAvatarGK:
		{
			ItemCategoryId[] categorys ={
				ItemCategoryId.AVATAR
			};
			PlayerAvatarType[] avatars = {
				PlayerAvatarType.GoalKeeper,
			};
			stacks = getFilterItems(categorys, null, avatars, true);
		}
			break;
		case DrawType.PresentEmblem:
		{
			ItemCategoryId[] categorys ={
				ItemCategoryId.EMBLEM
			};
			stacks = getFilterItems(categorys, null, null, true);
		}
			break;
		}
		if(stacks!=null)
		{
			foreach(ItemStack data in stacks)
			{
				// A new stack is built here so the count change below does not touch the stack
				// returned by the filter.
				ItemStack st = new ItemStack(data.item_id, data.category, data.cnt);
				// アバターとエンブレムは所持数を1つ減らして表示
				ItemData itemdate = ItemDataManager.Get (st.item_id);
				if (itemdate != null) {
					if (itemdate.category == ItemCategoryId.AVATAR || itemdate.category == ItemCategoryId.EMBLEM) {
						// An avatar or emblem held once shows 0 here, yet it is still added and
						// still counts toward isActive.
						st.cnt -= 1;
					}
				}
				AddObjectItem(st);
				isActive=true;
			}
		}
		//選択済のアイテムがあれば表示しておく.
		foreach( ButtonItem buttonItem in this.mButtonItemList ) {
			// Each button whose item id appears in the list given to Init is marked selected;
			// every other button is explicitly unselected.
			TradeButtonItem arg = buttonItem.gameObject.GetComponent<TradeButtonItem> ();
			bool select = false;
			foreach (UserTradeItem userTradeItem in this.mUserTradeItemList) {
				if( userTradeItem.item_id == buttonItem.GetItemId()) {
					select = true;
					break;
				}
			}
			arg.SetSelectActive (select);
		}
		// The empty-list message depends on whether any stack was returned at all, not on the
		// counts left after the decrement.
		if(!isActive) {//アイテムを所持していない
			eMessageText.SetActive(true);     //メッセージを表示する.
		} else {
			eMessageText.SetActive(false);    //メッセージを非表示にする.
		}
	}


	public int GetItemId() {
		return this.mSelectItemId;
	}

	public int GetItemNum() {
		return this.mSelectItemNum;
	}


	public override void OnButtonClick(ItemStack data)
	{
		// The selection is cleared on every dialog result, so cancelling drops an earlier pick;
		// only result 3 stores the id and the entered quantity and closes this screen.
		DialogManager.mInstance.CallItemUseSell(ItemDialog.ButtonType.SelectClose,data,delegate(Dialog dialog, int result) {
			ItemDialog id = dialog as ItemDialog;
			this.mSelectItemId = 0;
			this.mSelectItemNum = 0;
			if(3 == result)
			{
				this.mSelectItemId = data.item_id;
				this.mSelectItemNum = id.GetInputValue();
				//選択したらその画面を終了.
				this.OnButtonClickClose();
			}
		});
	}

	//選択済みアイテムを保持
	private void setUserTradeItem(UserTradeItem[] list) {
		// Replaces the previous contents; list must not be null, since the foreach would throw.
		this.mUserTradeItemList.Clear ();
		foreach (UserTradeItem userTradeItem in list) {
			this.mUserTradeItemList.Add (userTradeItem);
		}
	}


	public void OnButtonClickToggleTradeAvatarFp()
	{
		// Acts only when toggle 3 has just turned on: it disables itself so it cannot be clicked
		// again, and each other non-null toggle among indices 0 to 5 is turned off and re-enabled.
		if(eToggle[3].isOn)
		{
			eTitleText.text = TextDataManager.Change( "MSG_TRADE_T_TITLE_ITEM");
			eToggle[3].enabled = false;
			if(eLabelToggle[3]!=null) { eLabelToggle[3].UpdateView();}

			for( int i=0;i<6;i++)
			{
				if(eToggle[i]!=null && i!=3 )
				{
					eToggle[i].isOn=false;
					eToggle[i].enabled = true;
					if(eLabelToggle[i]!=null) { eLabelToggle[i].UpdateView();}
				}
			}
			// SetParam switches on this value, so the next list uses the FP avatar filter.
			mDrawType = DrawType.PresentAvatarFP;
			mScrollInit = true;
			mState = State.Init;
			SetGridLayoutGroup(true);
			Sound.PlayDecideSE();
		}
	}

	public void OnButtonClickToggleTradeAvatarGk()
	{
		// Same pattern as the FP handler, using toggle 4 and the goalkeeper avatar filter.
		if(eToggle[4].isOn)
		{
			eTitleText.text = TextDataManager.Change( "MSG_TRADE_T_TITLE_ITEM");
			eToggle[4].enabled = false;
			if(eLabelToggle[4]!=null) { eLabelToggle[4].UpdateView();}
			
			for( int i=0;i<6;i++)
			{
				if(eToggle[i]!=null && i!=4)
				{
					eToggle[i].isOn=false;
					eToggle[i].enabled = true;
					if(eLabelToggle[i]!=null) { eLabelToggle[i].UpdateView();}
				}
			}
			mDrawType = DrawType.PresentAvatarGK;
			mScrollInit = true;
			mState = State.Init;
			SetGridLayoutGroup(true);
			Sound.PlayDecideSE();
		}
	}
	
	public void OnButtonClickToggleTradeEmblem()
	{
		// Same pattern using toggle 5; the list then shows emblems only.
		if(eToggle[5].isOn)
		{
			eTitleText.text = TextDataManager.Change( "MSG_TRADE_T_TITLE_ITEM");
			eToggle[5].enabled = false;
			if(eLabelToggle[5]!=null) { eLabelToggle[5].UpdateView();}
			
			for( int i=0;i<6;i++)
			{
				if(eToggle[i]!=null && i!=5)
				{
					eToggle[i].isOn=false;
					eToggle[i].enabled = true;
					if(eLabelToggle[i]!=null) { eLabelToggle[i].UpdateView();}
				}
			}
			mDrawType = DrawType.PresentEmblem;
			mScrollInit = true;
			mState = State.Init;
			SetGridLayoutGroup(true);
			Sound.PlayDecideSE();
		}
	}


	public void OnButtonClickToggleTradeItem()
	{
		// Same pattern using toggle 2, selecting the combined avatar and emblem list.
		if(eToggle[2].isOn)
		{
			eTitleText.text = TextDataManager.Change( "MSG_TRADE_T_TITLE_ITEM");
			eToggle[2].enabled = false;
			if(eLabelToggle[2]!=null) { eLabelToggle[2].UpdateView();}

			for( int i=0;i<6;i++)
			{
				if(eToggle[i]!=null && i!=2)
				{
					eToggle[i].isOn=false;
					eToggle[i].enabled = true;
					if(eLabelToggle[i]!=null) { eLabelToggle[i].UpdateView();}
				}
			}
			mDrawType = DrawType.Item;
			mScrollInit = true;
			mState = State.Init;
			SetGridLayoutGroup(true);
			Sound.PlayDecideSE();
		}
	}


}
