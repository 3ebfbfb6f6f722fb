/*
 * Fills one scout result panel from an ArenaGachaResult and opens a detail view when tapped. For a
 * null result SetParam hides everything; otherwise it sets the expected-value gauge and change
 * label and fills the item or footballer part by target type. It also picks the rank badge from
 * the panel index. OnPanelClick uses the stored result to open an item dialog or a profile window,
 * and a static flag allows one profile window at a time across all panels.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Arena {
    public class ArenaScoutAwardPanel : MonoBehaviour {
        public AwardIcon eIcon;
        public Text eItemNameText;
        public RectTransform eItemNameTrans;
        public Text eNumText;
        public GameObject eNormalItemObj;
        public GameObject eFootballerObj;
        public RawImage eIconPosition;
        public RawImage eIconSpecialty;
        public RawImage eIconFlag;
        public RawImage eIconRare;
        public Button ePanelButton;
        public Text eTextShort3;
        public Text eFootballerName;

        public Transform eGaugeRoot;
        public Transform eEmptyGaugeRoot;
        public Text eChangeInfoText;
        public RectTransform eNumPanelRoot;
        public Text eOrderText;
        public GameObject eOrderPart;
        public GameObject eAwardPart;
        public GameObject eGaugePart;
        ArenaGachaResult m_param;
        /// <summary>
        /// Static, so every panel shares it: set while a profile window opened from any panel is
        /// up, and cleared by that window's close callback.
        /// </summary>
        static bool m_isProfileExists = false;

        public void SetParam(ArenaGachaResult param, int index) {
            eNormalItemObj.SetActive(false);
            eFootballerObj.SetActive(false);

            // Re-read from this object on every call, replacing any value assigned in the
            // inspector.
            ePanelButton = this.gameObject.GetComponent<Button>();

            m_param = param;

            // m_param is already null here, so OnPanelClick does nothing for an empty panel.
            if (param == null) {
                eOrderPart.SetActive(false);
                eAwardPart.SetActive(false);
                eGaugePart.SetActive(false);
                ePanelButton.enabled = false;
                return;
            }

            eOrderPart.SetActive(true);
            eAwardPart.SetActive(true);
            eGaugePart.SetActive(true);
            ePanelButton.enabled = true;

            // Gauge child i is filled when i < expected_value_level. For example, level 3 with 5
            // children fills 0 to 2, the empty-gauge children 3 and 4 get full alpha, and 0 to 2
            // get zero alpha. eEmptyGaugeRoot must have at least as many children as eGaugeRoot.
            for (int i = 0; i < eGaugeRoot.childCount; i++) {
                eGaugeRoot.GetChild(i).gameObject.SetActive(i < param.expected_value_level);

                if(i >= param.expected_value_level) {
                    eEmptyGaugeRoot.GetChild(i).gameObject.GetComponent<Image>().color = new Color(255.0f, 255.0f, 255.0f, 255.0f);
                }
                else {
                    eEmptyGaugeRoot.GetChild(i).gameObject.GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
                }
                
            }

            // 0 hides the change label and 1 or 2 shows the up or down text; any other value
            // leaves the label as it was.
            switch (param.expected_value_movement) {
                case 0:
                    eChangeInfoText.gameObject.SetActive(false);
                    break;
                case 1:
                    eChangeInfoText.gameObject.SetActive(true);
                    eChangeInfoText.text = TextDataManager.Change("MSG_ARENA_T_SCOUT_EXPECTED_VALUE_UP");
                    break;
                case 2:
                    eChangeInfoText.gameObject.SetActive(true);
                    eChangeInfoText.text = TextDataManager.Change("MSG_ARENA_T_SCOUT_EXPECTED_VALUE_DOWN");
                    break;
                default:
                    break;
            }

            // Only item and footballer targets fill a part; for any other type both parts stay
            // hidden from the start of SetParam.
            switch ((TARGET_TYPE)param.target_type)
            {
                case TARGET_TYPE.ITEM:
                    setItem(param);
                    break;
                //選手
                case TARGET_TYPE.FOOTBALLER:
                    setFootBaller(param);
                    break;
                default:
                    break;
            }

            // Indices 0 to 2 each light their own badge child, and any index from 3 up lights
            // child 3 alone; for example, index 1 shows child 1 and index 5 shows child 3.
            for (int i = 0; i < eNumPanelRoot.childCount; i++) {
                eNumPanelRoot.GetChild(i).gameObject.SetActive(i == index && index < 3 || i == 3 && !(index < 3));
            }

            // Text comes from the zero-based index plus one, so index 4 gives "5th"; lower indices
            // leave eOrderText unchanged.
            if (index >= 3) {
                eOrderText.text = (index + 1) + "th";
            }

        }

        /// <summary>
        /// 交換所（アイテム）データセット
        /// </summary>
        private void setItem(ArenaGachaResult param)
        {
            eNormalItemObj.SetActive(true);
            // target_value is the item id; the icon comes from the award item built from the same
            // result.
            ItemData itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(param.target_value);

            AwardItem item = ArenaClassAwardsDataManager.GetAwardItem(param);

            eIcon.SetParam(item);

            eNumText.text = string.Format(TextDataManager.Change("MSG_ARENA_B_LEAGUE_AWARDS_NUM"), param.cnt);
            eItemNameText.text = itemData.name;

            //サイズ調整
            eNumText.fontSize = eItemNameText.fontSize;

            // The count text first takes the name's font size, then shrinks by the ratio of
            // available to preferred name width; for example, 240 over 300 gives 0.8, so size 30
            // becomes floor(24.0) = 24.
            if (eItemNameText.preferredWidth > eItemNameTrans.sizeDelta.x) {
                float proportionOfFontSize = eItemNameTrans.sizeDelta.x / eItemNameText.preferredWidth;
                eNumText.fontSize = (int)Mathf.Floor(1.0f * eNumText.fontSize * proportionOfFontSize);
            }
        }

        private void setFootBaller(ArenaGachaResult param)
        {
            eFootballerObj.SetActive(true);
            CommonFootballerData footballerData = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(param.target_value);

            string footballerPlayingYear = string.Empty;
            // The playing year is added after a space only when present, so a name without a year
            // gets no extra space.
            if (footballerData.playing_year != null) {
                footballerPlayingYear = " " + footballerData.playing_year;
            }
            eFootballerName.text = string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"),
                 footballerData.name,
                 footballerPlayingYear
             );

            //ポジション
            if (eIconPosition != null)
            {
                GameCommonManager.SetPositionImage(eIconPosition.gameObject, footballerData.position_id);
            }

            //星
            if (eIconRare != null)
            {
                GameCommonManager.SetRareStarImage(eIconRare.gameObject, footballerData.rarity_id);
            }

            //国籍
            if (eIconFlag != null)
            {
                GameCommonManager.SetNationalityImage(eIconFlag.gameObject, footballerData.nationality_id, true);
            }
            
            //得意プレー
            if (!GameCommonManager.SetRarityShortImage(eIconSpecialty.gameObject, footballerData.other_pc_footballers_specialty_id))
            {
                // Hidden when the setter reports that it set no specialty image.
                eIconSpecialty.gameObject.SetActive(false);
            }

            string lvStr = TextDataManager.Change("MSG_COMMON_T_LEVEL");
            // The common level text followed by param.cnt, formatted as a level number.
            eTextShort3.text = lvStr + string.Format(TextDataManager.Change("MSG_TEAMTRAINING__RESULT_T_LVNUM"), param.cnt);
        }

        public void OnPanelClick() {
            // No detail view opens while any dialog is already open.
            if (DialogManager.mInstance.IsExistDialogAll) {
                return;
            }

            if (m_param == null) {
                return;
            }



            // Type ids here come from game constant data, not TARGET_TYPE; both PC and MAX
            // footballer types open a profile.
            if (m_param.target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
            {
                ItemStack itemStack = new ItemStack(m_param.target_value, m_param.cnt);
                Sound.PlayDecideSE();

                // The item dialog gets the target id and count with an OK button; its result is
                // ignored.
                DialogManager.mInstance.CallItemUseSell(ItemDialog.ButtonType.Ok, itemStack, (d, r) => { });
            }
            else if (m_param.target_type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue ||
                     m_param.target_type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue)
            {
                // Another panel's profile window is still open.
                if (m_isProfileExists)
                {
                    return;
                }

                m_isProfileExists = true;

                ProfileWindow profile_window = ProfileWindow.InstantiateProfileWindow();
                if (profile_window != null) {
                    profile_window.gameObject.SetActive(true);
                    profile_window.Init(
                        m_param.target_type, m_param.target_value, m_param.cnt,
                             (_player) => {
                                 // Closing the profile deletes the window and clears the shared
                                 // flag, so any panel can open one again.
                                 ProfileWindow.DeleteProfileWindow(profile_window);
                                 m_isProfileExists = false;
                             },
                        ProfileWindow.Type.AWARD, false, null, null);
                }
            }
        }
    }
}
