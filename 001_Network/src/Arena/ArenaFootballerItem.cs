/*
 * Fills one footballer row in an arena list: rarity star, position, specialty badge, nationality
 * flag, name with playing year, weight, and a boost-gain indicator. SetFootballerParams stores the
 * team, owned footballer, passive skill and texture dictionaries, then runs initUI. initUI hides
 * the row, stops if the footballer or its common data is missing, calls each setter in turn and
 * shows the row again. Each setter checks its own inputs and target widget and returns quietly
 * when any is missing, so a row can appear with some parts left as they were.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DataBase;

namespace Arena
{
    public class ArenaFootballerItem : MonoBehaviourBase
    {
        /// <summary>
        /// One dictionary per image kind, keyed by int. Init must run before use, because
        /// isValidTextureDictParam rejects any null dictionary and the four image setters then do
        /// nothing.
        /// </summary>
        [System.Serializable]
        public class TextureDictParam
        {
            public Dictionary<int, Texture> m_RareStarImage;
            public Dictionary<int, Texture> m_PositionImage;
            public Dictionary<int, Texture> m_RarityShortImage;
            public Dictionary<int, Texture> m_NationalityImage;

            public void Init()
            {
                m_RareStarImage = new Dictionary<int, Texture>();
                m_PositionImage = new Dictionary<int, Texture>();
                m_RarityShortImage = new Dictionary<int, Texture>();
                m_NationalityImage = new Dictionary<int, Texture>();
            }
        }

        [SerializeField]
        private GameObject e_footballerItem;

        [SerializeField]
        private RectTransform e_footballerItemRectTrans;

        /// <summary>
        /// Exposes the row's RectTransform to callers; only this class can assign it.
        /// </summary>
        public RectTransform eFootballerItemRectTrans 
        {
            get { return e_footballerItemRectTrans; }
            private set { e_footballerItemRectTrans = value; }
        }

        [SerializeField]
        private RawImage e_nationalityFlag;

        [SerializeField]
        private RawImage e_position;

        [SerializeField]
        private RawImage e_speciality;

        [SerializeField]
        private RawImage e_rareIcon;

        [SerializeField]
        private Text e_nameText;

        [SerializeField]
        private Text e_weightText;

        [SerializeField]
        private GameObject e_boostIndicator;

        [SerializeField]
        private Text e_boostGainText;

        /// <summary>
        /// These four fields are assigned only in SetFootballerParams and read by the setters
        /// during initUI.
        /// </summary>
        private TeamData m_teamData;
        private OwnedFootballerData m_footballerData;
        private PassiveSkill m_passiveSkill;
        private TextureDictParam m_textureDictParam;

        public void SetFootballerParams(
                TeamData team_data,
                OwnedFootballerData footballer_data,
                PassiveSkill passive_skill,
                TextureDictParam texture_dict_param)
        {
            m_teamData = team_data;
            m_footballerData = footballer_data;
            m_passiveSkill = passive_skill;
            m_textureDictParam = texture_dict_param;
            // initUI runs again on every call, so the same row object can be refilled for another
            // footballer.
            initUI();
        }

        /// <summary>
        /// UI描画の初期化.
        /// </summary>
        private void initUI()
        {
            if (e_footballerItem != null)
            {
                e_footballerItem.SetActive(false);
            }

            // Only the footballer data gates the whole row. Team data and textures are checked
            // separately inside the setters that need them.
            if (!isValidFootballerData())
            {
                return;
            }

            setRare();
            setPosition();
            setName();
            setRarityType();
            setNationality();
            setWeight();
            setBoostIndicator();

            if (e_footballerItem != null)
            {
                e_footballerItem.SetActive(true);
            }

        }

        /// <summary>
        /// Team data is used only by extraBoostGain. When it is null the gain is 0 and the boost
        /// indicator is hidden.
        /// </summary>
        private bool isValidTeamData()
        {
            if (m_teamData == null)
            {
                return (false);
            }

            return (true);
        }

        private bool isValidFootballerData()
        {
            if (m_footballerData == null || m_footballerData.commonData == null)
            {
                return (false);
            }

            return (true);
        }

        private bool isValidTextureDictParam()
        {
            if (m_textureDictParam == null
                    || m_textureDictParam.m_RareStarImage == null
                    || m_textureDictParam.m_PositionImage == null
                    || m_textureDictParam.m_RarityShortImage == null
                    || m_textureDictParam.m_NationalityImage == null
                    )
            {
                return (false);
            }

            return (true);
        }

        /// <summary>
        /// レアリティ.
        /// </summary>
        private void setRare()
        {
            if (!isValidFootballerData())
            {
                return;
            }

            if (!isValidTextureDictParam())
            {
                return;
            }

            if (e_rareIcon == null)
            {
                return;
            }

            // An unknown rarity id returns before the helper call, so the star icon keeps whatever
            // it showed before.
            RarityData rarityData = RarityDataManager.Get(m_footballerData.commonData.rarity_id);
            if (rarityData == null)
            {
                return;
            }

            GameCommonManager.SetRareStarImage(
                ref m_textureDictParam.m_RareStarImage,
                e_rareIcon.gameObject,
                rarityData.id);

        }

        /// <summary>
        /// ポジション.
        /// </summary>
        private void setPosition()
        {
            if (!isValidFootballerData())
            {
                return;
            }

            if (!isValidTextureDictParam())
            {
                return;
            }

            if (e_position == null)
            {
                return;
            }

            // The stored position id is cast to the PositionId enum that the helper takes.
            GameCommonManager.SetPositionImage(
                ref m_textureDictParam.m_PositionImage,
                e_position.gameObject,
                (PositionId)m_footballerData.commonData.position_id);
        }

        /// <summary>
        /// 選手の名前.
        /// </summary>
        private void setName()
        {
            if (!isValidFootballerData())
            {
                return;
            }

            if (e_nameText == null)
            {
                return;
            }

            // The localized format receives the name first and the playing year second.
            e_nameText.text = string.Format(
                TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"),
                m_footballerData.commonData.name,
                m_footballerData.commonData.playing_year
            );
        }

        /// <summary>
        /// レアリティタイプ.
        /// </summary>
        private void setRarityType()
        {
            if (!isValidFootballerData())
            {
                return;
            }

            if (!isValidTextureDictParam())
            {
                return;
            }

            if (e_speciality == null)
            {
                return;
            }

            // The rarity lookup only gates the badge: an unknown rarity id leaves it untouched,
            // while the badge itself is chosen by the specialty id below.
            RarityData rarityData = RarityDataManager.Get(m_footballerData.commonData.rarity_id);
            if (rarityData == null)
            {
                return;
            }

            bool visible = GameCommonManager.SetRarityShortImage(
                ref m_textureDictParam.m_RarityShortImage,
                e_speciality.gameObject,
                m_footballerData.commonData.other_pc_footballers_specialty_id
                );

            // The helper's return value decides whether the specialty badge is shown at all.
            e_speciality.gameObject.SetActive(visible);
        }

        /// <summary>
        /// 国籍.
        /// </summary>
        private void setNationality()
        {
            if (!isValidFootballerData())
            {
                return;
            }

            if (!isValidTextureDictParam())
            {
                return;
            }

            if (e_nationalityFlag == null)
            {
                return;
            }

            GameCommonManager.SetNationalityImage(
                ref m_textureDictParam.m_NationalityImage,
                e_nationalityFlag.gameObject,
                m_footballerData.commonData.nationality_id);
        }

        /// <summary>
        /// 体重.
        /// </summary>
        private void setWeight()
        {
            if (!isValidFootballerData())
            {
                return;
            }

            if (e_weightText == null)
            {
                return;
            }
            e_weightText.text = string.Format(
                TextDataManager.Change("MSG_COMMON_T_PLAYER_WEIGHT_NUM"),
                m_footballerData.commonData.weight);
        }

        /// <summary>
        /// ブーストチェンジインジケーターの描画.
        /// </summary>
        private void setBoostIndicator()
        {
            if (!isValidFootballerData())
            {
                return;
            }

            if (e_boostIndicator != null)
            {
                int gain = extraBoostGain();
                // The indicator shows only for a positive gain. The gain text is rewritten only
                // when visible, so a hidden indicator keeps its last text.
                bool visible = gain > 0;
                if( visible ){
					string fmt = TextDataManager.Change ("MSG_COMMON_T_BOOST_GAIN_FORMAT");
                    e_boostGainText.text = string.Format(fmt, gain);
				}
                // SetActive is called only when the visibility actually changes.
                if (e_boostIndicator.activeSelf != visible)
                {
                    e_boostIndicator.SetActive(visible);
                }
            }
        }

        /// <see cref="ArenaUtility.PrepareBoostChange(int, OwnedFootballerData, TeamData)"/>
        /// <returns>changeCnt</returns>
        private int extraBoostGain()
        {
            if (!isValidTeamData())
            {
                return 0;
            }

            if (!isValidFootballerData())
            {
                return 0;
            }

            PcFootballerData dbFootballerData = PcFootballerDataManager.Get(m_footballerData.footballer_id);
            if (dbFootballerData == null)
            {
                return 0;
            }

            // The returned value has 100 subtracted to get the gain beyond it, then the passive
            // skill's extra gain is added. For example, a result of 115 and an ExtraBoostGain of 5
            // give 20, which is shown.
            int preActivateBoostGain = ArenaUtility.ApplyFieldEffect(
                    ArenaDataManager.GetCachedArenaRankingID(),
                    dbFootballerData,
                    m_teamData
                    );
            int normalBoostGain = preActivateBoostGain - 100;
            return normalBoostGain + m_passiveSkill.ExtraBoostGain;
        }

    }
}
