/*
 * Runs the dialog for editing the union comment as a small state machine, stepped once per frame
 * in Update. Open records the input's current text as the baseline and registers the window with
 * the back button manager. OnClickUpdate and OnClickClose only change the state; Update then runs
 * the text check or opens the confirmation dialog, whose result arrives through
 * CallBackDialogCommon. The owner polls IsEnd and IsCancel to learn whether the text was accepted
 * or discarded, and Close unregisters and hides the window.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace UnionClient
{
    public class UnionMessageWindow : MonoBehaviour
    {
        public InputField e_InputMessage;
        public Text e_TitleText = null;
        public Text e_InfoText = null;
        public Text e_BtnUpdateText = null;

        public string m_defaultComment = null;

        /// <summary>
        /// Set in TERM and read by the owner through IsEnd.
        /// </summary>
        private bool m_end;
        private bool m_cancle;
        /// <summary>
        /// Set by any value change, so a close asks for confirmation even if the text was edited
        /// back to the baseline.
        /// </summary>
        private bool m_edit;

        private enum STATE
        {
            IDLE,
            UPDATE,
            NG,
            CONFIRM,
            CANCEL,
            TERM,
        };
        STATE m_state;
        /// <summary>
        /// Last dialog result. It is set to -1 before a dialog opens here, so the waiting states
        /// ignore it until the callback writes a new value.
        /// </summary>
        private int m_dialog_result = 0;

        void OnApplicationQuit()
        {
            Destroy(this);
        }

        /// <summary>
        /// Enabling resets the flags and captions. Open stores the baseline before activating the
        /// object, so the baseline survives this reset.
        /// </summary>
        void OnEnable()
        {
            localize();
            m_end = false;
            m_cancle = false;
            m_edit = false;
            m_state = STATE.IDLE;
        }

        void Update()
        {
            // The back button is routed to OnClickClose every frame, so it takes the same confirm
            // path as the close button.
            BackButtonManager.Instance.BackButtonProc(gameObject, OnClickClose);

            switch (m_state)
            {
                case STATE.IDLE:
                    m_end = false;
                    m_cancle = false;
                    break;

                case STATE.UPDATE:
                    if (e_InputMessage != null)
                    { 
                        // Only a comment that passes the check ends the window. Otherwise the
                        // NG-word dialog opens, and NG waits for a result of 0 before returning to
                        // idle with the text kept.
                        if (UnionUtility.CheckUnionCommentText(e_InputMessage.text) == UnionUtility.TextCheckResult.OK)
                        {                        
                            m_state = STATE.TERM;
                        }
                        else
                        {
                            m_dialog_result = -1;
                            DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_COMMON_D_NGWORD"), BaseDialog.ButtonType.Ok, new Dialog.Callback(this.CallBackDialogCommon));
                            m_state = STATE.NG;
                        }
                    }
                    break;

                case STATE.NG:
                    if (m_dialog_result == 0)
                    {
                        m_state = STATE.IDLE;
                    }
                    break;

                case STATE.CONFIRM:
                    m_dialog_result = -1;
                    DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_COMMON_D_WINDOWCLOSE"), BaseDialog.ButtonType.YesNoClose, new Dialog.Callback(this.CallBackDialogCommon));
                    m_state = STATE.CANCEL;

                    break;

                case STATE.CANCEL:
                    // A result of 1 discards the edit and ends as cancelled; 2 or 3 returns to
                    // editing; any other value keeps waiting.
                    if (m_dialog_result == 1)
                    {
                        m_cancle = true;
                        m_state = STATE.TERM;
                    }
                    else if ((m_dialog_result == 2)||(m_dialog_result==3))
                    {
                        m_state = STATE.IDLE;
                    }
                    break;

                // TERM stays set, so IsEnd keeps returning true until the state changes.
                case STATE.TERM:
                    m_end = true;
                    break;

                default:
                    break;
            }
        }

        public void Open()
        {
            m_edit = false;
            // The baseline is read before the window is shown, so the caller must put the current
            // comment into the input first.
            m_defaultComment = (e_InputMessage != null) ? e_InputMessage.text : null;
            BackButtonManager.Instance.AddList(gameObject);
            gameObject.SetActive(true);
        }

        public void Close()
        {
            BackButtonManager.Instance.DeleteList(gameObject);
            gameObject.SetActive(false);
        }

        public void OnClickUpdate()
        {
            Sound.PlayDecideSE();
            m_state = STATE.UPDATE;
        }

        public void OnClickClose()
        {
            Sound.PlayCancelSE();
            // Confirmation is asked when the text differs from the baseline or any edit happened;
            // otherwise the window ends as cancelled at once.
            if(((e_InputMessage != null)&&!string.Equals(m_defaultComment,e_InputMessage.text)) || m_edit)
            {
                m_state = STATE.CONFIRM;
            }
            else
            {            
                m_cancle = true;
                m_state = STATE.TERM;
            }
        }

        public void OnInputValueChange()
        {
            if (e_InputMessage != null)
            {
                // Four-byte characters are stripped and the length limited on every change, then
                // the result is written back.
                string text = LanguageDataManager.Return4byteStringDelete(e_InputMessage.text);
                text = UnionUtility.LimitUnionComment(text);
                e_InputMessage.text = text;
                m_edit = true;
            }
        }

        public void OnEndEdit()
        {
            if (e_InputMessage != null)
            {
                string text = LanguageDataManager.Return4byteStringDelete(e_InputMessage.text);
                text = UnionUtility.LimitUnionComment(text);
                e_InputMessage.text = text;
                e_InputMessage.MoveTextStart(false);
            }
        }

        public bool IsEnd()
        {
            return m_end;
        }
        /// <summary>
        /// True only after the window has ended through a discard.
        /// </summary>
        public bool IsCancel()
        {
            return (m_end && m_cancle);
        }

        public void CallBackDialogCommon(Dialog _dialog, int _result)
        {
            m_dialog_result = _result;
        }


        private void localize()
        {
            e_TitleText.text = TextDataManager.Change("MSG_GUILD_T_MESSAGECHANGETITLE");
            e_InfoText.text = TextDataManager.Change("MSG_GUILD_T_GUILDMESSAGEGUID");
            e_BtnUpdateText.text = TextDataManager.Change("MSG_GUILD_B_RENEW");
        }
    }
}
