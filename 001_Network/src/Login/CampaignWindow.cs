/*
 * Chooses which login campaign banner to show and lays out its countdown or schedule text.
 * Campaign types are tried in enum order, starting after the one already shown. For each type, the
 * matching schedules are those inside their run time and in the user's division or division 0. A
 * schedule counts only if its image exists in the local campaign asset bundle and it passes that
 * type's row in DISPLAY_CONDITION_TBL. The two similar-type rows can be visited more than once,
 * one matching schedule at a time, with mSimilarTypeOffset carrying the index between calls. Init
 * stores the result, loads the image and sets the display mode; IsNextContains asks, without
 * changing state, whether another banner follows.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Login
{
	//==============================================================================
	/**
	 * キャンペーンの表示ウィンドウ.
	 */
	public class CampaignWindow : MonoBehaviour
	{
		//------------------------------------------------------------------------------
		public enum CAMPAIGN
		{
			/// <summary>
			/// The real types run from 0 to 5 and index both tables below. NUM, which TERM shares,
			/// is what the search returns when nothing qualifies.
			/// </summary>
			NON			= -1,	// 該当なし
			PLAYER_ADD = 0,		// プレイヤー追加
			BILLING,			// 課金
			CONTINUE,			// 連続利用
			NON_BILLING,		// 無料ガチャ
			ONCE_DAY,			// 未確認0日数
			ONCE_PERIOD,		// 未確認期間
			TERM,				// 期間内
			NUM = 6				// 数
		}

		private enum CONDITION
		{
			FIRST_PLAY,		// その日の初回限定
			ASSET_UPDATE,	// アセットが更新された
			ALLOW_SIMILAR_TYPE,	// 類似対象タイプで補う
			NUM			// 数
		}

		private enum DisplayType
		{
			NONE,		// 表示無し
			PRE_OPEN,	// 開始前
			OPEN,		// 開催中
			NUM			// 数
		}

		public LoginBonusScene eLoginBonusScene = null;		// ログイン本体
		public UnityEngine.UI.RawImage eRawImage;				// 画像
		public GameObject e_CountDownIconObject;				// カウントダウンのアイコンのオブジェクト
		public UnityEngine.UI.Text e_CountDownLabelText;		// カウントダウンのラベル
		public UnityEngine.UI.Text e_CountDownValueText;		// カウントダウンの値
		public RemainingTime e_CampaignRemainTime = null;		// キャンペーンの残り時間
		public UnityEngine.UI.Text e_ScheduleText;				// 開催スケジュールテキスト

		/// <summary>
		/// Starts at NON, so the first search, which adds 1 when the offset is 0, begins at
		/// PLAYER_ADD.
		/// </summary>
		private CAMPAIGN m_campaign = CAMPAIGN.NON;
		private DisplayType m_display_type;
		/// <summary>
		/// Index of the next schedule to try within the current similar-type campaign; 0 means move
		/// on to the following type.
		/// </summary>
		private int mSimilarTypeOffset = 0;

		//キャンペーンのタイプからそれが表示できる条件を定義しているテーブル
		//[日付が変わって初回][アセット更新][類似タイプで補う]
		private readonly bool[][] DISPLAY_CONDITION_TBL = new bool[][]
		{
			new bool[]{ false, true, false },	// プレイヤー追加
			new bool[]{ true, false, false },	// 課金
			new bool[]{ true, false, false },	// 連続利用
			new bool[]{ false, true, false },	// 無料ガチャ
			new bool[]{ true, false, true },	// 未確認
			new bool[]{ false, true, true },	// 未確認
		};

		/// <summary>
		/// Indexed by CAMPAIGN value, like the condition table above. Each entry names a game
		/// constant whose intValue selects that type's schedule list.
		/// </summary>
		private readonly string[] CAMPAIGN_TYPE_TBL = new string[]
		{
			"CAMPAIGN_TYPE_VIEW_FOOTBALLER",
			"CAMPAIGN_TYPE_VIEW_KAKIN",
			"CAMPAIGN_TYPE_VIEW_KEIZOKU",
			"CAMPAIGN_TYPE_VIEW_HIKAKIN",
			"CAMPAIGN_TYPE_VIEW_ONCE_DAY",
			"CAMPAIGN_TYPE_VIEW_ONCE_PERIOD",
		}; 

		private void OnApplicationQuit()
		{
			Destroy(this);
		}

		//------------------------------------------------------------------------------
		/**
		 * 初期化
		 */
		public bool Init()
		{
			//次時点のキャンペーン取得
			CampaignSchedulesData campaign_data;
			// When nothing qualifies, m_campaign comes back as NUM and campaign_data as null. The
			// null test first in the next condition short-circuits before the table is indexed
			// with NUM.
			m_campaign = getNextCampaign(true, out campaign_data);

			//開催スケジュールのキャンペーンのみ表示したことにする(本当はCS実施日時で判定するだけで良いけど...)
			if (null != campaign_data && DISPLAY_CONDITION_TBL[(int)m_campaign][(int)CONDITION.ASSET_UPDATE] &&
				DISPLAY_CONDITION_TBL[(int)m_campaign][(int)CONDITION.ALLOW_SIMILAR_TYPE])
			{
				// Only the ONCE_PERIOD row has both ASSET_UPDATE and ALLOW_SIMILAR_TYPE set.
				// Recording its id makes the IsCampaignDisplayed check reject that schedule on
				// later searches.
				SaveDataManager.SetCampaignDisplayed(campaign_data.id);
			}

			// False tells the caller there is no campaign to show; the window's image and texts
			// are left untouched.
			if(m_campaign >= CAMPAIGN.NUM)
			{
				return false;
			}

			//表示種別
			DisplayType display_type = DisplayType.NONE;

			if(null != campaign_data)
			{
				if (null != eRawImage)
				{
					Texture2D image = null;
					if (AssetBundleLoader.mInstance)
					{
						// The same bundle file name and image are checked by isContains during the
						// search. If loading fails here, the existing texture stays.
						string filename = getCampaignAssetFileName(campaign_data.assetbundle_no);
						if (AssetBundleLoader.mInstance.IsExistFile(filename))
						{
							AssetBundle asset_bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(filename);
							if(null != asset_bundle)
							{
								image = asset_bundle.LoadAsset(campaign_data.image, typeof(Texture2D)) as Texture2D;
							}
							asset_bundle = null;
						}
					}
					if (null != image) 
					{
						eRawImage.texture = image;
					}
				}

				// A zero is_display leaves display_type at NONE, which hides both the countdown
				// and the schedule text.
				if (0 != campaign_data.is_display)
				{
					System.TimeSpan less_time = new System.TimeSpan();

					//開催中
					if (GameStateManager.IsWithinTheTime(campaign_data.time_zone_type, campaign_data.display_start_at, null, out less_time))
					{
						// The remaining-time widget counts toward display_end_at, with the DAY_1
						// warning type.
						display_type = DisplayType.OPEN;
		
						//残り時間
						GameStateManager.IsWithinTheTime(campaign_data.time_zone_type, null, campaign_data.display_end_at, out less_time);
						if (null != e_CampaignRemainTime)
						{
							e_CampaignRemainTime.SetType(RemainingTime.RemainingType.DETAIL_DAY_2, RemainingTime.WarningType.DAY_1);
							e_CampaignRemainTime.SetTime(campaign_data.time_zone_type, campaign_data.display_end_at, true);
						}
					}
					//開催前
					else
					{
						display_type = DisplayType.PRE_OPEN;

						//--スケジュールテキスト
						//開催予定開始時間
						System.DateTime scheduled_datetime_start = System.DateTime.Parse(campaign_data.display_start_at);
						System.DateTime zero_start_datetime = GameStateManager.ConvertTimeToUTCZero(campaign_data.time_zone_type, scheduled_datetime_start);
						System.DateTime local_start_datetime = LocalTimeZone.ConvertToLocalTime(zero_start_datetime);
						string str_date_start = local_start_datetime.ToString(GameCommonManager.GetYMD(GameCommonManager.YMDType.NOT_YEAR));	// 24
						string str_time_start = local_start_datetime.ToString(GameCommonManager.GetHMS(true));										// 12:59:59

						//開催予定終了時間
						System.DateTime scheduled_datetime_end = System.DateTime.Parse(campaign_data.display_end_at);
						System.DateTime zero_end_datetime = GameStateManager.ConvertTimeToUTCZero(campaign_data.time_zone_type, scheduled_datetime_end);
						System.DateTime local_end_datetime = LocalTimeZone.ConvertToLocalTime(zero_end_datetime);
						string str_date_end = local_end_datetime.ToString(GameCommonManager.GetYMD(GameCommonManager.YMDType.NOT_YEAR));	// 24
						string str_time_end = local_end_datetime.ToString(GameCommonManager.GetHMS(true));                                     // 12:59:59

						//--開催期間：{0}【{1}】～【{2}】【{3}】
						if (null != e_ScheduleText) { e_ScheduleText.text = TextDataManager.Change("MSG_CAMPAIGN_T_CAMPAIGN_SCHEDULE").FormatWith(str_date_start, str_time_start, str_date_end, str_time_end); }
					}
				}
			}

			//ここで表示設定
			setDisplayType(display_type);

			// True is returned even when campaign_data is null, as long as m_campaign is below
			// NUM.
			return true;
		}

		//------------------------------------------------------------------------------
		/**
		 * クリア
		 */
		public void Clear()
		{
			if (null != eRawImage)
			{
				eRawImage.texture = null;
			}
		}

		//------------------------------------------------------------------------------
		/**
		 * 次のキャンペーンタイプ取得(表示条件込み)
		 */
		private CAMPAIGN getNextCampaign()
		{
			// Searches with is_update_similar false, so mSimilarTypeOffset is not advanced and the
			// caller only learns whether a next campaign exists.
			CampaignSchedulesData campaign_data;
			return getNextCampaign(false, out campaign_data);
		}

		//------------------------------------------------------------------------------
		/**
		 * 次のキャンペーンタイプ取得(表示条件込み)
		 */
		private CAMPAIGN getNextCampaign(bool is_update_similar, out CampaignSchedulesData valid_data)
		{
			CAMPAIGN campaign = CAMPAIGN.TERM;
			valid_data = null;

			//同じタイプなら、何個目の同じタイプなのかを
			int similar_type_offset = mSimilarTypeOffset;
			// A positive offset means the current similar type still has schedules to try, so the
			// search starts on m_campaign itself instead of the next type.
			int add_offset = 0;///次のキャンペーンは0でも良いし1でも良い
			if(0 < similar_type_offset)
			{
				add_offset = 0;
			}
			else
			{
				add_offset = 1;
			}

			//現在表示しているキャンペーンから次のものをチェック
			for(campaign = m_campaign + add_offset; campaign < CAMPAIGN.NUM; ++campaign)
			{
				//指定のキャンペーンを取得
				CampaignSchedulesData campaign_data = getCampaignSchedulesData(campaign, similar_type_offset);

				//類似タイプで補うキャンペーンなら、取得できなかったときにオフセットしなおそう
				if (DISPLAY_CONDITION_TBL[(int)campaign][(int)CONDITION.ALLOW_SIMILAR_TYPE])
				{
					// For similar types the offset advances after every hit and resets to 0 once
					// the list runs out. While it is positive, the decrement at the end of the
					// loop body cancels the loop increment, so the same type is tried again at the
					// next index. Example: with two ONCE_DAY schedules A and B, offset 0 fetches A
					// and the offset becomes 1. If A fails, B is tried at offset 1 and the offset
					// becomes 2. A null at offset 2 resets it to 0, and the search moves on to
					// ONCE_PERIOD.
					similar_type_offset = campaign_data == null ? 0 : similar_type_offset + 1;
				}
				else
				{
					similar_type_offset = 0;
				}

				//あったかな？
				if (isContains(campaign_data))
				{
					//指定のキャンペーンに条件有りか

					//初回かどうか
					CONDITION condition = CONDITION.FIRST_PLAY;
					// A schedule whose target_value equals the CAMPAIGN_TYPE_VIEW_LOGIN_VALUE
					// constant passes the first-play condition even when this is not the day's
					// first play.
					bool login_value = false;
					GameConstantData gameConstantData = GameConstantDataManager.GetConstantData("CAMPAIGN_TYPE_VIEW_LOGIN_VALUE");
					if (gameConstantData != null)
					{
						login_value = gameConstantData.intValue == campaign_data.target_value;
					}
					if (DISPLAY_CONDITION_TBL[(int)campaign][(int)condition])
					{
						if (eLoginBonusScene.IsTodayFirstPlay() || login_value)
						{
							valid_data = campaign_data;
							break;
						}
					}

					//アセット更新かどうか
					condition = CONDITION.ASSET_UPDATE;
					if (DISPLAY_CONDITION_TBL[(int)campaign][(int)condition])
					{
						//類似タイプで補わない場合はアセット更新通知で表示可能なら
						if(!DISPLAY_CONDITION_TBL[(int)campaign][(int)CONDITION.ALLOW_SIMILAR_TYPE])
						{
							// For asset-update types that do not use similar types, the banner
							// qualifies whenever the saved asset-update flag is set.
							if (SaveDataManager.Data.m_CampaignAssetUpdate)
							{
								valid_data = campaign_data;
								break;
							}
						}
						//類似タイプで補う場合は表示済みかのチェック
						else
						{
							// For similar types, a schedule qualifies until its id has been
							// recorded as displayed.
							if(false == SaveDataManager.IsCampaignDisplayed(campaign_data.id))
							{
								valid_data = campaign_data;
								break;
							}
						}
					}
				}

				//1つ前のインデックスに下げておく
				if (similar_type_offset > 0) { --campaign; }
			}

			//ここで更新した値を設定する
			if (is_update_similar) {  mSimilarTypeOffset = similar_type_offset; }

			// Returns the type that passed, or NUM after the loop runs past the last type;
			// valid_data is non-null only on a pass.
			return campaign;
		}

		//------------------------------------------------------------------------------
		/**
		 * 次のキャンペーンタイプ取得(表示条件込み)
		 * キャンペーンを持っているかどうか
		 */
		public bool IsNextContains()
		{
			//表示できるキャンペーンがあるかどうか
			return getNextCampaign() < CAMPAIGN.NUM;
		}

		//------------------------------------------------------------------------------
		/**
		 * キャンペーンデータ取得
		 */
		private CampaignSchedulesData getCampaignSchedulesData(CAMPAIGN campaign_type, int offset = 0)
		{
			// Collects, in list order, only the schedules that are running now and belong to
			// division 0 or the user's division; offset picks one of them.
			List<CampaignSchedulesData> campaign_list = new List<CampaignSchedulesData>();	// ミニバナーの配列
			CampaignSchedulesData[] schedule_datas = null;
			// NON, NUM and any other out-of-range value give an empty list, and so a null result.
			if (CAMPAIGN.NON < campaign_type && campaign_type < CAMPAIGN.NUM)
			{
				GameConstantData constant_data = GameConstantDataManager.GetConstantData(CAMPAIGN_TYPE_TBL[(int)campaign_type]);
				if (constant_data != null)
				{
					schedule_datas = CampaignSchedulesDataManager.MakeList(constant_data.intValue);
				}
			}

			// キャンペーンの数分繰り返し
			if (schedule_datas != null)
			{
				for (int i = 0; i < schedule_datas.Length; i++)
				{
					CampaignSchedulesData data = schedule_datas[i];

					if (data != null)
					{
						// 現在開催中かつ表示する部に設定されているか
						if (data.division_id == 0 || data.division_id == GameStateManager.mUserData.mValue.division_id)
						{
							if (GameStateManager.IsWithinTheTime(data.time_zone_type, data.start_at, data.end_at))
							{
								campaign_list.Add(data);
							}
						}
					}
				}
			}

			// Example: with three qualifying schedules, offsets 0 to 2 return them and offset 3
			// returns null, which ends a similar-type run.
			if (offset >= 0 && offset < campaign_list.Count)
			{
				return campaign_list[offset];
			}
			return null;
		}

		//------------------------------------------------------------------------------
		/**
		 * 表示Type切り替え
		 */
		private void setDisplayType(DisplayType display_type)
		{
			//タイプ切り替え
			m_display_type = display_type;

			//カウントダウンType
			bool count_down_type = false;
			//スケジュールType
			bool schedule_type = false;

			//種別から
			switch (m_display_type)
			{
			// PRE_OPEN shows only the schedule text, OPEN shows only the countdown parts, and NONE
			// hides both.
			case DisplayType.PRE_OPEN:
				schedule_type = true;
				break;
			case DisplayType.OPEN:
				count_down_type = true;
				break;
			}

			//カウントダウンType
			if (null != e_CountDownIconObject) { e_CountDownIconObject.SetActive(count_down_type); }									//カウントダウンアイコン
			// The label text is set in every mode, and its visibility follows the countdown flag.
			if (null != e_CountDownLabelText) { e_CountDownLabelText.text = TextDataManager.Change("MSG_CAMPAIGN_T_CAMPAIGN_END"); e_CountDownLabelText.gameObject.SetActive(count_down_type); }	//カウントダウンテキスト
			if (null != e_CountDownValueText) { e_CountDownValueText.gameObject.SetActive(count_down_type); }							//カウントダウン時間

			//スケジュールType
			if (null != e_ScheduleText) { e_ScheduleText.gameObject.SetActive(schedule_type); }

			
		}

		//------------------------------------------------------------------------------
		/**
		 * キャンペーンに表示するデータがあるかどうか
		 */
		private static bool isContains(CampaignSchedulesData campaign_data)
		{
		    // A schedule counts only if its bundle file exists locally and that bundle contains
		    // the schedule's image; a null image or missing file gives false.
		    if (AssetBundleLoader.mInstance && 
				campaign_data != null)
		    {
		        string filename = getCampaignAssetFileName(campaign_data.assetbundle_no);
		        if (AssetBundleLoader.mInstance.IsExistFile(filename))
		        {
		            AssetBundle asset_bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(filename);
		            if (null != asset_bundle && null != campaign_data.image)
		            {
		                return asset_bundle.Contains(campaign_data.image);
		            }
		            asset_bundle = null;
		        }
		    }
		    return false;
		}

		//------------------------------------------------------------------------------
		/**
		 * @return キャンペーン用アセットファイル名
		 */
		private static string getCampaignAssetFileName(int? asset_bundle_no = null)
		{
			// The bundle number is appended to the base login-bonus campaign name, for example
			// bundle 3 adds "3". A null number or null base name leaves the base name as it is.
			string filename = AssetBundleData.GetLoginBonusAssetFileName(AssetBundleData.LOGIN_BONUS.CAMPAIGN);
			if (null != filename && asset_bundle_no != null)
			{
				filename += asset_bundle_no;
			}
			return filename;
		}
	}
}  // namespace Login
