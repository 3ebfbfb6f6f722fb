/*
 * Fills one tactics skill row from a footballer's skill. It sets localized labels for the trigger
 * tactics type and the effect type, and formats the gain into an add or a subtract message. It
 * also shows the footballer's name with an optional playing year, and the count of footballers
 * whose skills of this type are overridden.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using FormationMenu;

namespace FormationMenu
{
    public class TacticsSkillPanelElement : MonoBehaviour
    {
        public Text e_TacticsTypeText;
        public Text e_EffectTypeText;
        public Text e_EffectValueText;
        public Text e_FootballerNameText;
        public Text e_InvalidFootballerNumText;

        public void Init(Team.EditTacticsSkill editTacticsSkill, int invalidFootballerNum)
        {
            var tacticsSkill = editTacticsSkill.tacticsSkill;

            // Setup TacticsType
            switch (tacticsSkill.trigger_tactics_type)
            {
                // A tactics type not listed in this switch leaves the label text unchanged.
                case TacticsSkillData.TriggerTacticsType.COUNTER:
                    e_TacticsTypeText.text = TextDataManager.Change("MSG_FORMATION_D_TACTICS_SKILL_TACTICS_TYPE_COUNTER");
                    break;
                case TacticsSkillData.TriggerTacticsType.POSSESSION:
                    e_TacticsTypeText.text = TextDataManager.Change("MSG_FORMATION_D_TACTICS_SKILL_TACTICS_TYPE_POSSESSION");
                    break;
                case TacticsSkillData.TriggerTacticsType.CENTER_ATTACK:
                    e_TacticsTypeText.text = TextDataManager.Change("MSG_FORMATION_D_TACTICS_SKILL_TACTICS_TYPE_CENTER_ATTACK");
                    break;
                case TacticsSkillData.TriggerTacticsType.SIDE_ATTACK:
                    e_TacticsTypeText.text = TextDataManager.Change("MSG_FORMATION_D_TACTICS_SKILL_TACTICS_TYPE_SIDE_ATTACK");
                    break;
            }

            // Setup EffectType
            switch (tacticsSkill.effect_type)
            {
                // Both ratio effects share one label; only the value line below tells add from
                // subtract.
                case TacticsSkillData.EffectType.SKILL_RATIO_ADD:
                case TacticsSkillData.EffectType.SKILL_RATIO_SUB:
                    e_EffectTypeText.text = TextDataManager.Change("MSG_FORMATION_D_TACTICS_SKILL_EFFECT_TYPE_SKILL_RATIO");
                    break;
            }

			switch(tacticsSkill.effect_type)
			{
				case TacticsSkillData.EffectType.SKILL_RATIO_ADD:
				e_EffectValueText.text = Utility.Format(TextDataManager.Change("MSG_FORMATION_D_TACTICS_SKILL_EFFECT_VALUE_SKILL_RATIO_ADD"), tacticsSkill.gain);
					break;
				case TacticsSkillData.EffectType.SKILL_RATIO_SUB:
					e_EffectValueText.text = Utility.Format(TextDataManager.Change("MSG_FORMATION_D_TACTICS_SKILL_EFFECT_VALUE_SKILL_RATIO_SUB"), tacticsSkill.gain);
					break;
			}            

            // Setup FootballerName
			var data = PcFootballerDataManager.GetPcFootBaller(editTacticsSkill.pcFootballerId);

			// The playing year is appended with a leading space only when it is set; a null year
			// adds nothing.
			string playingYearStr = data.playing_year != null ? " " + data.playing_year: string.Empty;
			e_FootballerNameText.text = Utility.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), data.name, playingYearStr);

			// Parsing the hex string 00A0 gives U+00A0, the no-break space. Every ordinary space
			// in the formatted name is replaced with it, so layout does not wrap the name at those
			// spaces.
			string spaceStr = Convert.ToChar(Convert.ToInt32("00A0", 16)).ToString();
			e_FootballerNameText.text = e_FootballerNameText.text.Replace (" ", spaceStr);

            
            // Setup InvalidFootballerNum
            e_InvalidFootballerNumText.text = invalidFootballerNum <= 0 ? string.Empty : Utility.Format(TextDataManager.Change("MSG_FORMATION_D_TACTICS_SKILL_INVALID_FOOTBALLER_NUM"), invalidFootballerNum);

            // The layout is rebuilt after all texts change, including the invalid count line,
            // which is left empty for a count of zero or less.
            LayoutRebuilder.MarkLayoutForRebuild(this.transform as RectTransform);
        }
    }
}
