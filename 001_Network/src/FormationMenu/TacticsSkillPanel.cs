/*
 * Fills the tactics skill panel for one team and attack turn. The background and title follow the
 * team and the turn. Old element rows are destroyed, and one row is cloned from the hidden
 * template for each trigger tactics type that has skills. Each row shows the active skill of its
 * type and how many other footballers' skills of that type are overridden.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace FormationMenu
{
    public class TacticsSkillPanel : MonoBehaviour
    {
        public GameObject e_PlayerPanelBgObj;
        public GameObject e_EnemyPanelBgObj;
        public Text e_TitleText;
        public GameObject e_ElementRootObj;
        public TacticsSkillPanelElement e_ElementBase;

        public void Init(TacticsSkillData.TargetTeamType targetTeamType, TacticsSkillData.TriggerAttackTurnType triggerAttackTurnType, Team.EditTacticsSkill[] editTacticsSkills)
        {
            e_PlayerPanelBgObj.SetActive(targetTeamType == TacticsSkillData.TargetTeamType.User);
            e_EnemyPanelBgObj.SetActive(targetTeamType == TacticsSkillData.TargetTeamType.Opponent);
            if (targetTeamType == TacticsSkillData.TargetTeamType.User)
            {
                e_TitleText.text = triggerAttackTurnType == TacticsSkillData.TriggerAttackTurnType.IsMyteamAttack ? TextDataManager.Change("MSG_FORMATION_D_TACTICS_SKILL_MY_TEAM_OFFENCE") : TextDataManager.Change("MSG_FORMATION_D_TACTICS_SKILL_MY_TEAM_DEFENCE");
            }
            else
            {
                e_TitleText.text = triggerAttackTurnType == TacticsSkillData.TriggerAttackTurnType.IsMyteamAttack ? TextDataManager.Change("MSG_FORMATION_D_TACTICS_SKILL_OPPONENT_TEAM_OFFENCE") : TextDataManager.Change("MSG_FORMATION_D_TACTICS_SKILL_OPPONENT_TEAM_DEFENCE");
            }

            // Element の削除
            e_ElementBase.gameObject.SetActive(false);
            // The template is hidden first, so it is neither shown nor returned by
            // GetComponentsInChildren, which by default lists only active objects. Index 0 is the
            // root's own Transform, so the loop stops before it.
            var childTransforms = e_ElementRootObj.GetComponentsInChildren<Transform>();
            for (int i = childTransforms.Length - 1; i > 0; --i)
            {
                if (!childTransforms[i].gameObject.Equals(e_ElementBase.gameObject))
                {
                    Destroy(childTransforms[i].gameObject);
                }
            }

            // Element の生成
            foreach (TacticsSkillData.TriggerTacticsType tacticsType in Enum.GetValues(typeof(TacticsSkillData.TriggerTacticsType)))
            {
                // Rows follow the enum's declaration order; a type with no entries gets no row.
                var effectTypes = editTacticsSkills.Where(x => x.tacticsSkill.trigger_tactics_type == tacticsType).ToArray();
                if (effectTypes.Length == 0)
                {
                    continue;
                }

                // priority が+となっているエントリがひとつのみ存在する（そうなるようにチェックしている）
                var tactics_skill = effectTypes.Where(x => x.priority >= 0).FirstOrDefault();

                // priorityが-のものは効果無し
                effectTypes = effectTypes.Where(x => (x.priority < 0 && x.pcFootballerId != tactics_skill.pcFootballerId)).ToArray();

                var elementObject = Instantiate(e_ElementBase.gameObject, e_ElementRootObj.transform);
                elementObject.SetActive(true);

                var element = elementObject.GetComponent<TacticsSkillPanelElement>();
                // 設定有効な選手のみ積み上げる
                element.Init(tactics_skill, effectTypes.Length);
            }
            // The panel's layout is rebuilt so the newly added rows are sized and placed.
            LayoutRebuilder.MarkLayoutForRebuild(this.transform as RectTransform);
        }
    }
}
