/*
 * Builds the scrolling list of today's daily training awards. BuidPrizeList reads the daily
 * campaign schedules to get the coach add-up and rank-up limits and to learn which hurdle awards
 * are active. It then picks today's DailyTrainingScheduleData and creates one DailyAwardPrizePanel
 * row per shown award, filling in its icon, score condition, reward text and clear mark from
 * e_NowScore and e_TotalScore. Rows are kept in m_PrizeList in creation order, and ClearDisp and
 * StartClearAnim address them by that index. BuidPrizeList only appends to that list;
 * DeletePrizeList is what empties it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using DataBase;

//一覧クラス
public class DailyAwardList : MonoBehaviour {

	public GameObject e_ViewObject;
	public GameObject e_ShadowUpObject;
	public GameObject e_ShadowDownObject;
	public GameObject e_ScrollBarObject;
	public ScrollRect e_ScrollRect;
	public GameObject e_DailyPrizePrefab;
	/// <summary>
	/// Must be set before BuidPrizeList; it is compared with the point of BRONZE, SILVER and
	/// highest-point hurdle awards to decide their clear mark.
	/// </summary>
	public int e_NowScore = 0;
	/// <summary>
	/// Must be set before BuidPrizeList; it is compared with the point of GOLD and total-point
	/// hurdle awards.
	/// </summary>
	public int e_TotalScore = 0;

	//最大行数
	private int m_PrizeNum = 0;
	/// <summary>
	/// Counts created rows, which can be fewer than m_PrizeNum because inactive hurdle awards get
	/// no row.
	/// </summary>
	public int PrizeNum { get { return m_PrizeList.Count; } }

	//プレハブ一覧
	private List<UnityEngine.GameObject> m_PrizeList = new List<UnityEngine.GameObject>();
	private DailyTrainingScheduleData	m_trainingData;
	/// <summary>
	/// Null until BuidPrizeList finds a schedule for today, and stays null when none matches.
	/// </summary>
	public  DailyTrainingScheduleData TrainingData { get { return m_trainingData; } }

	// 賞のアイコン用
	// DailyAwardPrizePanel.IconTypeと並びを同じにしておくこと
	private int[] m_prizeIconType_id = 
    {
		(int)DailyAwardPrizePanel.IconType.INVALID,		//DailyTrainingAward.AwardType.NONE
		(int)DailyAwardPrizePanel.IconType.COPPER,		//DailyTrainingAward.AwardType.BRONZE
		(int)DailyAwardPrizePanel.IconType.SILVER,		//DailyTrainingAward.AwardType.SILVER
		(int)DailyAwardPrizePanel.IconType.GOLD,		//DailyTrainingAward.AwardType.GOLD
		(int)DailyAwardPrizePanel.IconType.BLUE,		//DailyTrainingAward.AwardType.HIGHEST_POINT_SCORE_HURDLE
		(int)DailyAwardPrizePanel.IconType.BLUE,		//DailyTrainingAward.AwardType.TOTAL_POINT_SCORE_UHRDLE
		(int)DailyAwardPrizePanel.IconType.BLUE,		//DailyTrainingAward.AwardType.HIGHEST_POINT_TIE_UP_HURDLE
		(int)DailyAwardPrizePanel.IconType.BLUE,		//DailyTrainingAward.AwardType.TOTAL_POINT_TIE_UP_HURDLE
	};

	//--------------------------------------------------------------------
	//賞の一覧作成
	public void BuidPrizeList()
	{
		// Resets the view height to 0, then takes the first row offset and the per-row step from
		// the GridLayoutGroup if there is one; without one every row lands at 0 and the height
		// stays 0.
		GameObject goPrize = e_ViewObject;
		RectTransform rtPanel = goPrize.GetComponent<RectTransform>();
		rtPanel.sizeDelta = new Vector2(rtPanel.sizeDelta.x,0.0f);		//高さ初期値

		float spacing		= 0.0f;	//間隔

		float topPadding	= 0.0f;

		GridLayoutGroup glg = goPrize.GetComponent<GridLayoutGroup>();
		if( glg )
		{
			//ここでは縦の位置調整だけするので0を指定
			topPadding = glg.padding.top;
			// The row step is cell height plus vertical spacing; e.g. padding.top 10, cell 100 and
			// spacing 20 put rows at 10, 130 and 250, and give a final height of 370 for three
			// rows.
			spacing = glg.cellSize.y + glg.spacing.y;
		}

		// 賞の項目に使うので取得しておく
		int CoachIncreaseLimit = 0;
		int CoachRankupLimit   = 0;
		bool addScoreFlg = false;
		bool addTieFlg = false;

		// 日替わり賞のラインナップによって有る無しをチェック
		bool findSchedule = false;
		m_trainingData = null;

		// 賞の項目に使うので取得しておく
		for( int i = 0; i < DailyTrainingDefine.m_campaign_list.Length; i++ )
		{
			// Each entry names a game constant whose intValue is a campaign schedule id; the loop
			// index i doubles as a MyCampaignType, so the order of m_campaign_list must match that
			// enum.
			GameConstantData cData = GameConstantDataManager.Get( DailyTrainingDefine.m_campaign_list[i] );
			int idx = cData.intValue;
			CampaignSchedulesData cschData = CampaignSchedulesDataManager.GetSchduleData(idx);
			if( cschData == null )
			{
				continue;
			}

			// Indexes with no case here, including the last list entry, which has no enum member,
			// go to default and skip to the next campaign.
			switch( (DailyTrainingDefine.MyCampaignType)i )
			{
				case DailyTrainingDefine.MyCampaignType.COACH_INCREASE:
				CoachIncreaseLimit = cschData.target_value;
				break;
				
				case DailyTrainingDefine.MyCampaignType.COACH_RANKUP:
				CoachRankupLimit = cschData.target_value;
				break;
				
				case DailyTrainingDefine.MyCampaignType.SCORE_HURDLE:
				addScoreFlg = true;
				break;
				
				case DailyTrainingDefine.MyCampaignType.TIE_UP_HURDLE:
				addTieFlg = true;
				break;

				default:
				continue;
			}
		}
		
		// 今日のデータを探す
		foreach( DailyTrainingScheduleData data in DailyTrainingScheduleDataManager.AllData )
		{
			DateTime dt = GameStateManager.GetTimeZoneTypeTime( data.time_zone_type );
			int iDt = (int)dt.DayOfWeek;// 0：日曜日〜6：土曜日
			// Before 04:00 the previous weekday is used; e.g. Sunday 02:30 gives 0, which wraps to
			// 6, and Monday 03:00 gives 0.
			if (dt.Hour < 4) { if (iDt == 0) { iDt = 6; } else { iDt--; }}// 4時までは前日データを参照

			// 曜日が今日ならチェックに入る
			if( data.week_num == iDt )
			{
				// Among today's entries that are inside their time window, the first one becomes
				// current, and a later one replaces it only if its start time, converted to UTC,
				// is strictly later; if either start fails to parse, the current pick is kept. An
				// entry for today with no start or end stops the whole search, so the order of
				// AllData matters.
				if (data.start_at != null && data.end_at !=null)
				{//開始時間、終了時間が入っていたら、以前と比較し、献立メニューを置き換える
					if (GameStateManager.IsWithinTheTime( data.time_zone_type, data.start_at, data.end_at))
					{
						if (!findSchedule)
						{
							m_trainingData = data;
							findSchedule = true;
						}
						else
						{
							DateTime neStart, newStart;
							bool needCheck = false;
							if (DateTime.TryParse(m_trainingData.start_at, out neStart))
							{
								needCheck = true;
							}
							
							bool checkNew = false;
							if (DateTime.TryParse(data.start_at, out newStart))
							{
								checkNew = true;
							}

							if (needCheck && checkNew)
							{
								neStart = GameStateManager.ConvertTimeToUTCZero(m_trainingData.time_zone_type, neStart);
								newStart = GameStateManager.ConvertTimeToUTCZero(data.time_zone_type, newStart);

								if((newStart-neStart).TotalSeconds > 0)
								{
									m_trainingData = data;
								}
							}
						}
					}
				}
				else
				{//開始時間、終了時間が入っていなかったら、これ以前でメニュー選択を終了する
					break;
				}
			
			}
		}

		// When no schedule matched, no rows are built and the coach data below is neither loaded
		// nor reset.
		if( !findSchedule )
		{
			return;
		}

		// 監督の名前を保存しておく
		if( CoachesDataManager.Count == 0 )
		{
			// Coach data is loaded so GetItemName can resolve coach items, and it is reset again
			// at the end of this method.
			CoachesDataManager.Instance.Load( -1 );
		}

		m_trainingData.DecodeAwardData();
		m_PrizeNum = m_trainingData.m_AwardDataList.Count;

		// プレステージ分を作る
		for( int i = 0; i < m_PrizeNum; i++ )
		{
			int a_type = m_trainingData.m_AwardDataList[i].daily_training_award_type;// 1〜6：賞タイプ
			int point  = m_trainingData.m_AwardDataList[i].point_cnt;
			// Only the first reward item of each award is shown.
			int target_type  = m_trainingData.m_AwardDataList[i].daily_training_items[0].target_type;
			int target_id    = m_trainingData.m_AwardDataList[i].daily_training_items[0].target_value;
			int target_value = m_trainingData.m_AwardDataList[i].daily_training_items[0].cnt;

			if( a_type == (int)DailyTrainingAward.AwardType.HIGHEST_POINT_SCORE_HURDLE ||
				a_type == (int)DailyTrainingAward.AwardType.TOTAL_POINT_SCORE_UHRDLE)
			{
				// Hurdle awards appear only when their campaign schedule exists; a skipped award
				// adds no row and does not move the row offset, so m_PrizeList indexes can differ
				// from m_AwardDataList indexes.
				if( addScoreFlg == false )
				{
					continue;
				}
			}
			else
			if( a_type == (int)DailyTrainingAward.AwardType.HIGHEST_POINT_TIE_UP_HURDLE ||
				a_type == (int)DailyTrainingAward.AwardType.TOTAL_POINT_TIE_UP_HURDLE)
			{
				if( addTieFlg == false )
				{
					continue;
				}
			}

			// プレハブ作成
			GameObject goClone = UnityEngine.Object.Instantiate( e_DailyPrizePrefab ) as UnityEngine.GameObject;
			goClone.transform.SetParent( goPrize.transform, false );
			m_PrizeList.Add( goClone );
			RectTransform tfClone = goClone.GetComponent<RectTransform>();
			tfClone.localPosition = new Vector2( 0.0f, topPadding );
			goClone.SetActive( true );

			// アイコンは数字で指定
			DailyAwardPrizePanel panel = goClone.GetComponent<DailyAwardPrizePanel>();
			// Award types not above NONE, or past the end of m_prizeIconType_id, keep INVALID,
			// which hides every icon; GOLD, for example, maps to IconType.GOLD, which is icon
			// index 0 on the panel.
			int prizdIconNo = (int)DailyAwardPrizePanel.IconType.INVALID;
			if( ( a_type > (int)DailyTrainingAward.AwardType.NONE ) &&
				( a_type < m_prizeIconType_id.Length ) )
			{
				prizdIconNo = m_prizeIconType_id[a_type];
			}
			panel.SetPrizeIconNo( prizdIconNo );

			// スコア系を言語分けして出す
			int reach_val = 0;
			// Award types with no case below keep an empty format string and a reach_val of 0, so
			// their clear mark shows only when point is 0 or less.
			string sMessageID = string.Empty;
			switch( (DailyTrainingAward.AwardType)a_type )
			{
				case DailyTrainingAward.AwardType.BRONZE:
				case DailyTrainingAward.AwardType.SILVER:
				case DailyTrainingAward.AwardType.HIGHEST_POINT_SCORE_HURDLE:
				case DailyTrainingAward.AwardType.HIGHEST_POINT_TIE_UP_HURDLE:
				sMessageID = "MSG_DAILY_T_AWARDCONDITIONS1";
				sMessageID = TextDataManager.Change( sMessageID );
				reach_val  = this.e_NowScore;
				break;

				case DailyTrainingAward.AwardType.GOLD:
				case DailyTrainingAward.AwardType.TOTAL_POINT_SCORE_UHRDLE:
				case DailyTrainingAward.AwardType.TOTAL_POINT_TIE_UP_HURDLE:
				sMessageID = "MSG_DAILY_T_AWARDCONDITIONS2";
				sMessageID = TextDataManager.Change( sMessageID );
				reach_val   = this.e_TotalScore;
				break;
			}
			sMessageID = A.CommonUtil.Format( sMessageID, point );
			panel.SetScoreText( sMessageID );

			sMessageID = this.GetItemName( target_type, target_id, target_value, CoachIncreaseLimit, CoachRankupLimit );
			panel.SetAwardText( sMessageID );

			// クリアアイコンの表示をチェック
			bool bDisp = false;
			// e.g. an e_NowScore of 1200 against a SILVER point of 1000 shows the mark, while 999
			// would not.
			if( reach_val >= point )
			{
				bDisp = true;
			}
			panel.SetDispClearIcon( bDisp );

			//次の文字列位置に移動
			topPadding += spacing;
		}

		// サイズセット
		rtPanel.sizeDelta = new Vector2(rtPanel.sizeDelta.x, topPadding );

		//スクロールバーの表示
		bool isScroll = false; //スクロールバー
		// More than three awards in the schedule turn on the scroll bar, both shadows and
		// scrolling; otherwise all of them are turned off.
		if(this.m_PrizeNum > 3){ isScroll = true; }
		
		if(this.e_ScrollBarObject != null)
		{
			this.e_ScrollBarObject.SetActive( isScroll );
		}
		
		if(this.e_ShadowUpObject != null)
		{
			this.e_ShadowUpObject.SetActive( isScroll );
		}
		
		if(this.e_ShadowDownObject != null)
		{
			this.e_ShadowDownObject.SetActive( isScroll );
		}

		//スクロール位置を先頭に戻す
		if(this.e_ScrollRect != null)
		{
			// 1.0 is the top of the content.
			this.e_ScrollRect.verticalNormalizedPosition = 1.0f;
		}
		
		//スクロールできるかどうか
		if(this.e_ScrollRect != null)
		{
			this.e_ScrollRect.enabled = isScroll;
		}

		// 監督の名前を消しておく
		if( CoachesDataManager.IsExistInstance )
		{
			CoachesDataManager.Instance.Reset();
		}
	}
	//賞の一覧削除
	public void DeletePrizeList()
	{
		GameObject goPrize = this.e_ViewObject;
		// Only children named TermsWindow(Clone) are destroyed; Destroy takes effect at the end of
		// the frame, so the objects still exist while this loop runs.
		foreach( Transform child in goPrize.transform )
		{
			if( child.name == "TermsWindow(Clone)" )
			{
				UnityEngine.Object.Destroy( child.gameObject );
			}
		}
		// After this, ClearDisp and StartClearAnim ignore every index until the next build.
		this.m_PrizeList.Clear();
	}

	// 報酬の文字列取得
	private string GetItemName( int target_type, int target_value, int target_cnt, int addup, int rankup )
	{
		// Called with the award item's target_value as target_value and its cnt as target_cnt;
		// returns an empty string for other target types or when name data is missing.
		string settext = string.Empty;
		
		// 選手か育成選手か
		switch( (TARGET_TYPE)target_type )
		{
			// Both footballer types resolve to a pc footballer id through
			// SubstituteFootballerDataManager; STATUS_FOOTBALLER first goes through
			// MaxFootballerData, loading that table when it is empty, and the id stays 0 if the
			// record is missing.
			case TARGET_TYPE.FOOTBALLER:
			case TARGET_TYPE.STATUS_FOOTBALLER:// 育成選手
			int pcID = 0;
			if( target_type == (int)TARGET_TYPE.FOOTBALLER )
			{
				pcID = SubstituteFootballerDataManager.Substitute( target_value, true );
			}
			else
			if( target_type == (int)TARGET_TYPE.STATUS_FOOTBALLER )
			{
				if( MaxFootballerDataManager.Count == 0 )
				{
					MaxFootballerDataManager.Instance.Load( -1 );
				}

				MaxFootballerData mfData = MaxFootballerDataManager.Get( target_value );
				if( mfData != null )
				{
					pcID = SubstituteFootballerDataManager.Substitute( mfData.pc_footballer_id, true );
				}
			}

			// 選手名
			CommonFootballerData fData = PcFootballerDataManager.Get( pcID );
			if( fData != null )
			{
				string sPlayerName = TextDataManager.Change( "MSG_COMMON_T_PLAYERNAME" );
				settext = A.CommonUtil.Format( sPlayerName, fData.name, fData.playing_year );
			}
			break;

			case TARGET_TYPE.ITEM:// 監督
			int itemID = target_value;

			// アイテムの置き換えがあるかどうか
			itemID = SubstituteItemDataManager.Substitute( target_value, true );
			
			// 監督データ
			CoachesData cData = CoachesDataManager.GetCoachFromItemID( itemID );

			// 獲得できる監督
			if( cData != null && rankup > 0 )
			{
				// Walks the next_coach_id chain for up to rankup steps, substituting the item id
				// at each step, and stops early at 0; e.g. with rankup 2 over coaches A, B and C,
				// the walk ends on C's item id.
				for( int i = 0; i < rankup; i++ )
				{
					cData = CoachesDataManager.GetCoachFromItemID( itemID );

					// 次の監督が居ればそちらで名前取得する
					int nextID = cData.next_coach_id;
					if( nextID == 0 )
					{
						break;
					}

					cData = CoachesDataManager.Get( nextID );
					itemID = cData.item_id;
					itemID = SubstituteItemDataManager.Substitute( itemID, true );
				}
			}

			// アドアップしていたら
			if( cData != null )
			{
				// The add-up is counted only when a coach was found; e.g. a cnt of 1 with an addup
				// of 2 is shown as 3.
				if( addup > 0 )
				{
					target_cnt += addup;
				}
			}

			// アイテムマスターの名前
			ItemData data = ItemDataManager.Get( itemID );
			if( data != null )
			{
				// 通常アイテム名
				string sItemName = "MSG_DAILY_T_AWARDITEM";
				sItemName = TextDataManager.Change( sItemName );
				sItemName = A.CommonUtil.Format( sItemName, data.name );

				// 数があれば数分を後ろにつけておく
				if( target_cnt > 0 )
				{
					// The count suffix is appended only when the count is above 0.
					string sItemNum = "MSG_DAILY_T_AWARDITEMMANY";
					sItemNum = TextDataManager.Change( sItemNum );
					sItemNum = A.CommonUtil.Format( sItemNum, target_cnt );
					sItemName += sItemNum;
				}

				settext = sItemName;
			}
			break;
		}
		return settext;
	}

	//取得済みマークのON/OFF
	public void ClearDisp( int _id, bool _disp )
	{
		// Ids follow m_PrizeList order, and ids out of range are ignored.
		if( _id < 0 ||
			_id >= m_PrizeList.Count )
		{
			return;
		}

		DailyAwardPrizePanel panel = m_PrizeList[_id].GetComponent<DailyAwardPrizePanel>();
		panel.SetDispClearIcon( _disp );
	}

	//取得済みマークのアニメ
	public void StartClearAnim( int _id )
	{
		if( _id < 0 ||
			_id >= m_PrizeList.Count )
		{
			return;
		}

		// Shows the mark before playing the IN animation on it.
		DailyAwardPrizePanel panel = m_PrizeList[_id].GetComponent<DailyAwardPrizePanel>();
		panel.SetDispClearIcon( true );
		panel.SetAnimTriggerClearIcon( DailyAwardPrizePanel.AnimType.IN );
	}
}
