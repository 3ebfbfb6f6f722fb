/*
 * Fills a detail panel for one scout pickup unit. For a footballer, it builds a temporary
 * OwnedFootballerData from a substituted id and shows nationality, position, rarity image, name,
 * three skill lines, a set-play line and a passive line. It then drops the player's data
 * references. For an item, it hides the player block and shows the substituted item's name on the
 * first line. Lines with no skill or item are hidden rather than blanked, and SetActive(false)
 * empties texts and images through clear.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scout
{
    public class ScoutDetailStatus : ScoutBase
{
        /// <summary>
        /// Init indexes eTextSkill directly with these values, so the array must be assigned with
        /// at least MAX (3) entries.
        /// </summary>
        enum TextSkillIndex
        {
            SKILL_1,
            SKILL_2,
            SKILL_3,
            MAX,
        }

        public GameObject ePlayerInfo;
        public RawImage eImageNationality;
        public RawImage eImagePosition;
        public RawImage eImageSpeciality;
        public Text eTextName;
        public Text eTextSkillTitle;
        public Text[] eTextSkill;
        public Text eTextSetPlaySkill;
        public Text eTextPassiveSkill;


        public override void SetActive(bool active)
        {
            base.SetActive(active);
            if (active == false) { clear(); }
        }

        /// <summary>
        /// Does nothing for a null unit, or for a target type that is neither a footballer category
        /// nor an item. Footballer types other than PC and max build no player, so only ePlayerInfo
        /// is switched on.
        /// </summary>
        public void Init(PickupUnits unit)
        {
            if (unit == null) { return; }

            if (ScoutScene.IsCategoryFootballer(unit.target_type) == true)
            {
                if (ePlayerInfo != null) { ePlayerInfo.SetActive(true); }
                
                OwnedFootballerData player = null;

                if (unit.target_type == ScoutScene.TargetTypePcFootballer)
                {
                    // The id goes through the substitute table first, and the built player is set
                    // up at LEVEL_1.
                    int substitute_pc_footballer_id = SubstituteFootballerDataManager.Substitute(unit.target_value, true);
                    player = new OwnedFootballerData(0L, 0, OwnedFootballerType.Pc, substitute_pc_footballer_id);
                    if (player != null)
                    {
                        player.SetupMyTeam(OwnedFootballerData.LEVEL_1);
                    }
                }
                else if (unit.target_type == ScoutScene.TargetTypeMaxFootballer)
                {
                    // A null lookup leaves player null, which skips the whole display block below.
                    MaxFootballerData max_footballer = MaxFootballerDataManager.Get(unit.target_value);
                    if (max_footballer != null)
                    {
                        // Max footballers are built from the pc_footballer_id they carry,
                        // substituted the same way, and then set up from the max record.
                        int substitute_pc_footballer_id = SubstituteFootballerDataManager.Substitute(max_footballer.pc_footballer_id, true);
                        player = new OwnedFootballerData(0L, 0, OwnedFootballerType.Pc, substitute_pc_footballer_id);
                        if (player != null)
                        {
                            player.SetupMaxFootballer(max_footballer);
                        }
                        max_footballer = null;
                    }
                }

                if (player != null && player.commonData != null)
                {
                    if (eImageNationality != null) { GameCommonManager.SetNationalityImage(eImageNationality.gameObject, player.commonData.nationality_id, true); }
                    if (eImagePosition != null) { GameCommonManager.SetPositionImage(eImagePosition.gameObject, player.commonData.position_id); }
                    // The rarity image stays visible only when SetRarityShortImage returns true.
                    if (eImageSpeciality != null) { eImageSpeciality.gameObject.SetActive(GameCommonManager.SetRarityShortImage(eImageSpeciality.gameObject, player.commonData.other_pc_footballers_specialty_id)); }
                    if (eTextName != null) { eTextName.text = A.CommonUtil.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), player.commonData.name, player.commonData.playing_year); }

                    if (eTextSkillTitle != null) { eTextSkillTitle.text = TextDataManager.Change("MSG_GACHA_T_MAIN_05"); }

                    TextSkillIndex text_index = TextSkillIndex.SKILL_1;
                    // Passing 0 as the passive id makes setSkillInfo use skill_id alone, and a
                    // skill_id of 0 hides the line.
                    if (eTextSkill[(int)text_index] != null) { setSkillInfo(player.commonData.skill_id1, 0, ref eTextSkill[(int)text_index]); }
                    text_index = TextSkillIndex.SKILL_2;
                    if (eTextSkill[(int)text_index] != null) { setSkillInfo(player.commonData.skill_id2, 0, ref eTextSkill[(int)text_index]); }
                    text_index = TextSkillIndex.SKILL_3;
                    if (eTextSkill[(int)text_index] != null) { setSkillInfo(player.commonData.skill_id3, 0, ref eTextSkill[(int)text_index]); }

                    if (eTextSetPlaySkill != null) { setSkillInfo(player.commonData.setplay_skill_id, 0, ref eTextSetPlaySkill); }
                    // Passing 0 as skill_id routes this line to the passive-skill lookup.
                    if (eTextPassiveSkill != null) { setSkillInfo(0, player.commonData.passive_skill_id, ref eTextPassiveSkill); }
                }

                // Drops the data references held by this temporary player once its values are in
                // the texts.
                if (player != null)
                {
                    player.pcData = null;
                    player.commonData = null;
                    player.dynamicData = null;
                    player.levelData = null;
                    player = null;
                }
            }
            else if (unit.target_type == ScoutScene.TargetTypeItem)
            {
                ePlayerInfo.SetActive(false);

                // Items show no player block; only the title and the first line carry item data.
                if (eTextSkillTitle != null) { eTextSkillTitle.text = TextDataManager.Change("MSG_GACHA_T_MAIN_20"); }

                TextSkillIndex text_index = TextSkillIndex.SKILL_1;
                if (eTextSkill[(int)text_index] != null)
                {
                    int substitute_item_id = SubstituteItemDataManager.Substitute(unit.target_value, true);
                    setItemInfo(substitute_item_id, ref eTextSkill[(int)text_index]);
                }
                text_index = TextSkillIndex.SKILL_2;
                // setItemInfo with 0 hides the line, so the remaining lines disappear for items.
                if (eTextSkill[(int)text_index] != null) { setItemInfo(0, ref eTextSkill[(int)text_index]); }
                text_index = TextSkillIndex.SKILL_3;
                if (eTextSkill[(int)text_index] != null) { setItemInfo(0, ref eTextSkill[(int)text_index]); }
                if (eTextSetPlaySkill != null) { setItemInfo(0, ref eTextSetPlaySkill); }
                if (eTextPassiveSkill != null) { setItemInfo(0, ref eTextPassiveSkill); }
            }
        }

        /// <summary>
        /// Shows one skill line. skill_id wins when it is positive; otherwise passive_skill_id is
        /// looked up, and when both are 0 or less the line is hidden. Example: (0, 12) looks up
        /// passive skill 12. If the lookup yields no name, the line is still shown with its
        /// previous text.
        /// </summary>
        void setSkillInfo(int skill_id, int passive_skill_id, ref Text skill)
        {
            if( skill == null) { return; }

            if (skill_id > 0 || passive_skill_id > 0)
            {
                string name;
                if (skill_id > 0) {
                    name = DataBase.ManagerBase<SkillDataManager, SkillData>.Get(skill_id)?.name;
                } else {
                    name = DataBase.ManagerBase<PassiveSkillDataManager, PassiveSkillData>.Get(passive_skill_id)?.name;
                }
                if (name != null) { skill.text = A.CommonUtil.Format(TextDataManager.Change("MSG_GACHA_T_MAIN_06"), name); }
                skill.gameObject.SetActive(true);
            }
            else
            {
                skill.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// A positive id shows the item name in MSG_GACHA_T_MAIN_21, and any other id hides the
        /// line. A missing item record leaves the old text but still shows the line.
        /// </summary>
        void setItemInfo(int item_id, ref Text skill)
        {
            if (skill == null) { return; }

            if (item_id > 0)
            {
                ItemData item_data_ = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(item_id);
                if (item_data_ != null) { skill.text = A.CommonUtil.Format(TextDataManager.Change("MSG_GACHA_T_MAIN_21"), item_data_.name); }
                item_data_ = null;
                skill.gameObject.SetActive(true);
            }
            else
            {
                skill.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Blanks textures and texts only; which lines and blocks are active is left for the next
        /// Init to set.
        /// </summary>
        void clear()
        {
            if (eImageNationality != null ) { eImageNationality.texture = null; }
            if (eImagePosition != null) { eImagePosition.texture = null; }
            if (eImageSpeciality != null) { eImageSpeciality.texture = null; }
            if (eTextName != null) { eTextName.text = string.Empty; }

            if (eTextSkillTitle != null) { eTextSkillTitle.text = string.Empty; }

            if (eTextSkill != null)
            {
                for (int i = 0; i < eTextSkill.Length; ++i)
                {
                    if (eTextSkill[i] != null) { eTextSkill[i].text = string.Empty; }
                }
            }

            if (eTextSetPlaySkill != null) { eTextSetPlaySkill.text = string.Empty; }
            if (eTextPassiveSkill != null) { eTextPassiveSkill.text = string.Empty; }
        }
    }
}
