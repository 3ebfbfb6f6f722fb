/*
 * Turns the member IDs stored for each cut-scene role into scene objects and player components,
 * and finds the skill intensity a player can reach on one emit step. A dictionary built by
 * setupPlayerRolesAccessor maps each PlayerRole to setter and getter delegates, so roles can be
 * read and written by enum value. The named properties and GetPlayerRole pass the stored IDs to
 * GetPlayerObject, which searches the player team and then the opposing team. init must run before
 * any role call, because it builds that dictionary and sizes the skill emit arrays. Mob player
 * arrays for each cut-scene type are created on first assignment and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class FinishPattern : MonoBehaviour
{
	/// <summary>
	/// Gathers the emitter rows for every emit position of the given cut scene and step, keeps the
	/// rows that pass the checks below, and returns the intensity of the first entry
	/// getEmitSkillSortData gives back. The result is a maximum only if that sort puts the highest
	/// intensity first. Returns 0 when the step has no position data or no row survives.
	/// </summary>
	private int getMaxSkillIntensityOnTheStep(int cut_scene_id, int skill_emit_step, Player player, ShotType shot_type)
	{
		int max_intensity = 0;
		SkillEmitPositionsData[] emit_position_data = SkillEmitPositionsDataManager.GetSkillEmitPositionsData(cut_scene_id, skill_emit_step);		
		List<SkillEmittersData> sorted_data = new List<SkillEmittersData>();
		
		if (emit_position_data == null) 
		{
			return 0;
		}
		
		foreach (var pos in emit_position_data)
		{
			// A position with no emitter rows is skipped, not treated as a failure.
			SkillEmittersData[] emit_data = SkillEmittersDataManager.GetSkillEmittersData(pos.id);	
			if(emit_data!= null) 
			{
				foreach (var data in emit_data) 
				{
					FinishPatternUtil.SKillSet higher_skills = null; 
					// All three checks must pass. Because && short-circuits, the emit group and
					// decision checks run only after GetHigherSkillRatios succeeds.
					// A continuation emitter is checked without isDecisionPropFlag, which would claim the step.
					if (FinishPatternUtil.GetHigherSkillRatios(out higher_skills, player, data.skill_logic_id) && 
						isContainEmitGroup1(data, player) && (data.prop_continuous_from > 0 ?
						!(data.prop_type / 10 == 1 && shot_type == ShotType.Head) && !(data.prop_type / 20 == 1 && shot_type == ShotType.Kick) &&
						System.Array.Exists(m_SkillEmitData, emit => emit != null && emit.id == data.prop_continuous_from) :
						isDecisionPropFlag(data, shot_type, cut_scene_id, skill_emit_step, player)))
					{
						// For a continuation row, prop_type is tested by integer division. 15/10
						// == 1, so it is dropped for a Head shot. 25/20 == 1, so it is dropped for
						// a Kick. 45 passes both tests, since 45/10 = 4 and 45/20 = 2. The row
						// must also continue from an emitter already stored in m_SkillEmitData,
						// whose null slots are skipped.
						sorted_data.Add(data);
					}
				}
			}
		}
		
		// An empty list gives an empty array here, and that case returns 0.
		var sorted_array = getEmitSkillSortData(sorted_data);
		if (sorted_array.Length == 0)
		{
			return 0;
		}
		
		max_intensity = sorted_array[0].intensity;
		
		return max_intensity;
	}

	/// <summary>
	/// Each role property looks up its member ID again on every read. It returns null when neither
	/// team's SearchPlayerObject finds that ID.
	/// </summary>
	public GameObject Initiator
	{
		get {
			return GetPlayerObject(m_InitiatorID);
		}
	} 	
	
	public GameObject InitiatorInFoulScene
	{
		get {
			return GetPlayerObject(m_InitiatorInFoulSceneID);
		}
	}

	public GameObject InitiatorOpponent
	{
		get {
			return GetPlayerObject(m_InitiatorOpponentID);
		}
	}

	public GameObject InitiatorOpponentInFoulScene
	{
		get {
			return GetPlayerObject(m_InitiatorOpponentInFoulSceneID);
		}
	}	
	
	public GameObject LastPasser
	{
		get {
			return GetPlayerObject(m_LastPasserID);
		}
	}
	
	public GameObject LastPasserInFoulScene
	{
		get {
			return GetPlayerObject(m_LastPasserInFoulSceneID);
		}
	}	
	
	public GameObject LastPasserOpponent
	{
		get {
			return GetPlayerObject(m_LastPasserOpponentID);
		}
	}
	
	public GameObject LastPasserOpponentInFoulScene
	{
		get {
			return GetPlayerObject(m_LastPasserOpponentInFoulSceneID);
		}
	}	
	
	public GameObject Shooter
	{
		get {
			return GetPlayerObject(m_ShooterID);
		}
	}	

	public GameObject Shooter_PK
	{
		get {
			return GetPlayerObject(m_Shooter_PKID);
		}
	}	

	public GameObject ShooterInFoulScene
	{
		get {
			return GetPlayerObject(m_ShooterInFoulSceneID);
		}
	}
	
	public GameObject PreviousShooter
	{
		get {
			return GetPlayerObject(m_PreviousShooterID);
		}
	}

	public GameObject SecondFreeKicker
	{
		get {
			return GetPlayerObject(m_SecondFreeKickerID);	
		}
	}
	
	public GameObject ShooterOpponent
	{
		get {
			return GetPlayerObject(m_ShooterOpponentID);
		}
	}

	public GameObject ShooterOpponentInFoulScene
	{
		get {
			return GetPlayerObject(m_ShooterOpponentInFoulSceneID);
		}
	}
	
	public GameObject TheGoalKeeper
	{
		get {
			return GetPlayerObject(m_TheGoalKeeperID);
		}
	}

	public GameObject OtherAttackerA
	{
		get {
			return GetPlayerObject(m_OtherAttackerAID);
		}
	}
	
	public GameObject OtherAttackerB
	{
		get {
			return GetPlayerObject(m_OtherAttackerBID);
		}
	}

	public GameObject OtherAttackerC
	{
		get {
			return GetPlayerObject(m_OtherAttackerCID);
		}
	}
	
	public GameObject OtherAttackerD
	{
		get {
			return GetPlayerObject(m_OtherAttackerDID);
		}
	}
	
	public GameObject OtherOpponentA
	{
		get {
			return GetPlayerObject(m_OtherOpponentAID);
		}
	}
	
	public GameObject OtherOpponentB
	{
		get {
			return GetPlayerObject(m_OtherOpponentBID);
		}	
	}
	
	public GameObject OtherOpponentC
	{
		get {
			return GetPlayerObject(m_OtherOpponentCID);
		}	
	}
	
	public GameObject OtherOpponentD
	{
		get {
			return GetPlayerObject(m_OtherOpponentDID);
		}	
	}
	
	public GameObject OtherAttackerAInFoulScene
	{
		get {
			return GetPlayerObject(m_OtherAttackerAInFoulSceneID);
		}
	}
	
	public GameObject OtherOpponentAInFoulScene
	{
		get {
			return GetPlayerObject(m_OtherOpponentAInFoulSceneID);
		}
	}

	public GameObject Interceptor
	{
		get {
			return GetPlayerObject(m_InterceptorID);
		}
	}
	
	/// <summary>
	/// Releasing the mob arrays on destroy stops them holding references to scene objects after
	/// this component is gone.
	/// </summary>
	public void OnDestroy()
	{
		ReleaseMobPlayerMemberArray();
	}
	
	/// <summary>
	/// If no TheGame is found, the shot type, both random factors and m_degreesOfSuccess keep their
	/// previous values. The role dictionary and the skill emit arrays are built either way.
	/// </summary>
	private void init()
	{
		m_TheGame = FindObjectOfType(typeof(TheGame)) as TheGame;

		if (m_TheGame != null)
		{	
			m_WhichTypeOfShot = ShotType.Kick;
			// Both factors are read from MatchConstantDataManager once here and kept in fields,
			// not fetched again on each use.
			m_randomAdjuster = MatchConstantDataManager.Get("PLAY_RANDOM_FACTOR").floatValue;
			m_playerSelectRandomFactor = MatchConstantDataManager.Get("PLAYER_SELECT_RANDOM_FACTOR").floatValue;
			m_degreesOfSuccess = new int[14];
		}
		m_ChanceResultLog = new ChanceResultLog();
		// Only the 14 outer slots are allocated here. Each inner selection array stays null until
		// it is assigned elsewhere.
		m_PlayerSelections = new FinishPatternPlayerSelection[14][];
		// The four skill emit arrays share the length 22, so one index addresses matching entries
		// in all four.
		m_SkillEmitData = new SkillEmittersData[22];
		m_SkillEmitPosData = new SkillEmitPositionsData[22];
		m_SkillEmitMemberIDArray = new int[22];
		m_SkillEmitSkillIDArray = new int[22];
		m_GoalPerformanceSceneName = SceneChanger.SceneName.INVALID;
		setupPlayerRolesAccessor();
	}
	
	/// <summary>
	/// Returns true only after SetMobPlayerMemberID has created the array for that type and it has
	/// not been released since. Result, and any other value, always gives false.
	/// </summary>
	public bool IsExistMobPlayerArray(CutScene.CutSceneType type)
	{
		switch(type)
		{
			case CutScene.CutSceneType.Normal:
				return !(m_MobPlayerMemberArray == null);
			case CutScene.CutSceneType.FK:
				return !(m_FKMobPlayerMemberArray == null);
			case CutScene.CutSceneType.Goal:
				return !(m_GoalMobPlayerMemberArray == null);
			case CutScene.CutSceneType.Result:
				break;
		}
		return false;
	}

	/// <summary>
	/// The array for a type is created with 17 slots on its first assignment, so role_id must be 0
	/// to 16 or the write throws. Storing null empties a slot, but the array stays, so
	/// IsExistMobPlayerArray still reports true. Result is ignored.
	/// </summary>
	public void SetMobPlayerMemberID(CutScene.CutSceneType type, int role_id, GameObject player_obj)
	{
		switch(type)
		{
		case CutScene.CutSceneType.Normal:
			if (m_MobPlayerMemberArray == null){
				m_MobPlayerMemberArray = new GameObject[17];
			}
			m_MobPlayerMemberArray[role_id] = player_obj;
			break;
		case CutScene.CutSceneType.FK:
			if (m_FKMobPlayerMemberArray == null){
				m_FKMobPlayerMemberArray = new GameObject[17];
			}
			m_FKMobPlayerMemberArray[role_id] = player_obj;
			break;
		case CutScene.CutSceneType.Goal:
			if (m_GoalMobPlayerMemberArray == null){
				m_GoalMobPlayerMemberArray = new GameObject[17];
			}
			m_GoalMobPlayerMemberArray[role_id] = player_obj;
			break;
		case CutScene.CutSceneType.Result:
			break;
		}
	}
	
	/// <summary>
	/// Each slot is cleared before its array is dropped. Afterwards IsExistMobPlayerArray is false
	/// and GetMobPlayerMemberObject returns null until a member is set again.
	/// </summary>
	public void ReleaseMobPlayerMemberArray()
	{
		if (m_MobPlayerMemberArray != null)
		{
			for (int i=0; i<m_MobPlayerMemberArray.Length; ++i)
			{
				m_MobPlayerMemberArray[i] = null;
			}
			m_MobPlayerMemberArray = null;
		}
		if (m_FKMobPlayerMemberArray != null)
		{
			for (int i=0; i<m_FKMobPlayerMemberArray.Length; ++i)
			{
				m_FKMobPlayerMemberArray[i] = null;
			}
			m_FKMobPlayerMemberArray = null;
		}
		if (m_GoalMobPlayerMemberArray != null)
		{
			for (int i=0; i<m_GoalMobPlayerMemberArray.Length; ++i)
			{
				m_GoalMobPlayerMemberArray[i] = null;
			}
			m_GoalMobPlayerMemberArray = null;
		}
	}

	/// <summary>
	/// Returns null when the array for the type has not been created, or for Result. A created
	/// array can still hold null in a slot that was never set.
	/// </summary>
	public GameObject GetMobPlayerMemberObject(CutScene.CutSceneType type, int role_id)
	{
		switch(type)
		{
		case CutScene.CutSceneType.Normal:
			if (m_MobPlayerMemberArray != null){
				return m_MobPlayerMemberArray[role_id];
			}
			break;
		case CutScene.CutSceneType.FK:
			if (m_FKMobPlayerMemberArray != null){
				return m_FKMobPlayerMemberArray[role_id];
			}
			break;
		case CutScene.CutSceneType.Goal:
			if (m_GoalMobPlayerMemberArray != null){
				return m_GoalMobPlayerMemberArray[role_id];
			}
			break;
		case CutScene.CutSceneType.Result:
			break;
		}                             
		return null;
	}

	/// <summary>
	/// The player team is searched first, so an ID found in both teams resolves to the player
	/// team's object. A team that is null is skipped.
	/// </summary>
	public GameObject GetPlayerObject(int member_id)
	{
		GameObject obj = null;
		if (m_PlayerTeam != null)
		{
			obj = m_PlayerTeam.SearchPlayerObject(member_id);
		}
		if (obj == null && m_OpposingTeam != null)
		{
			obj = m_OpposingTeam.SearchPlayerObject(member_id);
		}
		return obj;
	}
	
	/// <summary>
	/// Null when no object matches the ID or the object has no Player component. The two methods
	/// below follow the same rule for FieldPlayer and GoalKeeper.
	/// </summary>
	public Player GetPlayerData(int member_id)
	{
		Player data = null;
		GameObject obj = GetPlayerObject(member_id);
		if (obj != null){
			data = obj.GetComponent<Player>();
		}
		return data;		
	}
		
	public FieldPlayer GetFieldPlayerData(int member_id)
	{
		FieldPlayer field_player = null;
		GameObject obj = GetPlayerObject(member_id);
		if (obj != null){
			field_player = obj.GetComponent<FieldPlayer>();
		}
		return field_player;
	}
	 
	public GoalKeeper GetGoalKeeperData(int member_id)
	{
		GoalKeeper keeper = null;
		GameObject obj = GetPlayerObject(member_id);
		if (obj != null){
			keeper = obj.GetComponent<GoalKeeper>();
		}
		return keeper;
	}
	
	/// <summary>
	/// Builds 17 role entries. Dummy, Keeper, SecondFreeKicker and the B, C and D attackers and
	/// opponents have no in-foul delegates, so foul-scene calls for them do nothing or return 0.
	/// IsOffense is true for the Initiator, LastPasser, Shooter, SecondFreeKicker and OtherAttacker
	/// roles. Shooter_PK, PreviousShooter and Interceptor have no entry, so only their properties
	/// reach them.
	/// </summary>
	private void setupPlayerRolesAccessor()
	{
		m_playerRolesAccessor = new Dictionary<PlayerRole, PlayerRoleDesc>
		{
			{PlayerRole.Dummy, new PlayerRoleDesc{
				SetPlayer = setDummy, 
				GetPlayer = getDummy,
				SetPlayerInFoul = null,
				GetPlayerInFoul = null,
				IsOffense = false
			}},
			{PlayerRole.Keeper, new PlayerRoleDesc{
				SetPlayer = setKeeper, 
				GetPlayer = getKeeper,
				SetPlayerInFoul = null,
				GetPlayerInFoul = null,
				IsOffense = false
			}},
			{PlayerRole.Initiator, new PlayerRoleDesc{
				SetPlayer = setInitiator, 
				GetPlayer = getInitiator,
				SetPlayerInFoul = setInitiatorInFoul,
				GetPlayerInFoul = getInitiatorInFoul,
				IsOffense = true
			}},		
			{PlayerRole.InitiatorOpponent, new PlayerRoleDesc{
				SetPlayer = setInitiatorOpponent, 
				GetPlayer = getInitiatorOpponent,
				SetPlayerInFoul = setInitiatorOpponentInFoul,
				GetPlayerInFoul = getInitiatorOpponentInFoul,
				IsOffense = false
			}},		
			{PlayerRole.LastPasser, new PlayerRoleDesc{
				SetPlayer = setLastPasser, 
				GetPlayer = getLastPasser,
				SetPlayerInFoul = setLastPasserInFoul,
				GetPlayerInFoul = getLastPasserInFoul,
				IsOffense = true
			}},		
			{PlayerRole.LastPasserOpponent, new PlayerRoleDesc{
				SetPlayer = setLastPasserOpponent, 
				GetPlayer = getLastPasserOpponent,
				SetPlayerInFoul = setLastPasserOpponentInFoul,
				GetPlayerInFoul = getLastPasserOpponentInFoul,
				IsOffense = false
			}},		
			{PlayerRole.Shooter, new PlayerRoleDesc{
				SetPlayer = setShooter, 
				GetPlayer = getShooter,
				SetPlayerInFoul = setShooterInFoul,
				GetPlayerInFoul = getShooterInFoul,
				IsOffense = true
			}},		
			{PlayerRole.ShooterOpponent, new PlayerRoleDesc{
				SetPlayer = setShooterOpponent, 
				GetPlayer = getShooterOpponent,
				SetPlayerInFoul = setShooterOpponentInFoul,
				GetPlayerInFoul = getShooterOpponentInFoul,
				IsOffense = false
			}},
			{PlayerRole.SecondFreeKicker, new PlayerRoleDesc{
				SetPlayer = setSecondFreeKicker,
				GetPlayer = getSecondFreeKicker,
				SetPlayerInFoul = null,
				GetPlayerInFoul = null,
				IsOffense = true
			}},
			{PlayerRole.OtherAttackerA, new PlayerRoleDesc{
				SetPlayer = setOtherAttackerA, 
				GetPlayer = getOtherAttackerA,
				SetPlayerInFoul = setOtherAttackerAInFoul,
				GetPlayerInFoul = getOtherAttackerAInFoul,
				IsOffense = true
			}},
			{PlayerRole.OtherOpponentA, new PlayerRoleDesc{
				SetPlayer = setOtherOpponentA, 
				GetPlayer = getOtherOpponentA,
				SetPlayerInFoul = setOtherOpponentAInFoul,
				GetPlayerInFoul = getOtherOpponentAInFoul,
				IsOffense = false
			}},
			{PlayerRole.OtherAttackerB, new PlayerRoleDesc{
				SetPlayer = setOtherAttackerB, 
				GetPlayer = getOtherAttackerB,
				SetPlayerInFoul = null,
				GetPlayerInFoul = null,
				IsOffense = true
			}},		
			{PlayerRole.OtherOpponentB, new PlayerRoleDesc{
				SetPlayer = setOtherOpponentB, 
				GetPlayer = getOtherOpponentB,
				SetPlayerInFoul = null,
				GetPlayerInFoul = null,
				IsOffense = false
			}},	
			{PlayerRole.OtherAttackerC, new PlayerRoleDesc{
				SetPlayer = setOtherAttackerC, 
				GetPlayer = getOtherAttackerC,
				SetPlayerInFoul = null,
				GetPlayerInFoul = null,
				IsOffense = true
			}},		
			{PlayerRole.OtherOpponentC, new PlayerRoleDesc{
				SetPlayer = setOtherOpponentC, 
				GetPlayer = getOtherOpponentC,
				SetPlayerInFoul = null,
				GetPlayerInFoul = null,
				IsOffense = false
			}},
			{PlayerRole.OtherAttackerD, new PlayerRoleDesc{
				SetPlayer = setOtherAttackerD, 
				GetPlayer = getOtherAttackerD,
				SetPlayerInFoul = null,
				GetPlayerInFoul = null,
				IsOffense = true
			}},		
			{PlayerRole.OtherOpponentD, new PlayerRoleDesc{
				SetPlayer = setOtherOpponentD, 
				GetPlayer = getOtherOpponentD,
				SetPlayerInFoul = null,
				GetPlayerInFoul = null,
				IsOffense = false
			}},	
		};
	}
	
	/// <summary>
	/// A role missing from the dictionary is ignored silently, with no error.
	/// </summary>
	private void setPlayerRole(PlayerRole role, int member_id)
	{
		if (m_playerRolesAccessor.ContainsKey(role))
		{
			m_playerRolesAccessor[role].SetPlayer(member_id);
		}
	}
	
	/// <summary>
	/// Also does nothing for a role whose in-foul setter is null. For example, OtherAttackerB sets
	/// no foul-scene member.
	/// </summary>
	private void setPlayerRoleInFoul(PlayerRole role, int member_id)
	{
		if (m_playerRolesAccessor.ContainsKey(role) && m_playerRolesAccessor[role].SetPlayerInFoul != null )	
		{
			m_playerRolesAccessor[role].SetPlayerInFoul(member_id);
		}
	}

	/// <summary>
	/// Returns 0 for a role missing from the dictionary. Dummy also always returns 0, so a caller
	/// cannot tell these two cases from the ID alone.
	/// </summary>
	public int GetPlayerRoleID(PlayerRole role)
	{
		if (m_playerRolesAccessor.ContainsKey(role))
		{
			return m_playerRolesAccessor[role].GetPlayer();
		}
		return 0;
	}
	
	public GameObject GetPlayerRole(PlayerRole role)
	{
		return GetPlayerObject(GetPlayerRoleID(role));
	}

	/// <summary>
	/// Returns 0 when the role has no in-foul getter, as for Keeper.
	/// </summary>
	public int GetPlayerRoleInFoulID(PlayerRole role)
	{
		if (m_playerRolesAccessor.ContainsKey(role) && m_playerRolesAccessor[role].GetPlayerInFoul != null)
		{
			return m_playerRolesAccessor[role].GetPlayerInFoul();
		}
		return 0;	
	}

	public GameObject GetPlayerRoleInFoul(PlayerRole role)
	{
		return GetPlayerObject(GetPlayerRoleInFoulID(role));
	}
	
	/// <summary>
	/// Walks the enum values from Dummy up to, but not including, 17, and does not stop at the
	/// first match. Because getDummy returns 0, a member ID of 0 reports as selected whenever Dummy
	/// falls in that range.
	/// </summary>
	private bool isSelected(int player_member_id)
	{
		bool ret = false;
		for (PlayerRole role = PlayerRole.Dummy; (int)role < 17; ++role)
		{
			if (GetPlayerRoleID(role) == player_member_id)
			{
				ret = true;
			}
		}
		return ret;
	}
	
	/// <summary>
	/// Dummy stores nothing, so setting it has no effect and reading it always yields 0.
	/// </summary>
	private void setDummy(int member_id) {
	}
	
	private int getDummy() {
		return 0;
	}
	
	private void setKeeper(int member_id) {
		m_TheGoalKeeperID = member_id;
	}
	
	private int getKeeper() {
		return m_TheGoalKeeperID;
	}
	
	private void setInitiator(int member_id) {
		m_InitiatorID = member_id;
	}
	
	private int getInitiator() {
		return m_InitiatorID;
	}
	
	private void setInitiatorInFoul(int member_id) {
		m_InitiatorInFoulSceneID = member_id;
	}
	
	private int getInitiatorInFoul() {
		return m_InitiatorInFoulSceneID;
	}
	
	private void setInitiatorOpponent(int member_id) {
		m_InitiatorOpponentID = member_id;
	}
	
	private int getInitiatorOpponent() {
		return m_InitiatorOpponentID;
	}
	
	private void setInitiatorOpponentInFoul(int member_id) {
		m_InitiatorOpponentInFoulSceneID = member_id;
	}
	
	private int getInitiatorOpponentInFoul() {
		return m_InitiatorOpponentInFoulSceneID;
	}
	
	private void setLastPasser(int member_id) {
		m_LastPasserID = member_id;
	}
	
	private int getLastPasser() {
		return m_LastPasserID;
	}
	
	private void setLastPasserInFoul(int member_id) {
		m_LastPasserInFoulSceneID = member_id;
	}
	
	private int getLastPasserInFoul() {
		return m_LastPasserInFoulSceneID;
	}
	
	private void setLastPasserOpponent(int member_id) {
		m_LastPasserOpponentID = member_id;
	}
	
	private int getLastPasserOpponent() {
		return m_LastPasserOpponentID;
	}
	
	private void setLastPasserOpponentInFoul(int member_id) {
		m_LastPasserOpponentInFoulSceneID = member_id;
	}
	
	private int getLastPasserOpponentInFoul() {
		return m_LastPasserOpponentInFoulSceneID;
	}
	
	private void setShooter(int member_id) {
		m_ShooterID = member_id;
	}
	
	private int getShooter() {
		return m_ShooterID;
	}
}
