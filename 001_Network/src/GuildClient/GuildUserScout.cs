/*
 * Shows one scout offer made to the player, with the scouting club's profile and the conditions it
 * asks for, and forwards close, apply and cancel presses to GuildOfferList. Init fills the view
 * from a GuildScoutUser and a MODE. APPLY exposes an input field and the apply button, and DELETE
 * exposes the stored message and the cancel button. Labels are refreshed separately on each
 * enable.
 */
using UnityEngine;
using UnityEngine.UI;
using DataBase;

namespace GuildClient{
	//--------------------------------------------------------------------------
	/// <summary>
	/// ギルド　勧誘リストのスクリプト(自分が誘われている場合)
	/// </summary>
	public class GuildUserScout:MonoBehaviour{
		#region 列挙型

		/// <summary>
		/// NUM is not a usable mode: passed to Init, it shows the message but hides both buttons
		/// and the input field.
		/// </summary>
		public enum MODE{								// 勧誘リストステート
			APPLY = 0,	// 応募
			DELETE,		// 取消
			NUM,
		}

		#endregion
		#region 変数

		public GuildScene eGuildScene;						// ギルドのシーンスクリプト
		public GuildOfferList eGuildOfferList;				// ギルド勧誘ユーザー一覧のスクリプト

		public Button eBtnClose;				// 右上×ボタン
		public RawImage eImageEmblem;			// エンブレム
		public RawImage eImageNationality;		// 国籍
		public Text eName;						// クラブ名
		public Text eHandleName;				// クラブ略称名
		public Text eClubLevelValue;			// クラブレベル
		public Text eHomeTownValue;				// ホームタウン
		public Text eHeadCoachIdValue;			// ユーザーID
		public Text eNationalityValue;			// 国籍
		public Text eLanguageValue;				// 言語
		public Text eStanceValue;				// 提示条件
		public Text eMessageValue;				// メッセージスペースの値

		public InputField eInputField;			// 応募メッセージスペース
		public Button eBtnApply;				// 応募ボタン
		public Button eBtnDelete;				// 取消ボタン

		public Text eClubLevel;					// クラブレベルテキスト
		public Text eHomeTown;					// ホームタウンテキスト
		public Text eHeadCoachId;				// ユーザーID（アカウントコード）テキスト
		public Text eNationality;				// 国籍テキスト
		public Text eLanguage;					// 言語テキスト
		public Text eStance;					// 提示条件テキスト

		public Text eMessage;					// メッセージテキスト
		public Text eBtnApplyText;				// 応募ボタンテキスト
		public Text eBtnDeleteText;				// 取消ボタンテキスト

		/// <summary>
		/// Defaults to APPLY and is overwritten by each Init call.
		/// </summary>
		private MODE m_mode = MODE.APPLY;		// 現在のモード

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
			// Static labels are rewritten on each enable, whether or not Init has run.
			localize();
		}
		#endregion
		#region UnityFunc Update
		//----------------------------------------------------------------------
		/// <summary>
		/// Update
		/// </summary>
		void Update(){
		}
		#endregion

		#region ボタン押下処理

		//----------------------------------------------------------------------
		/// <summary>
		/// ×ボタンを押した時の処理
		/// </summary>
		public void ClickClose(){
			// The panel only reports the press, and GuildOfferList handles the close.
			eGuildOfferList.ClickOfferClose();
		}
		//----------------------------------------------------------------------
		/// <summary>
		/// 応募ボタンを押した時の処理
		/// </summary>
		public void ClickApply(){
			// Apply and cancel presses carry no data about the offer, so the receiving list has to
			// know which offer is open.
			eGuildOfferList.ClickOfferApply();
		}
		//----------------------------------------------------------------------
		/// <summary>
		/// 取消ボタンを押した時の処理
		/// </summary>
		public void ClickDelete(){
			eGuildOfferList.ClickOfferDelete();
		}
		#endregion

		#region 初期化処理

		//----------------------------------------------------------------------
		/// <summary>
		/// ギルドサーチ中身の初期化
		/// </summary>
		/// <param name="scout_user">ギルド勧誘ユーザー</param>
		/// <param name="mode">モード</param>
		public void Init(GuildScoutUser scout_user,MODE mode){
			// The mode is stored even when scout_user is null, but the visibility switches below
			// only run for a non-null offer.
			m_mode = mode;

			if( scout_user != null ){
				//Emblem
				GameCommonManager.SetEmblemItemImage(eImageEmblem.gameObject, scout_user.other_user.emblem_item_id);
				//国籍
				GameCommonManager.SetNationalityImage(eImageNationality.gameObject, scout_user.other_user.nationality_id);

				//クラブ名
				eName.text			= scout_user.other_user.club_name;
				//クラブ名
				eHandleName.text	= scout_user.other_user.short_club_name;
				//クラブレベル
				eClubLevelValue.text = scout_user.other_user.level.ToString();
				//ホームタウン
				HometownData hometownData = HometownDataManager.Get(scout_user.other_user.hometown_id);
				// Used without a null check, so hometown_id must resolve to a record. The three
				// lookups below are null-checked, and when they find nothing they leave their old
				// text.
				eHomeTownValue.text	= hometownData.name;
				// ユーザーID
				eHeadCoachIdValue.text	= scout_user.other_user.user_id.ToString();
				// 国籍
				NationalityData nationality =  NationalityDataManager.Get( scout_user.hope_nationality_id );
				if( nationality != null ){
					eNationalityValue.text	= nationality.name;
				}
				// 言語
				LanguageData language = LanguageDataManager.Get( scout_user.hope_language_id );
				if( language != null ){
					eLanguageValue.text	= language.name;
				}
				// 提示条件
				GuildScoutStanceData stance = GuildScoutStanceDataManager.Get( scout_user.hope_stance );
				if( stance != null ){
					eStanceValue.text	= stance.text;
				}
				// メッセージ
				eMessageValue.text	= scout_user.message;

				// フラグを切り替えて状態の切り替え
				eMessageValue.gameObject.SetActive(m_mode != MODE.APPLY);
				// Worked case: APPLY hides the message, shows the input field and apply button,
				// and hides cancel. DELETE shows the message and cancel and hides the input field
				// and apply.
				eInputField.gameObject.SetActive(m_mode == MODE.APPLY);
				eBtnApply.gameObject.SetActive(m_mode == MODE.APPLY);
				// Cancel is tested against DELETE exactly, while the others test APPLY, so only
				// these two values give a usable button.
				eBtnDelete.gameObject.SetActive(m_mode == MODE.DELETE);
			}
		}

		#endregion

		#region テキスト表示

		//----------------------------------------------------------------------
		/// <summary>
		/// テキストの設定
		/// </summary>
		private void localize(){
			//ラベル
			eClubLevel.text	= TextDataManager.Change("MSG_GUILD_T_CLUBLEVEL");
			eHomeTown.text	= TextDataManager.Change("MSG_COMMON_T_HOMETOWN");
			eHeadCoachId.text	= TextDataManager.Change("MSG_COMMON_T_USERID");
			eMessage.text	= TextDataManager.Change("MSG_COMMON_T_GUILDMESSAGESPACETITLE1");
			//ボタン
			eBtnApplyText.text	= TextDataManager.Change("MSG_COMMON_B_ENTRY");
			// The cancel button reuses the common cancel text key.
			eBtnDeleteText.text	= TextDataManager.Change("MSG_COMMON_B_CANCEL");
		}
		#endregion
	}
}
