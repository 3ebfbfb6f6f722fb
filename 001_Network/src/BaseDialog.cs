/*
 * Runs a modal message dialog whose text can be split into pages and whose visible buttons follow
 * a chosen layout, with an optional text input field. Call SetMessage before SetButtonType,
 * because only UpdateButtonType applies the rule that pages before the last show just Ok. A small
 * state machine gates input. Start enters In, the first Update moves to Normal, and a button
 * handler records a result and moves to Out. The next Update hands that result to the base Finish,
 * and if the dialog is not set to close it returns to Normal and accepts input again.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Text;

public class BaseDialog : Dialog
{
        /// <summary>
        /// Layouts chosen through SetButtonType. SystemNotSet hides every button, OK is another
        /// name for Ok, and Kind only counts the real entries and has no layout of its own.
        /// </summary>
        public enum ButtonType
        {
                SystemNotSet = -1,

                Ok,
                OK = Ok,
                OkClose,
                YesNo,
                YesNoClose,
                LeftRight,
                LeftRightClose,

                Kind,
        }

        /// <summary>
        /// Identifies which button ended the dialog. The chosen value is cast to int and passed to
        /// Finish, and GetButton maps every value except Kind to its button object.
        /// </summary>
        public enum Result
        {
                Ok,
                Yes,
                No,
                Close,
                Left,
                Right,

                Kind,
        }

#region "SerializeFieldParam"
        public GameObject               eButtonOk;
        public GameObject               eButtonClose;
        public UnityEngine.UI.Button    e_ButtonCloseButton;
        public GameObject               eButtonYes;
        public GameObject               eButtonNo;
        public GameObject               eButtonLeft;
        public UnityEngine.UI.Button    e_ButtonLeftButton;
        public GameObject               eButtonRight;
        public GameObject               e_ButtonRightTapHere;
        public GameObject               eInputField;
        public GameObject               eTitleBase;

        public Text                     eTitle;
        public Text                     eMessageText;

        public Text                     eButtonOkText;
        public Text                     eButtonYesText;
        public Text                     eButtonLeftText;
        public Text                     eButtonRightText;

        /// <summary>
        /// Pages of the current message, split on CODE_NEW_PAGE; page indexes into this array and
        /// pageMessage holds the text of that page.
        /// </summary>
        private string[] messages;
        private int page;
        private string pageMessage;
        /// <summary>
        /// Maximum input size in UTF-16 bytes, used by InputLimitText; zero or less means no limit.
        /// </summary>
        private int inputStringLen;

        // Image
        public Image                   eImageMaskUp;
        public Image                   eImageMaskDown;
        public GameObject              eWindowScrollbar;
        public Scrollbar               eScrollbar;
#endregion

        // Status
        private enum Status
        {
                None,

                In,
                Normal,
                Out,
        }

        // Data.
        private int mResult;
        /// <summary>
        /// While true, Update skips back-button handling, so back presses are ignored.
        /// </summary>
        private bool m_isTapHere = false;
        /// <summary>
        /// Configured layout; it decides both the visible buttons and which handler a back press
        /// calls in Update.
        /// </summary>
        private ButtonType buttonType = ButtonType.SystemNotSet;
        private Status state;

        /// <summary>
        /// Separator that SetMessage splits on to make pages; the split uses
        /// StringSplitOptions.None, so empty pages between adjacent separators are kept.
        /// </summary>
        public static readonly string CODE_NEW_PAGE = "#%$p#";
        public static readonly string CODE_IMAGE_START = "#%$is#";
        public static readonly string CODE_IMAGE_END = "#%$ie#";
        public static readonly string CODE_ITEM_IMAGE_START = "#%$iis#";
        public static readonly string CODE_ITEM_IMAGE_END = "#%$iie#";

        /// <summary>
        /// Registers with the back-button manager through base.Start, centers the dialog on its
        /// parent by zeroing local x and y while keeping z, hides both image masks, and arms the
        /// state machine.
        /// </summary>
        public override void Start()
        {
                base.Start();
                Vector3 position = this.transform.localPosition;
                position.x = 0.0f;
                position.y = 0.0f;
                this.transform.localPosition = position;
                eImageMaskUp.gameObject.SetActive(false);
                eImageMaskDown.gameObject.SetActive(false);

                // Handlers return early unless the state is Normal, so clicks before the next
                // Update moves In to Normal are ignored.
                state = Status.In;
        }

        private void Update()
        {
                switch (state)
                {
                case Status.None:
                        break;
                case Status.In:
                        state = Status.Normal;
                        break;
                case Status.Normal:
                        if (m_isTapHere)
                        {
                                return;
                        }
                        // A back press maps to OnButtonClickOk for Ok (which may turn the page),
                        // No for YesNo, and Close for OkClose, YesNoClose and LeftRightClose;
                        // LeftRight and SystemNotSet have no case, so it does nothing for them.
                        BackButtonManager.Instance.BackButtonProc(gameObject, () =>
                                {
                                        switch (buttonType)
                                        {
                                        case ButtonType.Ok:
                                                OnButtonClickOk();
                                                break;
                                        case ButtonType.OkClose:
                                                OnButtonClickClose();
                                                break;
                                        case ButtonType.YesNo:
                                                OnButtonClickNo();
                                                break;
                                        case ButtonType.YesNoClose:
                                                OnButtonClickClose();
                                                break;
                                        case ButtonType.LeftRightClose:
                                                OnButtonClickClose();
                                                break;
                                        }
                                });
                        break;
                case Status.Out:
                        // Delivers mResult to the callback and destroys the dialog when it is set
                        // to close; otherwise the state goes back to Normal, so the same dialog
                        // can take another choice.
                        Finish(mResult);
                        if (!GetClose())
                        {
                                state = Status.Normal;
                        }
                        break;
                }
        }

        public string GetMessage()
        {
                return pageMessage;
        }

        /// <summary>
        /// Splits the message into pages and shows the first; a null message clears the pages and
        /// shows null text. For example, two separators give three pages, and page 0 is shown.
        /// Buttons are not refreshed here, so call this before SetButtonType.
        /// </summary>
        public void SetMessage(string message)
        {
                if (message != null)
                {
                        messages = message.Split(new string[] { CODE_NEW_PAGE }, StringSplitOptions.None);
                }
                else
                {
                        messages = null;
                }
                page = 0;
                SetMessageProcess(messages != null ? messages[page] : null);
        }

        private void SetMessageProcess(string message)
        {
                pageMessage = message;

                UpdateMessage();
        }

        /// <summary>
        /// Pushes pageMessage to the text component, looking it up under Dialog_Body/Dialog_Text if
        /// the field was not assigned, and hides the scrollbar window on every refresh.
        /// </summary>
        private void UpdateMessage()
        {
                if (eMessageText == null)
                {
                        eMessageText = this.transform.Find("Dialog_Body/Dialog_Text").gameObject.GetComponent<Text>();
                }

                if (eMessageText != null)
                {
                        eMessageText.text = pageMessage;
                }
                if (eWindowScrollbar != null)
                {
                        eWindowScrollbar.SetActive(false);
                }
        }

        public void SetButtonType(ButtonType type)
        {
                buttonType = type;

                UpdateButtonType();
        }

        public void SetDisableInputField()
        {
                eInputField.SetActive(false);
        }

        /// <summary>
        /// Shows Ok alone while later pages remain and the configured layout only on the last page.
        /// For example, with three pages and YesNo, pages 0 and 1 show Ok and page 2 shows Yes and
        /// No.
        /// </summary>
        private void UpdateButtonType()
        {
                ButtonType typeLast = buttonType;

                // Rewrite to "Ok" if not last message.
                if((messages != null) && (page < (messages.Length - 1)))
                {
                        typeLast = ButtonType.Ok;
                }

                SetButtonTypeProcess(typeLast);
        }

        /// <summary>
        /// Hides all six buttons first so nothing from an earlier layout stays visible, then
        /// enables the ones this layout needs; SystemNotSet leaves them all hidden.
        /// </summary>
        private void SetButtonTypeProcess(ButtonType type)
        {
                this.eButtonClose.gameObject.SetActive(false);
                this.eButtonOk.gameObject.SetActive(false);
                this.eButtonYes.gameObject.SetActive(false);
                this.eButtonNo.gameObject.SetActive(false);
                this.eButtonLeft.gameObject.SetActive(false);
                this.eButtonRight.gameObject.SetActive(false);

                switch (type)
                {
                case ButtonType.SystemNotSet:
                        break;
                case ButtonType.Ok:
                        this.GetButton(Result.Ok).gameObject.SetActive(true);
                        break;
                case ButtonType.OkClose:
                        this.GetButton(Result.Ok).gameObject.SetActive(true);
                        this.GetButton(Result.Close).gameObject.SetActive(true);
                        break;
                case ButtonType.YesNo:
                        this.GetButton(Result.Yes).gameObject.SetActive(true);
                        this.GetButton(Result.No).gameObject.SetActive(true);
                        break;
                case ButtonType.YesNoClose:
                        this.GetButton(Result.Yes).gameObject.SetActive(true);
                        this.GetButton(Result.No).gameObject.SetActive(true);
                        this.GetButton(Result.Close).gameObject.SetActive(true);
                        break;
                case ButtonType.LeftRight:
                        this.GetButton(Result.Left).gameObject.SetActive(true);
                        this.GetButton(Result.Right).gameObject.SetActive(true);
                        break;
                case ButtonType.LeftRightClose:
                        this.GetButton(Result.Left).gameObject.SetActive(true);
                        this.GetButton(Result.Right).gameObject.SetActive(true);
                        this.GetButton(Result.Close).gameObject.SetActive(true);
                        break;
                }
        }

        /// <summary>
        /// Maps a result to its button object; Kind or any other unlisted value throws.
        /// </summary>
        private GameObject GetButton(Result idnt)
        {
                switch(idnt)
                {
                case Result.Ok:
                        return this.eButtonOk;
                case Result.Yes:
                        return this.eButtonYes;
                case Result.No:
                        return this.eButtonNo;
                case Result.Close:
                        return this.eButtonClose;
                case Result.Left:
                        return this.eButtonLeft;
                case Result.Right:
                        return this.eButtonRight;
                default:
                        throw new Exception("wrong button idnt=" + idnt);
                }
        }

        /// <summary>
        /// Records the choice and moves to Out; Update passes it to Finish on the next frame, and
        /// the Normal check in every handler ignores further clicks until then.
        /// </summary>
        private void SetResult(int result)
        {
                mResult = result;
                state = Status.Out;
        }

        /// <summary>
        /// Each press advances page. If another page exists it is shown and the buttons are
        /// re-evaluated; otherwise the dialog ends with Ok. With no message, page just increments
        /// and the result is Ok at once. For example, with two pages and layout Ok, the first press
        /// shows page 1 and the second ends with Ok.
        /// </summary>
        public void OnButtonClickOk()
        {
                if (state != Status.Normal)
                {
                        return;
                }
                Sound.PlayDecideSE();
                page++;
                if ((messages != null) && (page < messages.Length))
                {
                   SetMessageProcess(messages[page]);

                   UpdateButtonType();
                }
                else
                {
                    SetResult((int)Result.Ok);
                }
        }

        public void OnButtonClickYes()
        {
                if (state != Status.Normal)
                {
                        return;
                }
                Sound.PlayDecideSE();
                SetResult((int)Result.Yes);
        }

        /// <summary>
        /// Plays the cancel sound, unlike Yes, Left and Right, and ends with No.
        /// </summary>
        public void OnButtonClickNo()
        {
                if (state != Status.Normal)
                {
                        return;
                }
                Sound.PlayCancelSE();
                SetResult((int)Result.No);
        }

        public void OnButtonClickClose()
        {
                if (state != Status.Normal)
                {
                        return;
                }
                Sound.PlayCancelSE();
                SetResult((int)Result.Close);
        }

        public void OnButtonClickLeft()
        {
                if (state != Status.Normal)
                {
                        return;
                }
                Sound.PlayDecideSE();
                SetResult((int)Result.Left);
        }

        public void OnButtonClickRight()
        {
                if (state != Status.Normal)
                {
                        return;
                }
                Sound.PlayDecideSE();
                SetResult((int)Result.Right);
        }

        /// <summary>
        /// Writes the label through the Text found under the button's Button component, unlike
        /// SetOkButtonName, which writes the assigned text field; Kind makes GetButton throw.
        /// </summary>
        public void SetButtonLabel(Result idnt, string label)
        {
                GameObject button = this.GetButton(idnt);
                UnityEngine.UI.Button btnComponent = button.transform.GetComponent<Button>();
                btnComponent.GetComponentInChildren<Text>().text = label;
        }

        /// <summary>
        /// Shows the input field, fills its text and placeholder, and stores the byte limit that
        /// InputLimitText uses; the default of 0 means no limit.
        /// </summary>
        public void SetInputFieldParam(string defaultParam, string placeHolder, int stringlen = 0)
        {
                eInputField.SetActive(true);
                InputField iff = eInputField.GetComponent<InputField>();
                iff.text = defaultParam;
                iff.transform.Find("Placeholder").gameObject.GetComponent<Text>().text = placeHolder;
                inputStringLen = stringlen;
        }

        public string GetInputText()
        {
                InputField iff = eInputField.GetComponent<InputField>();
                return iff.text;
        }
        /// <summary>
        /// Runs on each edit: strips characters through the language manager, trims to the byte
        /// limit and writes the result back to the field.
        /// </summary>
        public void InputValueChange()
        {
                InputField iff = eInputField.GetComponent<InputField>();
                string str = LanguageDataManager.Return4byteStringDelete(iff.text);
                iff.text = InputLimitText(str);
        }
        /// <summary>
        /// Final cleanup when editing ends; after stripping and trimming it also removes line
        /// breaks, then syncs the field's Text child.
        /// </summary>
        public void InputEndEdit()
        {
                InputField iff = eInputField.GetComponent<InputField>();

                /* 入力文字列問題対策 */
                /* 1. 4byte文字を消す */
                string str = LanguageDataManager.Return4byteStringDelete(iff.text);
                /* 2. 文字数制限を超えない様にする */
                str = InputLimitText(str);
                /* 3. 改行を消す */
                str = str.Replace("\n", string.Empty);
                str = str.Replace(System.Environment.NewLine, string.Empty);
                iff.text = str;

                // Copies the cleaned value into the displayed Text child only when the two differ.
                if (iff.text != iff.transform.Find("Text").gameObject.GetComponent<Text>().text)
                {
                        iff.transform.Find("Text").gameObject.GetComponent<Text>().text = iff.text;
                }
        }

        /// <summary>
        /// Drops one trailing character at a time until the UTF-16 byte count fits the limit. For
        /// example, with limit 10, "abcdef" (12 bytes) becomes "abcde" (10 bytes). A limit of 0 or
        /// less returns the text unchanged.
        /// </summary>
        public string InputLimitText(string text)
        {
                if (0 < inputStringLen)
                {
                        while (System.Text.Encoding.Unicode.GetByteCount(text) > inputStringLen)
                        {
                                text = text.Substring(0, text.Length - 1);
                        }
                }
            return text;
        }

        /// <summary>
        /// Writes only when the text field was assigned; otherwise the call does nothing.
        /// </summary>
        public void SetOkButtonName(string name)
        {
                if (eButtonOkText != null)
                {
                        eButtonOkText.text = name;
                }
        }

        public void SetYesButtonName(string name)
        {
                if (eButtonYesText != null)
                {
                        eButtonYesText.text = name;
                }
        }

        public void SetButtonName(string left, string right)
        {
                if (eButtonLeftText != null)
                {
                        eButtonLeftText.text = left;
                }
                if (eButtonRightText != null)
                {
                        eButtonRightText.text = right;
                }
        }

        /// <summary>
        /// リッチテキスト設定
        /// </summary>
        public void SetRichText(bool is_rich)
        {
                // Needs eMessageText to be set already, either assigned or found by an earlier
                // UpdateMessage.
                eMessageText.supportRichText = is_rich;
        }

        /// <summary>
        /// テキスト位置
        /// </summary>
        public void SetAlignment(TextAnchor alignment)
        {
                eMessageText.alignment = alignment;
        }

        /// <summary>
        /// A non-null string shows the title base and sets the text, and null hides the base;
        /// nothing happens unless both title references are assigned.
        /// </summary>
        public void SetTitle(string str)
        {
                if (this.eTitle != null && this.eTitleBase != null)
                {
                        if (str != null)
                        {
                                this.eTitleBase.SetActive(true);
                                this.eTitle.text = str;
                        }
                        else
                        {
                                this.eTitleBase.SetActive(false);
                        }
                }
        }

        /// <summary>
        /// While flg is true, shows the tap-here marker, turns off the left and close Button
        /// components and makes Update skip back presses; false reverses all three.
        /// </summary>
        public void SetTapHere(bool flg)
        {
                m_isTapHere = flg;
                if (e_ButtonRightTapHere != null)
                {
                        e_ButtonRightTapHere.SetActive(flg);
                }
                if(e_ButtonLeftButton != null)
                {
                        e_ButtonLeftButton.enabled = !flg;
                }
                if(e_ButtonCloseButton != null)
                {
                        e_ButtonCloseButton.enabled = !flg;
                }
        }
}
