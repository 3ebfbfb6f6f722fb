/*
 * Adds success rate contributions once per attack step and pushes the total to the board of the
 * attacking side. It also compares parameter boards for the stacking logic and holds the ball
 * effect object. Awake clears the per-step flags, so each contribution counts once per scene.
 */
using UnityEngine;

public partial class CutScene
{
    #region emission param

	/// <summary>
	/// There is one flag per attack step for each contribution type, so attack_step must lie in 0
	/// to 13.
	/// </summary>
	[SerializeField]
	private bool[]	m_isUpdateAttackParam = new bool[14];	//攻撃側 攻撃者の総合攻撃力側
	[SerializeField]
	private bool[]	m_isUpdateAttackSkill = new bool[14];	//攻撃側 使われた技
	[SerializeField]
	private bool[]	m_isUpdateDifenseParam = new bool[14];	//防御側 攻撃者の総合攻撃力側


	/// <summary>
	/// 成功率算出
	/// </summary>
	/// <param name="update_rate_type"></param>
	public void UpdateSuccessRate( FinishPattern.SuccessRateType update_rate_type, int attack_step) {
		// Each type and step pair adds at most once, and defense subtracts. A zero contribution
		// skips the redraw. Example: attack 15 at step 2, then defense 5 at step 2, starting from
		// 0, gives 15, then 10.
		int		plus_value = 0;
		if ( update_rate_type == FinishPattern.SuccessRateType.ATTACK_PARAM ) {
			if( false == m_isUpdateAttackParam[attack_step]) {
				m_isUpdateAttackParam[attack_step] = true;
				plus_value = theResult.m_SuccessRateLog[ attack_step ].m_AttackPower;
			}
		} else if ( update_rate_type == FinishPattern.SuccessRateType.ATTACK_SKILL ) {
			if(false == m_isUpdateAttackSkill[attack_step]) {
				m_isUpdateAttackSkill[attack_step] = true;
				plus_value = theResult.m_SuccessRateLog[ attack_step ].m_AttackSkillIntensity;
            }
		} else if ( update_rate_type == FinishPattern.SuccessRateType.DEFENSE_PARAM ) {
			if(false == m_isUpdateDifenseParam[attack_step]) {
				m_isUpdateDifenseParam[attack_step] = true;
				//ここだけ符号が逆
				plus_value = - theResult.m_SuccessRateLog[ attack_step ].m_DefensePower;
			}
		}
		if (plus_value == 0) {
			return;
		}
		m_nowSuccessRate += plus_value;
		UpdateSuccessRate(m_nowSuccessRate);
	}

    /// <summary>
    /// Both boards must exist. Only the one matching the attacking side is updated.
    /// </summary>
    public void UpdateSuccessRate(int new_rate) {
        if (e_PlayerSuccessRate != null && e_OpponentSuccessRate != null) {
            if (team == playerTeam) {
                e_PlayerSuccessRate.UpdateTheNumber(new_rate);
            } else {
                e_OpponentSuccessRate.UpdateTheNumber(new_rate);
            }
        }
    }


    /// <summary>
    /// Boards count as equal when the player name and every parameter type text match. The values
    /// are not compared.
    /// </summary>
    private bool equalParamBoards(ShowingParameter board_a, ShowingParameter board_b)
	{
		if(board_a.ePlayerName.text != board_b.ePlayerName.text) {
			return false;
		}
		// board_b must have at least as many type entries as board_a.
		for(int i = 0; i < board_a.eParamType.Length; ++i) {
			if(board_a.eParamType[i].text != board_b.eParamType[i].text) {
				return false;
			}
		}

		return true;
	}

	#endregion

	#region Method

	//エフェクトを生成したときに、ボールエフェクトのオブジェクトへの参照を受け渡す
	public void SetBallEffectObj(GameObject ball_effect)
	{
		m_ballEffect = ball_effect;
	}

	/// <summary>
	/// The reference is kept after Destroy, so a second call destroys the same object again.
	/// </summary>
	public void DestroyBallEffect() {
		if (m_ballEffect != null) {
			Destroy (m_ballEffect);
		}
	}


    #endregion
}
