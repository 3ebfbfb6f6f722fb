/*
 * Drives the guild lobby top screen. Each enable refreshes the labels and the news telop and
 * re-initialises the cup, info and member buttons from the messenger's current guild. It also
 * resets the state to INIT and restarts the In animation. Update then moves INIT to MAIN on the
 * first frame with no fade and no connection in progress, and the button handlers pass their
 * presses straight to GuildScene.
 */
using UnityEngine;
using UnityEngine.UI;
using DataBase;

namespace GuildClient{
	public class GuildTop:MonoBehaviour {
		#region 変数
		public GuildScene eGuildScene;						// ギルドのシーン等

		public GuildCupButton eBtnGuildCup;					// ギルドカップボタン
		public GuildInfoButton eBtnGuildInfo;				// ギルドメイン
		public GuildMemberButton eBtnGuildMember;			// ギルドメンバー
		public UnionClient.UnionPanelManager eGuildPanelManager;		// ギルドパネルマネージャ

		public CampaignTelopScroll eCampaign;				// お知らせ

		public Button eBtnPlayer;							// コントラクト移籍スカウト
		public Button eBtnRentPlayer;						// レンタルレンタルスカウト
		public Button eBtnTrophy;							// トロフィー
		public Button eBtnSearch;							// ギルド検索
		public Button eBtnUnionBox;							// ギルドボックス

		public Animator eAnimator;							// アニメーター

		public Text eTitleText;							// タイトルテキスト
		public Text eBtnPlayerText;							// チーム選手一覧ボタンテキスト
		public Text eBtnRentPlayerText;					// レンタル先設定ボタンテキスト
		public Text eBtnSearchText;						// ギルド検索ボタンテキスト
		public Text eBtnUnionBoxText;						// ギルドボックスボタンテキスト 


		/// <summary>
		/// NUM follows the last panel, so it equals the panel count, 3.
		/// </summary>
		public enum PANEL{								// ギルドパネル
			CUP = 0,	// ギルドカップ
			INFO,		// ギルド情報
			MEMBER,		// ギルドメンバー
			NUM,
		};

		private enum STATE{								// ギルドトップステート
			INIT = 0,	// 初期化
			MAIN,		// メイン
			TERM,		// 終了
			NUM,
		}

		/// <summary>
		/// Reset to INIT on every enable. Only Update advances it, and nothing in this class sets
		/// TERM.
		/// </summary>
		private STATE m_now_state = STATE.INIT;			// 選択中のギルドトップステート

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
		private void OnEnable(){
			localize();
			campaign();

			// ギルドカップボタンの更新
			eBtnGuildCup.Init();
			// ギルド情報ボタンの更新
			eBtnGuildInfo.Init(eGuildScene.mMessanger.mGuild);
			// ギルドメンバーボタンの更新
			eBtnGuildMember.Init(eGuildScene.mMessanger.mGuild);

			// 各トップシーンの初期化
			m_now_state = STATE.INIT;

			// アニメーター
			if( eAnimator != null ){
				// Play restarts the In state each time the screen is enabled, and an unassigned
				// Animator simply skips the entry animation.
				eAnimator.Play("In");
			}
		}
		#endregion
		//----------------------------------------------------------------------
		/// <summary>
		/// 更新処理
		/// </summary>
		private void Update(){
			// フェード中または通信中は無視
			if( Fader.Instance.IsFade() || eGuildScene.mMessanger.IsConnect() ){
				// While a fade or a server exchange is running the state machine does not advance,
				// so INIT can last several frames.
				return;
			}

			switch( m_now_state ){
				// INIT lasts exactly one unblocked frame, and MAIN and TERM have no per-frame work
				// here.
				case STATE.INIT:	m_now_state = STATE.MAIN; break;
				case STATE.MAIN:	break;
				case STATE.TERM:	break;
			}
		}

		#region ボタン押下処理
		//----------------------------------------------------------------------
		/// <summary>
		/// ユニオンプレイヤーボタンを押した時の処理
		/// </summary>
		public void ClickPlayer(){
			// Each handler below forwards to GuildScene without checking m_now_state, so presses
			// are accepted even during INIT.
			eGuildScene.ClickGuildPlayer();
		}
		//----------------------------------------------------------------------
		/// <summary>
		/// 移籍レンタルスカウトボタンを押した時の処理
		/// </summary>
		public void ClickRental(){
			eGuildScene.ClickGuildRental();
		}
		//----------------------------------------------------------------------
		/// <summary>
		/// 記念品ボタンを押した時の処理
		/// </summary>
		public void ClickTrophy(){
			// 記念品ボタンをクリック
			eGuildScene.ClickGuildTrophy(eGuildScene.mMessanger.mGuild.guild_id);
		}
		//----------------------------------------------------------------------
		/// <summary>
		/// ギルド検索ボタンを押した時の処理
		/// </summary>
		public void ClickSearch(){
			eGuildScene.ClickGuildSearch();
		}
		//----------------------------------------------------------------------
		/// <summary>
		/// ユニオンボックスボタンを押した時の処理
		/// </summary>
		public void ClickBox(){
			eGuildScene.ClickGuildBox();
		}
		//----------------------------------------------------------------------
		/// <summary>
		/// ヘルプボタンを押した時の処理
		/// </summary>
		public void ClickHelp(){
			eGuildScene.ClickGuildHelp();
		}
		#endregion

		#region テキスト表示

		//----------------------------------------------------------------------
		/// <summary>
		/// テキストの設定
		/// </summary>
		private void localize(){

			eTitleText.text			= TextDataManager.Change("MSG_GUILD_T_LOBBY_TITLE");
			eBtnPlayerText.text		= TextDataManager.Change("MSG_COMMON_B_UNIONPLAYER");
			eBtnRentPlayerText.text = TextDataManager.Change("MSG_COMMON_B_DISPATCHPLAYERSETTING");
			eBtnSearchText.text		= TextDataManager.Change("MSG_GUILD_B_GUILDSEARCH2");

			// The box label may be unassigned, so it is null-checked before use.
			if( eBtnUnionBoxText != null ){
				eBtnUnionBoxText.text = TextDataManager.Change("MSG_GUILD_B_GUILDBOX");
			}

			// Hiding depends on the label field, not on eBtnUnionBox. When the label is assigned,
			// the box button is hidden on every enable even though its text was just set.
			if( eBtnUnionBoxText != null ){
				// ユニオンボックスは非表示
				eBtnUnionBox.gameObject.SetActive(false);
			}
		}
		//----------------------------------------------------------------------
		/// <summary>
		/// お知らせの表示を設定します
		/// </summary>
		private void campaign(){
			// If the telop component is unassigned, the news setup is skipped entirely.
			if( eCampaign != null ){
				// 手動登録分をクリア
				eCampaign.AllClear();

				// The guide line is added only when nothing is left after the clear and a
				// TextDataManager instance exists. Otherwise the remaining entries are shown as
				// they are.
				if( eCampaign.Count() < 1 && TextDataManager.IsExistInstance ){
					// 何も無ければ手動で追加
					eCampaign.AddString(TextDataManager.Change("MSG_GUILD_T_GUIDE02"));
				}
				// ギルドトップは常に0から開始
				eCampaign.startTelop(0);
			}
		}
		#endregion


	}//public class GuildTop:MonoBehaviour{
}//namespace GuildClient{
