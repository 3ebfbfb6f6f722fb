/*
 * Shows one page of gacha history as a scrollable list of panels built from the scene's messenger
 * data, rebuilding it on each enable and destroying it when deactivated. OnEnable clears old
 * output, sets the title and calls generate. generate instantiates one prefab per history entry,
 * places it by hand from the top of the list, initialises it according to the entry's target type
 * and tracks it in m_panels so that clear can destroy it. It also sizes the list, sets paging
 * arrows, counters and the empty notice, and enables scrolling only when the content overflows.
 * The static SetCostInfo fills the cost rows for a single history entry.
 */
using System.Collections.Generic;

namespace Scout
{
    public class ScoutHistories : ScoutBase
    {
        /// <summary>
        /// Source of the messenger whose history list, success flag and page numbers drive
        /// generate; when it is unassigned, generate returns before touching any UI.
        /// </summary>
        public ScoutScene eScoutScene;										//!< ガチャシーン.

        /// <summary>
        /// Acts as the viewport: its ScrollRect is toggled, and its height is compared with
        /// eObjectList's to decide whether scrolling is needed.
        /// </summary>
        public UnityEngine.GameObject eObjectPanel;							//!< リスト表示エリア.

        /// <summary>
        /// Parent of every spawned history panel; generate resizes its height to fit all entries
        /// and resets its position so the list starts at the top.
        /// </summary>
        public UnityEngine.GameObject eObjectList;							//!< パネル.

        public UnityEngine.UI.Text eTitleText;								//!< タイトルテキスト.
            
        public UnityEngine.UI.Text eTextSubTitle;                           //!< サブタイトルテキスト.

        public UnityEngine.UI.Text eTextTotal;                              //!< 合計テキスト.

		public UnityEngine.UI.Text eTextNumberCount;                        //!< ガチャ回数.

		/// <summary>
		/// Prefabs indexed directly by a history entry's target_type, so each type value in use
		/// needs a prefab at that index.
		/// </summary>
		public UnityEngine.GameObject[] eHistoryPanel;						//!< 銘柄別パネル.

        public UnityEngine.UI.Text eTextEmpty;                              //!< 空のパテキスト.

        public UnityEngine.UI.Scrollbar eScrollbar;                         //!< スクロールバー.

        public UnityEngine.UI.ScrollRect eScrollRect;						//!< スクロールビュー.

        public UnityEngine.UI.GridLayoutGroup eLayout;						//!< グリッドレイアウト.

        public Page ePage;													//!< ページコンポーネント.

        /// <summary>
        /// Holds only the panels whose component was found and initialised; clear destroys their
        /// GameObjects and then sets the list to null.
        /// </summary>
        private List<ScoutBase> m_panels;									//!< リストに生成した要素.

		/// <summary>
		/// Fixed x used when generate repositions eObjectList; only the y is computed.
		/// </summary>
		public float eObjectListPositionX = -7.0f;

        /// <summary>
        /// Divisor that halves heights, converting between edge and centre positions when placing
        /// the panels and the list.
        /// </summary>
        private readonly int CELL_POSITION_CORECT = 2;

        /// <summary>
        /// Written to the count and to both page numbers when there is no history to show.
        /// </summary>
        private readonly string DEFAULT_PAGE_NUM_TEXT = "0";

        //! 起動時処理.
        private void OnEnable()
        {
            // クリアー.
            clear();

            if ( eTitleText != null )
            {
                eTitleText.text = TextDataManager.Change( "MSG_GACHAHISTORY_T_03" );					// タイトル.
            }

            // 生成.
            generate();
        }

        //! アクティブ変更.
        public override void SetActive( bool active )
        {
            // Deactivation destroys the spawned panels and empties all texts; this method itself
            // builds nothing, since building happens in OnEnable.
            base.SetActive( active );

            // 生成解除.
            if ( !active )
            {
                // クリアー.
                clear();
            }
        }

        //! ガチャ履歴表示.
        private void generate()
        {
            ScoutScene cScoutScene = eScoutScene;
            // Without a scene nothing below runs, including the scroll check at the end.
            if ( cScoutScene == null )
            {
                return;
            }

            // メッセンジャー.
            Messanger cMessanger = cScoutScene.GetMessanger();
		
            // Recreated on every build, so clear must run first; otherwise the previous panels
            // would no longer be reachable for destruction.
            m_panels = new List<ScoutBase>();


            // The list is built only when the request succeeded and a history list exists. An
            // empty list still takes this branch, giving zero rows and a count of zero, while a
            // failure or a null list shows the empty notice instead.
            if( cMessanger != null && cMessanger.mGachaHistories != null && cMessanger.mSuccess  && m_panels != null )
            {
                // 要素量.
                float height = (int)eLayout.cellSize.y*cMessanger.mGachaHistories.Count + (int)eLayout.spacing.y*((cMessanger.mGachaHistories.Count+(eLayout.constraintCount-1))/eLayout.constraintCount) + (eLayout.padding.top+eLayout.padding.bottom);

                // height is the full content height: each entry's cell height (truncated to int),
                // plus one spacing per grid row, plus padding. For example, 5 entries, cell 100,
                // spacing 10, two columns and padding 20+20 give 500+10*3+40 = 570. prev starts at
                // half of that, 285, which is the top edge measured from the list's centre.
                float prev = height/CELL_POSITION_CORECT; 

                // 履歴ごと.
                for( int i = 0; i < cMessanger.mGachaHistories.Count; ++i )
                {
                    // タテのマージン.
                    if ( i > 0 )
                    {
                        // Each entry after the first moves down by the spacing. Continuing the
                        // example, the first panel's centre is 285-50 = 235 and the second's is
                        // 285-100-10-50 = 125.
                        prev -= eLayout.spacing.y;
                    }

                    // 存在.
                    if ( i < cMessanger.mGachaHistories.Count && cMessanger.mGachaHistories[i] != null )
                    {
                        // A null entry is skipped by the check above, yet the loop still lowers
                        // prev by a cell height for it, which leaves an empty slot.
                        GachaHistory pHistory = cMessanger.mGachaHistories[i];

                        if ( pHistory == null )
                        {
                            continue;
                        }

                        // 生成.
                        UnityEngine.GameObject panel = UnityEngine.Object.Instantiate( eHistoryPanel[pHistory.target_type] )as UnityEngine.GameObject;

                        // The prefab is picked by using target_type as an index, so an
                        // out-of-range type throws. SetParent with false keeps local values, so
                        // the localPosition set next is relative to eObjectList, and its y is the
                        // panel's centre: prev minus half a cell.
                        if ( panel != null )
                        {
                            panel.transform.SetParent( eObjectList.transform, false );
                            ( panel.GetComponent<UnityEngine.RectTransform>() ).localPosition = new UnityEngine.Vector3( 0, prev-eLayout.cellSize.y/CELL_POSITION_CORECT, 0 );

                            // ガチャのスケジュール.
                            GachaSchedulesData pGachaSchedulesData = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(pHistory.gacha_schedule_id);

                            // Schedule data is looked up by gacha_schedule_id and passed to Init
                            // without a null check. Any target type other than the three handled
                            // here leaves the instantiated panel uninitialised and not added to
                            // m_panels.
                            if ( pHistory.target_type == ScoutScene.TargetTypePcFootballer )
                            {
                                // パネル.
                                HistoryFootballer script = panel.GetComponent<HistoryFootballer>();

                                // ガチャで当たったフットボーラー（枚数なので補正）.
                                OwnedFootballerData data = new OwnedFootballerData( 0, 0, OwnedFootballerType.Pc, pHistory.target_value );
                                // The footballer is built from target_value with type Pc;
                                // SetupMyTeam receives the entry's cnt before the panel is
                                // initialised and tracked.
                                if ( script != null && data != null )
                                {
                                    data.SetupMyTeam( pHistory.cnt );

                                    script.Init( ref pHistory, ref pGachaSchedulesData, ref data );

                                    // リストに入れる.
                                    m_panels.Add( script );
                                }
                                script = null;

                                // クリア.
                                if ( data != null )
                                {
                                    // After Init the temporary data object's references are
                                    // cleared, so a panel that keeps this object will see these
                                    // fields as null.
                                    data.pcData = null;
                                    data.commonData = null;
                                    data.dynamicData = null;
                                    data.levelData = null;
                                    data = null;
                                }
                            }
                            // アイテムだったら.
                            else if(pHistory.target_type == ScoutScene.TargetTypeItem)
                            {
                                // Item entries look up ItemData by target_value; if that lookup or
                                // the HistoryItem component is missing, the panel is left without
                                // data.
                                HistoryItem script = panel.GetComponent<HistoryItem>();
                                ItemData data      = DataBase.ManagerBase<ItemDataManager, ItemData>.Get( pHistory.target_value );

                                if ( script != null && data != null )
                                {
                                    script.Init( ref pHistory, ref pGachaSchedulesData, ref data );

                                    // リストに入れる.
                                    m_panels.Add( script );
                                }
                                script = null;
                                data   = null;
                            }
                            else if( pHistory.target_type == ScoutScene.TargetTypeMaxFootballer )
                            {
                                // Max footballer entries resolve target_value through
                                // MaxFootballerDataManager and build the footballer from its
                                // pc_footballer_id; when there is no match, nothing is
                                // initialised.
                                MaxFootballerData MaxFootballer = MaxFootballerDataManager.Get( pHistory.target_value );
						
                                if ( MaxFootballer != null )
                                {

                                    // パネル.
                                    HistoryFootballer script = panel.GetComponent<HistoryFootballer>();

                                    // MAXフットボーラー.
                                    OwnedFootballerData data = new OwnedFootballerData( 0, 0, OwnedFootballerType.Pc, MaxFootballer.pc_footballer_id );
                                    if ( script != null && data != null )
                                    {
                                        // SetupMaxFootballer fills the data from the max
                                        // footballer record, where the plain footballer case uses
                                        // SetupMyTeam.
                                        data.SetupMaxFootballer( MaxFootballer );

                                        script.Init( ref pHistory, ref pGachaSchedulesData, ref data );

                                        // リストに入れる.
                                        m_panels.Add( script );
                                    }
                                    script = null;

                                    // クリア.
                                    if ( data != null )
                                    {
                                        // Same clearing as in the plain footballer case.
                                        data.pcData = null;
                                        data.commonData = null;
                                        data.dynamicData = null;
                                        data.levelData = null;
                                        data = null;
                                    }
                                }
                                MaxFootballer = null;
                            }

                            //要素解放.
                            pGachaSchedulesData = null;
                        }

                        //要素解放.
                        panel = null;

                        //要素解放.
                        pHistory = null;
                    }
				
                    // 行高さ.
                    prev -= eLayout.cellSize.y;
                }

                // リストの矩形設定.
                eObjectList.GetComponent<UnityEngine.RectTransform>().sizeDelta = new UnityEngine.Vector2( eObjectList.GetComponent<UnityEngine.RectTransform>().rect.width, height );

                // リストを上端に位置する.
                prev = -( ( eObjectList.GetComponent<UnityEngine.RectTransform>().rect.height-eObjectPanel.GetComponent<UnityEngine.RectTransform>().rect.height )/CELL_POSITION_CORECT );
                ( eObjectList.GetComponent<UnityEngine.RectTransform>() ).localPosition = new UnityEngine.Vector3( eObjectListPositionX, prev, 0 );

                //ページ送り. 
                if( ePage != null )
                {
					// Arrows appear only when there is more than one page. Left needs a previous
					// page and right a following one, so page 1 of 3 shows only the right arrow
					// and page 3 of 3 only the left.
					bool isScreen = ( ( cMessanger != null && cMessanger.mMaxPage > 1 ) );

					if ( ePage.eButtonArrowL != null )
					{
						bool isActive = ( isScreen && cMessanger.mNowPage > 1 );
						ePage.eButtonArrowL.gameObject.SetActive( isActive );
					}
					if ( ePage.eButtonArrowR != null )
					{
						bool isActive = ( isScreen && cMessanger.mNowPage < cMessanger.mMaxPage );
						ePage.eButtonArrowR.gameObject.SetActive( isActive );
					}
                }

                if ( eTextSubTitle != null )
                {
                    eTextSubTitle.text = TextDataManager.Change( "MSG_GACHAHISTORY_T_01" );           // サブタイトル.
                }

				if ( eTextTotal != null )
				{
					eTextTotal.text = TextDataManager.Change( "MSG_GACHADETAIL_T_12" );               // 消費Pt.
				}

                if ( eTextNumberCount != null )
                {
                    // The count is the number of entries in the messenger's history list,
                    // formatted into the message template.
                    eTextNumberCount.text = string.Format( TextDataManager.Change( "MSG_GACHAHISTORY_T_014" ), cMessanger.mGachaHistories.Count.ToString() );
                }

                if ( ePage != null && ePage.eTextSeparator != null )
                {
                    // The current and last page numbers are formatted into the separator text.
                    ePage.eTextSeparator.text = string.Format( TextDataManager.Change( "MSG_GACHAHISTORY_T_02" ), cMessanger.mNowPage.ToString(), cMessanger.mMaxPage.ToString() );	// ページ数.
                }

                // グリッドを表示.
                if ( eLayout != null )
                {
                    // Shown explicitly because the failure branch hides it.
                    eLayout.gameObject.SetActive( true );
                }

                // 空のパネルを非表示.
                if ( eTextEmpty != null )
                {
                    eTextEmpty.gameObject.SetActive( false );
                }
            }
            else
            {
                // ページ送り. 
                if( ePage != null )
                {
					// On failure or a missing list, both arrows depend only on mMaxPage > 1,
					// regardless of the current page, and a null messenger hides both.
					bool isScreen = ( ( cMessanger != null && cMessanger.mMaxPage > 1 ) );

					if ( ePage.eButtonArrowL != null )
					{
						ePage.eButtonArrowL.gameObject.SetActive( isScreen );
					}
					if ( ePage.eButtonArrowR != null )
					{
						ePage.eButtonArrowR.gameObject.SetActive( isScreen );
					}
                }

                // 購入数.
                eTextNumberCount.text = DEFAULT_PAGE_NUM_TEXT;

                if ( ePage != null && ePage.eTextSeparator != null )
                {
                    ePage.eTextSeparator.text = string.Format( TextDataManager.Change( "MSG_GACHAHISTORY_T_02" ), DEFAULT_PAGE_NUM_TEXT, DEFAULT_PAGE_NUM_TEXT );	// ページ数.
                }

                // グリッドを非表示.
                if ( eLayout != null )
                {
                    // Hidden so that only the empty notice remains visible.
                    eLayout.gameObject.SetActive( false );
                }

                // 空のパネルを表示.
                if ( eTextEmpty != null )
                {
                    eTextEmpty.text = TextDataManager.Change( "MSG_GACHAHISTORY_T_19" );
                    // The text is assigned before the notice is shown because clear emptied it.
                    eTextEmpty.gameObject.SetActive( true );
                }
            }

            // 大きさで比較.
            bool isListEnabled = ( ( eObjectList.GetComponent<UnityEngine.RectTransform>().rect.height > eObjectPanel.GetComponent<UnityEngine.RectTransform>().rect.height ) );
            ( eObjectPanel.GetComponent<UnityEngine.RectTransform>().GetComponent<UnityEngine.UI.ScrollRect>() ).enabled = isListEnabled;

            // 大きさで比較.
            if ( eScrollbar )
            {
                // Scrolling and the scrollbar are on only when the list is strictly taller than
                // the viewport; equal heights disable both. In the failure branch the list keeps
                // the height set by the previous build.
                eScrollbar.gameObject.SetActive( isListEnabled );
            }

            //要素解放.
            cScoutScene = null;
            cMessanger = null;
        }


        /// <summary>
        /// Fills up to three cost rows for one history entry in a fixed order (currency cost, then
        /// myticket1, then ticket1), each taking the next free slot. Every slot is first activated,
        /// and those past the last filled one are hidden. For example, with three slots, a zero
        /// cost_value and both tickets set, slots 0 and 1 show the tickets and slot 2 is hidden. A
        /// slot missing from cost_name or cost_num gets null text and is skipped.
        /// </summary>
        public static void SetCostInfo( ref UnityEngine.GameObject[] cost_obj, ref UnityEngine.UI.Text[] cost_name, ref UnityEngine.UI.Text[] cost_num, ref GachaHistory history )
        {
            ItemData itemData = null;
            int costValue = 0;
            int informationNum = 0;

            // 初期値true
            if(cost_obj != null)
            {
                for(int i = 0; i < cost_obj.Length; ++i)
                {
                    if(cost_obj[i] != null)
                    {
                        cost_obj[i].SetActive(true);
                    }
                }
            }

            // A null history fills nothing, so every cost_obj ends up hidden.
            if( history != null )
            {
                // 金額表示が必要だったら
                if( history.cost_value > 0 )
                {
                    // アイテムかどうかで処理を変更
                    if( history.cost_type == ScoutScene.CostTypeGamePoint )
                    {                        
                        itemData = ScoutScene.GetCostItemData( ScoutScene.ItemCategoryGamePoint );
                    }
                    else if( history.cost_type == ScoutScene.CostTypeMoney )
                    {
                        itemData = ScoutScene.GetCostItemData( ScoutScene.ItemCategoryTollMoney );
                    }
                    else if( history.cost_type == ScoutScene.CostTypeMedal )
                    {
                        itemData = ScoutScene.GetCostItemData( ScoutScene.ItemCategoryMedal );
                    }

                    // An unrecognised cost_type leaves itemData null, so setCostInfo writes no
                    // text, yet the slot is still counted and stays visible.
                    costValue = history.cost_value;

                    UnityEngine.UI.Text nameText = ( cost_name != null && informationNum < cost_name.Length ) ? cost_name[informationNum] : null;
                    UnityEngine.UI.Text numText = ( cost_num != null && informationNum < cost_num.Length ) ? cost_num[informationNum] : null;
                    setCostInfo( ref nameText, ref numText, ref history, ref itemData, costValue );                    

                    itemData = null;

                    ++informationNum;
                }

                // Each ticket row is shown whenever its item id is non-zero, even when its amount
                // is zero.
                if( history.myticket1_item_id != 0 )
                {
                    itemData = DataBase.ManagerBase<ItemDataManager, ItemData >.Get( history.myticket1_item_id );

                    costValue = history.myticket1_value;

                    UnityEngine.UI.Text nameText = ( cost_name != null && informationNum < cost_name.Length ) ? cost_name[informationNum] : null;
                    UnityEngine.UI.Text numText = ( cost_num != null && informationNum < cost_num.Length ) ? cost_num[informationNum] : null;
                    setCostInfo( ref nameText, ref numText, ref history, ref itemData, costValue );

                    itemData = null;

                    ++informationNum;
                }

                if( history.ticket1_item_id != 0 )
                {
                    itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get( history.ticket1_item_id );

                    costValue = history.ticket1_value;

                    UnityEngine.UI.Text nameText = ( cost_name != null && informationNum < cost_name.Length ) ? cost_name[informationNum] : null;
                    UnityEngine.UI.Text numText = ( cost_num != null && informationNum < cost_num.Length ) ? cost_num[informationNum] : null;
                    setCostInfo( ref nameText, ref numText, ref history, ref itemData, costValue );

                    itemData = null;

                    ++informationNum;
                }
            }

            if( cost_obj != null )
            {
                // Continues from the first unused slot and hides the rest; when the filled rows
                // reach cost_obj's length, nothing is hidden.
                for(; informationNum < cost_obj.Length; ++informationNum)
                {
                    if( cost_obj[informationNum] != null )
                    {   
                        cost_obj[informationNum].SetActive( false );
                    }                       
                }
            }
        }

        /// <summary>
        /// Writes the item name and the count through their message templates. Nothing is written
        /// unless both history and item_data are present, and each text is written only if it
        /// exists.
        /// </summary>
        private static void setCostInfo( ref UnityEngine.UI.Text cost_name,ref UnityEngine.UI.Text cost_num, ref GachaHistory history, ref ItemData item_data,  int count )
        {
            if( history != null && item_data != null )
            {
                if ( cost_name != null )
                {
                    cost_name.text = string.Format( TextDataManager.Change( "MSG_GACHAHISTORY_T_11" ), item_data.name );                            // パネル:アイテム名.
                }

                if( cost_num != null )
                {  
                    cost_num.text = string.Format( TextDataManager.Change( "MSG_GACHAHISTORY_T_15" ), count );	// 消費.			
                }
            }
        }

        //! 全てクリアー.
        private void clear()
        {
            // タイトルテキスト.
            if ( eTitleText != null )
            {
                eTitleText.text = string.Empty;
            }

            // サブタイトルテキスト.
            if ( eTextSubTitle != null )
            {
                eTextSubTitle.text = string.Empty;
            }

            // 全金額テキスト.
            if ( eTextTotal != null )
            {
                eTextTotal.text = string.Empty;
            }

            // 個数.
            if ( eTextNumberCount != null )
            {
                eTextNumberCount.text = string.Empty;
            }

            // ページ数.
            if ( ePage != null && ePage.eTextSeparator != null )
            {
                ePage.eTextSeparator.text = string.Empty;
            }

            // 空パネルテキスト.
            if ( eTextEmpty != null )
            {
                eTextEmpty.text = string.Empty;
            }

            // 生成したパネル群の削除.
            if ( m_panels != null )
            {
                // Each tracked panel is deactivated and its GameObject destroyed; Unity defers
                // Destroy to the end of the frame, so the objects linger briefly.
                for ( int i = 0; i < m_panels.Count; i++ )
                {
                    if ( m_panels[i] != null )
                    {
                        m_panels[i].SetActive( false );
                        UnityEngine.Object.Destroy( m_panels[i].gameObject );
                        m_panels[i] = null;
                    }
                }
                // With the list set to null, a second clear finds no panels to destroy.
                m_panels = null;
            }

        }


    }
}
