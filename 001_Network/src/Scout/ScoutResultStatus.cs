/*
 * Fills a scout result panel with the most recent gacha result held by the scene's messenger:
 * nationality, position and rarity images, level, name, total and up to five skill lines. OnEnable
 * and Refresh both run generate, which always calls clear first, so any early exit leaves a blank
 * panel rather than the previous player's data. The looked-up footballer data is used only within
 * one generate call and its references are dropped at the end. LockTutorialSecondScoutEnd sets the
 * lock button's flag, but every later generate resets it to false, so call it after Refresh, not
 * before.
 */
using UnityEngine.UI;

namespace Scout
{
    public class ScoutResultStatus : ScoutBase
    {
        /// <summary>
        /// Source of the messenger holding the gacha results and of the used-ticket flag; while it
        /// is null, generate only clears the panel.
        /// </summary>
        public ScoutScene eScoutScene;
        // Scout画面
        public RawImage eImageNationality;
        // 国籍
        public RawImage eImagePosition;
        // ポジション
        public RawImage eImageRarity;
        // レアリティ
        public Text eTextLevelTitle;
        // Lv
        public Text eTextLevel;
        // Lv
        public RawImage eImageSpeciality;
        // 得意分野
        public Text eTextName;
        // 選手名
        public Text eTextTotal;
        // トータル
        public Text eTextStatusTitle;
        // ステータス
        public Text eTextSkillTitle;
        // 獲得スキル
        public Text[] eTextSkillLabel;
        // 0,1,2
        public Text[] eTextSkill;
        // 0,1,2
        public Text eTextSetPlaySkillLabel;
        // セットプレーラベル
        public Text eTextSetPlaySkill;
        // セットプレー
        public Text eTextPassiveSkillLabel;
        // パッシブラベル
        public Text eTextPassiveSkill;
        // パッシブ
        public LockButton eLockButtonData;
        // Buttonコンポーネント

        private void OnEnable()
        {
            // Rebuilds the panel every time the object is enabled, so it always shows the result
            // current at that moment.
            this.generate();
        }

        public override void SetActive(bool active)
        {
            base.SetActive(active);
            // Deactivating runs the base handling first and then blanks every widget, so the panel
            // holds nothing while hidden.
            if (!active)
            {
                this.clear();
            }
        }

        public void Refresh()
        {
            // Lets callers re-read the latest result without toggling the object off and on.
            this.generate();
        }

        private void generate()
        {
            // Clearing first means each return below leaves empty widgets instead of stale ones.
            this.clear();
            if (null == this.eScoutScene)
            {
                return;
            }
            if (null != this.eLockButtonData)
            {
                // Any lock set by LockTutorialSecondScoutEnd lasts only until the next generate.
                this.eLockButtonData.mLocked = false;
            }
            Scout.Messanger messanger = this.eScoutScene.GetMessanger();
            OwnedFootballerData ownedData = null;
            // The result list must exist, the last index must be below Count and that entry must
            // be non-null; for example Count 10 with index 9 passes, while index 10 skips the
            // lookup and leaves ownedData null.
            if (null != messanger && null != messanger.mOriginalGachaResults && messanger.mOriginalGachaResults.Count > messanger.mOriginalGachaResultLastIndex && null != messanger.mOriginalGachaResults[messanger.mOriginalGachaResultLastIndex])
            {
                // Converts the raw result into owned footballer data, passing along whether the
                // player's own ticket was used and the day-free flag.
                ownedData = ScoutScene.GetOwnedFootballerData(messanger.mOriginalGachaResults[messanger.mOriginalGachaResultLastIndex], this.eScoutScene.m_UsedMyTicket, messanger.mIsDayFree);
            }
            if (null == ownedData || null == ownedData.commonData)
            {
                // A conversion that returned an object without commonData is still emptied before
                // returning, the same as at the end of a successful run.
                if (null != ownedData)
                {
                    ownedData.pcData = null;
                    ownedData.commonData = null;
                    ownedData.dynamicData = null;
                    ownedData.levelData = null;
                    ownedData = null;
                }
                return;
            }
            // 国籍を取得.
            if (null != this.eImageNationality)
            {
                // Each image is set from an id in commonData through the shared GameCommonManager
                // helpers; a missing widget is simply skipped.
                GameCommonManager.SetNationalityImage(this.eImageNationality.gameObject, ownedData.commonData.nationality_id, true);
            }
            // ポジションを取得.
            if (null != this.eImagePosition)
            {
                GameCommonManager.SetPositionImage(this.eImagePosition.gameObject, ownedData.commonData.position_id);
            }
            // レアリティを取得.
            if (null != this.eImageRarity)
            {
                GameCommonManager.SetRareStarImage(this.eImageRarity.gameObject, ownedData.commonData.rarity_id);
            }
            if (null != this.eTextLevelTitle)
            {
                this.eTextLevelTitle.text = TextDataManager.Change("MSG_GACHARESULT_T_CHECK32");
            }
            if (null != this.eTextLevel)
            {
                // The level number is inserted into a localized template, while the title above it
                // is a separate fixed string.
                this.eTextLevel.text = StringFormatter.Format(TextDataManager.Change("MSG_GACHARESULT_T_CHECK33"), ownedData.level);
            }
            if (null != this.eImageSpeciality)
            {
                // The helper's boolean result decides visibility, so when it returns false the
                // speciality image is hidden, not shown empty.
                this.eImageSpeciality.gameObject.SetActive(GameCommonManager.SetRarityShortImage(this.eImageSpeciality.gameObject, ownedData.commonData.other_pc_footballers_specialty_id));
            }
            // 選手名を取得.
            if (null != this.eTextName)
            {
                // The name template also takes the playing year, so both appear together in one
                // text.
                this.eTextName.text = StringFormatter.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), ownedData.commonData.name, ownedData.commonData.playing_year);
            }
            // 合計を表示
            if (null != this.eTextTotal)
            {
                // The total comes from GetTotal on the owned data, not from a field in commonData.
                this.eTextTotal.text = StringFormatter.Format(TextDataManager.Change("MSG_GACHARESULT_T_CHECK35"), ownedData.GetTotal());
            }
            // ステータスタイトルを表示
            if (null != this.eTextStatusTitle)
            {
                this.eTextStatusTitle.text = TextDataManager.Change("MSG_GACHARESULT_T_CHECK31");
            }
            // 獲得スキル
            if (null != this.eTextSkillTitle)
            {
                this.eTextSkillTitle.text = TextDataManager.Change("MSG_GACHARESULT_T_CHECK36");
            }
            if (null != this.eTextSkillLabel)
            {
                // Indexes 0, 1 and 2 directly, so a non-null label array needs at least three
                // entries, even though clear loops over any length.
                if (null != eTextSkillLabel[0])
                {
                    this.eTextSkillLabel[0].text = TextDataManager.Change("MSG_PLAYERSTATUS_T_SKILL_HEADLINE_01");
                }
                if (null != eTextSkillLabel[1])
                {
                    this.eTextSkillLabel[1].text = TextDataManager.Change("MSG_PLAYERSTATUS_T_SKILL_HEADLINE_02");
                }
                if (null != eTextSkillLabel[2])
                {
                    this.eTextSkillLabel[2].text = TextDataManager.Change("MSG_PLAYERSTATUS_T_SKILL_HEADLINE_03");
                }
            }
            // The skill array itself is indexed without a null check, so it must be assigned with
            // at least three entries.
            if (null != this.eTextSkill[0])
            {
                // Passing 0 as the passive id keeps the lookup in the active skill table whenever
                // the skill id is positive.
                setSkillInfo(ownedData.commonData.skill_id1, 0, ref this.eTextSkill[0]);
            }
            if (null != this.eTextSkill[1])
            {
                setSkillInfo(ownedData.commonData.skill_id2, 0, ref this.eTextSkill[1]);
            }
            if (null != this.eTextSkill[2])
            {
                setSkillInfo(ownedData.commonData.skill_id3, 0, ref this.eTextSkill[2]);
            }
            // セットプレーのテキスト.
            if (null != this.eTextSetPlaySkillLabel)
            {
                this.eTextSetPlaySkillLabel.text = TextDataManager.Change("MSG_PLAYERSTATUS_T_SKILL_HEADLINE_04");
            }
            if (null != this.eTextSetPlaySkill)
            {
                // The set-play skill also uses the active skill table through setSkillInfo.
                setSkillInfo(ownedData.commonData.setplay_skill_id, 0, ref this.eTextSetPlaySkill);
            }
            // パッシブのテキスト.
            if (null != this.eTextPassiveSkillLabel)
            {
                this.eTextPassiveSkillLabel.text = TextDataManager.Change("MSG_PLAYERSTATUS_T_SKILL_HEADLINE_05");
            }
            if (null != this.eTextPassiveSkill)
            {
                // A skill id of 0 makes setSkillInfo read the passive table instead, using
                // passive_skill_id.
                setSkillInfo(0, ownedData.commonData.passive_skill_id, ref this.eTextPassiveSkill);
            }
            // ownedData is never null here; its data references are cleared so none outlive this
            // call.
            if (null != ownedData)
            {
                ownedData.pcData = null;
                ownedData.commonData = null;
                ownedData.dynamicData = null;
                ownedData.levelData = null;
                ownedData = null;
            }
        }

        /// <summary>
        /// Chooses the table by skill_id: for example 12 reads SkillDataManager and ignores the
        /// passive id, while 0 with passive id 5 reads PassiveSkillDataManager. A found name is
        /// formatted and shown; a missing entry hides the text object, which stays hidden until a
        /// later call finds a name.
        /// </summary>
        private void setSkillInfo(int skill_id, int passive_skill_id, ref Text skill)
        {
            if (null != skill)
            {
                string name;
                if (skill_id > 0)
                {
                    SkillData skillData = SkillDataManager.Get(skill_id);
                    name = ((null == skillData) ? null : skillData.name);
                }
                else
                {
                    PassiveSkillData psData = PassiveSkillDataManager.Get(passive_skill_id);
                    name = ((null == psData) ? null : psData.name);
                }
                if (null != name)
                {
                    skill.text = StringFormatter.Format(TextDataManager.Change("MSG_GACHARESULT_T_CHECK41"), name);
                    skill.gameObject.SetActive(true);
                }
                else
                {
                    skill.gameObject.SetActive(false);
                }
            }
        }

        public void LockTutorialSecondScoutEnd()
        {
            if (null != this.eLockButtonData)
            {
                // Only sets the flag; generate clears it again, so this must follow the last
                // Refresh or enable.
                this.eLockButtonData.mLocked = true;
            }
        }

        /// <summary>
        /// Blanks every text and drops every texture but leaves active states alone, so a skill
        /// line hidden by setSkillInfo stays hidden until it is regenerated.
        /// </summary>
        private void clear()
        {
            if (null != this.eImageNationality)
            {
                this.eImageNationality.texture = null;
            }
            if (null != this.eImagePosition)
            {
                this.eImagePosition.texture = null;
            }
            if (null != this.eImageRarity)
            {
                this.eImageRarity.texture = null;
            }
            if (null != this.eTextLevelTitle)
            {
                this.eTextLevelTitle.text = string.Empty;
            }
            if (null != this.eTextLevel)
            {
                this.eTextLevel.text = string.Empty;
            }
            if (null != this.eTextName)
            {
                this.eTextName.text = string.Empty;
            }
            if (null != this.eTextTotal)
            {
                this.eTextTotal.text = string.Empty;
            }
            if (null != this.eTextStatusTitle)
            {
                this.eTextStatusTitle.text = string.Empty;
            }
            if (null != this.eTextSkillTitle)
            {
                this.eTextSkillTitle.text = string.Empty;
            }
            if (null != this.eTextSkillLabel)
            {
                // Unlike generate, this loops over the whole array, so any extra labels beyond
                // three are blanked too.
                for (int i = 0; i < eTextSkillLabel.Length; ++i)
                {
                    if (null != this.eTextSkillLabel[i])
                    {
                        this.eTextSkillLabel[i].text = string.Empty;
                    }
                }
            }
            if (null != this.eTextSkill)
            {
                for (int j = 0; j < eTextSkill.Length; ++j)
                {
                    if (null != this.eTextSkill[j])
                    {
                        this.eTextSkill[j].text = string.Empty;
                    }
                }
            }
            if (null != this.eTextSetPlaySkillLabel)
            {
                this.eTextSetPlaySkillLabel.text = string.Empty;
            }
            if (null != this.eTextSetPlaySkill)
            {
                this.eTextSetPlaySkill.text = string.Empty;
            }
            if (null != this.eTextPassiveSkillLabel)
            {
                this.eTextPassiveSkillLabel.text = string.Empty;
            }
            if (null != this.eTextPassiveSkill)
            {
                this.eTextPassiveSkill.text = string.Empty;
            }
            if (null != this.eImageSpeciality)
            {
                // The speciality image loses its texture here, but whether it is shown is decided
                // only in generate.
                this.eImageSpeciality.texture = null;
            }
        }
    }
}
