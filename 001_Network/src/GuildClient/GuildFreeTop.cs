/*
 * Top screen of the guild scout area, with three entry panels for search, offer and launch. On
 * enable it sets the title, fills the scrolling guide text and plays the "In" animation. The
 * panels are filled on the first Update after enabling, through a small INIT to MAIN state. The
 * offer panel's badge counts the messenger's guild statuses, and only while a scout request
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;

//----------------------------------------------
// ギルトップ項目
//----------------------------------------------
namespace GuildClient
{
	public class GuildFreeTop : MonoBehaviour
	{
		void OnApplicationQuit()
		{
			Destroy(this);
		}

		// 参照用
		public GuildScene eGuildScene = null;

		// パネルの参照
		public GuildFreeTopPanel eSearch = null;
		public GuildFreeTopPanel eOffer = null;
		public GuildFreeTopPanel eLaunch = null;

		public UnionClient.UnionPanelManager eGuildPanelManager;

		// データがあるかどうかを必ず調べること
		public CampaignTelopScroll eCampaign = null;

		// 開閉アニメーション
		public Animator eAnimator;

		// 画面タイトル
		public Text eTitleText;

		// enumで参照出来るようにする
        public enum PANEL : int
		{
			SEARCH = 0,
			OFFER,
			LAUNCH,
			NUM,
		};

		// ステート管理
		private enum STATE : int
		{
			INIT = 0,
			MAIN,
			TERM,
			NUM,
		};

		// ステート
		private STATE m_now_state = STATE.INIT;

		void OnEnable()
		{
			// 文言読込
			localize();

			// オープニングテロップ
			campaign();

			// Resetting to INIT makes the next Update run init() again, so panel texts and the
			// badge are refreshed on each enable.
			m_now_state = STATE.INIT;

			// 開閉アニメーションさせる
			if (eAnimator != null)
			{
				eAnimator.Play("In", 0);
			}
		}

		// 更新
		void Update()
		{
	        switch (m_now_state)
	        {
		        // INIT runs once per enable and moves to MAIN; MAIN and TERM do nothing.
		        case STATE.INIT:
			        init();
			        m_now_state = STATE.MAIN;
			        break;
		        case STATE.MAIN:
			        break;
		        case STATE.TERM:
			        break;
	        }
		}

		//----------------------------------------------------
		// 遷移
		//----------------------------------------------------
		public void ClickHelp()
		{
			eGuildScene.ClickGuildHelp();
		}

		//----------------------------------------------------
		// 初期化処理
		//----------------------------------------------------
		private void init()
		{
			if (eSearch != null)
			{
				eSearch.Init("MSG_GUILD_B_GUILDSEARCHTITLE", "MSG_GUILD_T_GUILDSEARCHINFO");
			}

			if(eOffer != null)
			{
				// The badge count defaults to 0, which GuildFreeTopPanel hides. Example: a
				// registered request with 3 statuses shows a badge of 3, while no request shows no
				// badge even when statuses exist.
				int _co = 0;

				// ギルドスカウト情報が取れているか？
				if (eGuildScene != null && eGuildScene.mMessanger != null && eGuildScene.mMessanger.mGuildScoutUser != null)
				{
					if (eGuildScene.mMessanger.mGuildStatuses != null)
					{
						_co = eGuildScene.mMessanger.mGuildStatuses.Count;
					}
				}

				eOffer.Init("MSG_GUILD_B_GUILDOFFERTITLE", "MSG_GUILD_T_GUILDOFFERINFO", _co);
			}

			if (eLaunch != null)
			{
				eLaunch.Init("MSG_GUILD_B_GUILDBUILDTITLE", "MSG_GUILD_T_GUILDBUILDINFO");
			}
		}

		//----------------------------------------------------
		// 文言
		//----------------------------------------------------
		private void localize()
		{
	        // 文言設定
			if (eTitleText != null)
			{
				eTitleText.text = TextDataManager.Change("MSG_GUILD_T_TITLE_TOP");
			}
		}

		// 左上のキャンペーン情報設定
		private void campaign()
		{
			if (eCampaign != null)
			{
				eCampaign.AllClear();
				// Guide text is added only when the text manager instance exists; the telop is
				// started either way.
				if (eCampaign.Count() < 1)
				{
					// マネージャーが使えるときのみ
					if (DataBase.ManagerBase<TextDataManager, TextData>.IsExistInstance)
					{
						eCampaign.AddString(TextDataManager.Change("MSG_GUILD_T_GUIDE01"));
					}
				}
				eCampaign.startTelop(0);
			}
		}
	}
}
