/*
 * Shows the outcome of an entire-training run and leads the user through the dialogs that follow
 * it. OnEnable reads resultPattern from the shared EntireTraining singleton and hides every effect
 * object. It then turns on only the objects for that pattern: a player model seen through a
 * RenderTexture, a coach or item image, telops, halo and animators. Pressing OK, or entering with
 * HAZURE, opens a result panel dialog whose close runs LevelUpProc, then AwardProc, then
 * ReTryDialog, which either sends the training API again or moves to the next scene. Update
 * advances mStep from a two-second wait to Button_Wait and, in SendApiWait, watches the singleton
 * for an error state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class EntireTrainingResultCommonScene : EntireTrainingBaseScene
{
	/// <summary>
	/// States read by Update: Production_Wait counts m_timer down, Button_Wait and
	/// LevelUp_Award_Wait do nothing there, and SendApiWait polls EntireTraining.mState for Error.
	/// </summary>
	private enum Step
	{
		Production_Wait,
		Button_Wait,
		LevelUp_Award_Wait,
		SendApiWait,
	};
	
	/// <summary>
	/// Number of player slots; SetActive(false) calls Exit on exactly this many entries of ePlayer,
	/// so the array must hold at least five.
	/// </summary>
	static readonly int PLAYER_ATARI_NUM = 5;
	
	/// <summary>
	/// Index of the last player slot (4), used for FOOTBALLER_EXPERIENCE and FOOTBALLER_GET instead
	/// of the position-based slot.
	/// </summary>
	static readonly int RESERVE_OFFSET = PLAYER_ATARI_NUM - 1;
	
	
	/// <summary>
	/// Seconds left in Production_Wait; OnEnable resets it to 2 on every activation.
	/// </summary>
	private float      	m_timer;
	
	public RawImage eItemImage;               
	
	public RawImage ePlayerImage;
	
	public RawImage eCoachImage;               
	
	public GameObject eItemBase;      
	
	public GameObject eTelopBounus;   
	
	public GameObject eTelopCoach;    
	
	public GameObject eTelopPlayer;   
	
	public GameObject eTelopItem; 		
	
	/// <summary>
	/// Assigned to ePlayerImage.texture in the player patterns so the active EntireTrainingPlayer
	/// appears in the UI.
	/// </summary>
	public RenderTexture eRenderTexture;
	
	public GameObject eHalo;   
	
	public Animator eEntireAnim;      
	
	public RawImage eEntireTelop;     
	
	public Animator eShowingNameAnim; 
	
	public Text  eShowingText;        
	
	public GameObject eButtonOk;      
	
	public Canvas eCanvasObject;
	
	/// <summary>
	/// Slots 0 to 3 are chosen as (int)resultPattern - 1 for FW, MF, DF and GK, and slot
	/// RESERVE_OFFSET serves the two footballer patterns; at most one slot is active after
	/// OnEnable.
	/// </summary>
	public EntireTrainingPlayer[] ePlayer = new EntireTrainingPlayer[PLAYER_ATARI_NUM];
	
	private Step mStep;
	
	public Image e_BgImage; 
	
	/// <summary>
	/// Background tint for HAZURE; every other pattern uses BG_NORMAL.
	/// </summary>
	private readonly Color BG_BLACK = new Color (0, 0, 0, 1); 
	
	private readonly Color BG_NORMAL = new Color (1, 1, 1, 1); 
	
	/********************************************/
	/*               MonoBehaviour              */
	/********************************************/
	void Awake(){
		// Registers with SceneChanger as RESULT_COMMON and deactivates at once, then stores its
		// GameObject in entry 3 of EntireTraining.sceneObject.
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.RESULT_COMMON, this);
		ActivateScene(false, false);
		EntireTraining.GetInstance().sceneObject[3] = gameObject;
	}
	

	void Start(){
		// Turns the canvas back on if it was left disabled.
		if (eCanvasObject != null && !eCanvasObject.enabled) {
			eCanvasObject.enabled = true;
		}
	}
	
	void OnEnable(){
		
		// OnEnable runs on each activation, so all display state below is rebuilt from the current
		// EntireTraining result.
		mScene = SceneChanger.SceneName.RESULT_COMMON;
		
		m_timer = 2f;
		// Everything is hidden first, so the switch further down only has to turn on what its
		// pattern needs.
		eItemBase.SetActive(false);              
		eItemImage          .gameObject.SetActive(false);
		ePlayerImage   .gameObject.SetActive(false);
		eCoachImage     .gameObject.SetActive(false);
		eTelopBounus           .SetActive(false);
		eTelopCoach            .SetActive(false);
		eTelopPlayer           .SetActive(false);
		eTelopItem             .SetActive(false);	
		eHalo                  .SetActive(false);
		eEntireAnim               .enabled = false;
		eShowingNameAnim          .enabled = false;
		eEntireAnim               .gameObject.SetActive(false);
		eShowingNameAnim          .gameObject.SetActive(false);
		
		// Only the four position patterns and FOOTBALLER_EXPERIENCE set eShowingText; for the
		// latter, the name and playing_year come from the footballer master data for
		// mSlotUserFootballerId.
		EntireTraining.ResultPattern pattern = EntireTraining.GetInstance().resultPattern;
		if( pattern == EntireTraining.ResultPattern.FW )			eShowingText.text = TextFormatter.Format( TextDataManager.Change("MSG_TEAMTRAINING_T_POSITIONEFFECT"), TextDataManager.Change("MSG_COMMON_T_POSITION1") ) ;
		else if( pattern == EntireTraining.ResultPattern.MF )		eShowingText.text = TextFormatter.Format( TextDataManager.Change("MSG_TEAMTRAINING_T_POSITIONEFFECT"), TextDataManager.Change("MSG_COMMON_T_POSITION2") ) ;
		else if( pattern == EntireTraining.ResultPattern.DF )		eShowingText.text = TextFormatter.Format( TextDataManager.Change("MSG_TEAMTRAINING_T_POSITIONEFFECT"), TextDataManager.Change("MSG_COMMON_T_POSITION3") ) ;
		else if( pattern == EntireTraining.ResultPattern.GK )		eShowingText.text = TextFormatter.Format( TextDataManager.Change("MSG_TEAMTRAINING_T_POSITIONEFFECT"), TextDataManager.Change("MSG_COMMON_T_POSITION4") ) ;
		else if( pattern == EntireTraining.ResultPattern.FOOTBALLER_EXPERIENCE ){
			int footballerId = EntireTraining.GetInstance().mSlotUserFootballerId;
			CommonFootballerData footballerData = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get (footballerId);
			eShowingText.text = TextFormatter.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"),footballerData.name, footballerData.playing_year) ;
		}
		
		// HAZURE gets a black background, all other patterns white.
		if (EntireTraining.GetInstance().resultPattern == EntireTraining.ResultPattern.HAZURE) {
			if (this.e_BgImage != null) {
				this.e_BgImage.color = this.BG_BLACK;
			}
		} else {
			if (this.e_BgImage != null) {
				this.e_BgImage.color = this.BG_NORMAL;
			}
		}
		
		// Every player slot is hidden here; the switch reactivates at most one.
		for(int i=0;i<ePlayer.Length;i++) {
			ePlayer[i].gameObject.SetActive(false);
		}
		
		// The sound effect plays for every pattern except HAZURE.
		if (EntireTraining.GetInstance().resultPattern != EntireTraining.ResultPattern.HAZURE) {
			Sound.Play (Sound.SE.ID_025);
		}
		
		// The OK button is shown by default; the HAZURE case hides it again after skipping
		// straight to the result dialog.
		if (eButtonOk != null) {
			eButtonOk.SetActive (true);
		}
		switch (EntireTraining.GetInstance().resultPattern) {
		case EntireTraining.ResultPattern.HAZURE:
			// HAZURE has no presentation to wait for, so the result dialog opens immediately.
			OnButtonClick();
			if (eButtonOk != null) {
				eButtonOk.SetActive (false);
			}		
			break;
		case EntireTraining.ResultPattern.FW:
		case EntireTraining.ResultPattern.MF:
		case EntireTraining.ResultPattern.DF:
		case EntireTraining.ResultPattern.GK:
		case EntireTraining.ResultPattern.FOOTBALLER_EXPERIENCE://Fw~  
			// Position patterns map to slots 0 to 3 by subtracting one from the enum value.
			int index = (int)EntireTraining.GetInstance().resultPattern - 1; 
			int userFootballerId = EntireTraining.GetInstance().mSlotUserFootballerId;
			//right           
			bool isRight = (EntireTraining.GetInstance().resultPattern == EntireTraining.ResultPattern.GK && true);
			
			// FOOTBALLER_EXPERIENCE uses the reserve slot and decides the facing from the
			// footballer's own position rather than from the pattern; only a GK faces right.
			if( EntireTraining.GetInstance().resultPattern == EntireTraining.ResultPattern.FOOTBALLER_EXPERIENCE )
			{
				index = EntireTrainingResultCommonScene.RESERVE_OFFSET;
				CommonFootballerData footballerData = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get (userFootballerId);
				isRight = (footballerData.position_id == FootballFieldManager.AREA_TYPE.GK && true);
			}
			// Init receives the user footballer id, 0 and the facing flag.
			ePlayer[index].Init(userFootballerId, 0, isRight); 
			ePlayer[index].gameObject.SetActive(true);
			ePlayerImage     .gameObject.SetActive(true);
			ePlayerImage     .texture = eRenderTexture;
			eTelopBounus           .SetActive(true);
			// Loads the telop texture that matches the pattern into eEntireTelop.
			SetChanceAnimTelopType();
			eHalo                  .SetActive(true);
			eEntireAnim               .enabled = true;
			// Only the player patterns turn on eShowingNameAnim; the other cases leave it
			// disabled, so eShowingText stays hidden for them.
			eShowingNameAnim          .enabled = true;
			eEntireAnim               .gameObject.SetActive(true);
			eShowingNameAnim          .gameObject.SetActive(true);
			
			break;			
		case EntireTraining.ResultPattern.COACH:
			// The first reward with target_type 2 supplies the coach image; eCoachImage.enabled
			// follows SetItemImage's return value. If no such reward exists, the image object is
			// still activated with its previous enabled state.
			for (int i = 0; i < EntireTraining.GetInstance().mGet_item.Count; i ++) {
				if (EntireTraining.GetInstance().mGet_item[i].target_type == 2) {
					bool isHave = GameCommonManager.SetItemImage (eCoachImage.gameObject, EntireTraining.GetInstance().mGet_item[i].target_value);
					eCoachImage.enabled = isHave;
					break;
				}
			}
			eCoachImage.gameObject.SetActive(true);
			eTelopCoach            .SetActive(true);			
			SetChanceAnimTelopType();
			eHalo                  .SetActive(true);
			eEntireAnim               .enabled = true;
			eEntireAnim               .gameObject.SetActive(true);
			
			break;
		case EntireTraining.ResultPattern.MEDAL:
		case EntireTraining.ResultPattern.GACHA:
			// Same lookup as the coach case, but into eItemImage for MEDAL and GACHA.
			for (int i = 0; i < EntireTraining.GetInstance().mGet_item.Count; i ++) {
				if (EntireTraining.GetInstance().mGet_item[i].target_type == 2) {
					bool isHave = GameCommonManager.SetItemImage( eItemImage.gameObject, EntireTraining.GetInstance().mGet_item[i].target_value);
					eItemImage.enabled = isHave;
					break;
				}
			}
			eItemBase     .SetActive(true);              
			eItemImage          .gameObject.SetActive(true);
			eTelopItem             .SetActive(true);	
			SetChanceAnimTelopType();
			eHalo                  .SetActive(true);
			eEntireAnim               .enabled = true;
			eEntireAnim               .gameObject.SetActive(true);
			
			break;
		case EntireTraining.ResultPattern.FOOTBALLER_GET:
			// FOOTBALLER_GET always uses the reserve slot, faces right only for a GK, and shows
			// eTelopPlayer instead of the bonus telop.
			int getFootballerIndex = EntireTrainingResultCommonScene.RESERVE_OFFSET;
			int getFootballerId = EntireTraining.GetInstance().mSlotUserFootballerId;
			//right           
			CommonFootballerData getFootballerData = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get (getFootballerId);
			bool _isRight = (getFootballerData.position_id == FootballFieldManager.AREA_TYPE.GK && true);
			ePlayer[getFootballerIndex].Init(getFootballerId, 0, _isRight);
			ePlayer[getFootballerIndex].gameObject.SetActive(true);
			ePlayerImage     .gameObject.SetActive(true);
			ePlayerImage     .texture = eRenderTexture;
			eTelopPlayer           .SetActive(true);			
			SetChanceAnimTelopType();
			eHalo                  .SetActive(true);
			eEntireAnim               .enabled = true;
			eEntireAnim               .gameObject.SetActive(true);
			
			break;
		}
	}
	
	/// <summary>
	/// Deactivating the scene also calls Exit on all five player slots; activating only shows the
	/// GameObject, and OnEnable rebuilds the display.
	/// </summary>
	public override void SetActive(bool active)
	{
		this.gameObject.SetActive(active);
		if (!active) 
		{
			for(int i = 0; i < EntireTrainingResultCommonScene.PLAYER_ATARI_NUM; i++)
			{
				ePlayer[i].Exit();
			}
		}
	}
	
	void Update(){
		// Update does nothing while the object is inactive in the hierarchy.
		if (!this.gameObject.activeInHierarchy) {
			return;
		}
		
		switch(mStep){
		case Step.Production_Wait:
			// Starting from 2, deltaTime is subtracted each frame, and the step changes on the
			// first frame the value drops below 0; at 60 fps that is about 121 frames.
			if( m_timer >= 0f ) {
				m_timer -= Time.deltaTime;
				
				if( m_timer < 0f ) {					
					mStep = Step.Button_Wait;
				}				
			}
			break;
		case Step.Button_Wait:
			break;
		case Step.SendApiWait:
			// On an API error, non-HAZURE patterns simply return to Button_Wait. HAZURE waits
			// until no error dialog is open, then offers the retry dialog.
			if( EntireTraining.GetInstance().mState == EntireTraining.State.Error ) {
				EntireTraining.ResultPattern pattern = EntireTraining.GetInstance().resultPattern;
				if (pattern != EntireTraining.ResultPattern.HAZURE) {
					mStep = Step.Button_Wait;
				} else {
					if (!DialogManager.mInstance.IsExistErrorDialog) {
						ReTryDialog ();
						mStep = Step.Button_Wait;
					}
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Builds the result panel rows in order. First comes the supporter gain, newUser.supporter_cnt
	/// minus oldUser.supporter_cnt, for example 120 - 100 = 20. Then come the rows for the pattern.
	/// </summary>
	private void resultMessageDialog() {
		UserData oldUser = EntireTraining.GetInstance().mOldUserData;
		UserData newUser = EntireTraining.GetInstance().mNewUserData;
		int getSupporter = newUser.supporter_cnt - oldUser.supporter_cnt;
		
		List<TrainingResultCommonWindow.PanelParam> param = new List<TrainingResultCommonWindow.PanelParam> ();
		string headTxt = TextDataManager.Change ("MSG_PERSONALTRAINING_T_RESULT");
		string supportTxt = TextDataManager.Change ("MSG_TEAMTRAINING_T_TRAINING_RESULT");
		TrainingResultCommonWindow.PanelParam supporter = new TrainingResultCommonWindow.PanelParam (TextDataManager.Change ("MSG_TEAMTRAINING_T_SUPPORTERS"), TextFormatter.Format( TextDataManager.Change ("MSG_COMMON_T_GETEXP_NUM"),getSupporter), TrainingResultCommonWindow.PanelInfoType.GET_INFO, false);
		param.Add (supporter);
		
		// The position patterns and FOOTBALLER_EXPERIENCE each add an mUpExp row and an mOtherExp
		// row. Every other pattern, including HAZURE, COACH, MEDAL, GACHA and FOOTBALLER_GET, adds
		// a single mOtherExp row.
		switch (EntireTraining.GetInstance().resultPattern) {
		case EntireTraining.ResultPattern.FW:
			TrainingResultCommonWindow.PanelParam fw = new TrainingResultCommonWindow.PanelParam (TextDataManager.Change ("MSG_TEAMTRAINING_T_TRAINING_RESULT_FW"), TextFormatter.Format( TextDataManager.Change ("MSG_COMMON_T_GETEXP_NUM"), EntireTraining.GetInstance().mUpExp), TrainingResultCommonWindow.PanelInfoType.GET_INFO, false);
			param.Add (fw);
			fw = new TrainingResultCommonWindow.PanelParam (TextDataManager.Change ("MSG_TEAMTRAINING_T_TRAINING_RESULT_OTHER"), TextFormatter.Format( TextDataManager.Change ("MSG_COMMON_T_GETEXP_NUM"),EntireTraining.GetInstance().mOtherExp), TrainingResultCommonWindow.PanelInfoType.GET_INFO, false);
			param.Add (fw);
			break;
		case EntireTraining.ResultPattern.MF:
			TrainingResultCommonWindow.PanelParam mf = new TrainingResultCommonWindow.PanelParam (TextDataManager.Change ("MSG_TEAMTRAINING_T_TRAINING_RESULT_MF"), TextFormatter.Format( TextDataManager.Change ("MSG_COMMON_T_GETEXP_NUM"), EntireTraining.GetInstance().mUpExp), TrainingResultCommonWindow.PanelInfoType.GET_INFO, false);
			param.Add (mf);
			mf = new TrainingResultCommonWindow.PanelParam (TextDataManager.Change ("MSG_TEAMTRAINING_T_TRAINING_RESULT_OTHER"), TextFormatter.Format( TextDataManager.Change ("MSG_COMMON_T_GETEXP_NUM"),EntireTraining.GetInstance().mOtherExp), TrainingResultCommonWindow.PanelInfoType.GET_INFO, false);
			param.Add (mf);
			break;
		case EntireTraining.ResultPattern.DF:
			TrainingResultCommonWindow.PanelParam df = new TrainingResultCommonWindow.PanelParam (TextDataManager.Change ("MSG_TEAMTRAINING_T_TRAINING_RESULT_DF"), TextFormatter.Format( TextDataManager.Change ("MSG_COMMON_T_GETEXP_NUM"), EntireTraining.GetInstance().mUpExp), TrainingResultCommonWindow.PanelInfoType.GET_INFO, false);
			param.Add (df);
			df = new TrainingResultCommonWindow.PanelParam (TextDataManager.Change ("MSG_TEAMTRAINING_T_TRAINING_RESULT_OTHER"), TextFormatter.Format( TextDataManager.Change ("MSG_COMMON_T_GETEXP_NUM"),EntireTraining.GetInstance().mOtherExp), TrainingResultCommonWindow.PanelInfoType.GET_INFO, false);
			param.Add (df);
			break;
		case EntireTraining.ResultPattern.GK:
			TrainingResultCommonWindow.PanelParam gk = new TrainingResultCommonWindow.PanelParam (TextDataManager.Change ("MSG_TEAMTRAINING_T_TRAINING_RESULT_GK"), TextFormatter.Format( TextDataManager.Change ("MSG_COMMON_T_GETEXP_NUM"), EntireTraining.GetInstance().mUpExp), TrainingResultCommonWindow.PanelInfoType.GET_INFO, false);
			param.Add (gk);
			gk = new TrainingResultCommonWindow.PanelParam (TextDataManager.Change ("MSG_TEAMTRAINING_T_TRAINING_RESULT_OTHER"), TextFormatter.Format( TextDataManager.Change ("MSG_COMMON_T_GETEXP_NUM"),EntireTraining.GetInstance().mOtherExp), TrainingResultCommonWindow.PanelInfoType.GET_INFO, false);
			param.Add (gk);
			break;
		case EntireTraining.ResultPattern.FOOTBALLER_EXPERIENCE:
			// The row title is formatted with mFootballerName and mPlayingYear stored on the
			// singleton.
			TrainingResultCommonWindow.PanelParam fe = new TrainingResultCommonWindow.PanelParam ( TextFormatter.Format( TextDataManager.Change ("MSG_TEAMTRAINING_T_TRAINING_RESULT_SP"), EntireTraining.GetInstance().mFootballerName, EntireTraining.GetInstance().mPlayingYear ), TextFormatter.Format( TextDataManager.Change ("MSG_COMMON_T_GETEXP_NUM"), EntireTraining.GetInstance().mUpExp), TrainingResultCommonWindow.PanelInfoType.GET_INFO, false);
			param.Add (fe);
			fe = new TrainingResultCommonWindow.PanelParam (TextDataManager.Change ("MSG_TEAMTRAINING_T_TRAINING_RESULT_OTHER"), TextFormatter.Format( TextDataManager.Change ("MSG_COMMON_T_GETEXP_NUM"),EntireTraining.GetInstance().mOtherExp), TrainingResultCommonWindow.PanelInfoType.GET_INFO, false);
			param.Add (fe);
			break;
		default:
			TrainingResultCommonWindow.PanelParam h = new TrainingResultCommonWindow.PanelParam (TextDataManager.Change ("MSG_TEAMTRAINING_T_TRAINING_RESULT_NO"), TextFormatter.Format( TextDataManager.Change ("MSG_COMMON_T_GETEXP_NUM"),EntireTraining.GetInstance().mOtherExp), TrainingResultCommonWindow.PanelInfoType.GET_INFO, false);
			param.Add (h);
			break;
		}
		
		// Closing the dialog always continues to LevelUpProc, whatever result it returns.
		DialogManager.mInstance.CallTrainingResultDialog (headTxt, supportTxt, param, delegate(Dialog dialog, int result) {
			LevelUpProc();
		});
	}
	
	/// <summary>
	/// Hides the OK button before opening the dialog, so the button cannot open a second one.
	/// </summary>
	public void OnButtonClick(){
		Sound.PlayDecideSE();
		if (eButtonOk != null) {
			eButtonOk.SetActive (false);
		}
		resultMessageDialog();
	}
	
	/// <summary>
	/// Compares the stored previous user and owned footballers with the new ones from
	/// EntireTraining, then writes the new footballers into the game state.
	/// </summary>
	private void LevelUpProc() {
		UserData prevUser = GameStateManager.mUserData.mPrevValue;
		Dictionary<long, OwnedFootballerData> prevOwned = GameStateManager.mOwnedFootballerData.mValue;
		
		Dictionary<long, OwnedFootballerData> newOwned = EntireTraining.GetInstance().mUser_footballers;
		
		// Leaves Production_Wait and Button_Wait; Update has no handling for this step.
		mStep = Step.LevelUp_Award_Wait;
		
		bool existLevelUp = false;
		LevelUpReportList report = new LevelUpReportList ();
		// The club comparison uses GameStateManager's previous user value against mNewUserData,
		// and the footballer comparison uses the stored dictionary against mUser_footballers; both
		// run before the state is overwritten below.
		existLevelUp |= report.AutoAddClubLevelUp (prevUser, EntireTraining.GetInstance().mNewUserData);
		existLevelUp |= report.AutoAddFootballerLevelUp (prevOwned, newOwned);
		report.SetTitle (TextDataManager.Change ("MSG_TEAMTRAINING_T_RESULT_TITLE"));

		// When the level-up report finishes, the flow continues to AwardProc.
		report.StartReport (delegate() {
			AwardProc();
		});
		
		// Each new footballer is written individually, then the whole dictionary is replaced, and
		// finally all owned footballers are passed to TeamManager as reserves.
		foreach(long id in newOwned.Keys) {
			GameStateManager.OverwriteOwnedFootballerData(newOwned[id]);
		}
		
		GameStateManager.mOwnedFootballerData.UpdateData (newOwned);
		TeamManager.mInstance.AddPlayerReserves(GameStateManager.mOwnedFootballerData.mValue.Values.ToList());
	}
	
	/// <summary>
	/// Asks whether to train again at the cost of the selected training entry. It returns without
	/// showing anything if the game state has no user data.
	/// </summary>
	private void ReTryDialog() {
		string msg = "MSG_TEAMTRAINING_D_CONTINUE";
		msg = TextDataManager.Change (msg);
		
		EntireTraningsData[] trainingData = EntireTraningsDataManager.MakeList();
		// mSelectCost is used as an index into the list returned by MakeList.
		int cost = trainingData[EntireTraining.GetInstance().mSelectCost].training_point_cost;
		int club_lv = 0;
		GameStateParam<UserData> stateParam = GameStateManager.mUserData;

		if(stateParam == null)
		{
			return;
		}
		
		UserData userData = stateParam.mValue;
		if(userData == null)
		{
			return;
		}
		
		club_lv = userData.level;
		CampaignSchedulesData campaignDataBase = null;
		if (EntireTraining.GetInstance().GetCampaignFlg (EntireTraining.CAMPAIGN.COST_HALF, out campaignDataBase)) {
			// Half cost rounds up: 15 becomes 7 + 1 = 8, and 10 becomes 5 + 0 = 5.
			cost = cost / 2 + cost % 2;
		}

		// At or below ROOKIE_LIMIT_CLUB_LEVEL, and with the campaign active, the cost becomes 0,
		// overriding the half-cost result.
		if (club_lv <= GameConstantDataManager.Get("ROOKIE_LIMIT_CLUB_LEVEL").intValue && EntireTraining.GetInstance().GetCampaignFlg (EntireTraining.CAMPAIGN.CLUB_UNDER_10_COST_0, out campaignDataBase)) {
			cost = 0;
		}
		// The message shows the cost and the available points, training_point plus
		// training_point_over_flow, for example 30 + 5 = 35.
		msg = TextFormatter.Format(msg, cost, userData.training_point + userData.training_point_over_flow);
		
		DialogManager.mInstance.CallAppliDialogBase (msg, BaseDialog.ButtonType.YesNoClose, delegate(Dialog dialog, int result) {
			// On result 1, if FraudActIfBackToTitle returns true, the scene is deleted and the
			// players are shown. Otherwise the scene is reset and the API is sent again with
			// ReTryDialog as its callback. Any other result moves to the next scene.
			if(result == 1 ){
				if (CheatToolChecker.GetInstance().FraudActIfBackToTitle()) {
					EntireTraining.GetInstance().DeleteScene ();
					TeamManager.ShowPlayers();
				} else {
					EntireTraining.GetInstance().ReTryDeleteScene ();
					EntireTraining.GetInstance().SendApi (EntireTraining.GetInstance().mSelectCost, this.ReTryDialog);
				}
			} else {
				EntireTraining.GetInstance().NextScene();
			}
		}, true);
	}
	
	/// <summary>
	/// With no rewards, the flow goes straight to the retry dialog. Otherwise every entry of
	/// mGet_item is copied into an AwardPanel parameter, and closing the award dialog leads to the
	/// retry dialog.
	/// </summary>
	private void AwardProc() {
		if (EntireTraining.GetInstance().mGet_item.Count <= 0) {
			ReTryDialog();
			return;
		}
		AwardPanel.ITEM_PARAM[] moveItems;
		string msg = "MSG_TEAMTRAINING__RESULT_T_TEXT";
		
		moveItems = new AwardPanel.ITEM_PARAM[EntireTraining.GetInstance().mGet_item.Count];
		for (int i=0; i<moveItems.Length; i++) {
			moveItems[i] = new AwardPanel.ITEM_PARAM ();
			moveItems[i].target_type	= EntireTraining.GetInstance().mGet_item[i].target_type;
			moveItems[i].target_value	= EntireTraining.GetInstance().mGet_item[i].target_value;
			moveItems[i].cnt			= EntireTraining.GetInstance().mGet_item[i].cnt;
		}
		DialogManager.mInstance.CallAwardDialog (TextDataManager.Change ("MSG_TEAMTRAINING__RESULT_T_TITLE"), TextDataManager.Change( msg ), moveItems, delegate(Dialog dialog, int result) {
			ReTryDialog ();
		});
	}
	
	/// <summary>
	/// The texture name is picked by using the pattern's enum value as an index into
	/// mTelopTextureNameList. If the loader, bundle file, bundle or texture is missing,
	/// eEntireTelop keeps its previous texture.
	/// </summary>
	private void SetChanceAnimTelopType() {
		string texName = string.Empty;
		texName = EntireTraining.mTelopTextureNameList[(int)EntireTraining.GetInstance().resultPattern];
		
		if (AssetBundleLoader.mInstance) {
			string fileName = EntireTraining.mImageAssetBundleFileName;
			if (AssetBundleLoader.mInstance.IsExistFile(fileName)) {
				AssetBundle bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(fileName);
				if (bundle != null) {
					Texture2D texture = bundle.LoadAsset(texName, typeof(Texture2D)) as Texture2D;
					if (texture != null) {
						eEntireTelop.texture = texture;
					}
				}
			}
		}
	}
	
	protected override void exit()
	{
		// Avatar generation is switched back on before the base class exit runs.
		PlayerAvatar.AvatarGenerator.Instance.GenerateEnable = true;
		base.exit ();
	}
}
