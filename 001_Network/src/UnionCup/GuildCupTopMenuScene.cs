/*
 * Drives the guild cup top menu: on each scene init it clears leftover child panels, fills the
 * title and countdown from the current cup schedule, and rebuilds the situation panel. Button
 * handlers either change scene or open an overlay (cup info, ranking) that hides eUnionMainObj
 * until its back callback restores it and re-registers BackToScene as the menu's return handler.
 * Ranking data arrives asynchronously: ClickRanking sets m_state and sends the request, and Update
 * polls updateMessage until the messenger is no longer connecting. The manager and messenger are
 * reached through lazy accessors that yield null while no UnionCupDataManager instance exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnionCup;
using DataBase;
using Network;
using A;

namespace UnionCup
{
	public class GuildCupTopMenuScene : SceneBaseInMenuCommon
	{
	    public UnityEngine.UI.Image eTimePanelImage;
	    public RemainingTime eRemainingTime;
	    public Text eGuildCupTitleText;
	    public Button eBtnLobby;
	    public Button eBtnGetReady;
		public GameObject eRankingPrefab;
		UnionCup.UnionCupRanking mUnionCupRanking = null;
		public GameObject eUnionCupInfoPrefab;
		GameObject m_unionCupInfoObj = null;

		private NetworkState m_state;
		private UnionCupDataManager m_manager = null;

		public GameObject eUnionMainObj;
		public GameObject eUnionCupSituationPrefab;
		private UnionCupSituation m_unionCupSituation = null;
		public GameObject e_SituationRoot;

		/// <summary>
		/// Caches the singleton only once it exists, so early calls return null and a later call
		/// can still pick it up; OnDestroy drops the cache.
		/// </summary>
		private UnionCupDataManager m_Manager {
			get {
				if(m_manager == null && UnionCupDataManager.HasInstance())
				{
					m_manager = (UnionCupDataManager.GetInstance());
				}
				return m_manager;	
			}
		}
		
		private Messanger m_Messanger {
			get {
				if(m_Manager != null)
				{
					return m_Manager.mMessanger;
				}
				return null;
			}
		}
		
		void OnApplicationQuit(){
			GameObject.Destroy (this );
		}
		protected virtual void OnDestroy()
		{
			m_manager = null;
		}

		private enum NetworkState
		{
			NONE = 0,
		    GET_GUILD_CUP_RANKING,
			
		    ERROR,
		}
		
		
	    void Awake()
	    {
			SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.UNION_CUP_TOP_MENU, this);
			ActivateScene(false, false);
	    }

		/// <summary>
		/// The back button is handled only while no dialog is open, so a dialog keeps the key
		/// press. Network polling runs every frame either way.
		/// </summary>
		void Update()
	    {
			// ダイアログ表示中でないなら戻るボタンを実行
			if	(!DialogManager.mInstance.IsExistDialogAll)
			{
				BackButtonManager.Instance.BackButtonProc(gameObject);
			}

			updateMessage();
	    }

		/// <summary>
		/// Waits while IsConnect is true, then handles the finished request for the current m_state
		/// once and resets it to NONE, whether or not it succeeded.
		/// </summary>
		void updateMessage()
		{
			if(m_Manager == null)
				return;
			if(m_Messanger.IsConnect()) 
				return;
			
			switch(m_state)
			{
			case NetworkState.NONE:
				break;
			case NetworkState.GET_GUILD_CUP_RANKING:
				Messanger M = UnionCupDataManager.GetInstance().mMessanger;
				// Status GUILD_CUP_RANKING_NOT_FOUND also opens the ranking, so an empty cup still
				// shows the panel instead of nothing.
				if((M.mCommand == Network.Command.GET_GUILD_CUP_RANKS && (int)M.mStatusCode == 0) ||
				   M.mStatusCode == Network.StatusCode.GUILD_CUP_RANKING_NOT_FOUND)
				{
					// A ranking left active is reused: its panels are regenerated rather than a
					// second instance being created.
					if(mUnionCupRanking == null)
					{
						GameObject go = GameObject.Instantiate(eRankingPrefab) as GameObject;
						go.transform.SetParent(transform, false);
						mUnionCupRanking = go.GetComponent<UnionCupRanking>();
					}
					else
					{
						mUnionCupRanking.RegeneratePanels();
						mUnionCupRanking.gameObject.SetActive(true);
					}

					mUnionCupRanking.Init(backFromRanking, false);
					eUnionMainObj.SetActive(false);
				}
				m_state = NetworkState.NONE;
				break;
			}
		}
		/// <summary>
		/// Destroys the ranking instead of hiding it, so the next request builds a fresh one from
		/// the prefab.
		/// </summary>
		public void backFromRanking()
		{
			eUnionMainObj.SetActive(true);
			GameObject.Destroy(mUnionCupRanking.gameObject);
			mUnionCupRanking = null;

			MenuCommon.Instance.SetOnButtonClickReturnCallback(BackToScene);
		}
		public void Clear()
		{
		}
		/// <summary>
		/// reception is never set true here, so both lobby and get-ready buttons end up visible.
		/// </summary>
		protected override void init()
		{
			bool reception = false;

			MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);

			// In club-information mode existing panels are kept and the rest of init is skipped.
			// The return callback is replaced only when no ranking is open, because an open
			// ranking manages its own return.
			if(GameStateManager.mIsClubInformation)
			{
				if(mUnionCupRanking == null)
				{
					MenuCommon.Instance.SetOnButtonClickReturnCallback(BackToScene);
				}
				return;
			}
			// Tears down any overlay left from a previous visit before base.init, so the main view
			// starts clean.
			if(m_unionCupInfoObj != null)
			{
				m_unionCupInfoObj.GetComponent<UnionCupInfo>().Exit();
				GameObject.Destroy(m_unionCupInfoObj);
				m_unionCupInfoObj = null;
			}
			if(mUnionCupRanking != null)
			{
				mUnionCupRanking.finalize();
				GameObject.Destroy(mUnionCupRanking.gameObject);
				mUnionCupRanking = null;
			}

	        base.init();
			GameStateManager.mGameMode = GameStateManager.GameMode.Guild;
			
			int currentcupscheduleId = 0;
			GuildCupSchedulesData currentGuildCupSchedulesData = null;

			if(m_Manager != null && m_Messanger != null)
			{
				var currentGuildCupResult = m_Messanger.mCurrentGuildCupResult;
				if(currentGuildCupResult != null)
				{
					// A missing schedule id falls back to 0, which is also what the situation
					// panel receives later.
					currentcupscheduleId = m_Messanger.mCurrentGuildCupScheduleId ?? 0;
					var currentGuildCupDay = m_Messanger.GetGuildCupDay(currentcupscheduleId);

					currentGuildCupSchedulesData = GuildCupSchedulesDataManager.Get(currentcupscheduleId);
					
					if(currentGuildCupSchedulesData != null)
					{
						if(eRemainingTime != null)
						{
							eRemainingTime.SetType(RemainingTime.RemainingType.DETAIL_MINUTE, RemainingTime.WarningType.HOUR_1);
							eRemainingTime.SetTimer(m_Messanger.GetLimitTime(currentcupscheduleId, false), true);
						}
						int d = m_Messanger.GetGuildCupDay(currentcupscheduleId);
						// A positive day puts the day number into the title text, e.g. d = 2
						// formats the schedule name with "2". Zero or less shows the bare name.
						if(d > 0)
						{
							eGuildCupTitleText.text = (TextDataManager.Change("MSG_COMMON_T_TELOPDEFAULT01")).Fmt(currentGuildCupSchedulesData.name , d.ToString() );
						}
						else
						{
							eGuildCupTitleText.text = currentGuildCupSchedulesData.name;
						}
					}
				}
			}

			if(m_Manager != null)
			{
				// The situation panel is destroyed and re-instantiated on every init so it
				// reflects the latest guild and cup result.
				if(m_unionCupSituation != null)
				{
					GameObject.Destroy(m_unionCupSituation.gameObject);
					m_unionCupSituation = null;
				}

				GameObject go = GameObject.Instantiate(eUnionCupSituationPrefab) as GameObject;
				if(go != null)
				{
					if(eUnionMainObj != null)
					{
						go.transform.SetParent(e_SituationRoot.transform, false);
					}

					m_unionCupSituation = go.GetComponent<UnionCupSituation>();
					if(m_unionCupSituation != null)
					{
						m_unionCupSituation.gameObject.SetActive(true);
						m_unionCupSituation.Init(this, m_Messanger.mGuild, currentcupscheduleId, m_Messanger.mCurrentGuildCupResult);
					}
				}
			}

			eBtnLobby.gameObject.SetActive(!reception);
			eBtnGetReady.gameObject.SetActive(!reception);
			eUnionMainObj.SetActive(true);
			
			SimpleTutorialManager.CheckShow(SimpleTutorialManager.Mode.GuildCup);

			MenuCommon.Instance.SetOnButtonClickReturnCallback(BackToScene);
	    }
	    /// <summary>
	    /// Uses the same teardown as init and skips it in club-information mode, so panels opened
	    /// there survive leaving the scene.
	    /// </summary>
	    protected override void exit()
		{
			if(GameStateManager.mIsClubInformation)
			{
				return;
			}
			if(m_unionCupInfoObj != null)
			{
				m_unionCupInfoObj.GetComponent<UnionCupInfo>().Exit();
				GameObject.Destroy(m_unionCupInfoObj);
				m_unionCupInfoObj = null;
			}
			if(mUnionCupRanking != null)
			{
				mUnionCupRanking.finalize();
				GameObject.Destroy(mUnionCupRanking.gameObject);
				mUnionCupRanking = null;
			}

			base.exit();
		}

		public void BackToScene()
		{
			// If the global button lock is already taken, the press is ignored to block double
			// navigation.
			if(!ButtonExclusiveControl.GetInstance().Lock(ButtonExclusiveControl.Layer.Global))
				return;
			SceneChanger.SceneName prevScene = UnionCupDataManager.mUnionCupTopMenuFromScene;
			// When entered from TOP, the menu's default return is used; otherwise it returns to
			// the recorded scene.
			if(prevScene==SceneChanger.SceneName.TOP)
			{
				MenuCommon.Instance.DefaultOnButtonClickReturn();
			}
			else
			{
				SceneChanger.Instance.SceneChange( UnionCupDataManager.mUnionCupTopMenuFromScene , true );
			}
		}
		
		public void ClickCupInfo()
		{
			if(m_Manager != null)
			{
				// Cup info opens only when a schedule id exists. The info object is created once
				// and reused on later clicks.
				if(m_Messanger.mCurrentGuildCupScheduleId != null)
				{
					if(m_unionCupInfoObj == null)
					{
						m_unionCupInfoObj = GameObject.Instantiate(eUnionCupInfoPrefab) as GameObject;
						m_unionCupInfoObj.transform.SetParent(transform, false);
					}
					
					if(m_unionCupInfoObj != null)
					{
						m_unionCupInfoObj.SetActive(true);
						eUnionMainObj.SetActive(false);
						m_unionCupInfoObj.GetComponent<UnionCupInfo>().Init(m_Messanger.mCurrentGuildCupScheduleId.Value, backFromUnionCupInfo);
					}
				}
			}
			Sound.PlayDecideSE();
		}

		void backFromUnionCupInfo()
		{
			eUnionMainObj.SetActive(true);
			
			MenuCommon.Instance.SetOnButtonClickReturnCallback(BackToScene);
			// The info object is exited but not destroyed, so ClickCupInfo can reactivate the same
			// instance.
			UnionCupInfo cupInfo = m_unionCupInfoObj.GetComponent<UnionCupInfo>();
			if(cupInfo != null)
			{
				cupInfo.Exit();
			}
		}

		public void ClickLobby()
		{
			if( !GameStateManager.DisableUnion)
			{
		        SceneChanger.Instance.SceneChange(SceneChanger.SceneName.UNION, true);
			}
			
			// The decide sound plays even when the union is disabled and no scene change happens.
			Sound.PlayDecideSE();
		}
	  
	    public void ClickRanking()
		{
			if(!GameStateManager.DisableUnion && m_Manager != null)
			{
				// The state must be set before the request, so that updateMessage handles the
				// reply once IsConnect turns false.
				m_state = NetworkState.GET_GUILD_CUP_RANKING;
				int currentcupscheduleId = m_Messanger.mCurrentGuildCupScheduleId ?? 0;
				UnionCupDataManager.GetInstance().mMessanger.GetGuildCupRanks(currentcupscheduleId);
			}

			Sound.PlayDecideSE();
		}

	    public void ClickGetReady()
	    {
			SceneChanger.Instance.SceneChange(SceneChanger.SceneName.UNION_CUP_USER_MENU, true);
			
			Sound.PlayDecideSE();
	    }
		
	    public void ClickAward()
	    {
			DialogManager.mInstance.CallAppliDialogBase("Webビュー", BaseDialog.ButtonType.Ok, CallBackDialogCommon, true);

			Sound.PlayDecideSE();
	    }

		/// <summary>
		/// Used as the dialog's result callback. Its body is empty, so closing the dialog triggers
		/// no further action.
		/// </summary>
		public static void CallBackDialogCommon(Dialog _dialog, int _result)
		{
		}
	}
}
