using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Miladex.Bfb.InAppPurchase;
using TrackingServices;

/// <summary>
/// Shopダイアログ制御クラス
/// </summary>
public class ItemShopDialog : ShopBase
{
	private string m_shopItemName = string.Empty;

	private ShopItemData m_shopItemData = null;
	private IapShopItemData m_iapShopItemData = null;

	private string m_shopItemListName = string.Empty;
	private int m_totalPurchase = 0;
	private int m_purchaseType = 0;
	private int m_purchaseNum = 0;
	private int m_addQuantity = 0;

	private int m_shopItemId = 0;
	private int m_itemId = 0;
	/// <summary>
	/// 特定商法法案文
	/// </summary>
	public Text eTokuteiButtonText = null;
	/// <summary>
	/// 購入するものが売り切れ時の表示テキスト
	/// </summary>
	public Text	eTextEmpty = null;

	/// <summary>
	/// 期間限定のSHOPキャンペーン対象ID群
	/// </summary>
	private List<int>	m_campaignList = null;

	/// <summary>
	/// ユーザーショップ一覧
	/// </summary>
	public List<UserShop> mUserShops = null;

	private List<IapShopItemAdditionsData>[] m_iapShopItemAdditionIds;
	private List<IapShopItemAdditionsData> getIdToIapShopItemAdditionsData( int iap_shop_item_id )
	{
		for(int i=0; i<m_iapShopItemAdditionIds.Count(); i++)
		{
			if( m_iapShopItemAdditionIds[i] != null && m_iapShopItemAdditionIds[i].Count()!=0 &&
				m_iapShopItemAdditionIds[i][0].iap_shop_item_id == iap_shop_item_id )
			{
				return m_iapShopItemAdditionIds[i];
			}
		}
		return null;
	}

	private List<int> m_campaignItemIdList = new List<int>();//SHOPキャンペーンのアイテムを格納

	private static readonly string[] CAMPAIGN_TBL = new string[]
	{
		"CAMPAIGN_TYPE_SHOP_SALE",		// ショップセール
		"CAMPAIGN_TYPE_SHOP_TELOP"		// ショップテロップ	
	};

	private enum State
	{
		NONE = 0,	// オフ

		INIT,		// 初期
		SIZE_SET,	// サイズ設定
		BACKUP_ENABLE,	// バックアップのEnable設定
		NETWORK,	// 通信開始
		BELLEVO_POINT, // BELLEVO-POINT
		ITEM,		// アイテム
		UNIFORM,	// ユニフォーム
		EMBLEM,		// エンブレム
		SPIRIT_EXCHANGE,	// 精霊交換
		IAP_WAIT,	// 課金中
		IAP_RESULT, // 課金結果
		RECOVERY,
		RECOVERY_WAIT,
		INVENTORY_STATE_END_WAIT,
	}

	private enum ToggleType
	{
		BELLEVO_POINT = 0,	// BELLEVO_POINT
		ITEM,			// アイテム
		UNIFORM,		// ユニフォーム
		EMBLEM,			// エンブレム
		SPIRIT_EXCHANGE,	// 精霊交換

		NUM
	}

	public GameObject eButtonItem = null;
	public GameObject eCanvasUseSellItem = null;

	// SubMenuから呼び出す場合の引数で使用する
	public enum DrawType
	{
		BELLEVO_POINT = 0,	// BELLEVO_POINT
		ITEM,			// アイテム
		UNIFORM,		// ユニフォーム
		EMBLEM,			// エンブレム
		SPIRIT_EXCHANGE,	// 精霊交換
		INVALID,
	}

	public Toggle[]	eToggle = new Toggle[(int)ToggleType.NUM];
	public LabelToggle[] eLabelToggle = new LabelToggle[(int)ToggleType.NUM];

	private State m_state = State.NONE;
	public ShopSceneTab eSceneTab = null;
	public Button		eBtnHelp = null;

	public GameObject eButtonTokuteiSyou;

	static private HelpDefine.HelpID TOKUTEI_HELP_ID_ANDROID;

	private DrawType m_drawType = DrawType.BELLEVO_POINT;
	private bool m_isSetupMaster = false;

	private bool m_isPurchaseInit = false;
	private bool m_isRecovery = false;
	private bool m_init_se = false;

	public RawImage eBannerRawImage;

	public void Init(DrawType draw_type = DrawType.BELLEVO_POINT, int item_id = 0)
	{
		// ベース初期化
		base.Init();

		m_isPurchaseInit	= false;
		m_isRecovery		= false;
		m_init_se			= true;

		//SHOPキャンペーン初期化
		m_campaignList = CampaignSchedulesDataManager.GetShopCampaignSheduleIDs();
		m_campaignItemIdList = new List<int>();
		if (m_campaignList != null)
		{
			foreach(int id in m_campaignList)
			{
				CampaignSchedulesData dat = CampaignSchedulesDataManager.Get(id);
				if( dat == null )
				{
					continue;
				}
				m_campaignItemIdList.Add(dat.target_value);
			}
		}

		m_shopItemId = 0;
		//オープン状態でなければ生成時の値を使用
		if (!mIsDialog)
		{
			Sound.Play( Sound.BGM.ID_000, true );
			if (GameStateManager.mIsClubInformation)	//祝マスタ通信後にOpenしてるので表示不要
			{
				return;
			}
			if (GameStateManager.mShopDrawType != DrawType.INVALID)
			{
				draw_type = GameStateManager.mShopDrawType;
				m_shopItemId = GameStateManager.mShopItemId;
				GameStateManager.mShopDrawType = DrawType.INVALID;
				GameStateManager.mShopItemId = 0;
			}
		}

		m_itemId = item_id;

		string[] text_list = new string[]
		{
			"MSG_SHOP_B_CATEGORY_COIN",
			"MSG_SHOP_B_CATEGORY_ITEM",
			"MSG_SHOP_B_CATEGORY_UNIFORM",
			"MSG_SHOP_B_CATEGORY_EMBLEM",
			"MSG_SHOP_B_CATEGORY_SPIRIT_EXCHANGE",
		};

		for (int i = 0; i < (int)ToggleType.NUM; ++i)
		{
			if(eLabelToggle[i] != null)
			{
				eLabelToggle[i].view.text = TextDataManager.Change(text_list[i]);
			}
		}

		eTokuteiButtonText.text = TextDataManager.Change("MSG_SHOP_B_LAW");

		switch (draw_type)
		{
			case DrawType.BELLEVO_POINT	  : setToggleType( ToggleType.BELLEVO_POINT ); m_init_se = false;	break;
			case DrawType.ITEM			  : setToggleType( ToggleType.ITEM );							break;
			case DrawType.UNIFORM		  : setToggleType( ToggleType.UNIFORM );							break;
			case DrawType.EMBLEM		  : setToggleType( ToggleType.EMBLEM );							break;
			case DrawType.SPIRIT_EXCHANGE : setToggleType( ToggleType.SPIRIT_EXCHANGE );				break;
		}

		if (eButtonItem != null)
		{
			eButtonItem.SetActive(false);
		}

		if (eCanvasUseSellItem != null)
		{
			eCanvasUseSellItem.SetActive(false);
		}
		
		if(eButtonTokuteiSyou != null)
		{
			eButtonTokuteiSyou.SetActive(false);
		}

		if (eTextEmpty != null)
		{
			eTextEmpty.text = TextDataManager.Change("MSG_SHOP_T_SOLDOUT");
		}
		
		m_drawType = draw_type;

		m_scrollInit = true;
		setGridLayoutGroup(true);

		campaignInit();

		// 課金情報のロードがされていなければ、ロードする
		if( IapShopItemDataManager.Count == 0 ) IapShopItemDataManager.Instance.Load();
		if( IapShopItemAdditionsDataManager.Count == 0 ) IapShopItemAdditionsDataManager.Instance.Load();

		// 表示するために一覧を取得する
		new Network.MessageGetUserShops ( callbackMessage ).Send ();

		SetState( State.NETWORK );
	}

	void Update()
	{
		if (masterSetupUpdateProc())
		{
			return;
		}

		BackButtonManager backMgr = BackButtonManager.Instance;
		switch (m_state)
		{
			case State.NONE:
				break;

			case State.INIT:
			{
				DialogManager.GetInstance().AddNetworkAccess();

				setParam();

				SetState(State.SIZE_SET);

				// 矢印更新
				arrowProc();

				if( MenuCommon.Instance.IapButtonLock == false )
				{
					SetButtonEnable(true);
				}
				break;
			}

			case State.SIZE_SET:
			{
				// サイズ指定機能を使用した場合にForceMeshUpdateする必要があったため以下の処理を実行
				setGridLayoutGroup(false);
				setGridLayoutGroup(true);

				sizeSet();

				SetState(State.BACKUP_ENABLE);
				break;
			}

			case State.BACKUP_ENABLE:
			{
				// 常駐バックアップのEnable再設定
				foreach (ButtonItem buttonitem in m_buttonItemList)
				{
					if (buttonitem.gameObject.activeSelf)
					{
						if (buttonitem.eButtonItem != null)
						{
							buttonitem.eButtonItem.SetActive(true);
						}

						if (buttonitem.eParamBackUpper != null)
						{
							buttonitem.eParamBackUpper.enabled = true;
						}

						//状態変更してみる
						if (buttonitem.e_LockImage != null && buttonitem.e_LockImage.mLocked == true)
						{
							buttonitem.e_LockImage.mLocked = false;
							buttonitem.e_LockImage.mLocked = true;
						}
					}
				}

				// 位置を指定された場合
				if (m_itemId > 0 || m_shopItemId > 0)
				{
					if (m_drawType != DrawType.BELLEVO_POINT)
					{
						foreach (ButtonItem buttonitem in m_buttonItemList)
						{
							if (!buttonitem.gameObject.activeSelf)
							{
								continue;
							}

							int shopItemId = buttonitem.GetShopItemId();
							if (shopItemId > 0)
							{
								ShopItemData shopItemData = ShopItemDataManager.Get(shopItemId);
								if (shopItemData != null)
								{
									bool isMatch = false;
									if (shopItemId == m_shopItemId)
									{
										isMatch = true;
									}
									else
									{
										foreach (ShopItemContents contents in shopItemData.shop_item_contents_list)
										{
											if (contents.target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
											{
												int itemId = SubstituteItemDataManager.Substitute(contents.target_value, true);
												if (itemId == m_itemId)
												{
													isMatch = true;
													break;
												}
											}
										}
									}

									if (isMatch)
									{
										eScrollRect.content.anchoredPosition3D = new Vector3(-buttonitem.GetFocusPosX(), 0, 0);
										break;
									}
								}
							}
						}

						m_itemId = 0;
						m_shopItemId = 0;
					}
				}

				switch (m_drawType)
				{
					case DrawType.BELLEVO_POINT	: 		SetState(State.BELLEVO_POINT);					break;
					case DrawType.ITEM			: 		SetState(State.ITEM);						break;
					case DrawType.UNIFORM		: 		SetState(State.UNIFORM);					break;
					case DrawType.EMBLEM		: 		SetState(State.EMBLEM);						break;
					case DrawType.SPIRIT_EXCHANGE :		SetState(State.SPIRIT_EXCHANGE);			break;
				}

				// 矢印更新
				arrowProc();

				DialogManager.GetInstance().SubNetworkAccess();
				break;
			}

			case State.NETWORK:
			{
				// 矢印更新
				arrowProc();
				break;
			}

			case State.BELLEVO_POINT:
			{
				setGridLayoutGroup(false);

				// 矢印更新
				arrowProc();

				// パネルAlphaチェック
				panelAlphaProc();

				if( mIsDialog )
				{
					backMgr.BackButtonProc( gameObject, ()=>{ OnButtonClickClose(); } );
				}
				else
				{
					backMgr.BackButtonProc( gameObject );
				}
				break;
			}
			case State.ITEM:
			{
				setGridLayoutGroup(false);

				// 矢印更新
				arrowProc();

				// パネルAlphaチェック
				panelAlphaProc();

				if( mIsDialog )
				{
					backMgr.BackButtonProc( gameObject, ()=>{ OnButtonClickClose(); } );
				}
				else
				{
					backMgr.BackButtonProc( gameObject );
				}
				break;
			}

			case State.UNIFORM:
			{
				setGridLayoutGroup(false);

				// 矢印更新
				arrowProc();

				// パネルAlphaチェック
				panelAlphaProc();

				if( mIsDialog )
				{
					backMgr.BackButtonProc( gameObject, ()=>{ OnButtonClickClose(); } );
				}
				else
				{
					backMgr.BackButtonProc( gameObject );
				}
				break;
			}

			case State.EMBLEM:
			{
				setGridLayoutGroup(false);

				// 矢印更新
				arrowProc();

				// パネルAlphaチェック
				panelAlphaProc();

				if( mIsDialog )
				{
					backMgr.BackButtonProc( gameObject, ()=>{ OnButtonClickClose(); } );
				}
				else
				{
					backMgr.BackButtonProc( gameObject );
				}
				break;
			}
			case State.SPIRIT_EXCHANGE:
			{
				setGridLayoutGroup(false);

				// 矢印更新
				arrowProc();

				// パネルAlphaチェック
				panelAlphaProc();

				if( mIsDialog )
				{
					backMgr.BackButtonProc( gameObject, ()=>{ OnButtonClickClose(); } );
				}
				else
				{
					backMgr.BackButtonProc( gameObject );
				}
				break;
			}
			case State.RECOVERY:
			{
				if( m_isPurchaseInit == false )
				{
					InAppPurchaseManager.GetInstance().Initialize();
					m_isPurchaseInit = true;
				}
				else
				{
					InAppPurchaseManager.GetInstance().Reinitialize();
				}

				// リカバリ
				m_isRecovery = true;
				InAppPurchaseManager.GetInstance().StartRecovery();

				DialogManager.GetInstance().AddNetworkAccess();

				SetState(State.RECOVERY_WAIT);
				break;
			}
			case State.RECOVERY_WAIT:
			{
				// リカバリ完了
				if (InAppPurchaseManager.GetInstance().IsRecovery() == false)
				{
					SetState(State.INVENTORY_STATE_END_WAIT);
					InAppPurchaseManager.GetInstance().FinishRecovery();
				}
				break;
			}
			case State.INVENTORY_STATE_END_WAIT:
			{
				//ショップで追加で追加でリカバリーするとエラー出るのでCanMakePayments()で判定するようにしました
				if (InAppPurchaseManager.GetInstance().CanMakePayments() == true)
				{
					AndroidGooglePlayIapManager inv = IapManager.Instance as AndroidGooglePlayIapManager;
					if (inv != null && inv.IsInventoryStateEnd())
					{
						SetState(State.INIT);
						DialogManager.GetInstance().SubNetworkAccess();
					}
				}
				else
				{
					SetState(State.INIT);
					DialogManager.GetInstance().SubNetworkAccess();
				}

				break;
			}
			case State.IAP_WAIT:
			{
				if (InAppPurchaseManager.GetInstance().IsExecute() == false)
				{
					InAppPurchaseManager.ERROR_TYPE error_type = InAppPurchaseManager.GetInstance().GetError();
					if (error_type == InAppPurchaseManager.ERROR_TYPE.E_OK)
					{
						itemPurchaseDialog();
					}
					else if (error_type == InAppPurchaseManager.ERROR_TYPE.E_ERRORDIALOG_NOT_DISP_CLOSE)
					{
						if (eButtonClose != null)
						{
							Close();
						}
					}
					else if (error_type == InAppPurchaseManager.ERROR_TYPE.E_ERRORDIALOG_NOT_DISP)
					{
						// エラーダイアログを出さない（既にアプリ側で判定済み）
					}
					else
					{
						string str = InAppPurchaseManager.GetInstance().GetErrorString();
						int status_code = InAppPurchaseManager.GetInstance().GetStatusCode();
						itemPurchaseFailedDialog(str, status_code);
					}

					SetState(State.IAP_RESULT);
				}
				break;
			}
			case State.IAP_RESULT:
				break;
		}
	}

	//--------------------------------------------
	//キャンペーン販売か判別するです
	//--------------------------------------------
	public bool IsSaleShopItemData(int shop_item_id)
	{
		return m_campaignItemIdList != null && m_campaignItemIdList.Exists(id => { return shop_item_id == id; });
	}




	//--------------------------------------------
	//キャンペーン初期化
	//--------------------------------------------
	protected void campaignInit()
	{
		eCampaignTelopScroll.AllClear();
	}

	//--------------------------------------------
	// トグルの状態を更新
	//--------------------------------------------
	private void setToggleType(ToggleType type)
	{
		// 全てループ
		for (int loop = 0; loop < (int)ToggleType.NUM; ++loop)
		{
			// 指定しているものはON、それ以外はOFF
			if (loop == (int)type)
			{
				eToggle[loop].isOn = true;
				eToggle[loop].interactable = false;
			}
			else
			{
				eToggle[loop].isOn = false;
				eToggle[loop].interactable = true;
			}

			eLabelToggle[loop].UpdateView();
		}
	}

	public delegate void CompleteYoungProtectCallback();
	/// <summary>
	/// 未成年保護確認（現在は完了後の処理をそのまま呼ぶ）
	/// </summary>
	/// <param name="callback">完了後の処理</param>
	/// <param name="failCallback">戻り先の処理(未使用、null可能)</param>
	public static void ShowYoungProtectIfNeed(CompleteYoungProtectCallback callback, CompleteYoungProtectCallback failCallback = null)
	{
		callback();
	}

	private void SetButtonEnable(bool enable)
	{
		if (eButtonClose != null)
		{
			Button button = eButtonClose.GetComponent<Button>();
			button.enabled = enable;
		}
		
		Button TokuteiButton = eButtonTokuteiSyou.GetComponent<Button>();
		TokuteiButton.enabled = enable;

		for (int index = 0; index < (int)ToggleType.NUM; ++index)
		{
			eToggle[index].enabled = enable;
		}

		MenuCommon.Instance.SetButtonLock(enable);

		if (eSceneTab != null)
		{
			eSceneTab.setLock(enable);
		}

		if( eBtnHelp != null )
		{
			eBtnHelp.enabled = enable;
		}
		
		DialogManager.mInstance.SetLoadingCircleActive(!enable);
	}

	private void SetState(State m_statetmp)
	{
		if (m_statetmp == State.IAP_WAIT)
		{
			SetButtonEnable(false);
		}
		else if (m_state == State.IAP_WAIT)
		{
			SetButtonEnable(true);
		}
		m_state = m_statetmp;
	}

	public bool CheckIAPWait()
	{
		if( m_state == State.BELLEVO_POINT ||
			m_state == State.ITEM ||
			m_state == State.UNIFORM ||
			m_state == State.EMBLEM ||
			m_state == State.SPIRIT_EXCHANGE )
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// ×ボタン
	/// </summary>
	public void OnButtonClickClose()
	{
		Sound.PlayCancelSE();
		Close();
	}
	private void Close()
	{
		AllHideObject();

		m_result = 0;

		Finish(m_result);
	}

	public override void ExitProc()
	{
		if (IapShopItemDataManager.IsExistInstance)
		{
			IapShopItemDataManager.Instance.Reset();
		}
		if (IapShopItemAdditionsDataManager.IsExistInstance)
		{
			IapShopItemAdditionsDataManager.Instance.Reset();
		}
		if (m_isPurchaseInit)
		{
			InAppPurchaseManager.GetInstance().Finish();
			m_isPurchaseInit = false;
		}
	}

	/// <summary>
	/// チケット交換ボタン
	/// </summary>
	public void OnButtonClickExchangeTicket( )
	{
		Sound.PlayDecideSE();

		// ログ送信
		BellevoFlurryManager.FlurryLogEventShopSubMenu( 1 );

		// シーン遷移
		SceneChanger.Instance.SceneChange( SceneChanger.SceneName.EXCHANGE_TICKETS, true );
	}

	/// <summary>
	/// BELLEVO-POINT
	/// </summary>
	public void OnButtonClickToggleBelleVoPoint()
	{
		if (eToggle[(int)ToggleType.BELLEVO_POINT].isOn == true)
		{

			ShowYoungProtectIfNeed(()=>{
				// トグルタイプ更新
				setToggleType(ToggleType.BELLEVO_POINT);
				
				// モード設定
				m_drawType = DrawType.BELLEVO_POINT;

				m_scrollInit = true;

				if (!m_isRecovery)
				{
					SetState(State.RECOVERY);
				}
				else
				{
					SetState(State.INIT);
				}

				// レイアウト更新
				setGridLayoutGroup(true);
				
				// 決定SEを鳴らす
				Sound.PlayDecideSE();

			},() => {
				bool inOn = false;
				for (int loop = 0; loop < (int)ToggleType.NUM; ++loop)
				{
					// 指定しているものはON、それ以外はOFF
					if (eToggle[loop].isOn == true && loop != (int)ToggleType.BELLEVO_POINT)
					{
						eToggle[(int)ToggleType.BELLEVO_POINT].isOn = false;
						eToggle[loop].isOn = true;
						inOn = true;
						break;
					}
				}
				if (!inOn)
				{
					OnButtonClickToggleItem();
				}
			});
		}
	}

	/// <summary>
	/// アイテム
	/// </summary>
	public void OnButtonClickToggleItem()
	{
		if (eToggle[(int)ToggleType.ITEM].isOn == true)
		{
			// トグルタイプ更新
			setToggleType(ToggleType.ITEM);

			// モード設定
			m_drawType = DrawType.ITEM;

			m_scrollInit = true;

			SetState(State.INIT);

			// レイアウト更新
			setGridLayoutGroup(true);

			if (!m_init_se)
			{
				// 決定SEを鳴らす
				Sound.PlayDecideSE();
			}
			else
			{
				m_init_se = false;
			}
		}
	}

	/// <summary>
	/// ユニフォーム
	/// </summary>
	public void OnButtonClickToggleUniform()
	{
		if (eToggle[(int)ToggleType.UNIFORM].isOn == true)
		{
			// トグルタイプ更新
			setToggleType(ToggleType.UNIFORM);

			// モード設定
			m_drawType = DrawType.UNIFORM;

			m_scrollInit = true;

			SetState(State.INIT);

			// レイアウト更新
			setGridLayoutGroup(true);

			if (!m_init_se)
			{
				// 決定SEを鳴らす
				Sound.PlayDecideSE();
			}
			else
			{
				m_init_se = false;
			}
		}
	}

	/// <summary>
	/// エンブレム
	/// </summary>
	public void OnButtonClickToggleEmblem()
	{
		if (eToggle[(int)ToggleType.EMBLEM].isOn == true)
		{
			// トグルタイプ更新
			setToggleType(ToggleType.EMBLEM);
			
			// モード設定
			m_drawType = DrawType.EMBLEM;

			m_scrollInit = true;

			SetState(State.INIT);

			// レイアウト更新
			setGridLayoutGroup(true);

			if (!m_init_se)
			{
				// 決定SEを鳴らす
				Sound.PlayDecideSE();
			}
			else
			{
				m_init_se = false;
			}
		}
	}

	public void OnButtonClickToggleSpiritExchange()
	{
		if (eToggle[(int)ToggleType.SPIRIT_EXCHANGE].isOn == true)
		{
			// トグルタイプ更新
			setToggleType(ToggleType.SPIRIT_EXCHANGE);
			
			// モード設定
			m_drawType = DrawType.SPIRIT_EXCHANGE;

			m_scrollInit = true;

			SetState(State.INIT);

			// レイアウト更新
			setGridLayoutGroup(true);

			// 決定SEを鳴らす
			Sound.PlayDecideSE();
		}
	}
	public void OnButtonClickTokutei()
	{
		HelpDefine.HelpID helpId = HelpDefine.HelpID.top;
		// 超暫定
		helpId = HelpDefine.HelpID.help_161;
		StartCoroutine( HelpWindowManager.mInstance.Open( helpId ) );
	}

	public void OnButtonClick( ShopItemData data , IapShopItemData iap_shop_item_data)
	{
		if( CheckIAPWait() ) return;

		m_shopItemData = data;
		m_iapShopItemData = iap_shop_item_data;

		switch (m_drawType)
		{
			case DrawType.BELLEVO_POINT:
				int total = 1;

				DialogManager.mInstance.CallItemShop(ItemDialog.ButtonType.PurchaseClose,
				0, m_iapShopItemData.id, total, m_iapShopItemData.price_str, null, null,
					(Dialog dialog, int result) => {
						if (result == 2)
						{
							// 購入系で「購入」が押された場合、返って来るのはこちら

							ItemDialog item_dialog = dialog as ItemDialog;

							m_totalPurchase = item_dialog.GetTotalPurchase();
							m_purchaseType	= item_dialog.GetPurchaseType();
							m_purchaseNum	= item_dialog.GetInputValue();
							m_shopItemName	= item_dialog.GetShopItemName();
							m_addQuantity	= item_dialog.GetQuantity();

							if( getAddMoney( m_iapShopItemData.id ) )
							{
								dialogProcMoneyOver();
							}
							else
							{
								itemPurchaseSelectDialog();
							}
						}
					}
				);
				break;

			case DrawType.ITEM:
			case DrawType.UNIFORM:
			case DrawType.EMBLEM:
			{
				// ユーザーショップデータ取得
				UserShop userShopData = null;
				int j = -1;
				foreach (UserShop userShop in mUserShops)
				{
					ShopItemData shopItemData = ShopItemDataManager.Get(userShop.shop_item_id);

					if (shopItemData != null && m_shopItemData.id == shopItemData.id)
					{
						userShopData = userShop;

						if (m_shopItemData.limit_number > 0)
						{
							j = m_shopItemData.limit_number - userShop.buy_count;
						}
						break;
					}
				}

				DialogManager.mInstance.CallItemShop(ItemDialog.ButtonType.PurchaseClose,
					m_shopItemData.id, 0, j, null, userShopData, m_campaignItemIdList,
					(Dialog dialog, int result) => {
						if (result == 2)
						{
							// 購入系で「購入」が押された場合、返って来るのはこちら

							ItemDialog item_dialog = dialog as ItemDialog;

							m_totalPurchase = item_dialog.GetTotalPurchase();
							m_purchaseType	= item_dialog.GetPurchaseType();
							m_purchaseNum	= item_dialog.GetInputValue();
							m_shopItemName	= item_dialog.GetShopItemName();

							// 次画面の表示物を取得
							buyItemListDialog();
						}
					}
				);
				break;
			}
			case DrawType.SPIRIT_EXCHANGE:
			{
				// 精霊交換のオファーの場合は、アイテム購入ダイアログ側の表記に個数換算したアイテムと
				// 報酬で受け取れる額ではない為、SSPが足りないかどうかはトーストで判定する必要がある
				// 何回チケットを交換できるか算出
				// 交換できる数 × individual_count個もらえる
				// cost_target_valueが通貨に必要なソウル
				// costが1枚必要なソウルの数
				// process_number交換可能枚数
				// individual_count精霊1つで構成されているアイテムの数
				int cost = m_shopItemData.cost_value;
				
				bool IsSale = IsSaleShopItemData(m_shopItemData.id);
				if (IsSale)
				{
					
					cost = m_shopItemData.cost_sale_value;
				}
				
				int process_number = 0;
				if (cost != 0)
				{
					process_number = GameStateManager.HaveItemStack(m_shopItemData.cost_target_value) / cost;
				}

				//ユーザーのショップ商品リストで購入済みかを判定
				UserShop userShopData = null;
				foreach (UserShop userShop in mUserShops)
				{
					ShopItemData shopItemData = ShopItemDataManager.Get(userShop.shop_item_id);
					
					if (shopItemData != null && m_shopItemData.id == shopItemData.id)
					{
						userShopData = userShop;

						if (m_shopItemData.limit_number > 0)
						{
							process_number = Mathf.Min(m_shopItemData.limit_number - userShop.buy_count, process_number);
						}
						break;
					}
				}

				DialogManager.mInstance.CallItemShop(ItemDialog.ButtonType.PurchaseClose,
					m_shopItemData.id, -1, process_number, null, userShopData, m_campaignItemIdList,
					(Dialog dialog, int result) => {
				
				
				// 購入確認へ
						if (result == 2)
						{
							// 購入系で「購入」が押された場合、返って来るのはこちら
				
							ItemDialog item_dialog = dialog as ItemDialog;
				
							m_totalPurchase = item_dialog.GetTotalPurchase();
							m_purchaseType	= item_dialog.GetPurchaseType();
							m_purchaseNum	= item_dialog.GetInputValue();
							m_shopItemName	= item_dialog.GetShopItemName();
				
				
					ItemPurchaseSelectDialog();
						
				}
			});
				break;
			}
		}
	}

	/// <summary>
	/// アイテム購入確認ダイアログ
	/// </summary>
	private void ItemPurchaseSelectDialog()
	{
		// 必要な精霊名を取得
		ItemData itemData = ItemDataManager.Get(m_shopItemData.cost_target_value);
		string spiritName = string.Empty;
		if (itemData != null)
		{
			spiritName = itemData.name;
		}

		string str = "MSG_TICKET_D_CONFIRMATION";
		str = TextDataManager.Change(str);
		str = string.Format(str, m_shopItemData.name, m_purchaseNum, m_totalPurchase, spiritName);

		DialogManager.mInstance.CallAppliDialogBase(str ,
				BaseDialog.ButtonType.YesNoClose, (Dialog dialog, int result) =>
				{
					if (result == 1)
					{
						//足りてるか判定
						bool flag = true;
						int itemCount = 0;
						if (GameStateManager.mItemStack.mValue.ContainsKey(m_shopItemData.cost_target_value))
						{
							itemCount = GameStateManager.mItemStack.mValue[m_shopItemData.cost_target_value].cnt;
						}
						if (itemCount < m_totalPurchase)
						{
							flag = false;
						}


						if(flag)
						{
							// 購入通信
							new Network.MessagePurchaseShopItem(callbackMessage, m_shopItemData.id, m_purchaseNum, m_purchaseType, getMasterVersionList(), getCampaignList(), SceneDefine.m_MasterCheckList[13]).Send();
						}
						else
						{
							ItemLowSpiritDialog( spiritName );
						}
					}
				}
		);
	}

	// 必要な精霊。所持数足りず
	private void ItemLowSpiritDialog( string spirit_name )
	{
		string text = string.Empty;
		{
			text = string.Empty;
			text = "MSG_COMMON_D_SHORTAGE01";
			text = TextDataManager.Change( text );
			text = string.Format( text, spirit_name );

			DialogManager.mInstance.CallAppliDialogBase(text ,
					BaseDialog.ButtonType.Ok, (Dialog dialog, int result) =>
					{
					}
			);
		}
	}

	//----------------------------
	//購入後に所持上限を超えるか判定
	//----------------------------
	private	bool getAddMoney( int iap_shop_item_id )
	{
		bool ret = false;
		UserData user_data = GameStateManager.mUserData.mValue;
		long money = user_data.toll_money + user_data.free_money;
		IapShopItemData item_data = IapShopItemDataManager.Get( iap_shop_item_id );
		long addmoney = 0;
		if( item_data != null )
		{
			addmoney = item_data.quantity;
		}
		
		long optionaddmoney = 0;
		List<IapShopItemAdditionsData> iap_shop_item_addition_data = IapShopItemAdditionsDataManager.GetIapShopItemAdditionsData( iap_shop_item_id);
		if(iap_shop_item_addition_data != null)
		{
			if( iap_shop_item_addition_data.Count != 0 && iap_shop_item_addition_data[0] != null)
			{
				foreach (ShopAdditionItem shopaddition in iap_shop_item_addition_data[0].shop_addition_items_list)
				{
					if (shopaddition.target_type==GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue &&
					    shopaddition.target_value == GameConstantDataManager.Get("FREE_MONEY_ITEM_ID").intValue)
					{
						optionaddmoney += shopaddition.cnt;
					}
				}
			}
		}
		
		if( money + addmoney + optionaddmoney > GameConstantDataManager.Get("MAX_MONEY").longValue )
		{
			ret = true;
		}
		return ret;
	}

	//----------------------------
	//上限超えるとき
	//----------------------------
	private void dialogProcMoneyOver()
	{
		string text = "MSG_ERROR_79"; 
		text = TextDataManager.Change( text );
		DialogManager.mInstance.CallAppliDialogBase(text ,
			BaseDialog.ButtonType.Ok, (Dialog dialog, int result) =>
			{
			}
		);
	}

	//----------------------------
	//購入処理
	//----------------------------
	private void itemPurchaseSelectDialog()
	{
		switch (m_drawType)
		{
			case DrawType.BELLEVO_POINT:
			{
				purchaseCheckProc();
				break;
			}
			case DrawType.ITEM:
			case DrawType.UNIFORM:
			case DrawType.EMBLEM:
			{
				string str = string.Empty;
				str = "MSG_SHOP_D_BUY";
				str = TextDataManager.Change( str );
				str = string.Format( str, m_shopItemName, m_purchaseNum, m_totalPurchase );

				DialogManager.mInstance.CallAppliDialogBase( str ,
						BaseDialog.ButtonType.YesNo, (Dialog dialog, int result) =>
						{
							if (result == 1)
							{
								purchaseCheckProc();
							}
						}
				);
				break;
			}
		}
	}

	//----------------------------
	// 購入判定処理
	//----------------------------
	private void purchaseCheckProc()
	{
		// 足りてるか判定
		bool flag = true;
		switch( m_purchaseType )
		{
			case 1:
			{
				if( GameStateManager.mUserData.mValue.game_point < m_totalPurchase )
				{
					flag = false;
				}
				break;
			}
			case 2:
			{
				int money = GameStateManager.mUserData.mValue.free_money + GameStateManager.mUserData.mValue.toll_money;
				if( money < m_totalPurchase )
				{
					flag = false;
				}
				break;
			}
			case 3:
			{
				if( GameStateManager.mUserData.mValue.medal < m_totalPurchase )
				{
					flag = false;
				}
				break;
			}
			case 4:	// 課金
			{
				break;
			}
		}

		// 足りていたら
		if(flag)
		{
			switch( m_purchaseType )
			{
				case 1:		// ゲームポイント
				case 2:		// コイン
				case 3:		// メダル
				case 5:		// チケット
				{
					// 購入通信
					new Network.MessagePurchaseShopItem( callbackMessage, m_shopItemData.id, m_purchaseNum, m_purchaseType,getMasterVersionList(),getCampaignList(), SceneDefine.m_MasterCheckList[13]).Send();
				}
				break;
				case 4:	// 課金
				{
					moneyProc();
					break;
				}
			}
		}
		else
		{
			itemLowMoneyDialog();
		}
	}

	//----------------------------
	// 購入後ダイアログ
	//----------------------------
	private void itemPurchaseDialog()
	{
		switch (m_drawType)
		{
			case DrawType.BELLEVO_POINT:
			{
				// 購入完了情報
				buyAfterIapShopItemDialog();
				break;
			}
			case DrawType.ITEM:
			case DrawType.UNIFORM:
			case DrawType.EMBLEM:
			{
				// 購入完了情報
				buyAfterItemListDialog();
				break;
			}
			case DrawType.SPIRIT_EXCHANGE:
			{
				exchangeAfterDialog();
				break;
			}
		}
	}

	//----------------------------
	// 購入失敗時のダイアログ
	//----------------------------
	private void itemPurchaseFailedDialog( string str, int status_code )
	{
		DialogManager.mInstance.CallAppliDialogError(str ,
				BaseDialog.ButtonType.Ok, (Dialog dialog, int result) =>
				{
					SetState( State.RECOVERY );
					// レイアウト更新
					setGridLayoutGroup(true);
				},(Network.StatusCode)status_code
		);
	}

	//----------------------------
	//spro購入確認
	//----------------------------
	private void buyAfterIapShopItemDialog()
	{
		int addOptMoney = 0;
		List<IapShopItemAddition> Additions = InAppPurchaseManager.GetInstance().GetAdditions();
		if (Additions != null)
		{
			foreach (IapShopItemAddition Addition in Additions)
			{
				if (Addition.target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue &&
					Addition.target_value == GameConstantDataManager.Get("FREE_MONEY_ITEM_ID").intValue)
				{
					addOptMoney += Addition.cnt;
				}
			}
		}

		// 課金達成時点での支払額を挿入
		TrackingManager.sInstance.TrackEventBilling(m_iapShopItemData.price, m_iapShopItemData.price_tier);

		DialogManager.mInstance.CallBfbCoinBuyDialog(m_shopItemName, m_addQuantity.ToString(), addOptMoney.ToString(), (Dialog dialog, int result) =>
		{
			SetState( State.INIT );
			setGridLayoutGroup(true);
		});
	}

	/// <summary>
	/// 課金処理
	/// </summary>
	private void moneyProc()
	{
		// 課金初期化
		if (m_isPurchaseInit == false)
		{
			InAppPurchaseManager.GetInstance().Initialize();
			m_isPurchaseInit = true;
		}

		// 課金開始
		if (InAppPurchaseManager.GetInstance().StartPurchase(m_iapShopItemData.id, getIdToIapShopItemAdditionsData(m_iapShopItemData.id)))
		{
			SetState(State.IAP_WAIT);
		}
		else
		{
			SetState(State.IAP_RESULT);
		}
	}

	//----------------------------
	// 残高不足時のダイアログ（SSP,アイテム所持数を使用）
	//----------------------------
	private void itemLowMoneyDialog()
	{
		string str = string.Empty;
		switch( m_purchaseType )
		{
			case 1:
			{
				str = "MSG_SHOP_D_GAMEPOINTSHORT";
				str = TextDataManager.Change( str );

				DialogManager.mInstance.CallAppliDialogBase(str ,
						BaseDialog.ButtonType.YesNo, (Dialog dialog, int result) =>
						{
							// ポイント購入ダイアログを呼ぶ
							if (result == 1)
							{
								SceneChanger.Instance.SceneChange( SceneChanger.SceneName.PLAYER_SELL_LIST, true );
							}
						}
				);
				break;
			}
			case 2:
			{
				str = "MSG_COMMON_D_SHORTAGE_COIN";
				str = TextDataManager.Change( str );

				DialogManager.mInstance.CallAppliDialogBase(str ,
						BaseDialog.ButtonType.Ok, (Dialog dialog, int result) =>
						{
							purchaseMoneySelectDialog();
						}
				);
				break;
			}
			case 3:	// メダルは残高不足ダイアログを出さない
			{
				break;
			}
		}
	}

	//----------------------------
	// 購入選択ダイアログ
	//----------------------------
	private void purchaseMoneySelectDialog()
	{
		string str = string.Empty;
		str = "MSG_COMMON_D_BUYMONEY";
		str = TextDataManager.Change( str );

		DialogManager.mInstance.CallAppliDialogBase(str ,
				BaseDialog.ButtonType.YesNo, (Dialog dialog, int result) =>
				{
					if (result == 1)
					{
						ShowYoungProtectIfNeed(()=>{
							eToggle[(int)ToggleType.BELLEVO_POINT].isOn = true;
							eToggle[(int)ToggleType.ITEM].isOn = false;
							eToggle[(int)ToggleType.UNIFORM].isOn = false;
							eToggle[(int)ToggleType.EMBLEM].isOn = false;
						});
					}
				}
		);
	}

	private bool isMyItemIn()
	{
		bool ret = false;
		foreach (ShopItemContents contents in m_shopItemData.shop_item_contents_list)
		{
			if (contents.target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
			{
				int itemId = SubstituteItemDataManager.Substitute(contents.target_value, true);
				ItemData itemData = ItemDataManager.Get(itemId);

				if (itemData != null)
				{
					if (itemData.substitute_item_id != 0)
					{
						ret = true;
						break;
					}
				}
			}
		}
		return ret;
	}

	//----------------------------
	// 購入前のダイアログ
	//----------------------------
	private void buyItemListDialog() // GetShopItemData購入前のダイアログ
	{
		// 購入物予告部分の作成（アイテム名＋X個）
		string str = string.Empty;
		str = "MSG_SHOP_D_BUY"; // 青下線
		str = string.Format(TextDataManager.Change(str), m_shopItemName, m_purchaseNum);

		int count = m_totalPurchase / m_purchaseNum;

		int itemCount = m_totalPurchase / count;//精霊だけの表示を出すのですが１枚の精霊が消費する精霊の值で割っています
		if(itemCount < 0)
		{
			itemCount = 0;
		}

		// 武器名.武器の攻撃力 / 防御力　部分を作る
		m_shopItemListName = string.Empty;

		foreach (ShopItemContents contents in m_shopItemData.shop_item_contents_list)
		{
			if (contents.target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
			{
				int itemId = SubstituteItemDataManager.Substitute(contents.target_value, true);
				ItemData itemData = ItemDataManager.Get(itemId);

				if (itemData != null)
				{
					if (itemCount > 0)
					{
						if (m_shopItemListName.Length > 0)
						{
							m_shopItemListName = m_shopItemListName + "\n";
						}

						m_shopItemListName = m_shopItemListName + string.Format(TextDataManager.Change("MSG_AREA_T_AWARDITEM1"), itemData.name, contents.cnt * itemCount);
					}
				}
			}
		}

		m_shopItemListName = "\n" + m_shopItemListName + "\n";
		DialogManager.mInstance.CallItemBuyDialog(str, TextDataManager.Change("MSG_SHOP_T_GETITEM01"), m_shopItemListName, m_totalPurchase, m_purchaseType, ItemBuyDialog.BUTTON_TYPE.YesNoClose, (Dialog dialog, int result) =>
		{
			if( result == 0 ) // はい
			{
				// アイテム購入
				bool flag = true;
				// 足りてるか判定
				switch( m_purchaseType )
				{
					case 1:
					{
						if( GameStateManager.mUserData.mValue.game_point < m_totalPurchase )
						{
							flag = false;
						}
						break;
					}
					case 2:
					{
						int money = GameStateManager.mUserData.mValue.free_money + GameStateManager.mUserData.mValue.toll_money;
						if( money < m_totalPurchase )
						{
							flag = false;
						}
						break;
					}
					case 3:
					{
						if( GameStateManager.mUserData.mValue.medal < m_totalPurchase )
						{
							flag = false;
						}
						break;
					}
					case 4:	// 課金
					{
						break;
					}
				}

				// 足りていたら
				if(flag)
				{
					switch( m_purchaseType )
					{
						case 1:		// ゲームポイント
						case 2:		// コイン
						case 3:		// メダル
						case 5:		// チケット
						{
							// 購入通信
							new Network.MessagePurchaseShopItem( callbackMessage, m_shopItemData.id, m_purchaseNum, m_purchaseType,getMasterVersionList(),getCampaignList(), SceneDefine.m_MasterCheckList[13]).Send();
						}
						break;
						case 4:	// 課金
						{
							moneyProc();
							break;
						}
					}
				}
				else
				{
					itemLowMoneyDialog();
				}
			}
		});
	}

	//----------------------------
	// 購入後のダイアログ
	//----------------------------
	private void buyAfterItemListDialog() // GetShopItemData購入成功後のダイアログ
	{
		// 購入物予告部分の作成（アイテム名＋X個）
		string str = string.Empty;
		str = "MSG_COMMON_D_BUYITEM02"; // 青下線
		str = string.Format(TextDataManager.Change(str), m_shopItemName, m_purchaseNum);
		DialogManager.mInstance.CallItemBuyDialog(str, TextDataManager.Change("MSG_SHOP_T_GETITEM01"), m_shopItemListName, m_totalPurchase, m_purchaseType, ItemBuyDialog.BUTTON_TYPE.Ok, (Dialog dialog, int result) =>
		{
			if (mIsDialog)
			{
				Close();
			}
			else
			{
				SetState( State.INIT );
				setGridLayoutGroup(true);
			}
		});
	}

	private void exchangeAfterDialog()
	{
		string str	= TextDataManager.Change("MSG_TICKET_D_COMPLETION02");
		str			= string.Format(str, m_shopItemName, m_purchaseNum);

		DialogManager.mInstance.CallAppliDialogBase(str, BaseDialog.ButtonType.Ok, (Dialog dialog, int result) =>
		{
			if (mIsDialog)
			{
				Close();
			}
			else
			{
				SetState(State.INIT);
				setGridLayoutGroup(true);
			}
		});
	}

	/// <summary>
	/// 条件中にリベンジチケットを含む商品ならば、スキップする
	/// </summary>
	/// <param name="shop_item_data"></param>
	/// <returns></returns>
	private bool isSkipItem(ShopItemData shop_item_data)
	{
		bool ret = false;
		if (GameStateManager.DisableRematch)
		{
			foreach (ShopItemContents contents in shop_item_data.shop_item_contents_list)
			{
				if (contents.target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
				{
					int itemId = SubstituteItemDataManager.Substitute(contents.target_value, true);
					ItemData itemData = ItemDataManager.Get(itemId);

					if (itemData != null)
					{
						if (itemData.category == (ItemCategoryId)GameConstantDataManager.Get("HEAL_ITEM_CATEGORY_REVENGE_TICKET").intValue)
						{
							ret = true;
							break;
						}
					}
				}
			}
		}
		return ret;
	}

	private void setParam()
	{
		bool blank = true;

		// オファーがロードされていなければ、ロードしておく
		if (ShopItemDataManager.Count == 0)
		{
			ShopItemDataManager.Instance.Load();
		}
		if (IapShopItemDataManager.Count == 0)
		{
			IapShopItemDataManager.Instance.Load();
		}
		if (IapShopItemAdditionsDataManager.Count == 0)
		{
			IapShopItemAdditionsDataManager.Instance.Load();
		}

		switch (m_drawType)
		{
			case DrawType.BELLEVO_POINT:
			{
				AllHideObject();

				// 全課金商品を生成
				IapShopItemData[] IapShopItemArray = IapShopItemDataManager.MakeList(4, GameStateManager.mUserData.mValue.division_id);
				// サーバーで配信設定されていまして、ストアでの運用まだしていないのでここで消しときます
				IapShopItemArray = IapShopItemArray.Where(d => d.IsNotForSale == false).ToArray();
				if( m_iapShopItemAdditionIds == null )
				{
					m_iapShopItemAdditionIds = new List<IapShopItemAdditionsData>[IapShopItemArray.Count()];
				}

				int i = 0;
				foreach (IapShopItemData iapshopitem in IapShopItemArray)
				{
					if( m_iapShopItemAdditionIds[i] == null)
					{
						m_iapShopItemAdditionIds[i] = IapShopItemAdditionsDataManager.GetIapShopItemAdditionsData(iapshopitem.id);
					}

					// ボタンを描画する
					ButtonItem buttonitem = AddObjectItem();

					#if UNITY_ANDROID
					try
					{
					    AndroidGooglePlayIapManager	aggp	= IapManager.Instance as AndroidGooglePlayIapManager;
						if (aggp != null)
						{
							iapshopitem.price_str			= aggp.GetSkuPrice( iapshopitem.product_type );
						}
					}
					catch(System.InvalidCastException)
					{
						iapshopitem.price_str				= string.Empty;
					}
					#endif

					if (buttonitem != null)
					{
						buttonitem.SetShopScene(this);
						buttonitem.SetParamIapShopItem(iapshopitem, m_iapShopItemAdditionIds[i], ButtonItem.Type.Buy);

						blank = false;
					}
						i++;
				}
				break;
			}
			case DrawType.ITEM:
			{
				AllHideObject();

				if (mUserShops == null)
				{
					//mUserShopsがまだnullの可能性があるので抜ける
					break;
				}

				List<ShopItemData> shopItemList = getShopItemDataList();

				// 全ショップデータをループ
				foreach (ShopItemData shopitem in shopItemList)
				{
					// アイテムリストからユーザーショップアイテムを取得
					UserShop usershopitem = null;
					foreach (UserShop usershop in mUserShops)
					{
						if (usershop.shop_item_id == shopitem.id)
						{
							usershopitem = usershop;
							break;
						}
					}

					// タイプが合っていれば
					if (shopitem.category_type == ShopItemCategoryId.ITEM)
					{
						if (this.isSkipItem(shopitem))
						{
							// 無効なら、スキップ
							continue;
						}

						// ボタンを描画する
						ButtonItem buttonitem = AddObjectItem();
						if (buttonitem != null)
						{
							buttonitem.SetShopScene(this);
							buttonitem.SetParamShopItem(shopitem, usershopitem, ButtonItem.Type.Buy);

							blank = false;
						}
					}
				}

				break;
			}
			case DrawType.UNIFORM:
			{
				AllHideObject();

				if (mUserShops == null)
				{
					//mUserShopsがまだnullの可能性があるので抜ける
					break;
				}

				List<ShopItemData> shopItemList = getShopItemDataList();

				// 全ショップデータをループ
				foreach (ShopItemData shopitem in shopItemList)
				{
					// アイテムリストからユーザーショップアイテムを取得
					UserShop usershopitem = null;
					foreach (UserShop usershop in mUserShops)
					{
						if (usershop.shop_item_id == shopitem.id)
						{
							usershopitem = usershop;
							break;
						}
					}

					// タイプが合っていれば
					if (shopitem.category_type == ShopItemCategoryId.AVATAR_SET)
					{
						// ボタンを描画する
						ButtonItem buttonitem = AddObjectItem();
						if (buttonitem != null)
						{
							buttonitem.SetShopScene(this);
							buttonitem.SetParamShopItem(shopitem, usershopitem, ButtonItem.Type.Buy);

							blank = false;
						}
					}
				}

				break;
			}
			case DrawType.EMBLEM:
			{
				AllHideObject();

				if (mUserShops == null)
				{
					//mUserShopsがまだnullの可能性があるので抜ける
					break;
				}

				List<ShopItemData> shopItemList = getShopItemDataList();

				// 全ショップデータをループ
				foreach (ShopItemData shopitem in shopItemList)
				{
					// アイテムリストからユーザーショップアイテムを取得
					UserShop usershopitem = null;
					foreach (UserShop usershop in mUserShops)
					{
						if (usershop.shop_item_id == shopitem.id)
						{
							usershopitem = usershop;
							break;
						}
					}

					// タイプが合っていれば
					if (shopitem.category_type == ShopItemCategoryId.EMBLEM)
					{
						// ボタンを描画する
						ButtonItem buttonitem = AddObjectItem();
						if (buttonitem != null)
						{
							buttonitem.SetShopScene(this);
							buttonitem.SetParamShopItem(shopitem, usershopitem, ButtonItem.Type.Buy);

							blank = false;
						}
					}
				}

				break;
			}
			case DrawType.SPIRIT_EXCHANGE:
			{
				AllHideObject();

				if (mUserShops == null)
				{
					//mUserShopsがまだnullの可能性があるので抜ける
					break;
				}

				List<ShopItemData> shopItemList = getShopItemDataList();

				// 全ショップデータをループ
				foreach (ShopItemData shopitem in shopItemList)
				{
					// アイテムリストからユーザーショップアイテムを取得
					UserShop usershopitem = null;
					foreach (UserShop usershop in mUserShops)
					{
						if (usershop.shop_item_id == shopitem.id)
						{
							usershopitem = usershop;
							break;
						}
					}

					// タイプが合っていれば
					if (shopitem.category_type == ShopItemCategoryId.SPIRIT_EXCHANGE)
					{
						// ボタンを描画する
						ButtonItem buttonitem = AddObjectItem();
						if (buttonitem != null)
						{
							buttonitem.SetShopScene(this);
							buttonitem.SetParamShopItem(shopitem, usershopitem, ButtonItem.Type.Buy);

							blank = false;
						}
					}
				}


				break;
			}
		}

		if (eTextEmpty != null)
		{
			eTextEmpty.gameObject.SetActive(blank);
		}
	}

	private List<ShopItemData> getShopItemDataList()
	{
		List<ShopItemData> shopItemList = new List<ShopItemData>();

		foreach (UserShop usershop in mUserShops)
		{
			ShopItemData item = ShopItemDataManager.Get(usershop.shop_item_id);
			if (item != null)
			{
				if (item.limit_level > 0)
				{
					if (item.limit_level < GameStateManager.mUserData.mValue.level)
					{
						continue;
					}
				}
				shopItemList.Add(item);
			}
		}

		shopItemList.Sort(
			delegate(ShopItemData a, ShopItemData b)
			{
				return a.seq - b.seq;
			}
		);

		return shopItemList;
	}

	/// <summary>
	/// 通信待ちリスト
	/// </summary>
	/// <param name="message"></param>
	private bool callbackMessage( Network.Message message )
	{
		bool ret = false;

		switch( message.mType )
		{
			// ユーザーアイテムストック
			case Network.MessageType.GET_USER_ITEM_STACKS:
			{
				Network.MessageGetUserItemStacks getUserItems = message as Network.MessageGetUserItemStacks;

				if (getUserItems.IsSuccess())
				{
					List<ItemStack> items = getUserItems.mItems;
					Dictionary<int, ItemStack> dict = items.ToDictionary(data => data.item_id, data => data);

					GameStateManager.mItemStack.UpdateData(dict, getUserItems.Category);

					// 表示するために一覧を取得する
					new Network.MessageGetUserShops ( callbackMessage ).Send ();

					SetState( State.NETWORK );

					ret = true;
				}
				break;
			}

			/// ユーザーショップ一覧
			case Network.MessageType.GET_USER_SHOPS:
			{
				Network.MessageGetUserShops getUserShops = message as Network.MessageGetUserShops;

				if (getUserShops.IsSuccess())
				{
					mUserShops = getUserShops.mUserShops;

					List<ItemStack> items = new List<ItemStack>();
					foreach (UserItemStack itemstack in getUserShops.mUserItemStacks)
					{
						ItemStack so = new ItemStack(itemstack.item_id, itemstack.category, itemstack.cnt);
						items.Add(so);
					}
					Dictionary<int, ItemStack> dict = items.ToDictionary(data => data.item_id, data => data);
					GameStateManager.mItemStack.UpdateData(dict, null);

					if (m_drawType == DrawType.BELLEVO_POINT)
					{
						SetState( State.RECOVERY );
					}
					else
					{
						SetState( State.INIT );
					}

					// レイアウト更新
					setGridLayoutGroup(true);
					
					ret = true;
				}
				break;
			}

			/// ショップ購入
			case Network.MessageType.PURCHASE_SHOP_ITEM:
			{
				Network.MessagePurchaseShopItem PurchaseShopItem = message as Network.MessagePurchaseShopItem;
				// 通信成功時
				if (PurchaseShopItem.IsSuccess())
				{
					// ユーザーショップアイテム一覧を更新
					mUserShops = PurchaseShopItem.mUserShops;

					// アイテムリストを更新
					List<ItemStack> items = new List<ItemStack>();
					foreach (UserItemStack itemstack in PurchaseShopItem.mUserItemStacks)
					{
						ItemStack so = new ItemStack(itemstack.item_id, itemstack.category, itemstack.cnt);
						items.Add(so);
					}
					Dictionary<int, ItemStack> dict = items.ToDictionary(data => data.item_id, data => data);
					GameStateManager.mItemStack.UpdateData(dict, null);

					itemPurchaseDialog();

					ret = true;
				}
				else
				{
					string text = string.Empty;
					if (PurchaseShopItem.Status == Network.StatusCode.TOO_MANY_ITEM_STACK)
					{
						// アイテム所持数オーバー
						text = TextDataManager.Change("MSG_SHOP_D_ITEMOVER");
						if( m_shopItemData != null && m_shopItemData.cost_type == 5)
						{
							text = TextDataManager.Change("MSG_TICKET_D_ITEMOVER");
						}
						text = string.Format( text, m_shopItemData.name );
						// ダイアログ生成
						DialogManager.mInstance.CallAppliDialogError(text ,
							BaseDialog.ButtonType.Ok, (Dialog dialog, int result) =>
							{
							},PurchaseShopItem.Status);
						ret = true;
					}
					else if (PurchaseShopItem.Status == Network.StatusCode.NOT_ENOUGH_GAME_POINT)
					{
						// GP不足
						text = TextDataManager.Change("MSG_SHOP_D_GAMEPOINTSHORT");
						DialogManager.mInstance.CallAppliDialogError(text ,
							BaseDialog.ButtonType.YesNo, (Dialog dialog, int result) =>
							{
								// ハディスショップに遷移
								if (result == 1)
								{
									SceneChanger.Instance.SceneChange( SceneChanger.SceneName.PLAYER_SELL_LIST, true );
									if( mIsDialog )
									{
										OnButtonClickClose();
									}
								}
							},PurchaseShopItem.Status);
						ret = true;
					}
					else if (PurchaseShopItem.Status == Network.StatusCode.NOT_ENOUGH_MONEY)
					{
						// コイン不足
						text = TextDataManager.Change("MSG_GACHA_D_CHECK02");
						DialogManager.mInstance.CallAppliDialogError(text ,
							BaseDialog.ButtonType.YesNo, (Dialog dialog, int result) =>
							{
								if (result == 1)
								{
									eToggle[0].isOn = true;
									OnButtonClickToggleBelleVoPoint();
								}
							},PurchaseShopItem.Status);
						ret = true;
					}
					else if (PurchaseShopItem.Status == Network.StatusCode.SHOP_EXPIRED)
					{
						// 購入期限切れ
						text = TextDataManager.Change("MSG_ERROR_70");
						if( m_shopItemData != null && m_shopItemData.cost_type == 5)
						{
							text = TextDataManager.Change("MSG_ERROR_82");
						}
						DialogManager.mInstance.CallAppliDialogError(text ,
							BaseDialog.ButtonType.Ok, (Dialog dialog, int result) =>
							{
								if( mIsDialog )
								{
									OnButtonClickClose();
								}
								SceneChanger.Instance.SceneChange( SceneChanger.SceneName.TOP, true );
							},PurchaseShopItem.Status);
						ret = true;
					}
					else if (PurchaseShopItem.Status == Network.StatusCode.LIMIT_ITEM_STACK)
					{
						// 上限購入数オーバー
						text = TextDataManager.Change("MSG_ERROR_73");
						DialogManager.mInstance.CallAppliDialogError(text ,
							BaseDialog.ButtonType.Ok, (Dialog dialog, int result) =>
							{
								SetState( State.INIT );

								// レイアウト更新
								setGridLayoutGroup(true);
							},PurchaseShopItem.Status);
						ret = true;
					}
					else if (PurchaseShopItem.Status == Network.StatusCode.SHOP_MASTER_NOT_MATCH)
					{
						// オファーマスターバージョンが古い場合
						text = TextDataManager.Change("MSG_MASTER_CHECK_SHOP");
						// ダイアログ生成
						DialogManager.mInstance.CallAppliDialogError(text ,
							BaseDialog.ButtonType.Ok, (Dialog dialog, int result) =>
							{
								// マスター差分取得
								new Network.MessageGetVersions (CallbackMessageMasterCheck, SceneDefine.m_MasterCheckList[13], false).Send ();
								return;
							},PurchaseShopItem.Status);
						ret = true;
					}
					else if (PurchaseShopItem.Status == Network.StatusCode.CAMPAIGN_EXPIRED)
					{
						// 期間限定キャンペーン期限失効エラー
						text = TextDataManager.Change("MSG_ERROR_08");
						// ダイアログ生成
						DialogManager.mInstance.CallAppliDialogError(text ,
							BaseDialog.ButtonType.Ok, (Dialog dialog, int result) =>
							{
								if( mIsDialog )
								{
									OnButtonClickClose();
								}
								SceneChanger.Instance.SceneChange( SceneChanger.SceneName.TOP, true );
							},PurchaseShopItem.Status);
						ret = true;
					}
					else if( PurchaseShopItem.Status == Network.StatusCode.NOT_ENOUGH_ITEM )
					{
						// 指定した数のアイテムが無い
						// ネットワーク通信時にこれが返ってくるのはおかしい
						string itemName = string.Empty;
						if( m_shopItemData != null )
						{
							ItemData itemData = ItemDataManager.Get( m_shopItemData.cost_target_value );
							if( itemData != null )
							{
								itemName = itemData.name;
							}
						}

						text = TextDataManager.Change("MSG_COMMON_D_SHORTAGE01");
						text = string.Format( text, itemName );

						DialogManager.mInstance.CallAppliDialogError(text ,
																	 BaseDialog.ButtonType.Ok, (Dialog dialog, int result) =>
																	 {
																	 },PurchaseShopItem.Status);
						ret = true;
					}
				}
				break;
			}
		}

		return ret;
	}

	/// <summary>
	/// マスター通信後の処理
	/// </summary>
	/// <param name="message"></param>
	private bool CallbackMessageMasterCheck ( Network.Message message )
	{
		Network.MessageGetVersions res = message as Network.MessageGetVersions;
		if (res.IsSuccess())
		{
			// マスター通信成功時 取得した差分ファイルを登録する。

			if (res.mVersionsList != null)
			{
				GameTotalDataManager.mInstance.SetupAll(res.mVersionsList, true, null);
				m_isSetupMaster = true;
			}
			else
			{
				SetState( State.INIT );

				// レイアウト更新
				setGridLayoutGroup(true);
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// マスター通信～更新処理.
	/// </summary>
	/// <returns><c>true</c>, if setup was masterd, <c>false</c> otherwise.</returns>
	private bool masterSetupUpdateProc()
	{
		if (m_isSetupMaster)
		{
			if (GameTotalDataManager.mInstance.IsSetupSuccess())
			{
				m_isSetupMaster = false;
				if (GameTotalDataManager.mInstance.mIsDlAstMaster)
				{
					DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_COMMON_D_VER_UP_02") ,
																BaseDialog.ButtonType.Ok, (Dialog dialog, int result) =>
																{
																	// 続行不可。
																	if (result == 0)
                    {
                        if (mIsDialog)
                        {
                            AllHideObject();

                            m_result = 0;

                            Finish(m_result);
                        }

                        // ゲーム開始しなおす
                        GameStateManager.GotoTitle(false, false);
					}
				});
				}
				else
				{
					SetState( State.INIT );

					// レイアウト更新
					setGridLayoutGroup(true);
				}
			}
			return true;
		}
		return false;
	}

	private List<MasterVersion> getMasterVersionList()
	{
		return SceneDefine.GetItemShopSceneMasterVersions();
	}

	private List<int> getCampaignList()
	{
		return m_campaignList;
	}
}
