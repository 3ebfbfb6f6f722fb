/*
 * Static helpers for trading: they load and hold one shared selected-item texture from a language
 * asset bundle, check whether another user may trade, show notification and login-day dialogs,
 * build footballer data from box entries, and total item counts. The texture lives in a static
 * field, so LoadLanguageTexture must run before GetItemSelectedTexture returns anything, and Clear
 * drops it for every caller at once. Trade limits, login-day limits, notify types and target types
 * are read from GameConstantDataManager on each call rather than cached.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

public static class TradeUtil
{
	
	/// <summary>
	/// Shared by all callers; null until LoadLanguageTexture finds the asset, and null again after
	/// Clear.
	/// </summary>
	private static Texture2D s_itemSelectedTexture;

	public static readonly string LANGUAGE_ASSET_BUNDLE_NAME = "language_item";
	public static readonly string ITEM_SELECTED_TEXTURE_NAME = "I_Selected_01";


	public static void LoadLanguageTexture()
	{
		// Reset first so any early return or missing asset leaves the getter returning null rather
		// than a texture from an earlier load.
		s_itemSelectedTexture = null;
		// These early returns also skip the UnLoadAssetBundle call below, which only runs once the
		// existence check has passed.
		if( AssetBundleLoader.mInstance == null)	return;
		if( AssetBundleLoader.mInstance.IsExistFile( LANGUAGE_ASSET_BUNDLE_NAME) == false)	return;
		AssetBundle bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal( LANGUAGE_ASSET_BUNDLE_NAME);
		if(bundle != null) {
			s_itemSelectedTexture = bundle.LoadAsset( ITEM_SELECTED_TEXTURE_NAME, typeof(Texture2D)) as Texture2D;
			bundle = null;
		}
		// Called whether or not the bundle came back non-null.
		AssetBundleLoader.mInstance.UnLoadAssetBundle();
	}
	
	
	public static void Clear()
	{
		s_itemSelectedTexture = null;
	}
	
	public static Texture2D GetItemSelectedTexture()
	{
		return s_itemSelectedTexture;
	}

	
	public static int GetTradeFootballerMax()
	{
		return GameConstantDataManager.Get( "MAX_TRADE_FOOTBALLER").intValue;		// トレードできるフットボーラー最大数
	}
	


	
	public static bool IsCanTrade( OtherUser other_user)
	{
		// All four checks must pass and && stops at the first failure; the login-day check runs
		// with dialog false, so this never opens a message. With PRESENT_LIMIT_LOGIN_DAY at 7, an
		// otherwise eligible user with 6 login days cannot trade.
		return ( FriendList.OtherUserUtil.IsSamePublisher( other_user) && FriendList.OtherUserUtil.IsSameDivision( other_user) && !FriendList.OtherUserUtil.IsTrading( other_user) && CheckTotalLoginDay( other_user, false));
	}


	public static bool CheckMyTotalLoginDay( bool dialog = false)
	{
		int total_login_day = GameStateManager.mUserData.mValue.total_login_day;
		int limit_login_day = GameConstantDataManager.Get( "PRESENT_LIMIT_LOGIN_DAY").intValue;
		// Inclusive comparison: with a limit of 7, exactly 7 total login days passes and 6 fails.
		bool ret = ( total_login_day >= limit_login_day);
		// The dialog appears only when the caller asks for it and the check fails; the message
		// text is formatted with the limit, not the user's own count.
		if( dialog) {
			if( ret == false) {
				string messeage = string.Format( TextDataManager.Change( "MSG_FRIENDSHIP_D_PLAYERPLAYTIMESHORTAGE01"), limit_login_day);
				DialogManager.mInstance.CallAppliDialogBase( messeage, BaseDialog.ButtonType.Ok, null, true, null, false, TextAnchor.UpperCenter);
			}
		}
		return ret;
	}

	public static bool CheckTotalLoginDay( OtherUser other_user, bool dialog = false)
	{
		// A null user fails without any dialog, even when dialog is true.
		if( other_user == null)	return false;
		int total_login_day = other_user.total_login_day;
		int limit_login_day = GameConstantDataManager.Get( "PRESENT_LIMIT_LOGIN_DAY").intValue;
		bool ret = ( total_login_day >= limit_login_day);
		if( dialog) {
			if( ret == false) {
				string messeage = string.Format( TextDataManager.Change( "MSG_FRIENDSHIP_D_TARGETPLAYERPLAYTIMESHORTAGE01"), limit_login_day);
				DialogManager.mInstance.CallAppliDialogBase( messeage, BaseDialog.ButtonType.Ok, null, true, null, false, TextAnchor.UpperCenter);
			}
		}
		return ret;
	}



	public static void DispNotify( TradeNotify trade_notify)
	{
		if( trade_notify != null) {
			// A type matching none of the branches leaves this empty, and the dialog below still
			// opens with it.
			string messeage = string.Empty;
			string club_name = trade_notify.target_club_name;
			if( trade_notify.type == GameConstantDataManager.Get( "TRADE_NOTIFY_TYPE_REQUEST").intValue) {					// トレード申請
				messeage = string.Format( TextDataManager.Change( "MSG_TRADE_D_ANNOUNCE02"));
			} else if( trade_notify.type == GameConstantDataManager.Get( "TRADE_NOTIFY_TYPE_RESPONSE").intValue) {				// OKかキャンセル
				messeage = string.Format( TextDataManager.Change( "MSG_TRADE_D_ANNOUNCE03"));
			} else if( trade_notify.type == GameConstantDataManager.Get( "TRADE_NOTIFY_TYPE_CANCELED_DEAD").intValue) {					// トレード報告（自動キャンセル）
				messeage = string.Format( TextDataManager.Change( "MSG_TRADE_D_TRADECANCELREPORT"));
			} else if( trade_notify.type == GameConstantDataManager.Get( "TRADE_NOTIFY_TYPE_COMPLETE").intValue) {				// トレード完了（クラブ名）様とのトレードがかんりょうしました。
				// Only the completion and ticket-return messages are formatted with the target
				// club name.
				messeage = string.Format( TextDataManager.Change( "MSG_TRADE_D_TRADECOMPLETION"), club_name);
			} else if( trade_notify.type == GameConstantDataManager.Get( "TRADE_NOTIFY_TYPE_BACK_TRADE_TICKET").intValue) {		// トレード券返却（クラブ名）様とのトレードはキャンセルされました。トレード券は返却されるので確認してください。
				messeage = string.Format( TextDataManager.Change( "MSG_TRADE_D_ANNOUNCE01"), club_name);
			}
			DialogManager.mInstance.CallAppliDialogBase( messeage, BaseDialog.ButtonType.Ok, null, true, null, false, TextAnchor.UpperCenter);
		}
	}


	public static OwnedFootballerData CreateOwnedFootballerData( UserBox user_box, OtherUser other_user = null)
	{
		if( user_box == null)	return null;
		return CreateOwnedFootballerData( user_box.target_type, user_box.target_value, user_box.cnt, other_user);
	}

	public static OwnedFootballerData CreateOwnedFootballerData( UserBoxTradeFootballer trade_box, OtherUser other_user = null)
	{
		if( trade_box == null)	return null;
		return CreateOwnedFootballerData( trade_box.target_type, trade_box.target_value, trade_box.cnt, other_user);
	}
	
	/// <summary>
	/// Returns null when no user data is available or the type is neither the PC nor the max
	/// footballer type. For the caller's own data cnt becomes the PC footballer's level, so cnt 3
	/// gives level 3; for another user the level is fixed at 1 and cnt is ignored.
	/// </summary>
	public static OwnedFootballerData CreateOwnedFootballerData( int target_type, int target_value, int cnt, OtherUser other_user = null)
	{
		OwnedFootballerData owned_footballer_data = null;
		UserData userData = null;
		// A null other_user means the footballer belongs to the local player.
		bool is_mydata = ( other_user == null);
		if( is_mydata) {
			userData = GameStateManager.mUserData.mValue;
		} else {
			userData = other_user.GetConvertUserData();
		}
		if( userData != null) {

			if( target_type == GameConstantDataManager.Get( "TARGET_TYPE_PC_FOOTBALLER").intValue) {				// PC版
				owned_footballer_data = new OwnedFootballerData( 0, userData.user_id, OwnedFootballerType.Pc, target_value);
				if( is_mydata) {
					owned_footballer_data.level = cnt;
					owned_footballer_data.SetupMyTeam( 0);
				} else {
					owned_footballer_data.level = 1;
					owned_footballer_data.SetupOtherTeam( 0);
				}

			} else if( target_type == GameConstantDataManager.Get( "TARGET_TYPE_MAX_FOOTBALLER").intValue) {		// 最大値設定
				// Here target_value is a MaxFootballerData id; the footballer id itself comes from
				// that record's pc_footballer_id.
				MaxFootballerData maxFootballerData = MaxFootballerDataManager.Get( target_value);
				owned_footballer_data = new OwnedFootballerData( 0, userData.user_id, OwnedFootballerType.Pc, maxFootballerData.pc_footballer_id);
				if( is_mydata) {
					owned_footballer_data.SetupMaxFootballer( maxFootballerData);
				} else {
					owned_footballer_data.level = 1;
					owned_footballer_data.SetupOtherTeam( 0);
				}
			}
		}
		return owned_footballer_data;
	}


	/// <summary>
	/// Sums cnt over all stacks, so counts 2 and 3 give 5; a null or empty list gives 0.
	/// </summary>
	public static int CalcItemTotalNum( List<UserItemStack> item_list)
	{
		int ret = 0;
		if( item_list != null) {
			for( int i = 0; i < item_list.Count; i++) {
				ret += item_list[ i].cnt;
			}
		}
		return ret;
	}

}
