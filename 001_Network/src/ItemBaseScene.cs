/*
 * Shared base for lists of owned items. Init or a tab change sets mState to Init. The next Update
 * then copies the owned stacks, rebuilds the buttons through SetParam and, if requested, scrolls
 * to the top before moving to Main. SetParam picks filters from mDrawType, getFilterItems applies
 * them, and AddObjectItem reuses hidden buttons from a pool. OnButtonClick either uses an item or
 * sends it as a gift to m_targetUserId, and both paths request another rebuild after they
 * complete.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using Network;

/// <summary>
/// 所持アイテム一覧の共通処理.
/// アイテムシーン、アイテムリストダイアログ、プレゼント送付(ItemPresentScene)、トレード(TradeWindowDialog)が使う
/// </summary>
public class ItemBaseScene : Dialog
{
	/// <summary>タブ (eToggle の番号)</summary>
	public enum TOGGLE_TYPE
	{
		ITEM = 0,			// アイテム
		AVATAR,				// アバター
		PRESENT_ITEM,		// 送付: アイテム
		PRESENT_AVATAR_FP,	// 送付: アバター
		PRESENT_AVATAR_GK,	// 送付: GKアバター
		PRESENT_EMBLEM,		// 送付: エンブレム

		NUM
	}

	/// <summary>表示する種類</summary>
	public enum DrawType
	{
		Item = 0,
		Avatar,				// アイテムシーンのアバター (ユニフォーム、エンブレム)
		PresentItem,
		PresentAvatarFP,
		PresentAvatarGK,
		PresentEmblem,
	}

	protected enum State
	{
		None = 0,
		Init,		// 一覧の作り直し
		Main,
	}

	//ボタンのプレハブ
	public GameObject eItemPrefab;
	public ScrollRect eScrollRect;
	public GridLayoutGroup eGridLayoutGroup;
	public Text eTitleText;
	public Text eInfoText;
	//アイテムが無い時の文言
	public Text eEmptyText;

	public Toggle[] eToggle = new Toggle[(int)TOGGLE_TYPE.NUM];
	public LabelToggle[] eLabelToggle = new LabelToggle[(int)TOGGLE_TYPE.NUM];

	[HideInInspector]
	public bool mIsDialog = false;

	//送付先
	protected int m_targetUserId;
	protected string m_targetClubName;

	protected DrawType mDrawType = DrawType.Item;
	protected State mState = State.None;
	protected bool mScrollInit = false;
	/// <summary>
	/// A copy of the list of owned stacks, taken on each rebuild. It holds the same ItemStack
	/// objects as the store, so the gift callback changes the stored counts directly.
	/// </summary>
	protected List<ItemStack> mItems = new List<ItemStack>();
	/// <summary>
	/// Button pool: mIsUse marks the buttons in the current list, and hidden buttons are reused
	/// before new ones are created.
	/// </summary>
	protected List<ButtonItem> mButtonItemList = new List<ButtonItem>();

	private ItemCategoryId m_focusCategory = ItemCategoryId.NONE;

	public override void Start()
	{
		// シーンとして置かれた時はダイアログの開始処理をしない
		if (mIsDialog)
		{
			base.Start();
		}
	}

	/// <summary>
	/// 初期化. focusItemCategoryId が NONE 以外ならそのカテゴリだけを並べる
	/// </summary>
	public void Init(ItemCategoryId focusItemCategoryId)
	{
		m_focusCategory = focusItemCategoryId;
		mDrawType = DrawType.Item;
		// mScrollInit makes the rebuild reset the scroll position. The rebuild itself waits for
		// the next Update.
		mScrollInit = true;
		mState = State.Init;
	}

	void Update()
	{
		if (mState == State.Init)
		{
			// A null item store gives an empty list, so the rebuild shows the empty text instead
			// of failing.
			mItems = GameStateManager.mItemStack.mValue != null ? GameStateManager.mItemStack.mValue.Values.ToList() : new List<ItemStack>();
			SetParam();
			if (mScrollInit && eScrollRect != null && eScrollRect.content != null)
			{
				mScrollInit = false;
				eScrollRect.content.anchoredPosition3D = Vector3.zero;
			}
			mState = State.Main;
		}
	}

	/// <summary>
	/// 表示する種類に合わせて一覧を作る
	/// </summary>
	protected virtual void SetParam()
	{
		AllHideObject();
		ItemStack[] stacks = null;
		switch (mDrawType)
		{
		case DrawType.Item:
			// Example: with a focus category set, only that category is listed. With NONE,
			// everything except avatars and emblems is listed, since those belong to the avatar
			// tab.
			stacks = m_focusCategory != ItemCategoryId.NONE ? getFilterItems(new ItemCategoryId[] { m_focusCategory }, null, null, false)
				: getFilterItems(null, new ItemCategoryId[] { ItemCategoryId.AVATAR, ItemCategoryId.EMBLEM }, null, false);
			break;
		case DrawType.Avatar:
			stacks = getFilterItems(new ItemCategoryId[] { ItemCategoryId.AVATAR, ItemCategoryId.EMBLEM }, null, null, false);
			break;
		case DrawType.PresentItem:
			stacks = getFilterItems(null, new ItemCategoryId[] { ItemCategoryId.AVATAR, ItemCategoryId.EMBLEM }, null, true);
			break;
		case DrawType.PresentAvatarFP:
			stacks = getFilterItems(new ItemCategoryId[] { ItemCategoryId.AVATAR }, null, new PlayerAvatarType[] { PlayerAvatarType.FieldPlayer }, true);
			break;
		case DrawType.PresentAvatarGK:
			stacks = getFilterItems(new ItemCategoryId[] { ItemCategoryId.AVATAR }, null, new PlayerAvatarType[] { PlayerAvatarType.GoalKeeper }, true);
			break;
		case DrawType.PresentEmblem:
			stacks = getFilterItems(new ItemCategoryId[] { ItemCategoryId.EMBLEM }, null, null, true);
			break;
		}
		foreach (ItemStack stack in stacks)
		{
			AddObjectItem(stack);
		}
		if (eEmptyText != null)
		{
			eEmptyText.gameObject.SetActive(stacks.Length == 0);
		}
	}

	/// <summary>
	/// 所持アイテムの絞り込み. categorys は含めるカテゴリ(null で全部)、exclude は除くカテゴリ、
	/// avatars はアバターの種類、isPresent なら他人に送れるものだけ. 個数 0 は除く
	/// </summary>
	protected ItemStack[] getFilterItems(ItemCategoryId[] categorys, ItemCategoryId[] exclude, PlayerAvatarType[] avatars, bool isPresent)
	{
		List<ItemStack> list = new List<ItemStack>();
		foreach (ItemStack stack in mItems)
		{
			ItemData data = ItemDataManager.Get(stack.item_id);
			// Stacks whose item is missing from the master, or whose count is zero or less, are
			// always dropped before any filter applies.
			if (data == null || stack.cnt <= 0)
			{
				continue;
			}
			// A stack must pass all four tests, and a null array turns its test off. Example:
			// categorys {AVATAR} with avatars {GoalKeeper} keeps only goalkeeper avatars.
			// isPresent also drops items whose other_can_present is 0.
			if ((categorys != null && !categorys.Contains(data.category))
				|| (exclude != null && exclude.Contains(data.category))
				|| (avatars != null && !avatars.Contains(data.avatar_player_type))
				|| (isPresent && data.other_can_present == 0))
			{
				continue;
			}
			list.Add(stack);
		}
		return list.ToArray();
	}

	/// <summary>
	/// 一覧にボタンを一つ足す (使っていないボタンがあれば使い回す)
	/// </summary>
	public ButtonItem AddObjectItem(ItemStack stack)
	{
		// Takes the first unused button in the pool. Only when every button is in use is a new one
		// instantiated and added to the pool.
		ButtonItem butt = mButtonItemList.FirstOrDefault(obj => !obj.mIsUse);
		if (butt == null)
		{
			butt = Instantiate(eItemPrefab).GetComponent<ButtonItem>();
			mButtonItemList.Add(butt);
		}
		butt.gameObject.SetActive(true);
		butt.mIsUse = true;
		butt.gameObject.transform.SetParent(eScrollRect.content.transform, false);
		butt.mItemScene = this;
		butt.SetParamItemStack(stack, ButtonItem.Type.Use);
		return butt;
	}

	/// <summary>アイテムシーンの「アイテム」のタブを押した時</summary>
	public void OnButtonClickToggleItem()
	{
		changeTab(TOGGLE_TYPE.ITEM, DrawType.Item);
	}

	/// <summary>アイテムシーンの「アバター」のタブを押した時</summary>
	public void OnButtonClickToggleAvatar()
	{
		changeTab(TOGGLE_TYPE.AVATAR, DrawType.Avatar);
	}

	/// <summary>
	/// 押されたタブがオンになった時、その種類で一覧を作り直す. オンのタブは押せなくし、他のタブを戻す
	/// </summary>
	void changeTab(TOGGLE_TYPE tab, DrawType drawType)
	{
		// Nothing happens unless this tab's toggle is on, so a tab being switched off causes no
		// rebuild.
		if (eToggle[(int)tab] == null || !eToggle[(int)tab].isOn)
		{
			return;
		}
		for (int i = 0; i < eToggle.Length; i++)
		{
			if (eToggle[i] != null && i != (int)tab)
			{
				eToggle[i].isOn = false;
				eToggle[i].enabled = true;
			}
		}
		// Disabling the active toggle stops it from being pressed again. The loop above turns the
		// other toggles off and re-enables them.
		eToggle[(int)tab].enabled = false;
		mDrawType = drawType;
		mScrollInit = true;
		mState = State.Init;
	}

	//全非表示
	public void AllHideObject()
	{
		foreach (ButtonItem obj in mButtonItemList)
		{
			// Each button frees its texture before it is hidden and marked free for reuse.
			obj.DeleteTexture();
			obj.gameObject.SetActive(false);
			obj.mIsUse = false;
		}
	}

	//GridLayoutGroupのオンオフ切替
	public void SetGridLayoutGroup(bool flg)
	{
		if (eGridLayoutGroup != null)
		{
			eGridLayoutGroup.enabled = flg;
		}
	}

	public void SetEmptyText(string text)
	{
		if (eEmptyText != null)
		{
			eEmptyText.text = text;
		}
	}

	/// <summary>
	/// アイテムのボタンを押した時. 送付中なら送付先へプレゼントし、そうでなければ使う
	/// </summary>
	public virtual void OnButtonClick(ItemStack data)
	{
		if (mDrawType == DrawType.Item)
		{
			// In the plain item view the dialog offers Use. A confirmed use calls ItemManager,
			// whose callback rebuilds the list whatever the outcome.
			DialogManager.mInstance.CallItemUseSell(ItemDialog.ButtonType.UseClose, data, (dialog, result) => {
				if (result == (int)ItemDialog.Result.Use)
				{
					ItemManager.mInstance.ItemUse(data.item_id, success => { mState = State.Init; });
				}
			});
			return;
		}
		DialogManager.mInstance.CallItemUseSell(ItemDialog.ButtonType.PresentClose, data, (dialog, result) => {
			if (result != (int)ItemDialog.Result.Present)
			{
				return;
			}
			int cnt = ((ItemDialog)dialog).GetInputValue();
			new MessageSendGift(message => {
				if (!message.IsSuccessful)
				{
					return false;
				}
				// 送った分を所持数から引く
				data.cnt -= cnt;
				// Example: holding 5 and sending 2 leaves 3, and the stack stays. Sending all 5
				// leaves 0, and the stack is removed from the shared store by item id.
				if (data.cnt <= 0)
				{
					GameStateManager.mItemStack.mValue.Remove(data.item_id);
				}
				mState = State.Init;
				return true;
			}, m_targetUserId, data.item_id, cnt).Send();
		});
	}

	//クローズボタン
	public void OnButtonClickClose()
	{
		Sound.PlayCancelSE();
		AllHideObject();
		Finish((int)Dialog.SELECT_BUTTON.CLOSE);
	}

	//終了時
	public void Exit()
	{
		AllHideObject();
		// With mState at None, Update does not rebuild until Init or a tab change.
		mState = State.None;
	}
}
