/*
 * Fills one row of the guild offer list and sends its button presses, tagged with the row's index,
 * back to the owning GuildOfferList. One of two Init overloads fills the row. The GuildScoutUser
 * form is for a candidate: it shows the offer button and sets the check mark only if that user is
 * also in the messenger's invited list. The GuildMember form always shows the mark, the proposal
 * time and the cancel button. Init has to run before any click, because every handler reads the
 * index and list it stores.
 */
using UnityEngine;
using UnityEngine.UI;
using DataBase;

namespace GuildClient{
	//--------------------------------------------------------------------------
	/// <summary>
	/// ギルド　勧誘リストパネル
	/// </summary>
	public class GuildOfferPanel:MonoBehaviour{
		#region 変数

		public RawImage eImageEmblem;			// エンブレム
		public RawImage eImageNationality;		// 国籍
		public Image eImageCheck;				// 招待中チェックマーク
		public Text eTextName;					// クラブ名
		public Text eTextHandleName;			// クラブ略称名
		public Text eTextDate;					// 招待日時
		public Button eBtnProfile;				// プロフィールボタン
		public Button eBtnOffer;				// 勧誘ボタン
		public Button eBtnCancel;				// 取り消しボタン

		public Text eBtnProfileText;
		public Text eBtnOfferText;
		public Text eBtnCancelText;

		/// <summary>
		/// Stays null until Init runs, and every click handler dereferences it.
		/// </summary>
		private GuildOfferList m_list = null;
		/// <summary>
		/// Position of this row in the owning list, -1 until Init, passed back unchanged with each
		/// press.
		/// </summary>
		private int m_index = -1;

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
			// Button labels are rewritten on every enable, separately from Init, so they do not
			// depend on which overload filled the row.
			localize();
		}
		#endregion

		#region ボタン押下処理

		/// <summary>
		/// パネルを押した時の処理
		/// </summary>
		public void ClickPanel(){
			// The row only reports its index, and GuildOfferList decides what the press means.
			m_list.ClickPanel(m_index);
		}
		//----------------------------------------------------------------------
		/// <summary>
		/// プロフィールボタンを押した時の処理
		/// </summary>
		public void ClickProfile(){
			m_list.ClickProfile(m_index);
		}
		//----------------------------------------------------------------------
		/// <summary>
		/// 勧誘ボタンを押した時の処理
		/// </summary>
		public void ClickOffer(){
			m_list.ClickOffer(m_index);
		}
		//----------------------------------------------------------------------
		/// <summary>
		/// 取り消しボタンを押した時の処理
		/// </summary>
		public void ClickCancel(){
			m_list.ClickCancel(m_index);
		}

		#endregion

		#region 初期化処理

		//----------------------------------------------------------------------
		/// <summary>
		/// ギルドオファーパネル初期化処理
		/// </summary>
		/// <param name="index">パネルインデックス</param>
		/// <param name="list">勧誘リストのスクリプト</param>
		/// <param name="scout_user">ギルド勧誘ユーザースクリプト</param>
		public void Init(int index,GuildOfferList list,GuildScoutUser scout_user){
			m_index = index;
			m_list = list;

			//スクロールビューの中に入るとボタン配置がずらされるので戻しておく
			RectTransform rect = this.gameObject.GetComponent<RectTransform>();
			if( rect != null ){
				// Only z is forced to 0, while x and y are kept, so the scroll view's own
				// placement of the row is left alone.
				rect.localPosition = new Vector3(rect.localPosition.x, rect.localPosition.y , 0);
			}

			// With a null candidate no image or text is touched and the previous contents remain,
			// but the button switch at the end still runs.
			if( scout_user != null ){
				// エンブレム
				GameCommonManager.SetEmblemItemImage(eImageEmblem.gameObject, scout_user.other_user.emblem_item_id);
				// 国籍
				GameCommonManager.SetNationalityImage(eImageNationality.gameObject, scout_user.other_user.nationality_id);
				// クマークを消しておく
				eImageCheck.gameObject.SetActive(false);

				// 勧誘相手リストのインスタンスチェック
				if( m_list != null && m_list.eGuildScene.mMessanger.mGuildInvited != null && m_list.eGuildScene.mMessanger.mGuildInvited.Count > 0 ){
					// Linear search of the invited list by user_id. The date text is written only
					// on a match, so an uninvited candidate keeps whatever date text the row held
					// before.
					for(int i = 0;i < m_list.eGuildScene.mMessanger.mGuildInvited.Count;i++){
						if( scout_user.other_user.user_id == m_list.eGuildScene.mMessanger.mGuildInvited[i].other_user.user_id ){
							// 招待中チェックマークの表示
							eImageCheck.gameObject.SetActive(true);
							// 勧誘日時
							eTextDate.text = string.Format(TextDataManager.Change("MSG_GUILD_T_OFFERENTRYTIME"),
								GameStateManager.GetTimeZoneTypeTime(
									1,
									System.DateTime.Parse(m_list.eGuildScene.mMessanger.mGuildInvited[i].propose_time)
								).ToString(GameCommonManager.GetYMDHMS()));
							// Stops at the first entry with the same user_id, so if there are
							// duplicates the earliest one supplies the date.
							break;
						}
					}
				}

				// クラブ名
				eTextName.text = scout_user.other_user.club_name;
				// クラブ略称名
				eTextHandleName.text = scout_user.other_user.short_club_name;
			}

			// 表示ボタンの切り替え
			eBtnOffer.gameObject.SetActive(true);
			// Candidate rows show the offer button whether or not the check mark was turned on
			// above.
			eBtnCancel.gameObject.SetActive(false);
		}
		//----------------------------------------------------------------------
		/// <summary>
		/// ギルドメンバー一覧パネル初期化処理
		/// </summary>
		/// <param name="index">パネルインデックス</param>
		/// <param name="list">勧誘リストのスクリプト</param>
		/// <param name="member">ギルドメンバースクリプト</param>
		public void Init(int index,GuildOfferList list,GuildMember member){
			// Same index and list bookkeeping as the candidate overload, so the click handlers
			// behave the same for both kinds of row.
			m_index = index;
			m_list = list;

			//スクロールビューの中に入るとボタン配置がずらされるので戻しておく
			RectTransform rect = this.gameObject.GetComponent<RectTransform>();
			if( rect != null ){
				rect.localPosition = new Vector3(rect.localPosition.x, rect.localPosition.y , 0);
			}

			// Unlike the candidate form, the check mark is set without consulting the invited
			// list. The time comes from the member's own propose_time, which DateTime.Parse must
			// be able to read or it throws FormatException.
			if( member != null ){
				// エンブレム
				GameCommonManager.SetEmblemItemImage(eImageEmblem.gameObject, member.other_user.emblem_item_id);
				// 国籍
				GameCommonManager.SetNationalityImage(eImageNationality.gameObject, member.other_user.nationality_id);
				// 招待中チェックマークの表示
				eImageCheck.gameObject.SetActive(true);
				// クラブ名
				eTextName.text = member.other_user.club_name;
				// クラブ略称名
				eTextHandleName.text = member.other_user.short_club_name;
				// 勧誘日時
				eTextDate.text = string.Format(TextDataManager.Change("MSG_GUILD_T_OFFERENTRYTIME"),
					GameStateManager.GetTimeZoneTypeTime(
						1,
						System.DateTime.Parse(member.propose_time)
					).ToString(GameCommonManager.GetYMDHMS()));
			}

			// 表示ボタンの切り替え
			eBtnOffer.gameObject.SetActive(false);
			// The reverse of the candidate form: invited rows get the cancel button in place of
			// the offer button.
			eBtnCancel.gameObject.SetActive(true);
		}

		#endregion

		#region テキスト表示

		//----------------------------------------------------------------------
		/// <summary>
		/// テキストの設定
		/// </summary>
		private void localize(){
			//ボタン
			eBtnProfileText.text	= TextDataManager.Change("MSG_COMMON_B_PROFILE");
			eBtnOfferText.text		= TextDataManager.Change("MSG_GUILD_B_OFFER");
			eBtnCancelText.text		= TextDataManager.Change("MSG_COMMON_B_CANCEL");
		}
		#endregion
	}
}
