/*
 * Fills one player panel: chooses a field-player or goalkeeper layout, fills the parameter rows
 * and the profile header, and then adds the skill rows. A player can be shown alone or against a
 * compare player, whose type decides which layout is used. m_id is a running row index. It is
 * reset to zero, advanced by the field or keeper rows, and then by the skill rows, so every label
 * gets a consecutive slot in eParamLabel. StartEnd reports whether the parameter label has
 * finished starting, which MemberChangeWindow waits on.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(StatusSet))]
public class ChangeMemberParam : MonoBehaviour {

	private StatusSet m_statusSet;
	public LabelSet eLabel;
	public ParameterLabel eParamLabel;
	protected Player m_player;
	public Player mPlayer {
		get{ return this.m_player; }
	}

	protected Player m_compare_player;

	public Text mName;
	public Text mRare;
	public RawImage ePosition;
	public RawImage eSpeciality;
	public GameObject[] eBG = new GameObject[2];

	private int m_id = 0;
	
	// Use this for initialization
	public virtual void Awake () {
		this.m_statusSet = this.gameObject.GetComponent<StatusSet>();
	}
	void OnDestroy()
	{
	}

	/// <summary>
	/// False while no parameter label is assigned.
	/// </summary>
	public bool StartEnd {
		get{ return eParamLabel != null && eParamLabel.StartEnd; }
	}


	public virtual void SetPlayerParams(Player _player, Player _compare_player=null, bool is_role_panel=false){

		m_player = _player;
		m_compare_player = _compare_player;

		// Parameter values are loaded for the player before any row reads them.
		PlayerParameter.GetPlayerParameters (m_player, false);

		FieldPlayer fp = m_player.GetComponent<FieldPlayer> ();
		// A compare player tagged as a goalkeeper clears fp, so the field-player branch is skipped
		// and the else branch decides the layout.
		if (_compare_player != null && _compare_player.gameObject.tag == "Goal Keeper") {
			fp = null;
		}

		// The row index restarts here so that a second call overwrites the same label slots.
		m_id = 0;

		if (fp) {
			GoalKeeper k = null;
			if( m_compare_player != null && m_compare_player.gameObject.tag == "Goal Keeper" )
			{
				k = m_compare_player.GetComponent<GoalKeeper>();
			}
			if( k == null ){
				// eLabel.SetView(true) shows the keeper labels (see LabelSet), eBG[0] is the
				// field-player background and eBG[1] the keeper one.
				if(eLabel){
					this.eLabel.SetView(false);
				}
				if(eBG[0] != null){
					eBG[0].SetActive(true);
				}
				if(eBG[1] != null){
					eBG[1].SetActive(false);
				}
				
				eParamLabel.eParam.SetView(false);
				setupFieldPlayer(fp, is_role_panel);
			}else{
				if(eLabel){
					this.eLabel.SetView(true);
				}
				if(eBG[0] != null){
					eBG[0].SetActive(false);
				}
				if(eBG[1] != null){
					eBG[1].SetActive(true);
				}
				
				eParamLabel.eParam.SetView(true);
				setupGoalKeeper(is_role_panel);
			}
		} else {
			// Here the layout follows the compare player. A compare object tagged "Field Player"
			// that has a FieldPlayer component gives the field layout built from m_player, so a
			// keeper compared with a field player is shown with field rows. Otherwise, including
			// when there is no compare player, the keeper layout is used.
			FieldPlayer fp2 = null;
			if( m_compare_player != null && m_compare_player.gameObject.tag == "Field Player" )
			{
				fp2 = m_compare_player.GetComponent<FieldPlayer>();
			}
			if( fp2 == null ){
				if(eLabel){
					this.eLabel.SetView(true);
				}
				if(eBG[0] != null){
					eBG[0].SetActive(false);
				}
				if(eBG[1] != null){
					eBG[1].SetActive(true);
				}
				eParamLabel.eParam.SetView(true);
				setupGoalKeeper(is_role_panel);
			}else{
				if(eLabel){
					this.eLabel.SetView(false);
				}
				if(eBG[0] != null){
					eBG[0].SetActive(true);
				}
				if(eBG[1] != null){
					eBG[1].SetActive(false);
				}
				eParamLabel.eParam.SetView(false);
				setupFieldPlayer(m_player, is_role_panel);
			}
		}

		// プロフィール情報の設定
		Player player = m_player.GetComponent<Player>();
		if (player) {
			string format = TextDataManager.Change ("MSG_COMMON_T_PLAYERNAME");
			// サッカー盤の場合
			string playerName = string.Empty;
			// The user-set footballer name is used only for the player's own team type, or for a
			// community team whose source user has the same language as the current user.
			// Otherwise, or if that name is empty, the player's standard name is used.
			if (player.mUserFootballerName != null) {
				if (player.mHisTeam.mTeamType == ConstValue.TeamStatusType.EU_TST_PLAYER
				    || ((player.mHisTeam.mTeamType == ConstValue.TeamStatusType.EU_TST_COMMU
				    || player.mHisTeam.mTeamType == ConstValue.TeamStatusType.EU_TST_COMMU)
				    && player.mHisTeam.mTeamSource != null && player.mHisTeam.mTeamSource.user != null
				    && GameStateManager.mUserData.mValue.language_id == player.mHisTeam.mTeamSource.user.language_id)) {
					playerName = player.mUserFootballerName;
				}
			}
			if (string.IsNullOrEmpty (playerName)) {
				playerName = player.mName;
			}
			mName.text = string.Format (format, playerName, player.mPlayingYear);

			format = TextDataManager.Change ("MSG_FORMATION_T_PARAM_33");
			mRare.text = string.Format (format, player.mRarityCount);

			// 特化を表示
			if (eSpeciality != null) {
				bool isSpecial = GameCommonManager.SetRarityShortImage (eSpeciality.gameObject, player.mRarityType);
				eSpeciality.gameObject.SetActive (isSpecial);
			}
			// ポジションを表示
			if (ePosition != null) {
				int category = player.mPositionCategory;
				// Only categories 1 to 4 get a position image; any other value returns from the
				// method at this point, so the skill rows below are not filled.
				if (category <= 0 || category >= 5) {
					return;
				}
				GameCommonManager.SetPositionImage(ePosition.gameObject, (PositionId)category);
			}

			// Skill rows follow straight after the parameter rows because m_id continues from
			// where the setup methods left it.
			foreach(PlayerInformationText.StatusLabel label in this.m_statusSet.mSkillList)
			{
				eParamLabel.SetUp( m_id, player, label, null, false );
				m_id++;
			}
		}
	}

	protected void setupFieldPlayer(Player _player, bool is_role_panel=false){
		foreach(PlayerParameterDefine.View elem in this.m_statusSet.mFiledList)
		{
			// Rows use the given player against m_compare_player, so arrows or differences can
			// reflect the comparison.
			eParamLabel.SetUp( m_id, _player, PlayerParameterDefine.GetLabelType(elem), m_compare_player, is_role_panel );
			m_id++;
		}
	}

	protected void setupGoalKeeper(bool is_role_panel=false){
		foreach(PlayerParameterDefine.View elem in this.m_statusSet.mKeeperList)
		{
			eParamLabel.SetUp( m_id, m_player, PlayerParameterDefine.GetLabelType(elem), m_compare_player, is_role_panel );
			m_id++;
		}
	}
}
