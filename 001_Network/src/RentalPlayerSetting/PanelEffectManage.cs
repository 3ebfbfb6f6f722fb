/*
 * Holds two effect animators and up to five position-frame objects for player panels. On Awake it
 * stores itself in the static PlayerPanel.mEffectManage field, which then refers to the most
 * recently awakened instance.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.EventSystems;

namespace RentalPlayerSetting
{
    //パネルの演出を管理
    public class PanelEffectManage : MonoBehaviour
    {
        public Animator mFriendEffect;
        public Animator mFootEffect;
        public readonly int mEffectBorder = 35;
        public GameObject[] ePositionFrames = new GameObject[5];

        /// <summary>
        /// Normalized time of the current state on layer 0, or 0 when no animator is assigned;
        /// values above 1 mean the state has looped.
        /// </summary>
        public float mFriendEffFrame
        {
            get
            {
                if (mFriendEffect != null)
                {
                    return mFriendEffect.GetCurrentAnimatorStateInfo(0).normalizedTime;
                }
                return 0.0f;
            }
        }
        public float mFootEffFrame
        {
            get
            {
                if (mFootEffect != null)
                {
                    return mFootEffect.GetCurrentAnimatorStateInfo(0).normalizedTime;
                }
                return 0.0f;
            }
        }

        void Awake()
        {
            PlayerPanel.mEffectManage = this;
        }

        /// <summary>
        /// Returns null for an id outside the array, for example -1 or 5 with five frames.
        /// </summary>
        public GameObject GetPositionFrame(int _id)
        {
            if (_id < 0
            || _id >= ePositionFrames.Length)
            {
                return null;
            }
            return ePositionFrames[_id];
        }
    }//class
}
