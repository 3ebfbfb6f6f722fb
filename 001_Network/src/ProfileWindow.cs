/*
 * Shows a footballer's profile window, created from a prefab, and runs the actions it offers:
 * protecting the player, opening the edit and point-allocation windows, limit breaking, awakening,
 * and giving or removing skill items. A caller either passes a ready Player to the first Init, or
 * passes a target type and id to the second Init. The second Init builds a temporary GoalKeeper or
 * FieldPlayer and hands it to the first Init through setProfileWindow. The display mode derived
 * from Type decides which buttons appear, and setPlayerParams refreshes every viewer after each
 * change. Actions that alter the player set m_changed, so OnClickClose returns the player to the
 * callback instead of null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using PlayerAvatar;
using DataBase;
using System.Linq;

/// <summary>
/// Sits on the root of the ProfileWindowNew prefab, with the e-prefixed inspector fields pointing
/// at its child widgets. Many of them are null-checked before use, so a prefab may leave those
/// unassigned.
/// </summary>
public class ProfileWindow : MonoBehaviour
{
	/// <summary>
	/// Display mode read by the viewers and the button logic. In this class it is only set by
	/// looking up Type in CONVERT_LIST.
	/// </summary>
	public enum DispType{
		Invalid = -1,
		Default = 0,
		ClubHouse,
		SellScene,
		Friend,
		ChangeLimit,
		ParameterMask,
		Rental,
		Award,
	}
	
	/// <summary>
	/// Identifies the screen that opened the window. The integer value of each member from DEFAULT
	/// to POINT_ERASER is an index into CONVERT_LIST, so a new member needs an entry there in the
	/// same position.
	/// </summary>
	public enum Type {
		INVALID = -1,
		DEFAULT = 0,				// FormationStatus < FormationAllocateStatus〜FormationExchangeStatus
		ABROAD,						// FormationAbroadStatus
		TRADE,						// GuildPlayerList(自分の移籍市場)
		TRADE_OPPONENT,				// GuildPlayerList(相手の移籍市場 or GL)
		SELL,						// ItemSellScene
		CLUBHOUSE,					// ClubHouse
		FRIEND,						// FriendProfile
		OPPOSING_TEAM,				// VSCpuScene
		SCOUT_LIST,					// ScoutList
		SCOUT_RESULT,				// ScoutResult
		PRESENT_BOX,				// PresentBox
		RENTAL,						// RentalSelect
		AWARD,                      // AwardProfile
		MEDAL,                      // TotalResult_MedalDetailDialog
		POINT_ERASER,               // PointEraserScene
		ALL,						// 全部表示させたい場合の汎用enum
	}

	/// <summary>
	/// One-based skill slot numbers, as used in requests and in updateUseSkillballPlayer: 1 to 3
	/// are the normal skill slots, 4 the set-play slot and 5 the passive slot. A slot of 0 from the
	/// server is mapped to Setplay or Passive by the skill ball type.
	/// </summary>
	public enum SkillSlotIndex {
		Invalid = 0,
		Logic01 = 1,
		Logic02 = 2,
		Logic03 = 3,
		Setplay = 4,
		Passive = 5,
		Max = 6,
	}

	#region Structure

	/// <summary>
	/// Invoked when the window closes; the argument is the shown player when something changed and
	/// null otherwise.
	/// </summary>
	public delegate void PlayerCallback( Player player );
	#endregion

	
	#region Members

	/// <summary>
	/// Player currently shown; showAwakeDialog can replace it, and several handlers return early
	/// when it is null.
	/// </summary>
	private Player m_player;

	public ProfileHeader eHeader;
	public ProfileImageViewer eFaceViwer;
	public ProfileStatusViewer eStatus;
	public SkillViewer eSkill;
	public HeatMapViewer eHeatMap;
	public GameObject e_PlayerEditButton = null;
	public GameObject eAllocate = null;

	public Text eBaseFootballerName = null;
	public GameObject eProtectButton = null;
	public Button eAutoAllocButton = null;
	public GameObject eAutoAllocDisableMask = null;

	public PositionAdvice eAdvice;

    public ProfileSpilitButton eProfileSpilitButton;
    public Image eInvalidSpilitImage;
    /// <summary>
    /// 所持している footballer のデータ
    /// </summary>
    public OwnedFootballerData m_ownedPlayerData;
    /// <summary>
    /// Set once item stacks have been fetched from the server by the split or awake button; later
    /// presses of either button skip the request and open their dialog at once.
    /// </summary>
    private bool m_isUpdatedItemStack = false;
    /// <summary>
    /// Saved by the second Init so that the first Init, which setProfileWindow calls with a null
    /// user box, can still check the present reason.
    /// </summary>
    private UserBox m_uerBox = null;
    // サブ情報
    public GameObject eSubInfoSliceImageObj;
    public GameObject eSubInfoObj;
    public GameObject eSubInfoTextBg;
    public Text eSubInfoText;
    public GameObject eSubInfoCheckedTextBg;
    public Text eSubInfoCheckedText;

    /// <summary>
    /// Kept so that setProfileWindow can forward the sub info given to the second Init on to the
    /// first Init.
    /// </summary>
    private AwardIcon.SubInfo m_subInfo = null;

	/// <summary>
	/// These tag strings decide which component is read: the field player tag selects FieldPlayer,
	/// and every other tag is treated as a GoalKeeper in IsOwnedPlayer and IsHelper.
	/// </summary>
	private static readonly string GOAL_KEEPER_OBJECT_NAME = "Goal Keeper";
	private static readonly string FIELD_PLAYER_OBJECT_NAME = "Field Player";
	private static readonly int DEFAULT_UNIFORM_NUMBER = 1;
	/// <summary>
	/// Position id given to field players built by the second Init before Positioning is called on
	/// them.
	/// </summary>
	public static readonly int BENCH_POSISION_ID = 11;
	
	/// <summary>
	/// Resources path of the prefab loaded by InstantiateProfileWindow.
	/// </summary>
	private static readonly string ProfilePrefabName = "Common/Player/Window/ProfileWindowNew";
	private Type m_type;
	private DispType m_dispType;
	/// <summary>
	/// Lets RentalUpdate close the window without the cancel sound; it is cleared only around that
	/// one OnClickClose call.
	/// </summary>
	private bool m_close_se_call = true;
	/// <summary>
	/// Set by the protect, allocation, edit, split, awake and skill item actions; OnClickClose
	/// passes m_player to the callback only while this is true.
	/// </summary>
	private bool m_changed = false;
	/// <summary>
	/// Callback given to the first Init and invoked by OnClickClose.
	/// </summary>
	private PlayerCallback m_playerCallback = null;
	/// <summary>
	/// Callback given to the second Init. The wrapper built in setProfileWindow calls it after
	/// destroying the temporary avatar.
	/// </summary>
	private PlayerCallback m_playerSecoundCallback = null;
	/// <summary>
	/// When not null after the rental screen closes, RentalUpdate calls InitLink on it and clears
	/// it.
	/// </summary>
	private DragBase m_dragBackUp = null;
	/// <summary>
	/// Cameras and canvases switched off by setCameraAndCanvasActive with is_active false. Only
	/// these same objects are switched back on after the split effect.
	/// </summary>
	private List<Camera> m_activeCameras = new List<Camera>();
	private List<Canvas> m_activeCanvases = new List<Canvas>();
	/// <summary>
	/// Earlier depth of a dialog canvas's world camera while that camera is raised to 26 for the
	/// item and skill ball dialogs. NaN means nothing is saved and nothing will be restored.
	/// </summary>
	private float m_OldWorldCameraDepth = float.NaN;
	/// <summary>
	/// Maps Type to DispType by index. Init reads CONVERT_LIST[(int)m_type], so Type.SELL (4) gives
	/// SellScene and Type.OPPOSING_TEAM (7) gives ParameterMask. The 15 entries cover DEFAULT
	/// through POINT_ERASER; INVALID (-1) and ALL (15) fall outside the array.
	/// </summary>
	private static readonly DispType[] CONVERT_LIST = new DispType[]{
		DispType.Default,			// Type.DEFAULT
		DispType.Default,			// Type.ABROAD
		DispType.Default,			// Type.TRADE
		DispType.ChangeLimit,		// Type.TRADE_OPPONENT
		DispType.SellScene,			// Type.SELL
		DispType.ClubHouse,			// Type.CLUBHOUSE
		DispType.Friend,			// Type.FRIEND
		DispType.ParameterMask,		// Type.OPPOSING_TEAM
		DispType.Friend,			// Type.SCOUT_LIST
		DispType.Award,				// Type.SCOUT_RESULT
		DispType.Friend,			// Type.PRESENT_BOX
		DispType.Rental,			// Type.RENTAL
		DispType.Award,				// Type.AWARD
		DispType.ChangeLimit,       // Type.MEDAL
		DispType.Default,           // Type.POINT_ERASER
	};
    #endregion

	#region Global

    /// <summary>
    /// Loads the prefab from Resources, instantiates it and returns its ProfileWindow component.
    /// The caller must still call one of the Init overloads before the window shows anything.
    /// </summary>
    public static ProfileWindow InstantiateProfileWindow()
    {
        GameObject loPrefabInstance = (GameObject)Instantiate( Resources.Load( ProfilePrefabName ) );
        ProfileWindow loProfileWindow = loPrefabInstance.GetComponent< ProfileWindow >();
		return loProfileWindow;
    }

	/// <summary>
	/// Releases and destroys every ProfileWindow, then dismisses any open split dialog.
	/// Resources.FindObjectsOfTypeAll also returns inactive objects, so this includes windows
	/// hidden with SetActive(false) while a child window is open.
	/// </summary>
	public static void DeleteProfileWindow()
	{
		Object[] larrProfileWindowList = Resources.FindObjectsOfTypeAll(typeof(ProfileWindow)) as Object[];
		if( larrProfileWindowList != null){
			for(int i = 0;i < larrProfileWindowList.Length;i++){
				ProfileWindow loProfileWindow = larrProfileWindowList[i] as ProfileWindow;
				if(loProfileWindow != null){
					loProfileWindow.Release();
					Destroy( loProfileWindow.gameObject );
				}
			}
		}
		
		// Runs even when no window was found.
		SpilitDialog.Dismiss();
	}

	/// <summary>
	/// Releases and destroys a single window; obj must not be null.
	/// </summary>
	public static void DeleteProfileWindow(ProfileWindow obj)
	{
		obj.Release();
		Destroy(obj.gameObject);
	}

    void Awake()
	{
		SNSPostTriggerAnchor.AttachPostTrigger( gameObject );
    }

    /// <summary>
    /// Registers with BackButtonManager so the device back button reaches this window. OnClickClose
    /// and OnDestory remove the entry again.
    /// </summary>
    void Start()
    {
		BackButtonManager.Instance.AddList( gameObject, false );		
    }

	protected virtual void OnDestory()
	{
		BackButtonManager.Instance.DeleteList( gameObject );
		Release();
	}
	
	/// <summary>
	/// Drops the references to the player, viewers and callbacks. setPlayerParams dereferences the
	/// viewers, so after this the window cannot be refreshed; in this class it is only called
	/// together with destruction.
	/// </summary>
	public void Release()
	{
		m_player = null;
		
		eHeader = null;
		eFaceViwer = null;
		eStatus = null;
		eSkill = null;
		eHeatMap = null;
		e_PlayerEditButton = null;
		eAllocate = null;
		
		eAdvice = null;
		
		m_playerCallback = null;
		m_playerSecoundCallback = null;
        m_dragBackUp = null;
    }

	/// <summary>
	/// Polls the back button every frame and routes it to OnClickClose, so the back key acts like
	/// the close button.
	/// </summary>
	void Update()
	{
		BackButtonManager.Instance.BackButtonProc( gameObject, OnClickClose );
    }
    
    /// <summary>
	/// Init the specified _player, _callback, _type, _user_box, _is_protect_invisible, _sub_info and _ownedFootballer.
	/// </summary>
	/// <param name="_player">Player.</param>
	/// <param name="_callback">Callback.</param>
	/// <param name="_type">Type.</param>
	/// <param name="_user_box">User box.</param>
	/// <param name="_is_protect_invisible"></param>
	/// <param name="_sub_info">Sub info.</param>
    public void Init(Player _player, PlayerCallback _callback, Type _type = Type.DEFAULT, UserBox _user_box = null, bool _is_protect_invisible = false, AwardIcon.SubInfo _sub_info = null, OwnedFootballerData _ownedFootballer = null)
    {
		m_playerCallback = _callback;
		m_type = _type;
		m_dispType = CONVERT_LIST[(int)m_type];

        // An explicitly passed owned footballer takes priority. For OPPOSING_TEAM without one,
        // m_ownedPlayerData keeps whatever value it already held; in every other case it comes
        // from the player.
        if (null != _ownedFootballer)
        {
            m_ownedPlayerData = _ownedFootballer;
        }
        else if (Type.OPPOSING_TEAM != _type)
        {
            m_ownedPlayerData = _player.GetOwnedFootballer();
        }

        bool is_friend = ( m_type == Type.FRIEND );
		// With no owned data, the player is treated like a friend's player if a ClubInformation
		// exists and the type is not one of the two trade types, or if a TheGame object exists.
		// That makes the limit-break image come from the Player itself.
		if( m_ownedPlayerData == null )
		{
			ClubInformation club_information = GameObject.FindObjectOfType<ClubInformation>();
			if(null != club_information && Type.TRADE != m_type && Type.TRADE_OPPONENT != m_type){
				is_friend = true;
			}
			
			//ゲームのVS選手情報表示
			var game = GameObject.FindObjectOfType<TheGame>();
			if( game != null )
			{
				is_friend = true;
			}
		}
		
		// A null user box falls back to the one saved by the second Init, so the trade-reason
		// check below still works when setProfileWindow calls this overload.
		if(_user_box == null){
			_user_box = m_uerBox;
		}
		m_subInfo = _sub_info;
		setSubInfo(m_subInfo);
		
		// 覚醒ボタン
		if (null != eProfileSpilitButton) {
			// Own players that are not in trade show their stored limit break, and friend-like
			// players show Player.mLimitBreak. Any other player gets the split button hidden, and
			// ChangeTheButton then leaves it hidden because it only updates the button while it is
			// active.
			if ( m_ownedPlayerData != null && m_ownedPlayerData.IsTrade() == false) {
                eProfileSpilitButton.SetLimitBreakImage( m_ownedPlayerData.limit_break );
			} else if (true == is_friend) {
                eProfileSpilitButton.SetLimitBreakImage( _player.mLimitBreak );
			} else {
                eProfileSpilitButton.gameObject.SetActive( false );
            }
        }

        // The invalid overlay is shown when any of three conditions holds: the owned footballer is
        // in trade, the user box reason is a trade, or a friend-like player is in trade.
        if (null != eInvalidSpilitImage) {
            bool l_invalid_spilit = false;
            // 移籍中は無効
            if (null != m_ownedPlayerData && 0 != m_ownedPlayerData.is_trade) {
                l_invalid_spilit = true;
            }
            // UserBoxで移籍理由なら無効
            if (null != _user_box && UserBox.IsReasonTrade(_user_box.present_reason_id)) {
                l_invalid_spilit = true;
            }
            // Friendで移籍中なら無効
            if (true == is_friend && 0 != _player.mIsTrade) {
                l_invalid_spilit = true;
            }
            eInvalidSpilitImage.gameObject.SetActive(l_invalid_spilit);
        }

		// This call uses the allocate button's state as it stands now. ChangeTheButton calls
		// setupAwakeButton again, when eAllocate exists, after that state is final.
		setupAwakeButton();
        setPlayerParams(_player);

		if( eAdvice != null ) { 
			eAdvice.Init(_player);
		}

		if ( e_PlayerEditButton != null ) {
			// The edit button is locked while GameStateManager.mFormationEditIs2ndHalf is set. The
			// button object is expected to carry a LockButton component.
			e_PlayerEditButton.GetComponent< LockButton >().mLocked = GameStateManager.mFormationEditIs2ndHalf;
		}

		if( eProtectButton != null ){
			// Protect is offered only for owned footballers, and the caller can suppress it. Its
			// image follows other_protect, where any nonzero value counts as protected.
			if( m_ownedPlayerData == null || _is_protect_invisible ){
				eProtectButton.SetActive( false );
			}else{
				eProtectButton.SetActive( true );
				GameCommonManager.SetProtectButtonImage(
					eProtectButton,
					m_ownedPlayerData.other_protect != 0 ? true : false );
			}
		}
    }
    
	/// <summary>
	/// Shows a footballer from master data instead of the user's box. target_type decides whether
	/// target_value is a PC footballer id or a max footballer id; a max footballer id is resolved
	/// to its PC footballer id, and its level and abilities are used as well. When no master data
	/// is found, no player is built and setProfileWindow is never reached.
	/// </summary>
	public void Init(int target_type, int target_value, int cnt, PlayerCallback _callback, Type _type = Type.DEFAULT, bool disable_trade = false, UserBox user_box = null, AwardIcon.SubInfo sub_info = null)
	{
		m_playerSecoundCallback = _callback;
		m_type = _type;
		m_dispType = CONVERT_LIST[(int)m_type];
		m_uerBox = user_box;
		m_subInfo = sub_info;
		CommonFootballerData player_data = null;
		Player player = null;

		MaxFootballerData max_footballer = null;
		int pc_footballer_id = 0;
		// Target type ids are read from game constants at each comparison.
		if (target_type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue) {
			pc_footballer_id = target_value;
		} else if (target_type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue) {
			// マスターメンテされていない時のためにDL
			if (MaxFootballerDataManager.Count == 0) {
				MaxFootballerDataManager.Instance.Load();
			}
			max_footballer = MaxFootballerDataManager.Get(target_value);
			// An unknown max footballer id leaves pc_footballer_id at 0, so nothing below is
			// built.
			if (max_footballer != null) {
				pc_footballer_id = max_footballer.pc_footballer_id;
			}
		}

		if (target_type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue ||
			target_type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue) {
			
			if(pc_footballer_id != 0){
				//置換がかかっていそうなケースはIDを一旦差し替え
				pc_footballer_id = SubstituteFootballerDataManager.Substitute(pc_footballer_id);
				Sound.PlayDecideSE();

				player_data = PcFootballerDataManager.Get(pc_footballer_id);
				if(player_data != null){
		        // Goalkeepers and field players get different components. Both branches take the
		        // level from cnt unless a max footballer supplies its own level, and both start
		        // with zero EXP and zero allocatable points. Each recomputes parameters by level
		        // only when a user box or sub info was given.
		        if( player_data.IsGoalKeeper )
		        {
					GameObject segeObject = new GameObject( FIELD_PLAYER_OBJECT_NAME );
		            GoalKeeper gk = segeObject.AddComponent<GoalKeeper>();
		            if( gk != null )
		                {
							gk.SetParameter( player_data );
			            if (max_footballer != null){
							gk.AddAbility( max_footballer );
			            }
			            gk.mPositionID = (int)player_data.position_id;
		                    gk.tag = GOAL_KEEPER_OBJECT_NAME;
							gk.mMaxLevel = FootballerLevelDataManager.GetLevelMax(player_data.rarity_id);
			            if (max_footballer == null){
							// For example, with cnt 30 and no max footballer the keeper shows
							// level 30; with a max footballer its stored level is used instead.
							gk.mCurrentLevel = cnt;
			            }else{
							gk.mCurrentLevel = max_footballer.level;
			            }
			            gk.mCurrentEXP = 0;
							gk.mNeededEXP = FootballerLevelDataManager.Get(player_data.rarity_id,cnt).experience;
			            // ボーナスポイントは不明
			            gk.mAllocatablePt = 0;
	                        gk.m_PcFootballerID = pc_footballer_id;
	                        gk.mName = player_data.name;
	                        gk.mPlayingYear = player_data.playing_year;
							gk.mWeight = player_data.weight;
							gk.mNationalityID = player_data.nationality_id;
			            if (user_box != null || sub_info != null){
			            	gk.SetParameterByLevel(player_data, gk.mCurrentLevel, max_footballer, 0);
			            }
		                }
		            player = gk;
		        }
		        else
		        {
					GameObject segeObject = new GameObject( FIELD_PLAYER_OBJECT_NAME );
		            FieldPlayer fp = segeObject.AddComponent<FieldPlayer>();

		            if( fp != null )
		            {
							fp.mPositionID = (int)player_data.position_id;
							fp.mMaxLevel = FootballerLevelDataManager.GetLevelMax(player_data.rarity_id);
			            if (max_footballer == null){
							fp.mCurrentLevel = cnt;
			            }else{
							fp.mCurrentLevel = max_footballer.level;
			            }
							fp.mCurrentEXP = 0;
							fp.mNeededEXP = FootballerLevelDataManager.Get(player_data.rarity_id,cnt).experience;
							// ボーナスポイントは不明
							fp.mAllocatablePt = 0;
							fp.m_PcFootballerID = pc_footballer_id;
							fp.mName = player_data.name;
							fp.mPlayingYear = player_data.playing_year;
							fp.mWeight= player_data.weight;
							fp.mNationalityID = player_data.nationality_id;
							// The four master skill ids fill mSkillIdByName in slot order: the
							// three normal skills, then the set-play skill.
							int[] skillArray = new int[]{player_data.skill_id1, player_data.skill_id2, player_data.skill_id3, player_data.setplay_skill_id};
							for (int i = 0; i < skillArray.Length; i++){
								fp.mSkillIdByName[i] = skillArray[i];
							}
							// The master parameters are set first, and max footballer abilities
							// are applied after them.
							fp.SetParameter( player_data );
			            if (max_footballer != null){
							fp.AddAbility( max_footballer );
			            }
			            
			            // The field player is placed on the bench position here. setPlayerParams
			            // later calls Positioning again with this mPositionID.
			            fp.mPositionID = BENCH_POSISION_ID;
			            fp.Positioning(BENCH_POSISION_ID);

						fp.tag = FIELD_PLAYER_OBJECT_NAME;

			            
			            if (user_box != null || sub_info != null){
			            	fp.SetParameterByLevel(player_data, fp.mCurrentLevel, max_footballer, 0);
			            }
		            }
		            player = fp;
		        }
		        }
			}
		}
		
		// disable_trade clears mCanTrade on the built player before it is shown.
		if (player != null && disable_trade){
			player.mCanTrade = 0;
		}

		if (target_type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue ||
			target_type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue) {
				// The window is filled only when both the master data and the built player exist.
				if (player_data != null && player != null) {
					setProfileWindow(player_data, player);
				}
		}
	}

	private void setProfileWindow(CommonFootballerData player_data, Player player)
	{
		// Gives the temporary player an avatar and shows it through the first Init. The avatar's
		// look comes from the master data plus a uniform chosen by position, and every listed
		// position gets DEFAULT_UNIFORM_NUMBER. The AvatarController is added to the player's own
		// GameObject, so destroying avatar.gameObject in the close callback also removes the
		// temporary player.
		if (player_data == null || player == null) {
			return;
		}
		AvatarController avatar = null;
		AvatarInfomation infomation = new AvatarInfomation();
		infomation.SetInfomation(player_data.GetPersonAvatarInfomation());
		
		UniformAvatarInfomation uniform = new UniformAvatarInfomation();
		infomation.SetInfomation(uniform, player_data.position_id);
		
		switch (player_data.position_id) {
		case A.FootballerPosition.FW:
		case A.FootballerPosition.MF:
		case A.FootballerPosition.DF:
			infomation.uniformNumber = DEFAULT_UNIFORM_NUMBER;
			break;
		case A.FootballerPosition.GK:
			infomation.uniformNumber = DEFAULT_UNIFORM_NUMBER;
			break;
		}
		
		avatar = player.gameObject.AddComponent<AvatarController>();
		if( avatar != null )
		{
			avatar.mInfomation.CopyFrom( infomation );
			avatar.Generate( false, AvatarController.AccessFlag.Normal );
			avatar.PlayAnimation( AnimationId.F_StandB );
			avatar.gameObject.name = player_data.name;
		}
		
		gameObject.SetActive(true);
		// avatar is set to null after Destroy, so a repeated close only forwards the player to
		// m_playerSecoundCallback and does not destroy again.
		this.Init(player, new PlayerCallback((Player _player) => { 
			if (avatar!= null) {
				Destroy(avatar.gameObject);
				avatar = null;
			}
			if (m_playerSecoundCallback != null) {
				m_playerSecoundCallback(_player);
			}
		}), m_type, null, false, m_subInfo);
	}

	private void setPlayerParams(Player _player)
	{
		// In ParameterMask mode, opened from OPPOSING_TEAM, parameters are read in masked form and
		// field players are not repositioned. In every other mode a field player is positioned at
		// its mPositionID before its parameters are read.
		m_player = _player;
		bool raidar = m_dispType == DispType.ParameterMask ? true : false;
		
		if (!raidar && m_player.tag == FIELD_PLAYER_OBJECT_NAME) {
			
			var field_player = m_player.GetComponent<FieldPlayer>();
			field_player.Positioning(field_player.mPositionID);
		}
		
		PlayerParameter.GetPlayerParameters(m_player, raidar);
		
		eFaceViwer.SetPlayerParams(m_player, m_dispType);
		eHeader.SetPlayerParams(m_player, m_dispType);
		eStatus.SetPlayerParams(m_player, m_dispType);
		eSkill.SetPlayerParams( m_player );
		eHeatMap.SetPlayer( m_player );
		
		ChangeTheButton();
		
		// The auto-allocation button can be pressed only while allocatable points remain; with 0
		// points the disable mask covers it. Both auto-allocation widgets are used here without
		// null checks.
		setActiveAutoAllocButton( _player.mAllocatablePt > 0 );
    }
    
    private void ChangeTheButton()
    {
		// Allocation is shown only in Default and ClubHouse modes and is then hidden again for
		// players that are not on this team or are in trade. The auto-allocation button, and the
		// split button if it is already visible, follow the allocate button. The awake button is
		// re-evaluated last, because it depends on eAllocate being active.
		if( m_player == null ) return;
		
        //自分のプレイヤー関連以外では、選手編集ボタンは非表示にする
		if(e_PlayerEditButton != null && m_dispType != DispType.Default && m_dispType != DispType.ClubHouse){
            e_PlayerEditButton.SetActive(false);
        }

		changeDisplayUseSkillBallButton();
		
		if( eAllocate != null ){
	        switch (m_dispType)
	        {
	            case DispType.Default:
	            case DispType.ClubHouse:
	            	eAllocate.SetActive(true);
					break;
				case DispType.SellScene:
				case DispType.Friend:
				case DispType.ChangeLimit:
				case DispType.ParameterMask:
				case DispType.Rental:
	            case DispType.Award:
				default:
					eAllocate.SetActive(false);
					break;
	        }
			
			if( m_player == null || IsOwnedPlayer(m_player.gameObject) == false ){
				eAllocate.SetActive(false);
			}

			if( m_ownedPlayerData != null && m_ownedPlayerData.IsTrade() == true ){ 
				eAllocate.SetActive(false);
			}
			if( eAutoAllocButton != null ){
				eAutoAllocButton.gameObject.SetActive( eAllocate.activeSelf );
			}
	        if (eProfileSpilitButton != null && eProfileSpilitButton.gameObject.activeSelf)
	        {
	            eProfileSpilitButton.SetActive(eAllocate.activeSelf);
	        }

			setupAwakeButton();
		}
		
		if( eBaseFootballerName != null ){
			// The original-name label is filled only when the edit and allocate buttons are both
			// hidden and the header name differs from the MSG_COMMON_T_PLAYERNAME format of mName
			// and mPlayingYear. In every other case the label is emptied.
			bool bBaseFootballerTextClear = true;
			// 選手編集ボタンと割り振りボタンが非表示で、
			if( e_PlayerEditButton != null && eAllocate != null && !e_PlayerEditButton.activeSelf && !eAllocate.activeSelf )
			{
				// 選手名補正ありの時
				string strName = TextDataManager.Change( "MSG_COMMON_T_PLAYERNAME");
				strName = string.Format( strName, m_player.mName, m_player.mPlayingYear );
				
				if( eHeader.eNameText.text != strName ){
				eBaseFootballerName.text = TextDataManager.Change( "MSG_PLAYEREDIT_T_PLAYERNAME_ORIGINAL" );
				eBaseFootballerName.text = string.Format( eBaseFootballerName.text, m_player.mName, m_player.mPlayingYear );
					bBaseFootballerTextClear = false;
				}
			}
			
			// テキストを明示的に空にしても問題なければ、空にする。
			if( bBaseFootballerTextClear ){
				eBaseFootballerName.text = string.Empty;
			}
		}

		// The position advice is visible only in Default and Award modes.
		if(null != eAdvice){
			switch(m_dispType){
				case DispType.Default:
				case DispType.Award:
	            	eAdvice.gameObject.SetActive(true);
					break;
				default:
	            	eAdvice.gameObject.SetActive(false);
					break;
			}
		}
    }

	private bool IsOwnedPlayer(GameObject player)
	{
		// Decides ownership by team membership, not by user id. The tag selects the FieldPlayer or
		// GoalKeeper component, and helpers or members of TeamManager's opposing team count as not
		// owned. For example, a non-helper field player whose mHisTeam is not the opposing team
		// gives true. The object needs the component matching its tag, and TeamManager.mInstance
		// must exist.
		bool is_owned = false;
		TeamManager manager = TeamManager.mInstance;
		
		if( player.tag == FIELD_PLAYER_OBJECT_NAME ){
			FieldPlayer field_player = player.GetComponent<FieldPlayer>();

			// 助っ人と敵はオーナーが自分でも自分のチームではない
			if (field_player.IsHelper) {
				is_owned = false;
			} else if (field_player.mHisTeam == manager.mOpposingTeam) {
				is_owned = false;
			} else {
				is_owned = true;
			}
		}else{
			GoalKeeper goal_keeper = player.GetComponent<GoalKeeper>();

			// 助っ人と敵はオーナーが自分でも自分のチームではない
			if (goal_keeper.IsHelper) {
				is_owned = false;
			} else if (goal_keeper.mHisTeam == manager.mOpposingTeam) {
				is_owned = false;
			} else {
				is_owned = true;
			}
		}

		return is_owned;
	}
	
	private bool IsHelper(GameObject player)
	{
		// Returns true when the component chosen by the tag reports IsHelper; the local is_owned
		// holds that helper flag.
		bool is_owned = false;
		
		if( player.tag == FIELD_PLAYER_OBJECT_NAME ){
			
			FieldPlayer field_player = player.GetComponent<FieldPlayer>();
			if (field_player.IsHelper) {
				is_owned = true;
			}
		} else {
			GoalKeeper goal_keeper = player.GetComponent<GoalKeeper>();
			if (goal_keeper.IsHelper) {
				is_owned = true;
			}
		}
		
		return is_owned;
	}

	/// <summary>
	/// Scenes where the rental screen is opened without creating a team.
	/// </summary>
	static SceneChanger.SceneName[] NO_CREATE_TEAM_IN_RENTAL = {
		SceneChanger.SceneName.FORMATION,
		SceneChanger.SceneName.STOCKYARD,
		SceneChanger.SceneName.PLAYER_SELL_LIST,
		SceneChanger.SceneName.PLAYER_LIST
	};
	
	private bool IsCreateTeamForRental()
	{
		// Returns false when the current scene is listed in NO_CREATE_TEAM_IN_RENTAL and true
		// otherwise. RentalUpdate passes the result to the rental scene's Init.
		SceneChanger.SceneName scene_id = SceneChanger.Instance.GetNowScene();

		foreach (var item in NO_CREATE_TEAM_IN_RENTAL) {
			if (item == scene_id) {
				return false;
			}
		}

		return true;
	}

	public void OnClickClose()
	{
		// Plays the cancel sound unless RentalUpdate suppressed it, unregisters from the back
		// button manager, and reports to the callback. Nothing here hides or destroys the window.
		if (m_close_se_call == true) {
			Sound.PlayCancelSE();
		}
		BackButtonManager.Instance.DeleteList( gameObject );
		
		if( m_playerCallback != null ){
			m_playerCallback.Invoke(m_changed? m_player: null);
		}

	}

	public void OnClickPlayerEditButton()
	{
		// The profile is hidden while the edit window is open. The edit window gets this instance,
		// and EndPlayerEdit is the method that refreshes the header afterwards.
		Sound.PlayDecideSE();
		PlayerEditWindow playerEditWindow = PlayerEditWindow.InstantiatePlayerEditWindow();
        if(playerEditWindow != null){
			playerEditWindow.Init(m_player, this);
        }
		
		gameObject.SetActive(false);
	}

	public void OnClickProtectButton()
	{
		// Toggles the protect flag on the server. A footballer listed for trade (other_trade
		// nonzero) cannot be protected and gets a message instead.
		if( m_ownedPlayerData == null ){
			return;
		}

		Sound.PlayDecideSE();
		if( m_ownedPlayerData.other_trade != 0 ){
			DialogManager.GetInstance().CallAppliDialogBase(
				TextDataManager.Change( "MSG_PLAYERSTATUS_D_CANNOT_PROTECT_ON_TRADE" ),
				BaseDialog.ButtonType.Ok,
				null );
		}else{
			// Asks for the opposite of the current state: other_protect 0 sends 1, and any other
			// value sends 0. The local data, the button image and m_changed change only once the
			// response reports OK.
			int requestOtherProtect = ( m_ownedPlayerData.other_protect == 0 ) ? 1 : 0;
			new Network.MessageSaveUserFootballer(
				( Message ) =>
				{
					if( Message == null )
					{
						return false;
					}
					
					var messageReceived = ( Network.MessageSaveUserFootballer )Message;
					
					if( messageReceived.isOK == true )
					{
						m_ownedPlayerData.other_protect = requestOtherProtect;
						GameCommonManager.SetProtectButtonImage(
							eProtectButton,
							requestOtherProtect != 0 ? true : false );
						m_changed = true;
					}

					return	messageReceived.isOK;
				},
				m_player.m_OwnedFootballerID,
				null, null, requestOtherProtect ).Send();
			
		}
	}


	private IEnumerator RentalUpdate()
	{
		// Coroutine that opens the rental helper scene over this window. It waits for the scene to
		// load, then makes the window invisible and click-through through its CanvasGroup, which
		// must exist on the same object.
		RentalPlayer.SceneLoad();
		while (!RentalPlayer.IsLoaded())
		{
			yield return false;
		}

		var group = gameObject.GetComponent<CanvasGroup>();
		group.alpha = 0.0f;
		group.blocksRaycasts = false;
		RentalPlayer.SceneSetActive(true);
		bool is_create_team = IsCreateTeamForRental();
		RentalPlayer.GetScene().Init(RentalPlayer.WINDOW.HELPER, is_create_team);

        // Waits until the rental scene is no longer active, then closes silently by clearing
        // m_close_se_call around OnClickClose, which also delivers the callback.
        while (RentalPlayer.IsActive())
        {
			yield return false;
		}
		
		if( m_dragBackUp != null ){
			m_dragBackUp.InitLink();
			m_dragBackUp = null;
		}
		
		m_close_se_call = false;
		OnClickClose();
		m_close_se_call = true;
    }

    public static ItemData GetSpilitItemData(CommonFootballerData pc_data)
    {
        // Finds the item consumed by a limit break: rarity and specialty select a
        // LimitBreakItemData, whose item id is then looked up in the item master. Returns null
        // when pc_data is null or either lookup fails, and callers then do nothing.
        if (null == pc_data)
        {
            return null;
        }

        LimitBreakItemData limit_break_item_data = LimitBreakItemDataManager.GetItem(pc_data.rarity_id, pc_data.other_pc_footballers_specialty_id);
        if (null == limit_break_item_data)
        {
            return null;
        }

        ItemData item_data = ItemDataManager.Get(limit_break_item_data.limit_break_item_id);
        if (null == item_data)
        {
            return null;
        }

        return item_data;
    }

    public void OnClickSpilitButton()
    {
        // Works only for an owned player whose owned, common and PC data are all present.
        if (m_player == null || false == IsOwnedPlayer(m_player.gameObject))
        {
            return;
        }

        if (null == m_ownedPlayerData || null == m_ownedPlayerData.commonData || null == m_ownedPlayerData.pcData)
        {
            return;
        }

        ItemData item_data = GetSpilitItemData(m_ownedPlayerData.commonData);
        if (null == item_data)
        {
            return;
        }

        Sound.PlayDecideSE();

        // The first press fetches item stacks from the server, merges them into
        // GameStateManager.mItemStack and sets m_isUpdatedItemStack, and opens the dialog only on
        // an OK response. Later presses reuse the cached stacks.
        if (m_isUpdatedItemStack)
        {
            showSpilitDialog(item_data);
        }
        else
        {
            new Network.MessageGetUserItemStacks(
                msg =>
                {
                    if (null == msg)
                    {
                        return false;
                    }
                    Network.MessageGetUserItemStacks messageUpdateUserItemStacks = (Network.MessageGetUserItemStacks)msg;
                    if (messageUpdateUserItemStacks.isOK)
                    {
                        // ToDictionary keyed by item_id throws if the response lists the same item
                        // id twice.
                        Dictionary<int, ItemStack> newItemStack = messageUpdateUserItemStacks.mItems.ToDictionary(dto => dto.item_id, dto => dto);
                        GameStateManager.mItemStack.UpdateData(newItemStack, messageUpdateUserItemStacks.Category);
                        m_isUpdatedItemStack = true;
                        showSpilitDialog(item_data);
                    }
                    return messageUpdateUserItemStacks.isOK;
                }, 30).Send();
        }
    }

    private void showSpilitDialog(ItemData item_data)
    {
        // On a successful limit break the dialog returns the new owned data and its own camera.
        // The old data is kept for the result message, while the new data replaces
        // m_ownedPlayerData and is applied to the player.
        SpilitDialog.Show(m_ownedPlayerData, item_data, new System.Action<OwnedFootballerData,Camera>
        (
            (OwnedFootballerData new_player_data, Camera spilit_dialog_camera) =>
            {
                var old_player_data = m_ownedPlayerData;
                m_ownedPlayerData = new_player_data;

                eProfileSpilitButton.SetLimitBreakImage(m_ownedPlayerData.limit_break);

                m_player.SetParameter(m_ownedPlayerData);

                // ApplyPassiveSkill works on the whole team, so it runs after this player's
                // parameters are set and before the team totals are recalculated.
                TheGame theGame = FindObjectOfType<TheGame>();
                TeamManager.mInstance.ApplyPassiveSkill(theGame, m_player.mHisTeam);
                FieldPlayer field_player = m_player as FieldPlayer;
                if (null != field_player)
                {
                    field_player.Positioning();
                }

                if (null != m_player.mHisTeam)
                {
                    m_player.mHisTeam.UpdateTheTotal();
                }

                setPlayerParams(m_player);

                // The effect plays with every other camera and canvas off. The result dialog then
                // shows old and new EXP and level with their caps, and m_changed is set only when
                // that dialog is closed.
                startSpilitEffect(item_data, spilit_dialog_camera,
                () =>
                {
                    string l_result_message = string.Format(TextDataManager.Change("MSG_SPILIT_LIMITBREAK_T_RESULT"),
                    old_player_data.experience, new_player_data.experience
                    , old_player_data.level, old_player_data.LimitedLevelMax
                    , new_player_data.level, new_player_data.LimitedLevelMax);
                    DialogManager.mInstance.CallAppliDialogBase(l_result_message, BaseDialog.ButtonType.Ok
                    , (dialog, result) =>
                    {
                        m_changed = true;
                        setupAwakeButton();
                    });
                }
                );
            }
        ));
    }

    void startSpilitEffect(ItemData item_data, Camera ignore_camera, System.Action end_callback)
    {
        // All other cameras and canvases are turned off before the effect is instantiated, so the
        // effect's own objects, created afterwards, are not in the saved lists and stay on. When
        // the effect ends, the saved objects come back on before end_callback runs.
        setCameraAndCanvasActive(ignore_camera, false);
        GameObject SE_prefab = Resources.Load(SPILIT_EFFECT_RESOURCES_PATH) as GameObject;
        GameObject effect = Instantiate(SE_prefab);
        var se = effect.GetComponent<SpilitEffect>();
        se.StartEffect(m_ownedPlayerData.pcData, item_data, () => {
            setCameraAndCanvasActive(null, true);
            if (null != end_callback)
            {
                end_callback();
            }
        });
    }

    void setCameraAndCanvasActive(Camera ignore_camera, bool is_active)
    {
        // With is_active false, records and disables every camera except ignore_camera, and every
        // canvas, that is currently enabled and active. With is_active true, re-enables exactly
        // the recorded objects and clears the lists, skipping any destroyed in between. Each
        // disabling call has to be followed by an enabling one, since a new sweep clears the lists
        // first.
        if (false == is_active)
        {
            m_activeCameras.Clear();
            var cameras = FindObjectsOfType<Camera>();
            if (null != cameras)
            {
                foreach (Camera camera in cameras)
                {
                    if (null == camera || camera == ignore_camera)
                    {
                        continue;
                    }
                    if (camera.gameObject.activeInHierarchy && camera.gameObject.activeSelf && camera.enabled)
                    {
                        camera.enabled = false;
                        m_activeCameras.Add(camera);
                    }
                }
            }

            m_activeCanvases.Clear();
            var canvases = FindObjectsOfType<Canvas>();
            if (null != canvases)
            {
                foreach (Canvas canvas in canvases)
                {
                    if (null == canvas)
                    {
                        continue;
                    }
                    if (canvas.gameObject.activeInHierarchy && canvas.gameObject.activeSelf && canvas.enabled)
                    {
                        canvas.enabled = false;
                        m_activeCanvases.Add(canvas);
                    }
                }
            }
        }
        else
        {
            foreach (Camera camera in m_activeCameras)
            {
                if (null != camera) camera.enabled = true;
            }
            m_activeCameras.Clear();
            foreach (Canvas canvas in m_activeCanvases)
            {
                if (null != canvas) canvas.enabled = true;
            }
            m_activeCanvases.Clear();
        }
    }

    //使用用意可能PT の選手を編集する
    public void OnClickAllocatableButton()
	{
		// Opens the allocation window for manual editing of the points.
		allocatableButtonClicked(false);
	}
    // 自身の castable_pt による自動振り分け
    public void OnClickAutoAllocatableButton()
	{
		// Opens the allocation window with automatic allocation requested.
		allocatableButtonClicked(true);
	}

	void allocatableButtonClicked(bool is_auto_allocation)
	{
		// Acts only on a player owned by this team, and hides the profile while the allocation
		// window is open. A null result only shows the profile again. A non-null result refreshes
		// the viewers from m_player and marks the window changed.
		if( m_player != null && IsOwnedPlayer(m_player.gameObject) )
		{
			Sound.PlayDecideSE();
			AllocateWindow window = AllocateWindow.InstantiateAllocateWindow();
			if(window){
				gameObject.SetActive(false);
				window.Init( m_player , 
					( Player _player ) =>
					{ 
						if( _player == null ) 
						{
							gameObject.SetActive(true); 
						}
						else
						{
							setPlayerParams( m_player );
							m_changed = true;
						}
					},
					is_auto_allocation );
			}
		}
	}

    // 割り振りボタンの有効状態を更新する
    void setActiveAutoAllocButton(bool is_active)
    {
        // Requires both eAutoAllocButton and eAutoAllocDisableMask to be assigned.
        eAutoAllocButton.interactable = is_active;
        eAutoAllocDisableMask.SetActive(!is_active);
    }

    void setSubInfo(AwardIcon.SubInfo sub_info)
    {
        // With no sub info, both sub-info objects are hidden. Otherwise they are shown, and the
        // text goes into one of two backgrounds: the checked one for SubInfoType.CHECKED and the
        // plain one for every other type. Each SetActive is guarded by the current state, so
        // objects already in the right state are left untouched.
        if (null == sub_info)
        {
            if (null != eSubInfoSliceImageObj && eSubInfoSliceImageObj.activeSelf)
            {
                eSubInfoSliceImageObj.SetActive(false);
            }

            if (null != eSubInfoObj && eSubInfoObj.activeSelf)
            {
                eSubInfoObj.SetActive(false);
            }
        }
        else
        {
            switch (sub_info.m_Type)
            {
                case AwardIcon.SubInfoType.CHECKED:
                    if (null != eSubInfoTextBg && eSubInfoTextBg.activeSelf)
                    {
                        eSubInfoTextBg.SetActive(false);
                    }

                    if (null != eSubInfoCheckedTextBg && false == eSubInfoCheckedTextBg.activeSelf)
                    {
                        eSubInfoCheckedTextBg.SetActive(true);
                    }

                    if (null != eSubInfoCheckedText)
                    {
                        eSubInfoCheckedText.text = sub_info.m_InfoText;
                    }
                    break;
                default:
                    if (null != eSubInfoTextBg && false == eSubInfoTextBg.activeSelf)
                    {
                        eSubInfoTextBg.SetActive(true);
                    }

                    if (null != eSubInfoCheckedTextBg && eSubInfoCheckedTextBg.activeSelf)
                    {
                        eSubInfoCheckedTextBg.SetActive(false);
                    }

                    if (null != eSubInfoText)
                    {
                        eSubInfoText.text = sub_info.m_InfoText;
                    }
                    break;
            }

            if (null != eSubInfoSliceImageObj && false == eSubInfoSliceImageObj.activeSelf)
            {
                eSubInfoSliceImageObj.SetActive(true);
            }

            if (null != eSubInfoObj && false == eSubInfoObj.activeSelf)
            {
                eSubInfoObj.SetActive(true);
            }
        }
    }

    public void EndPlayerEdit()
	{
		// Refreshes only the header (name and uniform number), not the other viewers, then marks
		// the window changed.
		if(eHeader != null ){
			eHeader.SetPlayerParams( m_player );
			eHeader.SetUniformNumber( m_player );
		}
		m_changed = true;
	}

	#endregion

    #region SkillItem

    /// <summary>
    /// Resources path of the split effect prefab loaded by startSpilitEffect.
    /// </summary>
    const string SPILIT_EFFECT_RESOURCES_PATH = "Common/Player/Window/SpilitEffect";

    /// <summary>
    /// Shown, hidden and locked by setupAwakeButton.
    /// </summary>
    public LockButton eAwakeButton = null;
	
	/// <summary> 戦術スキルボタン </summary>
	[SerializeField]
	private Button eUseSkillBallButton = null;
	[SerializeField]
	private Text eUseSkillBallButtonText = null;

    /// <summary> 通常スキル </summary>
    public int SkillBallTypeNormal
    {
        // Each of these properties reads its game constant on every access instead of caching it.
        get { return GameConstantDataManager.Get("SKILL_BALL_TYPE_NORMAL").intValue; }
    }
    /// <summary> セットプレイスキル </summary>
    public int SkillBallTypeSetplay
    {
        // The set-play and passive types are compared with the server's skill ball type in
        // onUsedSkillSpoitMessage to choose slot 4 or 5.
        get { return GameConstantDataManager.Get("SKILL_BALL_TYPE_SETPLAY").intValue; }
    }
    /// <summary> パッシブスキル </summary>
    public int SkillBallTypePassive
    {
        get { return GameConstantDataManager.Get("SKILL_BALL_TYPE_PASSIVE").intValue; }
    }

	/// <summary>
	/// スキルボタンを表示するかどうかを制御
	/// </summary>
	private void changeDisplayUseSkillBallButton()
    {
		// The skill button is hidden during a match (a TheGame exists) and inside item scenes (an
		// ItemBaseScene exists). Otherwise it is shown only in Default and ClubHouse modes, and
		// hidden again while the footballer is in trade. The item check that follows can still
		// hide a button that is shown.
		if (null != eUseSkillBallButton)
        {
			TheGame game = FindObjectOfType(typeof(TheGame)) as TheGame;
			if (null != game){
				offDisplayUseSkillBallButton();
				return;
			}
			
			ItemBaseScene item_base_scene = FindObjectOfType(typeof(ItemBaseScene)) as ItemBaseScene;
			if (null != item_base_scene){
				offDisplayUseSkillBallButton();
				return;
			}
			
			switch(m_dispType){
				case DispType.Default:
				case DispType.ClubHouse:
					onDisplayUseSkillBallButton();
					break;
				default:
					offDisplayUseSkillBallButton();
					break;
			}
            changeSkillBallButtonFromTrade(); // トレード中は戦術スキル付与を許可しない
        }
        // アイテム付与かつ所持アイテム有りまで制御する追加の制御
        onChangeDisplayUseSkillBallButtonToSkillItems();
    }

    /// <summary>
    /// スキルボタンを表示するかどうかを所持アイテムの有無に切り替える追加の制御
    /// </summary>
    private void onChangeDisplayUseSkillBallButtonToSkillItems()
    {
        // Keeps the button only when at least one usable item exists. Spoits with a positive count
        // qualify only if the footballer already has a skill ball item in one of its five slots,
        // and this is checked only when the player and owned data exist. Skill balls qualify when
        // checkedUseableSkillBallItem accepts them.
        if (null != eUseSkillBallButton && eUseSkillBallButton.gameObject.activeSelf)
        {
            List<ItemStack> haveItemStacks = new List<ItemStack>();

            // 精神スキル
            var spoits = GameStateManager.GetHaveCategoryItemStack(ItemCategoryId.SKILL_SPOIT);
            if (null != spoits)
            {
                // 所持数のチェック
                foreach (ItemStack spoit in spoits)
                {
                    if (0 < spoit.cnt)
                    {
                        haveItemStacks.Add(spoit);
                    }
                }
                
                // 精神コーチは何でも付与可能なので、スキル所持のチェックしておく
                if (0 < haveItemStacks.Count && null != m_player && null != m_ownedPlayerData)
                {
                    bool anySkill = false;
                    // For example, item ids {0,0,0,0,0} leave anySkill false and drop every spoit,
                    // while any nonzero id keeps them.
                    int[] ska = new int[]{
                        m_ownedPlayerData.skill_ball_item_id1,
                        m_ownedPlayerData.skill_ball_item_id2,
                        m_ownedPlayerData.skill_ball_item_id3,
                        m_ownedPlayerData.setplay_skill_ball_item_id,
                        m_ownedPlayerData.passive_skill_ball_item_id,
                    };
                    foreach (int checkAnySkill in ska)
                    {
                        if (0 != checkAnySkill)
                        {
                            anySkill = true;
                            break;
                        }
                    }
                    if (!anySkill)
                    {
                        // １つもスキル持ってないなら表示しない
                        haveItemStacks.Clear();
                    }
                }
            }
            
            // 戦術スキル
            var haveSkillBalls = GameStateManager.GetHaveCategoryItemStack(ItemCategoryId.SKILL_BALL);
            if (null != haveSkillBalls)
            {
                foreach (ItemStack skillBall in haveSkillBalls)
                {
                    if(checkedUseableSkillBallItem(skillBall))
                    {
                        haveItemStacks.Add(skillBall);
                    }
                }
            }

            if (haveItemStacks.Count <= 0)
            {
                // With no usable item the button is hidden; otherwise it is shown and made
                // interactable again.
                offDisplayUseSkillBallButton();
            }
            else
            {
                onDisplayUseSkillBallButton();
            }
        }
    }

    /// <summary>
    /// プレイヤーの所持者でない場合、スキルボタンを押すことが出来ないようにする対応
    /// </summary>
    private void changeSkillBallButtonFromPlayerUserID()
    {
        // Hides the skill button when no player is set, or when the player's UserID is not the
        // current user and the owned data is missing or belongs to another user.
        // eUseSkillBallButton must be assigned.
        if (eUseSkillBallButton.gameObject.activeSelf)
        {
            // プレイヤー情報なし
            if (null == m_player)
            {
                offDisplayUseSkillBallButton();
				return;
            }

            // Player として
            if (m_player.UserID != GameStateManager.CurrentUserId)
            {
                // プレイヤーデータなし
                if (null == m_ownedPlayerData || m_ownedPlayerData.user_id != GameStateManager.CurrentUserId)
                {
                    offDisplayUseSkillBallButton();
                }
            }
        }
    }

    /// <summary> トレード中は戦術スキルを付与できない </summary>
    protected void changeSkillBallButtonFromTrade()
    {
        if (eUseSkillBallButton.gameObject.activeSelf)
        {
            // changeDisplayUseSkillBallButton checks eUseSkillBallButton for null before calling
            // this.
            if (m_ownedPlayerData != null && m_ownedPlayerData.IsTrade())
            {
                offDisplayUseSkillBallButton();
                return;
            }
        }
    }

    /// <summary>
    /// スキルボタンの表示の有効化
    /// </summary>
    private void onDisplayUseSkillBallButton()
    {
        if (null != eUseSkillBallButton)
        {
            // Showing the button also restores it to interactable with white colours.
            eUseSkillBallButton.gameObject.SetActive(true);
            activeUseSkillBallButton();
        }
    }

    /// <summary>
    /// スキルボタンの表示の無効化
    /// </summary>
    private void offDisplayUseSkillBallButton()
    {
        if (null != eUseSkillBallButton)
        {
            eUseSkillBallButton.gameObject.SetActive(false);
        }
    }
    /// <summary>スキルボタンの有効の有効化</summary>
    private void activeUseSkillBallButton()
    {
        if (null != eUseSkillBallButton)
        {
            eUseSkillBallButton.interactable = true;
            if (null != eUseSkillBallButton.targetGraphic)
            {
                eUseSkillBallButton.targetGraphic.color = Color.white;
            }
            eUseSkillBallButtonText.color = Color.white;
        }
    }

    /// <summary> スキルボタンの有効の無効化 </summary>
    private void DisactiveUseSkillBallButton()
    {
        if (null != eUseSkillBallButton)
        {
            // Greys the button and its text and blocks clicks while leaving it visible.
            // eUseSkillBallButtonText must be assigned.
            eUseSkillBallButton.interactable = false;
            if (null != eUseSkillBallButton.targetGraphic)
            {
                eUseSkillBallButton.targetGraphic.color = Color.gray;
            }
            eUseSkillBallButtonText.color = Color.gray;
        }
    }

    /// <summary>スキルボタンのクリック処理</summary>
    public void OnClickUseSkillBallButton()
    {
        Sound.PlayDecideSE();
        // The profile is hidden while the selection window is open. Closing that window shows the
        // profile again, and picking an item goes to onSelectSkillBall.
        this.gameObject.SetActive(false);
        var window = SelectSkillBallWindow.Create();

        // Setup Event Handler
        window.OnCloseEvent += new SelectSkillBallWindow.OnCloseHandler((w) => { this.gameObject.SetActive(true); });
        window.OnSelectEvent += new SelectSkillBallWindow.OnSelectHandler(onSelectSkillBall);

        // ウィンドウを開く
        window.Open();

        // アイテムデータの取得
        var callback = new ItemManager.Callback((success) =>
        {
            appendSkillBallItems(window);
        });
        // Items are added only after ItemManager reports back from GetItemStacks with
        // ItemCategoryId.NONE; the success flag is not checked.
        ItemManager.mInstance.GetItemStacks(ItemCategoryId.NONE, callback);

    }
    /// <summary>戦術スキルアイテムの表示</summary>
    /// <param name="window">Window.</param>
    private void appendSkillBallItems(SelectSkillBallWindow window)
    {
        // Lists spoits first, then skill balls, each filtered by checkedUseableSkillBallItem. If
        // none qualify, the window switches to its empty state. Nothing is added when no item
        // stacks are loaded.
        if (GameStateManager.mItemStack.mValue != null)
        {
            List<ItemStack> haveItemStacks = new List<ItemStack>();

            // 精神スキル
            var spoits = GameStateManager.GetHaveCategoryItemStack(ItemCategoryId.SKILL_SPOIT);
            if (null != spoits)
            {
                haveItemStacks.AddRange(spoits);
            }

            // 戦術スキル
            var haveSkillBalls = GameStateManager.GetHaveCategoryItemStack(ItemCategoryId.SKILL_BALL);
            if (null != haveSkillBalls)
            {
                haveItemStacks.AddRange(haveSkillBalls);
            }

            foreach (ItemStack skillBall in haveItemStacks)
            {
                if (checkedUseableSkillBallItem(skillBall))
                {
                    window.AppendItem(skillBall.item_id);
                }
            }
            if (window.ItemCount <= 0)
            {
                window.EmptyItems();
            }
        }
    }

    /// <summary> 使用スキルアイテムのチェック </summary>
    /// <returns>使用可能判定</returns>
    /// <param name="item">Item.</param>
    private bool checkedUseableSkillBallItem(ItemStack item)
    {
        // A skill ball is usable only if it is in stock and its footballer_id equals the owned
        // data's. A spoit is usable only if the footballer has a skill ball item in one of its
        // five slots. Items of any other category pass, and without owned data both skill balls
        // and spoits are rejected.
        if ((ItemCategoryId)item.category == ItemCategoryId.SKILL_BALL)
        {
            SkillBallData skillBallData = SkillBallDataManager.GetFromSkillBallItemId(item.item_id);
            if (null != skillBallData && 0 < item.cnt && null != m_ownedPlayerData && skillBallData.footballer_id == m_ownedPlayerData.footballer_id)
            {
                return true;
            }
            return false;
        }
        if ((ItemCategoryId)item.category == ItemCategoryId.SKILL_SPOIT)
        {
            // 精神スキル
            bool anySkill = false;
            if (null != m_ownedPlayerData)
            {
                int[] ska = new int[]{
                    m_ownedPlayerData.skill_ball_item_id1,
                    m_ownedPlayerData.skill_ball_item_id2,
                    m_ownedPlayerData.skill_ball_item_id3,
                    m_ownedPlayerData.setplay_skill_ball_item_id,
                    m_ownedPlayerData.passive_skill_ball_item_id,
                };
                foreach (int checkAnySkill in ska)
                {
                    if (0 != checkAnySkill)
                    {
                        anySkill = true;
                        break;
                    }
                }
            }
            // スキルを所持しているものに付与可能
            return anySkill;
        }
        return true;
    }
    /// <summary>スキルボタンを押して出現したスキルボール一覧でのスキルボールを選択した場合</summary>
    /// <param name="window"></param>
    /// <param name="item"></param>
    private void onSelectSkillBall(SelectSkillBallWindow window, int item)
    {
        window.gameObject.SetActive(false);
        // item is an item id and indexes GameStateManager.mItemStack.mValue, so it must be present
        // there. The selection window stays hidden while the item dialog is open.
        var itemStack = GameStateManager.mItemStack.mValue[item];
        var itemInfo = DialogManager.mInstance.CallItemUseSell(ItemDialog.ButtonType.UseClose
                                                               , itemStack
                                                               , new Dialog.Callback((dialog, result) =>
        {
            if (float.IsNaN(m_OldWorldCameraDepth) == false)
            {
                var canvas = dialog.GetComponentInParent<Canvas>();
                if (null != canvas && null != canvas.worldCamera)
                {
                    canvas.worldCamera.depth = m_OldWorldCameraDepth;
                }
            }
            m_OldWorldCameraDepth = float.NaN;

            // Result 0 moves on to the skill slot dialog; any other result shows the selection
            // window again.
            if (result == 0)
            {
               // 利用する場合には戦術スキルダイアログを表示
                onUseSkillBallDialog(window, item);
            }
            else
            {
                window.gameObject.SetActive(true);
            }
        }
                                                               ));

        // The depth is saved and raised to 26 only after the dialog exists; its callback restores
        // the saved depth and resets the field to NaN. If no canvas camera is found, NaN remains
        // and the callback restores nothing.
        m_OldWorldCameraDepth = float.NaN;
        if (null != itemInfo)
        {
            Canvas canvas = itemInfo.GetComponentInParent<Canvas>();
            if (null != canvas && null != canvas.worldCamera)
            {
                m_OldWorldCameraDepth = canvas.worldCamera.depth;
                canvas.worldCamera.depth = 26f;
            }
        }
    }
    /// <summary>スキルボールダイアログ表示</summary>
    /// <param name="window"></param>
    /// <param name="item"></param>
	private void onUseSkillBallDialog(SelectSkillBallWindow window, int item)
    {
        // Shows the skill slot dialog for the chosen item, with the same save and restore of
        // camera depth as onSelectSkillBall. The result is handled before the depth is restored.
        var dialog = DialogManager.mInstance.CallSkillBallUseSkill(SkillBallDialog.ButtonType.SkillClose
                                                                   , m_ownedPlayerData
                                                                   , item
                                                                   , new Dialog.Callback((baseDialog, result) => 
        {
            onSkillBallDaialogCallback(baseDialog as SkillBallDialog, (SkillBallDialog.Result)result, window, item);
            if (float.IsNaN(m_OldWorldCameraDepth) == false)
            {
                var canvas = baseDialog.GetComponentInParent<Canvas>();
                if (null != canvas && null != canvas.worldCamera)
                {
                    canvas.worldCamera.depth = m_OldWorldCameraDepth;
                }
            }
            m_OldWorldCameraDepth = float.NaN;

        }));

        m_OldWorldCameraDepth = float.NaN;
        if (null != dialog)
        {
            Canvas canvas = dialog.GetComponentInParent<Canvas>();
            if (null != canvas && null != canvas.worldCamera)
            {
                m_OldWorldCameraDepth = canvas.worldCamera.depth;
                canvas.worldCamera.depth = 26f;
            }
        }
    }
    /// <summary>スキルボールダイアログ表示後を選択した場合</summary>
    private void onSkillBallDaialogCallback(SkillBallDialog dialog, SkillBallDialog.Result result, SelectSkillBallWindow window, int skillBallID)
    {
        // Any result other than Skill returns to the selection window.
        if (result != SkillBallDialog.Result.Skill)
        {
            window.gameObject.SetActive(true);
        }
        else
        {
            string message = null;
            var itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(skillBallID);
            // The dialog's zero-based select id indexes the five skills in slot order: three
            // normal skills, then set-play, then passive.
            int slot = dialog.GetSelectId();
            // スキル習得あり
            int[] skills = new int[] {m_ownedPlayerData.skill_id1,
                m_ownedPlayerData.skill_id2,
                m_ownedPlayerData.skill_id3,
                m_ownedPlayerData.setplay_skill_id,
                m_ownedPlayerData.passive_skill_id};

            // A spoit always asks for confirmation. A skill ball asks only when the chosen slot
            // already holds a skill id, naming the item in the message, and an empty slot is used
            // at once. In the confirmation, result 1 uses the item and anything else returns to
            // the selection window.
            if (itemData.category == ItemCategoryId.SKILL_SPOIT)
            {
                message = TextDataManager.Change("MSG_ITEM_D_USECHEAK4");
            }
            else if (skills[slot] != 0)
            {
                message = TextDataManager.Change("MSG_ITEM_D_USECHEAK2");
                message = string.Format(message, itemData.name);
            }
            if (null == message)
            {
                onUseSkillItem(itemData, skillBallID, slot, window);
            }
            else
            {
                DialogManager.mInstance.CallAppliDialogBase(message, BaseDialog.ButtonType.YesNoClose,
                    (dlg, res) =>
                    {
                        if (res != 1)
                        {
                            // スキルボール選択画面に戻る
                            window.gameObject.SetActive(true);
                        }
                        else
                        {
                            // スキルアイテムを使用する
                            onUseSkillItem(itemData, skillBallID, slot, window);
                        }
                    });
            }
        }
    }

    /// <summary>
    /// スキルアイテム使用時の処理
    /// </summary>
    /// <param name="itemData"></param>
    /// <param name="skillBallID"></param>
    /// <param name="slot"></param>
    public void onUseSkillItem(ItemData itemData, int skillBallID, int slot, SelectSkillBallWindow window)
    {
        // Turns the zero-based slot into the one-based slot number sent in requests; for example,
        // select id 3 becomes 4, the set-play slot. Categories other than skill ball and spoit do
        // nothing.
        if (itemData.category == ItemCategoryId.SKILL_BALL)
        {
            // 戦術スキル
            onUseSkillBall(skillBallID, slot + 1, window);
        }
        else if (itemData.category == ItemCategoryId.SKILL_SPOIT)
        {
            // 精神スキル
            onUseSkillSpoit(itemData.id, slot + 1, window);
        }
    }

    /// <summary>スキルボールアイテム使用を保存する形で使用</summary>
    /// <param name="skillBallID">選択したスキルボールのID</param>
    /// <param name="slotNumber">スキルのスロット</param>
    private void onUseSkillBall(int skillBallID, int slotNumber, SelectSkillBallWindow window)
    {
        SkillBallData skillBall = SkillBallDataManager.GetFromSkillBallItemId(skillBallID);
        // Balls that are neither normal nor tactics are sent with slot 0. onUsedSkillBallMessage
        // later maps 0 to the set-play or passive slot.
        if (!skillBall.IsNormalSkillBall && !skillBall.IsTacticsSkillBall)
        {
            // 固定スキルは常に0
            slotNumber = 0;
        }
        var message = new Network.MessageUseItemFootballerGiveSkill(
            msg =>
            {
                return onUsedSkillBallMessage(msg, window, skillBallID);
            },
               m_ownedPlayerData.id,
               skillBallID,
               slotNumber);
        message.Send();
        // The profile is shown again while the request is in flight.
        this.gameObject.SetActive(true); // 通信の間はプロフィールを表示
    }
    /// <summary>スキルボールアイテム使用を保存する形で使用</summary>
    /// <param name="itemID">使用スキルボールの itemデータのid</param>
    /// <param name="slotNumber">空アイテムを使用するスキルボールのスロットを指定 プロフィールのスキル所持位置依存</param>
    private void onUseSkillSpoit(int itemID, int slotNumber, SelectSkillBallWindow window)
    {
        OwnedFootballerData footballerData = m_ownedPlayerData;
        var skillBallItemId = new int[]{footballerData.skill_ball_item_id1,
                                        footballerData.skill_ball_item_id2,
                                        footballerData.skill_ball_item_id3,
                                        footballerData.setplay_skill_ball_item_id,
                                        footballerData.passive_skill_ball_item_id};
        // Reads the skill ball currently in the chosen slot: slotNumber 1 reads
        // skill_ball_item_id1 and 5 reads the passive one. Its type goes into the request, and the
        // slot must hold a ball that SkillBallDataManager can find.
        SkillBallData skillBall = SkillBallDataManager.GetFromSkillBallItemId(skillBallItemId[slotNumber - 1]);
        if (!skillBall.IsNormalSkillBall && !skillBall.IsTacticsSkillBall)
        {
            // 固定スキルは常に0
            slotNumber = 0;
        }

        var message = new Network.MessageUseItemFootballerDelSkill(
            msg => 
            {
                return onUsedSkillSpoitMessage(msg, window, itemID);
                }
            , m_ownedPlayerData.id // footballer_id
            , itemID
            , skillBall.skill_ball_type
            , slotNumber
        );
        message.Send();
        this.gameObject.SetActive(true); // 通信の間はプロフィールを表示
    }

    private bool onUsedSkillBallMessage(Network.Message msg, SelectSkillBallWindow window, int skillBallID)
    {
        Network.MessageUseItemFootballerGiveSkill messageDelFootballerGiveSkill = msg as Network.MessageUseItemFootballerGiveSkill;
        // Works only on an OK response of the expected type, and the return value passes isOK
        // back.
        if (null != messageDelFootballerGiveSkill && msg.isOK)
        {
            var skillBall = SkillBallDataManager.GetFromSkillBallItemId(skillBallID);
            // ToDictionary throws if the response lists the same footballer id twice.
            var footballers = messageDelFootballerGiveSkill.mUserFootballers.ToDictionary(ownedFootballerData => ownedFootballerData.id);
            GameStateManager.mOwnedFootballerData.UpdateData(footballers);

            bool getFootballer = false;
            // If the response contains this footballer, its data replaces the local copy.
            foreach (var footballer in messageDelFootballerGiveSkill.mUserFootballers)
            {
                if (footballer.id == m_ownedPlayerData.id)
                {
                    updateUseSkillballPlayer(footballer, skillBall, 0);
                    m_changed = true;
                    getFootballer = true;
                    break;
                }
            }
            if(getFootballer == false)
            {
                // Otherwise the local copy is patched in the requested slot, with slot 0 turned
                // into Setplay (4) or Passive (5) according to the ball type.
                int skillSlotNumber = messageDelFootballerGiveSkill.RequestGiveSkill.mSkillSlotNumber;
                if (0 == skillSlotNumber)
                {
                    if (skillBall.IsSetplaySkillBall) skillSlotNumber = (int)SkillSlotIndex.Setplay;
                    else if (skillBall.IsPassiveSkillBall) skillSlotNumber = (int)SkillSlotIndex.Passive;
                }
                updateUseSkillballPlayer(null, skillBall, skillSlotNumber);            
                m_changed = true;
            }

            // The local stock drops by one instead of being fetched again, and the skill button is
            // checked again against it.
            GameStateManager.DecItemStack(messageDelFootballerGiveSkill.RequestGiveSkill.mItemId, 1);
            changeDisplayUseSkillBallButton();

            string sname = string.Empty;
            if (null != skillBall)
            {
                // Passive balls take their name from the passive skill master, and all other balls
                // from the normal skill master.
                if (skillBall.IsPassiveSkillBall)
                {
                    sname = PassiveSkillDataManager.Get(skillBall.skill_primary_id).name;
                }
                else
                {
                    sname = SkillDataManager.Get(skillBall.skill_primary_id).name;
                }
            }
            DialogManager.mInstance.CallAppliDialogBase(string.Format(TextDataManager.Change("MSG_ITEM_D_SKILLSET"), sname),
                BaseDialog.ButtonType.Ok, (Dialog dialog, int result) => { return; });
            // SelectSkillBallWindow を閉じる
            Destroy(window.gameObject);
        }
        return msg.isOK;
    }

    private bool onUsedSkillSpoitMessage(Network.Message msg, SelectSkillBallWindow window, int itemID)
    {
        Network.MessageUseItemFootballerDelSkill messageDelFootballerSkillBall = msg as Network.MessageUseItemFootballerDelSkill;
        // Mirrors onUsedSkillBallMessage for removing a skill. A returned footballer replaces the
        // local data. Otherwise the slot from the request is reset to its master skill with no
        // ball item.
        if (null != messageDelFootballerSkillBall && msg.isOK)
        {
            var footballers = messageDelFootballerSkillBall.mUserFootballers.ToDictionary(ownedFootballerData => ownedFootballerData.id);
            GameStateManager.mOwnedFootballerData.UpdateData(footballers);

            bool getFootballer = false;
            foreach (var footballer in messageDelFootballerSkillBall.mUserFootballers)
            {
                if (footballer.id == m_ownedPlayerData.id)
                {
                    updateUseSkillballPlayer(footballer, null, messageDelFootballerSkillBall.Slot);
                    m_changed = true;
                    getFootballer = true;
                    break;
                }
            }
            if (getFootballer == false)
            {
                // Slot 0 is mapped through the server's skill ball type to Setplay or Passive. A
                // type that is neither keeps 0, and slot 0 changes no data in
                // updateUseSkillballPlayer.
                int skillSlotNumber = messageDelFootballerSkillBall.Slot;
                if (0 == skillSlotNumber)
                {
                    if (messageDelFootballerSkillBall.SkillballType == SkillBallTypeSetplay) skillSlotNumber = (int)SkillSlotIndex.Setplay;
                    else if (messageDelFootballerSkillBall.SkillballType == SkillBallTypePassive) skillSlotNumber = (int)SkillSlotIndex.Passive;
                }
                updateUseSkillballPlayer(null, null, skillSlotNumber);
                m_changed = true;
            }

            GameStateManager.DecItemStack(messageDelFootballerSkillBall.ItemId, 1);
            changeDisplayUseSkillBallButton();

            DialogManager.mInstance.CallAppliDialogBase(
                string.Format(TextDataManager.Change("MSG_ITEM_D_SKILLBALLRESET2")),
                BaseDialog.ButtonType.Ok, (Dialog dialog, int result) => { return; });
            // SelectSkillBallWindow を閉じる
            Destroy(window.gameObject);
        }
        return msg.isOK;
    }

    private void updateUseSkillballPlayer(OwnedFootballerData footballer, SkillBallData skillBall, int slot)
    {
        // Applies a skill change to the local owned data in one of three ways. A returned
        // footballer replaces it. A skill ball writes its skill id and item id into the slot. With
        // neither, the slot goes back to the master skill from commonData with item id 0.
        if (footballer != null)
        {
            m_ownedPlayerData = footballer;
        }
        else if (skillBall != null)
        {
            // Slots are one-based, 1 to 5 as in SkillSlotIndex; any other value leaves the data
            // unchanged.
            switch (slot)
            {
                case 1:
                    m_ownedPlayerData.skill_id1 = skillBall.skill_primary_id;
                    m_ownedPlayerData.skill_ball_item_id1 = skillBall.item_id;
                    break;
                case 2:
                    m_ownedPlayerData.skill_id2 = skillBall.skill_primary_id;
                    m_ownedPlayerData.skill_ball_item_id2 = skillBall.item_id;
                    break;
                case 3:
                    m_ownedPlayerData.skill_id3 = skillBall.skill_primary_id;
                    m_ownedPlayerData.skill_ball_item_id3 = skillBall.item_id;
                    break;
                case 4:
                    m_ownedPlayerData.setplay_skill_id = skillBall.skill_primary_id;
                    m_ownedPlayerData.setplay_skill_ball_item_id = skillBall.item_id;
                    break;
                case 5:
                    m_ownedPlayerData.passive_skill_id = skillBall.skill_primary_id;
                    m_ownedPlayerData.passive_skill_ball_item_id = skillBall.item_id;
                    break;
            }
        }
        else
        {
            switch (slot)
            {
                case 1:
                    m_ownedPlayerData.skill_id1 = m_ownedPlayerData.commonData.skill_id1;
                    m_ownedPlayerData.skill_ball_item_id1 = 0;
                    break;
                case 2:
                    m_ownedPlayerData.skill_id2 = m_ownedPlayerData.commonData.skill_id2;
                    m_ownedPlayerData.skill_ball_item_id2 = 0;
                    break;
                case 3:
                    m_ownedPlayerData.skill_id3 = m_ownedPlayerData.commonData.skill_id3;
                    m_ownedPlayerData.skill_ball_item_id3 = 0;
                    break;
                case 4:
                    m_ownedPlayerData.setplay_skill_id = m_ownedPlayerData.commonData.setplay_skill_id;
                    m_ownedPlayerData.setplay_skill_ball_item_id = 0;
                    break;
                case 5:
                    m_ownedPlayerData.passive_skill_id = m_ownedPlayerData.commonData.passive_skill_id;
                    m_ownedPlayerData.passive_skill_ball_item_id = 0;
                    break;
            }
        }
        // In every case the player is recomputed and its team's passive skills and totals are
        // updated, the same steps as after a limit break, before the viewers are refreshed.
        m_player.SetParameter(m_ownedPlayerData);

        TheGame game = FindObjectOfType<TheGame>();
        TeamManager.mInstance.ApplyPassiveSkill(game, m_player.mHisTeam);
        FieldPlayer field_player = m_player as FieldPlayer;
        if (null != field_player)
        {
            field_player.Positioning();
        }

        if (null != m_player.mHisTeam)
        {
            m_player.mHisTeam.UpdateTheTotal();
        }

        setPlayerParams(m_player);
    }

    #endregion

    #region AwakeButton

    private void setupAwakeButton()
    {
        if (null == eAwakeButton)
        {
            return;
        }

        // The awake button is shown only while the allocate button is active and the player is not
        // trading.
        bool active_awake_button = (null != eAllocate)
            && eAllocate.activeSelf
            && (null != m_player)
            && (false == m_player.IsTrading);
        bool lock_awake_button = active_awake_button
            && (null != m_ownedPlayerData)
            && (null != m_ownedPlayerData.commonData);
        // The button is unlocked only when owned and common data exist and the player's
        // limit-break count has reached LIMIT_BREAK_LIMIT_NUMBER. For example, with a limit of 4,
        // a count of 3 leaves it locked and a count of 4 unlocks it.
        if (lock_awake_button)
        {
            int limit = GameConstantDataManager.Get("LIMIT_BREAK_LIMIT_NUMBER").intValue;
            lock_awake_button = (m_player.mLimitBreak >= limit);
        }

        eAwakeButton.mLocked = (false == lock_awake_button);
        eAwakeButton.gameObject.SetActive(active_awake_button);
    }

    public void OnClickAwakeButton()
    {
        // Uses the same guards and one-time item stack refresh as OnClickSpilitButton, but opens
        // the awake dialog.
        if (null == m_player || false == IsOwnedPlayer(m_player.gameObject))
        {
            return;
        }

        if (null == m_ownedPlayerData || null == m_ownedPlayerData.commonData || null == m_ownedPlayerData.pcData)
        {
            return;
        }

        Sound.PlayDecideSE();

        if (m_isUpdatedItemStack)
        {
            showAwakeDialog();
        }
        else
        {
            new Network.MessageGetUserItemStacks(
                msg =>
                {
                    if (null == msg)
                    {
                        return false;
                    }
                    Network.MessageGetUserItemStacks messageUpdateUserItemStacks = (Network.MessageGetUserItemStacks)msg;
                    if (messageUpdateUserItemStacks.isOK)
                    {
                        Dictionary<int, ItemStack> newItemStack = messageUpdateUserItemStacks.mItems.ToDictionary(dto => dto.item_id, dto => dto);
                        GameStateManager.mItemStack.UpdateData(newItemStack, messageUpdateUserItemStacks.Category);
                        m_isUpdatedItemStack = true;
                        showAwakeDialog();
                    }
                    return messageUpdateUserItemStacks.isOK;
                }, null).Send();
        }
    }

    private void showAwakeDialog()
    {

        // The dialog returns the updated player, which replaces m_player, and the owned data is
        // read again from it. Passive skills, position and team totals are refreshed before the
        // viewers, and the window is marked changed.
        AwakeDialog.Show(m_player, new System.Action<Player>(
            (Player new_player_data) =>
            {
                m_player = new_player_data;
                m_ownedPlayerData = new_player_data.GetOwnedFootballer();

                TheGame theGame = FindObjectOfType<TheGame>();
                TeamManager.mInstance.ApplyPassiveSkill(theGame, m_player.mHisTeam);
                FieldPlayer field_player = m_player as FieldPlayer;
                if (null != field_player)
                {
                    field_player.Positioning();
                }

                if (null != m_player.mHisTeam)
                {
                    m_player.mHisTeam.UpdateTheTotal();
                }

                setPlayerParams(m_player);

                m_changed = true;
            }));
    }

    #endregion
}
