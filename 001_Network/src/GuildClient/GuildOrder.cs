/*
 * Shows the full profile of one user from the guild's wish-user list and sends close and OK
 * presses to GuildWishUserList. Init copies the member's emblem, nationality, names, level,
 * hometown, user ID and comment into the view, and labels are set separately on each enable.
 */
using UnityEngine;
using UnityEngine.UI;
using DataBase;

namespace GuildClient{
	//--------------------------------------------------------------------------
	/// <summary>
	/// ギルド　要望ユーザー一覧のスクリプト
	/// </summary>
	public class GuildOrder:MonoBehaviour{
		#region 変数

		public GuildScene eGuildScene;						// ギルドのシーンスクリプト
		public GuildWishUserList eGuildWishUserList;		// ギルド要望ユーザー一覧のスクリプト

		public Button eBtnClose;				// 右上×ボタン
		public RawImage eImageEmblem;			// エンブレム
		public RawImage eImageNationality;		// 国籍
		public Text eName;						// クラブ名
		public Text eHandleName;				// クラブ名(略)
		public Text eClubLevelValue;			// クラブレベル
		public Text eHomeTownValue;				// ホームタウン
		public Text eHeadCoachIdValue;			// ユーザーID
		public Text eMessageValue;				// メッセージスペースの値
		public Button eBtnOk;					// 応募ボタン
		public Image eBtnOkDisable;				// 応募ボタンDISABLE
		public Text eInfoText;					// 案内文
		public Text eClubLevel;					// クラブレベルテキスト
		public Text eHomeTown;					// ホームタウンテキスト
		public Text eHeadCoachId;				// ユーザーID（アカウントコード）テキスト
		public Text eMessage;					// メッセージテキスト
		public Text eBtnOkText;					// 応募ボタンテキスト
		#endregion

		#region UnityFunc 終了前処理
		//----------------------------------------------------------------------
		/// <summary>
		/// 終了前処理
		/// </summary>
		private void OnApplicationQuit(){
			//Destroy this object
			GameObject.Destroy(this);
		}
		#endregion
		#region UnityFunc OnEnable
		//----------------------------------------------------------------------
		/// <summary>
		/// OnEnable
		/// </summary>
		void OnEnable(){
			// Labels and the info text are refreshed on every enable, whether or not Init has been
			// called yet.
			localize();
		}
		#endregion

		#region ボタン押下処理

		//----------------------------------------------------------------------
		/// <summary>
		/// ×ボタンを押した時の処理
		/// </summary>
		public void ClickClose(){
			// Closing is left to the list, and nothing in this panel hides itself.
			eGuildWishUserList.ClickApplyClose();
		}
		//----------------------------------------------------------------------
		/// <summary>
		///応募ボタンを押した時の処理
		/// </summary>
		public void ClickOk(){
			// The OK press passes no member or ID, so the list must know on its own which member
			// this view shows.
			eGuildWishUserList.ClickApplyOk();
		}
		#endregion

		#region 更新処理

		//----------------------------------------------------------------------
		/// <summary>
		/// ギルドサーチ中身の初期化
		/// </summary>
		/// <param name="member">ギルド勧誘ユーザーリスト</param>
		public void Init(GuildMember member){
			// ギルドと国の情報を設定
			if( member != null ){
				//Emblem
				GameCommonManager.SetEmblemItemImage(eImageEmblem.gameObject, member.other_user.emblem_item_id);
				//国籍
				GameCommonManager.SetNationalityImage(eImageNationality.gameObject, member.other_user.nationality_id);

				//クラブ名
				eName.text			= member.other_user.club_name;
				//クラブ名
				eHandleName.text	= member.other_user.short_club_name;
				//クラブレベル
				eClubLevelValue.text = member.other_user.level.ToString();
				//ホームタウン
				HometownData hometownData = HometownDataManager.Get(member.other_user.hometown_id);
				// The Get result is used without a null check, so every hometown_id that reaches
				// here needs a matching HometownData record or this line throws.
				eHomeTownValue.text	= hometownData.name;
				// ユーザーID
				eHeadCoachIdValue.text	= member.other_user.user_id.ToString();
				// メッセージ
				eMessageValue.text	= member.comment;

				// The message value and OK button are made visible only on this non-null path. A
				// null member leaves their previous active state and all texts as they were.
				eMessageValue.gameObject.SetActive(true);
				eBtnOk.gameObject.SetActive(true);
			}
		}

		#endregion

		#region テキスト表示

		//----------------------------------------------------------------------
		/// <summary>
		/// テキストの設定
		/// </summary>
		private void localize(){

			// The guide text is set here, not in Init, so it stays the same for every member
			// shown.
			eInfoText.text	= TextDataManager.Change("MSG_GUILD_T_GUILDENTERGUID2");

			//ラベル
			eClubLevel.text	= TextDataManager.Change("MSG_GUILD_T_CLUBLEVEL");
			eHomeTown.text	= TextDataManager.Change("MSG_COMMON_T_HOMETOWN");
			eHeadCoachId.text	= TextDataManager.Change("MSG_COMMON_T_USERID");
			eMessage.text	= TextDataManager.Change("MSG_COMMON_T_GUILDMESSAGESPACETITLE1");

			//ボタン
			eBtnOkText.text	= TextDataManager.Change("MSG_COMMON_B_OK");
		}
		#endregion
	}
}
