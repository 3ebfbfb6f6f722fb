/*
 * Drives the use of one item from a chosen category through a chain of server requests and
 * dialogs, and can also report which stack a category would use. ItemUse or ItemUseCategory stores
 * the item id, category and caller callback in static fields, then asks the server for that
 * category's stacks. CallbackMessage stores the reply in mItems, which chooses a stack in
 * ItemUseDialogDraw; a confirmation dialog leads to CheckItemUse, which sends the use request
 * whose reply comes back to CallbackMessage. Only one use can be in progress at a time, and every
 * branch ends by invoking the stored callback once and clearing it. Only the success dialog
 * reports true.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


/** <summary>
 * アイテム管理.
 * </summary> */
public class ItemManager : MonoBehaviour
{
	/// <summary>
	/// Set back to BEFORE_SEND when a ticket use starts and overwritten by every exp-ticket reply, so a
	/// retry can see the result of the previous attempt of the same use.
	/// </summary>
	public Network.StatusCode mUseTicketResultCode = Network.StatusCode.BEFORE_SEND;

	/// <summary>
	/// Holds the stacks from the latest GET_USER_ITEM_STACKS reply, so it may contain only one
	/// category. GetUseItemCategory fills it from the GameStateManager cache only while it is null.
	/// The no-stock branch of ItemUseDialogDraw overwrites it with zero-count stacks.
	/// </summary>
	List<ItemStack> mItems;
	
	/// <summary>
	/// Shared by every step of a use: ItemUse sets it, and ItemUseDialogDraw replaces it with the
	/// chosen stack. The reply handlers then decrement it, name it in dialogs and resend it in
	/// retries.
	/// </summary>
	static int mItemId;
	static ItemCategoryId mCategoryId;
	
	/// <summary>
	/// Holds the caller's callback for the current use. A second ItemUse before the first finishes
	/// replaces it, so the first caller is never answered.
	/// </summary>
	static Callback mCallback = null;

	public enum SkillSlotNumber
	{
		SLOT_1 = 1,
		SLOT_2 = 2,
		SLOT_3 = 3,
	}

	public delegate void Callback(bool isSuccess);

	/// <summary>
	/// Tickets filtered by the three flags below; rebuilt by GetUseItemCategory and
	/// ItemUseDialogDraw, and not used to choose the returned or shown stack.
	/// </summary>
	List<ItemStack> mItemList;

	/** <summary>
	 * 経験値チケット使用できるのは、プレイヤー、クラブ、ギルドそれぞれ
	 * ブーツがあれば使用ができるのでそのチェック用フラグ味
	 * </summary> */
	bool mPlayerTicket = false;		// プレイヤー用のアイテム取得してたか
	bool mUserTicket = false;		// ユーザー用のアイテム取得してたか
	bool mGuildTicket = false;		// ギルド用のアイテム取得してたか

	/** <summary>アイテム一覧取得時のコールバック.</summary> */
	Callback mGetItemStackCallback;

	/** <summary>
	 * マネージャー.
	 * </summary> */
	static ItemManager m_instance = null;

	/** <summary>マネージャーの単一インスタンス.</summary> */
	public static ItemManager mInstance { get { return GetInstance(); } }

	/** <summary>このクラスの唯一のインスタンスを返す.</summary> */
	public static ItemManager GetInstance()
	{
		// Created lazily on a new GameObject named ItemManager, so the first access from anywhere
		// creates the manager.
		if(m_instance == null) {
			GameObject obj = new GameObject();
			m_instance = obj.AddComponent<ItemManager>();
			obj.name = "ItemManager";
		}
		return m_instance;
	}


	/// <summary>
	/// Every outcome, including a closed shop or a failed youth-protection check (ITEM only),
	/// reports false to the callback; no purchase result is passed on.
	/// </summary>
	public void ItemShop(ItemShopDialog.DrawType drawType,int shop_item_id,Callback callback)
	{
		if (drawType == ItemShopDialog.DrawType.ITEM)
		{
			ItemShopDialog.ShowYoungProtectIfNeed(
				callback	:	() =>
				{
					DialogManager.mInstance.CallShopListDialog(drawType,shop_item_id,
						 (Dialog dialog, int result) =>
						 {
							 if (callback != null) {
								 callback.Invoke(false);
							 }

						 }
					);
				},
				failCallback	:
				() =>
				{
					if (callback != null) {
						callback.Invoke(false);
					}
				}
				);
		} else {
			DialogManager.mInstance.CallShopListDialog(drawType,shop_item_id,
				(Dialog dialog, int result) =>
				{
					if (callback != null) {
						callback.Invoke(false);
					}
				}
			);
		}
	}

	/** <summary>アイテム使用.</summary> */
	public void ItemUse(int item_id,Callback callback)
	{
		// Only the category of the item is used from here on; the stack to use is chosen again
		// once the server's list arrives.
		mItemId = item_id;
		
		ItemData item_data = ItemDataManager.Get(item_id);
		ItemUseCategory(item_data.category,callback);
	}

	/** <summary>アイテムを使用する場合のカテゴリ.</summary> */
	public void ItemUseCategory(ItemCategoryId category,Callback callback){
		mCategoryId = category;
		mCallback = callback;
		// アイテムの使用条件の再構築
		new Network.MessageGetUserItemStacks(CallbackMessage,(int)category).Send();
	}

	/** <summary>アイテム一覧を取得</summary> */
	public void GetItemStacks(ItemCategoryId category_id,Callback callback)
	{
		// Shares mItems and the GameStateManager cache with the use flow, but reports through its
		// own callback and opens no dialog.
		mGetItemStackCallback = callback;
		new Network.MessageGetUserItemStacks(CallbackMessageItemStack , (int)category_id).Send();
	}

	/** <summary>カテゴリ毎使用するアイテム取得.</summary> */
	public ItemStack GetUseItemCategory(ItemCategoryId category_id)
	{
		ItemStack is_data = null;
		// Loaded from the cache only once; later calls reuse whatever mItems holds.
		if (mItems == null) {
			var items = GameStateManager.mItemStack.mValue;
			mItems = items.Values.ToList();
		}

		switch((ItemCategoryId)category_id){
		case ItemCategoryId.EXP_UP_TICKET:
			if (mItemList == null) {
				mItemList = new List<ItemStack>();
			}
			mItemList.Clear();
			foreach(ItemStack is_item in mItems){
				ExperienceTicketsDataManager.LoadIfEmpty(-1);
				ExperienceTicketsData et_data = ExperienceTicketsDataManager.GetItemId(is_item.item_id);
				if(et_data != null){
					// Stacks with no ticket data are skipped. Types 4 and 5 are kept if either of
					// their two flags is set, and type 6 and unknown types are always kept.
					switch((int)et_data.experience_type){
					case 1:	// プレイヤー
						if(mPlayerTicket){
							mItemList.Add(is_item);
						}
						break;
					case 2:	// クラブ
						if(mUserTicket){
							mItemList.Add(is_item);
						}
						break;
					case 3:	// ギルド
						if(mGuildTicket){
							mItemList.Add(is_item);
						}
						break;
					case 4:	// プレイヤーとユーザー
						if(mPlayerTicket){
							mItemList.Add(is_item);
						}else if(mUserTicket){
							mItemList.Add(is_item);
						}
						break;
					case 5:	// ユーザーとギルド
						if(mUserTicket){
							mItemList.Add(is_item);
						}else if(mGuildTicket){
							mItemList.Add(is_item);
						}
						break;
					case 6:	// 全て
						mItemList.Add(is_item);
						break;
					default:
						mItemList.Add(is_item);
						break;
					}
				}
			}
			// The returned stack is the first held stack of the category, not the first of the
			// filtered mItemList.
			is_data = mItems.Find(s => (ItemCategoryId)s.category == category_id);
			if(is_data == null){
				// With no stack of the category held, a stack for the last used item id is built
				// with its held count, which may be zero.
				int count = GameStateManager.HaveItemStack(mItemId);
				is_data = new ItemStack(mItemId,count);
			}
			break;
		default:
			ItemData item_data = null;
			// Preference order of (other_can_present, other_can_trade). A held stack with (0,0)
			// wins over (0,1), then (1,0), then (1,1); stacks with other values never match here.
			int[][] arrCondition = new int[][]{ new int[]{ 0, 0 }, new int[]{ 0, 1 }, new int[]{ 1, 0 }, new int[]{ 1, 1 }};
			foreach (int[] item in arrCondition)
			{
				foreach (ItemStack itemStack in mItems) {
					// カテゴリが違ったら無視
					if ( (ItemCategoryId)itemStack.category != category_id ) continue;
					
					ItemData itemData = ItemDataManager.Get(itemStack.item_id);
					
					if (itemData.other_can_present == item[0] && itemData.other_can_trade == item[1])
					{
						is_data = itemStack;
						item_data = itemData;
						break;
					}
				}
				
				// Leaves the outer loop at the first condition pair that matched, so a less
				// preferred pair is not checked.
				if (is_data != null) break;
			}
			// ストックしてない場合
			if (is_data == null)
			{
				// If nothing of the category is held, the choice is made among zero-count stacks
				// for every master item of the category; mItems, which other lookups read, is kept.
				List<ItemStack> unheldItems = new List<ItemStack>();
				int item_num = ItemDataManager.GetItemCountFromCategoryID(category_id);
				for (int i=0; i< item_num;i++)
				{
					ItemData item_data_w = ItemDataManager.GetItemFromCategoryID(category_id, i);
					ItemStack item_stack_w = new ItemStack(item_data_w.id,0);
					unheldItems.Add(item_stack_w);
				}
				foreach (ItemStack itemStack in unheldItems)
				{
					if (is_data == null)
					{
						is_data = itemStack;
						item_data = ItemDataManager.Get(itemStack.item_id);
						continue;
					}
					
					ItemData itemData = ItemDataManager.Get(itemStack.item_id);
					
					// The choice starts at the first item and moves to a later one only while the
					// current pick lacks either flag. Example: flags (0,1), (1,1), (1,1) select
					// the second item, which is then kept.
					if ((item_data.other_can_present == 0 || item_data.other_can_trade == 0) &&
					    (itemData.other_can_present != 0 && itemData.other_can_trade != 0))
					{
						is_data = itemStack;
						item_data = itemData;
						continue;
					}
				}
			}
			break;
		}

		return is_data;
	}

	/** <summary>アイテム選択ダイアログ描画.</summary> */
	void ItemUseDialogDraw()
	{
		ItemStack select_item_stack = null;

		// Same work as GetUseItemCategory, but this also opens dialogs and changes mItemId and
		// mItems.
		switch((ItemCategoryId)mCategoryId){
		case ItemCategoryId.EXP_UP_TICKET:
			if (mItemList == null) {
				mItemList = new List<ItemStack>();
			}
			mItemList.Clear();
			foreach(ItemStack is_item in mItems){
				ExperienceTicketsDataManager.LoadIfEmpty(-1);
				ExperienceTicketsData et_data = ExperienceTicketsDataManager.GetItemId(is_item.item_id);
				if(et_data != null){
					switch((int)et_data.experience_type){
					case 1:	// プレイヤー
						if(mPlayerTicket){
							mItemList.Add(is_item);
						}
						break;
					case 2:	// クラブ
						if(mUserTicket){
							mItemList.Add(is_item);
						}
						break;
					case 3:	// ギルド
						if(mGuildTicket){
							mItemList.Add(is_item);
						}
						break;
					case 4:	// プレイヤーとユーザー
						if(mPlayerTicket){
							mItemList.Add(is_item);
						}else if(mUserTicket){
							mItemList.Add(is_item);
						}
						break;
					case 5:	// ユーザーとギルド
						if(mUserTicket){
							mItemList.Add(is_item);
						}else if(mGuildTicket){
							mItemList.Add(is_item);
						}
						break;
					case 6:	// 全て
						mItemList.Add(is_item);
						break;
					default:
						mItemList.Add(is_item);
						break;
					}
				}
			}
			// The shown stack is the first entry of the reply, whatever its ticket type.
			if(mItems.Count > 0){
				select_item_stack = mItems[0];
			}else{
				int count = GameStateManager.HaveItemStack(mItemId);
				select_item_stack = new ItemStack(mItemId,count);
			}
			mItemId = select_item_stack.item_id;
			// Result 0 is the use button. A zero count leads to the shop offer instead of a use
			// request; any other result ends the use with false.
			DialogManager.mInstance.CallItemUseSell(ItemDialog.ButtonType.UseClose, select_item_stack, (Dialog dialog, int result) => {
				if(result == 0){
					if(select_item_stack.cnt > 0){
						CheckItemUse(select_item_stack);
					}else{
						NoItemDialog();
					}
				}else{
					if (mCallback != null) {
						mCallback.Invoke(false);
						mCallback = null;
					}
				}
			}, null);
			break;
		default:
			ItemData item_data = null;
			// This loop does not filter by category, since mItems holds the reply for mCategoryId.
			int[][] arrCondition = new int[][]{ new int[]{ 0, 0 }, new int[]{ 0, 1 }, new int[]{ 1, 0 }, new int[]{ 1, 1 }};
			foreach (int[] item in arrCondition)
			{
				foreach (ItemStack itemStack in mItems)
				{
					ItemData itemData = ItemDataManager.Get(itemStack.item_id);
					
					if (itemData.other_can_present == item[0] && itemData.other_can_trade == item[1])
					{
						select_item_stack = itemStack;
						item_data = itemData;
						break;
					}
				}
				
				if (select_item_stack != null) break;
			}
			
			// ストックしてない場合
			if (select_item_stack == null)
			{
				// Replaces the reply with zero-count stacks for every master item of the category.
				// These always lead to NoItemDialog below.
				mItems.Clear();
				int item_num = ItemDataManager.GetItemCountFromCategoryID(mCategoryId);
				for (int i=0; i< item_num;i++)
				{
					ItemData item_data_w = ItemDataManager.GetItemFromCategoryID(mCategoryId, i);
					ItemStack item_stack_w = new ItemStack(item_data_w.id,0);
					mItems.Add(item_stack_w);
				}
				foreach (ItemStack itemStack in mItems)
				{
					if (select_item_stack == null)
					{
						select_item_stack = itemStack;
						item_data = ItemDataManager.Get(itemStack.item_id);
						continue;
					}
					
					ItemData itemData = ItemDataManager.Get(itemStack.item_id);
					
					if ((item_data.other_can_present == 0 || item_data.other_can_trade == 0) &&
					    (itemData.other_can_present != 0 && itemData.other_can_trade != 0))
					{
						select_item_stack = itemStack;
						item_data = itemData;
						continue;
					}
				}
			}
			// The chosen id becomes mItemId, so later dialogs and the use request refer to this
			// stack.
			mItemId = select_item_stack.item_id;
			if (select_item_stack.cnt > 0) {
				UseSelectDialog (select_item_stack);
			} else {
				NoItemDialog ();
			}
			break;
		}
	}

	/** <summary>アイテム残り少ないことを通知するダイアログ描画.</summary> */
	void NoItemDialog()
	{
		// Yes (result 1) opens the shop for mItemId; the shop's close still ends the use with
		// false.
		string message = TextDataManager.Change("MSG_TEAMTRAINING_D_NOITEM");
		ItemData item_data = ItemDataManager.Get(mItemId);
		message = TextFormatter.Format(message,item_data.name);
		DialogManager.mInstance.CallAppliDialogBase(message
		                                            , BaseDialog.ButtonType.YesNoClose
		,(Dialog dialog, int result) =>
		{
			if (result == 1) {
				ItemShopDraw();
			}else{
				if (mCallback != null) {
					mCallback.Invoke(false);
					mCallback = null;
				}
			}
		});
	}

	/** <summary>アイテムリスト描画.</summary> */
	void ItemShopDraw()
	{
		ItemShop(
			ItemShopDialog.DrawType.ITEM,
			mItemId,
			(isSuccess) => {
			if (mCallback != null) {
				mCallback.Invoke(false);
				mCallback = null;
			}
		});
	}

	/** <summary>数量ある場合の使用確認.</summary> */
	void UseSelectDialog(ItemStack item_stack)
	{
		if (item_stack == null) return;
		ItemData itemData = ItemDataManager.Get(item_stack.item_id);
		if (itemData != null) {
			string message = string.Empty;
			// Only category 2 gets a message text; other categories format the empty string.
			if (item_stack.category == 2) {
				message = TextDataManager.Change("MSG_MATCH_BEFORE_D_USE_ITEM_CHECK1");
			}
			message = TextFormatter.Format(message,itemData.name,item_stack.cnt);
			DialogManager.mInstance.CallAppliDialogBase (
				message,
				BaseDialog.ButtonType.YesNoClose,
				(Dialog dialog, int result) => {
					if (result == 1) {
						CheckItemUse (item_stack);
					} else {
						if (mCallback != null) {
							mCallback.Invoke (false);
							mCallback = null;
						}
					}
				}
			)
				;
		}
	}

	/** <summary>アイテムの使用チェック.</summary> */
	bool CheckItemUse(ItemStack item_stack)
	{
		// Set only when a use request is sent. Otherwise the OK dialog below ends the use with
		// false, and the request's reply goes to CallbackMessage.
		bool user_use = false;
		string message = string.Empty;
		ItemData item_data = ItemDataManager.Get(item_stack.item_id);
		if(item_data != null){
			switch(item_data.category){
			case ItemCategoryId.FOR_TRAINING:
				message = "MSG_ITEM_D_TRAINING_SUPPLEMENT_DISCONTINUATION_NOTICE";
				break;
			case ItemCategoryId.FOR_MATCH:
				// 保有できる試合サポートアイテムの制限を超えているかどうか
				GameStateParam<UserData> userdata = GameStateManager.mUserData;
				UserData user_data = userdata.mValue;
				var clubLvData = ClubLevelDataManager.Get(user_data.level);
				// Match items are sent only while match_point is below the club level's
				// match_point_max; at or above it the limit message is shown.
				if( GameStateManager.mUserData.mValue.match_point < clubLvData.match_point_max){
					user_use = true;
					new Network.MessageUseItem(CallbackMessage, item_stack.item_id).Send();
				}else{
					message = "MSG_ITEM_D_COSTCHEAK2";
				}
				break;
			case ItemCategoryId.EXP_UP_TICKET:
				// 廃止されているか
				ExperienceTicketsDataManager.LoadIfEmpty(-1);
				ExperienceTicketsData et_data = ExperienceTicketsDataManager.GetItemId(item_stack.item_id);
				if( et_data == null || et_data.IsObsolete){
					// 使用できない
					message = "MSG_ITEM_D_EXP_BOOTS_DISCONTINUATION_NOTICE";
				}else{
					// Reset before the first request, so a later retry can tell what the previous
					// reply was.
					mUseTicketResultCode = Network.StatusCode.BEFORE_SEND;
					new Network.MessageUseExpTicket(CallbackMessage, item_stack.item_id, null, null).Send();
					user_use = true;
				}
				break;
			default:
				break;
			}
		}
		// For categories other than the three handled, message stays empty.
		if(!user_use){
			DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change(message)
			                                            , BaseDialog.ButtonType.Ok
			,(Dialog dialog, int result) =>
			{
				if (mCallback != null) {
					mCallback.Invoke(false);
					mCallback = null;
				}

			});
		}
		// Callers here do not read this value.
		return user_use;
	}

	/** <summary>アイテム使用時のダイアログ表示.</summary> */
	void ItemUseDialog(int id)
	{
		string message = string.Empty;
		ItemData item_data = ItemDataManager.Get(id);
		if(item_data != null){
			// Only match items and experience tickets get a message; other categories show an
			// empty one.
			switch(item_data.category){
			case ItemCategoryId.FOR_MATCH:
				message = "MSG_COMMON_D_USEITEM";
				message = TextDataManager.Change(message);
				message = TextFormatter.Format(message,item_data.name);
				break;
			case ItemCategoryId.EXP_UP_TICKET:
				message = "MSG_COMMON_D_USEITEM";
				message = TextDataManager.Change(message);
				message = TextFormatter.Format(message,item_data.name);
				break;
			}
		}
		DialogManager.mInstance.CallAppliDialogBase(
			message
		 , BaseDialog.ButtonType.Ok
		,(Dialog dialog, int result) => {
			if (mCallback != null) {
				// The only place that reports success to the caller.
				mCallback.Invoke(true);
				mCallback = null;
			}
		});
	}

	/// <summary>
	/// Handles all replies to requests sent with this callback. Returns true on success and on
	/// failures answered with a retry or error dialog, and false for the rest.
	/// </summary>
	bool CallbackMessage(Network.MessageBase message)
	{
		bool bResult = false;

		switch (message.messageNumber) {
		case Network.MESSAGE.GET_USER_ITEM_STACKS:
			var msg = (Network.MessageGetUserItemStacks)message;
			if ( msg.isSuccess ) {
				mItems = msg.mItems;
				var dictItemStack = mItems.ToDictionary(  data => data.item_id  , data => data );
				// Updates the shared cache for the reply's category before the selection runs.
				GameStateManager.mItemStack.UpdateData(dictItemStack , msg.Category);
				ItemUseDialogDraw();
				bResult = true;
			}else {
				if (mCallback != null) {
					mCallback.Invoke(false);
					mCallback = null;
				}
			}
			break;
		case Network.MESSAGE.USE_ITEM:
			Network.MessageUseItem mes_use = (Network.MessageUseItem)message;
			if(mes_use.isSuccess){
				// The local count is lowered by one after a successful use.
				GameStateManager.DecItemStack(mItemId, 1);
				ItemUseDialog(mItemId);
				bResult = true;
			}else{
				// A match item the server refuses shows an error dialog, which ends the use with
				// false. Any other failure ends the use at once.
				if(mes_use.m_Result == Network.StatusCode.ITEM_NEED_NOT_BE_USED){
					bResult = true;
					string error_message = string.Empty;
					ItemData use_item_data = ItemDataManager.Get(mItemId);
					if(use_item_data.category == ItemCategoryId.FOR_MATCH){
						error_message = "MSG_ITEM_D_COSTCHEAK2";
					}
					DialogManager.mInstance.CallAppliDialogError(TextDataManager.Change(error_message)
					                                             , BaseDialog.ButtonType.OkClose
					,(Dialog dialog, int result) =>
					{
						if (mCallback != null) {
							mCallback.Invoke(false);
							mCallback = null;
						}
					},mes_use.m_Result);
					
				}else{
					if (mCallback != null) {
						mCallback.Invoke(false);
						mCallback = null;
					}
				}
			}
			break;
		case Network.MESSAGE.USE_ITEM_TICKET:
			Network.MessageUseExpTicket mes_ticket = (Network.MessageUseExpTicket)message;
			if(mes_ticket.isSuccess){
				GameStateManager.DecItemStack(mItemId, 1);
				ItemUseDialog(mItemId);
				// Records success so a later use does not see an old retry code.
				mUseTicketResultCode = mes_ticket.m_Result;
				bResult = true;
			} else {
				// Kept before overwriting so the retry below can repeat the confirmation the user
				// already gave.
				var preResult = mUseTicketResultCode;
				mUseTicketResultCode = mes_ticket.m_Result;
				string item_name = string.Empty;
				ItemData item_data = ItemDataManager.Get(mItemId);
				if(item_data != null){
					item_name = item_data.name;
				}
				if(mes_ticket.m_Result == Network.StatusCode.REWRITING_TICKET){
					ExperienceTicketsDataManager.LoadIfEmpty(-1);
					ExperienceTicketsData et_data = ExperienceTicketsDataManager.GetItemId(mItemId);
					string target_name = string.Empty;
					if(et_data != null){
						int target_id = 0;		// 適用対象アイテム
						// Only club (2) and guild (3) tickets get a target item name; other types
						// keep id 0 and the name may stay empty.
						switch((int)et_data.experience_type){
						case 2:
							target_id = GameStateManager.mUserData.mValue.club_exp_item_id;
							break;
						case 3:
							target_id = GameStateManager.mUserData.mValue.guild_point_item_id;
							break;
						}
						ItemData target_data = ItemDataManager.Get(target_id);
						if(target_data != null){
							target_name = target_data.name;
						}
					}
					string text = TextDataManager.Change("MSG_ITEM_D_UPTIMERESET");
					text = TextFormatter.Format(text,target_name,item_name);
					DialogManager.mInstance.CallAppliDialogBase(text
					                                            , BaseDialog.ButtonType.YesNoClose
					,(Dialog dialog, int result) =>
					{
						if (result == 1) {
							// The third argument confirms the reset. The fourth repeats a
							// maintenance confirmation given on the previous attempt.
							int? replace = null;
							if (preResult == Network.StatusCode.ITEM_NOT_USE_BEFORE_MAINTENANCE) {
								replace = 1;
							}
							new Network.MessageUseExpTicket (CallbackMessage, mItemId, 1, replace).Send ();
						} else {
							if (mCallback != null) {
								mCallback.Invoke (false);
								mCallback = null;
							}
						}
					}
					);
					bResult = true;
				}else if(mes_ticket.m_Result == Network.StatusCode.ITEM_NOT_USE_BEFORE_MAINTENANCE){
					string text = TextDataManager.Change("MSG_ITEM_D_USE_MAINTECHECK");
					text = TextFormatter.Format(text,mes_ticket.GetMaintenanceStartAt(),item_name);
					DialogManager.mInstance.CallAppliDialogBase(text
					                                            , BaseDialog.ButtonType.YesNoClose
					,(Dialog dialog, int result) => {
						if(result == 1){
							int? replace = null;
							// Example: the first send (null,null) gets
							// ITEM_NOT_USE_BEFORE_MAINTENANCE and yes sends (null,1). If that gets
							// REWRITING_TICKET, yes sends (1,1), since the previous code was
							// maintenance.
							if(preResult == Network.StatusCode.REWRITING_TICKET){
								replace = 1;
							}
							new Network.MessageUseExpTicket(CallbackMessage, mItemId, replace, 1).Send();
						}else{
							if (mCallback != null) {
								mCallback.Invoke(false);
								mCallback = null;
							}
						}
					}
					);
					bResult = true;
				}else{
					// Any other ticket failure ends the use with false and shows no dialog.
					if (mCallback != null) {
						mCallback.Invoke(false);
						mCallback = null;
					}
				}
			}
			break;
		}
		return bResult;
	}

	/// <summary>
	/// Reply handler for GetItemStacks; it updates the same mItems and cache as the use flow, then
	/// reports once through mGetItemStackCallback and clears it.
	/// </summary>
	bool CallbackMessageItemStack(Network.MessageBase message)
	{
		var bResult = false;
		switch (message.messageNumber)
		{
		case Network.MESSAGE.GET_USER_ITEM_STACKS:
			var msg = (Network.MessageGetUserItemStacks)message;
			if ( msg.isSuccess )
			{
				mItems = msg.mItems;
				var dictItemStack = mItems.ToDictionary(  data => data.item_id  , data => data );
				GameStateManager.mItemStack.UpdateData(dictItemStack , msg.Category);
				if (mGetItemStackCallback != null) {
					mGetItemStackCallback.Invoke(true);
					mGetItemStackCallback = null;
				}
				bResult = true;
			}
			else
			{
				if (mGetItemStackCallback != null) {
					mGetItemStackCallback.Invoke(false);
					mGetItemStackCallback = null;
				}
			}
			break;
		}
		return bResult;
	}
}
