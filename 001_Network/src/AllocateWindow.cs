/*
 * Lets the user spend a footballer's bonus points across his abilities, then sends the result to
 * the server. The window is set up with Init or SetPlayerParams. These load base values, stored
 * bonuses and the remaining points into parallel arrays indexed by PLAYER_PARAM, then fill either
 * the field-player rows or the keeper rows. Up/down clicks and auto allocation change only the
 * pending bonus array and the point count. Deciding sends the difference from the stored bonuses,
 * and a successful reply, like a reset through a status-reset item, updates the stored data and
 * reloads the window with SetPlayerParams.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using Network;

public class AllocateWindow : MonoBehaviour
{
	/// <summary>
	/// Receives the updated Player after a successful allocation or reset, and null when the window
	/// is closed without applying.
	/// </summary>
	public delegate void CallBackEnd(Player _player);

	private AllocateWindow.CallBackEnd m_callback = null;
	/*****************
	 * シーンで設定する変数
    *****************/	
	private Player m_player = null;
	public AllocateHeader eHeader;
	public PositionAdvice eAdvice;
	public GameObject eFpBase;
	public GameObject eGkBase;
	public LockButton e_OkLockButton;
	public Button eAutoAllocButton;
	public GameObject eAutoAllocDisableMask;
	public Button eResetAllocateButton;
	public GameObject eResetAllocateDisableMask;
	public Button eCloseButton;
	/// <summary>
	/// One row per field-player ability, indexed by PLAYER_PARAM from SHOOT up to FP_NUM (12 rows).
	/// </summary>
	public AllocateParam[] eFpParam = new AllocateParam[(int)PLAYER_PARAM.FP_NUM];
	/// <summary>
	/// One row per keeper ability, indexed by KEEPER_PARAM; KEEPER_LIST maps each row to its
	/// PLAYER_PARAM slot.
	/// </summary>
	public AllocateParam[] eGkParam = new AllocateParam[(int)KEEPER_PARAM.NUM];
	/*****************
	 * プレイヤーパラメータ
     *****************/

	public enum PLAYER_PARAM 
	{
		SHOOT = 0,					// シュート
		HEAD,					// ヘディング
		CONTROL,					// コントロール
		ASSIST,						// アシスト
		VISION,						// 視野
		DEFENSE,					// ディフェンス
		TACKLE,					// タックル
		KICK,						// キック力(インパクト)
		KICK_ACCURACY,				// キック精度
		SPEED,						// スピード
		TOUGH,						// 頑丈さ
		STAMINA,					// スタミナ

		/// <summary>
		/// FP_NUM equals 12, the count of field-player abilities; SAVING is then pinned to the same
		/// value 12, so the keeper-only abilities take slots 12 to 16 and NUM is 17.
		/// </summary>
		FP_NUM,

		SAVING = 12,					// セービング
		JUMP,					// ハイボール処理
		POSITIONING,					// ポジショニング
		REACTION,					// 反応
		COARCHING,					// コーチング

		NUM			// パラメータの最大数
	};
	/// <summary>
	/// Base ability values read from the footballer's Ability* properties, before any bonus.
	/// </summary>
	private int[] m_curParam = new int[(int)PLAYER_PARAM.NUM];

	/// <summary>
	/// Bonus points per ability, including pending changes from clicks or auto allocation; a row's
	/// shown total is m_curParam plus this.
	/// </summary>
	private int[] m_param = new int[(int)PLAYER_PARAM.NUM];
	/// <summary>
	/// Snapshot of m_param when the data was loaded; down clicks can't go below it, and
	/// SetNewParameter sends m_param minus this.
	/// </summary>
	private int[] m_initParam = new int[(int)PLAYER_PARAM.NUM];
	
	/// <summary>
	/// Points still free to spend while editing.
	/// </summary>
	private int m_point;			// 残りポイント
	/// <summary>
	/// Points available when the data was loaded; the OK button stays locked while m_point equals
	/// it, and auto allocation subtracts from it.
	/// </summary>
	private int m_prevPoint;		// 前の残りポイント
	/// <summary>
	/// Upper limit on each ability's bonus, taken from the rarity data; int.MaxValue until a rarity
	/// record is found.
	/// </summary>
	private int m_abilityCap = int.MaxValue;
	/// <summary>
	/// Result of the last auto allocation, kept so changeAutoAllocTextColor can tell which rows it
	/// raised.
	/// </summary>
	private PcFootballerData.AbilityData m_additionalAbility;

	private bool m_isDispCap;
	private bool m_isCappedColor;
	/// <summary>
	/// Limit on base plus bonus; SetPlayerParams only ever sets it to int.MaxValue.
	/// </summary>
	private int m_maxParam = int.MaxValue;
	
	/// <summary>
	/// True when the footballer came from StockyardDataManager; it picks where server replies are
	/// written back.
	/// </summary>
	private bool m_isStockYard = false;
	/*****************
	 * パラメータのくくり
     *****************/	
	private enum KEEPER_PARAM
	{
		/// <summary>
		/// Row order of the keeper panel; each value indexes KEEPER_LIST and eGkParam.
		/// </summary>
		TOUGH = 0 ,				// 頑丈さ
		SAVING,					// セービング
		JUMP,					// ジャンプ
		POSITIONING,				// ポジショニング
		REACTION,					// 反応 
		COARCHING,					// コーチング
		NUM
	}
	
	/// <summary>
	/// The second entry is FP_NUM, which has the value 12, the same as SAVING, so that row maps to
	/// SAVING.
	/// </summary>
	private static readonly PLAYER_PARAM[] KEEPER_LIST = new PLAYER_PARAM[]{ 
		PLAYER_PARAM.TOUGH,				// 頑丈さ
		PLAYER_PARAM.FP_NUM, 			// セービング
		PLAYER_PARAM.JUMP,				// ジャンプ
		PLAYER_PARAM.POSITIONING,		// ポジショニング
		PLAYER_PARAM.REACTION,			// 反応 
		PLAYER_PARAM.COARCHING,			// コーチング	
	};
	
	/// <summary>
	/// Display label per ability, indexed by PLAYER_PARAM; it must keep 17 entries in enum order.
	/// </summary>
	private static readonly PlayerInformationText.StatusLabel[] LABEL_LIST = new PlayerInformationText.StatusLabel[]
	{
		PlayerInformationText.StatusLabel.FP_AGILTY ,			// シュート
		PlayerInformationText.StatusLabel.FP_HEADER ,			// ヘディング
		PlayerInformationText.StatusLabel.FP_CONTROL ,			// コントロール
		PlayerInformationText.StatusLabel.FP_ASSIST ,			// アシスト
		PlayerInformationText.StatusLabel.FP_VISION ,			// 視野
		PlayerInformationText.StatusLabel.DEFENSE ,				// ディフェンス
		PlayerInformationText.StatusLabel.FP_TACKLE ,			// タックル
		PlayerInformationText.StatusLabel.FP_KICK_POWER ,		// キック力(インパクト)
		PlayerInformationText.StatusLabel.FP_KICK_ACCURACY ,	// キック精度
		PlayerInformationText.StatusLabel.FP_SPEED ,			// スピード
		PlayerInformationText.StatusLabel.TOUGHNESS ,			// 頑丈さ
		PlayerInformationText.StatusLabel.STAMINA ,				// スタミナ
		PlayerInformationText.StatusLabel.GK_SAVING ,			// セービング
		PlayerInformationText.StatusLabel.GK_JUMP ,				// ジャンプ
		PlayerInformationText.StatusLabel.GK_POSITIONING ,		// ポジショニング
		PlayerInformationText.StatusLabel.GK_REACTION ,			// 反応 
		PlayerInformationText.StatusLabel.GK_COARCHING ,		// コーチング						
	};

	private static readonly string AllocatePrefabName = "Common/Player/Window/AllocateWindow";
	
	public static readonly Color ABILITY_AUTO_ALLOCATED_COLOR = Color.yellow;
	public static readonly Color ABILITY_CAPPED_COLOR = Color.red;
	public static readonly Color ABILITY_NORMAL_COLOR = Color.white;

	/// <summary>
	/// Loads the window prefab from Resources, instantiates it and returns its component; the
	/// caller must then call Init.
	/// </summary>
	public static AllocateWindow InstantiateAllocateWindow()
	{
		GameObject obj = Instantiate(Resources.Load(AllocatePrefabName)) as GameObject;
		
		AllocateWindow allocate_window = obj.GetComponent<AllocateWindow>();
		return allocate_window;
	}	

	/// <summary>
	/// Destroys the first AllocateWindow found in the scene, if there is one.
	/// </summary>
	public static void DeleteAllocateWindow()
	{
		AllocateWindow allocate_window = FindObjectOfType(typeof(AllocateWindow)) as AllocateWindow;
		
		if (allocate_window != null)
		{
			Destroy(allocate_window.gameObject);
		}
	}		
	
	/// <summary>
	/// The callback is stored before SetPlayerParams, so it is in place for any later decide, reset
	/// or close.
	/// </summary>
	public void Init(Player _player , CallBackEnd _cb , bool _is_auto_allocation = false )
	{		
		m_callback = _cb;
		SetPlayerParams(_player , _is_auto_allocation );
	}
	
	/// <summary>
	/// Registers the window with the back-button manager; when the CoachDescription tutorial mode
	/// reports disabled, the help guide opens at once.
	/// </summary>
	void Start()
	{
		BackButtonManager.Instance.AddList(this.gameObject, false);

		if (SimpleTutorialManager.IsDisable(SimpleTutorialManager.Mode.CoachDescription))
		{
			OnClickHelpButton();
		}
	}

	private void OnDestory()
	{
		BackButtonManager.Instance.DeleteList(this.gameObject);
	}
	
	/// <summary>
	/// Hardware back goes to OnClickClose only while no dialog is open, so a back press closes the
	/// dialog first.
	/// </summary>
	void Update()
	{
		if (!DialogManager.mInstance.IsExistDialogAll)
		{
			BackButtonManager.Instance.BackButtonProc(this.gameObject, OnClickClose);
		}
	}

	/// <summary>
	/// Loads the state in a fixed order: flags, player, data lookup, arrays, rows, header, optional
	/// auto allocation, then button states. The rows read the arrays, so UpdateSelectPlayer must
	/// come before setupFieldPlayer or setupGoalKeeper, and auto allocation runs last so its
	/// SetBonus calls overwrite the freshly built rows.
	/// </summary>
	public void SetPlayerParams(Player _player , bool _is_auto_allocation = false)
	{
		m_maxParam = int.MaxValue;
		// A positive CAPS_MAX turns on the cap display and a positive CAPS_MAX_COLOR turns on red
		// text for capped rows; neither flag is reset to false here.
		GameConstantData gcData = GameConstantDataManager.Get("CAPS_MAX");
		if (gcData != null && gcData.intValue > 0)
		{
			m_isDispCap = true;
		}
		gcData = GameConstantDataManager.Get("CAPS_MAX_COLOR");
		if (gcData != null && gcData.intValue > 0)
		{
			m_isCappedColor = true;
		}

		m_player = _player;
		PlayerParameter.GetPlayerParameters(m_player, false);
		
		if( eAdvice != null ){
			eAdvice.Init( m_player );
			eAdvice.SetCallBack( null );
			eAdvice.SetOnClickAdviceCallBack(null);
		}
		
		// アロケーションするのはシュート・ヘッド・コントロール・アシスト・視野・ディフェンス・キック力・キック精度・スピード・タフネス
		FieldPlayer fp = m_player.GetComponent<FieldPlayer>();
		// The panel choice depends only on whether a FieldPlayer component exists, while the
		// auto-allocation check uses commonData.IsGoalKeeper instead.
		bool fp_flag = fp != null && true;
		eFpBase.SetActive(fp_flag);
		eGkBase.SetActive(!fp_flag);

		// 個人能力フラグ有和
		m_isStockYard = true;
		// The stockyard is tried first, and the game-state footballer table only when it has no
		// entry for this ID.
		OwnedFootballerData data = StockyardDataManager.mInstance.Get(m_player.m_OwnedFootballerID);
		if( data == null )
		{
			data = GameStateManager.mOwnedFootballerData.mValue[m_player.m_OwnedFootballerID];
			m_isStockYard = false;
		}

		UpdateSelectPlayer(data);
		
		if (fp_flag)
			setupFieldPlayer();
		else
			setupGoalKeeper();

		// The OK button starts locked because nothing is pending yet.
		e_OkLockButton.mLocked = true;
		eHeader.SetPlayerParams(m_player);

		if (_is_auto_allocation)
		{
			autoAllocation(data);
		}

		// Auto allocation may have changed m_point, so the button state is computed from the
		// current value.
		setActiveAutoAllocButton(m_point, null, data, false);
		setActiveResetAllocateButton();
	}
	
	/*****************
	 * シーンの更新
     *****************/			
	protected void setupFieldPlayer() 
	{
		// アロケーションするのはシュート・ヘッド・コントロール・アシスト・視野・ディフェンス・キック力・キック精度・スピード・タフネス
		for (int ii = 0 ; ii < (int)eFpParam.Length ; ii ++)
		{
			// The row index doubles as the PLAYER_PARAM index, so eFpParam, LABEL_LIST and the
			// arrays must share the same order.
			string text = PlayerInformationText.GetText(LABEL_LIST[ii], false);

			if(eFpParam[ii] != null)
			{
				int num_param = m_curParam[ii] + m_param[ii];
				// A row counts as capped when its bonus has reached m_abilityCap (for example
				// bonus 10 with cap 10) or when base plus bonus equals m_maxParam.
				bool capped = ((num_param == m_maxParam)
					|| (m_param[ii] >= m_abilityCap)) ? true : false;

				eFpParam[ii].Init((PLAYER_PARAM)ii, false, text, m_curParam[ii], m_param[ii], m_player.mAllocatablePt, capped, new AllocateParam.CallBackClick(OnClickUpDownButton), m_abilityCap, m_isDispCap);
			}
		}
	}

	// 個人のゴールキーパー補正更新処理
	protected void setupGoalKeeper() 
	{
		// Returns with the keeper rows left as they were when the Player has no GoalKeeper
		// component.
		GoalKeeper gk = m_player.GetComponent<GoalKeeper>();
		if( ! gk ){
			return;
		}
		
		// アロケーションするのはシュート・ヘッド・コントロール・アシスト・視野・ディフェンス・キック力・キック精度・スピード・タフネス
		for (int ii = 0 ; ii < (int)eGkParam.Length ; ii ++)
		{
			// The keeper row index is translated to the shared array slot, e.g. row 1 becomes
			// SAVING (12) and row 0 becomes TOUGH (10).
			PLAYER_PARAM playerParam = GetPLAYER_PARAM((KEEPER_PARAM)ii);
			int nIdx = (int)playerParam;
			
			string text = PlayerInformationText.GetText(LABEL_LIST[nIdx], false);

			if(eGkParam[ii] != null)
			{
				int num_param = m_curParam[nIdx] + m_param[nIdx];
				bool capped = ((num_param == m_maxParam)
					|| (m_param[nIdx] >= m_abilityCap)) ? true : false;

				eGkParam[ii].Init(playerParam, true, text, m_curParam[nIdx], m_param[nIdx], m_player.mAllocatablePt, capped, new AllocateParam.CallBackClick(OnClickUpDownButton), m_abilityCap, m_isDispCap);
			}
		}
	}
	
	// 調整中のパラメータ
	private PLAYER_PARAM GetPLAYER_PARAM( KEEPER_PARAM _param )
	{
		// Returns NUM for a value outside the six keeper rows.
		PLAYER_PARAM result = PLAYER_PARAM.NUM;
		switch(_param)
		{
		case KEEPER_PARAM.TOUGH:	
		case KEEPER_PARAM.SAVING	:	
		case KEEPER_PARAM.JUMP:			
		case KEEPER_PARAM.POSITIONING:	
		case KEEPER_PARAM.REACTION:	
		case KEEPER_PARAM.COARCHING:	
			result = KEEPER_LIST[(int)_param];
			break;
		}
		
		return result;
	}

	/// <summary>
	/// Reverse of GetPLAYER_PARAM by linear search: TOUGH gives 0 and SAVING gives 1; a field-only
	/// ability gives -1.
	/// </summary>
	private int GetKeeperIndex( PLAYER_PARAM _param )
	{
		for( int ii=0; ii<KEEPER_LIST.Length; ii++ )
		{
			if( KEEPER_LIST[ii] == _param )
			{
				return ii;
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// Fills the base, bonus and snapshot arrays, the point counts and the cap from one footballer
	/// record. With a null record nothing changes and the previous values stay.
	/// </summary>
	public void UpdateSelectPlayer(OwnedFootballerData player )
	{
		// アロケーションするのはシュート・ヘッド・コントロール・アシスト・視野・ディフェンス・キック力・キック精度・スピード・タフネス
		if ( player != null )
		{
			m_curParam[(int)PLAYER_PARAM.KICK]			= player.AbilityKickPower;
			m_curParam[(int)PLAYER_PARAM.KICK_ACCURACY]	= player.AbilityKickAccuracy;
			m_curParam[(int)PLAYER_PARAM.HEAD]			= player.AbilityHeading;
			m_curParam[(int)PLAYER_PARAM.SPEED]			= player.AbilitySpeed;
			m_curParam[(int)PLAYER_PARAM.TOUGH]			= player.AbilityToughness;
			m_curParam[(int)PLAYER_PARAM.SHOOT]			= player.AbilityFinish;
			m_curParam[(int)PLAYER_PARAM.ASSIST]		= player.AbilityAssist;
			m_curParam[(int)PLAYER_PARAM.CONTROL]		= player.AbilityControl;
			m_curParam[(int)PLAYER_PARAM.VISION]		= player.AbilityVision;
			m_curParam[(int)PLAYER_PARAM.TACKLE]		= player.AbilityTackle;
			m_curParam[(int)PLAYER_PARAM.DEFENSE]		= player.AbilityDeffense;
			m_curParam[(int)PLAYER_PARAM.STAMINA]		= player.AbilityStamina;
			m_curParam[(int)PLAYER_PARAM.JUMP]			= player.AbilityJump;
			m_curParam[(int)PLAYER_PARAM.SAVING]		= player.AbilitySaving;
			m_curParam[(int)PLAYER_PARAM.POSITIONING]	= player.AbilityPositioning;
			m_curParam[(int)PLAYER_PARAM.REACTION]		= player.AbilityReaction;
			m_curParam[(int)PLAYER_PARAM.COARCHING]		= player.AbilityCoaching;
			
			m_param[(int)PLAYER_PARAM.KICK]				= player.ability_kick_power;
			m_param[(int)PLAYER_PARAM.KICK_ACCURACY]	= player.ability_kick_accuracy;
			m_param[(int)PLAYER_PARAM.HEAD]				= player.ability_heading;
			m_param[(int)PLAYER_PARAM.SPEED]			= player.ability_speed;
			m_param[(int)PLAYER_PARAM.TOUGH]			= player.ability_toughness;
			m_param[(int)PLAYER_PARAM.SHOOT]			= player.ability_finish;
			m_param[(int)PLAYER_PARAM.ASSIST]			= player.ability_assist;
			m_param[(int)PLAYER_PARAM.CONTROL]			= player.ability_control;
			m_param[(int)PLAYER_PARAM.VISION]			= player.ability_vision;
			m_param[(int)PLAYER_PARAM.TACKLE]			= player.ability_tackle;
			m_param[(int)PLAYER_PARAM.DEFENSE]			= player.ability_deffense;
			m_param[(int)PLAYER_PARAM.STAMINA]			= player.ability_stamina;
			m_param[(int)PLAYER_PARAM.JUMP]				= player.ability_jump;
			m_param[(int)PLAYER_PARAM.SAVING]			= player.ability_saving;
			m_param[(int)PLAYER_PARAM.POSITIONING]		= player.ability_positioning;
			m_param[(int)PLAYER_PARAM.REACTION]			= player.ability_reaction;
			m_param[(int)PLAYER_PARAM.COARCHING]		= player.ability_coaching;

			// The snapshot is taken after all bonuses are read, so it matches what the server
			// already stores.
			for( int ii=0; ii<(int)PLAYER_PARAM.NUM; ii++ )
			{
				m_initParam[ii] = m_param[ii];
			}
			
			// m_point and m_prevPoint start equal, which keeps the OK button locked until points
			// are spent.
			m_point			= player.ability_bonus_point;
			m_prevPoint		= m_point;
			// If no rarity record is found, m_abilityCap keeps its previous value.
			RarityData rarity = RarityDataManager.Get(player.commonData.rarity_id);
			if (rarity != null)
			{
				m_abilityCap = rarity.ability_cap;
			}
		}
	}
	
	/// <summary>
	/// Removes the back-button registration before destroying, so the manager keeps no reference to
	/// the destroyed object.
	/// </summary>
	void Exit()
	{
		BackButtonManager.Instance.DeleteList(this.gameObject);
		Destroy(this.gameObject);
	}
	
	/*****************
	 * ボタン
     ****************/			
	/*--------------------------
	 * 閉じる
     *------------------------*/		
	public void OnClickClose()
	{
		Sound.PlayCancelSE();
		Exit();
		if(m_callback != null)
		{
			// The window is already scheduled for destruction when the callback runs; null tells
			// the caller that nothing was applied.
			m_callback(null);
		}
	}
	
	/*--------------------------
	 * 戻る
     *------------------------*/		
	public void OnClickCancelButton()
	{
		OnClickClose();
	}
	
	/*--------------------------
	 * 決定
     *------------------------*/	
	public void OnClickDecideButton()
	{
		// Ignored while another dialog is open, so a second confirmation can't stack.
		if (!DialogManager.mInstance.IsExistDialogAll)
		{
			Sound.PlayDecideSE();
		
			string text = "MSG_PLAYERLIST_D_STATUS_01";
			DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change(text), BaseDialog.ButtonType.YesNoClose, decideCallback);
		}
	}
	
	// アロケーション決定用コールバック
	private void decideCallback(Dialog dialog, int result)
	{
		// Only result 1 counts as confirmation; every other button leaves the pending values
		// unsent.
		if(result == 1)
		{
			// SetNewParameter sends, for all 17 abilities in enum order, the bonus added in this
			// session (m_param minus m_initParam); e.g. SPEED stored 4 and now 6 sends 2, and
			// untouched abilities send 0.
			SetNewParameter();
		}
	}
	
	/*--------------------------
	 * アロケーション通信
     *------------------------*/	
	private void SetNewParameter()
	{
		// アロケーションするのはシュート・ヘッド・コントロール・アシスト・視野・ディフェンス・キック力・キック精度・スピード・タフネス
		new MessageAssignBonusPoints(Callback, (int)m_player.m_OwnedFootballerID,
				m_param[(int)PLAYER_PARAM.SHOOT]	- m_initParam[(int)PLAYER_PARAM.SHOOT],
				m_param[(int)PLAYER_PARAM.HEAD]		- m_initParam[(int)PLAYER_PARAM.HEAD],
				m_param[(int)PLAYER_PARAM.CONTROL]	- m_initParam[(int)PLAYER_PARAM.CONTROL],
				m_param[(int)PLAYER_PARAM.ASSIST]	- m_initParam[(int)PLAYER_PARAM.ASSIST],
				m_param[(int)PLAYER_PARAM.VISION]	- m_initParam[(int)PLAYER_PARAM.VISION],
				m_param[(int)PLAYER_PARAM.DEFENSE]	- m_initParam[(int)PLAYER_PARAM.DEFENSE],
				m_param[(int)PLAYER_PARAM.TACKLE]	- m_initParam[(int)PLAYER_PARAM.TACKLE],
				m_param[(int)PLAYER_PARAM.KICK]			- m_initParam[(int)PLAYER_PARAM.KICK],
				m_param[(int)PLAYER_PARAM.KICK_ACCURACY]- m_initParam[(int)PLAYER_PARAM.KICK_ACCURACY],
				m_param[(int)PLAYER_PARAM.SPEED]		- m_initParam[(int)PLAYER_PARAM.SPEED],
				m_param[(int)PLAYER_PARAM.TOUGH]		- m_initParam[(int)PLAYER_PARAM.TOUGH],
				m_param[(int)PLAYER_PARAM.STAMINA]		- m_initParam[(int)PLAYER_PARAM.STAMINA],
				m_param[(int)PLAYER_PARAM.SAVING]		- m_initParam[(int)PLAYER_PARAM.SAVING],
				m_param[(int)PLAYER_PARAM.JUMP]			- m_initParam[(int)PLAYER_PARAM.JUMP],
				m_param[(int)PLAYER_PARAM.POSITIONING]	- m_initParam[(int)PLAYER_PARAM.POSITIONING],
				m_param[(int)PLAYER_PARAM.REACTION]		- m_initParam[(int)PLAYER_PARAM.REACTION],
				m_param[(int)PLAYER_PARAM.COARCHING]	- m_initParam[(int)PLAYER_PARAM.COARCHING]).Run();
	}
	
	// ボーナスポイント付与用コールバック
	private bool Callback(MessageBase message)
	{
		// Returns true only when the allocation reply succeeded and was applied.
		bool result = false;
		if (message.GetMessageType() == MessageBase.TYPE.AssignBonusPoint)
		{
			MessageAssignBonusPoints reqBody = message as MessageAssignBonusPoints;

			if(reqBody != null)
			{
				// On success the server's footballer record replaces the local one before the
				// in-game Player, passive skills, positioning and team totals are refreshed.
				if(message.m_bSuccess)
				{
					OwnedFootballerData player = reqBody.mOwnedFootballer;
					
					// データベースの更新
					if( m_isStockYard )
					{
						// The record is written back to the same store it was loaded from, chosen
						// by m_isStockYard.
						StockyardDataManager.mInstance.Add(player);
					}
					else
					{
						GameStateManager.OverwriteOwnedFootballerData(player);
					}
					
					// パラメータ更新
					m_player.SetParameter(player);

					// 攻撃参加位置更新
					TheGame game  =  FindObjectOfType<TheGame>();
					TeamManager.mInstance.ApplyPassiveSkill(game, m_player.mHisTeam);

					FieldPlayer fieldPlayer = m_player as FieldPlayer;
					
					if (fieldPlayer != null)
						fieldPlayer.Positioning();
					
					if (m_player.mHisTeam != null)
						m_player.mHisTeam.UpdateTheTotal();
					
					// The caller is notified before the window reloads, while m_player already has
					// the new parameters.
					if(m_callback != null)
					{
						m_callback(m_player);
					}
					
					// SetPlayerParams then reloads from the updated store, so m_initParam and
					// m_prevPoint become the new baseline and the window stays open.
					result = true;
					
					// アロケーションウィンドウだけは通信後に画面を閉じずに更新を行うようにする
					SetPlayerParams(m_player);
				}
				else
				{
					// On failure the pending values are kept.
					switch( message.mStatusCode )
					{
					// 足りない
					case StatusCode.NOT_ENOUGH_BONUS_POINT:
					// アビリティの付与数に誤りがあった
					case StatusCode.INVALID_REQUEST_BODY:
					// このキャラは存在しない
					case StatusCode.USER_FOOTBALLER_NOT_FOUND:
						// These three codes end here without a message and leave the window as it
						// is.
						break;
					
					// このキャラはもう付与できない continueも付与可能ポイントが足らない
					case StatusCode.LIMIT_BONUS_POINT:
						// Closes both this window and the profile window.
						Destroy(this.gameObject);
						// 画面を閉じたいので初期化
						ProfileWindow.DeleteProfileWindow();
						break;
					
					default:	
						{
							// Any other failure shows a generic error dialog.
							DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_PLAYERLIST_D_ERROR"), BaseDialog.ButtonType.Ok, null);
						}
						break;
					}
				}
			}
		}
		return result;
	}
	
	/*--------------------------
	 * ポイント追加
     *------------------------*/	
	public void OnClickUpDownButton(PLAYER_PARAM _type , bool _keeper , bool _up)
	{
		// _type is always a PLAYER_PARAM slot, even for keeper rows; _keeper only picks which row
		// array to update.
		int nPlayerParam = (int)_type;
		
		// ポイント増減
		int prevPoint = m_point;
		// Tracks whether a point moved, since sound and all UI refresh are skipped when a click is
		// refused.
		bool bPointChanged = false;
		// An up click needs the bonus below m_abilityCap, auto allocation still possible at the
		// current points, at least one point left, and base plus bonus below m_maxParam. For
		// example m_point 3, bonus 4, cap 10 gives m_point 2 and bonus 5.
		if (_up)
		{
			// ポイントを増やそうとしている場合、自動配分可能か確認しておく
			bool isAutoAllocatable = setActiveAutoAllocButton(m_point, m_player, _only_check: true);

			// 現在の残りポイントが0でなく、指定したパラメータがキャップに達していない場合加算する
			if (m_param[nPlayerParam] < m_abilityCap	// パラメータがキャップに達していない
				&& isAutoAllocatable					// 自動配分可能
				&& 0 < m_point							// アロケートポイント消費可能
				&& (m_curParam[nPlayerParam] + m_param[nPlayerParam]) < m_maxParam)	// 現時点の上限値未満
			{
				m_point--;
				m_param[nPlayerParam]++;
				
				bPointChanged = true;
				Sound.PlayDecideSE();
			}
		}
		else
		{
			// 現在の加算分より多いパラメータのとき減算する
			if( m_initParam[nPlayerParam] < m_param[nPlayerParam] )
			{
				// A down click returns one point but only above the stored bonus, so points
				// already saved on the server can't be taken back here.
				m_point++;
				m_param[nPlayerParam]--;
				
				bPointChanged = true;
				Sound.PlayCancelSE();
			}
		}
		
		// 更新
		if(bPointChanged)
		{
			// The header total is recomputed from all 17 abilities, not only the one that changed.
			eHeader.SetTotalPoint(calcTempTotalPoint());
			
			// 現在の加算保留中のパラメータ更新
			AllocateParam allocate_param = null;
			if( _keeper )
			{
				// A keeper type outside KEEPER_LIST ends the refresh here, after the header total
				// was already updated.
				int nKeeperIdx = GetKeeperIndex( _type );
				if( nKeeperIdx == -1 )
				{
					return;
				}
				allocate_param = eGkParam[ nKeeperIdx ];
			}
			else
			{
				allocate_param = eFpParam[ nPlayerParam ];
			}
			
			int num_param = m_curParam[nPlayerParam] + m_param[nPlayerParam];
			bool capped = ((num_param == m_maxParam)
					|| (m_param[nPlayerParam] >= m_abilityCap)) ? true : false;
			// Only the clicked row is refreshed here; the loops below deal with the other rows.
			allocate_param.SetBonus(m_param[nPlayerParam], capped);
			
			// 残りアロケートPT更新
			eHeader.SetAllocatePtText(m_point);

			// 自動配分で変更した能力の色を戻す
			changeAutoAllocTextColor(nPlayerParam, allocate_param.ValidText);

			// 加算ボタン
			bool isAutoAllocatable = setActiveAutoAllocButton(m_point, m_player, _only_check: false);
			// When no points are left or auto allocation reports no room, every row on the active
			// panel is locked through LimitLock.
			if(m_point == 0 || ! isAutoAllocatable)
			{
				// ロックコントロール
				if( _keeper )
				{
					for( int ii=0; ii< eGkParam.Length; ii++ )
					{
						if(eGkParam[ii] != null)
						{
							eGkParam[ii].LimitLock();
						}
					}
				}
				else
				{
					for( int ii=0; ii< eFpParam.Length; ii++ )
					{
						if(eFpParam[ii] != null)
						{
							eFpParam[ii].LimitLock();
						}
					}
				}
			}
			// 0PTになるまでは解除しない
			else if(prevPoint == 0 || isAutoAllocatable)
			{
				// ロック解除コントロール
				if( _keeper )
				{
					// In this branch isAutoAllocatable is true, so every row on the active panel
					// is rebuilt with its own capped state, which undoes an earlier LimitLock.
					for( int ii=0; ii< eGkParam.Length; ii++ )
					{
						if(eGkParam[ii] != null)
						{
							// Keeper rows are translated to their shared slot before the arrays
							// are read.
							int PlayerParam = (int)GetPLAYER_PARAM((KEEPER_PARAM)ii);
							bool isCapped = ((m_curParam[PlayerParam] + m_param[PlayerParam]) == m_maxParam)
								|| (m_param[PlayerParam] >= m_abilityCap);
							eGkParam[ii].SetBonus(m_param[PlayerParam], isCapped);
						}
					}
				}
				else
				{
					for( int ii=0; ii< eFpParam.Length; ii++ )
					{
						if(eFpParam[ii] != null)
						{
							bool isCapped = ((m_curParam[ii] + m_param[ii]) == m_maxParam)
								|| (m_param[ii] >= m_abilityCap);
							eFpParam[ii].SetBonus(m_param[ii], isCapped);
						}
					}
				}
			}
			
			// 決定可能かどうか
			bool nFinalPoint = (m_point == m_prevPoint);
			// Locked when no net points are spent, e.g. one up click then one down click returns
			// m_point to m_prevPoint and locks it again.
			e_OkLockButton.mLocked = nFinalPoint;
		}
	}
	/*--------------------------
	 * ヘルプ
     *------------------------*/	
	public void OnClickHelpButton()
	{
		// 全画面で表示するためウインドウを非表示にする
		this.gameObject.SetActive(false);

		// ヘルプ表示
		float oldDepth = -1;
		// The window is hidden while the guide is shown and made visible again in the close
		// callback.
		GameObject dialog = DialogManager.mInstance.CallSimpleTutorialDialog(
			SimpleTutorial.Define.SimpleTutorialGroup.COARCH_DESCRIPTION_GUIDE,
			delegate(Dialog dialog_cb,int result_cb)
			{
				// oldDepth is a captured local that is set after CallSimpleTutorialDialog returns,
				// so the callback sees the saved depth; it stays -1 if no canvas was found, and
				// then the depth is not restored.
				if (oldDepth >= 0f)
				{
					Canvas canvas = dialog_cb.gameObject.GetComponentInParent<Canvas>();
					if (canvas != null)
					{
						canvas.worldCamera.depth = oldDepth;
					}
				}
				// Visible again even if the depth was not restored.
				this.gameObject.SetActive(true);
				if (SimpleTutorialManager.IsDisable(SimpleTutorialManager.Mode.CoachDescription))
				{
					SaveDataManager.Data.m_TutorialEventData.SetFirstFlag(SimpleTutorialManager.ToFlagName(SimpleTutorialManager.Mode.CoachDescription));
				}
			}
		);
		
		// The guide camera's depth is saved and then raised to 26.
		if (dialog != null)
		{
			Canvas canvas = dialog.GetComponentInParent<Canvas>();
			if (canvas != null)
			{
				oldDepth = canvas.worldCamera.depth;
				canvas.worldCamera.depth = 26; // 本部屋のカメラの深度
			}
		}
	}
	/*--------------------------
	 * 余りポイント計算
     *------------------------*/	
	private int calcTempTotalPoint()
	{
		// Returns base plus bonus summed over all 17 abilities, e.g. bases summing to 100 with 12
		// bonus points gives 112.
		int allocated_total = 0;
		for (int i = 0; i < (int)PLAYER_PARAM.NUM; ++i)
		{
			allocated_total += m_curParam[i];
			allocated_total += m_param[i];
		}
		return allocated_total;
	}


	/*--------------------------
	 * 自動配分
	 *------------------------*/
	// 自動配分ボタンの有効・無効化
	private bool setActiveAutoAllocButton(int allocatable_point, Player player = null, OwnedFootballerData player_data = null, bool _only_check = false)
	{
		// Starts active only with at least one point left; a missing footballer record turns it
		// off.
		bool isActive = allocatable_point > 0;

		// When only a Player is passed, the record comes from m_player, not from the argument.
		if (player != null && player_data == null)
		{
			player_data = m_player.GetOwnedFootballer();
		}
		// player_dataがnullなら自動配分ボタンをはじめから非表示にする
		if (player_data == null)
		{
			isActive = false;
		}

		// アビリティ値がキャップまで到達している場合など、
		// 自動配分しても変化が起こらないケースがいくつかあるため上限判定を入れる
		if (isActive)
		{
			// Keepers check 6 rows via KEEPER_LIST and field players the first 12 slots; the other
			// slots are ignored here.
			int capped_count = 0;
			int self_allocated_total = 0;
			bool is_keeper = player_data.commonData.IsGoalKeeper;
			int target_param_num = is_keeper ? (int)KEEPER_PARAM.NUM : (int)PLAYER_PARAM.FP_NUM;
			for (int param_index = 0; param_index < target_param_num; ++param_index)
			{
				int param_key = is_keeper ? (int)GetPLAYER_PARAM((KEEPER_PARAM)param_index) : param_index;
				
				// 現在取得している上限になっているかどうか
				if (m_param[param_key] >= m_abilityCap)
				{
					capped_count++;
				}
				// 特訓を含む現在の配分量
				self_allocated_total += m_param[param_key];
			}

			// すべてのアビリティが上限に達している
			if (capped_count >= target_param_num)
			{
				// Off when every checked row's bonus has reached m_abilityCap, since auto
				// allocation could add nothing.
				isActive = false;
			}


			// このキャラの配分可能量まで達しているかどうか
			if (isActive)
			{
				// Off when the summed bonus of the checked rows has reached the footballer's
				// allocatable maximum, e.g. 30 of 30.
				int allocatable_value = player_data.GetMaxAllocatableAbility();
				if (self_allocated_total >= allocatable_value)
				{
					isActive = false;
				}
			}
		}


		// With _only_check the button is left as it is and only the result is returned.
		if (!_only_check)
		{
			setActiveAutoAllocButton(isActive);
		}

		return isActive;
	}

	// テキストの有効・無効化
	private void setActiveAutoAllocButton(bool is_active)
	{
		// The mask's visibility is the reverse of the button's enabled state.
		eAutoAllocButton.enabled = is_active;
		eAutoAllocDisableMask.SetActive(!is_active);
	}


	// 自動配分ボタンが押された
	public void OnClickAutoAllocation()
	{
		if (m_player == null) return;

		// Runs auto allocation from the baseline; the button state is then refreshed from the new
		// m_point.
		OwnedFootballerData player_data = m_player.GetOwnedFootballer();
		autoAllocation(player_data);
		setActiveAutoAllocButton(m_point, null, player_data, false);

		Sound.PlayDecideSE();
	}

	// 自動配分の実装
	private void autoAllocation(OwnedFootballerData player_data)
	{
		// Does nothing without a record or when CalcAbilityAllocation returns false, leaving all
		// values as they were.
		if (player_data == null) return;

		// 特訓量の計算
		if (PlayerAbilityAllocator.CalcAbilityAllocation(player_data, out m_additionalAbility) == false)
		{
			return;
		}

		// ベースとなるパラメータに特訓量を加える
		for (int i = 0; i < (int)PLAYER_PARAM.NUM; ++i)
		{
			// Built from m_initParam, not the current m_param, so manual clicks made before are
			// replaced rather than added to; Abilities must have an entry for each of the 17
			// slots.
			m_param[i] = m_initParam[i] + m_additionalAbility.Abilities[i];
		}

		// 最大アロケート回数を残りポイントから引く
		m_point = m_prevPoint - m_additionalAbility.Sum;
		// m_point is m_prevPoint minus the total used, floored at zero: 10 points with 7 used
		// leaves 3, and with 12 used leaves 0.
		if (m_point < 0) m_point = 0;

		// アロケーション行うパラメータの数
		bool is_goal_keeper = player_data.commonData.IsGoalKeeper;
		// The panel here follows commonData.IsGoalKeeper, so it must agree with the panel
		// SetPlayerParams activated.
		AllocateParam[] alloc_params = is_goal_keeper ? eGkParam : eFpParam;


		// ボタンなどに反映させる
		for (int i = 0; i < alloc_params.Length; ++i)
		{
			int ability_index = is_goal_keeper ? (int)GetPLAYER_PARAM((KEEPER_PARAM)i) : i;
			// Each row is passed true for capped whatever its value.
			alloc_params[i].SetBonus(m_param[ability_index], true);

			// テキストカラー変更
			changeAutoAllocTextColor(ability_index, alloc_params[i].ValidText);
		}

		// トータルとポイントのテキスト更新
		eHeader.SetTotalPoint(calcTempTotalPoint());
		eHeader.SetAllocatePtText(m_point);

		// 決定ボタンの有効化
		e_OkLockButton.mLocked = (m_point == m_prevPoint);
	}

	/// <summary>
	/// Yellow marks a row whose session bonus equals exactly what auto allocation added; init 2
	/// with 3 added and bonus 5 is yellow, and one more manual point makes it white.
	/// </summary>
	private void changeAutoAllocTextColor(int param_index, Text target_text)
	{
		// Out-of-range indexes and rows without text are ignored.
		if (param_index < 0 || param_index >= m_param.Length || target_text == null) return;

		int added_point = 0;
		// added_point stays 0 until an auto allocation has run, so every row is white.
		if (m_additionalAbility != null)
		{
			added_point = m_additionalAbility.Abilities[param_index];
		}

		// 増加したテキストの場合は黄色にする
		if (added_point > 0 && m_param[param_index] - m_initParam[param_index] == added_point)
		{
			target_text.color = ABILITY_AUTO_ALLOCATED_COLOR;
		}
		else
		{
			target_text.color = ABILITY_NORMAL_COLOR;
		}

		// Red for capped rows overrides both yellow and white, but only when CAPS_MAX_COLOR turned
		// it on.
		if (m_isCappedColor && m_param[param_index] >= m_abilityCap)
		{
			target_text.color = ABILITY_CAPPED_COLOR;
		}
	}

	/*--------------------------
	 * 割り振りリセット
	 *------------------------*/

	private void setActiveResetAllocateButton()
	{
		if (m_player == null) return;

		OwnedFootballerData player_data = m_player.GetOwnedFootballer();
		// Active only when the record's parameter total is greater than its bonus points and
		// other_trade is 0; both sides are evaluated because & is used.
		bool is_active = (player_data.GetParamTotal() - player_data.ability_bonus_point > 0) & player_data.other_trade == 0;
		eResetAllocateButton.enabled = is_active;
		eResetAllocateDisableMask.SetActive(!is_active);
	}

	/// <summary>
	/// Asks the server for the user's status-reset items; the confirmation follows in the reply
	/// callback.
	/// </summary>
	public void OnClickResetAllocate()
	{
		if (m_player == null) return;
		
		// アイテムのリストを取得
		MessageGetUserItemStacks message = new MessageGetUserItemStacks(callbackMessageGetUserItemStacks, (int)ItemCategoryId.STATUS_RESET, null);
		message.Run();

		Sound.PlayDecideSE();
	}

	/// <summary>
	/// Stores the returned items, looks up the reset item and its count, then asks for confirmation
	/// or reports that no item is held.
	/// </summary>
	private bool callbackMessageGetUserItemStacks(MessageBase message)
	{
		MessageGetUserItemStacks reqBody = message as MessageGetUserItemStacks;

		if (reqBody == null || !reqBody.m_bSuccess)
			return false;

		// データベースの更新
		Dictionary<int, ItemStack> items = reqBody.mItems.ToDictionary(dto => dto.item_id, dto => dto);

		// ToDictionary throws if the reply has the same item_id twice.
		GameStateManager.mItemStack.UpdateData(items, reqBody.Category);
		int item_id = GameConstantDataManager.Get("RESET_ALLOCATE_ITEM_ID").intValue;
		int item_num = GameStateManager.HaveItemStack(item_id);
		ItemData item_data = ItemDataManager.Get(item_id);
		if (item_data == null)
			return false;
		// Returns false without a dialog when the item has no data record.
		if (item_num > 0)
		{
			int use_num = GameConstantDataManager.Get("RESET_ALLOCATE_USE_COST").intValue;
			string result_text = TextDataManager.Change("MSG_RESET_ALLOCATE_D_RESET_CONFIRM");
			// The message gets the item name, the count held and the count left after paying the
			// use cost.
			string output_text = TextFormatter.Format(result_text, item_data.name, item_num, item_num - use_num);

			DialogManager.mInstance.CallAppliDialogBase(output_text, BaseDialog.ButtonType.YesNoClose, 
				delegate(Dialog dialog, int result)
				{
					this.gameObject.SetActive(true);
					// Only Yes sends the reset request; the window is re-shown whatever the
					// choice.
					if(result == (int)BaseDialog.Result.Yes)
					{
						OwnedFootballerData player_data = m_player.GetOwnedFootballer();
						// リセットアイテムが余っている場合は、ポイントの初期化を行います。
						new MessageUseItemFootballerStatusReset(callbackMessageUseItemFootballerStatusReset, (int)player_data.id, item_id).Run();
						Sound.PlayDecideSE();
					}
				}
			);
		}
		else
		{
			string output_text = TextDataManager.Change("MSG_RESET_ALLOCATE_D_RESET_ERROR");
			output_text = TextFormatter.Format(output_text, item_data.name);

			DialogManager.mInstance.CallAppliDialogBase(output_text, BaseDialog.ButtonType.Ok,
				delegate(Dialog dialog, int result)
				{
					// The window is re-shown and nothing else changes.
					this.gameObject.SetActive(true);
					// リセットアイテムが足りていない場合は、なにもしません
				});
		}
		return true;
	}
	private bool callbackMessageUseItemFootballerStatusReset(MessageBase message)
	{
		MessageUseItemFootballerStatusReset reqBody = message as MessageUseItemFootballerStatusReset;
		if (reqBody == null || !reqBody.m_bSuccess)
			return false;

		// データベースの更新
		OwnedFootballerData player_data = m_player.GetOwnedFootballer();
		// The updated footballer is picked from the reply list by matching the current
		// footballer's ID.
		OwnedFootballerData player = reqBody.mUserFootballers.Find(x => x.id == player_data.id);

		// Written back to the store the footballer was loaded from, as in the allocation reply.
		if (m_isStockYard)
		{
			StockyardDataManager.mInstance.Add(player);
		}
		else
		{
			GameStateManager.OverwriteOwnedFootballerData(player);
		}

		// パラメータ更新
		m_player.SetParameter(player);

		// 攻撃参加位置更新
		TheGame game = FindObjectOfType<TheGame>();
		TeamManager.mInstance.ApplyPassiveSkill(game, m_player.mHisTeam);

		FieldPlayer fieldPlayer = m_player as FieldPlayer;

		if (fieldPlayer != null)
			fieldPlayer.Positioning();

		if (m_player.mHisTeam != null)
			m_player.mHisTeam.UpdateTheTotal();

		// The caller is notified before the window reloads, as after an allocation.
		if (m_callback != null)
		{
			m_callback(m_player);
		}

		// アロケーションウィンドウだけは通信後に画面を閉じずに更新を行うようにする
		SetPlayerParams(m_player);

		// SetPlayerParams has already rebuilt the arrays and rows from the reset data, and the
		// window stays open.
		return true;
	}
}
