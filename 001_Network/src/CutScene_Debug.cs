/*
 * Maps FinishPattern roles to this object's role fields and casts unfilled roles from the teams
 * following eOutherPlayerSelection. Casts are stored in the FinishPattern for reuse. It also
 * places cast players at their start transforms, loads parameter labels, recolours debug uniforms
 * and counts goals. SelectMobPlayer relies on SelectAttacker and SelectDefender, and on
 * SetMobPlayer and GetMobPlayer agreeing on every role.
 */
using UnityEngine;

public partial class CutScene : MonoBehaviour
{
    public void SelectMobPlayer(CutSceneType type = CutSceneType.Normal)
    {
        // Casting runs only in live play, since debug scenes place named dummies.
        if (!isDebug)
        {
            bool exist = false;
            // exist is true when the result already holds a stored cast for this type, which is
            // then restored instead of chosen again.
            if (theResult != null)
            {
                exist = theResult.IsExistMobPlayerArray(type);
            }

            if (this.eOutherPlayerSelection.Count >= 1) 
            {

                foreach (OutherPlayerSelection outher in this.eOutherPlayerSelection) 
                {
                    // Rebuilt on each pass, so a role cast earlier in the same loop counts as
                    // filled. The array is indexed by (int)playerRole: position 6 holds shooter,
                    // so a role with value 6 reads shooter.
                    GameObject[] templates = new GameObject[]{
                        null,theKeeper,
                        initiator,initiatorOpponent,
                        lastPasser,lastPasserOpponent,
                        shooter,shooterOpponent,
                        secondFreeKicker,		//フリーキック２本目用キッカー
                        otherAttackerA,otherDefenderA,
                        otherAttackerB,otherDefenderB,
                        otherAttackerC,otherDefenderC,
                        otherAttackerD,otherDefenderD
                    };
                    // A Unity object tests false when null or destroyed, so only empty roles are
                    // cast.
                    if (templates[(int)(outher.playerRole)])
                    {
                        //既に選手が決まっている役割は選び直さない
                        continue;
                    }else{
                        if (!exist)
                        {
                            GameObject obj;
                            // Reversed scenes use the rev role and order, because the play is
                            // mirrored.
                            if(reverseFlag){
                                FinishPattern.PlayerRole playerRole1 = outher.playerRole;
                                if(outher.isOffenceTeam){
                                    obj = SelectAttacker((int)outher.revPositionRole, outher.revOrder);
                                }else{
                                    obj = SelectDefender((int)outher.revPositionRole, outher.revOrder);
                                }
                                SetMobPlayer(playerRole1, obj);
                            }else{
                                FinishPattern.PlayerRole playerRole2 = outher.playerRole;
                                if(outher.isOffenceTeam){
                                    obj = SelectAttacker((int)outher.positionRole, outher.order);
                                }else{
                                    obj = SelectDefender((int)outher.positionRole, outher.order);
                                }
                                SetMobPlayer(playerRole2, obj);
                            }

                           // The chosen player is written back to the result so later runs of this
                           // type restore it.
                           if (theResult != null)
                           {
                               theResult.SetMobPlayerMemberID(type, (int)outher.playerRole, GetMobPlayer(outher.playerRole));
                           }
                        }
                        else
                        {
                            //保存
                            SetMobPlayer(outher.playerRole, theResult.GetMobPlayerMemberObject(type, (int)outher.playerRole));
                        }
                    }
                }
            }
        }
    }

    public void SelectResultMobPlayer() {
        // A replay reuses the cast saved on gameMaster. Otherwise it casts normally for the Result
        // type and saves each role from Initiator up to Max for the replay.
        if (gameMaster.m_IsReplay) {
            for (FinishPattern.PlayerRole t = FinishPattern.PlayerRole.Initiator; t < FinishPattern.PlayerRole.Max; ++t) {
                SetMobPlayer(t, gameMaster.m_ResultSceneMemberArray[(int)t]);
            }
        } else {
            // リザルトシーンでは、いつもの選手設定をしてその時の選手を使用する
            SelectMobPlayer(CutSceneType.Result);
            // リプレイ時も使うために保存
            for (FinishPattern.PlayerRole t = FinishPattern.PlayerRole.Initiator; t < FinishPattern.PlayerRole.Max; ++t) {
                gameMaster.m_ResultSceneMemberArray[(int)t] = GetMobPlayer(t);
            }
        }
    }

	/// <summary>
	/// Roles without a case, the keeper among them, are ignored.
	/// </summary>
	public void SetMobPlayer(FinishPattern.PlayerRole role, GameObject mob_player)
	{
		switch(role) {
			case FinishPattern.PlayerRole.Initiator: initiator = mob_player; break;
			case FinishPattern.PlayerRole.InitiatorOpponent: initiatorOpponent = mob_player; break;
			case FinishPattern.PlayerRole.LastPasser: lastPasser = mob_player; break;
			case FinishPattern.PlayerRole.LastPasserOpponent: lastPasserOpponent = mob_player; break;
			case FinishPattern.PlayerRole.Shooter: shooter = mob_player; break;
			case FinishPattern.PlayerRole.ShooterOpponent: shooterOpponent = mob_player; break;
			case FinishPattern.PlayerRole.OtherAttackerA: otherAttackerA = mob_player; break;
			case FinishPattern.PlayerRole.OtherAttackerB: otherAttackerB = mob_player; break;
			case FinishPattern.PlayerRole.OtherAttackerC: otherAttackerC = mob_player; break;
			case FinishPattern.PlayerRole.OtherAttackerD: otherAttackerD = mob_player; break;
			case FinishPattern.PlayerRole.OtherOpponentA: otherDefenderA = mob_player; break;
			case FinishPattern.PlayerRole.OtherOpponentB: otherDefenderB = mob_player; break;
			case FinishPattern.PlayerRole.OtherOpponentC: otherDefenderC = mob_player; break;
			case FinishPattern.PlayerRole.OtherOpponentD: otherDefenderD = mob_player; break;
			case FinishPattern.PlayerRole.SecondFreeKicker:secondFreeKicker= mob_player; break;
		}
	}

	public GameObject GetMobPlayer(FinishPattern.PlayerRole role)
	{
		switch(role) {
			case FinishPattern.PlayerRole.Initiator: return initiator;
			case FinishPattern.PlayerRole.InitiatorOpponent: return initiatorOpponent;
			case FinishPattern.PlayerRole.LastPasser: return lastPasser;
			case FinishPattern.PlayerRole.LastPasserOpponent: return lastPasserOpponent;
			case FinishPattern.PlayerRole.Shooter: return shooter;
			case FinishPattern.PlayerRole.ShooterOpponent: return shooterOpponent;
			case FinishPattern.PlayerRole.OtherAttackerA: return otherAttackerA;
			case FinishPattern.PlayerRole.OtherAttackerB: return otherAttackerB;
			case FinishPattern.PlayerRole.OtherAttackerC: return otherAttackerC;
			case FinishPattern.PlayerRole.OtherAttackerD: return otherAttackerD;
			case FinishPattern.PlayerRole.OtherOpponentA: return otherDefenderA;
			case FinishPattern.PlayerRole.OtherOpponentB: return otherDefenderB;
			case FinishPattern.PlayerRole.OtherOpponentC: return otherDefenderC;
			case FinishPattern.PlayerRole.OtherOpponentD: return otherDefenderD;
			case FinishPattern.PlayerRole.SecondFreeKicker: return secondFreeKicker;
		}
		// Any role without a case returns null.
		return null;
	}

	/// <summary>
	/// Each role that has both an object and a start transform is shown, put on its role layer,
	/// moved and registered as a shadow caster. Rotation is reset to identity and set to the start
	/// rotation only when _rot is true.
	/// </summary>
	public void Positioning(bool _rot = false) {
		// theBall must be assigned whenever startPosBall is, and the ball gets no shadow caster
		// here.
		if (startPosBall) {
			theBall.transform.position = startPosBall.position;
			if (_rot)
			{
				theBall.transform.rotation = startPosBall.rotation;
			}
		}
		if(initiator != null && startPosInitiator) {
			initiator.GetComponent<Player>().ShowOrHide(true);
			initiator.GetComponent<Player>().ChangeLayerTo(initiator.transform, INITIATOR_PLAYER_LAYER);
			initiator.transform.position = startPosInitiator.position;
			initiator.transform.rotation =Quaternion.identity;
            PlaneShadow.setCaster(initiator);
            if (_rot)
			{
				initiator.transform.rotation = startPosInitiator.rotation;
			}
		}
		if(initiatorOpponent != null && startPosInitiatorOpponent) {		
			initiatorOpponent.GetComponent<Player>().ShowOrHide(true);
			initiatorOpponent.GetComponent<Player>().ChangeLayerTo(initiatorOpponent.transform, INITIATOR_OPPONENT_PLAYER_LAYER);
			initiatorOpponent.transform.position = startPosInitiatorOpponent.position;
			initiatorOpponent.transform.rotation = Quaternion.identity;
            PlaneShadow.setCaster(initiatorOpponent);
            if (_rot)
			{
				initiatorOpponent.transform.rotation = startPosInitiatorOpponent.rotation;
			}
		}
		if(lastPasser != null && startPosLastPasser) {
			lastPasser.GetComponent<Player>().ShowOrHide(true);
			lastPasser.GetComponent<Player>().ChangeLayerTo(lastPasser.transform, LAST_PASSER_PLAYER_LAYER);
			lastPasser.transform.position = startPosLastPasser.position;
			lastPasser.transform.rotation = Quaternion.identity;
            PlaneShadow.setCaster(lastPasser);
            if (_rot)
			{
				lastPasser.transform.rotation = startPosLastPasser.rotation;
			}
		}
		if(lastPasserOpponent != null && startPosLastPasserOpponent) {
			lastPasserOpponent.GetComponent<Player>().ShowOrHide(true);
			lastPasserOpponent.GetComponent<Player>().ChangeLayerTo(lastPasserOpponent.transform, LAST_PASSER_OPPONENT_PLAYER_LAYER);
			lastPasserOpponent.transform.position = startPosLastPasserOpponent.position;
			lastPasserOpponent.transform.rotation = Quaternion.identity;
            PlaneShadow.setCaster(lastPasserOpponent);
            if (_rot)
			{
				lastPasserOpponent.transform.rotation = startPosLastPasserOpponent.rotation;
			}
		}
		if(shooter != null && startPosShooter) {
			shooter.GetComponent<Player>().ShowOrHide(true);
			shooter.GetComponent<Player>().ChangeLayerTo(shooter.transform, SHOOTER_PLAYER_LAYER);
			shooter.transform.position = startPosShooter.position;
			shooter.transform.rotation = Quaternion.identity;
            PlaneShadow.setCaster(shooter);
            if (_rot)
			{
				shooter.transform.rotation = startPosShooter.rotation;
			}
		}
		if(shooterOpponent != null && startPosShooterOpponent) {		
			shooterOpponent.GetComponent<Player>().ShowOrHide(true);
			shooterOpponent.GetComponent<Player>().ChangeLayerTo(shooterOpponent.transform, SHOOTER_OPPONENT_PLAYER_LAYER);
			shooterOpponent.transform.position = startPosShooterOpponent.position;
			shooterOpponent.transform.rotation = Quaternion.identity;
            PlaneShadow.setCaster(shooterOpponent);
            if (_rot)
			{
				shooterOpponent.transform.rotation = startPosShooterOpponent.rotation;
			}
		}
		// The keeper goes on the shared goal keeper layer, not a cut scene role layer.
		if(theKeeper != null && startPosKeeper) {
			theKeeper.GetComponent<Player>().ShowOrHide(true);
			theKeeper.GetComponent<Player>().ChangeLayerTo(theKeeper.transform, GOAL_KEEPER_LAYER);
			theKeeper.transform.position = startPosKeeper.position;
			theKeeper.transform.rotation =Quaternion.identity;
            PlaneShadow.setCaster(theKeeper);
            if (_rot)
			{
				theKeeper.transform.rotation = startPosKeeper.rotation;
			}
		}

		if(otherAttackerA != null && startPosAttackerA) {
			otherAttackerA.GetComponent<Player>().ShowOrHide(true);
			otherAttackerA.GetComponent<Player>().ChangeLayerTo(otherAttackerA.transform, ATTACKER_A_PLAYER_LAYER);
			otherAttackerA.transform.position = startPosAttackerA.position;
			otherAttackerA.transform.rotation = Quaternion.identity;
            PlaneShadow.setCaster(otherAttackerA);
            if (_rot)
			{
				otherAttackerA.transform.rotation = startPosAttackerA.rotation;
			}
		}
		if(otherAttackerB != null && startPosAttackerB) {
			otherAttackerB.GetComponent<Player>().ShowOrHide(true);
			otherAttackerB.GetComponent<Player>().ChangeLayerTo(otherAttackerB.transform, ATTACKER_B_PLAYER_LAYER);
			otherAttackerB.transform.position = startPosAttackerB.position;
			otherAttackerB.transform.rotation = Quaternion.identity;
            PlaneShadow.setCaster(otherAttackerB);
            if (_rot)
			{
				otherAttackerB.transform.rotation = startPosAttackerB.rotation;
			}
		}
		if(otherAttackerC != null && startPosAttackerC) {
			otherAttackerC.GetComponent<Player>().ShowOrHide(true);
			otherAttackerC.GetComponent<Player>().ChangeLayerTo(otherAttackerC.transform, ATTACKER_C_PLAYER_LAYER);
			otherAttackerC.transform.position = startPosAttackerC.position;
			otherAttackerC.transform.rotation = Quaternion.identity;
            PlaneShadow.setCaster(otherAttackerC);
            if (_rot)
			{
				otherAttackerC.transform.rotation = startPosAttackerC.rotation;
			}
		}
		if(otherAttackerD != null && startPosAttackerD) {
			otherAttackerD.GetComponent<Player>().ShowOrHide(true);
			otherAttackerD.GetComponent<Player>().ChangeLayerTo(otherAttackerD.transform, ATTACKER_D_PLAYER_LAYER);
			otherAttackerD.transform.position = startPosAttackerD.position;
			otherAttackerD.transform.rotation = Quaternion.identity;
            PlaneShadow.setCaster(otherAttackerD);
            if (_rot)
			{
				otherAttackerD.transform.rotation = startPosAttackerD.rotation;
			}
		}
		if(otherDefenderA != null && startPosDefenderA) {
			otherDefenderA.GetComponent<Player>().ShowOrHide(true);
			otherDefenderA.GetComponent<Player>().ChangeLayerTo(otherDefenderA.transform, DEFENDER_A_PLAYER_LAYER);
			otherDefenderA.transform.position = startPosDefenderA.position;
			otherDefenderA.transform.rotation = Quaternion.identity;
            PlaneShadow.setCaster(otherDefenderA);
            if (_rot)
			{
				otherDefenderA.transform.rotation = startPosDefenderA.rotation;
			}
		}
		if(otherDefenderB != null && startPosDefenderB) {
			otherDefenderB.GetComponent<Player>().ShowOrHide(true);
			otherDefenderB.GetComponent<Player>().ChangeLayerTo(otherDefenderB.transform, DEFENDER_B_PLAYER_LAYER);
			otherDefenderB.transform.position = startPosDefenderB.position;
			otherDefenderB.transform.rotation = Quaternion.identity;
            PlaneShadow.setCaster(otherDefenderB);
            if (_rot)
			{
				otherDefenderB.transform.rotation = startPosDefenderB.rotation;
			}
		}
		if(otherDefenderC != null && startPosDefenderC) {
			otherDefenderC.GetComponent<Player>().ShowOrHide(true);
			otherDefenderC.GetComponent<Player>().ChangeLayerTo(otherDefenderC.transform, DEFENDER_C_PLAYER_LAYER);
			otherDefenderC.transform.position = startPosDefenderC.position;
			otherDefenderC.transform.rotation = Quaternion.identity;
            PlaneShadow.setCaster(otherDefenderC);
            if (_rot)
			{
				otherDefenderC.transform.rotation = startPosDefenderC.rotation;
			}
		}
		if(otherDefenderD != null && startPosDefenderD) {
			otherDefenderD.GetComponent<Player>().ShowOrHide(true);
			otherDefenderD.GetComponent<Player>().ChangeLayerTo(otherDefenderD.transform, DEFENDER_D_PLAYER_LAYER);
			otherDefenderD.transform.position = startPosDefenderD.position;
			otherDefenderD.transform.rotation = Quaternion.identity;
            PlaneShadow.setCaster(otherDefenderD);
            if (_rot)
			{
				otherDefenderD.transform.rotation = startPosDefenderD.rotation;
			}
		}
	}

	public void GetParameterName()
	{
		// Holds 18 labels, and PrecacheFont writes every one.
		paramTypeLabels = new string[18];
		paramTypeLabels[0] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_01");
		paramTypeLabels[1] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_02");
		paramTypeLabels[2] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_03");
		paramTypeLabels[3] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_04");
		paramTypeLabels[4] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_05");
		paramTypeLabels[5] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_06");
		paramTypeLabels[6] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_07");
		paramTypeLabels[7] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_08");
		paramTypeLabels[8] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_09");
		paramTypeLabels[9] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_10");
		paramTypeLabels[10] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_11");
		paramTypeLabels[11] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_12");
		// From this index on, keys skip 13 and 14, so indexes 12 to 17 read keys 15 to 20.
		paramTypeLabels[12] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_15");
		paramTypeLabels[13] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_16");
		paramTypeLabels[14] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_17");
		paramTypeLabels[15] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_18");
		paramTypeLabels[16] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_19");
		paramTypeLabels[17] = TextDataManager.Change("MSG_COMMON_T_PLAYER_PARAM_20");
	}

	private void ChangeUniform()
	{
		Player[] test = FindObjectsOfType(typeof(Player)) as Player[];
		foreach (Player p in test) {
			// Debug only: players on the attacking team get the texture on the first material of
			// their first SkinnedMeshRenderer.
			if (p.mHisTeam == team) {
				p.gameObject.GetComponentInChildren<SkinnedMeshRenderer> ().materials [0].mainTexture = Resources.Load ("Debug/Materials/Texture/Opponent_body_top") as Texture;
			}
		}
	}

	private void AddScore()
	{
		if (team == playerTeam)
        {
		    GameResult.HomeScoreInTheGame++;
		}
		// The two checks are independent, so a team matching neither side changes no score.
		if (team == opposingTeam)
        {
		    GameResult.AwayScoreInTheGame++;
		}
	}
}
