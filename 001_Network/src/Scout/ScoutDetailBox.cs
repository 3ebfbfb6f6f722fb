/*
 * Shows a box-gacha summary panel. For each of eight rarity tiers it displays amount − num against
 * amount from the scene's messanger data, and it offers Reset only when those differences sum to
 * zero. generate builds the panel whenever the object is enabled, and SetActive(false) wipes its
 * texts through clear. Pressing Reset opens a confirmation dialog whose callback stores its result
 * in m_dialogResult. Update polls that result through the CONFIRM, RESET and NOTICE states: it
 * calls ResetBoxGacha, waits for mSuccess, then rebuilds the panel and shows a notice.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scout
{
    public class ScoutDetailBox : ScoutBase
    {
        /// <summary>
        /// One panel row per rarity tier; any member may be left unassigned, because each use
        /// checks it for null.
        /// </summary>
        [System.Serializable]
        public struct BoxText
        {
            public Text title;
            public RawImage speciality;
            public Text colon;
            public Text value;
        }

        /// <summary>
        /// Steps of Update's polling: IDLE does nothing, CONFIRM waits for the dialog result, RESET
        /// lasts a single frame, and NOTICE waits for the reset to succeed.
        /// </summary>
        enum State
        {
            IDLE,
            CONFIRM,
            RESET,
            NOTICE,
            NUM,
        }

        /// <summary>
        /// The order matches both the eBoxTexts slots and the TEXT_BOX_RARERITY_NUM entries; MAX
        /// (8) sizes the default row array.
        /// </summary>
        enum TextBoxRarerityType
        {
            RARE7S,
            RARE7,
            RARE6,
            RARE5,
            RARE4,
            RARE3,
            RARE2,
            RARE1,
            MAX,
        }

        public ScoutScene eScoutScene;
        public GameObject eGameObject;
        public Text eTextTitle;
        public BoxText[] eBoxTexts = new BoxText[(int)TextBoxRarerityType.MAX];
        public Text eText;
        public Text eTextSubTitle;
        public Button eBtnReset;
        public Button eBtnOk;
        public Text eTextBtnReset;
        public Text eTextBtnOk;
        State m_state = State.IDLE;
        /// <summary>
        /// Written by CallBackDialogCommon; it is -1 while the confirmation dialog is still open,
        /// so CONFIRM keeps waiting until a button sets it.
        /// </summary>
        int m_dialogResult;
        /// <summary>
        /// Set after a successful reset and never cleared here, so every later generate writes the
        /// MSG_GACHA_D_CHECK12 text into eText.
        /// </summary>
        bool m_newFlag = false;
        /// <summary>
        /// Number shown in each row title, indexed by TextBoxRarerityType; RARE7S and RARE7 both
        /// show 7.
        /// </summary>
        readonly int[] TEXT_BOX_RARERITY_NUM = new int[8] { 7, 7, 6, 5, 4, 3, 2, 1 };


        void OnEnable()
        {
            generate();
        }

        /// <summary>
        /// Deactivation empties the texts, so old values are gone before OnEnable rebuilds the
        /// panel.
        /// </summary>
        public override void SetActive(bool active)
        {
            base.SetActive(active);
            if (active == false)
            {
                clear();
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Read every frame because CONFIRM and NOTICE both use it; it may be null, and each
            // branch checks for that.
            Messanger messanger = eScoutScene.GetMessanger();
            switch (m_state)
            {
                case State.IDLE:
                    {
                    }
                    break;
                case State.CONFIRM:
                    {
                        if (eGameObject != null) { eGameObject.SetActive(false); }

                        // Result 1 starts the reset for the current gacha only when mGachaId
                        // indexes a non-null entry; if it doesn't, the state stays CONFIRM.
                        if (m_dialogResult == 1)
                        {
                            if (messanger != null
                                && messanger.mUserGachas != null && messanger.mUserGachas.Count > eScoutScene.mGachaId
                                && messanger.mUserGachas[eScoutScene.mGachaId] != null)
                            {
                                messanger.ResetBoxGacha(messanger.mUserGachas[eScoutScene.mGachaId].gacha_schedule_id);
                                m_state = State.RESET;
                            }
                        }
                        else if (m_dialogResult == 2 || m_dialogResult == 3)
                        {
                            // Results 2 and 3 close the whole panel without resetting.
                            gameObject.SetActive(false);
                            m_state = State.IDLE;
                        }
                    }
                    break;
                case State.RESET:
                    {
                        // Spends one frame here before NOTICE starts polling mSuccess.
                        m_state = State.NOTICE;
                    }
                    break;
                case State.NOTICE:
                    {
                        if (messanger != null
                            && messanger.mSuccess == true)
                        {
                            // Hiding the GameObject directly does not call the SetActive override,
                            // so clear is skipped. generate then refills the texts at once, with
                            // the completion text, from the messanger's current data. The notice
                            // dialog's result is stored, but the IDLE state never reads it.
                            m_newFlag = true;
                            gameObject.SetActive(false);
                            m_state = State.IDLE;
                            generate();
                            DialogManager.mInstance.CallAppliDialogBase(A.CommonUtil.Format(TextDataManager.Change("MSG_GACHA_D_CHECK12")), BaseDialog.ButtonType.Ok, new Dialog.Callback(CallBackDialogCommon));
                        }
                    }
                    break;
            }
        }


        public void ClickResetButton()
        {
            // Set to -1 before the dialog opens so that a result left over from an earlier dialog
            // is not read as this answer.
            m_dialogResult = -1;
            DialogManager.mInstance.CallAppliDialogBase(A.CommonUtil.Format(TextDataManager.Change("MSG_GACHA_D_CHECK11")), BaseDialog.ButtonType.YesNoClose, new Dialog.Callback(CallBackDialogCommon));
            m_state = State.CONFIRM;
            Sound.PlayDecideSE();
        }
        /// <summary>
        /// Closes the panel directly, with no dialog and no reset.
        /// </summary>
        public void ClickOkButton()
        {
            gameObject.SetActive(false);
            m_state = State.IDLE;
            Sound.PlayDecideSE();
        }


        /// <summary>
        /// Sums amount − num over every tier through setBoxInfo. The do/while(false) lets each
        /// guard break out, leaving the sum at 0, so a missing messanger entry or schedule still
        /// shows Reset. Example: tiers at amount 5/num 5 and amount 2/num 2 sum to 0, so Reset and
        /// eText show and OK is hidden. A tier at amount 5/num 3 adds 2, so only OK shows.
        /// </summary>
        void generate()
        {
            int reset_wait_count = 0;

            if (eScoutScene == null)
            {
                return;
            }
            Messanger messanger = eScoutScene.GetMessanger();

            if (messanger != null)
            {
                do
                {
                    if (messanger.mUserGachas == null) { break; }
                    if (messanger.mUserGachas.Count <= eScoutScene.mGachaId) { break; }
                    if (messanger.mUserGachas[eScoutScene.mGachaId] == null) { break; }

                    GachaSchedulesData gachaSchedulesData = GachaSchedulesDataManager.GetGachaSchedulesDataWithGroupId(messanger.mUserGachas[eScoutScene.mGachaId].gacha_schedule_id);
                    if (gachaSchedulesData == null) { break; }

                    reset_wait_count += setBoxInfo(TextBoxRarerityType.RARE7S, gachaSchedulesData.rare7s_amount, messanger.mUserGachas[eScoutScene.mGachaId].rare7s_num);
                    reset_wait_count += setBoxInfo(TextBoxRarerityType.RARE7, gachaSchedulesData.rare7_amount, messanger.mUserGachas[eScoutScene.mGachaId].rare7_num);
                    reset_wait_count += setBoxInfo(TextBoxRarerityType.RARE6, gachaSchedulesData.rare6_amount, messanger.mUserGachas[eScoutScene.mGachaId].rare6_num);
                    reset_wait_count += setBoxInfo(TextBoxRarerityType.RARE5, gachaSchedulesData.rare5_amount, messanger.mUserGachas[eScoutScene.mGachaId].rare5_num);
                    reset_wait_count += setBoxInfo(TextBoxRarerityType.RARE4, gachaSchedulesData.rare4_amount, messanger.mUserGachas[eScoutScene.mGachaId].rare4_num);
                    reset_wait_count += setBoxInfo(TextBoxRarerityType.RARE3, gachaSchedulesData.rare3_amount, messanger.mUserGachas[eScoutScene.mGachaId].rare3_num);
                    reset_wait_count += setBoxInfo(TextBoxRarerityType.RARE2, gachaSchedulesData.rare2_amount, messanger.mUserGachas[eScoutScene.mGachaId].rare2_num);
                    reset_wait_count += setBoxInfo(TextBoxRarerityType.RARE1, gachaSchedulesData.rare1_amount, messanger.mUserGachas[eScoutScene.mGachaId].rare1_num);
                }
                while (false);
            }
            
            if (eGameObject != null) { eGameObject.SetActive(true); }
            if (eTextTitle != null) { eTextTitle.text = TextDataManager.Change("MSG_GACHA_T_BOX_01"); }

            // Reset and OK are mutually exclusive, and Reset appears only when the sum is exactly
            // zero.
            if (eBtnReset != null) { eBtnReset.gameObject.SetActive(reset_wait_count == 0); }
            if (eTextBtnReset != null) { eTextBtnReset.text = TextDataManager.Change("MSG_GACHA_B_BOX_19"); }

            if (eBtnOk != null) { eBtnOk.gameObject.SetActive(!(reset_wait_count == 0)); }
            if (eTextBtnOk != null) { eTextBtnOk.text = TextDataManager.Change("MSG_COMMON_B_OK"); }

            if (eText != null)
            {
                // The text is written only when m_newFlag is true; otherwise eText keeps its
                // current content, which is empty after clear.
                if (m_newFlag == true) { eText.text = TextDataManager.Change("MSG_GACHA_D_CHECK12"); }
                eText.gameObject.SetActive(reset_wait_count == 0);
            }
            if (eTextSubTitle != null) { eTextSubTitle.text = TextDataManager.Change("MSG_GACHA_T_BOX_02"); }
        }

        /// <summary>
        /// Fills one tier row and returns amount − num for it. It returns 0 when amount is not
        /// positive, when the row's value Text is unassigned, or when the tier index is past the
        /// end of eBoxTexts. A tier with amount 0 shows MSG_GACHA_T_BOX_05 instead of a count.
        /// Example: amount 4 and num 1 return 3, and 3 and 4 are formatted into MSG_GACHA_T_BOX_18.
        /// </summary>
        int setBoxInfo(TextBoxRarerityType type, int amount, int num)
        {
            int reset_wait_count = 0;
            int type_index = (int)type;
            if (type_index < eBoxTexts.Length)
            {
                if (eBoxTexts[type_index].title != null) { eBoxTexts[type_index].title.text = A.CommonUtil.Format(TextDataManager.Change("MSG_GACHA_T_BOX_03"), TEXT_BOX_RARERITY_NUM[type_index].ToString()); }
                // Every row uses the same ScoutScene.SpecialtyIdSpecial image, whatever its tier.
                if (eBoxTexts[type_index].speciality != null) { GameCommonManager.SetRarityShortImage(eBoxTexts[type_index].speciality.gameObject, ScoutScene.SpecialtyIdSpecial); }
                if (eBoxTexts[type_index].colon != null) { eBoxTexts[type_index].colon.text = TextDataManager.Change("MSG_GACHA_T_BOX_06"); }

                if (eBoxTexts[type_index].value != null)
                {
                    if (amount > 0)
                    {
                        int gachaed_num = amount - num;

                        reset_wait_count += gachaed_num;
                        eBoxTexts[type_index].value.text = A.CommonUtil.Format(TextDataManager.Change("MSG_GACHA_T_BOX_18"), gachaed_num.ToString(), amount.ToString());
                    }
                    else
                    {
                        eBoxTexts[type_index].value.text = TextDataManager.Change("MSG_GACHA_T_BOX_05");
                    }
                }
            }

            return reset_wait_count;
        }


        /// <summary>
        /// Serves both the reset confirmation and the completion notice; only the CONFIRM state
        /// reads the stored value.
        /// </summary>
        void CallBackDialogCommon(Dialog _dialog, int _result)
        {
            m_dialogResult = _result;
        }


        /// <summary>
        /// Empties texts and row images but leaves active states and button visibility as they are;
        /// generate sets those again.
        /// </summary>
        void clear()
        {
            if (eTextTitle != null) { eTextTitle.text = string.Empty; }

            if (eBoxTexts != null)
            {
                for (int i = 0; i < eBoxTexts.Length; ++i)
                {
                    // info is a copy of the struct, but its speciality field refers to the same
                    // RawImage, so clearing through the copy still affects the row.
                    BoxText info = eBoxTexts[i];
                    if (eBoxTexts[i].title != null) { eBoxTexts[i].title.text = string.Empty; }
                    if (info.speciality != null) { info.speciality.texture = null; }
                    if (eBoxTexts[i].colon != null) { eBoxTexts[i].colon.text = string.Empty; }
                    if (eBoxTexts[i].value != null) { eBoxTexts[i].value.text = string.Empty; }
                }
            }

            if (eText != null) { eText.text = string.Empty; }
            if (eTextSubTitle != null) { eTextSubTitle.text = string.Empty; }

            if (eTextBtnReset != null) { eTextBtnReset.text = string.Empty; }
            if (eTextBtnOk != null) { eTextBtnOk.text = string.Empty; }
        }
       
    }
}
