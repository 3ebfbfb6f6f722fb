/*
 * Shows one player status row on a ParamSet: either a numeric stat with its bonus, or a skill
 * name. SetUp stores the label, then tries SetNumber and, if that does not apply, SetSkill. When a
 * comparison player is given, CheckParameterChangeArrow compares the two players' values for that
 * stat. It sets m_showIcon, which is then passed to ParamSet.SetNumber, and returns a flag that
 * reverses the number icon and the arrow. The static table maps each numeric label, by its integer
 * value, to a base stat key and a bonus stat key.
 */
using UnityEngine;

public class ParameterLabel : MonoBehaviour
{
    public ParamSet eParam;

    /// <summary>
    /// Only chooses between the skill-name getters for indexed skills; the passive skill branch
    /// reads ShortName either way.
    /// </summary>
    public bool eIsShortSkillName = false;      //スキルの省略名かどうか

    /// <summary>
    /// INVALID marks the upper bound; SetUp rejects this value and anything above it.
    /// </summary>
    private PlayerInformationText.StatusLabel m_label = PlayerInformationText.StatusLabel.INVALID;
    /// <summary>
    /// Kept across SetUp calls; it changes only when a comparison player is given, so a later call
    /// without one reuses the last value.
    /// </summary>
    private ParamNumber.Show m_showIcon = ParamNumber.Show.ALL;

    /// <summary>
    /// False until eParam is assigned and its Awake has run.
    /// </summary>
    public bool StartEnd
    {
        get { return eParam != null && eParam.StartEnd; }
    }

    ///<summary>選手情報メンバー変数の表記一覧</summary>
    private static PlayerParameter.StatusParameter[,] list = new PlayerParameter.StatusParameter[,]
    {//{元になるパラメーター,ボーナスのパラメーター}
        { PlayerParameter.StatusParameter.Kick,PlayerParameter.StatusParameter.KickBonus },
        { PlayerParameter.StatusParameter.KickAccuracy,PlayerParameter.StatusParameter.KickAccuracyBonus },
        { PlayerParameter.StatusParameter.Header,PlayerParameter.StatusParameter.HeaderBonus },
        { PlayerParameter.StatusParameter.Speed,PlayerParameter.StatusParameter.SpeedBonus },
        { PlayerParameter.StatusParameter.Agilty,PlayerParameter.StatusParameter.AgilityBonus },
        { PlayerParameter.StatusParameter.Assist,PlayerParameter.StatusParameter.AssistBonus },
        { PlayerParameter.StatusParameter.Control,PlayerParameter.StatusParameter.ControlBonus },
        { PlayerParameter.StatusParameter.Vision,PlayerParameter.StatusParameter.VisionBonus },
        { PlayerParameter.StatusParameter.Tackle,PlayerParameter.StatusParameter.TackleBonus },
        { PlayerParameter.StatusParameter.Jump,PlayerParameter.StatusParameter.JumpBonus },
        { PlayerParameter.StatusParameter.Saving,PlayerParameter.StatusParameter.SavingBonus },
        { PlayerParameter.StatusParameter.Positioning,PlayerParameter.StatusParameter.PositioningBonus },
        { PlayerParameter.StatusParameter.Reaction,PlayerParameter.StatusParameter.ReactionBonus },
        { PlayerParameter.StatusParameter.Coarching,PlayerParameter.StatusParameter.CoarchingBonus },
        { PlayerParameter.StatusParameter.Mental,PlayerParameter.StatusParameter.Invalid },
        { PlayerParameter.StatusParameter.Captaincy,PlayerParameter.StatusParameter.Invalid },
        { PlayerParameter.StatusParameter.Toughness,PlayerParameter.StatusParameter.ToughnessBonus },
        { PlayerParameter.StatusParameter.Stamina,PlayerParameter.StatusParameter.StaminaBonus },
        { PlayerParameter.StatusParameter.Defense,PlayerParameter.StatusParameter.DefenseBonus },
    };

    ///<summary>初期化処理</summary>
    public void SetUp(int _id, Player _player, PlayerInformationText.StatusLabel _type , Player _compare_player = null , bool is_role_panel = false)
    {
        // The label has to be stored first, because SetNumber, SetSkill and
        // CheckParameterChangeArrow all read m_label instead of taking it as a parameter.
        m_label = _type;

        //キーパー専用、Colum,penaltyは実装なし
        if (m_label < 0 || m_label >= PlayerInformationText.StatusLabel.INVALID) return;
        // The two setters cover separate label ranges, so at most one of them acts; labels outside
        // both ranges are ignored.
        if (SetNumber(_id, _player, _compare_player, is_role_panel)) return;
        if (SetSkill(_id, _player)) return;
    }

    ///<summary>数値設定</summary>
    private bool SetNumber(int _id, Player _player, Player _compare_player , bool is_role_panel)
    {
        // The numeric labels run from 0 through DEFENSE and are used directly as row indexes into
        // list, so the order of the table rows must match the label order.
        if (m_label >= 0 && m_label <= PlayerInformationText.StatusLabel.DEFENSE)
        {
            //矢印設定
            if (_compare_player != null)
            {
                // The arrow step needs a ParamNumber in that slot; without one, only the number is
                // written.
                ParamNumber param = eParam.GetParamNumber(_id);
                if (param != null)
                {
                    // This has to run before eParam.SetNumber below, because it sets the
                    // m_showIcon value that call passes on.
                    bool rise_check = CheckParameterChangeArrow(_player, _compare_player , is_role_panel);
                    param.SetReverseIcon(rise_check);
                    eParam.SetReverseArrow(rise_check);
                }
            }

            // Column 0 gives the key for the base value text and column 1 the key for the bonus
            // text.
            PlayerParameter.StatusParameter parameter_key = list[(int)m_label, 0];
            string total = PlayerParameter.textData[(int)parameter_key];
            string add = string.Empty;
            parameter_key = list[(int)m_label, 1];
            // Rows whose bonus key has the integer value 0 keep add empty, so only the base text
            // is shown.
            if ((int)parameter_key != 0) add = PlayerParameter.textData[(int)parameter_key];
            eParam.SetNumber(_id, total, add, m_showIcon);
            return true;
        }
        return false;
    }

    ///<summary>スキル設定</summary>
    private bool SetSkill(int _id, Player _player)
    {
        // Labels from SKILL1 through SETPLAY_SKILL map to skill indexes starting at 0; for example
        // SKILL1 + 2 gives index 2.
        if( m_label >= PlayerInformationText.StatusLabel.SKILL1
            && m_label <= PlayerInformationText.StatusLabel.SETPLAY_SKILL )
        {
            int index = (int)m_label - (int)PlayerInformationText.StatusLabel.SKILL1;
            if (eIsShortSkillName == false)
            {
                eParam.SetText(_id, _player.GetSkillNameByIndex(index));
            }
            else
            {
                eParam.SetText(_id, _player.GetSkillShortNameByIndex(index));
            }
            return true;
        }
        else if( m_label == PlayerInformationText.StatusLabel.PASSIVE_SKILL )
        {
            string name = (eIsShortSkillName) ? _player.mPassiveSkill.ShortName : _player.mPassiveSkill.ShortName;   //ゲーム内ハーフネーム差し替えで変更
            eParam.SetText(_id, name);
            return true;
        }

        return false;
    }

    ///<summary>数値検証</summary>
    private bool CheckParameterChangeArrow(Player _player, Player _compare_player , bool is_role_panel)
    {
        // The same table row as in SetNumber picks which stat to compare.
        PlayerParameter.StatusParameter parameter_key = list[(int)m_label, 0];
        FieldPlayer field_player = null;
        FieldPlayer compare_field_player = null;
        GoalKeeper goal_keeper = null;
        GoalKeeper compare_goal_keeper = null;

        //キャスト用の代入
        if (_player.gameObject.tag == "Field Player")
        {
            // A player is treated as a field player only if its GameObject tag is exactly "Field
            // Player"; anything else is cast to GoalKeeper.
            field_player = (FieldPlayer)_player;
        }
        else
        {
            goal_keeper = (GoalKeeper)_player;
        }
        if (_compare_player.gameObject.tag == "Field Player")
        {
            compare_field_player = (FieldPlayer)_compare_player;
        }
        else
        {
            compare_goal_keeper = (GoalKeeper)_compare_player;
        }

        //変数初期化
        int aft_parameter = 0;
        // aft is the comparison player and bef is the displayed player; -1 means that player lacks
        // this stat.
        int bef_parameter = 0;

        //戦術情報は-1になる
        switch (parameter_key)
        {
            // Field-only stats give -1 on the side that is a goalkeeper.
            case PlayerParameter.StatusParameter.Kick:
                if (compare_field_player != null) { aft_parameter = compare_field_player.ShotPower; } else { aft_parameter = -1; }
                if (field_player != null) { bef_parameter = field_player.ShotPower; } else { bef_parameter = -1; }
                break;

            case PlayerParameter.StatusParameter.KickAccuracy:
                if (compare_field_player != null) { aft_parameter = compare_field_player.ShotAccuracy; } else { aft_parameter = -1; }
                if (field_player != null) { bef_parameter = field_player.ShotAccuracy; } else { bef_parameter = -1; }
                break;

            case PlayerParameter.StatusParameter.Header:
                if (compare_field_player != null) { aft_parameter = compare_field_player.Header; } else { aft_parameter = -1; }
                if (field_player != null) { bef_parameter = field_player.Header; } else { bef_parameter = -1; }
                break;

            case PlayerParameter.StatusParameter.Speed:
                if (compare_field_player != null) { aft_parameter = compare_field_player.Speed; } else { aft_parameter = -1; }
                if (field_player != null) { bef_parameter = field_player.Speed; } else { bef_parameter = -1; }
                break;

            case PlayerParameter.StatusParameter.Agilty:
                if (compare_field_player != null) { aft_parameter = compare_field_player.Agility; } else { aft_parameter = -1; }
                if (field_player != null) { bef_parameter = field_player.Agility; } else { bef_parameter = -1; }
                break;

            case PlayerParameter.StatusParameter.Assist:
                if (compare_field_player != null) { aft_parameter = compare_field_player.Assist; } else { aft_parameter = -1; }
                if (field_player != null) { bef_parameter = field_player.Assist; } else { bef_parameter = -1; }
                break;

            case PlayerParameter.StatusParameter.Control:
                if (compare_field_player != null) { aft_parameter = compare_field_player.Control; } else { aft_parameter = -1; }
                if (field_player != null) { bef_parameter = field_player.Control; } else { bef_parameter = -1; }
                break;

            case PlayerParameter.StatusParameter.Vision:
                if (compare_field_player != null) { aft_parameter = compare_field_player.Vision; } else { aft_parameter = -1; }
                if (field_player != null) { bef_parameter = field_player.Vision; } else { bef_parameter = -1; }
                break;

            case PlayerParameter.StatusParameter.Tackle:
                if (compare_field_player != null) { aft_parameter = compare_field_player.Tackle; } else { aft_parameter = -1; }
                if (field_player != null) { bef_parameter = field_player.Tackle; } else { bef_parameter = -1; }
                break;

            case PlayerParameter.StatusParameter.Mental:
                // Mental, Captaincy and Toughness exist on both kinds of player, so these cases
                // never yield -1.
                if (compare_goal_keeper != null) { aft_parameter = compare_goal_keeper.mMental; } else { aft_parameter = compare_field_player.mMental; }  //キーパーとフィールドプレイヤーをまとめて判定するパターン
                if (goal_keeper != null) { bef_parameter = goal_keeper.mMental; } else { bef_parameter = field_player.mMental; }
                break;

            case PlayerParameter.StatusParameter.Captaincy:
                if (compare_goal_keeper != null) { aft_parameter = compare_goal_keeper.mCaptaincy; } else { aft_parameter = compare_field_player.mCaptaincy; }
                if (goal_keeper != null) { bef_parameter = goal_keeper.mCaptaincy; } else { bef_parameter = field_player.mCaptaincy; }
                break;

            case PlayerParameter.StatusParameter.Jump:
                // Keeper-only stats give -1 on the side that is a field player.
                if (compare_goal_keeper != null) { aft_parameter = compare_goal_keeper.Jump; } else { aft_parameter = -1; }
                if (goal_keeper != null) { bef_parameter = goal_keeper.Jump; } else { bef_parameter = -1; }
                break;

            case PlayerParameter.StatusParameter.Saving:
                if (compare_goal_keeper != null) { aft_parameter = compare_goal_keeper.Saving; } else { aft_parameter = -1; }
                if (goal_keeper != null) { bef_parameter = goal_keeper.Saving; } else { bef_parameter = -1; }
                break;

            case PlayerParameter.StatusParameter.Positioning:
                if (compare_goal_keeper != null) { aft_parameter = compare_goal_keeper.Positioning; } else { aft_parameter = -1; }
                if (goal_keeper != null) { bef_parameter = goal_keeper.Positioning; } else { bef_parameter = -1; }
                break;

            case PlayerParameter.StatusParameter.Reaction:
                if (compare_goal_keeper != null) { aft_parameter = compare_goal_keeper.Reaction; } else { aft_parameter = -1; }
                if (goal_keeper != null) { bef_parameter = goal_keeper.Reaction; } else { bef_parameter = -1; }
                break;

            case PlayerParameter.StatusParameter.Coarching:
                if (compare_goal_keeper != null) { aft_parameter = compare_goal_keeper.Coarching; } else { aft_parameter = -1; }
                if (goal_keeper != null) { bef_parameter = goal_keeper.Coarching; } else { bef_parameter = -1; }
                break;

            case PlayerParameter.StatusParameter.Toughness:
                if (compare_goal_keeper != null) { aft_parameter = compare_goal_keeper.Toughness; } else { aft_parameter = compare_field_player.Toughness; }
                if (goal_keeper != null) { bef_parameter = goal_keeper.Toughness; } else { bef_parameter = field_player.Toughness; }
                break;

            case PlayerParameter.StatusParameter.Stamina:
                if (compare_field_player != null) { aft_parameter = compare_field_player.Stamina; } else { aft_parameter = -1; }
                if (field_player != null) { bef_parameter = field_player.Stamina; } else { bef_parameter = -1; }
                break;

            case PlayerParameter.StatusParameter.Defense:
                if (compare_field_player != null) { aft_parameter = compare_field_player.Defense; } else { aft_parameter = -1; }
                if (field_player != null) { bef_parameter = field_player.Defense; } else { bef_parameter = -1; }
                break;

            default:
                break;
        }

        //左上の画像に反映するか
        bool icon_flag = false;

		//FW/ゴールキーパー区分で変更
		int aft_position_id = 0;
		// The position ids are split into three ranges: below 10, 10 to 16, and 17 or more.
		int bef_position_id = 0;
		if( compare_goal_keeper != null ){
			aft_position_id = (int)compare_goal_keeper.mPositionID;
		} else {
			aft_position_id = (int)compare_field_player.mPositionID;
		}
		if( goal_keeper != null ){
			bef_position_id = (int)goal_keeper.mPositionID;
		} else {
			bef_position_id = (int)field_player.mPositionID;
		}
		// On a role panel the flag is always set, whatever the positions are.
		if (is_role_panel) {
			icon_flag = true;
		}
		else { 
			// The flag is set when the comparison player's id is in a higher range than the
			// displayed player's, for example bef 5 with aft 12, or bef 12 with aft 17; a bef of
			// 17 or more never sets it.
			if (bef_position_id < 10) {
				if (aft_position_id >= 10 && aft_position_id < 17) {
					icon_flag = true;
				} else if( aft_position_id >= 17 ){
					icon_flag = true;
				}
			} else {
				if (bef_position_id < 17 && aft_position_id >= 17) {
					icon_flag = true;
				}
			}
		}

        // If either side has no value for this stat, the icon falls back to ALL.
        if (aft_parameter == -1 || bef_parameter == -1)
        {
            m_showIcon = ParamNumber.Show.ALL;
        }
        else
        {
            // The flag inverts the icon; for example bef 60 and aft 70 gives FALL with the flag
            // off and RISE with it on.
            if (aft_parameter > bef_parameter)
            {
                if (icon_flag == false)
                {
                    m_showIcon = ParamNumber.Show.FALL;
                }
                else
                {
                    m_showIcon = ParamNumber.Show.RISE;
                }
            }
            else if (aft_parameter < bef_parameter)
            {
                // A lower comparison value mirrors the case above: RISE with the flag off, FALL
                // with it on.
                if (icon_flag == false)
                {
                    m_showIcon = ParamNumber.Show.RISE;
                }
                else
                {
                    m_showIcon = ParamNumber.Show.FALL;
                }
            }
            else
            {
                // Equal values show the plain ALL icon.
                m_showIcon = ParamNumber.Show.ALL;
            }
        }
        // The same flag is returned so the caller can reverse the number icon and ParamSet's arrow
        // to match.
        return icon_flag;

    }
}
