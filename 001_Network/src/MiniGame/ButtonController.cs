/*
 * Drives a group of minigame buttons. Awake gathers each trigger's Animator and
 * AnimationControler, SetBtnListener adds one PointerDown entry per trigger that calls a
 * replaceable callback, and a press marks every animation unfinished. SetEnableBtn toggles every
 * Button at once or, when asked, waits in a coroutine until an animation reports it has finished;
 * while a disable is pending, presses are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

namespace MiniGame
{
    public class ButtonController : MonoBehaviour
    {
        public EventTrigger[] eTrigger;
        public Button[] eBtn;

        private List<Animator> m_anim = new List<Animator>();
        private List<AnimationControler> m_animCtr = new List<AnimationControler>();
        private ButtonManager.OnClickCallback m_callback;
        /// <summary>
        /// True only while a disable waits for an animation to finish; it blocks presses meanwhile.
        /// </summary>
        private bool m_isReserveDisableBtn;
        private bool m_isListenerAdded;

        public void Awake()
        {
            for (int i = 0; i < eTrigger.Length; i++)
            {
                // Entries are added in trigger order, so m_animCtr[i] belongs to eTrigger[i];
                // every trigger needs an AnimationControler, and each starts as finished.
                m_anim.Add(eTrigger[i].gameObject.GetComponent<Animator>());
                m_animCtr.Add(eTrigger[i].gameObject.GetComponent<AnimationControler>());
                m_animCtr[i].m_IsFinish = true;
            }
        }

        // ボタンにリスナーを登録
        public void SetBtnListener(ButtonManager.OnClickCallback _click)
        {
            m_callback = _click;
            if (m_isListenerAdded) { return; }
            m_isListenerAdded = true;
            foreach (EventTrigger trigger in eTrigger)
            {
                EventTrigger.Entry entry = new EventTrigger.Entry();
                entry.eventID = EventTriggerType.PointerDown;
                // Entries are added only on the first call; later calls just replace the
                // callback.
                entry.callback.AddListener((eventData) => { onButtonDown(); });
                trigger.triggers.Add(entry);
            }
        }

        // ボタンを押された時の処理
        private void onButtonDown()
        {
            // ボタンが見えている時
            if (isEnableBtn() == false) { return; }
            // A pending disable blocks the press even though the buttons are still enabled.
            if (m_isReserveDisableBtn) {return;}

            foreach (AnimationControler animation in m_animCtr)
            {
                // Every animation is marked unfinished before the callback runs.
                animation.m_IsFinish = false;
            }

            if (m_callback != null) { m_callback(); }
        }

        // ボタンのアニメーションが終了しているか
        public bool IsFinish()
        {
            foreach (AnimationControler animation in m_animCtr)
            {
                // True as soon as any one animation is finished, not all of them; with no triggers
                // it returns false.
                if (animation.m_IsFinish) { return true; }
            }
            return false;
        }

        // リスナー削除
        public void ResetListener()
        {
            // The PointerDown entries stay attached; with no callback a press only marks the
            // animations unfinished.
            if (m_callback != null) { m_callback = null; }
        }

        // ボタンの有効化切り替え
        public void SetEnableBtn(bool enable,bool isWaitAnimFinish = false)
        {
            // A coroutine can only start on an active object, so an inactive one switches at once
            // instead of waiting.
            if (isWaitAnimFinish && gameObject.activeInHierarchy)
            {
                // Set only for a disable; an enable request clears it.
                m_isReserveDisableBtn = !enable;
                StartCoroutine(setEnableBtnWaitAnimFinishRoutine(enable));             
            }else
            {
                setEnableBtn(enable);
            }
        }

        IEnumerator setEnableBtnWaitAnimFinishRoutine(bool enable)
        {
            // Checks once per frame until some animation reports finished.
            while (!IsFinish())
            {
                yield return null;
            }
            setEnableBtn(enable);
            m_isReserveDisableBtn = false;
        }

        void setEnableBtn(bool enable)
        {
            foreach (Button btn in eBtn)
            {
                btn.enabled = enable;
            }            
        }

        // ボタンが有効になっているか
        private bool isEnableBtn()
        {
            foreach (Button btn in eBtn)
            {
                // All buttons must be enabled; an empty eBtn counts as enabled.
                if (btn.enabled == false) { return false; }
            }
            return true;
        }
    }
}
