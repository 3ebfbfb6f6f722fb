/*
 * Lists the player team's formations as toggles in a scroll view and applies the one the user
 * picks. Picking a formation updates the headline, passes the index to FormationEditMenu and
 * refreshes the explanation window. Init with a button and a callback stores them, and the
 * parameterless Init opens the list: it builds the items in a coroutine once the scroll view is
 * ready, restores the explanation window's saved visibility and registers with BackButtonManager.
 * Closing only sets the OUT state. The next Update hides the explanation window, deactivates the
 * list and unregisters it, while QuitFormationList runs the stored callback straight away.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace FormationMenu
{
	public class FormartionList : MonoBehaviour
	{
		public delegate void CallBackEnd();

		public FormationEditMenu eEditMenu = null;

		//説明.
		public FormartionExplain			eExplainWindow  = null;
		public Toggle						eExplainToggle	= null;		// 説明を付けるトグル
		
		public ToggleGroup eToggleGroup = null;

		public ScrollGridViewControl eScrollViewControl = null;
		public Text eFormationText = null;
		public Text eFormationExplainBtnText = null;
		public GameObject e_SubMenuBtn = null;

		public GameObject e_TouchFilter = null;

		private FormartionBtn	m_btn = null;

		private State m_state = State.IN;

		private CallBackEnd m_callback = null;

		/// <summary>
		/// Index of the formation named in the headline, or -1 until changeLabel receives a
		/// non-negative index. The explanation toggle hands it to the window, and the window
		/// ignores -1.
		/// </summary>
		int m_currentSetIndex = -1;

		//変更前き.
		int m_selectLabelIndex = -1;

		public int mSelectLabelIndex{
			get{
				return m_selectLabelIndex;
			}
		}

		enum State
		{
			IN,
			WAIT,
			OUT,
		}

		class FormartionListItemObject
		{
			public int seq;
			public GameObject obj;

			public FormartionListItemObject(int seq, GameObject obj)
			{
				this.seq = seq;
				this.obj = obj;
			}
		}

		// Use this for initialization.
		private void Start()
		{
			// With no edit menu set in the inspector, the menu is found by scene path, and the
			// window's sub-menu and starting-member buttons are wired here.
			if( eEditMenu == null )
			{
				GameObject edit_obj = GameObject.Find("Formation/FormationMenu");
				eEditMenu = edit_obj.gameObject.GetComponent<FormationEditMenu>();
				
				GameObject sub_menu_btn_obj = GameObject.Find (
					"Formation/FormationMenu/CanvasFront(Clone)/FormationWindow/MenuWindowGroup/Window/Menu_Btn" );
				Button sub_menu_btn = sub_menu_btn_obj.gameObject.GetComponent<Button>();
				sub_menu_btn.onClick.AddListener(() => OnClickSubMenu());
				
				GameObject st_btn_obj = GameObject.Find ( 
					"Formation/FormationMenu/CanvasFront(Clone)/FormationWindow/MenuWindowGroup/Window/StartingMember_Btn" );
				Button st_btn = st_btn_obj.gameObject.GetComponent<Button>();
				st_btn.onClick.AddListener(() => eEditMenu.OnClickStartMemberBtn());

				eEditMenu.FormationListSubMenuBtn = e_SubMenuBtn.GetComponent<LockButton>();
			}

			if( eEditMenu != null && eScrollViewControl )
			{
				// The list is built at start only when both the edit menu and the scroll view
				// exist.
				StartCoroutine(StartCheck());
			}
		}
				
		private IEnumerator StartCheck()
		{
			yield return StartCoroutine(InitFormartionList());
		}

		/// <summary>
		/// 一度表示.
		/// </summary>
		public void Init( FormartionBtn _btn, CallBackEnd _callback )
		{
			m_btn = _btn;
			m_callback = _callback;
		}

		public void Init()
		{
			gameObject.SetActive( true );
			StartCoroutine( InitFormartionList() );


			m_state = State.IN;
			// The saved flag sets both the window and the toggle. OnValueChangedExplain is called
			// directly only when the flag is on, which starts the window's In animation and sets
			// the button text.
			bool disp = SaveDataManager.Data.m_DispFormationExplain;
			eExplainWindow.gameObject.SetActive( disp );
			eExplainToggle.isOn = disp;
			if( disp )
			{
				OnValueChangedExplain( disp );
			}

			BackButtonManager.Instance.AddList(gameObject, false);
		}

		void MyCallBack()
		{
			if( m_callback != null )
			{
				m_callback();
			}
		}

		void Update()
		{
			// The back button is handled only while no dialog is open and the list is not already
			// closing.
			if (!DialogManager.mInstance.IsExistDialogAll && m_state != State.OUT)
			{
				BackButtonManager.Instance.BackButtonProc(gameObject, QuitFormationList);
			}
			switch (m_state)
			{
			// IN lasts a single frame.
			case State.IN:
				m_state = State.WAIT;
				break;
			case State.OUT:
				m_state = State.WAIT;
				eExplainWindow.ForceExit();
				gameObject.SetActive(false);
				BackButtonManager.Instance.DeleteList(gameObject);
				break;
			}
		}

		//フォーメーションリストを初期化.
		IEnumerator InitFormartionList()
		{
			// Polls once per frame until the scroll view reports it is initialized.
			while (!eScrollViewControl.mInitialized)
				yield return null;
			
			TeamManager tm = TeamManager.mInstance;
			Team team = tm.mPlayerTeam;
			if( team == null )
			{
				// Without a player team no items are built.
				yield break ;
			}
			else
			{
				UpdateFormartionList( team );
			}

			yield return true ;
		}
		
		public void UpdateFormartionList( Team team )
		{
			if(team == null)
			{
				return ;
			}

			int selectedIdx = team.SelectedFormationIndex ;

			// 表示
			changeLabel( selectedIdx );
			
			//リストデータ.
			List<FormartionListItemObject> tempList = new List<FormartionListItemObject>();

			//リストをクリア.
			eScrollViewControl.Reset();

			//順番はフォーメーションの順.
			foreach (int fl in team.mFormationList)
			{
				// The team stores 1-based ids. For example, id 3 becomes index 2, and that index
				// is used for the names and for Formation.mSeqs.
				int formationIdx = fl - 1;
				// Only the item whose index matches the team's selected index starts toggled on.
				bool init_on = ( selectedIdx == formationIdx ) ? true : false;
				
				GameObject obj = Instantiate<GameObject>(eScrollViewControl.eContentsPrefab);
				FormartionListItem item = obj.GetComponent<FormartionListItem>();
				item.InitParam(formationIdx, init_on, eToggleGroup, OnClickedList);
				tempList.Add(new FormartionListItemObject(Formation.mSeqs[formationIdx], obj));
			}

			//ソート.
			tempList.Sort((FormartionListItemObject a, FormartionListItemObject b) => {
				return a.seq - b.seq;
			});

			foreach (FormartionListItemObject fl in tempList) {
				eScrollViewControl.AddObject(fl.obj);
			}

			//開始位置設定.
			for ( int i = 0; i < tempList.Count; i ++ )
			{
				FormartionListItem item = tempList[i].obj.GetComponent<FormartionListItem>();
				if( item == null )
				{
					continue;
				}
				
				Toggle toggle_btn = item.ToggleButton;
				if( toggle_btn != null && toggle_btn.isOn )
				{
					eScrollViewControl.SetInitPosition( i );
					break ;
				}
			}
		}

		// 閉じる時呼出し.
		public void QuitFormationList()
		{
			CloseWindow();

			MyCallBack();
		}
		
		public void OnClickedList( FormartionListItem _item )
		{
			if( _item == null )
			{
				return ;
			}

			// Re-picking the current formation plays no sound and does not reach the edit menu.
			if( m_selectLabelIndex != _item.FormationIndex ){
				Sound.PlayDecideSE();
				changeSelectLabel( _item );
				changeFormartion();
				// The explanation text is refreshed in place, without the In animation.
				eExplainWindow.Init( mSelectLabelIndex, false );
			}
		}

		public void OnValueChangedExplain( bool _on )
		{
			Sound.PlayDecideSE();
			if( _on )
			{
				eExplainWindow.Init( m_currentSetIndex, true );
			}
			else
			{
				eExplainWindow.Exit();
			}

			if (eFormationExplainBtnText != null)
			{
				Text t = eFormationExplainBtnText;
				if( t != null )
				{
					string msg = ( _on ) ? "MSG_FORMATION_B_FORMATION_INFO_01" : "MSG_FORMATION_B_FORMATION_INFO_02";
					t.text = TextDataManager.Change( msg );
					t.color = ((_on) ? Color.white : Color.black );
				}
			}

			// The choice is saved, so the next Init reopens the window in the same state.
			SaveDataManager.Data.m_DispFormationExplain = _on;
		}

		public void OnClickSubMenu()
		{
			// The list closes, and runs its callback, before the edit menu opens its sub-menu.
			QuitFormationList();
			if(eEditMenu != null)
			{
				eEditMenu.OnClickSubMenu();
			}
		}
		
		public void OnClickClose()
		{
			Sound.PlayCancelSE();

			QuitFormationList();
		}

		//ウィンドウを閉じる.
		public void CloseWindow()
		{
			if( eExplainWindow != null )
			{
				eExplainWindow.Exit();
			}
			
			// Only an active list enters OUT. The explanation window's out animation started above
			// is cut short when Update calls ForceExit in the next frame.
			if( gameObject.activeSelf )
			{
				m_state = State.OUT;
			}

			if( eToggleGroup )
			{
				// Only the first child named "FormationItem(Clone)" is looked up. The textures of
				// its own Image sprite and of its "Mark" child's Image sprite are passed to
				// Resources.UnloadAsset.
				Transform itemTrans = eToggleGroup.transform.Find("FormationItem(Clone)");
				GameObject item = ( itemTrans != null ) ? itemTrans.gameObject : null;
				if( item )
				{
					Image mat = item.GetComponent<Image>();
					if( mat )
					{
						Resources.UnloadAsset(mat.sprite.texture);
					}

					Transform activeTrans = item.transform.Find("Mark");
					GameObject active = ( activeTrans != null ) ? activeTrans.gameObject : null;
					if( active )
					{
						Image activeMat = active.GetComponent<Image>();
						if( activeMat )
						{
							Resources.UnloadAsset(activeMat.sprite.texture);
						}
					}
				}
			}
		}

		//画像変更.
		private void changeSelectLabel( FormartionListItem _item )
		{
			m_selectLabelIndex = _item.FormationIndex;

			changeLabel( m_selectLabelIndex );

			//メニューのボタン.
			if( m_btn )
			{
				m_btn.ChangeLabel( -1 );
			}
		}

		private void changeLabel( int _idx = -1 )
		{
			int din = _idx;
			// -1 falls back to the last list selection. If the result is still negative, the
			// headline and m_currentSetIndex are left unchanged.
			if( _idx == -1 )
			{
				din = mSelectLabelIndex;
			}
			if( din >= 0 )
			{
				m_currentSetIndex = din;
				eFormationText.text = string.Format( TextDataManager.Change( "MSG_FORMATION_T_SET_FORMATION" ), Formation.mNames[ m_currentSetIndex ] );
			}
		}

		//フォーメーション反映.
		private void changeFormartion()
		{
			if( eEditMenu != null )
			{
				eEditMenu.ChangeFormation( m_selectLabelIndex, true );
			}
		}

		void OnDisable()
		{
			// The touch filter is hidden whenever this list is disabled, whatever path closed it.
			if( e_TouchFilter != null )
			{
				e_TouchFilter.SetActive( false );
			}
		}

		void OnDestroy()
		{
			if ( eEditMenu != null )
			{
				// Clears the sub-menu button reference that Start handed to the edit menu.
				eEditMenu.FormationListSubMenuBtn = null;
			}
		}
	}
}
